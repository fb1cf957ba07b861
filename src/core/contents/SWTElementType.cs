namespace EvroLin.SweetMagic.core.contents
{
    /// <summary>
    /// SweetMagicでの、挿入要素の種別。
    /// いまのところは、コンパイル文とテキスト、タグを用意しています
    /// </summary>
    public enum SWTElementType
    {
        /// <summary>コンパイル文</summary>
        compile,

        /// <summary>テキスト</summary>
        text,

        /// <summary>スクリプト</summary>
        script,

        /// <summary>タグ</summary>
        tag,

        /// <summary>属性</summary>
        attr,

        /// <summary>パラメーター</summary>
        param
    }
}
