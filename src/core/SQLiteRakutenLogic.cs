/*
 * Loads the genre rows for one of two tables, SMC_RAKUTEN_GENREINFO or SMC_RAKUTENBOOKS_GENREINFO,
 * and writes changes back to it. The queryType fixed in the constructor picks the table in every
 * method. getGenreInfo reads all rows, links them into a tree under a synthetic root built by
 * createShopRootGenreInfo or createBooksRootGenreInfo, and deletes rows whose parent cannot be
 * found. update wraps addGenreInfoList, updGenreInfoList and deleteGenreInfoList in one
 * transaction. Those three methods only run commands on a connection the caller has already
 * opened, so the caller controls the transaction and closing the connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;

using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.utils;
using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// 楽天用DBアクセスロジッククラス
    /// </summary>
    public class SQLiteRakutenLogic : SQLiteLogic
    {
        #region フィールド
        /// <summary>
        /// クエリ種別
        /// </summary>
        private SweetMagicQueryType queryType;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="queryType">クエリ種別</param>
        public SQLiteRakutenLogic(SweetMagicQueryType queryType)
            : base()
        {

            // The query type is set once per instance and never changes. Every query method
            // switches on it, so a single instance always works against the same table.
            this.queryType = queryType;
        }
        #endregion

        #region ジャンル情報取得
        /// <summary>
        /// 楽天ジャンル情報を取得する
        /// </summary>
        /// <returns>楽天ジャンル情報</returns>
        public RakutenGenreInfo getGenreInfo()
        {
            // This is the method's return value. It stays null until the switch builds a root, so
            // the method returns null if the failure happens before that point.
            RakutenGenreInfo rootGenreInfo = null;
            // Every row is collected here before any linking starts, so a child row can find its
            // parent even when the parent row comes later in the result set.
            List<RakutenGenreInfo> list = new List<RakutenGenreInfo>();
            // Collects rows whose parent is neither the synthetic root nor any other loaded row;
            // these rows are deleted after the tree is built.
            List<RakutenGenreInfo> rootErrList = new List<RakutenGenreInfo>();

            SQLiteConnection con = null;
            SQLiteCommand cmd = null;
            SQLiteDataReader dataReader = null;
            SQLiteTransaction tran = null;
            try
            {
                // connect comes from the SQLiteLogic base. The connection it returns is closed in
                // the finally block whether or not the method succeeds.
                con = this.connect();

                cmd = con.CreateCommand();
                //楽天のクエリー種別によりジャンル情報用ツリーのルートを作成し、DBアクセスSQLを作成する
                switch (this.queryType)
                {
                    // Each table has its own root id, and the tree code later matches
                    // PARENT_GENRE_ID against that id, so the root and the SQL must always be
                    // chosen together.
                    case SweetMagicQueryType.rakuten:
                        //楽天Webサービス
                        rootGenreInfo = this.createShopRootGenreInfo();
                        cmd.CommandText = "select GENRE_ID, GENRE_NAME, PARENT_GENRE_ID, GENRE_LEVEL, BROWSE_FLAG, CREATE_DATE, MODIFY_DATE from SMC_RAKUTEN_GENREINFO";
                        break;
                    case SweetMagicQueryType.rakuten_books:
                        //楽天Booksレシピ
                        rootGenreInfo = this.createBooksRootGenreInfo();
                        cmd.CommandText = "select GENRE_ID, GENRE_NAME, PARENT_GENRE_ID, GENRE_LEVEL, BROWSE_FLAG, CREATE_DATE, MODIFY_DATE from SMC_RAKUTENBOOKS_GENREINFO";
                        break;
                }

                // The columns are read by position, so the order of the select list must match the
                // indexes 0 to 4 used below.
                dataReader = cmd.ExecuteReader();

                while (dataReader.Read())
                {
                    RakutenGenreInfo wrk = new RakutenGenreInfo();

                    wrk.genreId = dataReader.GetString(0);
                    wrk.genreName = dataReader.GetString(1);
                    // A NULL parent becomes null. That matches neither the root id nor any row's
                    // GENRE_ID, so such a row always ends up in rootErrList and is deleted.
                    if (dataReader.IsDBNull(2) == true)
                    {
                        wrk.parentGenreId = null;
                    }
                    else
                    {
                        wrk.parentGenreId = dataReader.GetString(2);
                    }
                    wrk.genreLevel = dataReader.GetInt32(3);
                    // Any non-zero BROWSE_FLAG counts as browsing. The write methods only ever
                    // store 1 or 0.
                    int browseFlag = dataReader.GetInt32(4);
                    if (browseFlag == 0)
                    {
                        wrk.isBrowsing = false;
                    }
                    else
                    {
                        wrk.isBrowsing = true;
                    }

                    list.Add(wrk);

                }


                //親子関係を作成

                for (int i = 0; i < list.Count; i++)
                {
                    // Each row is linked to its parent. Example with root "0" and rows A(id "1",
                    // parent "0"), B(id "2", parent "1") and C(id "3", parent "9"): A goes under
                    // the root, B goes under A, and C has no match, so it goes to rootErrList.
                    RakutenGenreInfo wrkTree = list[i];
                    // This stays null until a parent is found. The synthetic root is checked
                    // first, and only after that are the other loaded rows scanned.
                    RakutenGenreInfo wrkRoot = null;

                    //ルートジャンルか
                    if (rootGenreInfo.genreId.Equals(wrkTree.parentGenreId))
                    {
                        wrkRoot = rootGenreInfo;
                    }

                    if (wrkRoot != null)
                    {
                        wrkRoot.children.Add(wrkTree);
                        wrkTree.parentGenreInfo = wrkRoot;
                    }
                    else
                    {
                        //DBから抽出したデータをループ
                        foreach (RakutenGenreInfo wrkRoot2 in list)
                        {
                            // Skipping the row itself stops a row whose parent id equals its own
                            // id from becoming its own parent. Such a row is kept only if another
                            // row has the same id.
                            if (wrkTree == wrkRoot2)
                            {
                                //同じオブジェクト
                                continue;
                            }

                            // The static string.Equals accepts a null parent id. The first match
                            // wins, so when two rows share an id, children attach to the earlier
                            // one.
                            if (string.Equals(wrkTree.parentGenreId, wrkRoot2.genreId))
                            {
                                wrkRoot = wrkRoot2;
                                break;
                            }
                        }

                        if (wrkRoot != null)
                        {
                            wrkRoot.children.Add(wrkTree);
                            wrkTree.parentGenreInfo = wrkRoot;
                        }
                        else
                        {
                            // Rows below an orphan still attach to that orphan object, because it
                            // is in the list. They are therefore not reachable from the returned
                            // root, but they are not deleted.
                            rootErrList.Add(wrkTree);
                        }
                    }
                }

                // The delete runs in its own transaction, only when orphans exist. The orphan
                // objects stay linked to nothing in the returned tree.
                if (rootErrList.Count > 0)
                {
                    //不正データを削除する

                    tran = con.BeginTransaction();
                    // This calls the same delete used by update. It deletes by GENRE_ID only, so
                    // the orphans' descendants stay in the table.
                    this.deleteGenreInfoList(rootErrList, con);
                    tran.Commit();
                }

            }
            catch
            {
                // The exception is not rethrown, so the caller still gets rootGenreInfo, which may
                // be partly linked or null. A rollback happens only when the failure occurs after
                // the delete transaction has begun.
                if (tran != null)
                {
                    //ロールバック
                    tran.Rollback();
                }
            }
            finally
            {
                // Resources are released in reverse order of acquisition: transaction, reader,
                // command, and then the connection.
                if (tran != null)
                {
                    tran.Dispose();
                    tran = null;
                }

                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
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

            return rootGenreInfo;
        }
        #endregion

        #region ジャンル情報追加
        /// <summary>
        /// ルートジャンル情報を作成する
        /// </summary>
        /// <returns>ウェブサービス用ルートジャンル情報</returns>
        public RakutenGenreInfo createShopRootGenreInfo()
        {
            // This builds an in-memory node with no level and no parent. A top-level row is linked
            // here only when its PARENT_GENRE_ID is exactly the string "0".
            RakutenGenreInfo wrk = new RakutenGenreInfo();

            wrk.genreName = "ルートジャンル";
            wrk.genreId = "0";

            return wrk;
        }

        /// <summary>
        /// ルートジャンル情報を作成する
        /// </summary>
        /// <returns>Booksレシピ用ルートジャンル情報</returns>
        public RakutenGenreInfo createBooksRootGenreInfo()
        {
            // The comparison is an exact string match, so the books table's top-level rows must
            // carry "000"; "0" or "00" would not match.
            RakutenGenreInfo wrk = new RakutenGenreInfo();

            wrk.genreId = "000";
            wrk.genreName = "ルートジャンル";

            return wrk;
        }
        #endregion

        #region データベース操作
        /// <summary>
        /// ジャンル情報DB更新
        /// </summary>
        /// <param name="addGenreList">追加リスト</param>
        /// <param name="updGenreList">更新リスト</param>
        /// <param name="delGenreList">削除リスト</param>
        public void update(List<RakutenGenreInfo> addGenreList, List<RakutenGenreInfo> updGenreList, List<RakutenGenreInfo> delGenreList)
        {
            SQLiteConnection con = null;
            SQLiteTransaction tran = null;
            try
            {
                con = this.connect();

                // A single transaction spans the add, update and delete steps, so they either all
                // commit or all roll back together.
                tran = con.BeginTransaction();

                // The steps run in a fixed order: add, then update, then delete. A null or empty
                // list skips its step without touching the database.
                if ((addGenreList != null) &&
                    (addGenreList.Count > 0))
                {
                    //追加データを処理する
                    this.addGenreInfoList(addGenreList, con);
                }

                if ((updGenreList != null) &&
                    (updGenreList.Count > 0))
                {
                    //更新データを処理する
                    this.updGenreInfoList(updGenreList, con);
                }

                if ((delGenreList != null) &&
                    (delGenreList.Count > 0))
                {
                    //削除データを処理する
                    this.deleteGenreInfoList(delGenreList, con);
                }

                //正常終了したらコミットする
                tran.Commit();
            }
            catch (Exception ex)
            {
                // Here tran is only null when connect or BeginTransaction itself failed. The
                // exception is rethrown to the caller after the rollback.
                if (tran != null)
                {
                    //ロールバック
                    tran.Rollback();
                }
                throw ex;
            }
            finally
            {
                // The connection is closed here on success and on failure, so callers must not
                // reuse it after update returns.
                if (tran != null)
                {
                    tran.Dispose();
                }

                if (con != null)
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// ジャンル情報を追加する
        /// </summary>
        /// <param name="genreList">ジャンル情報リスト</param>
        /// <param name="con">DBコネクション</param>
        public void addGenreInfoList(List<RakutenGenreInfo> genreList, SQLiteConnection con)
        {
            // The caller must pass an open connection. Each statement runs on that connection, so
            // it takes part in any transaction the caller began on it.
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;
            try
            {
                //ジャンルマスタ
                switch (queryType)
                {
                    case SweetMagicQueryType.rakuten:
                        //楽天Webサービス
                        cmd = new SQLiteCommand("insert into SMC_RAKUTEN_GENREINFO (GENRE_ID, GENRE_NAME, PARENT_GENRE_ID, GENRE_LEVEL, BROWSE_FLAG, CREATE_DATE, MODIFY_DATE) values (@genreId, @genreName, @parentGenreId, @genreLevel, @browseFlag, @createDate, @modifyDate)", con);
                        break;
                    case SweetMagicQueryType.rakuten_books:
                        //楽天Booksレシピ
                        cmd = new SQLiteCommand("insert into SMC_RAKUTENBOOKS_GENREINFO (GENRE_ID, GENRE_NAME, PARENT_GENRE_ID, GENRE_LEVEL, BROWSE_FLAG, CREATE_DATE, MODIFY_DATE) values (@genreId, @genreName, @parentGenreId, @genreLevel, @browseFlag, @createDate, @modifyDate)", con);
                        break;
                }
                // The seven parameters are created once and reused for every row. Their names must
                // match the placeholders in both insert statements.
                param = new SQLiteParameter();
                param.ParameterName = "@genreId";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@genreName";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@parentGenreId";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@genreLevel";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.Int32;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@browseFlag";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.Int32;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@createDate";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.Int32;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@modifyDate";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.Int32;
                cmd.Parameters.Add(param);

                // Each item becomes one insert. If one insert fails, the exception leaves the
                // loop; the earlier rows then depend on the caller's transaction.
                foreach (RakutenGenreInfo info in genreList)
                {
                    //
                    // データ作成
                    //
                    param = cmd.Parameters["@genreId"];
                    param.Value = info.genreId;

                    param = cmd.Parameters["@genreName"];
                    param.Value = info.genreName;

                    param = cmd.Parameters["@parentGenreId"];
                    // The parent id comes from the linked parentGenreInfo object, not from the
                    // parentGenreId field. A child of the synthetic root therefore stores "0" or
                    // "000", which getGenreInfo matches again on the next read.
                    if (info.parentGenreInfo != null)
                    {
                        param.Value = info.parentGenreInfo.genreId;
                    }
                    else
                    {
                        // A node with no linked parent object gets a null value here, even if its
                        // parentGenreId field is set.
                        param.Value = null;
                    }

                    param = cmd.Parameters["@genreLevel"];
                    param.Value = info.genreLevel;

                    param = cmd.Parameters["@browseFlag"];
                    // The flag is stored as 1 or 0, matching the non-zero test in getGenreInfo.
                    if (info.isBrowsing == true)
                    {
                        param.Value = 1;
                    }
                    else
                    {
                        param.Value = 0;
                    }

                    // The time is read once per row, so rows in one batch can get different
                    // values. Within a single row, CREATE_DATE and MODIFY_DATE are always equal.
                    int intNowTime = (int)DateTimeUtils.getUnixTime(System.DateTime.Now);

                    param = cmd.Parameters["@createDate"];
                    param.Value = intNowTime;

                    param = cmd.Parameters["@modifyDate"];
                    param.Value = intNowTime;

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Only the command is disposed here. The connection belongs to the caller and is
                // left open.
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// ジャンル情報を更新する
        /// </summary>
        /// <param name="genreList">ジャンル情報リスト</param>
        /// <param name="con">DBコネクション</param>
        public void updGenreInfoList(List<RakutenGenreInfo> genreList, SQLiteConnection con)
        {
            // The rows are matched on GENRE_ID, so an id itself cannot be changed this way.
            // CREATE_DATE is left untouched, and an id with no matching row updates nothing, since
            // the affected count is not checked.
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;
            try
            {
                //ジャンルマスタ
                switch (queryType)
                {
                    case SweetMagicQueryType.rakuten:
                        //楽天Webサービス
                        cmd = new SQLiteCommand("update SMC_RAKUTEN_GENREINFO set GENRE_NAME=@genreName, PARENT_GENRE_ID=@parentGenreId, GENRE_LEVEL=@genreLevel, BROWSE_FLAG=@browseFlag, MODIFY_DATE=@modifyDate where GENRE_ID=@genreId", con);
                        break;
                    case SweetMagicQueryType.rakuten_books:
                        //楽天Booksレシピ
                        cmd = new SQLiteCommand("update SMC_RAKUTENBOOKS_GENREINFO set GENRE_NAME=@genreName, PARENT_GENRE_ID=@parentGenreId, GENRE_LEVEL=@genreLevel, BROWSE_FLAG=@browseFlag, MODIFY_DATE=@modifyDate where GENRE_ID=@genreId", con);
                        break;
                }
                // There are six parameters here; the update has no @createDate.
                param = new SQLiteParameter();
                param.ParameterName = "@genreId";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@genreName";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@parentGenreId";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@genreLevel";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.Int32;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@browseFlag";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.Int32;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@modifyDate";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.Int32;
                cmd.Parameters.Add(param);

                foreach (RakutenGenreInfo info in genreList)
                {
                    //
                    // データ作成
                    //
                    param = cmd.Parameters["@genreId"];
                    param.Value = info.genreId;

                    param = cmd.Parameters["@genreName"];
                    param.Value = info.genreName;

                    param = cmd.Parameters["@parentGenreId"];
                    // As in the insert, the parent id comes from the linked parent object, and an
                    // item with no parent object gets null.
                    if (info.parentGenreInfo != null)
                    {
                        param.Value = info.parentGenreInfo.genreId;
                    }
                    else
                    {
                        param.Value = null;
                    }

                    param = cmd.Parameters["@genreLevel"];
                    param.Value = info.genreLevel;

                    param = cmd.Parameters["@browseFlag"];
                    if (info.isBrowsing == true)
                    {
                        param.Value = 1;
                    }
                    else
                    {
                        param.Value = 0;
                    }

                    // Only MODIFY_DATE is refreshed, with the time read for this row.
                    int intNowTime = (int)DateTimeUtils.getUnixTime(System.DateTime.Now);

                    param = cmd.Parameters["@modifyDate"];
                    param.Value = intNowTime;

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
        /// ジャンル情報を削除する
        /// </summary>
        /// <param name="genreList">ジャンル情報リスト</param>
        /// <param name="con">DBコネクション</param>
        public void deleteGenreInfoList(List<RakutenGenreInfo> genreList, SQLiteConnection con)
        {
            SQLiteParameter param = null;
            // The delete is matched on GENRE_ID alone. Rows that point to a deleted id as their
            // parent are kept, and getGenreInfo treats them as orphans on the next read.
            SQLiteCommand cmd = null;
            try
            {
                //ジャンルマスタ
                switch (queryType)
                {
                    case SweetMagicQueryType.rakuten:
                        //楽天Webサービス
                        cmd = new SQLiteCommand("delete from SMC_RAKUTEN_GENREINFO where GENRE_ID=@genreId", con);
                        break;
                    case SweetMagicQueryType.rakuten_books:
                        //楽天Booksレシピ
                        cmd = new SQLiteCommand("delete from SMC_RAKUTENBOOKS_GENREINFO where GENRE_ID=@genreId", con);
                        break;
                }
                // A single parameter is bound once and its value is replaced for each item.
                param = new SQLiteParameter();
                param.ParameterName = "@genreId";
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                cmd.Parameters.Add(param);

                foreach (RakutenGenreInfo info in genreList)
                {
                    //
                    // データ作成
                    //
                    param.Value = info.genreId;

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
        #endregion
    }
}
