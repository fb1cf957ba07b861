/*
 * Defines token classes: a base token with a type and name; operator tokens with left and right
 * operands and a link to their enclosing operator; range tokens that add a start token; function
 * tokens with an argument list and bracket tokens; and parameter tokens. A parameter token either
 * refers to a parameter element or carries a value directly, and it can chain to a property token
 * or an array element range.
 */
using System.Collections.Generic;
using System.Web;
using System.Windows.Forms;
using System.Xml.XPath;

using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic.core.contents
{
    public class SWTToken
    {
        public SWTTokenType tokenType { get; set; }
        public string tokenName { get; set; }
    }

    public class SWTOperateToken : SWTToken
    {
        public SWTToken leftToken { get; set; }
        public SWTToken rightToken { get; set; }
        /// <summary>
        /// Links an operator to the operator that contains it, so the tree can be walked upward.
        /// </summary>
        public SWTOperateToken parentToken { get; set; }
    }

    public class SWTRangeToken : SWTOperateToken
    {
        public SWTToken startToken { get; set; }
    }

    public class SWTFunctionToken : SWTToken
    {
        public List<SWTToken> argsList { get; set; }
        public SWTToken startBlakets { get; set; }
        public SWTToken endBlacket { get; set; }
        public SWTFunctionToken()
        {
            this.tokenType = SWTTokenType.function;
            this.argsList = new List<SWTToken>();
        }
    }

    public class SWTParamToken : SWTToken
    {
        public SWTParamElement paramElement { get; set; }
        public SWTParamToken propertyToken { get; set; }
        public SWVariant value { get; set; }
        public SWTRangeToken arrayElementToken { get; set; }
        /// <summary>
        /// Refers to a named parameter element; value stays null.
        /// </summary>
        public SWTParamToken(SWTParamElement paramElement)
        {
            this.paramElement = paramElement;
            this.tokenType = SWTTokenType.param;
            this.value = null;
            this.propertyToken = null;
            this.arrayElementToken = null;
        }
        /// <summary>
        /// Carries a value directly, with paramElement left null.
        /// </summary>
        public SWTParamToken(SWVariant variant)
        {
            this.value = variant;
            this.tokenType = SWTTokenType.param;
            this.paramElement = null;
            this.propertyToken = null;
            this.arrayElementToken = null;
        }
    }

}
