/*
 * Stores and reads CSV templates in the SMC_CSV_TEMPLATE table, and deletes a template's file when
 * its row is deleted. insert and the one-argument delete open a connection and a transaction,
 * delegate to insertOnly or the two-argument delete on that connection, and then commit; on an
 * exception they roll back and rethrow. The connection-taking variants do no transaction handling,
 * so SQLiteCSVCategoryLogic can call them inside its own transaction for a whole category tree.
 * update runs alone in its own transaction. selectList and select read rows without the category
 * object and set only categoryId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;
using System.IO;

namespace EvroLin.SweetMagic.core {

    public class SQLiteCSVTemplateLogic : SQLiteLogic {
        /// <summary>
        /// Inserts one template row in its own transaction; the template file itself is not written
        /// by this method.
        /// </summary>
        public void insert(SweetMagicCSVTemplate template) {
            SQLiteConnection con = null;
            SQLiteTransaction transaction = null;
            try {
                con = connect();
                transaction = con.BeginTransaction();
                insertOnly(template, con);

                // commit
                transaction.Commit();
            } catch (Exception e) {
                if (transaction != null) {
                    transaction.Rollback();
                }
                throw e;
            } finally {
                if (transaction != null) {
                    transaction.Dispose();
                }
                if (con != null) {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Worker on the caller's connection that neither commits nor catches, so an exception
        /// reaches the caller's rollback.
        /// </summary>
        public void insertOnly(SweetMagicCSVTemplate template, SQLiteConnection con) {
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;

            try {
                // 非オーバライドなら値をセット
                if (template.templateId == null || template.templateId.Length == 0) {
                    int newId = this.getIdCounter("csv", con);
                    template.templateId = IdUtils.makeActionTemplateId(newId);
                }

                // insert文
                cmd = new SQLiteCommand("insert into SMC_CSV_TEMPLATE (TEMPLATE_ID, TEMPLATE_NAME, TEMPLATE_FILE, FK_CATEGORY_ID, CREATE_DATE, MODIFY_DATE) values (@templateId, @templateName, @templateFile, @categoryId, @createDate, @modifyDate)", con);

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
                // fileName is stored as given, and delete later uses the same value as a file
                // path.
                param.Value = template.fileName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                // A template with no category object is stored with a null FK_CATEGORY_ID. If it
                // has one, that category must already have its id, which is why the category
                // insert writes its own row before its templates.
                if (template.category != null) {
                    param.Value = template.category.categoryId;
                } else {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                // Both date columns get the same value, so a new row starts with CREATE_DATE equal
                // to MODIFY_DATE.
                int dateVal = (int)DateTimeUtils.getUnixTime(DateTime.Now);
                param = new SQLiteParameter();
                param.ParameterName = "@createDate";
                param.Value = dateVal;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@modifyDate";
                param.Value = dateVal;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                cmd.Parameters.Add(param);

                // 実行
                cmd.ExecuteNonQuery();

            } finally {
                if (cmd != null) {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Rewrites the name, file, category and MODIFY_DATE of the matching TEMPLATE_ID in its own
        /// transaction and leaves CREATE_DATE unchanged. The file on disk is not touched, even if
        /// fileName changed. Returns the number of rows changed, 0 when the id is not found, and
        /// commits either way.
        /// </summary>
        public int update(SweetMagicCSVTemplate template) {
            int dataCount;
            SQLiteConnection con = null;
            SQLiteTransaction transaction = null;
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;

            try {
                con = connect();
                transaction = con.BeginTransaction();

                // update文
                cmd = new SQLiteCommand("update SMC_CSV_TEMPLATE set TEMPLATE_NAME=@templateName,TEMPLATE_FILE=@templateFile, FK_CATEGORY_ID=@categoryId, MODIFY_DATE=@modifyDate where TEMPLATE_ID=@templateId", con);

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
                param.Value = template.fileName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                // Clearing category detaches the template by writing a null FK_CATEGORY_ID.
                if (template.category != null) {
                    param.Value = template.category.categoryId;
                } else {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                int dateVal = (int)DateTimeUtils.getUnixTime(DateTime.Now);
                param = new SQLiteParameter();
                param.ParameterName = "@modifyDate";
                param.Value = dateVal;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.Int32;
                cmd.Parameters.Add(param);

                // 実行
                dataCount = cmd.ExecuteNonQuery();

                // commit
                transaction.Commit();

                return dataCount;
            } catch (Exception e) {
                if (transaction != null) {
                    transaction.Rollback();
                }
                throw e;
            } finally {
                if (transaction != null) {
                    transaction.Dispose();
                }
                if (cmd != null) {
                    cmd.Dispose();
                }
                if (con != null) {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Deletes one template row and its file in its own transaction. If the commit fails, the
        /// rollback restores the row but not a file that was already deleted.
        /// </summary>
        public void delete(SweetMagicCSVTemplate template) {
            SQLiteConnection con = null;
            SQLiteTransaction transaction = null;

            try {
                con = connect();
                transaction = con.BeginTransaction();
                delete(template, con);

                // commit
                transaction.Commit();
            } catch (Exception e) {
                if (transaction != null) {
                    transaction.Rollback();
                }
                throw e;
            } finally {
                if (transaction != null) {
                    transaction.Dispose();
                }
                if (con != null) {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Worker on the caller's connection with no transaction handling. SQLiteCSVCategoryLogic
        /// calls it for each listed template of a category being deleted.
        /// </summary>
        public void delete(SweetMagicCSVTemplate template, SQLiteConnection con) {
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;

            try {
                // delete文
                cmd = new SQLiteCommand("delete from SMC_CSV_TEMPLATE where TEMPLATE_ID=@templateId", con);
                param = new SQLiteParameter();
                param.ParameterName = "@templateId";
                param.Value = template.templateId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                // 実行
                cmd.ExecuteNonQuery();

                // 削除する
                if (File.Exists(template.fileName)) {
                    // The file is removed only after the row delete ran without an exception, and
                    // only if the file exists, so a missing file does not stop the delete. A
                    // relative fileName resolves against the current directory.
                    File.Delete(template.fileName);
                }

            } finally {
                if (cmd != null) {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads all templates into a flat list. Only categoryId is set, not the category object,
        /// and the date columns are selected but not read; an empty table gives an empty list.
        /// </summary>
        public List<SweetMagicCSVTemplate> selectList() {
            List<SweetMagicCSVTemplate> dataList = new List<SweetMagicCSVTemplate>();

            SQLiteConnection con = null;
            SQLiteCommand cmd = null;
            SQLiteDataReader reader = null;

            try {
                con = connect();
                cmd = con.CreateCommand();
                cmd.CommandText = "select TEMPLATE_ID, TEMPLATE_NAME, TEMPLATE_FILE, FK_CATEGORY_ID, CREATE_DATE, MODIFY_DATE from SMC_CSV_TEMPLATE";

                reader = cmd.ExecuteReader();
                while (reader.Read()) {
                    SweetMagicCSVTemplate data = new SweetMagicCSVTemplate();
                    data.templateId = reader.GetString(0);
                    data.templateName = reader.GetString(1);
                    data.fileName = reader.GetString(2);
                    // Only FK_CATEGORY_ID is checked for NULL, which gives a null categoryId for a
                    // template without a category. The id, name and file columns are read directly
                    // as strings.
                    if (reader.IsDBNull(3)) {
                        data.categoryId = null;
                    } else {
                        data.categoryId = reader.GetString(3);
                    }
                    dataList.Add(data);
                }
            } finally {
                if (reader != null) {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null) {
                    cmd.Dispose();
                }

                if (con != null) {
                    con.Close();
                }
            }

            return dataList;
        }

        /// <summary>
        /// Looks up one template by id and returns null when no row matches. Only the first row
        /// read is used.
        /// </summary>
        public SweetMagicCSVTemplate select(string templateId) {
            SweetMagicCSVTemplate ret = null;

            SQLiteParameter param = null;
            SQLiteConnection con = null;
            SQLiteCommand cmd = null;
            SQLiteDataReader reader = null;

            try {
                con = connect();
                cmd = con.CreateCommand();
                cmd.CommandText = "select TEMPLATE_ID, TEMPLATE_NAME, TEMPLATE_FILE, FK_CATEGORY_ID, CREATE_DATE, MODIFY_DATE from SMC_CSV_TEMPLATE where TEMPLATE_ID=@templateId";

                param = new SQLiteParameter();
                param.ParameterName = "@templateId";
                param.Value = templateId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                reader = cmd.ExecuteReader();
                if (reader.Read()) {
                    ret = new SweetMagicCSVTemplate();
                    ret.templateId = reader.GetString(0);
                    ret.templateName = reader.GetString(1);
                    ret.fileName = reader.GetString(2);
                    if (reader.IsDBNull(3)) {
                        ret.categoryId = null;
                    } else {
                        ret.categoryId = reader.GetString(3);
                    }
                }
            } finally {
                // Cleanup runs whether or not a row was found, and the reader is closed before the
                // command and the connection.
                if (reader != null) {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null) {
                    cmd.Dispose();
                }

                if (con != null) {
                    con.Close();
                }
            }

            return ret;
        }
    }
}
