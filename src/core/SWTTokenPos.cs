/*
 * Holds one token's type, its name and the position where it begins, as three settable properties
 * with no logic of their own.
 */
using EvroLin.SweetMagic.exception;

using EvroLin.SweetMagic.core.contents;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.core {
    /// <summary>
    /// トークンの種別、名称、開始位置を保持するクラス
    /// </summary>
    internal class SWTTokenPos  {

        public SWTTokenType tokenType { get; set; }
        public string tokenName { get; set; }
        public int tokenPos { get; set; }

    }

}
