/*
 * Joins several search results and writes them to a CSV file. Every combination of one row from
 * each search result is built, kept if it meets all join conditions, and then written as one line.
 * run stores the definition and results in fields, opens the file, writes the optional caption
 * line and calls createCSVData. createCSVData enumerates and filters the combinations and hands
 * the kept ones to writeCSVData. isJoinCheck and writeCSVData find a row's value by its argument's
 * position in csvDefine.args, so the results are expected in the same order as those arguments.
 */
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.template;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace EvroLin.SweetMagic.core
{
    public class SweetMagicCSVEngine : SweetMagicContentEngineBase
    {
        /// <summary>
        /// Set by run and read by the helper methods, so run must be called before any of them; the
        /// engine keeps the last definition it was given.
        /// </summary>
        private SweetMagicCSVDefine csvDefine;
        /// <summary>
        /// One result per argument of the definition, in args order; createCSVData indexes it in
        /// step with indexList.
        /// </summary>
        private List<SweetMagicSearchResult> searchResultList;
        /// <summary>
        /// Entry point: stores the inputs, then writes the caption and data lines to
        /// csvDefine.fileName. The file is overwritten rather than appended to, and it is closed
        /// even when writing fails, keeping the lines already written.
        /// </summary>
        public void run(SweetMagicCSVDefine csvDefine,List<SweetMagicSearchResult> searchResultList)
        {
            StreamWriter writer = null;

            this.csvDefine = csvDefine;
            this.searchResultList = searchResultList;

            try
            {
                // The false append flag replaces any existing file, and the text is written as
                // UTF-8.
                writer = new StreamWriter(csvDefine.fileName, false, Encoding.UTF8);
                // With AutoFlush each WriteLine reaches the file at once, so lines written before
                // an exception remain in the file.
                writer.AutoFlush = true;
                //キャプション出力
                if (csvDefine.isShowCaption)
                {
                    // Captions are joined by commas, one per member in memberList order, which is
                    // the same column order writeCSVData uses for the values.
                    StringBuilder lineBuilder = new StringBuilder();
                    foreach (SweetMagicMemberInfo member in csvDefine.memberList)
                    {
                        if (lineBuilder.Length > 0)
                        {
                            lineBuilder.Append(",");
                        }
                        // Example: a caption such as Price, JPY contains a comma, so it is written
                        // as "Price, JPY" even when isDoubleQuot is off.
                        if (csvDefine.isDoubleQuot || isQuoteNeeded(member.caption))
                        {
                            lineBuilder.Append('"').Append(member.caption.Replace("\"", "\"\"")).Append('"');
                        }
                        else
                        {
                            lineBuilder.Append(member.caption);
                        }
                    }
                    // The caption goes through a synchronized wrapper of the same writer, while
                    // the data rows below are written to the writer directly.
                    TextWriter.Synchronized(writer).WriteLine(lineBuilder.ToString());
                }
                // Data lines follow the caption; when no combination matches, the file holds only
                // the caption line, or nothing when captions are off.
                createCSVData(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                {
                    // Close releases the file handle in both the normal and the failing case; an
                    // exception from the try block still propagates after it.
                    writer.Close();
                    writer = null;
                }
            }
        }
        /// <summary>
        /// Walks the cross product of the search results like an odometer of row indexes: the last
        /// result's index moves fastest and index 0 slowest. Each combination that passes the join
        /// conditions is collected, and all of them are written at the end.
        /// </summary>
        private void createCSVData(StreamWriter writer)
        {
            StringBuilder lineBuilder = new StringBuilder();
            List<List<object>> csvDataList = new List<List<object>>();
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            // indexList[i] is the current row of searchResultList[i]; every index starts at row 0.
            int[] indexList = new int[csvDefine.args.Count];
            int i;
            for (i = 0; i < csvDefine.args.Count; i++)
            {
                indexList[i] = 0;
            }
            // csvArgList gathers the distinct top-level argument of each member, in the order the
            // members first reach them.
            List<SweetMagicArgInfo> csvArgList = new List<SweetMagicArgInfo>();
            //最上位の引数を算出
            for (i = 0; i < csvDefine.memberList.Count; i++)
            {
                SweetMagicMemberInfo member = csvDefine.memberList[i];
                // getParentArgInfo maps a member to the argument it belongs to; the Contains check
                // keeps each argument once even when several members share it.
                SweetMagicArgInfo rootArg = logic.getParentArgInfo(csvDefine.args, member);
                if (!csvArgList.Contains(rootArg))
                {
                    csvArgList.Add(rootArg);
                }
            }

            // The loop stops when index 0, the only index stepped past its last row, runs past its
            // row count.
            SweetMagicSearchResult result = searchResultList[0];
            while (indexList[0] < getResultDataCount(result))
            {
                // One object per search result, in searchResultList order, so dataList[k] is the
                // current row of result k.
                List<object> dataList = new List<object>();
                for (i = 0; i < searchResultList.Count; i++)
                {
                    // Each query type keeps its rows in a different list of its result; a result
                    // whose queryType matches none of the three cases adds no element to dataList.
                    switch (searchResultList[i].queryType)
                    {
                        case SweetMagicQueryType.amazon:
                            {
                                AmazonItemInfo wkResult = searchResultList[i].amazonSearchResult.resultList[indexList[i]];
                                dataList.Add(wkResult);
                            }
                            break;
                        case SweetMagicQueryType.rakuten:
                            {
                                RakutenItemInfo wkResult = searchResultList[i].rakutenSearchResult.items[indexList[i]];
                                dataList.Add(wkResult);
                            }
                            break;
                        case SweetMagicQueryType.rakuten_books:
                            {
                                object wkResult = searchResultList[i].booksSearchResult.items[indexList[i]];
                                dataList.Add(wkResult);
                            }
                            break;
                    }
                }
                //結合条件に該当するかチェック
                if (isJoinData(csvArgList, dataList))
                {
                    csvDataList.Add(dataList);
                }
                // Advances the odometer from the last result backward. An index below its last row
                // is incremented and the walk stops; an index at its last row is reset to 0 and
                // the carry moves to the previous result. Example with 2 and 3 rows:
                // (0,0),(0,1),(0,2),(1,0),(1,1),(1,2), then index 0 becomes 2 and the while loop
                // ends after 6 combinations.
                bool isNextIndex = true;
                for (i = searchResultList.Count - 1; i >= 0; i--)
                {
                    if (isNextIndex)
                    {
                        if (indexList[i] >= (getResultDataCount(searchResultList[i]) - 1))
                        {
                            if (i == 0)
                            {
                                //最終検索結果はインクリメントしてループ脱出
                                indexList[i]++;
                                isNextIndex = false;
                            }
                            else
                            {
                                indexList[i] = 0;
                            }
                        }
                        else
                        {
                            indexList[i]++;
                            isNextIndex = false;
                        }
                    }
                    // Once one index has been incremented, every earlier index keeps its current
                    // row.
                    if (!isNextIndex)
                    {
                        break;
                    }
                }
            }
            // All matching combinations are held in memory and written in one pass after the
            // enumeration ends.
            writeCSVData(writer,csvArgList, csvDataList);
        }
        /// <summary>
        /// Applies the conditions in csvDefine.joinKeyList to one combination and returns false at
        /// the first one that fails; with an empty joinKeyList every combination passes.
        /// </summary>
        private bool isJoinData(List<SweetMagicArgInfo> csvArgList, List<object> targetDataList)
        {
            bool isJoin = true;
            //結合条件をすべてチェックして該当しなかった場合は以降のループを脱出する
            foreach (SweetMagicJoinKeyInfo joinInfo in csvDefine.joinKeyList)
            {
                isJoin = isJoinCheck(joinInfo, csvArgList, targetDataList);
                if (!isJoin)
                {
                    break;
                }
            }
            return isJoin;
        }
        /// <summary>
        /// データから結合キーの情報を抜き出し結合条件との一致を確かめる
        /// </summary>
        /// <param name="joinInfo">結合条件</param>
        /// <param name="csvArgList">CSV出力対象の引数</param>
        /// <param name="targetDataList">データ</param>
        /// <returns>結合条件に合致するかどうか</returns>
        private bool isJoinCheck(SweetMagicJoinKeyInfo joinInfo,List<SweetMagicArgInfo> csvArgList, List<object> targetDataList)
        {
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            // Each side of the condition names a member, and that member's top-level argument
            // decides which element of the combination holds the value.
            SweetMagicArgInfo leftArg = logic.getParentArgInfo(csvDefine.args, joinInfo.leftValue);
            SweetMagicArgInfo rightArg = logic.getParentArgInfo(csvDefine.args, joinInfo.rightValue);

            // The argument's position in csvDefine.args is used as the index into targetDataList,
            // which relies on the results being ordered like args.
            int leftIndex = csvDefine.args.IndexOf(leftArg);
            object leftData = targetDataList[leftIndex];
            int rightIndex = csvDefine.args.IndexOf(rightArg);
            object rightData = targetDataList[rightIndex];

            // getValue extracts the member's value from the row object. The values are then
            // wrapped in SWVariant with each side's declared data type, and SWVariant's operators
            // perform the comparison.
            leftData = getValue(joinInfo.leftValue, leftData);
            rightData = getValue(joinInfo.rightValue, rightData);

            SWVariant leftSWV = new SWVariant(leftData, joinInfo.leftValue.dataType);
            SWVariant rightSWV = new SWVariant(rightData, joinInfo.rightValue.dataType);


            // A join type not matched by the switch leaves isJoin false, so that combination is
            // dropped.
            bool isJoin = false;
            //結合条件によりチェックを分岐
            switch (joinInfo.joinType)
            {
                case SweetMagicJoinType.equal:
                    isJoin = (leftSWV == rightSWV);
                    break;
                case SweetMagicJoinType.greater:
                    isJoin = (leftSWV > rightSWV);
                    break;
                case SweetMagicJoinType.greaterequal:
                    isJoin = (leftSWV >= rightSWV);
                    break;
                case SweetMagicJoinType.less:
                    isJoin = (leftSWV < rightSWV);
                    break;
                case SweetMagicJoinType.lessequal:
                    isJoin = (leftSWV <= rightSWV);
                    break;
                case SweetMagicJoinType.notequal:
                    isJoin = (leftSWV != rightSWV);
                    break;
            }
            return isJoin;
        }
        /// <summary>
        /// Writes one line per kept combination, one field per member in memberList order, and
        /// writes nothing when csvDataList is empty.
        /// </summary>
        private void writeCSVData(StreamWriter writer,List<SweetMagicArgInfo> csvArgList,List<List<object>> csvDataList)
        {
            StringBuilder lineBuilder = new StringBuilder();
            if(csvDataList.Count == 0)
            {
                return;
            }
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            foreach (List<object> dataList in csvDataList)
            {
                lineBuilder.Clear();
                for (int i = 0; i < csvDefine.memberList.Count; i++)
                {
                    if (lineBuilder.Length > 0)
                    {
                        lineBuilder.Append(",");
                    }
                    SweetMagicArgInfo rootArg = logic.getParentArgInfo(csvDefine.args, csvDefine.memberList[i]);
                    // The row holds one value per argument, in args order.
                    int dataIndex = csvDefine.args.IndexOf(rootArg);
                    // getValue reads the member's value from the row object that belongs to its
                    // argument.
                    object val = getValue(csvDefine.memberList[i], dataList[dataIndex]);
                    // A null value becomes an empty field, or a pair of quotes when isDoubleQuot
                    // is on, so the column count stays the same.
                    if (val == null)
                    {
                        if (csvDefine.isDoubleQuot)
                        {
                            lineBuilder.Append('"').Append('"');
                        }
                    }
                    else
                    {
                        // Example: the value 5" box contains a double quote, so it is written as
                        // "5"" box" with the inner quote doubled.
                        string text = val.ToString();
                        if (csvDefine.isDoubleQuot || isQuoteNeeded(text))
                        {
                            lineBuilder.Append('"').Append(text.Replace("\"", "\"\"")).Append('"');
                        }
                        else
                        {
                            lineBuilder.Append(text);
                        }
                    }
                }
                writer.WriteLine(lineBuilder.ToString());
            }
        }
        /// <summary>
        /// A caption or value holding a comma, a double quote or a line break is quoted, with its
        /// double quotes doubled, even when isDoubleQuot is off, so the columns stay in place.
        /// </summary>
        private static bool isQuoteNeeded(string value)
        {
            return value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0;
        }
    }
}
