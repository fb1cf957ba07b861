/*
 * Builds string IDs by joining a type prefix, the value DateTimeUtils.getUnixTime returns for the
 * current time, and a counter padded to at least five digits. The template and category makers
 * take the counter from the caller, while query IDs use a static counter kept across calls.
 */
using System;

namespace EvroLin.SweetMagic.utils
{
    public class IdUtils
    {
        private static string prefix_query = "swq";
        private static string prefix_query_template = "swqt";
        private static string prefix_action_template = "swat";
        private static string prefix_category = "swc";

        /// <summary>
        /// Shared by every makeQueryId call; after int.MaxValue it wraps back to 0.
        /// </summary>
        static int queryCounter = 0;
        public static string makeQueryTemplateId(int counter)
        {
            long t = DateTimeUtils.getUnixTime(DateTime.Now);
            string id = prefix_query_template + t + counter.ToString("d5");
            return id;
        }

        public static string makeActionTemplateId(int counter)
        {
            long t = DateTimeUtils.getUnixTime(DateTime.Now);
            string id = prefix_action_template + t + counter.ToString("d5");
            return id;
        }

        public static string makeCategoryId(int counter)
        {
            long t = DateTimeUtils.getUnixTime(DateTime.Now);
            string id = prefix_category + t + counter.ToString("d5");
            return id;
        }

        /// <summary>
        /// クエリのID作成
        /// </summary>
        /// <returns>ユニークなID</returns>
        public static string makeQueryId()
        {
            long t = DateTimeUtils.getUnixTime(DateTime.Now);
            // For t = 100 and a counter of 42 this gives "swq10000042"; counters above 99999
            // simply print more digits.
            string id = prefix_query + t + queryCounter.ToString("d5");
            if (queryCounter == int.MaxValue)
            {
                queryCounter = 0;
            }
            else
            {
                queryCounter++;
            }
            return id;
        }
    }
}
