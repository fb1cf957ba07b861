/*
 * Declares the delegate signatures used to pass callbacks around. They cover generic invocations,
 * category menu actions with an int order code, node updates, save and validate callbacks
 * returning bool for queries, CSV definitions and content info, event runs and error reports.
 */
using System;

namespace EvroLin.SweetMagic.data
{
    /// <summary>
    /// Has no members of its own and only nests the delegate types, which are referenced as
    /// SweetMagicDelegates.Name.
    /// </summary>
    public class SweetMagicDelegates
    {
        // 汎用処理デリゲート
        public delegate void InvokeDelegate();

        // カテゴリー保存デリゲート
        public delegate void SweetMagicCategoryMenuDelegate(Object sender, Object category, int orderType);

        // ノード更新デリゲート
        public delegate void SweetMagicNodeUpdateDelegate(Object sender);

        // 検索条件編集
        public delegate bool SweetMagicConditionSaveDelegate(Object sender, SweetMagicQuery condition);

        // 検索条件検証
        public delegate bool SweetMagicConditionValidateDelegate(Object sender, SweetMagicQuery condition);

        // CSV出力情報保存デリゲート
        public delegate bool SweetMagicCSVSaveDelegate(Object sender, SweetMagicCSVDefine csvDefine);

        // CSV出力情報検証デリゲート
        public delegate bool SweetMagicCSVValidateDelegate(Object sender, SweetMagicCSVDefine csvDefine);

        // コンテンツ出力情報保存デリゲート
        public delegate bool SweetMagicContentsSaveDelegate(Object sender, SweetMagicContentInfo contentsInfo);

        // コンテンツ出力情報検証デリゲート
        public delegate bool SweetMagicContentsValidateDelegate(Object sender, SweetMagicContentInfo contentsInfo);

        // イベント実行デリゲート
        public delegate void RunEventDelegate(Object sender);

        // エラーイベントデリゲート
        public delegate void ErrorEventDelegate(Object sender, Exception ex);
    }
}
