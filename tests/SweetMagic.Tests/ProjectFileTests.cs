/*
 * Saves a project with two queries, a content action and a CSV action to a .swmp file, loads it
 * into a fresh SweetMagicProjectInfo and compares the two. Besides plain values, it checks that
 * loaded arguments point at the loaded query objects themselves and that a CSV member can still be
 * traced to its argument. It then checks that a project with no queries and with empty argument,
 * member and join lists loads back with empty lists.
 */
using System.Collections.Generic;
using System.IO;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.template;
using Xunit;

namespace SweetMagic.Tests
{
    /// <summary>
    /// A project saved as a .swmp file and loaded back.
    /// </summary>
    public class ProjectFileTests
    {
        [Fact]
        public void ProjectSavedToXmlLoadsBackWithQueriesAndActions()
        {
            // The browse node list read below comes from the SweetMagicControl singleton, so the
            // control must be set up first.
            TestEnv.InitializeControl();
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            SweetMagicProjectInfo project = new SweetMagicProjectInfo();
            project.projectName = "P";
            project.fileName = Path.Combine(TestEnv.TempDir(), "p.swmp");
            project.queryList.Add(TestEnv.AmazonQuery("amazon", "green tea"));
            // The node is an entry from the control's list; after loading, only its name is
            // compared.
            project.queryList[0].amazonCondition.browserNode = SweetMagicControl.getInstance().browseNodeList.Find(n => n.browserNodeName == "Video");
            project.queryList.Add(TestEnv.RakutenQuery("ranking", RakutenSearchType.rankingSearch));

            SweetMagicContentInfo content = new SweetMagicContentInfo();
            content.contentName = "page";
            content.fileName = "page.html";
            content.args = new List<SweetMagicArgInfo> { logic.createArgList(project.queryList, SweetMagicActionType.content)[0] };
            content.contents = "<swt:for var=\"it\" items=\"amazon.resultList\">{{it.asin}}</swt:for>";
            project.actionList.Add(new SweetMagicAction(content));

            SweetMagicCSVDefine csv = new SweetMagicCSVDefine();
            csv.csvName = "list";
            csv.fileName = "list.csv";
            csv.args = logic.createArgList(project.queryList, SweetMagicActionType.csv);
            // The columns run in reverse argument order, so the check further down shows each
            // member stays tied to its own argument rather than to its position.
            csv.memberList = new List<SweetMagicMemberInfo> { TestEnv.Member(csv.args[1], "itemName"), TestEnv.Member(csv.args[0], "asin") };
            SweetMagicJoinKeyInfo join = new SweetMagicJoinKeyInfo();
            join.leftValue = TestEnv.Member(csv.args[0], "asin");
            join.rightValue = TestEnv.Member(csv.args[1], "itemCode");
            // A join type other than equal, so the assertion on the loaded join shows the type
            // itself is read back.
            join.joinType = SweetMagicJoinType.notequal;
            csv.joinKeyList = new List<SweetMagicJoinKeyInfo> { join };
            project.actionList.Add(new SweetMagicAction(csv));

            project.saveToFile();
            SweetMagicProjectInfo loaded = new SweetMagicProjectInfo();
            loaded.loadFromFile(project.fileName);

            Assert.Equal("P", loaded.projectName);
            Assert.Equal(2, loaded.queryList.Count);
            Assert.Equal("green tea", loaded.queryList[0].amazonCondition.keywords);
            Assert.Equal("Video", loaded.queryList[0].amazonCondition.browserNode.browserNodeName);
            Assert.Equal(RakutenSearchType.rankingSearch, loaded.queryList[1].rakutenCondition.searchType);

            SweetMagicContentInfo loadedContent = loaded.actionList[0].contents;
            Assert.Equal(content.contents, loadedContent.contents);
            // Same reference: after loading, the argument is linked to the query object in
            // loaded.queryList rather than to a separate copy.
            Assert.Same(loaded.queryList[0], loadedContent.args[0].linkQuery);

            SweetMagicCSVDefine loadedCsv = loaded.actionList[1].csvInfo;
            Assert.Equal(new[] { "itemName", "asin" }, loadedCsv.memberList.ConvertAll(m => m.name));
            // getParentArgInfo finds the argument a member belongs to; the first column has to
            // lead to the Rakuten query.
            Assert.Same(loaded.queryList[1], logic.getParentArgInfo(loadedCsv.args, loadedCsv.memberList[0]).linkQuery);
            Assert.Equal(SweetMagicJoinType.notequal, loadedCsv.joinKeyList[0].joinType);
            Assert.Equal("itemCode", loadedCsv.joinKeyList[0].rightValue.name);

            // A project without queries, with a page that has no inputs and a CSV without columns.
            SweetMagicProjectInfo empty = new SweetMagicProjectInfo();
            empty.projectName = "E";
            empty.fileName = Path.Combine(TestEnv.TempDir(), "e.swmp");
            // The same content and CSV objects are reused after clearing. The first project is
            // already written to disk, so the file loaded above is not affected.
            content.args.Clear();
            csv.args.Clear();
            csv.memberList.Clear();
            csv.joinKeyList.Clear();
            empty.actionList.Add(new SweetMagicAction(content));
            empty.actionList.Add(new SweetMagicAction(csv));
            empty.saveToFile();
            loaded = new SweetMagicProjectInfo();
            loaded.loadFromFile(empty.fileName);
            // Empty lists come back as empty lists; Assert.Empty would fail on null.
            Assert.Empty(loaded.queryList);
            Assert.Empty(loaded.actionList[0].contents.args);
            Assert.Empty(loaded.actionList[1].csvInfo.memberList);
        }
    }
}
