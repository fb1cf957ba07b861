/*
 * Compares strings by their raw character codes, ignoring culture, for use as an
 * IComparer<string>.
 */
using System.Collections.Generic;

namespace EvroLin.SweetMagic.amazon {
    /// <summary>
    /// パラメータ比較Class
    /// </summary>
    class ParamComparer : IComparer<string> {
        #region IComparer<string> メンバ

        // IComparer<string>.Compareの実装
        public int Compare(string p1, string p2) {
            // A null sorts before any non-null string.
            return string.CompareOrdinal(p1, p2);
        }
        #endregion
    }
}
