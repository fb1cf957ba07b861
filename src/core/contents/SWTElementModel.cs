/*
 * Defines element classes for a template tree: text, script, attribute, parameter and tag
 * elements, each marked with an SWTElementType by its constructor. A tag holds attributes, child
 * elements and its own parameter scope, and attaches itself to its parent on construction. Name
 * lookups walk from a tag up through its parents and end at a global scope passed in by the
 * caller, so the nearest declaration wins. SWTemplateConstants holds the swt tag and attribute
 * names and the patterns for tags, attributes and {{...}} scripts.
 */
using System.Collections.Generic;

using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.template;

namespace EvroLin.SweetMagic.core.contents
{
    public class SWTElement
    {
        public SWTElementType elementType { get; set; }

    }

    public class SWTTextElement : SWTElement
    {
        public string text { get; set; }
        public SWTTextElement()
        {
            this.elementType = SWTElementType.text;
        }
    }
    public class SWTScriptElement : SWTElement
    {
        public string script { get; set; }
        public SWTScriptElement()
        {
            this.elementType = SWTElementType.script;
        }
    }

    public class SWTAttrElement : SWTElement
    {
        public string attrName { get; set; }
        /// <summary>
        /// Starts as an empty list, so values can be added without a null check.
        /// </summary>
        public List<SWTElement> attrValues { get; set; }
        public SWTAttrElement()
        {
            this.elementType = SWTElementType.attr;
            this.attrValues = new List<SWTElement>();
        }
    }

    /// <summary>
    /// Either argInfo and memberInfo are both null, or they come from the arguments; the
    /// one-argument constructor takes memberInfo from argInfo.
    /// </summary>
    public class SWTParamElement : SWTElement
    {
        public string paramName { get; set; }
        public object paramValue { get; set; }
        public SweetMagicArgInfo argInfo { get; set; }
        public SweetMagicMemberInfo memberInfo { get; set; }
        public SWTParamElement()
        {
            elementType = SWTElementType.param;
            argInfo = null;
            memberInfo = null;
        }
        /// <summary>
        /// argInfo is dereferenced here, so passing null throws a NullReferenceException.
        /// </summary>
        public SWTParamElement(SweetMagicArgInfo argInfo)
        {
            elementType = SWTElementType.param;
            this.argInfo = argInfo;
            this.memberInfo = argInfo.memberInfo;
        }
        public SWTParamElement(SweetMagicArgInfo argInfo, SweetMagicMemberInfo memberInfo)
        {
            elementType = SWTElementType.param;
            this.argInfo = argInfo;
            this.memberInfo = memberInfo;
        }
    }

    public class SWTemplateConstants
    {
        public const string tagname_set = "set";
        public const string tagname_if = "if";
        public const string tagname_for = "for";
        public const string tagname_choose = "choose";
        public const string tagname_when = "when";
        public const string tagname_otherwise = "otherwise";

        public const string attr_var = "var";
        public const string attr_value = "value";
        public const string attr_test = "test";
        public const string attr_items = "items";
        public const string attr_index = "index";

        /// <summary>
        /// Single characters gathered into one string, including quotes, dot, comma and brackets;
        /// the verbatim string doubles the double quote.
        /// </summary>
        public static string not_include_paramname_list = @"=!><&|+-*/%()'"".,[]";
        public static string[] not_paramname_list = { "false", "true", "null" };

        public const string paramname_null = "null";
        public const string paramname_true = "true";
        public const string paramname_false = "false";

