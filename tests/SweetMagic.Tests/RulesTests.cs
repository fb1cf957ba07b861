/*
 * Pins down the small rules the engines and loaders rely on. It covers SWVariant arithmetic,
 * comparison and parsing, expression precedence and property errors in rendered templates, Rakuten
 * search type names, numbered template file names, copies of CSV definitions, Books query classes,
 * and how a ranking reply becomes RankingItemInfo. Rendering goes through SweetMagicContentEngine
 * with no arguments and no results, so each output holds only the template's own expressions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.rakuten.utils;
using EvroLin.SweetMagic.utils;
using Xunit;

namespace SweetMagic.Tests
{
    /// <summary>
    /// The rules the jobs rest on: script values and expressions, names, copies and converters.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Wraps a value together with its runtime type; null gets a null type.
        /// </summary>
        private static SWVariant V(object value)
        {
            return new SWVariant(value, value == null ? null : value.GetType());
        }

        [Fact]
        public void VariantArithmeticAndComparisonWorkOnValues()
        {
            // Adding int and long gives long 5. int.MaxValue + 1 widens to 2147483648L instead of
            // wrapping around. A decimal operand gives the decimal 2.5.
            Assert.Equal(5L, (V(2) + V(3L)).value);
            Assert.Equal(2147483648L, (V(int.MaxValue) + V(1)).value);
            Assert.Equal(2.5m, (V(1.5m) + V(1)).value);
            // 7/2 between ints truncates to 3. A string on the left concatenates, but subtracting
            // a string throws.
            Assert.Equal(3, (V(7) / V(2)).value);
            Assert.Equal(1, (V(7) % V(3)).value);
            Assert.Equal("a1", (V("a") + V(1)).value);
            Assert.Throws<SweetMagicException>(() => V(1) - V("a"));

            // Equality compares values across types, so int 1 equals long 1 and int 2 is above
            // decimal 1.5. "abc" < "abd" shows that strings are compared by their characters.
            Assert.True(V(1) == V(1L));
            Assert.True(V("x") != V("y"));
            Assert.True(V(2) > V(1.5m));
            Assert.True(V("abc") < V("abd"));
            // Two variants that hold null are equal, yet a variant holding null is not a null
            // reference. Comparing null with a number by > gives false.
            Assert.True(V(null) == V(null));
            Assert.False(V(null) == null);
            Assert.True((SWVariant)null == null);
            Assert.False(V(null) > V(1));

            // These words give an int, a decimal, a bool and null; any other text stays a string.
            Assert.Equal(12, SWVariant.parseValue("12").value);
            Assert.Equal(1.5m, SWVariant.parseValue("1.5").value);
            Assert.Equal(true, SWVariant.parseValue("true").value);
            Assert.Null(SWVariant.parseValue("null").value);
            Assert.Equal("abc", SWVariant.parseValue("abc").value);
            // and/or go by truth value: 1 counts as true and null as false.
            Assert.True(SWVariant.and(V(true), V(1)));
            Assert.False(SWVariant.or(V(false), V(null)));
        }

        /// <summary>
        /// Renders a template with no arguments, an empty project and no results, and returns the
        /// written file read as UTF-8.
        /// </summary>
        private static string Render(string template)
        {
            SweetMagicContentInfo content = new SweetMagicContentInfo();
            content.fileName = Path.Combine(TestEnv.TempDir(), "out.txt");
            content.args = new List<SweetMagicArgInfo>();
            content.contents = template;
            new SweetMagicContentEngine(content, new SweetMagicProjectInfo(), new List<SweetMagicSearchResult>()).run();
            return TestEnv.ReadUtf8(content.fileName);
        }

        /// <summary>
        /// 1+2*3 gives 7, so * binds tighter than +. 10-2-3 gives 5, so - groups left to right. A
        /// bool result prints as True.
        /// </summary>
        [Theory]
        [InlineData("1 + 2 * 3", "7")]
        [InlineData("10 - 2 - 3", "5")]
        [InlineData("3 * (1 + 2)", "9")]
        [InlineData("(1 + 2) * 3", "9")]
        [InlineData("1 == 2 || 1 < 2 && 2 < 3", "True")]
        public void ScriptExpressionsFollowPrecedenceAndBrackets(string expression, string expected)
        {
            Assert.Equal(expected, Render("{{" + expression + "}}"));
        }

        [Fact]
        public void PropertyOfAVariableWithoutMembersIsRefused()
        {
            // s holds the plain string "a", which has no properties to read.
            SweetMagicException ex = Assert.Throws<SweetMagicException>(() => Render("<swt:set var=\"s\" value=\"a\"/>{{s.x}}"));
            Assert.Contains("この変数のプロパティは参照できません", ex.Message);
        }

        [Fact]
        public void SearchTypeNamesRoundTripAndUnknownNamesAreRefused()
        {
            // Every BooksItemType converts to its name and back to the same value.
            foreach (BooksItemType type in Enum.GetValues(typeof(BooksItemType)))
            {
                Assert.Equal(type, RakutenUtils.getRakutenBooksItemType(RakutenUtils.getRakutenBooksSearchTypeString(type)));
            }
            // Rakuten Ichiba type names are lower case. An unknown name, or null, throws.
            Assert.Equal("rankingsearch", RakutenUtils.getRakutenShopSearchTypeString(RakutenSearchType.rankingSearch));
            Assert.Equal(RakutenSearchType.itemSearch, RakutenUtils.getRakutenShopSearchType("itemsearch"));
            Assert.Throws<SweetMagicException>(() => RakutenUtils.getRakutenBooksItemType("comic"));
            Assert.Throws<SweetMagicException>(() => RakutenUtils.getRakutenShopSearchType(null));
        }

        [Fact]
        public void TemplateFileNameNumbersBeforeTheLastExtension()
        {
            // The number goes before the final extension only, so the earlier ".txt" and ".bak"
            // stay as they are.
            string name = SaveFileUtils.getTemplateFileName(Path.Combine(TestEnv.TempDir(), "x.txt.bak.txt"));
            Assert.EndsWith("x.txt.bak1.txt", name);
        }

        [Fact]
        public void CsvDefinitionCopyKeepsCaptionsAndJoins()
        {
            List<SweetMagicQuery> queries = new List<SweetMagicQuery> {
                TestEnv.AmazonQuery("a", "tea"), TestEnv.RakutenQuery("r", RakutenSearchType.itemSearch) };
            SweetMagicCSVDefine csv = new SweetMagicCSVDefine();
            csv.args = new SweetMagicTemplateLogic().createArgList(queries, SweetMagicActionType.csv);
            csv.memberList = new List<EvroLin.SweetMagic.template.SweetMagicMemberInfo> { TestEnv.Member(csv.args[0], "asin") };
            csv.memberList[0].caption = "ASIN code";
            SweetMagicJoinKeyInfo join = new SweetMagicJoinKeyInfo();
            join.leftValue = csv.memberList[0];
            join.rightValue = TestEnv.Member(csv.args[1], "itemCode");
            csv.joinKeyList = new List<SweetMagicJoinKeyInfo> { join };

            // The original's join left value is the same object as its first column.
            SweetMagicCSVDefine copy = csv.clone();

            Assert.Equal("ASIN code", copy.memberList[0].caption);
            // referenceName joins the argument name and the caption, so "a" and "ASIN code" give
            // "a.ASIN code".
            Assert.Equal("a.ASIN code", copy.memberList[0].referenceName);
            // The copy gets new member objects, and its join keys point into the copy's own
            // argument tree rather than the original's.
            Assert.NotSame(csv.memberList[0], copy.memberList[0]);
            Assert.Same(copy.args[1].memberInfo, copy.joinKeyList[0].rightValue.parentInfo);
        }

        [Fact]
        public void BooksMagazineSearchUsesItsOwnApiAndBookQueriesKeepSharedFields()
        {
            // The magazine kind gets its own API class.
            Assert.IsType<EvroLin.SweetMagic.rakuten.books.RakutenBooksMagazineApi>(RakutenBooksApi.getApi(BooksItemType.magazine, new RakutenApiAuthInfo()));

            TestEnv.InitializeControl();
            SweetMagicProjectInfo project = new SweetMagicProjectInfo();
            project.projectName = "P";
            project.fileName = Path.Combine(TestEnv.TempDir(), "p.swmp");
            SweetMagicQuery query = new SweetMagicQuery();
            query.queryId = "b1";
            query.queryName = "books";
            query.queryType = SweetMagicQueryType.rakuten_books;
            // createQuery returns the query class for the book kind; the page and count fields set
            // below are declared on BooksSearchQueryBase.
            query.booksCondition = RakutenBooksApi.createQuery(BooksItemType.book);
            query.booksCondition.title = "tea";
            query.booksCondition.minPage = 2;
            query.booksCondition.maxPage = 3;
            query.booksCondition.count = 20;
            project.queryList.Add(query);
            project.saveToFile();

            SweetMagicProjectInfo loaded = new SweetMagicProjectInfo();
            loaded.loadFromFile(project.fileName);
            BooksSearchQueryBase read = loaded.queryList[0].booksCondition;
            // The file keeps the concrete query class, and minPage, maxPage and count survive the
            // round trip.
            Assert.IsType<BooksBookSearchQuery>(read);
            Assert.Equal(new[] { 2, 3, 20 }, new[] { read.minPage, read.maxPage, read.count });
        }

        [Fact]
        public void RankingItemsCarryTheirRank()
        {
            // One ranking item in JSON form; it is wrapped below as Items[0].Item.
            string item = "{\"rank\":1,\"carrier\":0,\"itemName\":\"Tea\",\"catchcopy\":\"\",\"itemCode\":\"s:1\",\"itemPrice\":500,"
                + "\"itemCaption\":\"\",\"itemUrl\":\"u\",\"affiliateUrl\":\"\",\"imageFlag\":0,\"availability\":1,\"taxFlag\":0,"
                + "\"postageFlag\":0,\"creditCardFlag\":1,\"shopOfTheYearFlag\":0,\"shipOverseasFlag\":0,\"shipOverseasArea\":\"\","
                + "\"asurakuFlag\":0,\"asurakuClosingTime\":\"\",\"asurakuArea\":\"\",\"affiliateRate\":1.5,\"startTime\":\"\","
                + "\"endTime\":\"\",\"reviewCount\":3,\"reviewAverage\":4,\"pointRate\":1,\"pointRateStartTime\":\"\","
                + "\"pointRateEndTime\":\"\",\"giftFlag\":0,\"shopName\":\"s\",\"shopCode\":\"s\",\"shopUrl\":\"\","
                + "\"shopAffiliateUrl\":\"\",\"genreId\":\"100\"}";
            Dictionary<string, object> json = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(
                "{\"title\":\"t\",\"lastBuildDate\":\"d\",\"Items\":[{\"Item\":" + item + "}]}");

            // JavaScriptSerializer reads whole numbers as int, so reviewAverage arrives as 4 and
            // the converter turns it into the double 4.0.
            RakutenRankingResult result = new ConvertService().convertRankingResult(json);

            RankingItemInfo ranked = Assert.IsType<RankingItemInfo>(result.items[0]);
            Assert.Equal(1, ranked.rank);
            Assert.Equal(4.0, ranked.reviewAverage);
            // The CSV member list for a ranking query offers a rank column.
            SweetMagicArgInfo arg = new SweetMagicTemplateLogic().createArgList(
                new List<SweetMagicQuery> { TestEnv.RakutenQuery("r", RakutenSearchType.rankingSearch) }, SweetMagicActionType.csv)[0];
            Assert.NotNull(TestEnv.Member(arg, "rank"));
        }
    }
}
