/*
 * Stores query templates in the SMC_QUERY_TEMPLATE table and reads them back, pairing each row
 * with a file on disk named by TEMPLATE_FILE. As in the category logic, the one-argument insert
 * and delete open a connection, start a transaction and call the insertOnly or two-argument delete
 * overload that works on a caller's connection. The category logic calls those overloads directly
 * so that templates share its transaction. update runs in its own transaction and returns the
 * affected row count, while selectList and select read rows without one. Deletion also removes the
 * template's file, but no method here writes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// Relies on connect and getIdCounter from SQLiteLogic; new template IDs use the counter key
    /// "query", separate from the "querycategory" key used for categories.
    /// </summary>
    public class SQLiteQueryTemplateLogic : SQLiteLogic
    {
        //テンプレートの登録
        public void insert(SweetMagicQueryTemplate template)
        {
            // insert wraps insertOnly in a transaction but does not call saveToFile, so writing
            // the template's file is up to the caller.
            SQLiteConnection con = null;
            SQLiteTransaction trans = null;

            try
            {
                //DBへ接続する
                con = this.connect();

                //トランザクションを開始する
                trans = con.BeginTransaction();

                this.insertOnly(template, con);

                //トランザクションをコミットする
                trans.Commit();
            }
            catch (Exception e)
            {
                //トランザクションをロールバックする
                if (trans != null)
                {
                    // A failed insert leaves no row, but a templateId generated by insertOnly
                    // stays on the object, so a retry reuses that ID instead of drawing a new one.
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
        /// Works on an open connection supplied by the caller and does no transaction handling; it
        /// is reached from insert and from the category tree insert.
        /// </summary>
        public void insertOnly(SweetMagicQueryTemplate template, SQLiteConnection con)
        {
            SQLiteParameter param = null;
            SQLiteCommand com = null;

            try
            {
                //IDカウンタ取得／IDを付与
                if (template.templateId == null || template.templateId.Length == 0)
                {
                    // A new ID is drawn only when templateId is null or has length zero; a
                    // template that already has an ID is inserted under that ID unchanged.
                    int idCounter = this.getIdCounter("query", con);
                    template.templateId = IdUtils.makeQueryTemplateId(idCounter);
                }

                //テーブルにデータを登録する
                com = new SQLiteCommand("insert into SMC_QUERY_TEMPLATE (TEMPLATE_ID, TEMPLATE_NAME, TEMPLATE_FILE, FK_CATEGORY_ID, CREATE_DATE, MODIFY_DATE) " +
                    "values (@templateId, @templateName, @templateFile, @categoryId, @createDate, @modifyDate)", con);

                param = new SQLiteParameter();
                param.ParameterName = "@templateId";
                param.Value = template.templateId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@templateName";
                param.Value = template.templateName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@templateFile";
                // TEMPLATE_FILE stores fileName as given; delete later uses the same string as a
                // file path.
                param.Value = template.fileName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                // A template without a category binds null for FK_CATEGORY_ID, so the category
                // delete's FK_CATEGORY_ID sweep never reaches it.
                if (template.category != null)
                {
                    param.Value = template.category.categoryId;
                }
                else
                {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                // The same timestamp fills CREATE_DATE and MODIFY_DATE for a new row.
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
        }

        //テンプレートの更新
        public int update(SweetMagicQueryTemplate template)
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

                // Every column except TEMPLATE_ID and CREATE_DATE is overwritten, including the
                // category link and the file name; the file itself is neither moved nor rewritten
                // here.
                com = new SQLiteCommand("update SMC_QUERY_TEMPLATE set TEMPLATE_NAME=@templateName,TEMPLATE_FILE=@templateFile, FK_CATEGORY_ID=@categoryId, MODIFY_DATE=@modifyDate " +
                    "where TEMPLATE_ID=@templateId", con);

                param = new SQLiteParameter();
                param.ParameterName = "@templateId";
                // The row is found by the templateId on the object; if none matches, 0 rows are
                // affected, the commit still happens and 0 is returned.
                param.Value = template.templateId;
                param.Direction = ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@templateName";
                param.Value = template.templateName;
                param.Direction = ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@templateFile";
                param.Value = template.fileName;
                param.Direction = ParameterDirection.Input;
                param.DbType = System.Data.DbType.String;
                com.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                if (template.category != null)
                {
                    param.Value = template.category.categoryId;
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

        //テンプレートの削除
        public void delete(SweetMagicQueryTemplate template)
        {
            // Gives the two-argument overload its own connection and transaction.
            SQLiteConnection con = null;
            SQLiteTransaction trans = null;

            try
            {
                //DBへ接続する
                con = this.connect();

                //トランザクションを開始する
                trans = con.BeginTransaction();

                this.delete(template, con);

                //トランザクションをコミットする
                trans.Commit();
            }
            catch (Exception e)
            {
                //トランザクションをロールバックする
                if (trans != null)
                {
                    // Rollback restores the row but not a file the overload has already deleted.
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
        /// Removes the row first and then the file, both through the caller's connection; if the
        /// row delete throws, the file is left untouched.
        /// </summary>
        public void delete(SweetMagicQueryTemplate template, SQLiteConnection con)
        {
            SQLiteParameter param = null;
            SQLiteCommand com = null;

            try
            {
                //テンプレートを削除する
                com = new SQLiteCommand("delete from SMC_QUERY_TEMPLATE where TEMPLATE_ID=@templateId", con);
                param = new SQLiteParameter();
                param.ParameterName = "@templateId";
                param.Value = template.templateId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                com.ExecuteNonQuery();

                //ファイルを削除する
                if (File.Exists(template.fileName))
                {
                    // The existence check skips a file that is already gone; fileName is used as a
                    // path exactly as stored, so a relative name resolves against the process's
                    // current directory.
                    File.Delete(template.fileName);
                }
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

        //テンプレート一覧を取得する
        public List<SweetMagicQueryTemplate> selectList()
        {
            // Returns every template row in reader order, with categoryId taken from
            // FK_CATEGORY_ID but no category object attached; file contents are not read.
            List<SweetMagicQueryTemplate> list = new List<SweetMagicQueryTemplate>();
            SQLiteConnection con = null;
            SQLiteDataReader dr = null;
            SQLiteCommand com = null;

            try
            {
                //DBへ接続する
                con = this.connect();

                //SQL文を作成する
                com = con.CreateCommand();
                com.CommandText = "select TEMPLATE_ID, TEMPLATE_NAME, TEMPLATE_FILE, FK_CATEGORY_ID, " +
                    "CREATE_DATE, MODIFY_DATE from SMC_QUERY_TEMPLATE";

                //SQL文を実行する
                dr = com.ExecuteReader();

                //レコードを読み込む
                while (dr.Read())
                {
                    SweetMagicQueryTemplate template = new SweetMagicQueryTemplate();

                    template.templateId = dr.GetString(0);
                    template.templateName = dr.GetString(1);
                    template.fileName = dr.GetString(2);
                    // FK_CATEGORY_ID may be NULL for uncategorised templates, so it is checked
                    // before GetString is called.
                    if (dr.IsDBNull(3))
                    {
                        template.categoryId = null;
                    }
                    else
                    {
                        template.categoryId = dr.GetString(3);
                    }

                    list.Add(template);
                }
            }
            finally
            {
                //データリードオブジェクトを閉じる
                if (dr != null)
                {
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

            //テンプレート問い合わせ文の一覧を返却する
            return list;
        }

        //テンプレートの表示
        public SweetMagicQueryTemplate select(String templateId)
        {
            // template stays null unless a row matches, so an unknown ID yields null rather than
            // an exception.
            SweetMagicQueryTemplate template = null;
            SQLiteParameter param = null;
            SQLiteConnection con = null;
            SQLiteCommand com = null;
            SQLiteDataReader dr = null;

            try
            {
                //DBへ接続する
                con = this.connect();

                //SQL文を作成する
                com = con.CreateCommand();
                com.CommandText = "select TEMPLATE_ID, TEMPLATE_NAME, TEMPLATE_FILE, FK_CATEGORY_ID, " +
                    "CREATE_DATE, MODIFY_DATE from SMC_QUERY_TEMPLATE where TEMPLATE_ID=@templateId";
                param = new SQLiteParameter();
                param.ParameterName = "@templateId";
                param.Value = templateId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                com.Parameters.Add(param);

                //SQL文を実行する
                dr = com.ExecuteReader();

                //レコードを読み込む
                if (dr.Read())
                {
                    // Only the first row returned by the reader is read into the result.
                    template = new SweetMagicQueryTemplate();
                    template.templateId = dr.GetString(0);
                    template.templateName = dr.GetString(1);
                    template.fileName = dr.GetString(2);
                    if (dr.IsDBNull(3))
                    {
                        template.categoryId = null;
                    }
                    else
                    {
                        template.categoryId = dr.GetString(3);
                    }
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

            // Returned only after all handles have been released in the finally block.
            return template;
        }
    }
}
