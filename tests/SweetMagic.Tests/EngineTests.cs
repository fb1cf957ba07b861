/*
 * Checks the two output engines against search results built in memory, with no web access. The
 * first test renders an SWT template through SweetMagicContentEngine and follows a loop counter,
 * an indexed list member, a condition and bracketed arithmetic into an exact output file. The
 * second runs SweetMagicCSVEngine over an Amazon result and a Rakuten result joined on a key, then
 * checks the caption, the row order, which rows are dropped and the CSV quoting.
 */
using System.Collections.Generic;
using System.IO;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using Xunit;

namespace SweetMagic.Tests
{
    /// <summary>
    /// The content (SWT) and CSV engines, as SweetMagicProjectEngine hands them a search result.
    /// </summary>
    public class EngineTests
    {
        [Fact]
        public void ContentTemplateRendersLoopConditionAndExpression()
        {
            SweetMagicProjectInfo project = new SweetMagicProjectInfo();
            SweetMagicQuery query = TestEnv.AmazonQuery("items", "tea");
            project.queryList.Add(query);
            // The template below reaches this argument as "items", the name the query was given.
            SweetMagicArgInfo arg = new SweetMagicTemplateLogic().createArgList(project.queryList, SweetMagicActionType.content)[0];

            SweetMagicContentInfo content = new SweetMagicContentInfo();
            content.fileName = Path.Combine(TestEnv.TempDir(), "out.html");
            content.args = new List<SweetMagicArgInfo> { arg };
            // Trace: n starts at 0 and each pass adds 1. The first item prints index 0, its actor
            // Bob and 0*10+1=1. The second prints index 1, Dee and 1*10+2=12. After the loop n is
            // 2, so the if prints "two" and the last expression gives (2+1)*2=6. The expected text
            // also shows that lines holding only set, for or if tags leave no line break behind.
            content.contents =
                "<swt:set var=\"n\" value=\"0\"/>\n" +
                "<swt:for var=\"it\" items=\"items.resultList\" index=\"i\">\n" +
                "<swt:set var=\"n\" value=\"{{n + 1}}\"/>\n" +
                "<a href=\"{{it.asin}}\">{{i}}</a>\n" +
                "{{it.actors[1]}}\n" +
                "={{i * 10 + n}}\n" +
                "</swt:for>\n" +
                "<swt:if test=\"n == 2\">two</swt:if>\n" +
                "{{(n + 1) * 2}}";

            SweetMagicSearchResult found = TestEnv.AmazonResult("A1", "B2");
            // actors[1] in the template is zero-based, so Bob and Dee are the names that get
            // printed.
            found.amazonSearchResult.resultList[0].actors.AddRange(new[] { "Ann", "Bob" });
            found.amazonSearchResult.resultList[1].actors.AddRange(new[] { "Cy", "Dee" });
            new SweetMagicContentEngine(content, project, new List<SweetMagicSearchResult> { found }).run();

            Assert.Equal("<a href=\"A1\">0</a>\nBob\n=1\n<a href=\"B2\">1</a>\nDee\n=12\ntwo6", TestEnv.ReadUtf8(content.fileName));
        }

        [Fact]
        public void CsvJoinsTwoArgumentsOnAKeyWithColumnsOutOfArgumentOrder()
        {
            List<SweetMagicQuery> queries = new List<SweetMagicQuery> {
                TestEnv.AmazonQuery("amazon", "tea"), TestEnv.RakutenQuery("shop", EvroLin.SweetMagic.rakuten.data.RakutenSearchType.itemSearch) };
            SweetMagicCSVDefine csv = new SweetMagicCSVDefine();
            csv.fileName = Path.Combine(TestEnv.TempDir(), "out.csv");
            csv.args = new SweetMagicTemplateLogic().createArgList(queries, SweetMagicActionType.csv);
            csv.isShowCaption = true;
            csv.memberList = new List<EvroLin.SweetMagic.template.SweetMagicMemberInfo>();
            csv.joinKeyList = new List<SweetMagicJoinKeyInfo>();
            // The first column belongs to the second argument.
            csv.memberList.Add(TestEnv.Member(csv.args[1], "itemName"));
            csv.memberList.Add(TestEnv.Member(csv.args[0], "asin"));
            csv.memberList.Add(TestEnv.Member(csv.args[1], "itemPrice"));
            // Pairs an Amazon asin with a Rakuten itemCode and keeps only equal ones.
            SweetMagicJoinKeyInfo join = new SweetMagicJoinKeyInfo();
            join.leftValue = TestEnv.Member(csv.args[0], "asin");
            join.rightValue = TestEnv.Member(csv.args[1], "itemCode");
            join.joinType = SweetMagicJoinType.equal;
            csv.joinKeyList.Add(join);

            // A1 and C3 find partners, while B2 and X9 do not. Rows follow the Amazon order, so A1
            // (Tea, 100) comes before C3.
            new SweetMagicCSVEngine().run(csv, new List<SweetMagicSearchResult> {
                TestEnv.AmazonResult("A1", "B2", "C3"),
                TestEnv.RakutenResult("C3", "Cup, \"big\"", 300, "X9", "Pot", 900, "A1", "Tea", 100) });

            string[] lines = File.ReadAllLines(csv.fileName);
            // The caption line lists member names in column order. The name that holds a comma and
            // quotes is wrapped in quotes, and each inner quote is doubled, as RFC 4180 CSV does.
            Assert.Equal(new[] { "itemName,asin,itemPrice", "Tea,A1,100", "\"Cup, \"\"big\"\"\",C3,300" }, lines);
        }
    }
}
