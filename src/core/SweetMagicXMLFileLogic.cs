/*
 * Reads and writes three XML file kinds: content templates, CSV templates and projects. Saving
 * builds nested elements through XmlTextWriter, with smaller writers reused by the larger ones:
 * saveAction calls saveContentsInfo and saveCSVDefine. saveContentTemplate and saveCSVTemplate
 * first upsert the template through their SQLite store, while the *File variants only write the
 * file. Loading turns the file into nested dictionaries with XMLUtils.loadXml, then static methods
 * check each expected key and raise SweetMagicException with a code. A project's QueryList must be
 * read before its ActionList, because actions link their arguments to the argument lists built
 * from those queries.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;

using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.amazon;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.rakuten.utils;
using EvroLin.SweetMagic.template;

namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// SweetMagic(XMLファイルテンプレート)制御クラス
    /// </summary>
    public class SweetMagicXMLFileLogic
    {
        /// <summary>
        /// Content template store used only by saveContentTemplate, which inserts or updates the
        /// record before the file is written.
        /// </summary>
        private SQLiteContentTemplateLogic dbLogic = null;
        /// <summary>
        /// CSV template store used only by saveCSVTemplate, in the same insert-or-update way as
        /// dbLogic.
        /// </summary>
        private SQLiteCSVTemplateLogic dbCSVLogic = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SweetMagicXMLFileLogic()
        {
            // The two stores are per instance. The static load methods never touch them, so
            // loading needs no database access.
            this.dbLogic = new SQLiteContentTemplateLogic();
            this.dbCSVLogic = new SQLiteCSVTemplateLogic();
        }

        /// <summary>
        /// コンテンツテンプレート情報をファイルに書込み。
        /// </summary>
        /// <param name="template">テンプレート情報</param>
        /// <param name="stFileName">ファイル名</param>
        public void saveContentTemplate(SweetMagicContentTemplate template, string stFileName)
        {
            // Stays null until the constructor succeeds. If the database step or the file open
            // throws, the finally block has nothing to close.
            XmlTextWriter writer = null;
            // The database record is written before the file is opened. A null templateId means
            // insert. Otherwise update, and if update reports 0 rows, fall back to insert. An
            // exception from the store leaves the file untouched.
            try
            {
                // ユーザテンポラリから取得した場合
                if (template.templateId == null)
                {
                    // 新規登録を行う。
                    this.dbLogic.insert(template);
                }
                else
                {
                    // 既存の更新を行う。
                    int updNum = this.dbLogic.update(template);
                    // レコードが０件の場合
                    if (updNum == 0)
                    {
                        // Covers a template that has an id but no stored row, so the record exists
                        // once the method ends.
                        this.dbLogic.insert(template);
                    }
                }

                // Creates or overwrites stNameFile. Indented formatting only affects layout; the
                // loader reads by element and attribute names.
                writer = new XmlTextWriter(stFileName, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                // Writes the XML declaration with standalone set to yes before the root element.
                writer.WriteStartDocument(true);
                writer.WriteStartElement("SweetMagicContentTemplate");
                // "1.0" is the only value versionCheck accepts on load. Changing it here without
                // changing versionCheck makes saved files unreadable (code 0112).
                writer.WriteAttributeString("version", "1.0");
                // loadContentTemplate compares this id with the caller's templateId and adopts
                // this name, so these two attributes define the file's identity.
                writer.WriteAttributeString("id", template.templateId);
                writer.WriteAttributeString("name", template.templateName);
                // ContentInfo is written as the root's only child. The root is closed afterwards
                // so its attributes come first.
                this.saveContentsInfo(writer, template.contentsInfo);
                writer.WriteEndElement();
            }
            finally
            {
                // Runs on success and on failure once the writer exists. The file handle is
                // released either way, holding whatever had been written.
                if (writer != null)
                {
                    // Flush pushes buffered output to the file before Close ends the writer.
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// コンテンツテンプレート情報をファイルに書込み。
        /// </summary>
        /// <param name="template">テンプレート情報</param>
        /// <param name="stFileName">ファイル名</param>
        public void saveContentTemplateFile(SweetMagicContentTemplate template, string stFileName)
        {
            XmlTextWriter writer = null;
            try
            {
                // Produces the same XML as saveContentTemplate but skips the database upsert, so
                // the file can be written without changing stored records.
                writer = new XmlTextWriter(stFileName, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument(true);
                writer.WriteStartElement("SweetMagicContentTemplate");
                writer.WriteAttributeString("version", "1.0");
                writer.WriteAttributeString("id", template.templateId);
                writer.WriteAttributeString("name", template.templateName);
                this.saveContentsInfo(writer, template.contentsInfo);
                writer.WriteEndElement();
            }
            finally
            {
                if (writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// コンテンツ情報をファイルに書込み。
        /// </summary>
        /// <param name="writer">書込みストリーム</param>
        /// <param name="contentsInfo">コンテンツ情報</param>
        public void saveContentsInfo(XmlTextWriter writer, SweetMagicContentInfo contentsInfo)
        {
            // The name and filename attributes must be written before any child element, since
            // XmlWriter accepts attributes only until content starts. That is why saveArgInfo is
            // called after them.
            writer.WriteStartElement("ContentInfo");
            writer.WriteAttributeString("name", contentsInfo.contentName);
            writer.WriteAttributeString("filename", contentsInfo.fileName);
            // Args is written before Content. loadContent looks both up by key, so their order
            // does not matter when reading.
            this.saveArgInfo(writer, contentsInfo.args);

            writer.WriteStartElement("Content");
            // WriteValue escapes markup characters, so the template text is stored as element
            // text. loadContent reads it back from the Content dictionary under
            // "SweetMagicXMLValueKey".
            writer.WriteValue(contentsInfo.contents);

            // Closes Content. The next WriteEndElement closes ContentInfo, keeping the nesting
            // balanced for the caller's own end tags.
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// 引数情報をファイルに書込み。
        /// </summary>
        /// <param name="writer">書込みストリーム</param>
        /// <param name="args">引数情報リスト</param>
        public void saveArgInfo(XmlTextWriter writer, List<SweetMagicArgInfo> args)
        {
            // Args is written even when the list is empty. loadArgsInfo reads an Args element with
            // no Arg child as an empty argument list.
            writer.WriteStartElement("Args");
            // Each argument becomes one Arg element: name and type, then a type-specific
            // attribute, then linkQueryId when a query is linked.
            foreach (SweetMagicArgInfo argInfo in args)
            {
                writer.WriteStartElement("Arg");
                writer.WriteAttributeString("name", argInfo.name);
                // loadArgInfo turns this string back with DataConvertUtils.getQueryType, so the
                // two conversions must stay paired.
                string typeString = DataConvertUtils.getQueryTypeString(argInfo.dataType);
                writer.WriteAttributeString("type", typeString);
                // Only rakuten and rakuten_books carry an extra attribute. loadArgInfo requires
                // searchtype or itemtype for exactly those two types and nothing extra for amazon.
                switch (argInfo.dataType)
                {
                    case SweetMagicQueryType.rakuten:
                        // loadArgInfo parses this value with
                        // RakutenUtils.getRakutenShopSearchType.
                        string shopSearchTypeString = RakutenUtils.getRakutenShopSearchTypeString(argInfo.rakutenShopSearchType);
                        writer.WriteAttributeString("searchtype", shopSearchTypeString);

                        break;

                    case SweetMagicQueryType.rakuten_books:
                        // On load this value is parsed with RakutenUtils.getRakutenBooksItemType,
                        // and failures there become code 2131.
                        string rakutenBooksItemTypeString = RakutenUtils.getRakutenBooksSearchTypeString(argInfo.booksItemType);
                        writer.WriteAttributeString("itemtype", rakutenBooksItemTypeString);

                        break;

                    case SweetMagicQueryType.amazon:

                        break;
                }
                // linkQueryId is written only for linked arguments. loadArgInfo requires it
                // whenever a project supplies maxArgList, so arguments inside a project's actions
                // must carry a linkQuery to be read back.
                if(argInfo.linkQuery != null)
                {
                    // The stored value is the linked query's queryId. On load it is matched
                    // against the linkQuery.queryId of each entry in maxArgList.
                    writer.WriteAttributeString("linkQueryId", argInfo.linkQuery.queryId);
                }
                // Closes Arg. The outer WriteEndElement after the loop closes Args, so an empty
                // list still yields an Args element.
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// コンテンツテンプレート情報をファイルから読み出す。
        /// </summary>
        /// <param name="template">テンプレート情報</param>
        public void loadContentTemplate(SweetMagicContentTemplate template)
        {
            // Filled by XMLUtils.loadXml. Keys are root element names, and nested dictionaries
            // hold attributes and child elements side by side.
            Dictionary<string, object> dataHash = null;

            // Both fields are reset first, so if any later check throws, the template is left with
            // no content loaded.
            template.contentsInfo = null;
            template.isLoad = false;
            // Without a file name, the method fails with code 0001 before any file access.
            if (template.contentFileName == null)
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0001)");
            }
            try
            {
                // Any exception from reading or parsing, such as a missing file or malformed XML,
                // becomes code 0002. The original exception is not kept.
                dataHash = XMLUtils.loadXml(template.contentFileName);
            }
            catch
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0002)");
            }

            // 形式チェック
            // ルートエレメントのチェック
            if (!dataHash.ContainsKey("SweetMagicContentTemplate"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0101)");
            }
            // This dictionary holds the root's attributes (version, id, name) and its ContentInfo
            // child under their own names.
            Dictionary<string, object> templateData = (Dictionary<string, object>)dataHash["SweetMagicContentTemplate"];

            // バージョンチェック
            if (!templateData.ContainsKey("version"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0111)");
            }
            string version = (string)templateData["version"];
            // versionCheck accepts only "1.0", the value every save method in this class writes.
            if (!SweetMagicXMLFileLogic.versionCheck(version))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0112)");
            }

            // IDチェック
            if (!templateData.ContainsKey("id"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0121)");
            }
            string id = (string)templateData["id"];
            // template.templateId must already be set by the caller, because Equals is called on
            // it. A file whose id differs is rejected with 0122.
            if (!template.templateId.Equals(id))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0122)");
            }

            // 名前チェック
            if (!templateData.ContainsKey("name"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0131)");
            }
            string name = (string)templateData["name"];
            // The content object is created only after the header checks pass. Earlier failures
            // leave contentsInfo null.
            template.contentsInfo = new SweetMagicContentInfo();
            // When names match, contentName stays null and loadContent fills it from ContentInfo's
            // own name. Example: caller name "A", root name "B" gives templateName and contentName
            // "B", and ContentInfo's name is then ignored.
            if (!template.templateName.Equals(name))
            {
                template.templateName = name;
                template.contentsInfo.contentName = name;
            }

            // コンテンツ定義
            if (!templateData.ContainsKey("ContentInfo"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1001)");
            }
            // Passed to loadContent with no project. Its arguments are therefore parsed on their
            // own, and linkQueryId is neither required nor resolved.
            Dictionary<string, object> contentData = (Dictionary<string, object>)templateData["ContentInfo"];

            // コンテンツ定義
            SweetMagicXMLFileLogic.loadContent(null, template.contentsInfo, contentData);
        }

        /// <summary>
        /// コンテンツ情報をファイルから読み出す。
        /// </summary>
        /// <param name="projectInfo">プロジェクト情報</param>
        /// <param name="contentInfo">コンテンツ情報</param>
        /// <param name="contentData">コンテンツ情報データ</param>
        public static void loadContent(SweetMagicProjectInfo projectInfo,
                                SweetMagicContentInfo contentInfo, Dictionary<string, object> contentData)
        {
            // 名前チェック
            if (!contentData.ContainsKey("name"))
            {
                // Missing name gives 1011. Missing filename, Content or Args give 1021, 1101 and
                // 1201 below, in that checking order.
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1011)");
            }
            // The element's name is used only when contentName is still null. A project action's
            // fresh content object takes it here, while loadContentTemplate may already have set
            // it.
            string name = (string)contentData["name"];
            if (contentInfo.contentName == null)
            {
                contentInfo.contentName = name;
            }

            // ファイル名チェック
            if (!contentData.ContainsKey("filename"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1021)");
            }
            // The name variable is reused for the filename. Trim drops surrounding whitespace; an
            // empty filename passes.
            name = (string)contentData["filename"];
            contentInfo.fileName = name.Trim();

            // コンテンツ部チェック
            if (!contentData.ContainsKey("Content"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1101)");
            }
            // Content's text is expected under the "SweetMagicXMLValueKey" entry of its
            // dictionary. Without that entry the load fails with 1102.
            Dictionary<string, object> dataList = (Dictionary<string, object>)contentData["Content"];
            if (!dataList.ContainsKey("SweetMagicXMLValueKey"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1102)");
            }
            contentInfo.contents = (string)dataList["SweetMagicXMLValueKey"];

            // An existing list is kept, and loaded arguments are appended after any entries
            // already in it.
            if (contentInfo.args == null)
            {
                contentInfo.args = new List<SweetMagicArgInfo>();
            }
            // 引数情報リストチェック
            if (!contentData.ContainsKey("Args"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1201)");
            }
            else
            {
                // With a project, its contentArgList becomes maxArgList. Each Arg must then name
                // one of the project's queries through linkQueryId. Without a project, null is
                // passed and arguments stand alone.
                Dictionary<string, object> argsHash = (Dictionary<string, object>)contentData["Args"];
                if (projectInfo != null)
                {
                    SweetMagicXMLFileLogic.loadArgsInfo(projectInfo.contentArgList, contentInfo.args, argsHash);
                }
                else
                {
                    SweetMagicXMLFileLogic.loadArgsInfo(null, contentInfo.args, argsHash);
                }
            }
        }

        /// <summary>
        /// 引数情報リストをファイルから読み出す。
        /// </summary>
        /// <param name="maxArgList">引数情報リスト（最大構成）</param>
        /// <param name="args">引数情報リスト</param>
        /// <param name="argsHash">引数情報リストデータ</param>
        public static void loadArgsInfo(List<SweetMagicArgInfo> maxArgList,
                                                    List<SweetMagicArgInfo> args, Dictionary<string, object> argsHash)
        {
            // 引数エレメントチェック
            if (!argsHash.ContainsKey("Arg"))
            {
                // An Args element without Arg children leaves args unchanged. This matches
                // saveArgInfo writing an empty Args element for an empty list.
                return;
            }
            else
            {
                SweetMagicArgInfo argInfo;
                // This code expects a single Arg as one dictionary and repeated Arg elements as an
                // ArrayList of dictionaries. Both shapes go through loadArgInfo.
                object objArgInfo = argsHash["Arg"];
                if (objArgInfo is System.Collections.ArrayList)
                {
                    System.Collections.ArrayList arglist = objArgInfo as System.Collections.ArrayList;
                    // Entries are added in file order, so argument order survives a save and load.
                    for (int pos = 0; pos < arglist.Count; pos++)
                    {
                        objArgInfo = arglist[pos];
                        if (objArgInfo is Dictionary<string, object>)
                        {
                            Dictionary<string, object> argHash = objArgInfo as Dictionary<string, object>;
                            // 引数チェック
                            argInfo = SweetMagicXMLFileLogic.loadArgInfo(maxArgList, argHash);

                            args.Add(argInfo);
                        }
                        else
                        {
                            // An ArrayList entry that is not a dictionary stops the load with
                            // 2003. Arguments added before it stay in args.
                            throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2003)");
                        }

                    }
                }
                else if (objArgInfo is Dictionary<string, object>)
                {
                    Dictionary<string, object> argHash = objArgInfo as Dictionary<string, object>;
                    // 引数チェック
                    argInfo = SweetMagicXMLFileLogic.loadArgInfo(maxArgList, argHash);

                    args.Add(argInfo);
                }
                else
                {
                    // Any other value shape for Arg gives 2002.
                    throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2002)");
                }
            }
        }

        /// <summary>
        /// 引数情報をファイルから読み出す。
        /// </summary>
        /// <param name="maxArgList">引数情報リスト（最大構成）</param>
        /// <param name="argData">引数情報データ</param>
        private static SweetMagicArgInfo loadArgInfo(List<SweetMagicArgInfo> maxArgList, Dictionary<string, object> argData)
        {
            // Parsed into a fresh object. In a project context this object is later replaced by
            // the matching entry from maxArgList.
            SweetMagicArgInfo argInfo = new SweetMagicArgInfo();
            string stKbn;

            // 名前チェック
            if (!argData.ContainsKey("name"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2101)");
            }
            argInfo.name = (string)argData["name"];
            // A null, empty or whitespace-only name is rejected with 2111, and then
            // ParamUtils.isParamNameCheck must accept it. The stored name keeps its original
            // spacing.
            if (argInfo.name == null || argInfo.name.Trim().Length == 0)
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2111)");
            }
            if (!ParamUtils.isParamNameCheck(argInfo.name))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2112)");
            }

            // 区分チェック
            if (!argData.ContainsKey("type"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2102)");
            }
            stKbn = (string)argData["type"];
            try
            {
                // Any exception from getQueryType, for example an unknown type string, becomes
                // 2121.
                argInfo.dataType = DataConvertUtils.getQueryType(stKbn);
            }
            catch
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2121)");
            }

            // The type decides which extra attribute is required, mirroring what saveArgInfo
            // writes.
            switch (argInfo.dataType)
            {
                case SweetMagicQueryType.rakuten:
                    // 商品検索方式チェック
                    if (!argData.ContainsKey("searchtype"))
                    {
                        throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2103)");
                    }
                    stKbn = (string)argData["searchtype"];
                    // The searchtype string is converted by RakutenUtils.getRakutenShopSearchType
                    // and stored on the argument.
                    argInfo.rakutenShopSearchType = RakutenUtils.getRakutenShopSearchType(stKbn);

                    break;

                case SweetMagicQueryType.rakuten_books:
                    // 商品検索方式チェック
                    if (!argData.ContainsKey("itemtype"))
                    {
                        throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2104)");
                    }
                    stKbn = (string)argData["itemtype"];

                    try
                    {
                        // Conversion failures for the books item type become 2131.
                        argInfo.booksItemType = RakutenUtils.getRakutenBooksItemType(stKbn);
                    }
                    catch
                    {
                        throw new SweetMagicException("テンプレートファイルエラー(code:2131)");
                    }
                    break;

                case SweetMagicQueryType.amazon:
                    break;
            }

            // maxArgList is non-null only for project loads. There each argument must resolve to a
            // query-backed argument, and type and subtype must agree.
            if(maxArgList != null)
            {
                if(!argData.ContainsKey("linkQueryId"))
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:2141)");
                }

                string linkQueryId = (string)argData["linkQueryId"];
                SweetMagicArgInfo linkQueryArg = null;
                // Linear search for the first entry whose linkQuery.queryId equals the file's id.
                // Every entry is expected to have a linkQuery with a queryId, since both are
                // dereferenced without checks.
                foreach(SweetMagicArgInfo victim in maxArgList)
                {
                    if(victim.linkQuery.queryId.Equals(linkQueryId))
                    {
                        linkQueryArg = victim;
                        break;
                    }
                }
                // An id that matches no project query gives 2142, for example when the query was
                // removed from QueryList.
                if(linkQueryArg == null)
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:2142)");
                }
                // The linked query must be of the same type as the file's argument (2143). The
                // rakuten and books subtypes must also match (2144, 2145).
                if(linkQueryArg.dataType != argInfo.dataType)
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:2143)");
                }
                switch(linkQueryArg.dataType)
                {
                    case SweetMagicQueryType.rakuten:
                        if(linkQueryArg.rakutenShopSearchType != argInfo.rakutenShopSearchType)
                        {
                            throw new SweetMagicException("テンプレートファイルエラー(code:2144)");
                        }
                        break;

                    case SweetMagicQueryType.rakuten_books:
                        if(linkQueryArg.booksItemType != argInfo.booksItemType)
                        {
                            throw new SweetMagicException("テンプレートファイルエラー(code:2145)");
                        }
                        break;

                    case SweetMagicQueryType.amazon:
                        break;
                }
                // The shared entry itself is renamed and returned, and the parsed object is
                // discarded. Example: an entry for query "q1" named "item" and an Arg named "book"
                // with linkQueryId "q1" make that entry "book" in maxArgList too.
                linkQueryArg.name = argInfo.name;
                argInfo = linkQueryArg;
            }
            return argInfo;
        }

        /// <summary>
        /// CSVテンプレート情報をファイルに書込み。
        /// </summary>
        /// <param name="template">テンプレート情報</param>
        /// <param name="stFileName">ファイル名</param>
        public void saveCSVTemplate(SweetMagicCSVTemplate template, string stFileName)
        {
            XmlTextWriter writer = null;
            // Same order as saveContentTemplate, but through dbCSVLogic: insert on null id,
            // otherwise update and insert when 0 rows changed, then write the file.
            try
            {
                // ユーザテンポラリから取得した場合
                if (template.templateId == null)
                {
                    // 新規登録を行う。
                    this.dbCSVLogic.insert(template);
                }
                else
                {
                    // 既存の更新を行う。
                    int updNum = this.dbCSVLogic.update(template);
                    // レコードが０件の場合
                    if (updNum == 0)
                    {
                        // Inserts when the id has no stored row, so the CSV template record exists
                        // before the file is written.
                        this.dbCSVLogic.insert(template);
                    }
                }

                writer = new XmlTextWriter(stFileName, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument(true);
                // Root element for CSV templates. loadCSVTemplate rejects files whose root has any
                // other name (0101).
                writer.WriteStartElement("SweetMagicCSVTemplate");
                writer.WriteAttributeString("version", "1.0");
                writer.WriteAttributeString("id", template.templateId);
                writer.WriteAttributeString("name", template.templateName);
                // All CSV settings go into the one CSVDefine child, which is written before the
                // root is closed.
                this.saveCSVDefine(writer, template.csvDefine);
                writer.WriteEndElement();
            }
            finally
            {
                if (writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// CSVテンプレート情報をファイルに書込み。
        /// </summary>
        /// <param name="template">テンプレート情報</param>
        /// <param name="stFileName">ファイル名</param>
        public void saveCSVTemplateFile(SweetMagicCSVTemplate template, string stFileName)
        {
            XmlTextWriter writer = null;
            try
            {
                // Same XML as saveCSVTemplate without the database step, for writing a CSV
                // template file alone.
                writer = new XmlTextWriter(stFileName, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument(true);
                writer.WriteStartElement("SweetMagicCSVTemplate");
                writer.WriteAttributeString("version", "1.0");
                writer.WriteAttributeString("id", template.templateId);
                writer.WriteAttributeString("name", template.templateName);
                this.saveCSVDefine(writer, template.csvDefine);
                writer.WriteEndElement();
            }
            finally
            {
                if (writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// CSV定義情報をファイルに書込み。
        /// </summary>
        /// <param name="writer">書込みストリーム</param>
        /// <param name="csvDefine">CSV定義情報</param>
        public void saveCSVDefine(XmlTextWriter writer, SweetMagicCSVDefine csvDefine)
        {
            // Four attributes come before the children, as XmlWriter requires. loadCSVDefine
            // requires every one of them.
            writer.WriteStartElement("CSVDefine");
            writer.WriteAttributeString("name", csvDefine.csvName);
            writer.WriteAttributeString("filename", csvDefine.fileName);
            // bool.ToString writes "True" or "False". loadCSVDefine reads these with bool.Parse,
            // which ignores case.
            writer.WriteAttributeString("doublequot", csvDefine.isDoubleQuot.ToString());
            writer.WriteAttributeString("showcaption", csvDefine.isShowCaption.ToString());
            // Children are written as Args, Columns, JoinKeys. On load, Args must come first in
            // processing because columns and join keys resolve object names against the loaded
            // arguments.
            this.saveArgInfo(writer, csvDefine.args);
            this.saveColumns(writer, csvDefine);
            this.saveJoinKey(writer, csvDefine);

            writer.WriteEndElement();
        }

        /// <summary>
        /// カラム情報をファイルに書込み。
        /// </summary>
        /// <param name="writer">書込みストリーム</param>
        /// <param name="csvDefine">CSV定義情報</param>
        public void saveColumns(XmlTextWriter writer, SweetMagicCSVDefine csvDefine)
        {
            writer.WriteStartElement("Columns");
            // Each output column becomes one Column element holding an Object with its Property
            // path.
            foreach (SweetMagicMemberInfo memberInfo in csvDefine.memberList)
            {
                // A new list per column. saveMemberInfo fills it while walking up to the root, and
                // writeMemberInfo empties it again.
                List<SweetMagicMemberInfo> propList = new List<SweetMagicMemberInfo>();
                writer.WriteStartElement("Column");
                this.saveMemberInfo(writer, csvDefine, memberInfo, propList);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// 結合キーをファイルに書込み。
        /// </summary>
        /// <param name="writer">書込みストリーム</param>
        /// <param name="csvDefine">CSV定義情報</param>
        public void saveJoinKey(XmlTextWriter writer, SweetMagicCSVDefine csvDefine)
        {
            writer.WriteStartElement("JoinKeys");
            // One helper serves the whole loop, converting each joinType to the string
            // loadJoinKeyColumn parses back with getJoinType.
            SweetMagicTemplateLogic logicTemplate = new SweetMagicTemplateLogic();
            foreach (SweetMagicJoinKeyInfo joinKeyInfo in csvDefine.joinKeyList)
            {
                // Left and right sides each need their own path list, because each saveMemberInfo
                // call fills and consumes one.
                List<SweetMagicMemberInfo> leftPropList = new List<SweetMagicMemberInfo>();
                List<SweetMagicMemberInfo> rightPropList = new List<SweetMagicMemberInfo>();
                writer.WriteStartElement("JoinKey");
                writer.WriteAttributeString("type", logicTemplate.getJoinTypeString(joinKeyInfo.joinType));
                // Left and Right each hold an Object element, the same layout as Column, so
                // loadJoinKeyColumn can reuse loadColumn for both.
                writer.WriteStartElement("Left");
                this.saveMemberInfo(writer, csvDefine, joinKeyInfo.leftValue, leftPropList);
                writer.WriteEndElement();
                writer.WriteStartElement("Right");
                this.saveMemberInfo(writer, csvDefine, joinKeyInfo.rightValue, rightPropList);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// カラム情報をファイルに書込み。
        /// </summary>
        /// <param name="writer">書込みストリーム</param>
        /// <param name="csvDefine">CSV定義情報</param>
        /// <param name="memberInfo">対象ノード情報</param>
        /// <param name="propList">プロパティーリスト</param>
        public void saveMemberInfo(XmlTextWriter writer, SweetMagicCSVDefine csvDefine,
                                                SweetMagicMemberInfo memberInfo, List<SweetMagicMemberInfo> propList)
        {
            // Walks up the parentInfo chain, putting each member at the front of propList.
            // Example: price, whose parent item has root R, gives [price], then [item, price], and
            // R then writes Object R containing Property item containing Property price.
            if (memberInfo.parentInfo != null)
            {
                // Add on an empty list and Insert at 0 have the same effect. Either way the
                // newest, higher member ends up first.
                if (propList.Count == 0)
                {
                    propList.Add(memberInfo);
                }
                else
                {
                    propList.Insert(0, memberInfo);
                }
                // The recursion stops at the member with no parent, which is treated as the
                // argument object that starts the path.
                this.saveMemberInfo(writer, csvDefine, memberInfo.parentInfo, propList);
                return;
            }

            // The root member is mapped to its argument through getArgInfo. The argument's name
            // becomes the Object name that loadColumn later resolves back to an argument.
            SweetMagicTemplateLogic logicTemplate = new SweetMagicTemplateLogic();
            SweetMagicArgInfo argInfo = logicTemplate.getArgInfo(csvDefine.args, memberInfo);
            writer.WriteStartElement("Object");
            // argInfo must be found here, because its name is read without a check.
            writer.WriteAttributeString("name", argInfo.name);

            // Writes the collected path as nested Property elements inside Object.
            this.writeMemberInfo(writer, propList);

            writer.WriteEndElement();
        }

        /// <summary>
        /// カラム情報をファイルに書込み。
        /// </summary>
        /// <param name="writer">書込みストリーム</param>
        /// <param name="propList">プロパティーリスト</param>
        private void writeMemberInfo(XmlTextWriter writer, List<SweetMagicMemberInfo> propList)
        {
            // Recursion ends on an empty list. An Object whose path is empty gets no Property,
            // which loadColumn rejects with 3201.
            if (propList.Count == 0)
            {
                return;
            }
            SweetMagicMemberInfo memberInfo = propList[0];
            // Removing from the front consumes the caller's list. Each later call writes the next,
            // deeper member inside the current Property.
            propList.RemoveAt(0);
            writer.WriteStartElement("Property");
            writer.WriteAttributeString("name", memberInfo.name);
            writer.WriteAttributeString("caption", memberInfo.caption);
            // The type is stored as Type.FullName, and loadCSVMemberInfo resolves it with
            // Type.GetType. Without assembly qualification that lookup covers the core library and
            // the calling assembly.
            writer.WriteAttributeString("type", memberInfo.dataType.FullName);
            this.writeMemberInfo(writer, propList);

            writer.WriteEndElement();
        }

        /// <summary>
        /// CSVテンプレート情報をファイルから読み出す。
        /// </summary>
        /// <param name="template">テンプレート情報</param>
        public void loadCSVTemplate(SweetMagicCSVTemplate template)
        {
            Dictionary<string, object> dataHash = null;

            // Reset first, so a failed load leaves csvDefine null and the template marked as not
            // loaded.
            template.csvDefine = null;
            template.isLoad = false;
            // The CSV template reads from fileName, while content templates use contentFileName.
            // The error codes are the same as in loadContentTemplate.
            if (template.fileName == null)
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0001)");
            }
            try
            {
                dataHash = XMLUtils.loadXml(template.fileName);
            }
            catch
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0002)");
            }

            // 形式チェック
            // ルートエレメントのチェック
            if (!dataHash.ContainsKey("SweetMagicCSVTemplate"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0101)");
            }
            Dictionary<string, object> templateData = (Dictionary<string, object>)dataHash["SweetMagicCSVTemplate"];

            // バージョンチェック
            if (!templateData.ContainsKey("version"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0111)");
            }
            string version = (string)templateData["version"];
            if (!SweetMagicXMLFileLogic.versionCheck(version))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0112)");
            }

            // IDチェック
            if (!templateData.ContainsKey("id"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0121)");
            }
            string id = (string)templateData["id"];
            // templateId must be set by the caller. A file whose id differs is rejected with 0122.
            if (!template.templateId.Equals(id))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0122)");
            }

            // 名前チェック
            if (!templateData.ContainsKey("name"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0131)");
            }
            string name = (string)templateData["name"];
            // Unlike content templates, csvName is always set from the root name. loadCSVDefine
            // therefore keeps it instead of using CSVDefine's own name attribute, unless the root
            // name is null.
            template.csvDefine = new SweetMagicCSVDefine();
            if (!template.templateName.Equals(name))
            {
                template.templateName = name;
            }
            template.csvDefine.csvName = name;

            // CSV定義情報
            if (!templateData.ContainsKey("CSVDefine"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1001)");
            }
            // Loaded with no project, so maxArgList is not built and arguments need no
            // linkQueryId.
            Dictionary<string, object> csvDefineData = (Dictionary<string, object>)templateData["CSVDefine"];

            // CSV定義情報
            SweetMagicXMLFileLogic.loadCSVDefine(null, template.csvDefine, csvDefineData);
        }

        /// <summary>
        /// CSV定義情報をファイルから読み出す。
        /// </summary>
        /// <param name="projectInfo">プロジェクト情報</param>
        /// <param name="csvDefine">CSV定義情報</param>
        /// <param name="csvDefineData">CSV定義情報データ</param>
        public static void loadCSVDefine(SweetMagicProjectInfo projectInfo,
                                SweetMagicCSVDefine csvDefine, Dictionary<string, object> csvDefineData)
        {
            SweetMagicTemplateLogic logicTemplate;
            
            // 名前チェック
            if (!csvDefineData.ContainsKey("name"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1011)");
            }
            // The name is used only when csvName is still null, which is the case for a project
            // action's fresh CSV definition.
            string name = (string)csvDefineData["name"];
            if (csvDefine.csvName == null)
            {
                csvDefine.csvName = name;
            }

            // ファイル名チェック
            if (!csvDefineData.ContainsKey("filename"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1021)");
            }
            name = (string)csvDefineData["filename"];
            // The variable is reused for each attribute. The filename is trimmed, and an empty
            // value is accepted.
            csvDefine.fileName = name.Trim();

            // ダブルクォートチェック
            if (!csvDefineData.ContainsKey("doublequot"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1021)");
            }
            name = (string)csvDefineData["doublequot"];
            try
            {
                // bool.Parse accepts "True" or "False" in any case, with surrounding whitespace.
                // Anything else gives 1022.
                csvDefine.isDoubleQuot = bool.Parse(name);
            }
            catch
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1022)");
            }

            // 出力の際にタイトル行を出力するか
            if (!csvDefineData.ContainsKey("showcaption"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1031)");
            }
            name = (string)csvDefineData["showcaption"];
            try
            {
                // The same parsing rule applies to showcaption, whose failures give 1032.
                csvDefine.isShowCaption = bool.Parse(name);
            }
            catch
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1032)");
            }

            // CSV定義情報（最大構成）
            if (projectInfo != null)
            {
                // With a project, the full argument list for CSV actions is built from the
                // project's queries. loadArgsInfo then requires every Arg to link to one of them.
                logicTemplate = new SweetMagicTemplateLogic();
                csvDefine.maxArgList = logicTemplate.createArgList(projectInfo.queryList, SweetMagicActionType.csv);
            }

            // 引数情報リスト
            if (csvDefine.args == null)
            {
                // Loaded arguments are appended to an existing list rather than replacing it.
                csvDefine.args = new List<SweetMagicArgInfo>();
            }
            // 引数情報リストチェック
            if (!csvDefineData.ContainsKey("Args"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1201)");
            }
            else
            {
                Dictionary<string, object> argsHash = (Dictionary<string, object>)csvDefineData["Args"];

                // Passes csvDefine.maxArgList, which was set just above when a project is given.
                // Linked arguments come back as the very objects stored in that list.
                SweetMagicXMLFileLogic.loadArgsInfo(csvDefine.maxArgList, csvDefine.args, argsHash);

                // Outside a project, each argument gets its memberInfo from getCSVMemberInfo.
                // loadCSVMemberInfo starts its property walk from that memberInfo, so this must
                // run before the columns are read.
                if (projectInfo == null)
                {
                    logicTemplate = new SweetMagicTemplateLogic();
                    foreach (SweetMagicArgInfo argInfo in csvDefine.args)
                    {
                        argInfo.memberInfo = logicTemplate.getCSVMemberInfo(argInfo);
                    }
                }
            }

            if (csvDefine.memberList == null)
            {
                // Columns are appended to memberList, keeping any existing members ahead of them.
                csvDefine.memberList = new List<SweetMagicMemberInfo>();
            }
            // カラム情報チェック
            if (!csvDefineData.ContainsKey("Columns"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1301)");
            }
            else
            {
                Dictionary<string, object> columnsHash = (Dictionary<string, object>)csvDefineData["Columns"];

                // Columns are loaded only after Args, because loadColumn looks each Object name up
                // in csvDefine.args.
                SweetMagicXMLFileLogic.loadColumns(csvDefine, columnsHash);

                if (csvDefine.joinKeyList == null)
                {
                    // JoinKeys is required (1401) even when empty. Its contents are loaded after
                    // the columns.
                    csvDefine.joinKeyList = new List<SweetMagicJoinKeyInfo>();
                }
                // 結合キーチェック
                if (!csvDefineData.ContainsKey("JoinKeys"))
                {
                    throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1401)");
                }
                else
                {
                    Dictionary<string, object> joinKeysHash = (Dictionary<string, object>)csvDefineData["JoinKeys"];

                    // loadJoinKeys checks how many arguments exist, so it also depends on Args
                    // having been loaded.
                    SweetMagicXMLFileLogic.loadJoinKeys(csvDefine, joinKeysHash);
                }
            }
        }

        /// <summary>
        /// カラム情報をファイルから読み出す。
        /// </summary>
        /// <param name="csvDefine">CSV定義情報</param>
        /// <param name="columnsHash">CSVカラム情報データ</param>
        public static void loadColumns(SweetMagicCSVDefine csvDefine, Dictionary<string, object> columnsHash)
        {

            // カラムエレメントチェック
            if (!columnsHash.ContainsKey("Column"))
            {
                // A Columns element without Column children leaves memberList unchanged.
                return;
            }

            Dictionary<string, object> columnHash;
            object objColumnHash = columnsHash["Column"];
            // One Column arrives as a dictionary and several as an ArrayList. Entries that are not
            // dictionaries give 3002, and any other shape gives 3003.
            if (objColumnHash is System.Collections.ArrayList)
            {
                System.Collections.ArrayList columnlist = objColumnHash as System.Collections.ArrayList;
                for (int pos = 0; pos < columnlist.Count; pos++)
                {
                    objColumnHash = columnlist[pos];
                    if (!(objColumnHash is Dictionary<string, object>))
                    {
                        throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3002)");
                    }
                    // カラム取得
                    columnHash = objColumnHash as Dictionary<string, object>;

                    // Each loaded leaf member is appended in file order, which becomes the CSV
                    // column order.
                    SweetMagicMemberInfo memberInfo = loadColumn(csvDefine, columnHash);
                    csvDefine.memberList.Add(memberInfo);

                }
            }
            else if (objColumnHash is Dictionary<string, object>)
            {
                columnHash = objColumnHash as Dictionary<string, object>;

                SweetMagicMemberInfo memberInfo = loadColumn(csvDefine, columnHash);

                csvDefine.memberList.Add(memberInfo);
            }
            else
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3003)");
            }
        }


        /// <summary>
        /// カラム情報をファイルから読み出す。
        /// </summary>
        /// <param name="csvDefine">CSV定義情報</param>
        /// <param name="columnHash">CSVカラム情報データ</param>
        public static SweetMagicMemberInfo loadColumn(SweetMagicCSVDefine csvDefine, Dictionary<string, object> columnHash)
        {
            // This object is replaced by the result of loadCSVMemberInfo, so only the returned
            // member matters.
            SweetMagicMemberInfo propMemberInfo = new SweetMagicMemberInfo();
            SweetMagicArgInfo argInfo = null;

            // オブジェクトチェック
            if (!columnHash.ContainsKey("Object"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3101)");
            }

            // Each Column has one Object, whose name identifies an argument and whose nested
            // Property elements give the path to the value.
            Dictionary<string, object> objectHash = (Dictionary<string, object>)columnHash["Object"];

            // 名前チェック
            if (!objectHash.ContainsKey("name"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3111)");
            }
            string name = (string)objectHash["name"];
            if (name == null || name.Trim().Length == 0)
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3112)");
            }

            SweetMagicTemplateLogic logicTemplate = new SweetMagicTemplateLogic();
            // Resolved by name among csvDefine.args. A name that matches no loaded argument gives
            // 3113.
            argInfo = logicTemplate.getArgInfo(csvDefine.args, name);
            if (argInfo == null)
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3113)");
            }

            if (!objectHash.ContainsKey("Property"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3201)");
            }

            // At least one Property is required (3201), so a column always names a property rather
            // than the argument object itself.
            Dictionary<string, object> propHash = (Dictionary<string, object>)objectHash["Property"];

            propMemberInfo = SweetMagicXMLFileLogic.loadCSVMemberInfo(argInfo, propHash);

            return propMemberInfo;
        }

        /// <summary>
        /// プロパティ情報をファイルから読み出す。
        /// </summary>
        /// <param name="argInfo">引数情報</param>
        /// <param name="propHash">プロパティ情報データ</param>
        public static SweetMagicMemberInfo loadCSVMemberInfo(SweetMagicArgInfo argInfo,
                                        Dictionary<string, object> propHash)
        {
            // The walk starts at the argument's memberInfo. Each Property level moves one step
            // down through getPropertyMemberInfo.
            SweetMagicMemberInfo propMemberInfo = argInfo.memberInfo;
            Type dataType = null;
            Dictionary<string, object> nextHash = propHash;
            SweetMagicTemplateLogic logicTemplate = new SweetMagicTemplateLogic();
            // Runs once per nested Property level and ends at a level without a Property child.
            // Name, caption and type are all required at each level.
            while (nextHash != null)
            {
                // 名前チェック
                if (!nextHash.ContainsKey("name"))
                {
                    throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3311)");
                }
                string name = (string)nextHash["name"];
                if (name == null || name.Trim().Length == 0)
                {
                    throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3312)");
                }

                // キャプションチェック
                if (!nextHash.ContainsKey("caption"))
                {
                    throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3321)");
                }
                // caption must be present but may be empty. It becomes the member's caption at
                // this level.
                string caption = (string)nextHash["caption"];

                // 区分チェック
                if (!nextHash.ContainsKey("type"))
                {
                    throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3331)");
                }
                string typeString = (string)nextHash["type"];
                try
                {
                    // Type.GetType returns null rather than throwing when a name is simply not
                    // found. The catch handles only names it rejects outright, so
                    // getPropertyMemberInfo may receive a null type.
                    dataType = Type.GetType(typeString);
                }
                catch
                {
                    throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3332)");
                }
                // A property that getPropertyMemberInfo cannot find under the current member gives
                // 3301.
                propMemberInfo = logicTemplate.getPropertyMemberInfo(propMemberInfo, name, dataType);
                if (propMemberInfo == null)
                {
                    throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3301)");
                }
                propMemberInfo.caption = caption;
                if (nextHash.ContainsKey("Property"))
                {
                    // Only one nested Property per level is read, cast as a single dictionary.
                    nextHash = (Dictionary<string, object>)nextHash["Property"];
                }
                else
                {
                    nextHash = null;
                }
            }

            // The leaf must hold a primitive or string value to become a CSV cell. Example:
            // System.Int32 passes, while System.DateTime and System.Decimal are not primitive and
            // give 3302.
            if (!(propMemberInfo.dataType.IsPrimitive || propMemberInfo.dataType == typeof(string)))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3302)");

            }

            return propMemberInfo;
        }

        /// <summary>
        /// 結合キー情報をファイルから読み出す。
        /// </summary>
        /// <param name="csvDefine">CSV定義情報</param>
        /// <param name="joinKeysHash">結合キー情報データ</param>
        public static void loadJoinKeys(SweetMagicCSVDefine csvDefine, Dictionary<string, object> joinKeysHash)
        {

            // カラムエレメントチェック
            if (!joinKeysHash.ContainsKey("JoinKey"))
            {
                // Without JoinKey entries, one argument or none is fine. Two or more arguments
                // need at least one join key, so a count of 2 gives 3401.
                if (csvDefine.args.Count >= 2)
                {
                    throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3401)");
                }
                return;
            }
            if (csvDefine.joinKeyList == null)
            {
                // Created on demand so join keys can be appended when loadJoinKeys is called
                // directly.
                csvDefine.joinKeyList = new List<SweetMagicJoinKeyInfo>();
            }

            SweetMagicJoinKeyInfo joinKeyInfo;
            // Holds the JoinKey data: one dictionary for a single key or an ArrayList for several.
            // Bad entries give 3403, and any other shape gives 3402.
            object objColumnHash = joinKeysHash["JoinKey"];
            if (objColumnHash is System.Collections.ArrayList)
            {
                System.Collections.ArrayList columnlist = (System.Collections.ArrayList)objColumnHash;
                for (int pos = 0; pos < columnlist.Count; pos++)
                {
                    objColumnHash = columnlist[pos];
                    if (objColumnHash is Dictionary<string, object>)
                    {
                        Dictionary<string, object> columnHash = (Dictionary<string, object>)objColumnHash;
                        joinKeyInfo = loadJoinKeyColumn(csvDefine, columnHash);

                        // Join keys are appended in file order.
                        csvDefine.joinKeyList.Add(joinKeyInfo);

                    }
                    else
                    {
                        throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3403)");
                    }

                }
            }
            else if (objColumnHash is Dictionary<string, object>)
            {
                Dictionary<string, object> columnHash = (Dictionary<string, object>)objColumnHash;
                joinKeyInfo = loadJoinKeyColumn(csvDefine, columnHash);

                csvDefine.joinKeyList.Add(joinKeyInfo);
            }
            else
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3402)");
            }
        }

        /// <summary>
        /// 結合キー情報をファイルから読み出す。
        /// </summary>
        /// <param name="csvDefine">CSV定義情報</param>
        /// <param name="joinKeyHash">結合キー情報データ</param>
        public static SweetMagicJoinKeyInfo loadJoinKeyColumn(SweetMagicCSVDefine csvDefine, Dictionary<string, object> joinKeyHash)
        {
            SweetMagicTemplateLogic logicTemplate = new SweetMagicTemplateLogic();

            SweetMagicJoinKeyInfo joinKeyInfo = new SweetMagicJoinKeyInfo();

            // 区分チェック
            if (!joinKeyHash.ContainsKey("type"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3511)");
            }
            string typeString = (string)joinKeyHash["type"];
            try
            {
                // Any exception from getJoinType, such as an unknown string, becomes 3512.
                joinKeyInfo.joinType  = logicTemplate.getJoinType(typeString);
            }
            catch
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3512)");
            }

            // 左値チェック
            if (!joinKeyHash.ContainsKey("Left"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3601)");
            }

            Dictionary<string, object> leftHash = (Dictionary<string, object>)joinKeyHash["Left"];

            // Left uses the same Object/Property layout as a column, so it goes through the same
            // argument lookup and property walk.
            joinKeyInfo.leftValue = loadColumn(csvDefine, leftHash);
            // isKey marks the loaded left member as taking part in a join.
            joinKeyInfo.leftValue.isKey = true;
            if (joinKeyInfo.leftValue == null)
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3602)");
            }

            // 右値チェック
            if (!joinKeyHash.ContainsKey("Right"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3701)");
            }

            Dictionary<string, object> rightHash = (Dictionary<string, object>)joinKeyHash["Right"];
            
            // The right side is resolved the same way and also marked as a key member.
            joinKeyInfo.rightValue = loadColumn(csvDefine, rightHash);
            if (joinKeyInfo.rightValue == null)
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:3702)");
            }
            joinKeyInfo.rightValue.isKey = true;

            return joinKeyInfo;
        }

        /// <summary>
        /// プロジェクトファイルバージョンチェック
        /// </summary>
        /// <param name="version">バージョン</param>
        /// <returns>trueの場合サポート対応</returns>
        private static bool versionCheck(string version)
        {
            // Only the exact string "1.0" passes. A null or any other version returns false.
            if (!"1.0".Equals(version))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// プロジェクトをファイルに書込み。
        /// </summary>
        /// <param name="projectInfo">プロジェクト情報</param>
        /// <param name="stFileName">ファイル名</param>
        public void saveProject(SweetMagicProjectInfo projectInfo, string stFileName)
        {
            XmlTextWriter writer = null;
            try
            {
                // Creates or overwrites the project file, using the same UTF-8 indented settings
                // as the template writers.
                writer = new XmlTextWriter(stFileName, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;

                writer.WriteStartDocument(true);
                writer.WriteStartElement("SweetMagicProject");
                writer.WriteAttributeString("version", "1.0");
                // A project root carries version and name only, with no id. loadProject replaces
                // projectName with this value.
                writer.WriteAttributeString("name", projectInfo.projectName);

                // Each query serialises itself through saveQuery. loadQuery reads the same
                // attributes back, including the id used by linked arguments.
                writer.WriteStartElement("QueryList");
                foreach (SweetMagicQuery query in projectInfo.queryList)
                {
                    query.saveQuery(writer);
                }
                writer.WriteEndElement();

                // Actions are written after queries, matching the order loadProject reads them in.
                writer.WriteStartElement("ActionList");
                foreach(SweetMagicAction action in projectInfo.actionList)
                {
                    this.saveAction(writer, action);
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            finally
            {
                if (writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// アクションをファイルに書込み。
        /// </summary>
        /// <param name="writer">書込みストリーム</param>
        /// <param name="actionInfo">アクション情報</param>
        public void saveAction(XmlTextWriter writer, SweetMagicAction actionInfo)
        {
            writer.WriteStartElement("Action");
            // Only content and csv actions get a type attribute and body, which are the two values
            // loadActionInfo accepts.
            switch (actionInfo.actionType)
            {
                case SweetMagicActionType.content:
                    writer.WriteAttributeString("type", "content");
                    // The action's content is written with the same layout as in a content
                    // template, so loadContent reads both.
                    this.saveContentsInfo(writer, actionInfo.contents);
                    break;

                case SweetMagicActionType.csv:
                    writer.WriteAttributeString("type", "csv");
                    // The CSV definition is written with the same layout as in a CSV template, so
                    // loadCSVDefine reads both.
                    this.saveCSVDefine(writer, actionInfo.csvInfo);
                    break;
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// プロジェクトをファイルから読み出す。
        /// </summary>
        /// <param name="projectInfo">プロジェクト情報</param>
        public void loadProject(SweetMagicProjectInfo projectInfo)
        {
            Dictionary<string, object> dataHash = null;

            // No file name gives 0001, and read or parse failures give 0002, as with the template
            // loaders.
            if (projectInfo.fileName == null)
            {
                throw new SweetMagicException("プロジェクトファイルエラー(code:0001)");
            }
            try
            {
                dataHash = XMLUtils.loadXml(projectInfo.fileName);
            }
            catch
            {
                throw new SweetMagicException("プロジェクトファイルエラー(code:0002)");
            }

            // 形式チェック
            // ルートエレメントのチェック
            if (!dataHash.ContainsKey("SweetMagicProject"))
            {
                throw new SweetMagicException("プロジェクトファイルエラー(code:0101)");
            }
            // The root dictionary holds version and name attributes plus the QueryList and
            // ActionList children.
            Dictionary<string, object> templateData = (Dictionary<string, object>)dataHash["SweetMagicProject"];

            // バージョンチェック
            if (!templateData.ContainsKey("version"))
            {
                throw new SweetMagicException("プロジェクトファイルエラー(code:0111)");
            }
            string version = (string)templateData["version"];
            if (!SweetMagicXMLFileLogic.versionCheck(version))
            {
                throw new SweetMagicException("プロジェクトファイルエラー(code:0112)");
            }
            // 名前チェック
            if (!templateData.ContainsKey("name"))
            {
                throw new SweetMagicException("プロジェクトファイルエラー(code:0131)");
            }
            // The project takes the file's name, replacing any name the caller set.
            projectInfo.projectName = (string)templateData["name"];

            if (projectInfo.queryList == null)
            {
                // Existing queries are kept and loaded ones appended. contentArgList is not
                // created here and must already be non-null, because loadQueryList adds to it.
                projectInfo.queryList = new List<SweetMagicQuery>();
            }
            // クエリーリスト読込み
            if (!templateData.ContainsKey("QueryList"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1001)");
            }

            Dictionary<string, object> queryListData = (Dictionary<string, object>)templateData["QueryList"];

            // Queries must be loaded first. Content actions link against contentArgList, and CSV
            // actions build their list from queryList.
            this.loadQueryList(projectInfo, queryListData);

            // アクションリスト読込み
            if (!templateData.ContainsKey("ActionList"))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:1001)");
            }

            Dictionary<string, object> actionListData = (Dictionary<string, object>)templateData["ActionList"];

            // Each action's arguments are resolved against the query-derived lists filled just
            // before.
            this.loadActionList(projectInfo, actionListData);
        }

        /// <summary>
        /// クエリーリストを読込む。
        /// </summary>
        /// <param name="projectInfo">プロジェクト情報</param>
        /// <param name="queryListData">読込みデーター</param>
        public void loadQueryList(SweetMagicProjectInfo projectInfo, Dictionary<string, object> queryListData)
        {
            SweetMagicQuery queryInfo = null;

            // クエリーエレメントチェック
            if (!queryListData.ContainsKey("Query"))
            {
                // With no Query elements nothing is added. Any action argument that carries a
                // linkQueryId will then fail to resolve (2142).
                return;
            }
            else
            {
                if(projectInfo.queryList == null)
                {
                    projectInfo.queryList = new List<SweetMagicQuery>();
                }

                // One Query arrives as a dictionary and several as an ArrayList. Both paths add
                // the query and a matching content argument.
                object objQueryList = queryListData["Query"];
                if (objQueryList is System.Collections.ArrayList)
                {
                    System.Collections.ArrayList queryList = (System.Collections.ArrayList)objQueryList;
                    for (int pos = 0; pos < queryList.Count; pos++)
                    {
                        object qryData = queryList[pos];
                        if (qryData is Dictionary<string, object>)
                        {
                            Dictionary<string, object> queryHash = (Dictionary<string, object>)qryData;
                            // Each query is added to queryList. An argument is also derived from
                            // it through createArgInfo and getContentMemberInfo, and that argument
                            // goes into contentArgList for content actions to link to.
                            queryInfo = loadQuery(queryHash);
                            projectInfo.queryList.Add(queryInfo);
                            SweetMagicTemplateLogic logicTemplate = new SweetMagicTemplateLogic();
                            SweetMagicArgInfo argInfo = logicTemplate.createArgInfo(queryInfo);
                            argInfo.memberInfo = logicTemplate.getContentMemberInfo(argInfo);
                            projectInfo.contentArgList.Add(argInfo);
                        }
                        else
                        {
                            // Here a non-dictionary list entry gives 2002, and an unexpected shape
                            // gives 2003.
                            throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2002)");
                        }
                    }
                }
                else if (objQueryList is Dictionary<string, object>)
                {
                    Dictionary<string, object> queryHash = (Dictionary<string, object>)objQueryList;
                    queryInfo = loadQuery(queryHash);
                    projectInfo.queryList.Add(queryInfo);
                    SweetMagicTemplateLogic logicTemplate = new SweetMagicTemplateLogic();
                    SweetMagicArgInfo argInfo = logicTemplate.createArgInfo(queryInfo);
                    argInfo.memberInfo = logicTemplate.getContentMemberInfo(argInfo);
                    projectInfo.contentArgList.Add(argInfo);
                }
                else
                {
                    throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:2003)");
                }
            }
        }

        /// <summary>
        /// アクションリストをファイルから読み出す。
        /// </summary>
        /// <param name="projectInfo">プロジェクト情報</param>
        /// <param name="actionListData">アクションリストデータ</param>
        public void loadActionList(SweetMagicProjectInfo projectInfo, Dictionary<string, object> actionListData)
        {
            // Created on demand. Loaded actions are appended after any existing ones.
            if (projectInfo.actionList == null)
            {
                projectInfo.actionList = new List<SweetMagicAction>();
            }
            // 定義なしの場合エラーとしない。
            if (!actionListData.ContainsKey("Action"))
            {
                return;
            }
            SweetMagicAction action;
            // One Action arrives as a dictionary and several as an ArrayList. Bad entries give
            // 3002, and any other shape gives 3003.
            object objActionData = actionListData["Action"];
            if (objActionData is System.Collections.ArrayList)
            {
                System.Collections.ArrayList actionList = (System.Collections.ArrayList)objActionData;
                for (int pos = 0; pos < actionList.Count; pos++)
                {
                    object actionData = actionList[pos];
                    if (actionData is Dictionary<string, object>)
                    {
                        Dictionary<string, object> actionHash = (Dictionary<string, object>)actionData;
                        // Actions are appended in file order.
                        action = this.loadActionInfo(projectInfo, actionHash);
                        projectInfo.actionList.Add(action);
                    }
                    else
                    {
                        throw new SweetMagicException("プロジェクトファイルエラー(code:3002)");
                    }

                }
            }
            else if (objActionData is Dictionary<string, object>)
            {
                Dictionary<string, object> actionHash = (Dictionary<string, object>)objActionData;
                action = this.loadActionInfo(projectInfo, actionHash);
                projectInfo.actionList.Add(action);
            }
            else
            {
                throw new SweetMagicException("プロジェクトファイルエラー(code:3003)");
            }
        }

        /// <summary>
        /// アクション情報をファイルから読み出す。
        /// </summary>
        /// <param name="projectInfo">プロジェクト情報</param>
        /// <param name="actionData">アクションデータ</param>
        public SweetMagicAction loadActionInfo(SweetMagicProjectInfo projectInfo, Dictionary<string, object> actionData)
        {
            SweetMagicAction action = null;
            SweetMagicContentInfo contentInfo = null;
            SweetMagicCSVDefine csvDefine = null;

            // 区分チェック
            if (!actionData.ContainsKey("type"))
            {
                throw new SweetMagicException("プロジェクトファイルエラー(code:5001)");
            }

            string typeString = (string)actionData["type"];
            // The type attribute chooses the body element: content needs ContentInfo (6001), csv
            // needs CSVDefine (7001), and other values give 5011.
            if ("content".Equals(typeString))
            {
                contentInfo = new SweetMagicContentInfo();
                // The action is built around a fresh content object. loadContent then fills
                // action.contents with the project's contentArgList as the link target.
                action = new SweetMagicAction(contentInfo);
                
                // オブジェクト要素チェック
                if (!actionData.ContainsKey("ContentInfo"))
                {
                    throw new SweetMagicException("プロジェクトファイルエラー(code:6001)");
                }

                Dictionary<string, object> contentData = (Dictionary<string, object>)actionData["ContentInfo"];
                // コンテンツ定義
                SweetMagicXMLFileLogic.loadContent(projectInfo, action.contents, contentData);
            }
            else if ("csv".Equals(typeString))
            {
                csvDefine = new SweetMagicCSVDefine();
                // The action is built around a fresh CSV definition. loadCSVDefine then fills
                // action.csvInfo using the project's queries.
                action = new SweetMagicAction(csvDefine);

                // オブジェクト要素チェック
                if (!actionData.ContainsKey("CSVDefine"))
                {
                    throw new SweetMagicException("プロジェクトファイルエラー(code:7001)");
                }
                else
                {
                    Dictionary<string, object> objectHash = (Dictionary<string, object>)actionData["CSVDefine"];

                    SweetMagicXMLFileLogic.loadCSVDefine(projectInfo, action.csvInfo, objectHash);
                }
            }
            else
            {
                throw new SweetMagicException("プロジェクトファイルエラー(code:5011)");
            }

            return action;
        }

        /// <summary>
        /// クエリー情報をファイルから読み出す。
        /// </summary>
        /// <param name="queryData">クエリーデータ</param>
        public SweetMagicQuery loadQuery(Dictionary<string, object> queryData)
        {

            // Authentication info is created only for the two rakuten types. Amazon queries do not
            // use it.
            RakutenApiAuthInfo api = null;
            SweetMagicQuery queryInfo = new SweetMagicQuery();
            string typeString;
            // Options come from the SweetMagicControl instance. Its rakuten settings supply the
            // authentication info needed by the rakuten API objects.
            OptionInfo option = SweetMagicControl.getInstance().optionInfo;

            // IDチェック
            if (queryData.ContainsKey("id"))
            {
                // id is optional here. Arguments link to queries by this id, so a query loaded
                // without one keeps the default queryId of a new SweetMagicQuery.
                queryInfo.queryId = (string)queryData["id"];
            }

            // 名前チェック
            if (!queryData.ContainsKey("name"))
            {
                throw new SweetMagicException("テンプレートファイルエラー(code:0210)");
            }
            queryInfo.queryName = (string)queryData["name"];
            // Query names must pass the same ParamUtils.isParamNameCheck rule as argument names,
            // otherwise 0211.
            if (!ParamUtils.isParamNameCheck(queryInfo.queryName))
            {
                throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0211)");
            }


            // 区分の決定
            if (!queryData.ContainsKey("type"))
            {
                throw new SweetMagicException("テンプレートファイルエラー(code:0212)");
            }

            typeString = (string)queryData["type"];
            // The type must be "amazon", "rakuten" or "rakutenbooks", compared case-sensitively.
            if ("amazon".Equals(typeString))
            {
                queryInfo.queryType = SweetMagicQueryType.amazon;
                queryInfo.amazonCondition = new AmazonSearchQuery();

                // ロケールコードチェック
                if (!queryData.ContainsKey("locale"))
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:0221)");
                }
                typeString = (string)queryData["locale"];
                // locale and searchIndex are validated by AmazonLib before AmazonLib.loadQuery
                // reads the remaining search conditions from the same dictionary.
                if (!AmazonLib.checkLocale(typeString))
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:0222)");
                }
                queryInfo.amazonCondition.locale = typeString;

                // 検索カテゴリチェック
                if (!queryData.ContainsKey("searchIndex"))
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:0231)");
                }
                typeString = (string)queryData["searchIndex"];
                if (!AmazonLib.validateSearchIndex(typeString))
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:0232)");
                }
                queryInfo.amazonCondition.searchIndex = typeString;

                // Amazon検索条件取得
                AmazonLib amazon = new AmazonLib();
                amazon.loadQuery(queryInfo.amazonCondition, queryData);
            }
            else if ("rakuten".Equals(typeString))
            {
                queryInfo.queryType = SweetMagicQueryType.rakuten;

                // 検索方式取得
                if (!queryData.ContainsKey("searchType"))
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:0241)");
                }
                typeString = (string)queryData["searchType"];
                queryInfo.rakutenCondition = new RakutenSearchQuery();
                // Only "itemsearch" and "rankingsearch" are accepted, in exactly that case. Any
                // other value gives 0242.
                if ("itemsearch".Equals(typeString))
                {
                    queryInfo.rakutenCondition.searchType = RakutenSearchType.itemSearch;
                }
                else if ("rankingsearch".Equals(typeString))
                {
                    queryInfo.rakutenCondition.searchType = RakutenSearchType.rankingSearch;
                }
                else
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:0242)");
                }

                // An API object with the configured authentication is needed to read the remaining
                // item or ranking search attributes.
                api = option.rakuten.createAuthInfo();

                // 楽天市場商品検索
                RakutenShopApi rakutenShop = new RakutenShopApi(api);
                rakutenShop.loadQuery(queryInfo.rakutenCondition, queryData);
            }
            else if ("rakutenbooks".Equals(typeString))
            {
                queryInfo.queryType = SweetMagicQueryType.rakuten_books;

                // 検索方式取得
                if (!queryData.ContainsKey("searchType"))
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:0251)");
                }
                typeString = (string)queryData["searchType"];
                BooksItemType itemType;
                try
                {
                    // For books, searchType holds an item type. Conversion failures become 0252.
                    itemType = RakutenUtils.getRakutenBooksItemType(typeString);
                }
                catch
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:0252)");
                }
                // The query condition is created for the item type. getApi then picks the API
                // object matching its condType, and that object reads the remaining attributes.
                queryInfo.booksCondition = RakutenBooksApi.createQuery(itemType);

                api = option.rakuten.createAuthInfo();

                // 楽天ブックス検索
                RakutenBooksApi rakutenBooks = RakutenBooksApi.getApi(queryInfo.booksCondition.condType, api);
                rakutenBooks.loadQuery(queryInfo.booksCondition, queryData);
            }
            else
            {
                throw new SweetMagicException("テンプレートファイルエラー(code:0212)");
            }

            // The query is returned fully parsed. The caller adds it to queryList and derives its
            // content argument.
            return queryInfo;
        }
    }
}
