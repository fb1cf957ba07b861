/*
 * Turns XML text into nested Dictionary<string, object> trees: each element becomes a dictionary
 * holding its attributes by name, its trimmed text under XML_VALUE, and its child elements by
 * local name. loadXml reads a file as UTF-8 and passes the text to parseXml, which walks the
 * reader's nodes in order while keeping a stack of open element dictionaries whose bottom entry is
 * the returned root. Children are attached to their parent only when they close, through
 * addDictionary, which turns repeated names into an ArrayList.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Collections;

namespace EvroLin.SweetMagic.utils
{
    /// <summary>
    /// XMLの読み取りをしてくれる便利クラス
    /// </summary>
    public class XMLUtils
    {
        public const string XML_VALUE = "SweetMagicXMLValueKey";

        /// <summary>
        /// XMLファイルを読み、Dictionaryに変換します。
        /// </summary>
        /// <param name="fileName">XMLファイル名</param>
        /// <returns>XMLNodeを表すDictionary<string, object></returns>
        public static Dictionary<string, object> loadXml(string fileName)
        {
            StreamReader sr = null;
            try
            {
                // Reads the whole file before parsing; the reader is closed in finally even if
                // parsing throws.
                sr = new StreamReader(fileName, Encoding.UTF8);
                string sxml = sr.ReadToEnd();
                return parseXml(sxml);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        public static Dictionary<string, object> parseXml(string xmldata)
        {
            XmlTextReader xmlreader = null;
            int counter = 0;
            string value;
            string oldName = null;
            List<string> nameList = new List<string>();
            // Stack of dictionaries for elements that are still open. Index 0 is the root
            // container, so the document's top element becomes a key inside the returned
            // dictionary: <a x="1"/> gives { a: { x: "1" } }.
            List<Dictionary<string, object>> parentNodeList = new List<Dictionary<string, object>>();

            Dictionary<string, object> nowNode = null;
            Dictionary<string, object> parentNode = null;
            Dictionary<string, object> rootNode = new Dictionary<string, object>();
            parentNodeList.Add(rootNode);

            try
            {
                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xmldata), false);
                xmlreader = new XmlTextReader(ms);
                // A null resolver stops the reader from resolving external resources such as DTDs.
                xmlreader.XmlResolver = null;
                // The first node is read before the loop and handled as the loop's first node;
                // an XML declaration matches no branch and is passed over.
                bool hasNode = xmlreader.Read();

                while (hasNode)
                {
                    if (xmlreader.NodeType == XmlNodeType.Element)
                    {
                        oldName = xmlreader.LocalName;
                        nowNode = new Dictionary<string, object>();
                        // An empty element gets no EndElement node, so it is attached to the
                        // current parent at once and never pushed; an open element is pushed and
                        // attached when its EndElement arrives.
                        if (xmlreader.IsEmptyElement == true)
                        {
                            // 子ノードがない時

                            // 一つ前のエレメント
                            if (parentNodeList.Count >= 1)
                            {
                                parentNode = parentNodeList[parentNodeList.Count - 1];
                                addDictionary(parentNode, oldName, nowNode);
                            }

                            oldName = null;
                        }
                        else
                        {
                            counter++;
                            nameList.Add(oldName);
                            parentNodeList.Add(nowNode);
                        }

                        // アトリビュート
                        while (xmlreader.MoveToNextAttribute())
                        {
                            // Attributes are added after the dictionary is attached or pushed,
                            // which still works because the parent or stack holds a reference to
                            // this same dictionary.
                            nowNode.Add(xmlreader.Name, xmlreader.Value);
                        }
                    }
                    else if (xmlreader.NodeType == XmlNodeType.Text)
                    {
                        if (nameList.Count > 0)
                        {
                            oldName = nameList[nameList.Count - 1];
                        }

                        if (parentNodeList.Count > 0)
                        {
                            nowNode = parentNodeList[parentNodeList.Count - 1];
                        }

                        // Later text nodes of the same element are trimmed and appended, so
                        // <a>x<b/>y</a> gives a's XML_VALUE "xy". Whitespace-only text stores null
                        // first, and null + "y" yields "y".
                        if (nowNode.ContainsKey(XML_VALUE) == true)
                        {
                            if (xmlreader.Value.Trim().Length > 0)
                            {
                                value = (string)nowNode[XML_VALUE];
                                value = value + xmlreader.Value.Trim();
                                nowNode[XML_VALUE] = value;
                            }
                        }
                        else
                        {
                            if (xmlreader.Value.Trim().Length == 0)
                            {
                                nowNode.Add(XML_VALUE, null);
                            }
                            else
                            {
                                nowNode.Add(XML_VALUE, xmlreader.Value.Trim());
                            }
                        }
                    }
                    else if (xmlreader.NodeType == XmlNodeType.EndElement)
                    {
                        oldName = xmlreader.LocalName;

                        if (nameList.Count > 0)
                        {
                            nameList.RemoveAt(nameList.Count - 1);
                        }

                        if (parentNodeList.Count > 0)
                        {
                            // The closing element's dictionary is the top of the stack; it is
                            // attached to the entry below it, which is the root container for the
                            // top-level element.
                            nowNode = parentNodeList[parentNodeList.Count - 1];
                        }

                        if (parentNodeList.Count >= 2)
                        {
                            parentNode = parentNodeList[parentNodeList.Count - 2];
                            addDictionary(parentNode, oldName, nowNode);
                        }

                        // Dictionary has no value equality, so Remove matches this exact top
                        // instance.
                        parentNodeList.Remove(nowNode);
                        counter--;
                        oldName = null;
                    }

                    hasNode = xmlreader.Read();
                }
            }
            finally
            {
                if (xmlreader != null)
                {
                    try
                    {
                        xmlreader.Close();
                    }
                    catch
                    {
                        // 何もしない
                    }
                }
            }

            return rootNode;
        }

        /// <summary>
        /// コレションに追加します
        /// </summary>
        /// <param name="parentDictionary">親のDictionary</param>
        /// <param name="keyName">キー名</param>
        /// <param name="currentDictionary">追加するDictionary</param>
        private static void addDictionary(Dictionary<string, object> parentDictionary, string keyName, Dictionary<string, object> currentDictionary)
        {
            // The first child with a given name is stored as its dictionary; a second converts the
            // entry to an ArrayList of both, and later ones are appended. For example,
            // <r><i/><i/><i/></r> gives r's "i" as an ArrayList of three, so readers must handle
            // both shapes.
            if (parentDictionary.ContainsKey(keyName) == true)
            {
                // あるなら
                Object obj = parentDictionary[keyName];
                if (obj is ArrayList)
                {
                    // ArrayListなら
                    ArrayList al = (ArrayList)obj;
                    al.Add(currentDictionary);
                }
                else
                {
                    ArrayList al = new ArrayList();
                    al.Add(obj);
                    al.Add(currentDictionary);
                    parentDictionary[keyName] = al;
                }
            }
            else
            {
                // ないなら
                parentDictionary.Add(keyName, currentDictionary);
            }
        }
    }
}
