/*
 * Represents one project: its name, file name and lists of queries, output actions and template
 * arguments. It is read from and written to a file through SweetMagicXMLFileLogic, and loading
 * fills this same object. The constructor leaves all three lists empty, never null.
 */
using System;
using System.Collections.Generic;

using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.data
{
    public class SweetMagicProjectInfo
    {
        /// <summary>プロジェクト名</summary>
        public string projectName { get; set; }

        /// <summary>ファイル名</summary>
        public string fileName { get; set; }

        /// <summary>クエリリスト</summary>
        public List<SweetMagicQuery> queryList { get; set; }

        /// <summary>出力アクションリスト</summary>
        public List<SweetMagicAction> actionList { get; set; }

        /// <summary>テンプレート引数クエリリスト</summary>
        public List<SweetMagicArgInfo> contentArgList { get; set; }

        /// <summary>コンストラクタ</summary>
        public SweetMagicProjectInfo()
        {
            // Lists start empty so callers can add to them or iterate without null checks.
            queryList = new List<SweetMagicQuery>();
            actionList = new List<SweetMagicAction>();
            contentArgList = new List<SweetMagicArgInfo>();

            projectName = null;
            fileName = null;
        }

        /// <summary>ファイル読み込み</summary>
        public void loadFromFile(string fileName)
        {
            SweetMagicXMLFileLogic logic = new SweetMagicXMLFileLogic();
            // Stored before loadProject runs, because the logic receives this object rather than
            // the path.
            this.fileName = fileName;
            logic.loadProject(this);
        }

        /// <summary>ファイル書き込み</summary>
        public void saveToFile()
        {
            SweetMagicXMLFileLogic logic = new SweetMagicXMLFileLogic();
            // Uses the path stored by loadFromFile or assigned directly, passing it as an
            // argument.
            logic.saveProject(this, fileName);
        }

        /// <summary>アクション名と出力先ファイルの重複チェック</summary>
        public string validateActionNameAndFileName(string name, string fileName, SweetMagicAction exceptAction)
        {
            // Returns null when no other action uses the name or the output file; otherwise
            // returns the message for the first clashing action. A null name or fileName throws
            // once any content or csv action is compared.
            string message = null;
            foreach (SweetMagicAction action in actionList)
            {
                // Reference comparison, so the action being edited is skipped and never reported
                // as clashing with itself.
                if(action != exceptAction)
                {
                    switch (action.actionType)
                    {
                        case SweetMagicActionType.content:
                            if (name.Equals(action.contents.contentName))
                            {
                                message = "アクション名（" + name + "）は他のアクションで既に使用されています。";
                            }
                            // Checked even after a name match, so when one action matches on both,
                            // this output-file message replaces the name message.
                            if (fileName.Equals(action.contents.fileName))
                            {
                                message = "ファイルの出力先が他のアクション（" + action.contents.contentName + "）と重複します。";
                            }
                            break;
                        case SweetMagicActionType.csv:
                            if (name.Equals(action.csvInfo.csvName))
                            {
                                message = "アクション名（" + name + "）は他のアクションで既に使用されています。";
                            }
                            // Example: for name "A" and file "x.csv", a csv action B with csvName
                            // "A" and fileName "x.csv" sets both messages, and the
                            // duplicate-output message naming B is returned.
                            if (fileName.Equals(action.csvInfo.fileName))
                            {
                                message = "ファイルの出力先が他のアクション（" + action.csvInfo.csvName + "）と重複します。";
                            }
                            break;
                    }
                    if (message != null)
                    {
                        break;
                    }
                }
            }
            return message;
        }
    }
}
