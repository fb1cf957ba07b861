/*
 * Wraps the HttpUtility HTML and URL encoders and decoders in four static string functions. Each
 * one returns null or an empty string unchanged before calling HttpUtility. methodNameList holds
 * the names of these four methods as strings.
 */
using System;
using System.Web;
using System.Windows.Forms;
using System.Xml.XPath;
using EvroLin.SweetMagic.amazon;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.template;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.core.contents
{
    public class SWTContentFunction
    {
        /// <summary>
        /// Each entry spells one of the four method names below.
        /// </summary>
        public static string[] methodNameList = {
                                                "htmlEncode",
                                                "htmlDecode",
                                                "urlEncode",
                                                "urlDecode"
                                            };


        public static string htmlEncode(string srcstr)
        {
            string deststr = srcstr;
            // Null and empty input are returned as is, so null passes through without reaching
            // HttpUtility.
            if(deststr == null || deststr.Length == 0)
            {
                return deststr;
            }

            deststr = HttpUtility.HtmlEncode(srcstr);
            // Any &apos; entity produced by HtmlEncode is rewritten as the numeric reference
            // &#39;.
            deststr = deststr.Replace("&apos;", "&#39;");

            return deststr;
        }
        public static string htmlDecode(string srcstr)
        {
            string deststr = srcstr;
            if (deststr == null || deststr.Length == 0)
            {
                return deststr;
            }

            deststr = HttpUtility.HtmlDecode(srcstr);
            return deststr;
        }
        public static string urlEncode(string srcstr)
        {
            string deststr = srcstr;
            if (deststr == null || deststr.Length == 0)
            {
                return deststr;
            }

            // HttpUtility.UrlEncode turns a space into a plus sign; for example, a b becomes a+b.
            deststr = HttpUtility.UrlEncode(srcstr);

            return deststr;
        }
        public static string urlDecode(string srcstr)
        {
            string deststr = srcstr;
            if (deststr == null || deststr.Length == 0)
            {
                return deststr;
            }

            deststr = HttpUtility.UrlDecode(srcstr);
            return deststr;
        }

    }
}
