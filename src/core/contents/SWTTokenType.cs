using EvroLin.SweetMagic.core.contents;

namespace EvroLin.SweetMagic.core.contents
{
    /// <summary>
    /// SweetMagic サーチワード トークンタイプ
    /// </summary>
    public enum SWTTokenType
    {
        /// <summary>
        /// 未定義
        /// </summary>
        none = -1,

        /// <summary>
        /// "="
        /// </summary>
        equal,

        /// <summary>
        /// "!="
        /// </summary>
        notequal,

        /// <summary>
        /// "&gt;"
        /// </summary>
        greater,

        /// <summary>
        /// "&gt;="
        /// </summary>
        greaterequal,

        /// <summary>
        /// "&lt;"
        /// </summary>
        less,

        /// <summary>
        /// "&lt;="
        /// </summary>
        lessequal,

        /// <summary>
        /// "and"
        /// </summary>
        and,

        /// <summary>
        /// "or"
        /// </summary>
        or,

        /// <summary>
        /// "+"
        /// </summary>
        plus,

        /// <summary>
        /// "-"
        /// </summary>
        minus,

        /// <summary>
        /// "*"
        /// </summary>
        multiply,

        /// <summary>
        /// "/"
        /// </summary>
        div,

        /// <summary>
        /// "%"
        /// </summary>
        mod,

        /// <summary>
        /// "("
        /// </summary>
        bracketsstart,

        /// <summary>
        /// ")"
        /// </summary>
        bracketsend,

        /// <summary>
        /// "++"
        /// </summary>
        increment,

        /// <summary>
        /// "--"
        /// </summary>
        decrement,

        /// <summary>
        /// "\'"
        /// </summary>
        singlequot,

        /// <summary>
        /// "\""
        /// </summary>
        doublequot,

        /// <summary>
        /// "."
        /// </summary>
        period,

        /// <summary>
        /// "true"
        /// </summary>
        swtrue,

        /// <summary>
        /// "false"
        /// </summary>
        swfalse,

        /// <summary>
        /// "null"
        /// </summary>
        swnull,

        /// <summary>
        /// "["
        /// </summary>
        middlebracketstart,

        /// <summary>
        /// "]"
        /// </summary>
        middlebracketend,

        /// <summary>
        /// ","
        /// </summary>
        commma,

        /// <summary>
        /// 関数
        /// </summary>
        function = 99,

        /// <summary>
        /// パラメーター
        /// </summary>
        param = 100
    }
}
