/*
 * Keeps a SQLite table of browse nodes in step with an in-memory tree of BrowserNodeInfo objects.
 * getBrowserNode reads every row, hangs each one under a top node from AmazonLib or under another
 * stored row by its parent id, and deletes rows whose parent is found in neither place. update
 * writes lists of added, changed and removed nodes in one transaction by calling the insert,
 * update and delete helpers in that order. Those helpers run on the caller's connection and leave
 * commit and close to it. Before inserting, addBrowserNodeList calls selectBrowserNode so that an
 * id already stored is skipped.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using EvroLin.SweetMagic.amazon;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// Gets its own connections from the inherited connect(); the methods that take a
    /// SQLiteConnection run on the caller's connection instead and leave it open.
    /// </summary>
    public class AmazonLogic : SQLiteLogic
    {
        public AmazonLogic()
            : base()
        {
        }

        /// <summary>
        /// Returns the top nodes with the stored rows linked beneath them. childList and
        /// parentNodeInfo are set on both top nodes and stored rows, and rows whose parent cannot
        /// be found are removed from the table before returning.
        /// </summary>
        public List<BrowserNodeInfo> getBrowserNode()
        {
            // These objects are the roots handed back; stored rows whose parent id matches one of
            // them are added to its childList.
            List<BrowserNodeInfo> topNodeList = AmazonLib.createTopBrowseNodeList();

            List<BrowserNodeInfo> browserNodeList = new List<BrowserNodeInfo>();
            // Collects rows whose PARENT_NODE_ID names neither a top node nor another stored row;
            // they are deleted after linking.
            List<BrowserNodeInfo> notBrowserNodeList = new List<BrowserNodeInfo>();

            SQLiteConnection con = null;
            SQLiteCommand cmd = null;
            SQLiteDataReader rdr = null;
            SQLiteTransaction trs = null;

            try
            {
                con = connect();

                cmd = (SQLiteCommand)con.CreateCommand();
                // Columns are read by position below, so columns 0 to 4 must stay in this order;
                // CREATE_DATE and MODIFY_DATE are selected but never read.
                cmd.CommandText = @"select BROWSERNODE_ID, BROWSERNODE_NAME, PARENT_NODE_ID, ANCESTOR_NODE_ID, BROWSE_FLAG, CREATE_DATE, MODIFY_DATE from SMC_AMAZON_JP_BROWSERNODE";

                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    BrowserNodeInfo browserNode = new BrowserNodeInfo();
                    // Id and name are read without a NULL check, unlike the two parent columns
                    // below.
                    browserNode.browserNodeId = rdr.GetString(0);
                    browserNode.browserNodeName = rdr.GetString(1);
                    if (rdr.IsDBNull(2))
                    {
                        browserNode.parentNodeId = null;
                    }
                    else
                    {
                        browserNode.parentNodeId = rdr.GetString(2);
                    }
                    if (rdr.IsDBNull(3))
                    {
                        browserNode.ancestorNodeId = null;
                    }
                    else
                    {
                        browserNode.ancestorNodeId = rdr.GetString(3);
                    }

                    // Any nonzero flag counts as browsing: 0 gives false, while 1 or 2 both give
                    // true.
                    int browseFlag = rdr.GetInt32(4);
                    if (browseFlag == 0)
                    {
                        browserNode.isBrowsing = false;
                    }
                    else
                    {
                        browserNode.isBrowsing = true;
                    }

                    // Every row is loaded before any linking, so a row can find its parent even
                    // when the parent row comes later in the result.
                    browserNodeList.Add(browserNode);

                }

                // Links each stored row to a parent, trying a top node first, then another stored
                // row, and otherwise treating it as an orphan. Example: with top node A and rows B
                // (parent A), C (parent B) and D (parent X), B goes under A, C goes under B, and D
                // is collected for deletion.
                for (int idx = 0; idx < browserNodeList.Count; idx++)
                {
                    BrowserNodeInfo info = browserNodeList[idx];
                    BrowserNodeInfo parentInfo = null;
                    // Top nodes are searched before stored rows, so if a stored row carries the
                    // same id as a top node, children naming that id attach to the top node.
                    for (int idx2 = 0; idx2 < topNodeList.Count; idx2++)
                    {
                        BrowserNodeInfo info2 = topNodeList[idx2];
                        // A NULL parentNodeId never equals a top node's id here, so such a row
                        // falls through to the stored-row search.
                        if (info2.browserNodeId.Equals(info.parentNodeId))
                        {
                            parentInfo = info2;
                            break;
                        }
                    }
                    if (parentInfo != null)
                    {
                        if (parentInfo.childList == null)
                        {
                            parentInfo.childList = new List<BrowserNodeInfo>();
                        }
                        parentInfo.childList.Add(info);
                        info.parentNodeInfo = parentInfo;
                        // Without this, the stored-row loop below would also run and could add the
                        // row to a second parent's childList.
                        continue;
                    }
                    for (int idx2 = 0; idx2 < browserNodeList.Count; idx2++)
                    {
                        BrowserNodeInfo info2 = browserNodeList[idx2];
                        // Compares references to skip the row itself. A row whose parent id is its
                        // own id is therefore not linked to itself and, unless another row has
                        // that id, becomes an orphan.
                        if(info == info2)
                        {
                            continue;
                        }
                        // A stored row with a NULL parent that matched no top node finds no
                        // parent here and is treated as an orphan.
                        if (string.Equals(info.parentNodeId, info2.browserNodeId))
                        {
                            parentInfo = info2;
                            break;
                        }
                    }
                    if (parentInfo != null)
                    {
                        if (parentInfo.childList == null)
                        {
                            parentInfo.childList = new List<BrowserNodeInfo>();
                        }
                        parentInfo.childList.Add(info);
                        info.parentNodeInfo = parentInfo;
                    }
                    else
                    {
                        //親ノードのブラウズノードIDがない場合、ゴミなので削除
                        notBrowserNodeList.Add(info);
                    }
                }

                // The transaction is opened only when there is something to delete. Only the
                // listed rows are removed; a row whose parent is one of them was already linked to
                // that parent in memory and stays in the table.
                if (notBrowserNodeList.Count > 0)
                {
                    trs = con.BeginTransaction();
                    deleteBrowserNodeList(notBrowserNodeList, con);
                    trs.Commit();
                }

            }
            catch
            {
                // Only a transaction that was started is rolled back. The exception is not
                // rethrown, so the caller still receives topNodeList with whatever links were made
                // before the failure.
                if (trs != null)
                {
                    trs.Rollback();
                }
            }
            finally
            {
                if (trs != null)
                {
                    trs.Dispose();
                    trs = null;
                }
                // The reader is closed here, after the orphan delete has already run on the same
                // connection.
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (con != null)
                {
                    con.Close();
                }
            }

            // Stored rows are reachable from these roots only through childList chains.
            return topNodeList;

        }

        /// <summary>
        /// Looks up one row by id on the caller's connection, which is left open; returns null when
        /// no row has that id.
        /// </summary>
        public BrowserNodeInfo selectBrowserNode(string browserNodeId, SQLiteConnection con)
        {
            BrowserNodeInfo info = null;

            SQLiteCommand cmd = null;
            SQLiteDataReader rdr = null;
            SQLiteParameter sp = null;

            try
            {
                cmd = (SQLiteCommand)con.CreateCommand();
                cmd.CommandText = @"select BROWSERNODE_ID, BROWSERNODE_NAME, PARENT_NODE_ID, ANCESTOR_NODE_ID, BROWSE_FLAG, CREATE_DATE, MODIFY_DATE from SMC_AMAZON_JP_BROWSERNODE where BROWSERNODE_ID=@browserNodeId";
                sp = new SQLiteParameter();
                sp.ParameterName = "@browserNodeId";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.String;
                sp.Value = browserNodeId;
                cmd.Parameters.Add(sp);

                rdr = cmd.ExecuteReader();
                // Only the first matching row is read; the reader and command are disposed in
                // finally, while the connection stays with the caller.
                if (rdr.Read())
                {
                    info = new BrowserNodeInfo();
                    info.browserNodeId = rdr.GetString(0);
                    info.browserNodeName = rdr.GetString(1);
                    if (rdr.IsDBNull(2))
                    {
                        info.parentNodeId = null;
                    }
                    else
                    {
                        info.parentNodeId = rdr.GetString(2);
                    }
                    if (rdr.IsDBNull(3))
                    {
                        info.ancestorNodeId = null;
                    }
                    else
                    {
                        info.ancestorNodeId = rdr.GetString(3);
                    }

                    int browseFlag = rdr.GetInt32(4);
                    if (browseFlag == 0)
                    {
                        info.isBrowsing = false;
                    }
                    else
                    {
                        info.isBrowsing = true;
                    }
                }

            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            return info;
        }

        /// <summary>
        /// Applies additions, changes and removals in one transaction on a connection of its own.
        /// Null or empty lists are skipped, so passing null for one kind of change is allowed.
        /// </summary>
        public void update(List<BrowserNodeInfo> addNodeList, List<BrowserNodeInfo> updNodeList, List<BrowserNodeInfo> delNodeList)
        {
            SQLiteConnection con = null;
            SQLiteTransaction trs = null;
            try
            {
                con = connect();
                trs = con.BeginTransaction();

                if (addNodeList != null && addNodeList.Count > 0)
                {
                    addBrowserNodeList(addNodeList, con);
                }
                if (updNodeList != null && updNodeList.Count > 0)
                {
                    updBrowserNodeList(updNodeList, con);
                }
                // Runs after the add and update steps, so an id present in both addNodeList and
                // delNodeList ends up absent from the table.
                if (delNodeList != null && delNodeList.Count > 0)
                {
                    deleteBrowserNodeList(delNodeList, con);
                }

                trs.Commit();
            }
            catch (System.Exception ex)
            {
                // A failure in any of the three steps rolls all of them back and is rethrown to
                // the caller; the connection is still closed in finally.
                if (trs != null)
                {
                    trs.Rollback();
                }
                throw ex;
            }
            finally
            {
                if (trs != null)
                {
                    trs.Dispose();
                }
                if (con != null)
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Deletes the rows for the given nodes by id on the caller's connection and transaction;
        /// it neither commits nor closes.
        /// </summary>
        public void deleteBrowserNodeList(List<BrowserNodeInfo> browserNodeList, SQLiteConnection con)
        {
            SQLiteParameter sp = null;
            SQLiteCommand cmd = null;

            try
            {

                cmd = new SQLiteCommand(@"delete from SMC_AMAZON_JP_BROWSERNODE where BROWSERNODE_ID=@browserNodeId", con);

                sp = new SQLiteParameter();
                sp.ParameterName = "@browserNodeId";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.String;
                cmd.Parameters.Add(sp);

                // One command is reused and only the parameter value changes per node; an id with
                // no row deletes nothing and raises nothing here.
                foreach (BrowserNodeInfo info in browserNodeList)
                {
                    sp.Value = info.browserNodeId;
                    cmd.ExecuteNonQuery();
                }

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

        }
        /// <summary>
        /// Inserts only the nodes whose id is not yet stored; existing rows are left as they are,
        /// not updated. Works on the caller's connection and transaction.
        /// </summary>
        public void addBrowserNodeList(List<BrowserNodeInfo> browserNodeList, SQLiteConnection con)
        {
            SQLiteParameter sp = null;
            SQLiteCommand cmd = null;

            try
            {
                cmd = new SQLiteCommand(@"insert into SMC_AMAZON_JP_BROWSERNODE (BROWSERNODE_ID, BROWSERNODE_NAME, PARENT_NODE_ID, ANCESTOR_NODE_ID, BROWSE_FLAG, CREATE_DATE, MODIFY_DATE) values (@browserNodeId, @browserNodeName, @parentNodeId, @ancestorNodeId, @browseFlag, @createDate, @modifyDate)", con);

                // Seven parameters are created once and then fetched by name in the loop, so each
                // name here must match its placeholder in the SQL text.
                sp = new SQLiteParameter();
                sp.ParameterName = "@browserNodeId";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.String;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@browserNodeName";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.String;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@parentNodeId";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.String;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@ancestorNodeId";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.String;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@browseFlag";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.Int32;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@createDate";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.Int32;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@modifyDate";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.Int32;
                cmd.Parameters.Add(sp);

                foreach (BrowserNodeInfo info in browserNodeList)
                {
                    // Looks the id up on the same connection, so a row inserted earlier in this
                    // loop is seen: a list holding the same id twice inserts it once.
                    BrowserNodeInfo info2 = selectBrowserNode(info.browserNodeId, con);
                    if (info2 == null)
                    {
                        //insert
                        sp = (SQLiteParameter)cmd.Parameters["@browserNodeId"];
                        sp.Value = info.browserNodeId;
                        sp = (SQLiteParameter)cmd.Parameters["@browserNodeName"];
                        sp.Value = info.browserNodeName;
                        sp = (SQLiteParameter)cmd.Parameters["@parentNodeId"];
                        // PARENT_NODE_ID is taken from the linked parentNodeInfo object, not from
                        // the parentNodeId string; a node with only the string set is stored with
                        // a NULL parent.
                        if (info.parentNodeInfo != null)
                        {
                            sp.Value = info.parentNodeInfo.browserNodeId;
                        }
                        else
                        {
                            sp.Value = null;
                        }
                        sp = (SQLiteParameter)cmd.Parameters["@ancestorNodeId"];
                        // Likewise, ANCESTOR_NODE_ID comes from the ancestor object's id and is
                        // NULL when ancestor is null.
                        if (info.ancestor != null)
                        {
                            sp.Value = info.ancestor.browserNodeId;
                        }
                        else
                        {
                            sp.Value = null;
                        }
                        sp = (SQLiteParameter)cmd.Parameters["@browseFlag"];
                        // Stored as 1 or 0, which getBrowserNode reads back as true for any
                        // nonzero value.
                        if (info.isBrowsing)
                        {
                            sp.Value = 1;
                        }
                        else
                        {
                            sp.Value = 0;
                        }

                        // Computed per node and truncated to int; the same value goes into both
                        // CREATE_DATE and MODIFY_DATE, so a new row's two dates are equal.
                        int nowUnixTime = (int)DateTimeUtils.getUnixTime(System.DateTime.Now);
                        sp = (SQLiteParameter)cmd.Parameters["@createDate"];
                        sp.Value = nowUnixTime;
                        sp = (SQLiteParameter)cmd.Parameters["@modifyDate"];
                        sp.Value = nowUnixTime;

                        cmd.ExecuteNonQuery();
                    }

                }

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

        }
        /// <summary>
        /// Rewrites name, parent, ancestor, flag and MODIFY_DATE for each node by id. CREATE_DATE
        /// is left alone, and an id with no row changes nothing.
        /// </summary>
        public void updBrowserNodeList(List<BrowserNodeInfo> browserNodeList, SQLiteConnection con)
        {
            SQLiteParameter sp = null;
            SQLiteCommand cmd = null;

            try
            {
                cmd = new SQLiteCommand(@"update SMC_AMAZON_JP_BROWSERNODE set BROWSERNODE_NAME=@browserNodeName, PARENT_NODE_ID=@parentNodeId, ANCESTOR_NODE_ID=@ancestorNodeId, BROWSE_FLAG=@browseFlag, MODIFY_DATE=@modifyDate where BROWSERNODE_ID=@browserNodeId", con);

                sp = new SQLiteParameter();
                sp.ParameterName = "@browserNodeId";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.String;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@browserNodeName";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.String;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@parentNodeId";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.String;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@ancestorNodeId";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.String;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@browseFlag";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.Int32;
                cmd.Parameters.Add(sp);
                sp = new SQLiteParameter();
                sp.ParameterName = "@modifyDate";
                sp.Direction = ParameterDirection.Input;
                sp.DbType = DbType.Int32;
                cmd.Parameters.Add(sp);

                foreach (BrowserNodeInfo info in browserNodeList)
                {
                    //update
                    sp = (SQLiteParameter)cmd.Parameters["@browserNodeId"];
                    sp.Value = info.browserNodeId;
                    sp = (SQLiteParameter)cmd.Parameters["@browserNodeName"];
                    sp.Value = info.browserNodeName;
                    sp = (SQLiteParameter)cmd.Parameters["@parentNodeId"];
                    // Parent and ancestor are written from the linked objects as in
                    // addBrowserNodeList, so a null parentNodeInfo sets the stored parent to NULL.
                    if (info.parentNodeInfo != null)
                    {
                        sp.Value = info.parentNodeInfo.browserNodeId;
                    }
                    else
                    {
                        sp.Value = null;
                    }
                    sp = (SQLiteParameter)cmd.Parameters["@ancestorNodeId"];
                    if (info.ancestor != null)
                    {
                        sp.Value = info.ancestor.browserNodeId;
                    }
                    else
                    {
                        sp.Value = null;
                    }
                    sp = (SQLiteParameter)cmd.Parameters["@browseFlag"];
                    if (info.isBrowsing)
                    {
                        sp.Value = 1;
                    }
                    else
                    {
                        sp.Value = 0;
                    }

                    // Only MODIFY_DATE gets the current time, computed for each node.
                    int nowUnixTime = (int)DateTimeUtils.getUnixTime(System.DateTime.Now);
                    sp = (SQLiteParameter)cmd.Parameters["@modifyDate"];
                    sp.Value = nowUnixTime;

                    cmd.ExecuteNonQuery();

                }

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

        }
    }
}
