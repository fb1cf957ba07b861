/*
 * Runs single searches against the Amazon and Rakuten services and builds the category trees for
 * query, content and CSV templates. search checks that the requested service is enabled in the
 * options, calls the matching API wrapper and returns a SweetMagicSearchResult tagged with the
 * query type. Each get...Template method loads all categories and templates through its
 * SQLite...Logic pair. It attaches every template to its category or to the root, drops templates
 * whose category id is not found, and then calls its setChildCategory overload to nest the
 * categories under the root. The three tree builders share the same steps and differ only in the
 * category and template types.
 */
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.amazon;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.exception;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvroLin.SweetMagic.core
{
    public class SweetMagicLogic
    {
        /// <summary>
        /// The options are read on each search call, so replacing this property changes which
        /// services and credentials later searches use.
        /// </summary>
        public OptionInfo optionInfo { get; set; }
        /// <summary>
        /// Uses the given options instead of the shared ones.
        /// </summary>
        public SweetMagicLogic(OptionInfo optionInfo)
        {
            this.optionInfo = optionInfo;
        }
        /// <summary>
        /// Copies the reference to the options held by the SweetMagicControl singleton at
        /// construction; a later reassignment of control.optionInfo is not seen by this instance.
        /// </summary>
        public SweetMagicLogic()
        {
            SweetMagicControl control = SweetMagicControl.getInstance();
            this.optionInfo = control.optionInfo;
        }
        /// <summary>
        /// Runs one query and returns its result. A query type or Rakuten search type not handled
        /// below leaves the result with its default queryType and no data. Throws
        /// SweetMagicException when the chosen service is disabled in the options.
        /// </summary>
        public SweetMagicSearchResult search(SweetMagicQuery condition)
        {
            RakutenApiAuthInfo auth = null;
            SweetMagicSearchResult result = new SweetMagicSearchResult();
            switch (condition.queryType)
            {
                case SweetMagicQueryType.amazon:
                    // The enabled check comes before any API object is created, so a disabled
                    // service makes no request.
                    if (!this.optionInfo.amazon.isUsed)
                    {
                        throw new SweetMagicException("Amazonの機能を使用することはできません。");
                    }
                    AmazonLib amazonLib = new AmazonLib(optionInfo.amazon.accessKeyId, optionInfo.amazon.secretKey, optionInfo.amazon.associateTag);
                    AmazonSearchQuery amazonCondition = condition.amazonCondition;
                    AmazonSearchResult apiResult = null;
                    // Keywords take precedence: a query with both keywords and itemId runs a
                    // search, not a lookup. With neither set no request is made and
                    // amazonSearchResult stays null.
                    if (amazonCondition.keywords != null)
                    {
                        apiResult = amazonLib.itemSearch(amazonCondition);
                    }
                    else if (amazonCondition.itemId != null)
                    {
                        apiResult = amazonLib.itemLookup(amazonCondition);
                    }
                    result.queryType = SweetMagicQueryType.amazon;
                    result.amazonSearchResult = apiResult;
                    break;
                case SweetMagicQueryType.rakuten:
                    if (!this.optionInfo.rakuten.isUsed)
                    {
                        throw new SweetMagicException("楽天の機能を使用することはできません。");
                    }
                    // A fresh auth object is built from the options for each search.
                    auth = this.optionInfo.rakuten.createAuthInfo();
                    RakutenShopApi shopApi = new RakutenShopApi(auth);
                    RakutenSearchQuery rakutenRequest = (RakutenSearchQuery)condition.rakutenCondition;
                    // Search and ranking results both go into rakutenSearchResult, so the ranking
                    // result type must be assignable to that field's type.
                    switch (rakutenRequest.searchType)
                    {
                        case RakutenSearchType.itemSearch:
                            RakutenSearchResult wkSearchResult = shopApi.itemSearch(rakutenRequest);
                            result.queryType = SweetMagicQueryType.rakuten;
                            result.rakutenSearchResult = wkSearchResult;
                            break;
                        case RakutenSearchType.rankingSearch:
                            RakutenRankingResult wkRankResult = shopApi.rankSearch(rakutenRequest);
                            result.queryType = SweetMagicQueryType.rakuten;
                            result.rakutenSearchResult = wkRankResult;
                            break;
                    }
                    break;
                case SweetMagicQueryType.rakuten_books:
                    {
                        if (!this.optionInfo.rakuten.isUsed)
                        {
                            throw new SweetMagicException("楽天の機能を使用することはできません。");
                        }
                        auth = this.optionInfo.rakuten.createAuthInfo();
                        // getApi picks the Books API by the condition's condType, and the same
                        // condition is then passed to it as the base query type.
                        RakutenBooksApi rakutenBooksApi = RakutenBooksApi.getApi(condition.booksCondition.condType, auth);
                        BooksSearchQueryBase booksRequest = (BooksSearchQueryBase)condition.booksCondition;
                        BooksSearchResult booksResult = rakutenBooksApi.itemSearch(booksRequest);
                        result.queryType = SweetMagicQueryType.rakuten_books;
                        result.booksSearchResult = booksResult;
                    }
                    break;
            }
            return result;
        }
        /// <summary>
        /// クエリのカテゴリ、テンプレートを取得し
        /// 親カテゴリ＞子カテゴリ＞テンプレートの形になるようしツリーを作成する
        /// </summary>
        /// <returns>テンプレートキャッシュ情報</returns>
        public SweetMagicQueryCategory getQueryTemplate()
        {
            SweetMagicQueryCategory rootCategory = SweetMagicQueryCategory.getRootCategory();
            SQLiteQueryTemplateLogic tmplLogic = new SQLiteQueryTemplateLogic();
            SQLiteQueryCategoryLogic catLogic = new SQLiteQueryCategoryLogic();
            // Both lists are consumed: templates are removed as they are placed, and categories
            // are removed as setChildCategory attaches them.
            List<SweetMagicQueryCategory> catList = catLogic.selectList();
            List<SweetMagicQueryTemplate> tmplList = tmplLogic.selectList();
            // The first remaining template is taken and removed in every branch, so the loop runs
            // once per template.
            while (tmplList.Count > 0)
            {
                SweetMagicQueryTemplate wkTmpl = tmplList[0];
                // A template with no category id goes directly under the root.
                if (wkTmpl.categoryId == null)
                {
                    wkTmpl.category = rootCategory;
                    rootCategory.templates.Add(wkTmpl);
                    tmplList.Remove(wkTmpl);
                }
                else
                {
                    SweetMagicQueryCategory wkCat = null;
                    foreach (var cat in catList)
                    {
                        // A linear scan with Equals, so the first category with a matching id
                        // wins; cat.categoryId must be non-null for this call.
                        if (cat.categoryId.Equals(wkTmpl.categoryId))
                        {
                            wkCat = cat;
                            break;
                        }
                    }
                    if (wkCat != null)
                    {
                        wkCat.templates.Add(wkTmpl);
                        wkTmpl.category = wkCat;
                        tmplList.Remove(wkTmpl);
                    }
                    else
                    {
                        //カテゴリが見つからない場合はテンプレートは非表示とする
                        tmplList.Remove(wkTmpl);
                    }
                }
            }
            // Categories whose parent chain never reaches a null parentCategoryId are never
            // attached, so they and their templates are left out of the returned tree.
            setChildCategory(rootCategory, catList);
            return rootCategory;
        }
        /// <summary>
        /// Moves each category whose parent is targetCategory from categoryList into
        /// targetCategory's children, then recurses into it. The recursion may remove entries
        /// before the index, so the scan starts again from the front after each move, and the index
        /// advances only when nothing was taken. The root's children are those with a null
        /// parentCategoryId.
        /// </summary>
        private void setChildCategory(SweetMagicQueryCategory targetCategory, List<SweetMagicQueryCategory> categoryList)
        {
            int i = 0;
            while (categoryList.Count > 0 && i < categoryList.Count)
            {
                var findCat = categoryList[i];
                // Example: the list [B (parent A), A (parent null)] under the root. B is skipped
                // and i becomes 1, then A is attached and the recursive call into A takes B, which
                // empties the list. The scan restarts at 0 and ends.
                if (targetCategory.categoryId == null
                    && findCat.parentCategoryId == null)
                {
                    targetCategory.children.Add(findCat);
                    findCat.parentCategory = targetCategory;
                    categoryList.Remove(findCat);
                    setChildCategory(findCat, categoryList);
                    i = 0;
                }
                else if (
                    (targetCategory != null)
                    && (targetCategory.categoryId == findCat.parentCategoryId))
                {
                    targetCategory.children.Add(findCat);
                    findCat.parentCategory = targetCategory;
                    categoryList.Remove(findCat);
                    setChildCategory(findCat, categoryList);
                    i = 0;
                }
                else
                {
                    i++;
                }
            }
        }
        /// <summary>
        /// 出力テンプレートのカテゴリ、テンプレートを取得し
        /// 親カテゴリ＞子カテゴリ＞テンプレートの形になるようしツリーを作成する
        /// </summary>
        /// <returns>テンプレートキャッシュ情報</returns>
        public SweetMagicContentCategory getContentTemplate()
        {
            SweetMagicContentCategory rootCategory = SweetMagicContentCategory.getRootCategory();
            SQLiteContentTemplateLogic tmplLogic = new SQLiteContentTemplateLogic();
            SQLiteContentCategoryLogic catLogic = new SQLiteContentCategoryLogic();
            // Same placement as getQueryTemplate, applied to output (content) templates and their
            // categories.
            List<SweetMagicContentCategory> catList = catLogic.selectList();
            List<SweetMagicContentTemplate> tmplList = tmplLogic.selectList();
            while (tmplList.Count > 0)
            {
                SweetMagicContentTemplate wkTmpl = tmplList[0];
                if (wkTmpl.categoryId == null)
                {
                    wkTmpl.category = rootCategory;
                    rootCategory.templates.Add(wkTmpl);
                    tmplList.Remove(wkTmpl);
                }
                else
                {
                    SweetMagicContentCategory wkCat = null;
                    foreach (var cat in catList)
                    {
                        // A linear scan with Equals, so the first category with a matching id
                        // wins; cat.categoryId must be non-null for this call.
                        if (cat.categoryId.Equals(wkTmpl.categoryId))
                        {
                            wkCat = cat;
                            break;
                        }
                    }
                    if (wkCat != null)
                    {
                        wkCat.templates.Add(wkTmpl);
                        wkTmpl.category = wkCat;
                        tmplList.Remove(wkTmpl);
                    }
                    else
                    {
                        //カテゴリが見つからない場合はテンプレートは非表示とする
                        tmplList.Remove(wkTmpl);
                    }
                }
            }
            // Unattached categories and their templates do not appear in the returned tree.
            setChildCategory(rootCategory, catList);
            return rootCategory;
        }
        /// <summary>
        /// Same restart-from-front walk as the query-category overload, applied to content
        /// categories; attaching removes the category from the caller's list.
        /// </summary>
        private void setChildCategory(SweetMagicContentCategory targetCategory, List<SweetMagicContentCategory> categoryList)
        {
            int i = 0;
            while (categoryList.Count > 0 && i < categoryList.Count)
            {
                var findCat = categoryList[i];
                if (targetCategory.categoryId == null
                    && findCat.parentCategoryId == null)
                {
                    targetCategory.children.Add(findCat);
                    findCat.parentCategory = targetCategory;
                    categoryList.Remove(findCat);
                    setChildCategory(findCat, categoryList);
                    i = 0;
                }
                else if (
                    (targetCategory.categoryId != null) 
                    && (targetCategory.categoryId == findCat.parentCategoryId))
                {
                    targetCategory.children.Add(findCat);
                    findCat.parentCategory = targetCategory;
                    categoryList.Remove(findCat);
                    setChildCategory(findCat, categoryList);
                    i = 0;
                }
                else
                {
                    i++;
                }
            }
        }
        /// <summary>
        /// テンプレートのカテゴリ、テンプレートを取得し
        /// 親カテゴリ＞子カテゴリ＞テンプレートの形になるようしツリーを作成する
        /// </summary>
        /// <returns>テンプレートキャッシュ情報</returns>
        public SweetMagicCSVCategory getCSVTemplate()
        {
            SweetMagicCSVCategory rootCategory = SweetMagicCSVCategory.getRootCategory();
            SQLiteCSVTemplateLogic tmplLogic = new SQLiteCSVTemplateLogic();
            SQLiteCSVCategoryLogic catLogic = new SQLiteCSVCategoryLogic();
            // Same placement as the other two loaders, applied to CSV templates and their
            // categories.
            List<SweetMagicCSVCategory> catList = catLogic.selectList();
            List<SweetMagicCSVTemplate> tmplList = tmplLogic.selectList();
            while (tmplList.Count > 0)
            {
                SweetMagicCSVTemplate wkTmpl = tmplList[0];
                if (wkTmpl.categoryId == null)
                {
                    wkTmpl.category = rootCategory;
                    rootCategory.templates.Add(wkTmpl);
                    tmplList.Remove(wkTmpl);
                }
                else
                {
                    SweetMagicCSVCategory wkCat = null;
                    foreach (var cat in catList)
                    {
                        // A linear scan with Equals, so the first category with a matching id
                        // wins; cat.categoryId must be non-null for this call.
                        if (cat.categoryId.Equals(wkTmpl.categoryId))
                        {
                            wkCat = cat;
                            break;
                        }
                    }
                    if (wkCat != null)
                    {
                        wkCat.templates.Add(wkTmpl);
                        wkTmpl.category = wkCat;
                        tmplList.Remove(wkTmpl);
                    }
                    else
                    {
                        //カテゴリが見つからない場合はテンプレートは非表示とする
                        tmplList.Remove(wkTmpl);
                    }
                }
            }
            // Categories with no path to the root, and their templates, do not appear in the
            // returned tree.
            setChildCategory(rootCategory, catList);
            return rootCategory;
        }
        /// <summary>
        /// Same restart-from-front walk for CSV categories; each attached category is removed from
        /// the caller's list, so the list ends holding only the categories never attached.
        /// </summary>
        private void setChildCategory(SweetMagicCSVCategory targetCategory, List<SweetMagicCSVCategory> categoryList)
        {
            int i = 0;
            while (categoryList.Count > 0 && i < categoryList.Count)
            {
                var findCat = categoryList[i];
                if (targetCategory.categoryId == null
                    && findCat.parentCategoryId == null)
                {
                    targetCategory.children.Add(findCat);
                    findCat.parentCategory = targetCategory;
                    categoryList.Remove(findCat);
                    setChildCategory(findCat, categoryList);
                    i = 0;
                }
                else if (
                    (targetCategory.categoryId != null)
                    && (targetCategory.categoryId == findCat.parentCategoryId))
                {
                    targetCategory.children.Add(findCat);
                    findCat.parentCategory = targetCategory;
                    categoryList.Remove(findCat);
                    setChildCategory(findCat, categoryList);
                    i = 0;
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
