/*
 * Turns a template string into a tree of text, script and swt tag elements, then walks that tree
 * to write the rendered output to a file. compile scans a StringBuilder that holds the whole
 * template. Each round it cuts off the earliest tag, end tag or {{...}} script and recurses into
 * tag bodies, so every nested call consumes the same buffer and returns just after its matching
 * end tag. Variables are SWTParamElement objects created at compile time and kept in scopes on the
 * engine or on tags. runTemplate later writes values into those same objects, so scripts evaluated
 * by SWTScriptEngine see them. compile must run once before runTemplate, and run calls them in
 * that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.core.contents;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.core {
    /// <summary>
    /// Holds the parsed element tree and the top-level variable scope for one content; an instance
    /// compiles one template and renders it to contentInfo.fileName.
    /// </summary>
    public class SweetMagicContentEngine : SweetMagicContentEngineBase {
        #region 正規表現定義
        //swt要素
        private static Regex regXml1 = new Regex("<swt:(?<tagName>[0-9^a-z^A-Z]*)\\s*(?<attr>[^>]*)\\s*/>");
        /// <summary>
        /// A self-closing tag such as &lt;swt:set var="a" value="1"/&gt; matches both the pattern
        /// above and this opening-tag pattern at the same index, because the attribute group here
        /// also takes the slash; compile keeps the self-closing match on that tie.
        /// </summary>
        private static Regex regXml2 = new Regex("<swt:(?<tagName>[0-9^a-z^A-Z]*)\\s*(?<attr>[^>]*)\\s*>");
        //終了swt要素
        private static Regex regEndXml = new Regex("</swt:(?<tagName>[0-9^a-z^A-Z]*)>");
        //属性
        private static Regex regAttr = new Regex("(?<paramName>[0-9^a-z_]*)=\"(?<paramValue>[^\"]*)\"");
        /// <summary>
        /// Attributes are read in both quoting styles, and a value cannot contain its own quote
        /// character.
        /// </summary>
        private static Regex regAttr2 = new Regex("(?<paramName>[0-9^a-z_]*)='(?<paramValue>[^']*)'");

        //スクリプト要素
        private static Regex regScript = new Regex("{{(?<script>.*?)}}");
        #endregion

        /// <summary>
        /// Root of the parsed tree: compile() appends the top-level elements here and runTemplate()
        /// renders them, so calling compile() twice appends the template a second time.
        /// </summary>
        private List<SWTElement> analyzeElementList;

        #region 公開プロパティ
        /// <summary>
        /// Top-level variable scope: one entry per content argument from the constructor, plus each
        /// variable that a swt:set outside any tag introduces; getParam and containParam search
        /// only this list.
        /// </summary>
        public List<SWTParamElement> paramScope { get; set; }
        public SweetMagicContentInfo contentInfo { get; set; }
        public SweetMagicProjectInfo projectInfo { get; set; }
        public List<SweetMagicSearchResult> searchResultList { get; set; }
        #endregion

        /// <summary>
        /// Builds the engine for rendering with search results: each content argument becomes a
        /// top-level variable whose value is the result of the query it is linked to.
        /// </summary>
        public SweetMagicContentEngine(
                SweetMagicContentInfo contentInfo,
                SweetMagicProjectInfo projectInfo,
                List<SweetMagicSearchResult> searchResultList
        ) {
            this.contentInfo = contentInfo;
            this.projectInfo = projectInfo;
            this.searchResultList = searchResultList;
            this.analyzeElementList = new List<SWTElement>();
            this.paramScope = new List<SWTParamElement>();

            SweetMagicQuery query;
            int queryIdx;
            SweetMagicSearchResult searchResult;
            SWTParamElement paramElement;

            // One variable per argument, added in the order of contentInfo.args.
            foreach (SweetMagicArgInfo arg in contentInfo.args) {
                query = arg.linkQuery;
                // searchResultList must be in the same order as projectInfo.queryList, because the
                // position of the linked query picks the result; a query missing from queryList
                // gives -1, and the indexer then throws ArgumentOutOfRangeException.
                queryIdx = projectInfo.queryList.IndexOf(query);
                searchResult = searchResultList[queryIdx];

                paramElement = new SWTParamElement(arg);
                paramElement.paramName = arg.name;

                // The query type decides which result property becomes the value; for any other
                // type the value stays as the SWTParamElement(arg) constructor left it.
                switch (searchResult.queryType) {
                    case SweetMagicQueryType.amazon:
                        paramElement.paramValue = searchResult.amazonSearchResult;
                        break;
                    case SweetMagicQueryType.rakuten:
                        paramElement.paramValue = searchResult.rakutenSearchResult;
                        break;
                    case SweetMagicQueryType.rakuten_books:
                        paramElement.paramValue = searchResult.booksSearchResult;
                        break;
                }

                this.paramScope.Add(paramElement);
            }
        }

        /// <summary>
        /// Builds the engine without search results: a fresh project info carries argList, and this
        /// code sets only the name of each content argument's top-level variable.
        /// </summary>
        public SweetMagicContentEngine(SweetMagicContentInfo contentInfo, List<SweetMagicArgInfo> argList) {
            this.contentInfo = contentInfo;
            this.projectInfo = new SweetMagicProjectInfo();
            this.projectInfo.contentArgList = argList;
            
            this.analyzeElementList = new List<SWTElement>();
            this.paramScope = new List<SWTParamElement>();

            SWTParamElement paramElement;

            foreach (SweetMagicArgInfo arg in contentInfo.args) {
                paramElement = new SWTParamElement(arg);
                paramElement.paramName = arg.name;

                this.paramScope.Add(paramElement);
            }
        }

        /// <summary>
        /// compile must come first, because runTemplate renders only what compile put into
        /// analyzeElementList.
        /// </summary>
        public void run() {
            compile();
            runTemplate();
        }

        /// <summary>
        /// Parses the whole template at top level; with a null parent, an end tag reached here is
        /// an error, and the loop ends only when the buffer is empty.
        /// </summary>
        public void compile() {
            StringBuilder stBuild = new StringBuilder(contentInfo.contents);

            compile(stBuild, null, analyzeElementList);

        }

        /// <summary>
        /// Consumes stBuild from its front and appends text, script and tag elements to
        /// elementList. It stops when the buffer is empty or, when parentTag is set, once that
        /// parent's end tag has been removed. analyzeTagMatch parses tag bodies by calling back
        /// into this method with the new tag and its childList, so all levels share one buffer.
        /// </summary>
        public void compile(StringBuilder stBuild, SWTTagElement parentTag, List<SWTElement> elementList) {
            Match xmlMatch = null;
            Match scriptMatch = null;
            Match startMatch = null;
            Match endMatch = null;
    
            // 1 = self-closing tag, 2 = opening tag, 3 = {{...}} script, 4 = end tag, -1 = nothing
            // left to match.
            int stackFlagNumber = -1;
            bool parentEndFlag = false;

            string stTarget;
            int crcd;
            int startIdx;
            string stReturn;
            SWTTextElement textElement;
            string tagName;
            SWTTagType tagType;
            SWTTextElement analyzeText;
            string tagNameText;

            // Each round handles one match; the loop stops when the input runs out or when this
            // level's end tag has been consumed.
            while (stBuild.Length > 0 && parentEndFlag == false) {
                stTarget = stBuild.ToString();

                xmlMatch = null;
                scriptMatch = null;
                startMatch = null;
                endMatch = null;

                stackFlagNumber = -1;

                // Each pattern is tried on the whole remaining text. A later check replaces the
                // current candidate only when it starts strictly earlier, so the order of these
                // checks settles ties.
                if (regXml1.IsMatch(stTarget)) {
                    startMatch = regXml1.Match(stTarget);
                    stackFlagNumber = 1;
                }
                if (regXml2.IsMatch(stTarget)) {
                    xmlMatch = regXml2.Match(stTarget);
                    if (startMatch == null || xmlMatch.Index < startMatch.Index) {
                        startMatch = xmlMatch;
                        stackFlagNumber = 2;
                    }
                }
                // The script pattern is lazy and its dot does not match a newline, so in "{{a}}
                // and {{b}}" the first match is "a", and a script cannot span lines.
                if (regScript.IsMatch(stTarget)) {
                    scriptMatch = regScript.Match(stTarget);
                    if (startMatch == null || scriptMatch.Index < startMatch.Index) {
                        startMatch = scriptMatch;
                        stackFlagNumber = 3;
                    }
                }
                if (regEndXml.IsMatch(stTarget)) {
                    endMatch = regEndXml.Match(stTarget);
                    if (startMatch == null || endMatch.Index < startMatch.Index) {
                        startMatch = endMatch;
                        stackFlagNumber = 4;
                    }
                }

                if (startMatch != null) {
                    // Everything before the chosen match is literal text and becomes a text
                    // element, unless it is only layout around a tag.
                    stReturn = stBuild.ToString().Substring(0, startMatch.Index);
                    
                    if (stReturn != null && stReturn.Length > 0) {
                        // Before tags and end tags, indentation on the last line is dropped: for
                        // "abc\n    " the newline is at index 3, the tail "    " is blank, and the
                        // text kept is "abc\n". Text with no newline that is only whitespace is
                        // dropped entirely. Text before a script is kept as written.
                        if (stackFlagNumber == 1 || stackFlagNumber == 2 || stackFlagNumber == 4) {
                            crcd = 1;
                            startIdx = stReturn.LastIndexOf("\n");
                            
                            if (startIdx == -1) {
                                startIdx = stReturn.LastIndexOf("\r\n");
                                crcd = 2;
                            }
                            
                            if (startIdx == -1) {
                                if (stReturn.Trim().Length == 0) {
                                    stReturn = null;
                                }
                            } else {
                                stTarget = stReturn.Substring(startIdx + crcd);
                                
                                if (stTarget.Trim().Length == 0) {
                                    stReturn = stReturn.Substring(0, startIdx + crcd);
                                }
                            }
                        }

                        if (stReturn != null && stReturn.Length > 0) {
                            textElement = new SWTTextElement();
                            textElement.text = stReturn;
                            elementList.Add(textElement);
                        }
                    }

                }

                // Each handler removes what it consumed from the front of stBuild, so the next
                // round starts right after it.
                switch (stackFlagNumber) {
                    case 1:
                        analyzeTagMatch(stBuild, parentTag, elementList, startMatch, 1);
                        break;

                    case 2:
                        analyzeTagMatch(stBuild, parentTag, elementList, startMatch, 2);
                        break;

                    case 3:
                        analyzeScriptMatch(stBuild, startMatch, elementList);
                        break;

                    case 4:
                        // An end tag closes this level only if it names the same tag type as
                        // parentTag. getTagType throws for an unknown name, and an end tag at top
                        // level or for a different tag is an error.
                        tagName = startMatch.Groups["tagName"].ToString();
                        
                        if (parentTag != null) {
                            tagType = getTagType(tagName);

                            if (parentTag.tagType == tagType) {
                                parentEndFlag = true;
                                
                                // Removing the end tag here lets the caller's loop continue after
                                // it once this call returns.
                                stBuild.Remove(0, startMatch.Index + startMatch.Length);
                            
                                // One line break straight after the end tag is swallowed so the
                                // tag line leaves no blank line; a break that is the last
                                // character of the buffer is kept.
                                if (stBuild.Length > 1 && stBuild[0] == '\n') {
                                    stBuild.Remove(0, 1);
                                } else if (stBuild.Length > 2 && stBuild[0] == '\r' && stBuild[1] == '\n') {
                                    stBuild.Remove(0, 2);
                                }

                            } else {
                            //親がタグじゃなかったらエラー
                                tagName = getTagName(parentTag.tagType);
                                throw new SweetMagicException("終了タグがありません。（タグ名： swt:" + tagName + "）");
                            }
                        
                        } else {
                        //親が存在しない場合はエラー
                            throw new SweetMagicException("不正な終了タグがあります。（タグ名： swt:" + tagName + "）");
                        }

                        break;


                    // No pattern matched, so the rest is plain text; clearing the buffer ends the
                    // loop.
                    default:
                        analyzeText = analyzeTextMatch(stBuild.ToString());
                        elementList.Add(analyzeText);
                        stBuild.Clear();
                        break;
                }
            }

            // Running out of input inside a tag body means its end tag never came.
            if (parentTag != null) {
                if (parentEndFlag == false) {
                    tagNameText = getTagName(parentTag.tagType);
                    throw new SweetMagicException("終了タグがありません。（タグ名： swt:" + tagNameText + "）");
                }
            }
        }

        /// <summary>
        /// Wraps raw text in a text element without further parsing.
        /// </summary>
        private SWTTextElement analyzeTextMatch(string text) {
            SWTTextElement textElement = new SWTTextElement();
            textElement.text = text;

            return textElement;
        }

        /// <summary>
        /// Records the {{...}} body as a script element and drops the whole match and everything
        /// before it from the buffer; the caller must already have stored the preceding text.
        /// </summary>
        private void analyzeScriptMatch(StringBuilder stBuild, Match scriptMatch, List<SWTElement> elementList) {
            string script;
            script = scriptMatch.Groups["script"].ToString();
            

            SWTScriptElement scriptEle = new SWTScriptElement();
            scriptEle.script = script;
            elementList.Add(scriptEle);

            stBuild.Remove(0, scriptMatch.Index + scriptMatch.Length);
        }

        /// <summary>
        /// Stores an attribute value as one script element as given, without looking for {{ }}
        /// delimiters; the test and items attributes use this.
        /// </summary>
        private void analyzeScriptMatch(string script, List<SWTElement> elementList) {
            SWTScriptElement scriptEle = new SWTScriptElement();
            scriptEle.script = script;
            elementList.Add(scriptEle);

        }

        /// <summary>
        /// Parses one swt start tag: it collects the attributes, builds the element for the tag
        /// name and adds it to elementList. It then removes the tag text from stBuild and, for an
        /// opening tag (matchType 2), parses the body into the element's childList.
        /// </summary>
        private void analyzeTagMatch(StringBuilder stBuild, SWTTagElement parentSyntax, List<SWTElement> elementList, Match tagMatch, int matchType) {

            string tagname = tagMatch.Groups["tagName"].ToString();

            // An empty tag name, as in <swt:>, is a syntax error.
            if (tagname == null || tagname.Trim().Length == 0) {
                throw new SweetMagicException("文法エラーです。");
            }

            string attrString = tagMatch.Groups["attr"].ToString();

            // Hashtable.Add throws on a key already present, so an attribute given twice, in
            // either quoting style, fails here.
            Hashtable attrs = new Hashtable();
            MatchCollection attrMatchs = regAttr.Matches(attrString);

            string stParamName;
            string stParamValue;
            foreach (Match match in attrMatchs) {
                stParamName = match.Groups["paramName"].ToString();
                stParamValue = match.Groups["paramValue"].ToString();
                attrs.Add(stParamName, stParamValue);
            }
            attrMatchs = regAttr2.Matches(attrString);
            foreach (Match match in attrMatchs) {
                stParamName = match.Groups["paramName"].ToString();
                stParamValue = match.Groups["paramValue"].ToString();
                attrs.Add(stParamName, stParamValue);
            }

            SWTTagElement tagElement = null;

            if (tagname.Equals("set")) {
                tagElement = analyzeSetTagMatch(stBuild, parentSyntax, attrs);
            } else if (tagname.Equals("if")) {
                // if, for and choose need a body, so their self-closing form (matchType 1) is
                // rejected.
                if (matchType == 1) {
                    throw new SweetMagicException("if要素内にはコンテンツを指定する必要があります。");
                }
                tagElement = analyzeIfTagMatch(stBuild, parentSyntax, attrs);
            } else if (tagname.Equals("for")) {
                if (matchType == 1) {
                    throw new SweetMagicException("for要素内にはコンテンツを指定する必要があります。");
                }
                tagElement = analyzeForTagMatch(stBuild, parentSyntax, attrs);
            } else if (tagname.Equals("choose")) {
                if (matchType == 1) {
                    throw new SweetMagicException("choose要素内にはコンテンツを指定する必要があります。");
                }
                tagElement = analyzeChooseTagMatch(stBuild, parentSyntax, attrs);
            } else if (tagname.Equals("when")) {
                // when and otherwise are accepted only directly inside choose; parentSyntax is the
                // innermost open tag.
                if (parentSyntax == null) {
                    throw new SweetMagicException("when要素はchoose要素の中に指定する必要があります。");
                }

                if (parentSyntax.tagType != SWTTagType.swtChoose) {
                    throw new SweetMagicException("when要素はchoose要素の中に指定する必要があります。");
                }
                tagElement = analyzeWhenTagMatch(stBuild, parentSyntax, attrs);
            } else if (tagname.Equals("otherwise")) {
                if (parentSyntax == null) {
                    throw new SweetMagicException("when要素はchoose要素の中に指定する必要があります。");
                }

                if (parentSyntax.tagType != SWTTagType.swtChoose) {
                    throw new SweetMagicException("when要素はchoose要素の中に指定する必要があります。");
                }
                tagElement = analyzeOtherwiseTagMatch(stBuild, parentSyntax, attrs);
            } else {
                throw new SweetMagicException("不正なスクリプトタグの指定：" + tagname);
            }

            // The tag is added before its body is parsed, so siblings compiled later, such as a
            // second otherwise, can see it in the parent's childList.
            if (elementList.Contains(tagElement) == false) {
                elementList.Add(tagElement);
            }

            // Cuts off the tag and everything before it; compile has already stored the preceding
            // text.
            stBuild.Remove(0, tagMatch.Index + tagMatch.Length);

            if (stBuild.Length > 1 && stBuild[0] == '\n') {
                stBuild.Remove(0, 1);
            } else if (stBuild.Length > 2 && stBuild[0] == '\r' && stBuild[1] == '\n') {
                stBuild.Remove(0, 2);
            }

            // Only opening tags own a body; the recursive call consumes it up to and including the
            // matching end tag.
            if (matchType == 2) {
                compile(stBuild, tagElement, tagElement.childList);
            }
        }

        /// <summary>
        /// Builds a swt:set element with a var attribute holding the target variable and a value
        /// attribute split into text and script parts.
        /// </summary>
        private SWTTagElement analyzeSetTagMatch(StringBuilder stBuild, SWTTagElement parentTag, Hashtable attrs) {

            SWTTagElement tagElement = new SWTTagElement(parentTag);
            tagElement.tagType = SWTTagType.swtSet;

            // var must be present, non-blank and pass ParamUtils.isParamNameCheck before the
            // variable is looked up.
            if (!attrs.ContainsKey("var")) {
                throw new SweetMagicException("変数名を指定してください。");
            }

            string stParamName = (string)attrs["var"];
            if (stParamName == null || stParamName.Trim().Length == 0) {
                throw new SweetMagicException("変数名を指定してください。");
            }

            if (!ParamUtils.isParamNameCheck(stParamName)) {
                throw new SweetMagicException("変数名に指定できない文字または名称が指定されています。（名称：" + stParamName + "）");
            }

            SWTAttrElement attrElement = new SWTAttrElement();
            attrElement.attrName = "var";

            SWTParamElement paramElement = null;

            // The lookup goes through the parent tag, passing the engine scope along, or uses the
            // engine scope at top level. A variable that is found is reused, so the set writes
            // into the same SWTParamElement that other scripts resolve. Only when none is found is
            // a new one added to the innermost scope: the parent tag's, or the engine's.
            if (parentTag != null) {
                paramElement = parentTag.getParam(stParamName, this.paramScope);
            } else {
                paramElement = getParam(stParamName);
            }

            if (paramElement == null) {
                paramElement = new SWTParamElement();
                paramElement.paramName = stParamName;
                
                if (parentTag != null) {
                    parentTag.paramScope.Add(paramElement);
                } else {
                    this.paramScope.Add(paramElement);
                }
            }

            attrElement.attrValues.Add(paramElement);

            tagElement.attrList.Add(attrElement);

            // value is required but may be empty; its text is split into literal and {{...}}
            // pieces.
            if (!attrs.ContainsKey("value")) {
                throw new SweetMagicException("値を指定してください。");
            }

            stParamName = (string)attrs["value"];
            attrElement = new SWTAttrElement();
            attrElement.attrName = "value";
            analyzeSetValueMatch(stParamName, attrElement.attrValues);

            tagElement.attrList.Add(attrElement);

            return tagElement;
        }

        /// <summary>
        /// Splits a set value into text and script elements in order; for example, "Total: {{x}}"
        /// gives text "Total: " and then script "x". An empty value still yields one empty text
        /// element, so the list is never empty.
        /// </summary>
        private void analyzeSetValueMatch(string script, List<SWTElement> elementList) {
            
            Match scriptMatch = null;
            SWTTextElement textElement;

            if (script.Length == 0) {
                textElement = new SWTTextElement();
                textElement.text = script;
                elementList.Add(textElement);

                return;
            }

            StringBuilder stBuild = new StringBuilder(script);
            string stTarget;
            string stReturn;

            while (stBuild.Length > 0) {
                stTarget = stBuild.ToString();

                scriptMatch = null;

                if (regScript.IsMatch(stTarget)) {
                    scriptMatch = regScript.Match(stTarget);
                }

                // Text before the script, if any, is stored first; analyzeScriptMatch then removes
                // both from the buffer.
                if (scriptMatch != null) {
                    stReturn = stBuild.ToString().Substring(0, scriptMatch.Index);

                    if (stReturn != null && stReturn.Length > 0) {
                        if (stReturn != null && stReturn.Length > 0) {
                            textElement = new SWTTextElement();
                            textElement.text = stReturn;
                            elementList.Add(textElement);
                        }
                    }

                    analyzeScriptMatch(stBuild, scriptMatch, elementList);
                } else {
                    SWTTextElement analyzeText = analyzeTextMatch(stBuild.ToString());
                    elementList.Add(analyzeText);
                    stBuild.Clear();
                }

            }
        }

        /// <summary>
        /// Builds swt:if; the test attribute is trimmed and stored whole as the single script that
        /// runElement evaluates.
        /// </summary>
        private SWTTagElement analyzeIfTagMatch(StringBuilder stBuild, SWTTagElement parentTag, Hashtable attrs) {
            SWTTagElement tagElement = new SWTTagElement(parentTag);
            tagElement.tagType = SWTTagType.swtIf;
            
            if (!attrs.ContainsKey("test")) {
                throw new SweetMagicException("条件式を指定してください。");
            }

            string stParam = (string)attrs["test"];

            SWTAttrElement attrElement = new SWTAttrElement();
            attrElement.attrName = "test";

            stParam = stParam.Trim();
            analyzeScriptMatch(stParam, attrElement.attrValues);

            tagElement.attrList.Add(attrElement);

            return tagElement;
        }

        /// <summary>
        /// Builds swt:for with a loop variable, an items script and an optional index variable;
        /// both variables live in the for tag's own scope.
        /// </summary>
        private SWTTagElement analyzeForTagMatch(StringBuilder stBuild, SWTTagElement parentTag, Hashtable attrs) {
            SWTTagElement tagElement = new SWTTagElement(parentTag);
            tagElement.tagType = SWTTagType.swtFor;

            if (!attrs.ContainsKey("var")) {
                throw new SweetMagicException("変数名を指定してください。");
            }

            string stParamName = (string)attrs["var"];

            if (stParamName == null || stParamName.Trim().Length == 0) {
                throw new SweetMagicException("変数名を指定してください。");
            }

            if (!ParamUtils.isParamNameCheck(stParamName)) {
                throw new SweetMagicException("変数名に指定できない文字または名称が指定されています。（名称：" + stParamName + "）");
            }

            SWTAttrElement attrElement = new SWTAttrElement();
            attrElement.attrName = "var";

            // Unlike set, for rejects a name already in use, so each loop gets fresh variables
            // instead of overwriting outer ones.
            if (parentTag != null) {
                if (parentTag.containParam(stParamName, this.paramScope)) {
                    throw new SweetMagicException("同じ変数名が既に使用されています。");
                }
            } else {
                if (containParam(stParamName)) {
                    throw new SweetMagicException("同じ変数名が既に使用されています。");
                }
            }

            // This object is filled with each item at render time, and nested scripts reach it
            // through the tag's paramScope.
            SWTParamElement paramElement = new SWTParamElement();
            paramElement.paramName = stParamName;

            attrElement.attrValues.Add(paramElement);
            tagElement.paramScope.Add(paramElement);

            tagElement.attrList.Add(attrElement);

            if (!attrs.ContainsKey("items")) {
                throw new SweetMagicException("値を指定してください。");
            }

            stParamName = (string)attrs["items"];

            attrElement = new SWTAttrElement();
            attrElement.attrName = "items";

            // items is stored untrimmed as one script, which is evaluated to a list or array at
            // render time.
            analyzeScriptMatch(stParamName, attrElement.attrValues);

            tagElement.attrList.Add(attrElement);

            // index is optional; when present it gets the same duplicate-name check and a variable
            // that is set to the 0-based position.
            if (attrs.ContainsKey("index")) {
                stParamName = (string)attrs["index"];

                attrElement = new SWTAttrElement();
                attrElement.attrName = "index";

                if (parentTag != null) {
                    if (parentTag.containParam(stParamName, this.paramScope)) {
                        throw new SweetMagicException("同じ変数名が既に使用されています。");
                    }
                } else {
                    if (containParam(stParamName)) {
                        throw new SweetMagicException("同じ変数名が既に使用されています。");
                    }
                }

                paramElement = new SWTParamElement();
                paramElement.paramName = stParamName;

                attrElement.attrValues.Add(paramElement);
                tagElement.paramScope.Add(paramElement);

                tagElement.attrList.Add(attrElement);
            }

            return tagElement;
        }

        /// <summary>
        /// choose carries no attributes; its when and otherwise children are attached when its body
        /// is parsed.
        /// </summary>
        private SWTTagElement analyzeChooseTagMatch(StringBuilder stBuild, SWTTagElement parentTag, Hashtable attrs) {
            SWTTagElement tagElement = new SWTTagElement(parentTag);
            tagElement.tagType = SWTTagType.swtChoose;

            return tagElement;
        }

        /// <summary>
        /// Builds swt:when with its trimmed test script and requires a choose parent.
        /// </summary>
        private SWTTagElement analyzeWhenTagMatch(StringBuilder stBuild, SWTTagElement parentTag, Hashtable attrs) {
            if (parentTag.tagType != SWTTagType.swtChoose) {
                throw new SweetMagicException("whenタグはchooseタグの下にしか指定することはできません。");
            }
            
            SWTTagElement tagElement = new SWTTagElement(parentTag);
            tagElement.tagType = SWTTagType.swtWhen;

            if (!attrs.ContainsKey("test")) {
                throw new SweetMagicException("条件式を指定してください。");
            }

            string stParam = (string)attrs["test"];

            SWTAttrElement attrElement = new SWTAttrElement();
            attrElement.attrName = "test";

            stParam = stParam.Trim();
            analyzeScriptMatch(stParam, attrElement.attrValues);

            tagElement.attrList.Add(attrElement);

            return tagElement;
        }

        /// <summary>
        /// Builds swt:otherwise; a choose may hold at most one, which isExistTag checks against the
        /// children already added to the parent.
        /// </summary>
        private SWTTagElement analyzeOtherwiseTagMatch(StringBuilder stBuild, SWTTagElement parentTag, Hashtable attrs) {
            if (parentTag.tagType != SWTTagType.swtChoose) {
                throw new SweetMagicException("whenタグはchooseタグの下にしか指定することはできません。");
            }

            if (isExistTag(parentTag, SWTTagType.swtOtherwise)) {
                throw new SweetMagicException("複数のotherwiseタグを指定することはできません。");
            }

            SWTTagElement tagElement = new SWTTagElement(parentTag);
            tagElement.tagType = SWTTagType.swtOtherwise;

            return tagElement;
        }

        /// <summary>
        /// Reports whether any direct child of tag is a tag of the given type; deeper descendants
        /// are not searched.
        /// </summary>
        private bool isExistTag(SWTTagElement tag, SWTTagType tagType) {
            bool existFlag = false;

            foreach (SWTElement element in tag.childList) {
                if (element is SWTTagElement) {
                    SWTTagElement childTag = (SWTTagElement)element;
                    if (childTag.tagType == tagType) {
                        existFlag = true;
                        break;
                    }
                }
            }

            return existFlag;
        }

        /// <summary>
        /// Maps an end-tag name to its tag type so it can be compared with the open parent; an
        /// unknown name throws, so the initial swtSet is never returned for one.
        /// </summary>
        private SWTTagType getTagType(string stTagName) {
            SWTTagType type = SWTTagType.swtSet;

            if (stTagName.Equals("set")) {
                type = SWTTagType.swtSet;
            } else if (stTagName.Equals("if")) {
                type = SWTTagType.swtIf;
            } else if (stTagName.Equals("for")) {
                type = SWTTagType.swtFor;
            } else if (stTagName.Equals("choose")) {
                type = SWTTagType.swtChoose;
            } else if (stTagName.Equals("when")) {
                type = SWTTagType.swtWhen;
            } else if (stTagName.Equals("otherwise")) {
                type = SWTTagType.swtOtherwise;
            } else {
                throw new SweetMagicException("不正なタグです。");
            }

            return type;
        }

        /// <summary>
        /// Reverse of getTagType, used for error messages; a type without a case, such as swtOut,
        /// gives null.
        /// </summary>
        private string getTagName(SWTTagType tagType) {
            string tagName = null;
            switch (tagType) {
                case SWTTagType.swtChoose:
                    tagName = "choose";
                    break;
                case SWTTagType.swtFor:
                    tagName = "for";
                    break;
                case SWTTagType.swtIf:
                    tagName = "if";
                    break;
                case SWTTagType.swtOtherwise:
                    tagName = "otherwise";
                    break;
                case SWTTagType.swtSet:
                    tagName = "set";
                    break;
                case SWTTagType.swtWhen:
                    tagName = "when";
                    break;
            }

            return tagName;
        }

        
        /// <summary>
        /// Checks only the engine's top-level scope, by exact, case-sensitive name.
        /// </summary>
        public bool containParam(string paramName) {
            bool existFlag = false;

            foreach (SWTParamElement paramElement in this.paramScope) {
                if (paramElement.paramName.Equals(paramName)) {
                    existFlag = true;
                    break;
                }
            }

            return existFlag;
        }

        /// <summary>
        /// Returns the first top-level variable with that exact name, or null when none exists.
        /// </summary>
        public SWTParamElement getParam(string paramName) {
            SWTParamElement paramElement = null;

            foreach (SWTParamElement element in this.paramScope) {
                if (element.paramName.Equals(paramName)) {
                    paramElement = element;
                    break;
                }
            }

            return paramElement;
        }

        /// <summary>
        /// Renders the compiled tree to contentInfo.fileName, replacing any existing file and
        /// writing UTF-8 with its byte order mark. The finally block closes the file even when
        /// rendering throws; AutoFlush means the output written so far stays in the file.
        /// </summary>
        public void runTemplate() {
        
            StreamWriter writer = null;
            try {
                writer = new StreamWriter(contentInfo.fileName, false, Encoding.UTF8);
                writer.AutoFlush = true;
                
                runElementList(analyzeElementList, null, writer);

                writer.Flush();
            } finally {
                if (writer != null) {
                    writer.Close();
                    writer = null;
                }
            }
        }

        /// <summary>
        /// Writes one element: text as is, scripts as their evaluated value, and tags by their own
        /// rules. scopeTag is the innermost enclosing tag, so scripts find its variables.
        /// </summary>
        private void runElement(SWTElement element, SWTTagElement scopeTag, StreamWriter writer) {

            if (element is SWTTextElement) {
                
                SWTTextElement textElement = element as SWTTextElement;
                if (textElement.text != null) {
                    writer.Write(textElement.text);
                } else {
                    writer.Write("");
                }

            } else if (element is SWTTagElement) {

                SWTTagElement tagElement = element as SWTTagElement;
                switch (tagElement.tagType) {
                    case SWTTagType.swtOut:
                        break;
                    // The test script is the first value of the first attribute, as
                    // analyzeIfTagMatch built it; a null result counts as false, and the body is
                    // rendered only when the value converts to true.
                    case SWTTagType.swtIf: {
                            SWTAttrElement test = tagElement.attrList[0];
                            SWTScriptElement script = test.attrValues[0] as SWTScriptElement;

                            SWTScriptEngine engine = new SWTScriptEngine(this);
                            engine.compile(script.script, tagElement);
                            engine.run();

                            SWVariant value = engine.returnValue;

                            bool boolValue = false;
                            if (value != null) {
                                boolValue = SWVariant.boolValue(value);
                            }
                        
                            if (boolValue) {
                                runElementList(tagElement.childList, tagElement, writer);
                            }


                        }
                        break;
                    case SWTTagType.swtFor: {
                            // Finds the attributes by name, evaluates items in the for tag's
                            // scope, and renders the body once per element.
                            SWTScriptEngine engine = new SWTScriptEngine(this);
                            SweetMagicTemplateLogic stLogic = new SweetMagicTemplateLogic();
                            SWTAttrElement indexAttr = null;
                            SWTAttrElement varAttr = null;
                            SWTAttrElement itemsAttr = null;

                            SWTParamElement indexParam = null;
                            SWTParamElement varParam = null;

                            foreach (SWTAttrElement attrElement in tagElement.attrList) {
                                if ("var".Equals(attrElement.attrName)) {
                                    varAttr = attrElement;
                                    varParam = (SWTParamElement)varAttr.attrValues[0];
                                } else if ("items".Equals(attrElement.attrName)) {
                                    itemsAttr = attrElement;
                                } else if ("index".Equals(attrElement.attrName)) {
                                    indexAttr = attrElement;
                                    indexParam = (SWTParamElement)indexAttr.attrValues[0];
                                }
                            }

                            if (varAttr == null) {
                                throw new SweetMagicException("var属性の指定がありません。");
                            }

                        
                            if (itemsAttr == null) {
                                throw new SweetMagicException("items属性の指定がありません。");
                            }

                            SWTScriptElement itemsScript = (SWTScriptElement)itemsAttr.attrValues[0];
                            engine.compile(itemsScript.script, tagElement);
                            engine.run();

                            // A missing or null items value renders nothing; this break leaves the
                            // switch, not a loop.
                            if (engine.returnValue == null) {
                                break;
                            }

                            if (engine.returnValue.value == null) {
                                break;
                            }

                            // getArrayMode chooses between IList indexing and Array enumeration;
                            // any other value is rejected.
                            SWTArrayMode arrayMode = getArrayMode(engine.returnValue);
                            Type type;

                            switch (arrayMode) {
                                case SWTArrayMode.list:
                                    System.Collections.IList itemsList;
                                    itemsList = (System.Collections.IList)engine.returnValue.value;

                                    for (int i = 0; i < itemsList.Count; i++) {
                                        if (indexParam != null) {
                                            indexParam.paramValue = i;
                                        }

                                        // The same loop-variable object is overwritten on each
                                        // pass, so after the loop it still holds the last item;
                                        // memberInfo is rebuilt from each item's runtime type on
                                        // every pass.
                                        varParam.paramValue = itemsList[i];
                                        type = itemsList[i].GetType();

                                        varParam.memberInfo = stLogic.getMemberInfo(varParam.paramName, type);

                                        runElementList(tagElement.childList, tagElement, writer);
                                    }
                                    break;
                                case SWTArrayMode.array:
                                    System.Array itemsArray;
                                    itemsArray = (System.Array)engine.returnValue.value;
                                    // Arrays are walked with an enumerator and a separate counter,
                                    // so a multi-dimensional array is visited in enumeration order
                                    // with one running index.
                                    var enumerator = itemsArray.GetEnumerator();
                                    
                                    int cnt = 0;
                                    while (enumerator.MoveNext()) {
                                        if (indexParam != null) {
                                            indexParam.paramValue = cnt;
                                        }

                                        varParam.paramValue = enumerator.Current;
                                        type = varParam.paramValue.GetType();
                                        varParam.memberInfo = stLogic.getMemberInfo(varParam.paramName, type);
                                        
                                        runElementList(tagElement.childList, tagElement, writer);
                                        cnt++;
                                    }

                                    break;
                                case SWTArrayMode.notarray:
                                    throw new SweetMagicException("items属性に配列以外のデータを指定できません。");
                            }
                        }
                        break;
                    // choose passes itself both as the element to run and as the scope for text or
                    // scripts between its branches.
                    case SWTTagType.swtChoose: {
                            runChooseElement(tagElement, tagElement, writer);
                        }
                        break;
                    case SWTTagType.swtSet: {
                            // Evaluates each part of value in order, joins the results with the
                            // SWVariant + operator, and stores the raw value in the variable that
                            // compile bound to this tag.
                            SWTScriptEngine engine = new SWTScriptEngine(this);
                            SWTAttrElement varAttr = null;
                            SWTAttrElement valueAttr = null;
                            SWTParamElement varParam = null;
                            SWVariant result = null;

                            foreach (SWTAttrElement attrElement in tagElement.attrList) {
                                if ("var".Equals(attrElement.attrName)) {
                                    varAttr = attrElement;
                                    varParam = (SWTParamElement)varAttr.attrValues[0];
                                } else if ("value".Equals(attrElement.attrName)) {
                                    valueAttr = attrElement;
                                }
                            }

                            if (varAttr == null) {
                                throw new SweetMagicException("var属性の指定がありません。");
                            }

                            if (valueAttr == null) {
                                throw new SweetMagicException("value属性の指定がありません。");
                            }

                            List<SWTElement> elementList = valueAttr.attrValues;

                            for (int i = 0; i < elementList.Count; i++) {
                                SWTElement childElement = elementList[i];

                                switch (childElement.elementType) {
                                    case SWTElementType.script:
                                        SWTScriptElement script = childElement as SWTScriptElement;
                                        engine.compile(script.script, tagElement);
                                        engine.run();

                                        if (result == null) {
                                            result = engine.returnValue;
                                        } else {
                                            result = result + engine.returnValue;
                                        }

                                        break;
                                    case SWTElementType.text:
                                        SWTTextElement textElement = childElement as SWTTextElement;
                                        SWVariant childValue;

                                        // A value that is a single literal, such as "10", goes
                                        // through SWVariant.parseValue. Literal pieces mixed with
                                        // scripts, such as "px" in "{{w}}px", stay strings and are
                                        // added to the script results.
                                        if (valueAttr.attrValues.Count == 1) {
                                            childValue = SWVariant.parseValue(textElement.text);
                                        } else {
                                            childValue = new SWVariant(textElement.text, typeof(string));
                                        }

                                        if (result == null) {
                                            result = childValue;
                                        } else {
                                            result = result + childValue;
                                        }
                                        break;
                                }
                            }

                            // When no part produced a value, the variable is set to null rather
                            // than left unchanged.
                            if (result != null) {
                                varParam.paramValue = result.value;
                            } else {
                                varParam.paramValue = null;
                            }

                        }
                        break;
                }


            } else if (element is SWTScriptElement) {

                // Inline scripts are evaluated with a fresh engine in the current scope and
                // written with ToString; a missing result or a null value is written as the text
                // null.
                SWTScriptElement scriptElement = element as SWTScriptElement;

                SWTScriptEngine scriptEngine = new SWTScriptEngine(this);
                scriptEngine.compile(scriptElement.script, scopeTag);
                scriptEngine.run();

                if (scriptEngine.returnValue != null) {
                    if (scriptEngine.returnValue.value != null) {
                        writer.Write(scriptEngine.returnValue.ToString());
                    } else {
                        writer.Write("null");
                    }
                } else {
                    writer.Write("null");
                }
            }
        }

        /// <summary>
        /// Runs a choose body in order. Text and scripts between branches are written, and each
        /// when is tested until one is true; that branch's body is rendered and the loop stops.
        /// otherwise renders when no earlier when succeeded, and a when placed after it is still
        /// tested.
        /// </summary>
        private void runChooseElement(SWTTagElement chooseElement, SWTTagElement scopeTag, StreamWriter writer) {
            bool resultTest = false;
            SWTScriptEngine engine = new SWTScriptEngine(this);

            foreach (SWTElement element in chooseElement.childList) {
                if (element is SWTTagElement) {
                    SWTTagElement tagElement = element as SWTTagElement;
                    switch (tagElement.tagType) {
                        case SWTTagType.swtWhen:
                            SWTAttrElement testAttr = tagElement.getAttribute("test");
                            SWTScriptElement testScript = testAttr.attrValues[0] as SWTScriptElement;

                            engine.compile(testScript.script, tagElement);
                            engine.run();

                            SWVariant result = engine.returnValue;
                            
                            // If ToBool throws, the exception is ignored and the branch counts as
                            // false; resultTest can only be false here, because the loop stops
                            // after the first true branch.
                            if (result != null) {
                                try {
                                    resultTest = result.ToBool();
                                } catch {
                                }
                            }

                            if (resultTest) {
                                runElementList(tagElement.childList, tagElement, writer);
                            }
                            break;
                        case SWTTagType.swtOtherwise:
                            if (resultTest == false) {
                                runElementList(tagElement.childList, tagElement, writer);
                            }
                            break;
                    }

                    // Stops after the first true when, so later branches and any text after it
                    // inside choose are skipped.
                    if (resultTest) {
                        break;
                    }
                } else {
                    runElement(element, chooseElement, writer);
                }
            }            
        }

        /// <summary>
        /// Renders the elements in document order with the same scope tag.
        /// </summary>
        private void runElementList(List<SWTElement> elementList, SWTTagElement scopeTag, StreamWriter writer) {
            foreach (SWTElement element in elementList) {
                runElement(element, scopeTag, writer);
            }
        }


    }

}
