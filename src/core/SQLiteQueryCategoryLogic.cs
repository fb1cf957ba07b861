/*
 * Stores query categories in the SMC_QUERY_CATEGORY table of a SQLite database and reads them
 * back. Templates filed under each category are handed to SQLiteQueryTemplateLogic. The entry
 * points insert, insertAll, update and delete each open their own connection, begin a transaction,
 * do their work, and then commit or roll back before closing. insertOnly and the two-argument
 * delete work on a connection the caller has already opened, so a whole category tree can be
 * written or removed inside one transaction. New IDs come from the base-class counter keyed
 * "querycategory" and are formatted by IdUtils.makeCategoryId, and selectList returns a flat list
 * that carries parent IDs only.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// Inherits connect and getIdCounter from SQLiteLogic; every method here that opens a
    /// connection also closes it in its finally block, so no caller is ever handed an open
    /// connection.
    /// </summary>
    public class SQLiteQueryCategoryLogic : SQLiteLogic
    {
        //クエリカテゴリーの登録
        public void insert(SweetMagicQueryCategory category)
        {
            // All handles start as null so the finally block can tell which ones were actually
            // created before a failure and release only those.
            SQLiteConnection con = null;
            SQLiteTransaction trans = null;
            SQLiteParameter param = null;
            SQLiteCommand com = null;

            try
            {
                //DBへ接続する
                con = this.connect();

                //トランザクションを開始する
                trans = con.BeginTransaction();

                //ＩＤ発行用のカウントアップ処理をする
                int no = this.getIdCounter("querycategory", con);
                // The ID is written back onto the caller's object before the insert runs, so after
                // success category.categoryId holds the new ID; if the insert then fails, the
                // object still keeps that ID even though the row was rolled back.
                category.categoryId = IdUtils.makeCategoryId(no);

                //テーブルにデータを登録する
                com = new SQLiteCommand("insert into SMC_QUERY_CATEGORY (CATEGORY_ID, CATEGORY_NAME, PARENT_CATEGORY_ID, CREATE_DATE, MODIFY_DATE) " +
                    "values (@categoryId, @categoryName, @parentCategoryId, @createDate, @modifyDate)", con);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                param.Value = category.categoryId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryName";
                param.Value = category.categoryName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@parentCategoryId";
                // A root category has no parent object and binds a null value here; otherwise the
                // parent's categoryId as it currently stands on the object is stored, so the
                // parent must already carry its ID.
                if (category.parentCategory != null)
                {
                    param.Value = category.parentCategory.categoryId;
                }
                else
                {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                // One timestamp is taken and used for both CREATE_DATE and MODIFY_DATE, so a new
                // row starts with equal dates; the result of getUnixTime is cast to int to match
                // the Int32 parameters.
                int unixDate = (int)DateTimeUtils.getUnixTime(System.DateTime.Now);
                param = new SQLiteParameter();
                param.ParameterName = "@createDate";
                param.Value = unixDate;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@modifyDate";
                param.Value = unixDate;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                com.Parameters.Add(param);

                //SQL文を実行する
                com.ExecuteNonQuery();

                //トランザクションをコミットする
                trans.Commit();
            }
            catch (Exception e)
            {
                //トランザクションをロールバックする
                if (trans != null)
                {
                    // Rollback discards the uncommitted insert, and the exception is thrown again
                    // afterwards so the caller still sees the failure.
                    trans.Rollback();
                }

                //例外を再スローする
                throw e;
            }
            finally
            {
                //トランザクションを開放する
                if (trans != null)
                {
                    // Runs on success and failure alike; the transaction is disposed before the
                    // connection is closed.
                    trans.Dispose();
                }

                //コマンドを開放する
                if (com != null)
                {
                    com.Dispose();
                }

                //コネクションを閉じる
                if (con != null)
                {
                    con.Close();
                }
            }
        }

        //クエリカテゴリー（子要素含む）の登録
        public void insertAll(SweetMagicQueryCategory category)
        {
            SQLiteConnection con = null;
            SQLiteTransaction trans = null;
            SQLiteCommand com = null;

            try
            {
                //DBへ接続する
                con = this.connect();

                //トランザクションを開始する
                trans = con.BeginTransaction();

                // The whole tree goes through insertOnly on this single connection inside one
                // transaction, so every row of the tree commits together.
                this.insertOnly(category, con);

                //トランザクションをコミットする
                trans.Commit();
            }
            catch (Exception e)
            {
                //トランザクションをロールバックする
                if (trans != null)
                {
                    // On a failure part-way through the tree, rows already inserted for earlier
                    // categories and templates are discarded along with the rest.
                    trans.Rollback();
                }

                //例外を再スローする
                throw e;
            }
            finally
            {
                //トランザクションを開放する
                if (trans != null)
                {
                    trans.Dispose();
                }

                //コマンドを開放する
                if (com != null)
                {
                    com.Dispose();
                }

                //コネクションを閉じる
                if (con != null)
                {
                    con.Close();
                }
            }
        }

        //クエリカテゴリー（子要素含む）の登録
        //削除しない
        public void insertOnly(SweetMagicQueryCategory category, SQLiteConnection con)
        {
            // Needs an open connection from the caller and does no transaction handling itself;
            // after the command is disposed, any exception propagates to the caller.
            SQLiteParameter param = null;
            SQLiteCommand com = null;

            try
            {
                //IDカウンタ取得／IDを付与
                int idCounter = this.getIdCounter("querycategory", con);
                // A fresh ID is always assigned, overwriting any categoryId already on the object,
                // unlike the template insert, which keeps a non-empty templateId.
                category.categoryId = IdUtils.makeCategoryId(idCounter);

                //テーブルにデータを登録する
                com = new SQLiteCommand("insert into SMC_QUERY_CATEGORY (CATEGORY_ID, CATEGORY_NAME, PARENT_CATEGORY_ID, CREATE_DATE, MODIFY_DATE) " +
                    "values (@categoryId, @categoryName, @parentCategoryId, @createDate, @modifyDate)", con);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                param.Value = category.categoryId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryName";
                param.Value = category.categoryName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@parentCategoryId";
                // For a child reached through recursion, this reads the parent's categoryId after
                // the parent's own insertOnly has assigned it, provided parentCategory refers to
                // that same object.
                if (category.parentCategory != null)
                {
                    param.Value = category.parentCategory.categoryId;
                }
                else
                {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                int unixDate = (int)DateTimeUtils.getUnixTime(System.DateTime.Now);
                param = new SQLiteParameter();
                param.ParameterName = "@createDate";
                param.Value = unixDate;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@modifyDate";
                param.Value = unixDate;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                com.Parameters.Add(param);

                //SQL文を実行する
                com.ExecuteNonQuery();
            }
            finally
            {
                //コマンドを開放する
                if (com != null)
                {
                    com.Dispose();
                }
            }

            // Templates are handled only after the category row exists and its new categoryId is
            // on the object, so a template whose category points at this object stores the new ID.
            SQLiteQueryTemplateLogic logic = new SQLiteQueryTemplateLogic();
            foreach (SweetMagicQueryTemplate template in category.templates)
            {
                logic.insertOnly(template, con);
                // The template's file is saved right after its row is inserted; if saveToFile
                // throws, the exception leaves this method, and under insertAll the rows are
                // rolled back while files already saved stay on disk.
                template.saveToFile();
            }

            // Children are inserted depth-first after the parent and its templates, so IDs follow
            // that order: a root with two children, the first of which has one child, gets IDs in
            // the order root, first child, grandchild, second child.
            foreach (SweetMagicQueryCategory child in category.children)
            {
                this.insertOnly(child, con);
            }
        }

        //クエリカテゴリーの更新
        public int update(SweetMagicQueryCategory category)
        {
            SQLiteConnection con = null;
            SQLiteTransaction trans = null;
            SQLiteParameter param = null;
            SQLiteCommand com = null;

            try
            {
                //DBへ接続する
                con = this.connect();

                //トランザクションを開始する
                trans = con.BeginTransaction();

                // Only the name, the parent and MODIFY_DATE are changed; CREATE_DATE and
                // CATEGORY_ID keep their stored values, and the row is found by the categoryId
                // already on the object.
                com = new SQLiteCommand("update SMC_QUERY_CATEGORY set CATEGORY_NAME=@categoryName, PARENT_CATEGORY_ID=@parentCategoryId, MODIFY_DATE=@modifyDate " +
                    "where CATEGORY_ID=@categoryId", con);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                // If no row has this CATEGORY_ID, ExecuteNonQuery returns 0 and the commit still
                // runs, so callers detect a missing row only through the returned count.
                param.Value = category.categoryId;
                param.Direction = ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryName";
                param.Value = category.categoryName;
                param.Direction = ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@parentCategoryId";
                // Setting parentCategory to null turns the row into a root; moving a category
                // rewrites only this one column, so its children keep pointing at it.
                if (category.parentCategory != null)
                {
                    param.Value = category.parentCategory.categoryId;
                }
                else
                {
                    param.Value = null;
                }
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                com.Parameters.Add(param);

                int unixDate = (int)DateTimeUtils.getUnixTime(System.DateTime.Now);
                param = new SQLiteParameter();
                param.ParameterName = "@modifyDate";
                param.Value = unixDate;
                param.Direction = System.Data.ParameterDirection.Input;
                param.DbType = System.Data.DbType.Int32;
                com.Parameters.Add(param);

                //SQL文を実行する
                int ret = com.ExecuteNonQuery();

                //トランザクションをコミットする
                trans.Commit();

                //影響を受けた行数を返却する
                return ret;
            }
            catch (Exception e)
            {
                //トランザクションをロールバックする
                if (trans != null)
                {
                    trans.Rollback();
                }

                //例外を再スローする
                throw e;
            }
            finally
            {
                //トランザクションを開放する
                if (trans != null)
                {
                    trans.Dispose();
                }

                //コマンドを開放する
                if (com != null)
                {
                    com.Dispose();
                }

                //コネクションを閉じる
                if (con != null)
                {
                    con.Close();
                }
            }
        }

        //クエリカテゴリーの削除
        public void delete(SweetMagicQueryCategory category)
        {
            // Opens its own connection and transaction and passes them to the two-argument
            // overload, so the whole subtree's rows are removed or kept together.
            SQLiteConnection con = null;
            SQLiteTransaction trans = null;

            try
            {
                //DBへ接続する
                con = this.connect();

                //トランザクションを開始する
                trans = con.BeginTransaction();

                this.delete(category, con);

                //トランザクションをコミットする
                trans.Commit();
            }
            catch (Exception e)
            {
                //トランザクションをロールバックする
                if (trans != null)
                {
                    // Template files deleted before the failure are not restored by this rollback;
                    // only rows come back.
                    trans.Rollback();
                }

                //例外を再スローする
                throw e;
            }
            finally
            {
                //トランザクションを開放する
                if (trans != null)
                {
                    trans.Dispose();
                }

                //コネクションを閉じる
                if (con != null)
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Deletes bottom-up on the caller's open connection, with no transaction handling of its
        /// own: descendants first, then this category's templates, then any remaining template
        /// rows, and finally the category row, so rows listed in the object tree go before the
        /// category they belong to.
        /// </summary>
        public void delete(SweetMagicQueryCategory category, SQLiteConnection con)
        {
            SQLiteParameter param = null;
            SQLiteCommand com = null;

            //子要素を全削除する
            foreach (SweetMagicQueryCategory child in category.children)
            {
                // Recursion follows the in-memory children list, not the table, so only
                // descendants loaded into that list are removed.
                this.delete(child, con);
            }

            //テンプレートを削除する
            SQLiteQueryTemplateLogic logic = new SQLiteQueryTemplateLogic();
            foreach (SweetMagicQueryTemplate template in category.templates)
            {
                // Each template is deleted through SQLiteQueryTemplateLogic, which also removes
                // its file from disk when one exists.
                logic.delete(template, con);
            }

            try
            {
                //削除用のパラメータセット
                param = new SQLiteParameter();
                // One parameter object is shared by both commands below, because both match on the
                // same category ID.
                param.ParameterName = "@categoryId";
                param.Value = category.categoryId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;

                //テンプレートを削除する
                com = new SQLiteCommand("delete from SMC_QUERY_TEMPLATE where FK_CATEGORY_ID=@categoryId", con);
                com.Parameters.Add(param);
                com.ExecuteNonQuery();

                //カテゴリを削除する
                com = new SQLiteCommand("delete from SMC_QUERY_CATEGORY where CATEGORY_ID=@categoryId", con);
                // The category row goes last, after every template row pointing at it has been
                // removed.
                com.Parameters.Add(param);
                com.ExecuteNonQuery();
            }
            finally
            {
                //コマンドを開放する
                if (com != null)
                {
                    com.Dispose();
                }
            }
        }

        //クエリカテゴリー一覧を取得する（プロパティ：テンプレートは未使用）
        public List<SweetMagicQueryCategory> selectList()
        {
            // Builds a flat list in reader order; each entry carries parentCategoryId as a string
            // but no parentCategory, children or templates, so linking the tree is left to the
            // caller.
            List<SweetMagicQueryCategory> list = new List<SweetMagicQueryCategory>();
            SQLiteConnection con = null;
            SQLiteCommand com = null;
            SQLiteDataReader dr = null;

            try
            {
                //DBへ接続する
                con = this.connect();

                //SQL文を作成する
                com = con.CreateCommand();
                com.CommandText = "select CATEGORY_ID, CATEGORY_NAME, PARENT_CATEGORY_ID, " +
                    "CREATE_DATE, MODIFY_DATE from SMC_QUERY_CATEGORY";

                //SQL文を実行する
                dr = com.ExecuteReader();

                //レコードを読み込む
                while (dr.Read())
                {
                    SweetMagicQueryCategory category = new SweetMagicQueryCategory();

                    category.categoryId = dr.GetString(0);
                    category.categoryName = dr.GetString(1);
                    // Only PARENT_CATEGORY_ID is checked for NULL; root categories come back with
                    // parentCategoryId set to null.
                    if (dr.IsDBNull(2))
                    {
                        category.parentCategoryId = null;
                    }
                    else
                    {
                        category.parentCategoryId = dr.GetString(2);
                    }

                    list.Add(category);
                }
            }
            finally
            {
                //データリードオブジェクトを閉じる
                if (dr != null)
                {
                    // The reader is closed before the command and the connection are released.
                    dr.Close();
                    dr.Dispose();
                }

                //コマンドを開放する
                if (com != null)
                {
                    com.Dispose();
                }

                //コネクションを閉じる
                if (con != null)
                {
                    con.Close();
                }
            }

            //クエリカテゴリーの一覧を返却する
            return list;
        }
    }
}
