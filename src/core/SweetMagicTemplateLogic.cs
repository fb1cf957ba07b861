/*
 * Builds trees of SweetMagicMemberInfo by reflecting over the item or result types behind each
 * query argument. It then uses those trees to resolve join keys, copy them onto new argument lists
 * and link arguments to queries. Each node records a property's name, declared type and parent.
 * Properties whose classes come from the SweetMagic namespaces are expanded recursively,
 * collections are expanded through their element type, and enum properties are dropped. The
 * typeStack field holds the types on the current recursion path, so self-referential types are cut
 * off instead of recursing forever. Join keys point at nodes inside these trees, and lookups climb
 * parentInfo to the root node to find which argument owns it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.template;


using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.rakuten;

namespace EvroLin.SweetMagic.core
{
    public class SweetMagicTemplateLogic
    {
        /// <summary>
        /// Types currently being expanded on the recursion path, each mapped to the node that
        /// started its expansion. An entry is removed when that expansion returns, so the same type
        /// can still be expanded again in a sibling branch.
        /// </summary>
        private Dictionary<Type, SweetMagicMemberInfo> typeStack;

        public SweetMagicTemplateLogic()
        {
            typeStack = new Dictionary<Type, SweetMagicMemberInfo>();
        }


        /// <summary>
        /// Recursively builds the node for one property. Class types are expanded into memberList.
        /// Value types other than enums become nodes without expansion. Enums return null so
        /// callers drop them. For List&lt;T&gt; or T[] the node is flagged isArray and T is
        /// expanded.
        /// </summary>
        public SweetMagicMemberInfo getMemberInfo(string name, Type dataType)
        {
            SweetMagicMemberInfo workAttr;
            bool blnType = false;

            SweetMagicMemberInfo parentAttr = new SweetMagicMemberInfo();
            parentAttr.name = name;
            parentAttr.caption = name;
            parentAttr.dataType = dataType;
            parentAttr.parentInfo = null;

            if (dataType.IsClass == true)
            {
                bool blnObject;
                blnObject = false;
                // Matched by full name, so any closed List<T> qualifies; its first generic
                // argument becomes the type to expand.
                if (dataType.FullName.IndexOf("System.Collections.Generic.List") != -1)
                {
                    blnObject = true;
                    parentAttr.isArray = true;
                    Type[] genericType = dataType.GetGenericArguments();
                    dataType = genericType[0];
                }
                else if (dataType.IsArray == true)
                {
                    blnObject = true;
                    dataType = dataType.GetElementType();
                    parentAttr.isArray = true;
                }

                // Only types from the SweetMagic namespaces are tracked for cycles. Other classes
                // such as string are marked isChildGet and are expanded only when reached as the
                // element of a list or array.
                if (dataType.Namespace.IndexOf("EvroLin.SweetMagic") != -1)
                {
                    blnObject = true;
                    // A type already on the path means a cycle, e.g. a type X with a property of
                    // type X. The inner node gets a null member list and recursion stops there.
                    if (typeStack.ContainsKey(dataType) == true)
                    {
                        blnObject = false;
                        parentAttr.memberList = null;
                    }
                    else
                    {
                        // Added under the element type, which is the same key removed after the
                        // properties are walked.
                        typeStack.Add(dataType, parentAttr);
                        blnType = true;
                    }
                }
                else
                {
                    parentAttr.isChildGet = true;
                }
                if (blnObject == true)
                {
                    parentAttr.memberList = new List<SweetMagicMemberInfo>();
                    parentAttr.isChildGet = true;

                    System.Reflection.PropertyInfo[] properties = dataType.GetProperties();
                    if (properties != null && properties.Length > 0)
                    {
                        foreach (System.Reflection.PropertyInfo property in properties)
                        {
                            // Each property recurses with the shared typeStack; a null result from
                            // an enum property is skipped.
                            workAttr = getMemberInfo(property.Name, property.PropertyType);

                            if (workAttr != null)
                            {
                                parentAttr.memberList.Add(workAttr);
                                workAttr.parentInfo = parentAttr;
                            }
                        }
                    }
                }
                if (blnObject == true)
                {
                    //  戻りなので、スタック解除
                    if (blnType == true)
                    {
                        typeStack.Remove(dataType);
                    }

                }
            }
            else if (dataType.IsEnum == true)
            {
                return null;
            }

            return parentAttr;
        }


        /// <summary>
        /// Builds the tree for a CSV argument, rooted at the per-item type of its query rather than
        /// the whole search result. typeStack is replaced first so leftovers from an earlier build
        /// cannot cut branches. Combinations not covered by the switches return null, and cd and
        /// dvd both map to BooksSearchDVDInfo.
        /// </summary>
        public SweetMagicMemberInfo getCSVMemberInfo(SweetMagicArgInfo argInfo)
        {
            SweetMagicMemberInfo memberInfo = null;
            typeStack = new Dictionary<Type, SweetMagicMemberInfo>();
            switch (argInfo.dataType)
            {
                case SweetMagicQueryType.amazon:
                    memberInfo = getMemberInfo(argInfo.name, typeof(AmazonItemInfo));
                    break;
                case SweetMagicQueryType.rakuten:
                    switch (argInfo.rakutenShopSearchType)
                    {
                        case RakutenSearchType.itemSearch:
                            memberInfo = getMemberInfo(argInfo.name, typeof(RakutenItemInfo));
                            break;
                        case RakutenSearchType.rankingSearch:
                            memberInfo = getMemberInfo(argInfo.name, typeof(RankingItemInfo));
                            break;
                    }
                    break;
                case SweetMagicQueryType.rakuten_books:
                    switch (argInfo.booksItemType)
                    {
                        case BooksItemType.total:
                            memberInfo = getMemberInfo(argInfo.name, typeof(BooksSearchTotalInfo));
                            break;
                        case BooksItemType.book:
                            memberInfo = getMemberInfo(argInfo.name, typeof(BooksSearchBookInfo));
                            break;
                        case BooksItemType.cd:
                            memberInfo = getMemberInfo(argInfo.name, typeof(BooksSearchDVDInfo));
                            break;
                        case BooksItemType.dvd:
                            memberInfo = getMemberInfo(argInfo.name, typeof(BooksSearchDVDInfo));
                            break;
                        case BooksItemType.foreign:
                            memberInfo = getMemberInfo(argInfo.name, typeof(BooksSearchForeignBookInfo));
                            break;
                        case BooksItemType.game:
                            memberInfo = getMemberInfo(argInfo.name, typeof(BooksSearchGameInfo));
                            break;
                        case BooksItemType.magazine:
                            memberInfo = getMemberInfo(argInfo.name, typeof(BooksSearchMagazineInfo));
                            break;
                        case BooksItemType.software:
                            memberInfo = getMemberInfo(argInfo.name, typeof(BooksSearchSoftwareInfo));
                            break;
                    }
                    break;
            }
            return memberInfo;
        }


        /// <summary>
        /// Builds the tree for a content argument, rooted at the search-result type of its query.
        /// For rakuten_books a single result type serves every item kind, and the concrete item
        /// type is substituted while recursing. Uncovered query types return null.
        /// </summary>
        public SweetMagicMemberInfo getContentMemberInfo(SweetMagicArgInfo argInfo)
        {
            SweetMagicMemberInfo memberInfo = null;
            typeStack = new Dictionary<Type, SweetMagicMemberInfo>();
            switch (argInfo.dataType)
            {
                case SweetMagicQueryType.amazon:
                    memberInfo = getContentMemberInfo(argInfo, argInfo.name, typeof(AmazonSearchResult));
                    break;
                case SweetMagicQueryType.rakuten:
                    switch (argInfo.rakutenShopSearchType)
                    {
                        case RakutenSearchType.itemSearch:
                            memberInfo = getContentMemberInfo(argInfo, argInfo.name, typeof(RakutenSearchResult));
                            break;
                        case RakutenSearchType.rankingSearch:
                            memberInfo = getContentMemberInfo(argInfo, argInfo.name, typeof(RakutenRankingResult));
                            break;
                    }
                    break;
                case SweetMagicQueryType.rakuten_books:
                    memberInfo = getContentMemberInfo(argInfo, argInfo.name, typeof(BooksSearchResult));
                    break;
            }
            return memberInfo;
        }


        /// <summary>
        /// Same walk as getMemberInfo with two differences. A List or array alone does not force
        /// expansion, so only SweetMagic-namespace element types get members. Shared item types
        /// found in the result are swapped for the concrete type that the argument's search
        /// produces.
        /// </summary>
        public SweetMagicMemberInfo getContentMemberInfo(SweetMagicArgInfo argInfo, string name, Type dataType)
        {
            SweetMagicMemberInfo workAttr;
            bool blnType = false;
            SweetMagicMemberInfo parentAttr = new SweetMagicMemberInfo();
            parentAttr.name = name;
            parentAttr.caption = name;
            // dataType keeps the declared type even when the expansion below uses an element type
            // or a substituted type.
            parentAttr.dataType = dataType;
            parentAttr.parentInfo = null;

            if (dataType.IsClass == true)
            {
                bool blnObject = false;
                if (dataType.FullName.IndexOf("System.Collections.Generic.List") != -1)
                {
                    parentAttr.isArray = true;
                    Type[] genericType = dataType.GetGenericArguments();
                    dataType = genericType[0];
                }
                else if (dataType.IsArray == true)
                {
                    dataType = dataType.GetElementType();
                    parentAttr.isArray = true;
                }


                if (dataType.Namespace.IndexOf("EvroLin.SweetMagic") != -1)
                {
                    blnObject = true;
                    switch (argInfo.dataType)
                    {
                        case SweetMagicQueryType.rakuten:
                            // A RakutenItemInfo property reached during a ranking search is
                            // expanded with RankingItemInfo's properties instead.
                            if (argInfo.rakutenShopSearchType == RakutenSearchType.rankingSearch && dataType == typeof(RakutenItemInfo))
                            {
                                dataType = typeof(RankingItemInfo);
                            }
                            break;
                        case SweetMagicQueryType.rakuten_books:
                            // BooksItemBase is replaced by the class for the selected item kind,
                            // e.g. booksItemType game expands BooksSearchGameInfo; cd reuses
                            // BooksSearchDVDInfo.
                            if (dataType == typeof(BooksItemBase))
                            {
                                switch (argInfo.booksItemType)
                                {
                                    case BooksItemType.total:
                                        dataType = typeof(BooksSearchTotalInfo);
                                        break;
                                    case BooksItemType.book:
                                        dataType = typeof(BooksSearchBookInfo);
                                        break;
                                    case BooksItemType.cd:
                                        dataType = typeof(BooksSearchDVDInfo);
                                        break;
                                    case BooksItemType.dvd:
                                        dataType = typeof(BooksSearchDVDInfo);
                                        break;
                                    case BooksItemType.foreign:
                                        dataType = typeof(BooksSearchForeignBookInfo);
                                        break;
                                    case BooksItemType.game:
                                        dataType = typeof(BooksSearchGameInfo);
                                        break;
                                    case BooksItemType.magazine:
                                        dataType = typeof(BooksSearchMagazineInfo);
                                        break;
                                    case BooksItemType.software:
                                        dataType = typeof(BooksSearchSoftwareInfo);
                                        break;
                                }
                            }
                            break;
                    }
                    // The cycle check uses the substituted type, so the key added and removed here
                    // is the concrete class.
                    if (typeStack.ContainsKey(dataType) == true)
                    {
                        blnObject = false;
                        parentAttr.memberList = null;
                    }
                    else
                    {
                        typeStack.Add(dataType, parentAttr);
                        blnType = true;
                    }
                }
                else
                {
                    parentAttr.isChildGet = true;
                }
                if (blnObject == true)
                {
                    parentAttr.memberList = new List<SweetMagicMemberInfo>();
                    parentAttr.isChildGet = true;

                    System.Reflection.PropertyInfo[] properties = dataType.GetProperties();
                    if (properties != null && properties.Length > 0)
                    {
                        foreach (System.Reflection.PropertyInfo property in properties)
                        {
                            workAttr = getContentMemberInfo(argInfo, property.Name, property.PropertyType);

                            if (workAttr != null)
                            {
                                parentAttr.memberList.Add(workAttr);
                                workAttr.parentInfo = parentAttr;
                            }
                        }
                    }
                }
                if (blnObject == true)
                {
                    //  戻りなので、スタック解除
                    if (blnType == true)
                    {
                        typeStack.Remove(dataType);
                    }

                }
            }
            else if (dataType.IsEnum == true)
            {
                return null;
            }

            return parentAttr;
        }
        /// <summary>
        /// Returns the first argument whose memberInfo is the given node (compared with ==), or
        /// null when none is.
        /// </summary>
        public SweetMagicArgInfo getArgInfo(List<SweetMagicArgInfo> argList, SweetMagicMemberInfo memberInfo)
        {
            SweetMagicArgInfo argInfo = null;
            foreach (SweetMagicArgInfo workInfo in argList)
            {
                if (workInfo.memberInfo == memberInfo)
                {
                    argInfo = workInfo;
                    break;
                }
            }
            return argInfo;
        }

        /// <summary>
        /// Returns the first argument whose name equals argName (ordinal, case-sensitive), or null
        /// when none match.
        /// </summary>
        public SweetMagicArgInfo getArgInfo(List<SweetMagicArgInfo> argList, string argName)
        {
            SweetMagicArgInfo argInfo = null;
            foreach (SweetMagicArgInfo workInfo in argList)
            {
                if (workInfo.name.Equals(argName))
                {
                    argInfo = workInfo;
                    break;
                }
            }
            return argInfo;
        }


        /// <summary>
        /// Searches only the direct children of parentInfo, not deeper levels, and returns the
        /// first child with that name or null. parentInfo.memberList must not be null; it is set to
        /// null for cycle-cut nodes.
        /// </summary>
        public SweetMagicMemberInfo getPropertyMemberInfo(SweetMagicMemberInfo parentInfo, string propertyName)
        {
            SweetMagicMemberInfo info = null;
            foreach (SweetMagicMemberInfo workInfo in parentInfo.memberList)
            {
                if (workInfo.name.Equals(propertyName))
                {
                    info = workInfo;
                    break;
                }
            }
            return info;
        }

        /// <summary>
        /// Like the two-argument overload, but the node's declared dataType must also equal
        /// propertyType exactly, so a List&lt;T&gt; node does not match T.
        /// </summary>
        public SweetMagicMemberInfo getPropertyMemberInfo(SweetMagicMemberInfo parentInfo, string propertyName, Type propertyType)
        {
            SweetMagicMemberInfo info = null;
            foreach (SweetMagicMemberInfo workInfo in parentInfo.memberList)
            {
                if (workInfo.name.Equals(propertyName) && workInfo.dataType == propertyType)
                {
                    info = workInfo;
                    break;
                }
            }
            return info;
        }
        /// <summary>
        /// Validates join keys against the arguments. It returns 0 when there are no keys or when
        /// every argument is touched by at least one key. It returns -1 as soon as either side of a
        /// key cannot be traced to an argument in argList. It returns -2 when some argument is not
        /// referenced by any key. Example: arguments A, B, C with the single key A.x = B.y flag
        /// only A and B, so the result is -2.
        /// </summary>
        public int isJoinKeyCheck(List<SweetMagicArgInfo> argList, List<SweetMagicJoinKeyInfo> joinList)
        {
            int ret = 0;
            int index = -1;
            if (joinList == null || joinList.Count == 0)
            {
                return 0;
            }

            // One flag per argument, indexed like argList.
            bool[] joinFlgList = new bool[argList.Count];
            foreach (SweetMagicJoinKeyInfo workInfo in joinList)
            {
                SweetMagicArgInfo argInfoLeft = getParentArgInfo(argList, workInfo.leftValue);
                if (argInfoLeft == null)
                {
                    return -1;
                }
                SweetMagicArgInfo argInfoRight = getParentArgInfo(argList, workInfo.rightValue);
                if (argInfoRight == null)
                {
                    return -1;
                }
                index = argList.IndexOf(argInfoLeft);
                joinFlgList[index] = true;
                index = argList.IndexOf(argInfoRight);
                joinFlgList[index] = true;
            }
            // Once all keys have resolved, any argument left unflagged is not joined to the
            // others.
            for (int workLp = 0; workLp < joinFlgList.Length; workLp++)
            {
                if (joinFlgList[workLp] == false)
                {
                    ret = -2;
                    break;
                }
            }
            return ret;
        }


        /// <summary>
        /// Finds the argument that owns a node. It climbs to the root with getArgMemberInfo, then
        /// returns the first argument whose memberInfo is that root, or null if no argument holds
        /// that tree.
        /// </summary>
        public SweetMagicArgInfo getParentArgInfo(List<SweetMagicArgInfo> argList, SweetMagicMemberInfo memberInfo)
        {
            SweetMagicMemberInfo parentAttr = null;
            SweetMagicArgInfo argInfo = null;

            parentAttr = getArgMemberInfo(memberInfo);

            foreach (SweetMagicArgInfo workInfo in argList)
            {
                if (workInfo.memberInfo == parentAttr)
                {
                    argInfo = workInfo;
                    break;
                }
            }
            return argInfo;
        }


        /// <summary>
        /// Follows parentInfo links up to the node with no parent and returns it; a root returns
        /// itself. memberInfo must not be null.
        /// </summary>
        public SweetMagicMemberInfo getArgMemberInfo(SweetMagicMemberInfo memberInfo)
        {
            SweetMagicMemberInfo parentMemberInfo = memberInfo;
            while (parentMemberInfo.parentInfo != null)
            {
                parentMemberInfo = parentMemberInfo.parentInfo;
            }
            return parentMemberInfo;
        }


        /// <summary>
        /// Maps a join type to its string key, the inverse of getJoinType; values outside the six
        /// cases give null.
        /// </summary>
        public string getJoinTypeString(SweetMagicJoinType joinType)
        {
            string stValue = null;
            switch (joinType)
            {
                case SweetMagicJoinType.equal:
                    stValue = "equal";
                    break;
                case SweetMagicJoinType.greater:
                    stValue = "greater";
                    break;
                case SweetMagicJoinType.greaterequal:
                    stValue = "greaterequal";
                    break;
                case SweetMagicJoinType.less:
                    stValue = "less";
                    break;
                case SweetMagicJoinType.lessequal:
                    stValue = "lessequal";
                    break;
                case SweetMagicJoinType.notequal:
                    stValue = "notequal";
                    break;
            }
            return stValue;
        }


        /// <summary>
        /// Static. Gives the comparison operator for a join type, with notequal written as !=;
        /// values outside the six cases give null.
        /// </summary>
        public static string getJoinSymbolString(SweetMagicJoinType joinType)
        {
            string stValue = null;
            switch (joinType)
            {
                case SweetMagicJoinType.equal:
                    stValue = "=";
                    break;
                case SweetMagicJoinType.greater:
                    stValue = ">";
                    break;
                case SweetMagicJoinType.greaterequal:
                    stValue = ">=";
                    break;
                case SweetMagicJoinType.less:
                    stValue = "<";
                    break;
                case SweetMagicJoinType.lessequal:
                    stValue = "<=";
                    break;
                case SweetMagicJoinType.notequal:
                    stValue = "!=";
                    break;
            }
            return stValue;
        }

        /// <summary>
        /// Parses the keys produced by getJoinTypeString, case-sensitively. Any other text,
        /// including null, throws SweetMagicException. The initial equal is overwritten on every
        /// path that does not throw.
        /// </summary>
        public SweetMagicJoinType getJoinType(string stValue)
        {
            SweetMagicJoinType joinType = SweetMagicJoinType.equal;
            if ("equal".Equals(stValue))
            {
                joinType = SweetMagicJoinType.equal;
            }
            else if ("greater".Equals(stValue))
            {
                joinType = SweetMagicJoinType.greater;
            }
            else if ("greaterequal".Equals(stValue))
            {
                joinType = SweetMagicJoinType.greaterequal;
            }
            else if ("less".Equals(stValue))
            {
                joinType = SweetMagicJoinType.less;
            }
            else if ("lessequal".Equals(stValue))
            {
                joinType = SweetMagicJoinType.lessequal;
            }
            else if ("notequal".Equals(stValue))
            {
                joinType = SweetMagicJoinType.notequal;
            }
            else
            {
                throw new SweetMagicException("不正な値です。");
            }
            return joinType;
        }


        /// <summary>
        /// Finds the node in newArgs that sits at the same position baseMemberInfo holds in
        /// baseArgs. A root maps by index: if baseArgs[i] owns it, newArgs[i].memberInfo is
        /// returned, so the lists must be aligned. Other nodes map their parent first, then take
        /// the child with the same name, dataType and isArray. Example: the path args[1] root, then
        /// items, then title resolves newArgs[1]'s root, then its items child, then title. A null
        /// result means some step found no match.
        /// </summary>
        public SweetMagicMemberInfo cloneCSVMemberInfo(SweetMagicMemberInfo baseMemberInfo, List<SweetMagicArgInfo> baseArgs, List<SweetMagicArgInfo> newArgs)
        {
            if (baseMemberInfo.parentInfo != null)
            {
                SweetMagicMemberInfo parentMemberInfo = cloneCSVMemberInfo(baseMemberInfo.parentInfo, baseArgs, newArgs);
                if (parentMemberInfo == null)
                {
                    return null;
                }
                SweetMagicMemberInfo dataInfo = null;
                foreach (SweetMagicMemberInfo workInfo in parentMemberInfo.memberList)
                {
                    if (baseMemberInfo.name.Equals(workInfo.name) && baseMemberInfo.dataType == workInfo.dataType && baseMemberInfo.isArray == workInfo.isArray)
                    {
                        dataInfo = workInfo;
                        // The base caption is copied onto the matched node, which changes the node
                        // held by newArgs itself.
                        dataInfo.caption = baseMemberInfo.caption;
                        break;
                    }
                }
                return dataInfo;
            }
            else
            {
                // For a root node this returns the argument whose memberInfo is that node.
                SweetMagicArgInfo argInfo = getParentArgInfo(baseArgs, baseMemberInfo);
                if (argInfo == null)
                {
                    return null;
                }
                int index = baseArgs.IndexOf(argInfo);
                if (index == -1)
                {
                    return null;
                }
                SweetMagicArgInfo newArgInfo = newArgs[index];
                return newArgInfo.memberInfo;
            }
        }


        /// <summary>
        /// Builds a new key with the same joinType and both sides remapped into the trees of
        /// newArgs. A side that cannot be remapped is left null rather than failing.
        /// </summary>
        public SweetMagicJoinKeyInfo cloneJoinKeyInfo(SweetMagicJoinKeyInfo joinKeyInfo, List<SweetMagicArgInfo> baseArgs, List<SweetMagicArgInfo> newArgs)
        {
            SweetMagicJoinKeyInfo joinInfo = new SweetMagicJoinKeyInfo();
            joinInfo.joinType = joinKeyInfo.joinType;
            joinInfo.leftValue = cloneCSVMemberInfo(joinKeyInfo.leftValue, baseArgs, newArgs);
            joinInfo.rightValue = cloneCSVMemberInfo(joinKeyInfo.rightValue, baseArgs, newArgs);

            return joinInfo;
        }


        /// <summary>
        /// Links each argument of a content or CSV action to one of the queries. It first builds
        /// any missing member trees. Then it gives each argument the first still-unused query with
        /// the same query type and sub-type, and a linked query is consumed, so two arguments of
        /// the same kind need two such queries. Arguments left without a link are named,
        /// comma-separated, in the thrown SweetMagicException. Example: arguments A (amazon) and B
        /// (rakuten itemSearch) with queries [rakuten ranking, amazon] link A to the amazon query
        /// and report B.
        /// </summary>
        public void templateArgLinkQuery(SweetMagicAction action, List<SweetMagicQuery> queryList)
        {
            List<SweetMagicArgInfo> argList = null;
            // Working copy, so consumed queries can be removed without changing the caller's list.
            List<SweetMagicQuery> workQueryList = new List<SweetMagicQuery>();
            string stArgs = "";

            foreach (SweetMagicQuery workQuery in queryList)
            {
                workQueryList.Add(workQuery);
            }

            // Only content and csv actions set argList, and the loop below needs it to be
            // non-null.
            switch (action.actionType)
            {
                case SweetMagicActionType.content:
                    argList = action.contents.args;
                    break;
                case SweetMagicActionType.csv:
                    argList = action.csvInfo.args;
                    break;
            }

            foreach (SweetMagicArgInfo workArg in argList)
            {
                // A new instance per argument gives each build its own typeStack.
                SweetMagicTemplateLogic util = new SweetMagicTemplateLogic();
                switch (action.actionType)
                {
                    case SweetMagicActionType.content:
                        // Trees that are already present are kept; only missing ones are built.
                        if (workArg.memberInfo == null)
                        {
                            workArg.memberInfo = util.getContentMemberInfo(workArg);
                        }
                        break;
                    case SweetMagicActionType.csv:
                        if (workArg.memberInfo == null)
                        {
                            workArg.memberInfo = util.getCSVMemberInfo(workArg);
                        }
                        break;
                }

                for (int workLp = 0; workLp < workQueryList.Count; workLp++)
                {
                    SweetMagicQuery workQuery = workQueryList[workLp];
                    if (isArgQueryMatch(workArg, workQuery) == true)
                    {
                        // Removing the query stops later arguments from linking to it.
                        workArg.linkQuery = workQuery;
                        workQueryList.Remove(workQuery);
                        workLp--;
                        break;
                    }
                }
                // An argument that already had a linkQuery and found no match keeps that old link
                // and is not reported.
                if (workArg.linkQuery == null)
                {
                    if (stArgs.Length > 0)
                    {
                        stArgs = stArgs + ",";
                    }
                    stArgs = stArgs + workArg.name;
                }
            }
            if (stArgs.Length > 0)
            {
                throw new SweetMagicException("インプットデータでマッチングできない情報があります。インプットデータの設定を行なってください。（名称：" + stArgs + "）");
            }
        }

        /// <summary>
        /// Creates an argument describing one query, copying its name and type and linking it to
        /// the query. The sub-type field is filled only for rakuten (search type) and rakuten_books
        /// (item kind). memberInfo is not built here.
        /// </summary>
        public SweetMagicArgInfo createArgInfo(SweetMagicQuery query)
        {
            SweetMagicArgInfo argInfo = new SweetMagicArgInfo();
            argInfo.name = query.queryName;
            argInfo.dataType = query.queryType;
            argInfo.linkQuery = query;
            switch (query.queryType)
            {
                case SweetMagicQueryType.rakuten:
                    argInfo.rakutenShopSearchType = query.rakutenCondition.searchType;
                    break;
                case SweetMagicQueryType.rakuten_books:
                    argInfo.booksItemType = query.booksCondition.condType;
                    break;
            }
            return argInfo;
        }


        /// <summary>
        /// Creates one argument per query, in query order, so index i of the result matches
        /// queryList[i]. memberInfo is built for content or csv actions and is not assigned for any
        /// other action type.
        /// </summary>
        public List<SweetMagicArgInfo> createArgList(List<SweetMagicQuery> queryList, SweetMagicActionType actionType)
        {
            List<SweetMagicArgInfo> argList = new List<SweetMagicArgInfo>();
            foreach (SweetMagicQuery workQuery in queryList)
            {
                SweetMagicArgInfo workInfo = createArgInfo(workQuery);

                switch (actionType)
                {
                    case SweetMagicActionType.content:
                        workInfo.memberInfo = getContentMemberInfo(workInfo);
                        break;
                    case SweetMagicActionType.csv:
                        workInfo.memberInfo = getCSVMemberInfo(workInfo);
                        break;
                }
                argList.Add(workInfo);
            }
            return argList;
        }


        /// <summary>
        /// An argument matches a query when the query types agree. For rakuten the search type must
        /// also agree, and for rakuten_books the item kind; amazon needs only the type. Example: a
        /// rakuten itemSearch argument does not match a rakuten rankingSearch query.
        /// </summary>
        private bool isArgQueryMatch(SweetMagicArgInfo argInfo, SweetMagicQuery query)
        {
            if (argInfo.dataType != query.queryType)
            {
                return false;
            }
            switch (argInfo.dataType)
            {
                case SweetMagicQueryType.rakuten:
                    if (argInfo.rakutenShopSearchType != query.rakutenCondition.searchType)
                    {
                        return false;
                    }
                    break;
                case SweetMagicQueryType.rakuten_books:
                    if (argInfo.booksItemType != query.booksCondition.condType)
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }
    }
}
