/*
 * Sets up the test environment for running a job: a new empty settings database under a temporary
 * config folder, a local stub web service that every default-proxy web request goes through, and
 * the shared option and control state filled with both services switched on. The stub's port is
 * kept in a static field, so one stub serves every later call in the process. The query and result
 * builders make small one-page searches and hand-built results. Member walks an argument's member
 * tree by a dotted path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.template;
using Xunit;

// The program keeps its settings in singletons and finds its database through the environment,
// so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SweetMagic.Tests
{
    /// <summary>
    /// Temporary folders and the objects the program builds before a job runs.
    /// </summary>
    static class TestEnv
    {
        public static string TempDir()
        {
            // A GUID in "N" format (32 hex digits, no hyphens) gives each call its own folder, so
            // tests never share files. Nothing here deletes the folder.
            string dir = Path.Combine(Path.GetTempPath(), "swm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A new, empty home for the settings database (ApplicationData follows XDG_CONFIG_HOME).
        /// </summary>
        public static SQLiteLogic NewDatabaseHome()
        {
            // The variable must be set before SQLiteLogic is constructed, so that the database is
            // created in the new empty folder. The change applies to the whole process and stays
            // in place for later tests.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", TempDir());
            return new SQLiteLogic();
        }

        /// <summary>
        /// Null unless the environment supplies a port. InitializeControl fills it from StartStub
        /// on the first call, and later calls reuse that port.
        /// </summary>
        private static string stubPort = Environment.GetEnvironmentVariable("SWEETMAGIC_STUB_PORT");

        /// <summary>
        /// Starts stubs/webservice/server.py on a free port, once for the run, and stops it when
        /// the run ends.
        /// </summary>
        private static string StartStub()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test output folder toward the root until the script turns up. If it
            // never does, GetDirectoryName reaches null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "stubs/webservice/server.py")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            // Port 0 lets the operating system choose a free port. The server then reports the
            // chosen port on its first output line.
            ProcessStartInfo info = new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs/webservice/server.py") + "\" --port 0");
            info.UseShellExecute = false;
            // Standard output is redirected so that the first line can be read below to learn the
            // port.
            info.RedirectStandardOutput = true;
            Process stub = Process.Start(info);
            // The same handler runs on both domain unload and process exit. The HasExited check
            // stops the second call from acting on a process that has already ended.
            EventHandler stop = delegate
            {
                if (!stub.HasExited)
                {
                    stub.Kill();
                }
            };
            AppDomain.CurrentDomain.DomainUnload += stop;
            AppDomain.CurrentDomain.ProcessExit += stop;
            // "listening on 127.0.0.1:PORT"
            string line = stub.StandardOutput.ReadLine();
            return line.Substring(line.LastIndexOf(':') + 1);
        }

        /// <summary>
        /// The shared state Program.Main publishes before the main window opens, with both
        /// services switched on and the stand-in's keys; web requests go to the stand-in in
        /// stubs/webservice (SWEETMAGIC_STUB_PORT, or else one started for the run).
        /// </summary>
        public static OptionInfo InitializeControl()
        {
            stubPort = stubPort ?? StartStub();
            // Requests that use the default proxy keep their real target URLs but are sent to the
            // stub, which answers in place of the live services.
            System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://127.0.0.1:" + stubPort);
            OptionInfo option = OptionInfo.getInstance();
            option.amazon.isUsed = true;
            option.amazon.accessKeyId = "AKIDUMMY";
            option.amazon.secretKey = "dummy-secret";
            option.amazon.associateTag = "dummytag-22";
            option.rakuten.isUsed = true;
            option.rakuten.affiliateId = "dummyaff";
            SQLiteRakutenLogic rakutenLogic = new SQLiteRakutenLogic(SweetMagicQueryType.rakuten);
            // The Rakuten shop and books genre roots come from the database opened for the rakuten
            // query type. The other roots come from the category classes and the Amazon
            // browse-node list.
            SweetMagicControl.initialize(option, SweetMagicQueryCategory.getRootCategory(), SweetMagicContentCategory.getRootCategory(),
                SweetMagicCSVCategory.getRootCategory(), EvroLin.SweetMagic.amazon.AmazonLib.createTopBrowseNodeList(),
                rakutenLogic.createShopRootGenreInfo(), rakutenLogic.createBooksRootGenreInfo());
            return option;
        }

        public static SweetMagicQuery AmazonQuery(string name, string keywords)
        {
            SweetMagicQuery query = new SweetMagicQuery();
            // The id is the name with "id" appended, so "a" gives "aid". Distinct names give
            // distinct ids.
            query.queryId = name + "id";
            query.queryName = name;
            query.queryType = SweetMagicQueryType.amazon;
            query.amazonCondition = new AmazonSearchQuery();
            query.amazonCondition.keywords = keywords;
            query.amazonCondition.searchIndex = "Books";
            // With both the minimum and maximum page set to 1, the search covers a single page.
            query.amazonCondition.minPage = 1;
            query.amazonCondition.maxPage = 1;
            return query;
        }

        public static SweetMagicQuery RakutenQuery(string name, RakutenSearchType searchType)
        {
            SweetMagicQuery query = new SweetMagicQuery();
            query.queryId = name + "id";
            query.queryName = name;
            query.queryType = SweetMagicQueryType.rakuten;
            query.rakutenCondition = new RakutenSearchQuery();
            query.rakutenCondition.searchType = searchType;
            query.rakutenCondition.keyword = "tea";
            query.rakutenCondition.minPage = 1;
            query.rakutenCondition.maxPage = 1;
            query.rakutenCondition.count = 10;
            return query;
        }

        public static SweetMagicSearchResult AmazonResult(params string[] asins)
        {
            SweetMagicSearchResult result = new SweetMagicSearchResult();
            result.queryType = SweetMagicQueryType.amazon;
            result.amazonSearchResult = new AmazonSearchResult();
            foreach (string asin in asins)
            {
                AmazonItemInfo item = new AmazonItemInfo();
                item.asin = asin;
                result.amazonSearchResult.resultList.Add(item);
            }
            return result;
        }

        public static SweetMagicSearchResult RakutenResult(params object[] codeNamePrice)
        {
            SweetMagicSearchResult result = new SweetMagicSearchResult();
            result.queryType = SweetMagicQueryType.rakuten;
            result.rakutenSearchResult = new RakutenSearchResult();
            // Arguments are read in threes: code, name, price. For example ("c1", "Tea", 500)
            // makes one item. A count that is not a multiple of three indexes past the end, and a
            // value of the wrong type fails its cast.
            for (int i = 0; i < codeNamePrice.Length; i += 3)
            {
                RakutenItemInfo item = new RakutenItemInfo();
                item.itemCode = (string)codeNamePrice[i];
                item.itemName = (string)codeNamePrice[i + 1];
                item.itemPrice = (int)codeNamePrice[i + 2];
                result.rakutenSearchResult.items.Add(item);
            }
            return result;
        }

        /// <summary>
        /// The member node at a dotted path below an argument's tree.
        /// </summary>
        public static SweetMagicMemberInfo Member(SweetMagicArgInfo arg, string path)
        {
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            SweetMagicMemberInfo info = arg.memberInfo;
            // Each segment goes down one level. For "a.b", a is looked up under the argument's
            // root node and b under a.
            foreach (string name in path.Split('.'))
            {
                info = logic.getPropertyMemberInfo(info, name);
            }
            return info;
        }

        public static string ReadUtf8(string fileName)
        {
            // Reads the file explicitly as UTF-8 instead of relying on detection.
            return File.ReadAllText(fileName, System.Text.Encoding.UTF8);
        }
    }
}
