/*
 * Runs a project by searching every query that some action refers to and then performing the
 * project's actions in order on the results. run keeps searchResultList aligned with
 * projectInfo.queryList, with null for the queries no action uses. getActionArgList relies on that
 * alignment to look results up by query position. A content action gets the project and the full
 * result list, while a CSV action gets only the results for its own arguments, in argument order.
 */
using EvroLin.SweetMagic.data;
using System.Collections.Generic;


namespace EvroLin.SweetMagic.core
{
    public class SweetMagicProjectEngine
    {
        /// <summary>
        /// Index-aligned with projectInfo.queryList and filled by run; action reads it, so run must
        /// come first.
        /// </summary>
        private List<SweetMagicSearchResult> searchResultList;
        private SweetMagicProjectInfo projectInfo;
        public SweetMagicProjectEngine(SweetMagicProjectInfo projectInfo)
        {
            this.projectInfo = projectInfo;
        }
        public void run()
        {
            SweetMagicLogic logic = new SweetMagicLogic();
            // A new list on each run, so results from an earlier run are not reused.
            searchResultList = new List<SweetMagicSearchResult>();
            foreach (SweetMagicQuery query in projectInfo.queryList)
            {
                // Unused queries get a null placeholder instead of being skipped, which keeps
                // position p of this list matching queryList[p].
                if(isUsedQuery(query))
                {
                    // An exception from a search, such as a disabled service, propagates and stops
                    // the run before any action is performed.
                    SweetMagicSearchResult ret = logic.search(query);
                    searchResultList.Add(ret);
                }
                else
                {
                    searchResultList.Add(null);
                }
            }
            // Actions run in list order after all searches have finished, and each one sees the
            // same results.
            foreach(SweetMagicAction actionInfo in projectInfo.actionList)
            {
                action(actionInfo);
            }
        }
        public void action(SweetMagicAction actionInfo)
        {
            // The CSV engine receives this per-action list, while the content engine receives the
            // project and the full searchResultList.
            List<SweetMagicSearchResult> argList = getActionArgList(actionInfo, projectInfo, this.searchResultList);
            switch (actionInfo.actionType)
            {
                case SweetMagicActionType.content:
                    SweetMagicContentEngine wkContent = new SweetMagicContentEngine(actionInfo.contents, projectInfo, searchResultList);
                    wkContent.run();
                    break;
                case SweetMagicActionType.csv:
                    // A new CSV engine per action, so its stored definition and results do not
                    // carry over between actions.
                    SweetMagicCSVEngine csvEngine = new SweetMagicCSVEngine();
                    csvEngine.run(actionInfo.csvInfo, argList);
                    break;
            }
        }
        /// <summary>
        /// 指定したアクションで使用している検索データを取得する
        /// </summary>
        /// <param name="actionInfo"></param>
        /// <param name="projectInfo"></param>
        /// <param name="searchResultList"></param>
        /// <returns></returns>
        private List<SweetMagicSearchResult> getActionArgList(SweetMagicAction actionInfo,SweetMagicProjectInfo projectInfo,List<SweetMagicSearchResult> searchResultList)
        {
            // Example: queries [Q0, Q1, Q2] with arguments linked to Q2 and then Q0 give [result
            // of Q2, result of Q0]. An argument linked to no query in the list adds nothing, so
            // the returned list can be shorter than argList.
            List<SweetMagicSearchResult> ret = new List<SweetMagicSearchResult>();
            List<SweetMagicArgInfo> argList = null;
            switch (actionInfo.actionType)
            {
                case SweetMagicActionType.content:
                    argList = actionInfo.contents.args;
                    break;
                case SweetMagicActionType.csv:
                    argList = actionInfo.csvInfo.args;
                    break;
            }
            for (int i = 0; argList != null && i < argList.Count; i++)
            {
                for (int p = 0; p < projectInfo.queryList.Count; p++)
                {
                    // Queries are matched by reference, so two equal but distinct query objects
                    // count as different queries.
                    if (object.ReferenceEquals(argList[i].linkQuery,projectInfo.queryList[p]))
                    {
                        ret.Add(searchResultList[p]);
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// クエリが使用されているかどうか
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public bool isUsedQuery(SweetMagicQuery query)
        {
            List<SweetMagicArgInfo> argList = null;
            foreach (SweetMagicAction actionInfo in projectInfo.actionList)
            {
                argList = null;
                switch (actionInfo.actionType)
                {
                    case SweetMagicActionType.content:
                        argList = actionInfo.contents.args;
                        break;
                    case SweetMagicActionType.csv:
                        argList = actionInfo.csvInfo.args;
                        break;
                }
                if(argList != null)
                {
                    foreach (SweetMagicArgInfo arg in argList)
                    {
                        if (object.ReferenceEquals(arg.linkQuery, query))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
