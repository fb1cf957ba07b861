/*
 * Runs the program's own Amazon and Rakuten web clients against the web service the tests use. It
 * checks paging, sorting, lookups, error replies, genre and browse-node trees, and the item class
 * each Books kind returns. The last tests work one level up: SweetMagicLogic picks a client from
 * the query type and the options, and SweetMagicProjectEngine runs a project loaded from disk
 * through its searches into a page and a CSV file. Each test gets its own option object from
 * InitializeControl, which supplies the keys and auth info the clients are built from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvroLin.SweetMagic.amazon;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using Xunit;

namespace SweetMagic.Tests
{
    /// <summary>
    /// Searches through the program's web clients against the stand-in in stubs/webservice.
    /// </summary>
    public class WebServiceTests
    {
        /// <summary>
        /// xUnit creates this class once per test, so this initializer runs for every test.
        /// </summary>
        private readonly OptionInfo option = TestEnv.InitializeControl();

        private AmazonLib Amazon()
        {
            // A new client on each call, built with the Amazon keys and tag from the options.
            return new AmazonLib(option.amazon.accessKeyId, option.amazon.secretKey, option.amazon.associateTag);
        }

        private static RakutenSearchQuery Ichiba(RakutenSearchType type, string genreId)
        {
            // Starts from a TestEnv Rakuten query, drops its keyword and narrows the search by
            // genre id alone.
            RakutenSearchQuery query = TestEnv.RakutenQuery("shop", type).rakutenCondition;
            query.keyword = null;
            query.genreInfo = new RakutenGenreInfo();
            query.genreInfo.genreId = genreId;
            return query;
        }

        [Fact]
        public void AmazonKeywordSearchGathersSeveralPagesInSortOrder()
        {
            AmazonSearchQuery query = TestEnv.AmazonQuery("a", "Magic").amazonCondition;
            // Up to four pages sorted by price; the assertions show all 25 matches are gathered.
            query.maxPage = 4;
            query.sortType = AmazonSearchSortType.price;

            AmazonSearchResult result = Amazon().itemSearch(query);

            Assert.False(result.isError);
            Assert.Equal(25, result.totalResultCount);
            Assert.Equal(25, result.resultList.Count);
            List<int> prices = new List<int>();
            // Items without a lowest new price are skipped, so only the priced items need to be in
            // ascending order.
            foreach (AmazonItemInfo item in result.resultList)
            {
                if (item.offerSummary != null && item.offerSummary.lowestNewPrice != null)
                {
                    prices.Add(item.offerSummary.lowestNewPrice.amount);
                }
            }
            List<int> sorted = new List<int>(prices);
            sorted.Sort();
            Assert.Equal(sorted, prices);
            // The simpler search call also returns 25 items.
            Assert.Equal(25, Amazon().search("Magic", "Books", null, 3).Count);
        }

        [Fact]
        public void AmazonLookupAndBrowseNodeChildren()
        {
            AmazonSearchQuery query = TestEnv.AmazonQuery("a", null).amazonCondition;
            // A lookup by ASIN instead of a keyword.
            query.itemId = "4900001005";
            query.idType = AmazonItemIdType.asin;
            AmazonSearchResult found = Amazon().itemLookup(query);
            Assert.Equal("4900001005", found.resultList[0].asin);
            // The &, < and > in the title come through as plain characters.
            Assert.Equal("Macaron Magic & Tips <Pro Edition>", found.resultList[0].attributes.title);

            BrowserNodeInfo node = Amazon().browserNodeLookup("465610");
            // The looked-up node is marked as browsing, and its children are listed in this order.
            Assert.True(node.isBrowsing);
            Assert.Equal(new[] { "466280", "466298" }, node.childList.ConvertAll(n => n.browserNodeId));
        }

        [Fact]
        public void AmazonNoMatchIsAnErrorReply()
        {
            // A search with no match is reported through isError with an empty list, not through
            // an exception.
            AmazonSearchResult result = Amazon().itemSearch(TestEnv.AmazonQuery("a", "nomatchword").amazonCondition);
            Assert.True(result.isError);
            Assert.Empty(result.resultList);
        }

        [Fact]
        public void IchibaSearchWithGenreAndPriceRangeRankingAndGenres()
        {
            RakutenSearchQuery query = Ichiba(RakutenSearchType.itemSearch, "110000");
            // All 8 items returned lie within 1000 to 3000, ends included.
            query.minPrice = 1000;
            query.maxPrice = 3000;
            RakutenShopApi api = new RakutenShopApi(option.rakuten.createAuthInfo());
            RakutenSearchResult items = api.itemSearch(query);
            Assert.Equal(8, items.items.Count);
            Assert.All(items.items, it => Assert.InRange(it.itemPrice, 1000, 3000));

            // A ranking for the same genre returns ten items; the first is ranked 1 and the tenth
            // is ranked 10.
            RakutenRankingResult ranking = api.rankSearch(Ichiba(RakutenSearchType.rankingSearch, "110000"));
            Assert.Equal(10, ranking.items.Count);
            Assert.Equal(1, ((RankingItemInfo)ranking.items[0]).rank);
            Assert.Equal(10, ((RankingItemInfo)ranking.items[9]).rank);

            RakutenGenreInfo root = new RakutenGenreInfo();
            // Genre id "0" asks for the top level, which holds three genres.
            root.genreId = "0";
            Assert.Equal(new[] { "110000", "120000", "130000" }, api.genreSearch(root).children.ConvertAll(g => g.genreId));
        }

        [Fact]
        public void IchibaErrorReplyAndPagePastTheEnd()
        {
            RakutenShopApi api = new RakutenShopApi(option.rakuten.createAuthInfo());
            RakutenSearchQuery query = Ichiba(RakutenSearchType.itemSearch, "999999");
            // An error reply throws a SweetMagicException whose message is the error code.
            Assert.Equal("wrong_parameter", Assert.Throws<SweetMagicException>(() => api.itemSearch(query)).Message);

            query = Ichiba(RakutenSearchType.itemSearch, "110000");
            // Four items per page over five pages could give 20, but this genre yields 10; pages
            // past the end add nothing and raise no error.
            query.count = 4;
            query.maxPage = 5;
            Assert.Equal(10, api.itemSearch(query).items.Count);
        }

        [Fact]
        public void BooksSearchForEachKindAndGenreChildren()
        {
            // One genre id for each Books kind; total uses "000".
            Dictionary<BooksItemType, string> genres = new Dictionary<BooksItemType, string> {
                { BooksItemType.book, "001" }, { BooksItemType.cd, "002" }, { BooksItemType.dvd, "003" },
                { BooksItemType.software, "004" }, { BooksItemType.foreign, "005" }, { BooksItemType.game, "006" },
                { BooksItemType.magazine, "007" }, { BooksItemType.total, "000" } };
            RakutenApiAuthInfo auth = option.rakuten.createAuthInfo();
            foreach (KeyValuePair<BooksItemType, string> kind in genres)
            {
                // createQuery gives each kind its own query class; only fields of the base class
                // are set here.
                BooksSearchQueryBase query = RakutenBooksApi.createQuery(kind.Key);
                query.genreInfo = new RakutenGenreInfo();
                query.genreInfo.genreId = kind.Value;
                query.minPage = 1;
                query.maxPage = 1;
                query.count = 30;

                // getApi picks the client for this kind.
                BooksSearchResult result = RakutenBooksApi.getApi(kind.Key, auth).itemSearch(query);

                Assert.NotEmpty(result.items);
                // getCSVMemberInfo gives the row type the CSV code uses for this kind.
                // Assert.IsType requires each returned item to be exactly that type, so the CSV
                // columns match what the API returns.
                Type itemType = new SweetMagicTemplateLogic().getCSVMemberInfo(new SweetMagicArgInfo { name = "b", dataType = SweetMagicQueryType.rakuten_books, booksItemType = kind.Key }).dataType;
                Assert.All(result.items, it => Assert.IsType(itemType, it));
            }

            // A genre search under "000" lists "001" among its children.
            RakutenGenreInfo books = RakutenBooksApi.getApi(BooksItemType.book, auth).genreSearch("000");
            Assert.Contains("001", books.children.ConvertAll(g => g.genreId));
        }

        [Fact]
        public void LogicSearchesEachQueryTypeWithTheStoredOptions()
        {
            SQLiteLogic sqlite = TestEnv.NewDatabaseHome();
            sqlite.createDatabase();
            // The options are saved with a trial code, and SweetMagicLogic is then built from what
            // load returns.
            option.trialCode = "t";
            sqlite.saveOptionInfo(option);
            // Amazon is switched off only on this object and only after the save; the Amazon
            // search below still returns its ten items.
            option.amazon.isUsed = false;
            SweetMagicLogic logic = new SweetMagicLogic(sqlite.load());

            Assert.Equal(10, logic.search(TestEnv.AmazonQuery("a", "Magic")).amazonSearchResult.resultList.Count);
            SweetMagicQuery shop = TestEnv.RakutenQuery("r", RakutenSearchType.rankingSearch);
            // The ranking query comes back as RakutenRankingResult in rakutenSearchResult.
            shop.rakutenCondition = Ichiba(RakutenSearchType.rankingSearch, "110000");
            Assert.IsType<RakutenRankingResult>(logic.search(shop).rakutenSearchResult);
            SweetMagicQuery books = new SweetMagicQuery();
            books.queryType = SweetMagicQueryType.rakuten_books;
            // The query class for the total kind is the one that has keyword, hence the cast.
            books.booksCondition = RakutenBooksApi.createQuery(BooksItemType.total);
            ((BooksSearchQuery)books.booksCondition).keyword = "スイート";
            books.booksCondition.minPage = 1;
            books.booksCondition.maxPage = 1;
            books.booksCondition.count = 30;
            Assert.Equal(5, logic.search(books).booksSearchResult.items.Count);

            // With Rakuten switched off on the option object, the next Books search throws.
            option.rakuten.isUsed = false;
            Assert.Throws<SweetMagicException>(() => logic.search(books));
        }

        [Fact]
        public void ProjectFromAFileRunsItsSearchesAndWritesBothOutputs()
        {
            string dir = TestEnv.TempDir();
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            SweetMagicProjectInfo project = new SweetMagicProjectInfo();
            project.projectName = "run";
            project.fileName = Path.Combine(dir, "run.swmp");
            SweetMagicQuery amazon = TestEnv.AmazonQuery("books", "Magic");
            // With itemId cleared, the keyword is left as the only search input.
            amazon.amazonCondition.itemId = null;
            SweetMagicQuery shop = TestEnv.RakutenQuery("shop", RakutenSearchType.itemSearch);
            shop.rakutenCondition = Ichiba(RakutenSearchType.itemSearch, "110101");
            project.queryList.Add(amazon);
            project.queryList.Add(shop);

            SweetMagicContentInfo content = new SweetMagicContentInfo();
            content.contentName = "page";
            content.fileName = Path.Combine(dir, "page.html");
            content.args = logic.createArgList(project.queryList, SweetMagicActionType.content);
            // One item code per line, then the Amazon total count on the last line.
            content.contents = "<swt:for var=\"it\" items=\"shop.items\">\n{{it.itemCode}}\n</swt:for>\n{{books.totalResultCount}}";
            project.actionList.Add(new SweetMagicAction(content));
            SweetMagicCSVDefine csv = new SweetMagicCSVDefine();
            csv.csvName = "list";
            csv.fileName = Path.Combine(dir, "list.csv");
            // The CSV uses only the Amazon argument, with one asin column, no caption and no
            // joins.
            csv.args = logic.createArgList(new List<SweetMagicQuery> { amazon }, SweetMagicActionType.csv);
            csv.memberList = new List<EvroLin.SweetMagic.template.SweetMagicMemberInfo> { TestEnv.Member(csv.args[0], "asin") };
            csv.joinKeyList = new List<SweetMagicJoinKeyInfo>();
            project.actionList.Add(new SweetMagicAction(csv));
            project.saveToFile();

            SweetMagicProjectInfo loaded = new SweetMagicProjectInfo();
            loaded.loadFromFile(project.fileName);
            // The engine runs the project that was loaded, so the searches use what the file kept.
            new SweetMagicProjectEngine(loaded).run();

            string[] page = File.ReadAllLines(content.fileName);
            // The expected line count is one line for each Rakuten item, counted with a direct API
            // call, plus the total line.
            Assert.Equal(new RakutenShopApi(option.rakuten.createAuthInfo()).itemSearch(shop.rakutenCondition).items.Count + 1, page.Length);
            Assert.StartsWith("patisserie-magic:", page[0]);
            // 25 is the total from the Amazon keyword search.
            Assert.Equal("25", page[page.Length - 1]);
            string[] rows = File.ReadAllLines(csv.fileName);
            // Ten rows and no caption line; the first row is the first ASIN a direct search
            // returns.
            Assert.Equal(10, rows.Length);
            Assert.Equal(Amazon().itemSearch(amazon.amazonCondition).resultList[0].asin, rows[0]);
        }
    }
}
