/*
 * Stores and reads CSV categories in the SMC_CSV_CATEGORY table over connections from connect().
 * Each public entry point opens a connection and a transaction, does its work, and then commits.
 * On an exception it rolls back and rethrows, and it closes the connection in either case.
 * insertOnly and the two-argument delete take a caller's open connection and recurse over a
 * category tree. insertOnly writes the category row first, then its templates through
 * SQLiteCSVTemplateLogic with one template file each, then each child; delete removes children
 * first, then templates, then the category itself. selectList returns flat rows that carry the
 * parent only as an id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.core {
    /// <summary>
    /// SQLiteCSVカテゴリDB処理クラス
    /// </summary>
    public class SQLiteCSVCategoryLogic : SQLiteLogic {
        /// <summary>
        /// Inserts one category row in its own transaction, with no templates or children.
        /// categoryId on the passed object is always replaced by a newly made id, so the caller can
        /// read the stored id from the object afterwards.
        /// </summary>
        public void insert(SweetMagicCSVCategory category) {
            SQLiteConnection con = null;
            SQLiteTransaction transaction = null;
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;

            try {
                con = connect();
                transaction = con.BeginTransaction();
                // The counter is read on the same connection after BeginTransaction, so any change
                // getIdCounter makes through con is rolled back together with a failed insert.
                int newId = this.getIdCounter("csvcategory", con);
                category.categoryId = IdUtils.makeCategoryId(newId);

                // insert文
                cmd = new SQLiteCommand("insert into SMC_CSV_CATEGORY (CATEGORY_ID, CATEGORY_NAME, PARENT_CATEGORY_ID, CREATE_DATE, MODIFY_DATE) values (@categoryId, @categoryName, @parentCategoryId, @createDate, @modifyDate)", con);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                param.Value = category.categoryId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryName";
                param.Value = category.categoryName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@parentCategoryId";
                // A category with no parentCategory object is stored with a null parent id.
                // Otherwise only the parent's categoryId is written, so the parent must already
                // have its id.
                if (category.parentCategory != null) {
                    param.Value = category.parentCategory.categoryId;
                } else {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                // One timestamp serves both columns, so a new row always has CREATE_DATE equal to
                // MODIFY_DATE; for example, a value of 1000 goes into both.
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

                // commit
                transaction.Commit();
            } catch (Exception e) {
                // transaction stays null if connect or BeginTransaction threw, so a rollback is
                // only tried once a transaction exists.
                if (transaction != null) {
                    transaction.Rollback();
                }
                throw e;
            } finally {
                // Disposal runs on success and failure alike, and the connection is closed last,
                // after the transaction and command that depend on it.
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
        /// Inserts a whole category tree in one transaction: insertOnly writes this category, its
        /// templates and all its descendants, and an exception at any level rolls back every row
        /// written so far. Template files already saved by then stay on disk, because the rollback
        /// covers only the database.
        /// </summary>
        public void insertAll(SweetMagicCSVCategory category) {
            SQLiteConnection con = null;
            SQLiteTransaction transaction = null;
            SQLiteCommand cmd = null;

            try {
                con = connect();
                transaction = con.BeginTransaction();
                insertOnly(category, con);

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
                if (cmd != null) {
                    cmd.Dispose();
                }
                if (con != null) {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Recursive worker that runs on the caller's connection and transaction; it neither
        /// commits nor catches, so failures reach the caller's rollback. The order is pre-order:
        /// this category gets its new id and row before its templates and children are written, so
        /// a template or child whose category or parentCategory is this object sees that id.
        /// </summary>
        public void insertOnly(SweetMagicCSVCategory category, SQLiteConnection con) {
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;

            int newId, dateVal;

            try {
                // As in insert, a fresh id always overwrites category.categoryId, so any id
                // already present on a tree being inserted is replaced.
                newId = this.getIdCounter("csvcategory", con);
                category.categoryId = IdUtils.makeCategoryId(newId);

                // insert文
                cmd = new SQLiteCommand("insert into SMC_CSV_CATEGORY (CATEGORY_ID, CATEGORY_NAME, PARENT_CATEGORY_ID, CREATE_DATE, MODIFY_DATE) values (@categoryId, @categoryName, @parentCategoryId, @createDate, @modifyDate)", con);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                param.Value = category.categoryId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryName";
                param.Value = category.categoryName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@parentCategoryId";
                if (category.parentCategory != null) {
                    param.Value = category.parentCategory.categoryId;
                } else {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                dateVal = (int)DateTimeUtils.getUnixTime(DateTime.Now);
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
                // Only the command is disposed here; the connection belongs to the caller and must
                // stay open for the template inserts and recursive calls below.
                if (cmd != null) {
                    cmd.Dispose();
                }
            }

            // テンプレートを登録
            SQLiteCSVTemplateLogic templateLogic = new SQLiteCSVTemplateLogic();
            SweetMagicXMLFileLogic xmlFileLogic = new SweetMagicXMLFileLogic();
            // Each template row goes in on the same connection, and then its file is written under
            // template.fileName. templateLogic.insertOnly keeps a template's existing templateId
            // if it is non-empty.
            foreach(SweetMagicCSVTemplate template in category.templates) {
                templateLogic.insertOnly(template, con);

                xmlFileLogic.saveCSVTemplateFile(template, template.fileName);
            }

            // Children are inserted after their parent, each through the same recursion, so a tree
            // three levels deep makes calls nested three deep on one connection.
            foreach (SweetMagicCSVCategory categoryItr in category.children) {
                insertOnly(categoryItr, con);
            }
        }

        /// <summary>
        /// Updates the name, the parent and MODIFY_DATE of the row whose CATEGORY_ID matches,
        /// leaving CREATE_DATE unchanged and not touching templates or children. Returns the
        /// affected row count, which is 0 when no row has that id, and the transaction is committed
        /// in that case too.
        /// </summary>
        public int update(SweetMagicCSVCategory category) {
            int dataCount;
            SQLiteConnection con = null;
            SQLiteTransaction transaction = null;
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;

            try {
                con = connect();
                transaction = con.BeginTransaction();

                // update文
                cmd = new SQLiteCommand("update SMC_CSV_CATEGORY set CATEGORY_NAME=@categoryName, PARENT_CATEGORY_ID=@parentCategoryId, MODIFY_DATE=@modifyDate where CATEGORY_ID=@categoryId", con);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                param.Value = category.categoryId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@categoryName";
                param.Value = category.categoryName;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@parentCategoryId";
                // Moving a category to the root is done by clearing parentCategory, which writes a
                // null parent id.
                if (category.parentCategory != null) {
                    param.Value = category.parentCategory.categoryId;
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
        /// Deletes a category tree in one transaction. A failure rolls back all the row deletions,
        /// but template files removed before the failure stay deleted.
        /// </summary>
        public void delete(SweetMagicCSVCategory category) {
            SQLiteConnection con = null;
            SQLiteTransaction transaction = null;

            try {
                con = connect();
                transaction = con.BeginTransaction();
                delete(category, con);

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
        /// Depth-first removal on the caller's connection, with no transaction handling or catch of
        /// its own. Every descendant category, with its templates, is deleted before this one; then
        /// come this category's listed templates, then any remaining template rows for it, then its
        /// own row.
        /// </summary>
        public void delete(SweetMagicCSVCategory category, SQLiteConnection con) {
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;

            foreach (SweetMagicCSVCategory categoryItr in category.children) {
                delete(categoryItr, con);
            }

            // Templates listed in category.templates are deleted one at a time, which also removes
            // each template's file if it exists.
            SQLiteCSVTemplateLogic templateLogic = new SQLiteCSVTemplateLogic();
            foreach (SweetMagicCSVTemplate template in category.templates) {
                    templateLogic.delete(template, con);
            }

            try {
                // delete文
                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                param.Value = category.categoryId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;

                // Removes every SMC_CSV_TEMPLATE row still pointing at this category, including
                // rows not listed in category.templates. The files of those extra rows are not
                // deleted here.
                cmd = new SQLiteCommand("delete from SMC_CSV_TEMPLATE where FK_CATEGORY_ID=@categoryId", con);
                cmd.Parameters.Add(param);
                cmd.ExecuteNonQuery();

                // カテゴリを削除
                cmd = new SQLiteCommand("delete from SMC_CSV_CATEGORY where CATEGORY_ID=@categoryId", con);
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
        /// Reads every category into a flat list. Only categoryId, categoryName and
        /// parentCategoryId are set; CREATE_DATE and MODIFY_DATE are selected but not read, and
        /// parentCategory, children and templates are left unfilled. Building a tree is left to the
        /// code using the list, and an empty table gives an empty list.
        /// </summary>
        public List<SweetMagicCSVCategory> selectList() {
            List<SweetMagicCSVCategory> dataList = new List<SweetMagicCSVCategory>();

            SQLiteConnection con = null;
            SQLiteCommand cmd = null;
            SQLiteDataReader reader = null;

            try {
                con = connect();
                cmd = con.CreateCommand();
                cmd.CommandText = "select CATEGORY_ID, CATEGORY_NAME, PARENT_CATEGORY_ID, CREATE_DATE, MODIFY_DATE from SMC_CSV_CATEGORY";

                reader = cmd.ExecuteReader();
                while (reader.Read()) {
                    SweetMagicCSVCategory data = new SweetMagicCSVCategory();
                    data.categoryId = reader.GetString(0);
                    data.categoryName = reader.GetString(1);
                    // A root category has a NULL parent column, so IsDBNull is checked first and
                    // such rows get a null parentCategoryId.
                    if (reader.IsDBNull(2)) {
                        data.parentCategoryId = null;
                    } else {
                        data.parentCategoryId = reader.GetString(2);
                    }

                    dataList.Add(data);
                }
            } finally {
                // The reader is closed before the command and the connection it depends on.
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
    }
}
