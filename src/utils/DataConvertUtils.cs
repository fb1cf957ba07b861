/*
 * Converts query types to and from their string keys; the two methods are inverses, with
 * rakuten_books written as rakutenbooks.
 */
using System;

using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.exception;


namespace EvroLin.SweetMagic.utils
{
    public class DataConvertUtils
    {
        /// <summary>
        /// Enum values outside the three cases return null.
        /// </summary>
        public static string getQueryTypeString(SweetMagicQueryType queryType)
        {
            switch (queryType)
            {
                case SweetMagicQueryType.amazon:
                    return ("amazon");
                case SweetMagicQueryType.rakuten:
                    return ("rakuten");
                case SweetMagicQueryType.rakuten_books:
                    return ("rakutenbooks");
            }
            return null;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Any other string, including null, throws
        /// SweetMagicException.
        /// </summary>
        public static SweetMagicQueryType getQueryType(string stType)
        {
            SweetMagicQueryType type;
            if ("amazon".Equals(stType))
            {
                type = SweetMagicQueryType.amazon;
            }
            else if ("rakuten".Equals(stType))
            {
                type = SweetMagicQueryType.rakuten;
            }
            else if ("rakutenbooks".Equals(stType))
            {
                type = SweetMagicQueryType.rakuten_books;
            }
            else
            {
                throw new SweetMagicException("不正な検索種別です。");
            }
            return type;
        }
    }
}