        /// <summary>
        /// Matches a self-closing tag: for &lt;swt:set var="x" value="1"/&gt;, tagName is set and
        /// attr is var="x" value="1".
        /// </summary>
        public const string tag_pattern1 = @"<swt:(?<tagName>[0-9^a-z^A-Z]*)\s*(?<attr>[^>]*)\s*/>";
        /// <summary>
        /// Matches an opening tag. Because [^&gt;]* can also take a trailing slash, this pattern
        /// matches a self-closing tag too, with the / kept at the end of attr.
        /// </summary>
        public const string tag_pattern2 = @"<swt:(?<tagName>[0-9^a-z^A-Z]*)\s*(?<attr>[^>]*)\s*>";
        public const string endtag_pattern = @"</swt:(?<tagName>[0-9^a-z^A-Z]*)>";
        /// <summary>
        /// Matches a name with a double-quoted value; for example, items="list" gives paramName
        /// items and paramValue list. Uppercase letters are not in the name class.
        /// </summary>
        public const string tag_attr = @"(?<paramName>[0-9^a-z_]*)=""(?<paramValue>[^""]*)""";
        public const string tag_attr2 = @"(?<paramName>[0-9^a-z_]*)='(?<paramValue>[^']*)'";
        /// <summary>
        /// The lazy .*? stops at the first }}, so a{{x}}b{{y}} yields two matches, x and y, rather
        /// than one match spanning both.
        /// </summary>
        public const string script_pattern = @"{{(?<script>.*?)}}";
        /// <summary>
        /// The whole string must be digits: 12 matches, while -1, 1.5 and the empty string do not.
        /// </summary>
        public const string number_pattern = @"^[0-9]+$";

    }



    /// <summary>
    /// Links tags in both directions through parent and childList.
    /// </summary>
    public class SWTTagElement : SWTElement
    {
        public List<SWTAttrElement> attrList { get; private set; }

        public List<SWTParamElement> paramScope { get; private set; }

        public SWTTagElement parent { get; set; }
        public List<SWTElement> childList { get; private set; }

        public SWTTagType tagType { get; set; }

        public SWTTagElement(SWTTagElement parent)
        {
            this.elementType = SWTElementType.tag;
            this.parent = parent;
            if (parent != null)
            {
                // Registers with the parent during construction, so creating a tag with a parent
                // places it in the tree; the parent's childList exists because its own constructor
                // created it.
                parent.childList.Add(this);
            }

            this.attrList = new List<SWTAttrElement>();
            this.paramScope = new List<SWTParamElement>();
            this.childList = new List<SWTElement>();
        }

        /// <summary>
        /// Checks this tag's scope, then each ancestor's scope through recursion, then globalScope.
        /// On a miss, the global list is scanned once per level, because every recursive call also
        /// checks it.
        /// </summary>
        public bool containParam(string paramName, List<SWTParamElement> globalScope)
        {
            bool isContain = false;
            foreach(SWTParamElement p in paramScope)
            {
                if(p.paramName.Equals(paramName))
                {
                    isContain = true;
                    break;
                }
            }
            if(!isContain && parent != null)
            {
                isContain = parent.containParam(paramName, globalScope);
            }
            if(!isContain)
            {
                foreach(SWTParamElement p in globalScope)
                {
                    if(p.paramName.Equals(paramName))
                    {
                        isContain = true;
                        break;
                    }
                }
            }

            return isContain;

        }

        /// <summary>
        /// Uses the same search order as containParam, and the first match wins: a name in an inner
        /// tag hides the same name in outer tags and in globalScope. Returns null when no scope has
        /// it.
        /// </summary>
        public SWTParamElement getParam(string paramName, List<SWTParamElement> globalScope)
        {
            SWTParamElement param = null;
            foreach(SWTParamElement p in paramScope)
            {
                if(p.paramName.Equals(paramName))
                {
                    param = p;
                    break;
                }
            }
            if(param == null && parent != null)
            {
                param = parent.getParam(paramName, globalScope);
            }
            if(param == null)
            {
                foreach(SWTParamElement p in globalScope)
                {
                    if(p.paramName.Equals(paramName))
                    {
                        param = p;
                        break;
                    }
                }
            }

            return param;
        }


        /// <summary>
        /// Returns the first attribute with that exact name, or null when the tag has none.
        /// </summary>
        public SWTAttrElement getAttribute(string attrName)
        {
            SWTAttrElement attr = null;

            foreach(SWTAttrElement a in attrList)
            {
                if(a.attrName.Equals(attrName))
                {
                    attr = a;
                    break;
                }
            }

            return attr;
        }

    }
}
