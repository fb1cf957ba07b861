/*
 * Stores content templates as rows of SMC_CONTENT_TEMPLATE in SQLite, reads them back, and on
 * delete removes each template's content file from disk. As with categories, the public methods
 * without a connection parameter open one with connect() and wrap the work in a transaction. On
 * failure they roll back and rethrow. insertOnly and delete(template, con) instead run on a
 * connection and transaction owned by the caller, and SQLiteContentCategoryLogic uses them for
 * templates inside its tree-wide transactions. Reads return flat objects that carry the category
 * only as a categoryId string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.Xml.Serialization;
using EvroLin.SweetMagic.utils;
using EvroLin.SweetMagic.data;


namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// コンテンツテンプレートのロジックです。
    /// </summary>
    public class SQLiteContentTemplateLogic : SQLiteLogic
    {
        /// <summary>
        /// 新規登録します。
        /// </summary>
        /// <param name="template">コンテンツテンプレート</param>
        public void insert(SweetMagicContentTemplate template)
        {
            // Wraps insertOnly in its own connection and transaction so a single template can be
            // stored alone; it rolls back and rethrows on failure and closes the connection in
            // every case.
            SQLiteConnection con = null;
            SQLiteTransaction tran = null;
            try
            {
                con = connect();
                tran = con.BeginTransaction();
                insertOnly(template, con);
                tran.Commit();
            }
            catch (Exception e)
            {
                if (tran != null) tran.Rollback();
                throw e;
            }
            finally
            {
                if (tran != null) tran.Dispose();
                if (con != null) con.Close();
            }
        }

        /// <summary>
        /// 新規登録します。
        /// </summary>
        /// <param name="template">コンテンツテンプレート</param>
        public void insertOnly(SweetMagicContentTemplate template, SQLiteConnection con)
        {
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;
            try
            {
                // A template that already has a non-empty templateId keeps it and is inserted
                // under that id. Only a null or empty id is replaced, by one built with
                // IdUtils.makeActionTemplateId from getIdCounter under the key "content". The new
                // id is written back onto the object.
                if (template.templateId == null || template.templateId.Length == 0)
                {
                    int id = getIdCounter("content", con);
                    template.templateId = IdUtils.makeActionTemplateId(id);
                }
                // TEMPLATE_FILE stores contentFileName as given; delete later uses the same value
                // as a file path.
                cmd = new SQLiteCommand("insert into SMC_CONTENT_TEMPLATE (TEMPLATE_ID, TEMPLATE_NAME, TEMPLATE_FILE, FK_CATEGORY_ID, CREATE_DATE, MODIFY_DATE) values (@templateId, @templateName, @templateFile, @categoryId, @createDate, @modifyDate)", con);

                param = new SQLiteParameter();
                param.ParameterName = "@templateId";
                param.Value = template.templateId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@templateName";
                param.Value = template.templateName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@templateFile";
                param.Value = template.contentFileName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                // Without a category object FK_CATEGORY_ID is stored as NULL; only
                // template.category is consulted here, not the categoryId string that selectList
                // and select fill in.
                if (template.category != null)
                {
                    param.Value = template.category.categoryId;
                } else
                {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                // Create and modify dates share one timestamp, so a new row starts with equal
                // dates.
                int dt = (int)DateTimeUtils.getUnixTime(System.DateTime.Now);
                param = new SQLiteParameter();
                param.ParameterName = "@createDate";
                param.Value = dt;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@modifyDate";
                param.Value = dt;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                cmd.Parameters.Add(param);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                // Only the command is disposed; the connection and any transaction belong to the
                // caller.
                if (cmd != null) cmd.Dispose();
            }
        }

        /// <summary>
        /// コンテンツテンプレートを更新します。
        /// </summary>
        /// <param name="template">コンテンツテンプレート</param>
        /// <returns>更新件数</returns>
        public int update(SweetMagicContentTemplate template)
        {
            SQLiteConnection con = null;
            SQLiteTransaction tran = null;
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;
            try
            {
                con = connect();
                tran = con.BeginTransaction();
                // CREATE_DATE is left out of the set list, so it keeps its insert-time value. As
                // in insertOnly, the category is bound from template.category, so a template
                // object whose category is null gets FK_CATEGORY_ID set to NULL.
                cmd = new SQLiteCommand("update SMC_CONTENT_TEMPLATE set TEMPLATE_NAME=@templateName,TEMPLATE_FILE=@templateFile, FK_CATEGORY_ID=@categoryId, MODIFY_DATE=@modifyDate where TEMPLATE_ID=@templateId", con);

                param = new SQLiteParameter();
                param.ParameterName = "@templateId";
                param.Value = template.templateId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@templateName";
                param.Value = template.templateName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@templateFile";
                param.Value = template.contentFileName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                if (template.category != null)
                {
                    param.Value = template.category.categoryId;
                } else
                {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                int dt = (int)DateTimeUtils.getUnixTime(System.DateTime.Now);
                param = new SQLiteParameter();
                param.ParameterName = "@modifyDate";
                param.Value = dt;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                cmd.Parameters.Add(param);
                // The returned count is 0 when no row has this templateId and 1 when it was
                // updated.
                int i = cmd.ExecuteNonQuery();
                tran.Commit();
                return i;
            }
            catch (Exception e)
            {
                if (tran != null) tran.Rollback();
                throw e;
            }
            finally
            {
                if (tran != null) tran.Dispose();
                if (cmd != null) cmd.Dispose();
                if (con != null) con.Close();
            }
        }

        /// <summary>
        /// コンテンツテンプレートを削除します。
        /// </summary>
        /// <param name="template">コンテンツテンプレート</param>
        public void delete(SweetMagicContentTemplate template)
        {
            SQLiteConnection con = null;
            SQLiteTransaction tran = null;
            try
            {
                con = connect();
                tran = con.BeginTransaction();
                // Deletes through the connection overload inside its own transaction, committing
                // only if both the row deletion and the file step succeed.
                delete(template, con);
                tran.Commit();
            }
            catch (Exception e)
            {
                if (tran != null) tran.Rollback();
                throw e;
            }
            finally
            {
                if (tran != null) tran.Dispose();
                if (con != null) con.Close();
            }
        }

        /// <summary>
        /// コンテンツテンプレートを削除します。
        /// </summary>
        /// <param name="template">コンテンツテンプレート</param>
        public void delete(SweetMagicContentTemplate template, SQLiteConnection con)
        {
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;
            try
            {
                // The row is deleted by templateId alone; its category and the category's other
                // templates are not touched.
                cmd = new SQLiteCommand("delete from SMC_CONTENT_TEMPLATE where TEMPLATE_ID=@templateId", con);

                param = new SQLiteParameter();
                param.ParameterName = "@templateId";
                param.Value = template.templateId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);
                cmd.ExecuteNonQuery();

                // The file at contentFileName is removed only if it exists, so a missing file is
                // not an error. This step comes after the row deletion, so an exception from the
                // SQL skips it.
                if (File.Exists(template.contentFileName))
                {
                    File.Delete(template.contentFileName);
                }
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        /// <summary>
        /// コンテンツのリストを取得します。
        /// </summary>
        /// <returns>コンテンツのリスト</returns>
        public List<SweetMagicContentTemplate> selectList()
        {
            List<SweetMagicContentTemplate> list = new List<SweetMagicContentTemplate>();

            SQLiteConnection con = null;
            SQLiteCommand cmd = null;
            SQLiteDataReader dr = null;
            try
            {
                con = connect();
                cmd = con.CreateCommand();
                // CREATE_DATE and MODIFY_DATE are selected but not read. Each row becomes a
                // template with id, name, file name and categoryId, and the category object itself
                // is left unset.
                cmd.CommandText = "select TEMPLATE_ID, TEMPLATE_NAME, TEMPLATE_FILE, FK_CATEGORY_ID, CREATE_DATE, MODIFY_DATE from SMC_CONTENT_TEMPLATE";
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    SweetMagicContentTemplate template = new SweetMagicContentTemplate();
                    template.templateId = dr.GetString(0);
                    template.templateName = dr.GetString(1);
                    template.contentFileName = dr.GetString(2);
                    // A NULL FK_CATEGORY_ID, as stored for a template with no category, becomes a
                    // null categoryId instead of a GetString exception.
                    if (dr.IsDBNull(3))
                    {
                        template.categoryId = null;
                    } else
                    {
                        template.categoryId = dr.GetString(3);
                    }
                    list.Add(template);
                }
            }
            finally
            {
                // Cleanup closes the reader before the command and connection; with no rows the
                // result is an empty list, not null.
                if (dr != null){
                    dr.Close();
                    dr.Dispose();
                }
                if (cmd != null) cmd.Dispose();
                if (con != null) con.Close();
            }
            return list;
        }

        /// <summary>
        /// コンテンツ設定を取得します。
        /// </summary>
        /// <returns>コンテンツ設定</returns>
        public SweetMagicContentTemplate select(string templateId)
        {
            // The result stays null unless a row matches, so a caller must check for null when the
            // id does not exist.
            SweetMagicContentTemplate template = null;
            SQLiteParameter param = null;
            SQLiteConnection con = null;
            SQLiteCommand cmd = null;
            SQLiteDataReader dr = null;
            try
            {
                con = connect();
                cmd = con.CreateCommand();
                cmd.CommandText = "select TEMPLATE_ID, TEMPLATE_NAME, TEMPLATE_FILE, FK_CATEGORY_ID, CREATE_DATE, MODIFY_DATE from SMC_CONTENT_TEMPLATE where TEMPLATE_ID=@templateId";

                param = new SQLiteParameter();
                param.ParameterName = "@templateId";
                param.Value = templateId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                dr = cmd.ExecuteReader();
                // Only the first matching row is read; TEMPLATE_ID is the same column that update
                // and delete match on.
                if (dr.Read())
                {
                    template = new SweetMagicContentTemplate();
                    template.templateId = dr.GetString(0);
                    template.templateName = dr.GetString(1);
                    template.contentFileName = dr.GetString(2);
                    // As in selectList, a null FK_CATEGORY_ID is read back as a null categoryId.
                    if (dr.IsDBNull(3))
                    {
                        template.categoryId = null;
                    } else
                    {
                        template.categoryId = dr.GetString(3);
                    }
                }
            }
            finally
            {
                // The reader, command and connection are released even when reading throws; the
                // exception then reaches the caller and no template is returned.
                if (dr != null){
                    dr.Close();
                    dr.Dispose();
                }
                if (cmd != null) cmd.Dispose();
                if (con != null) con.Close();
            }
            return template;
        }
	}
}
