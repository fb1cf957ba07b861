/*
 * Holds one query template, made of an ID, name, file path, category and SweetMagicQuery, and
 * moves it between an XML file and a SQLite record. loadFromFile reads and checks the XML and
 * hands the Query element to SweetMagicQuery.loadQuery. save goes through SaveFileUtils with
 * TemplateSave, which writes the database record and then the XML. saveToFile writes only the XML,
 * through TemplateFileSave. clone makes a copy with no ID and a new file name.
 */
using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;

using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.data
{
    public class SweetMagicQueryTemplate
    {
        public delegate void DBSaveDelegate();

        private DBSaveDelegate onSave;

        public string templateId { get; set; }

        public string templateName { get; set; }

        public string fileName { get; set; }

        public SweetMagicQuery query { get; set; }

        public SweetMagicQueryCategory category { get; set; }

        public string categoryId { get; set; }

        public ToolStripMenuItem menuItem { get; set; }

        public ToolStripMenuItem oldMenuItem { get; set; }

        /// <summary>
        /// False after construction; SweetMagicQueryCategory.clone reads it to decide whether to
        /// call loadFromFile first.
        /// </summary>
        public bool isLoad { get; set; }


        public SweetMagicQueryTemplate()
        {
            this.isLoad = false;
            this.menuItem = null;
            this.oldMenuItem = null;
            this.category = null;
            this.query = null;
            this.fileName = null;
            this.templateId = null;
            this.templateName = null;
        }


        public void load()
        {
        }


        /// <summary>
        /// Each failed check throws a SweetMagicException with its own code; fields already read
        /// stay set when a later check fails.
        /// </summary>
        public void loadFromFile()
        {
            XmlTextReader reader = null;
            try
            {
                if (this.fileName == null)
                {
                    throw new SweetMagicException("テンプレートファイルエラー(code:0001)");
                }

                // ファイル読み込み
                reader = new XmlTextReader(this.fileName);
                // A null XmlResolver stops the reader from resolving external resources such as
                // DTDs.
                reader.XmlResolver = null;
                // Moves past the first node before the loop, which continues from the next one.
                reader.Read();

                // XMLファイル読み込み
                string str;
                decimal ver;
                // Element depth: raised on each start tag and lowered on each end tag.
                int nLevel = 0;
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        nLevel++;
                        // The root must be at depth 1 and have children; a self-closing root
                        // throws 0101.
                        if (reader.LocalName.Equals("SweetMagicQueryTemplate"))
                        {
                            if (nLevel != 1)
                            {
                                throw new SweetMagicException("テンプレートファイルエラー(code:0100)");
                            }
                            if(reader.IsEmptyElement) {
                                throw new SweetMagicException("テンプレートファイルエラー(code:0101)");
                            }
                            str = reader.GetAttribute("version");
                            if (str == null || str.Length == 0)
                            {
                                throw new SweetMagicException("テンプレートファイルエラー(code:0111)");
                            }
                            // Parsed with the invariant culture so "1.0" reads the same under any
                            // locale. Decimal equality ignores trailing zeros, so "1.00" also
                            // matches currentVersion, "1.1" throws 0113 and "abc" throws 0112.
                            try {
                                ver = Decimal.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                throw new SweetMagicException("テンプレートファイルエラー(code:0112)");
                            }
                            if (ver != SweetMagicConstants.currentVersion)
                            {
                                throw new SweetMagicException("テンプレートファイルエラー(code:0113)");
                            }
                            this.templateId = reader.GetAttribute("id");
                            if (this.templateId == null || this.templateId.Length == 0)
                            {
                                throw new SweetMagicException("テンプレートファイルエラー(code:0121)");
                            }
                            this.templateName = reader.GetAttribute("name");
                            if (this.templateName == null || this.templateName.Length == 0)
                            {
                                throw new SweetMagicException("テンプレートファイルエラー(code:0131)");
                            }
                        }
                        else if (reader.LocalName.Equals("Query"))
                        {
                            if (nLevel != 2)
                            {
                                throw new SweetMagicException("テンプレートファイルエラー(code:0200)");
                            }
                            if (reader.IsEmptyElement)
                            {
                                throw new SweetMagicException("テンプレートファイルエラー(code:0201)");
                            }
                            // nLevel is passed by reference, so any depth changes made while
                            // reading inside Query carry back into this loop.
                            this.query = new SweetMagicQuery();
                            this.query.loadQuery(reader, ref nLevel);
                        }
                        else
                        {
                            // Any element name other than the two above, at whatever depth this
                            // loop reaches, fails the file.
                            throw new SweetMagicException("テンプレートファイルエラー(code:9999)");
                        }
                        // Self-closing elements report no EndElement, so their depth is undone
                        // here.
                        if (reader.IsEmptyElement)
                        {
                            nLevel--;
                        }
                    }
                    else if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        nLevel--;
                    }
                }
            }
            finally
            {
                // Runs on success and on every exception, so the file is released either way.
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Returns true only when the name matches the element expected at depth 1 or 2; any other
        /// depth gives false.
        /// </summary>
        public bool checkElement(XmlTextReader reader, int nLevel)
        {
            bool ret = false;
            switch (nLevel)
            {
                case 1:
                    if (reader.LocalName.Equals("SweetMagicQueryTemplate"))
                    {
                        ret = true;
                    }
                    break;

                case 2:
                    if (reader.LocalName.Equals("Query"))
                    {
                        ret = true;
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Both save paths require fileName and pass a label and a callback to
        /// SaveFileUtils.saveToFile, which calls the callback with a file name. This path uses
        /// TemplateSave.
        /// </summary>
        public void save()
        {
            if (this.fileName == null)
            {
                throw new SweetMagicException("設定エラー");
            }
            SaveFileUtils.saveToFile("テンプレートファイル", this.fileName, TemplateSave);
        }

        public void saveToFile()
        {
            if (this.fileName == null)
            {
                throw new SweetMagicException("設定エラー");
            }
            // Writes the XML only and does not touch the database.
            SaveFileUtils.saveToFile("テンプレートファイル", this.fileName, TemplateFileSave);
        }

        public void TemplateSave(string stFileName)
        {
            // The database record is written before the XML file, so if writing the file fails the
            // record is already stored.
            XmlTextWriter writer = null;
            try
            {
                SQLiteQueryTemplateLogic logic = new SQLiteQueryTemplateLogic();
                // A template without an ID is inserted. One with an ID is updated, and inserted
                // instead when the update changes no row.
                if (this.templateId == null)
                {
                    // 新規
                    logic.insert(this);
                }
                else
                {
                    // 更新
                    int nCount = logic.update(this);
                    if (nCount == 0)
                    {
                        // 更新対象がない場合
                        logic.insert(this);
                    }
                }

                // ファイル書き込み
                writer = new XmlTextWriter(stFileName, System.Text.Encoding.UTF8);

                // 出力の整形
                writer.Formatting = Formatting.Indented;

                // ドキュメント開始
                writer.WriteStartDocument(true);

                // ルートノード開始
                writer.WriteStartElement("SweetMagicQueryTemplate");

                // バージョン
                writer.WriteAttributeString("version", "1.0");

                // ID
                writer.WriteAttributeString("id", this.templateId);

                // 名前
                writer.WriteAttributeString("name", this.templateName);

                // 検索クエリ
                this.query.saveQuery(writer);
                // Closes the root element. The version attribute written above is the literal
                // "1.0", which loadFromFile compares with currentVersion.
                writer.WriteEndElement();
            }
            finally
            {
                if (writer != null)
                {
                    // Flushes and closes even after an exception, releasing the file.
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Same XML layout as TemplateSave without the database step, so files from either path
        /// load the same way.
        /// </summary>
        public void TemplateFileSave(string stFileName)
        {
            XmlTextWriter writer = null;
            try
            {
                // ファイル書き込み
                writer = new XmlTextWriter(stFileName, System.Text.Encoding.UTF8);

                // 出力の整形
                writer.Formatting = Formatting.Indented;

                // ドキュメント開始
                writer.WriteStartDocument(true);

                // ルートノード開始
                writer.WriteStartElement("SweetMagicQueryTemplate");

                // バージョン
                writer.WriteAttributeString("version", "1.0");

                // ID
                writer.WriteAttributeString("id", this.templateId);

                // 名前
                writer.WriteAttributeString("name", this.templateName);

                // 検索クエリ
                this.query.saveQuery(writer);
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
        /// Updates the database record only. The row count is ignored, so nothing is inserted when
        /// no row matches, and no file is written.
        /// </summary>
        public void update()
        {
            SQLiteQueryTemplateLogic logic = new SQLiteQueryTemplateLogic();
            logic.update(this);
        }

        /// <summary>
        /// The copy has no templateId, so a later TemplateSave inserts a new record. Its file name
        /// comes from SaveFileUtils.getTemplateFileName, and it points at the original category
        /// until the caller repoints it.
        /// </summary>
        public SweetMagicQueryTemplate clone()
        {
            SweetMagicQueryTemplate cloneTemplate = new SweetMagicQueryTemplate();
            cloneTemplate.category = this.category;
            cloneTemplate.categoryId = this.categoryId;
            cloneTemplate.fileName = SaveFileUtils.getTemplateFileName(this.fileName);
            cloneTemplate.templateName = this.templateName;
            // The query is copied through its own clone; a null query throws here.
            cloneTemplate.query = query.clone();
            return cloneTemplate;
        }
    }
}
