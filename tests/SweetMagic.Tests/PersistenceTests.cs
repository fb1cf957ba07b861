/*
 * Tests the settings database. They cover the first run, where a trial code is issued and stored,
 * and later starts, where the trial is read back and judged. They also cover a licence code that
 * is stored but refused. Each test starts from a fresh database home from TestEnv. The last test
 * saves categories and templates and reads them back through SweetMagicLogic, including a category
 * that is moved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;
using evrolin.shareware;
using Xunit;

namespace SweetMagic.Tests
{
    /// <summary>
    /// The settings database: first run and trial, categories and templates.
    /// </summary>
    public class PersistenceTests
    {
        /// <summary>
        /// The first-run steps of Program.Main, then the load of a later start.
        /// </summary>
        private static OptionInfo FirstRunThenLoad(SQLiteLogic sqlite, DateTime trialDate)
        {
            // The first run is only recognised while the new home has no database; createDatabase
            // must flip isDatabaseUsed.
            Assert.False(sqlite.isDatabaseUsed());
            sqlite.createDatabase();
            Assert.True(sqlite.isDatabaseUsed());
            OptionInfo option = OptionInfo.getInstance();
            option.shareCode = null;
            option.shareCodeAnalyze = null;
            CodeLogic codeLogic = new CodeLogic();
            option.trialDate = trialDate;
            option.trialParam = codeLogic.createTrialParam();
            option.trialCode = codeLogic.trialCodePublish(option.trialDate, option.trialParam);
            sqlite.saveOptionInfo(option);
            // Clearing the in-memory date makes the later asserts see the date that load read
            // back, not the one set here.
            option.trialDate = DateTime.MinValue;
            return sqlite.load();
        }

        [Fact]
        public void FirstRunStartsATrialThatTheNextStartLoads()
        {
            // A date 14 days ahead means the trial is still running now.
            DateTime trialDate = DateTime.Now.AddDays(14);
            OptionInfo loaded = FirstRunThenLoad(TestEnv.NewDatabaseHome(), trialDate);

            // The trial code carries the date only to the second, so both dates are compared in
            // the sortable "s" format, which has no fractions.
            Assert.Equal(trialDate.ToString("s"), loaded.trialDate.ToString("s"));
            // createTrialParam gives values from 10001 up to 65535.
            Assert.True(loaded.trialParam >= 10001 && loaded.trialParam <= 65535);
            Assert.True(ShareCodeUtils.isShareLevel1(loaded.shareCodeAnalyze, loaded.trialDate, DateTime.Now));
        }

        [Fact]
        public void TrialEndsAtItsDateAndAStoredShareCodeIsRefused()
        {
            SQLiteLogic sqlite = TestEnv.NewDatabaseHome();
            // A date one day back gives a trial that has already ended.
            OptionInfo loaded = FirstRunThenLoad(sqlite, DateTime.Now.AddDays(-1));
            Assert.False(ShareCodeUtils.isShareLevel1(loaded.shareCodeAnalyze, loaded.trialDate, DateTime.Now));

            loaded.shareCode = "0123-4567-89AB-CDEF";
            sqlite.saveOptionInfo(loaded);
            loaded = sqlite.load();
            // A share code that does not verify is expected to be gone after the save and load,
            // along with its analysis.
            Assert.Null(loaded.shareCode);
            Assert.Null(loaded.shareCodeAnalyze);
            // The analysis is expected to throw InvalidOperationException, as
            // CodeLogic.codeAnalyze does for every code.
            Assert.Throws<InvalidOperationException>(() => ShareCodeUtils.shareCodeAnalyze("0123-4567-89AB-CDEF"));
        }

        [Fact]
        public void TrialCodeOfAnotherParameterGivesAnEndedTrial()
        {
            SQLiteLogic sqlite = TestEnv.NewDatabaseHome();
            OptionInfo loaded = FirstRunThenLoad(sqlite, DateTime.Now.AddDays(14));
            // The new parameter always differs from the old one: 10002 if the old one was 10001,
            // otherwise 10001. The stored trial code is then checked against a parameter it was
            // not issued for.
            loaded.trialParam = loaded.trialParam == 10001 ? 10002 : 10001;
            sqlite.saveOptionInfo(loaded);

            loaded = sqlite.load();
            // When the code fails to verify, load is expected to give a date in the past, so the
            // trial counts as ended.
            Assert.True(loaded.trialDate < DateTime.Now);
            Assert.False(ShareCodeUtils.isShareLevel1(loaded.shareCodeAnalyze, loaded.trialDate, DateTime.Now));
        }

        [Fact]
        public void CategoriesAndTemplatesAreStoredAndReadBack()
        {
            TestEnv.NewDatabaseHome().createDatabase();
            OptionInfo option = TestEnv.InitializeControl();
            string dir = TestEnv.TempDir();

            SweetMagicQueryCategory books = new SweetMagicQueryCategory();
            books.categoryName = "Books";
            books.parentCategory = SweetMagicQueryCategory.getRootCategory();
            new SQLiteQueryCategoryLogic().insert(books);
            SweetMagicQueryCategory novels = new SweetMagicQueryCategory();
            novels.categoryName = "Novels";
            novels.parentCategory = books;
            new SQLiteQueryCategoryLogic().insert(novels);

            SweetMagicQueryTemplate queryTemplate = new SweetMagicQueryTemplate();
            queryTemplate.templateName = "tea books";
            queryTemplate.fileName = Path.Combine(dir, "q.swmt");
            queryTemplate.query = TestEnv.AmazonQuery("tea books", "tea");
            queryTemplate.category = novels;
            queryTemplate.save();

            SweetMagicContentTemplate contentTemplate = new SweetMagicContentTemplate();
            contentTemplate.templateName = "page";
            contentTemplate.contentFileName = Path.Combine(dir, "c.swmt");
            contentTemplate.contentsInfo = new SweetMagicContentInfo();
            contentTemplate.contentsInfo.contentName = "page";
            contentTemplate.contentsInfo.fileName = "page.html";
            contentTemplate.contentsInfo.contents = "{{items.totalResultCount}}";
            List<SweetMagicQuery> queries = new List<SweetMagicQuery> { TestEnv.AmazonQuery("items", "tea") };
            contentTemplate.contentsInfo.args = new SweetMagicTemplateLogic().createArgList(queries, SweetMagicActionType.content);
            contentTemplate.contentsInfo.args[0].linkQuery = null;
            contentTemplate.save();

            SweetMagicLogic logic = new SweetMagicLogic(option);
            SweetMagicQueryCategory queryRoot = logic.getQueryTemplate();
            Assert.Equal("Books", queryRoot.children[0].categoryName);
            SweetMagicQueryTemplate readQuery = queryRoot.children[0].children[0].templates[0];
            Assert.Equal("Novels", readQuery.category.categoryName);
            // The category list holds only the template's entry; the query itself is read from
            // q.swmt by loadFromFile.
            readQuery.loadFromFile();
            Assert.Equal("tea", readQuery.query.amazonCondition.keywords);

            SweetMagicContentTemplate readContent = logic.getContentTemplate().templates[0];
            Assert.Equal("page", readContent.templateName);
            readContent.loadFromFile();
            Assert.Equal("{{items.totalResultCount}}", readContent.contentsInfo.contents);
            Assert.Equal("items", readContent.contentsInfo.args[0].name);

            // A category copy (paste) loads templates that were never opened.
            SweetMagicContentCategory copy = logic.getContentTemplate().clone();
            // The clone is expected to hold the template contents even though loadFromFile was
            // never called on it.
            Assert.Equal("{{items.totalResultCount}}", copy.templates[0].contentsInfo.contents);

            // A category moved under a later one is read back, and so is the category after that.
            SweetMagicQueryCategory comics = new SweetMagicQueryCategory();
            comics.categoryName = "Comics";
            comics.parentCategory = SweetMagicQueryCategory.getRootCategory();
            new SQLiteQueryCategoryLogic().insert(comics);
            SweetMagicQueryCategory tea = new SweetMagicQueryCategory();
            tea.categoryName = "Tea";
            tea.parentCategory = SweetMagicQueryCategory.getRootCategory();
            new SQLiteQueryCategoryLogic().insert(tea);
            // Books is moved under Comics, which was inserted after it, so reading back must
            // handle a parent stored after its child.
            books.parentCategory = comics;
            new SQLiteQueryCategoryLogic().update(books);
            queryRoot = logic.getQueryTemplate();
            // Books has left the root; only Comics and the later Tea remain there, in insert
            // order.
            Assert.Equal(new[] { "Comics", "Tea" }, queryRoot.children.ConvertAll(c => c.categoryName));
            // Novels is now three levels down: Comics, then Books, then Novels.
            Assert.Equal("Novels", queryRoot.children[0].children[0].children[0].categoryName);
        }
    }
}
