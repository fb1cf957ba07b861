/*
 * Stores content categories as rows of SMC_CONTENT_CATEGORY in SQLite and reads them back. Public
 * methods that take no connection get one from connect(), begin a transaction, and commit it. On
 * any exception they roll back and rethrow. The overloads that take a connection do only the SQL
 * work and leave the transaction to their caller. This lets insertAll and delete handle a whole
 * category tree in one transaction. insertOnly walks the tree from the root down, assigning new
 * ids and handing templates to SQLiteContentTemplateLogic, while delete walks it from the leaves
 * up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Xml.Serialization;
using EvroLin.SweetMagic.utils;
using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// コンテンツカテゴリのロジックです。
    /// </summary>
    public class SQLiteContentCategoryLogic : SQLiteLogic
    {
        /// <summary>
        /// 新規登録します。
        /// </summary>
        /// <param name="category">コンテンツカテゴリ</param>
        public void insert(SweetMagicContentCategory category)
        {
            // Writes this one category row only; its templates and children are not stored, which
            // is what insertAll does. The connection, transaction and command are declared outside
            // try so that catch and finally can see which of them were created before a failure.
            SQLiteConnection con = null;
            SQLiteTransaction tran = null;
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;
            try
            {
                con = connect();
                tran = con.BeginTransaction();
                // The id comes from getIdCounter under the key "contentcategory", read on the same
                // connection after the transaction has begun, and IdUtils.makeCategoryId turns
                // that number into the string key. Any categoryId already on the object is
                // overwritten, so after the call the caller sees the new id on the object.
                int id = getIdCounter("contentcategory", con);
                category.categoryId = IdUtils.makeCategoryId(id);
                cmd = new SQLiteCommand("insert into SMC_CONTENT_CATEGORY (CATEGORY_ID, CATEGORY_NAME, PARENT_CATEGORY_ID, CREATE_DATE, MODIFY_DATE) values (@categoryId, @categoryName, @parentCategoryId, @createDate, @modifyDate)", con);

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
                // A category with no parent is stored with PARENT_CATEGORY_ID as NULL; selectList
                // reads that back as a null parentCategoryId, which marks a root.
                if (category.parentCategory != null)
                {
                    param.Value = category.parentCategory.categoryId;
                } else
                {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

                // One timestamp is taken and bound to both CREATE_DATE and MODIFY_DATE, so a new
                // row starts with equal dates; update later changes only MODIFY_DATE. The value
                // from getUnixTime is cast to int to match the Int32 parameter type.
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
                tran.Commit();
            }
            catch (Exception e)
            {
                // The transaction is null if connect or BeginTransaction failed, so rollback is
                // attempted only when one was begun; the exception is then passed on to the
                // caller.
                if (tran != null) tran.Rollback();
                throw e;
            }
            finally
            {
                // Cleanup runs on success and failure alike: the transaction and command are
                // disposed and the connection closed, each only if it was created.
                if (tran != null) tran.Dispose();
                if (cmd != null) cmd.Dispose();
                if (con != null) con.Close();
            }
        }

        /// <summary>
        /// 子カテゴリまで含めた全カテゴリを新規登録します。
        /// </summary>
        /// <param name="category">ルートのコンテンツカテゴリ</param>
        public void insertAll(SweetMagicContentCategory category)
        {
            SQLiteConnection con = null;
            SQLiteTransaction tran = null;
            SQLiteCommand cmd = null;
            try
            {
                // Every row of the tree is written through this one connection and transaction, so
                // an exception anywhere in the recursion rolls back all category and template rows
                // inserted so far.
                con = connect();
                tran = con.BeginTransaction();
                insertOnly(category, con);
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
                if (cmd != null) cmd.Dispose();
                if (con != null) con.Close();
            }
        }

        /// <summary>
        /// 子カテゴリまで含めた全カテゴリを新規登録します。
        /// </summary>
        /// <param name="category">ルートのコンテンツカテゴリ</param>
        /// <param name="con">コネクション</param>
        public void insertOnly(SweetMagicContentCategory category, SQLiteConnection con)
        {
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;
            try
            {
                // Unlike the template insert, a new id is made here even if the category already
                // has one, so inserting a loaded tree again gives every category a fresh id.
                int id = getIdCounter("contentcategory", con);
                category.categoryId = IdUtils.makeCategoryId(id);
                cmd = new SQLiteCommand("insert into SMC_CONTENT_CATEGORY (CATEGORY_ID, CATEGORY_NAME, PARENT_CATEGORY_ID, CREATE_DATE, MODIFY_DATE) values (@categoryId, @categoryName, @parentCategoryId, @createDate, @modifyDate)", con);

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
                // Because each category's id is set before its children are inserted below, a
                // child whose parentCategory refers to this object binds the id just made here.
                if (category.parentCategory != null)
                {
                    param.Value = category.parentCategory.categoryId;
                } else
                {
                    param.Value = null;
                }
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;
                cmd.Parameters.Add(param);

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
                // Only the command is disposed here; the connection and transaction belong to the
                // caller and stay open for the templates and children inserted next.
                if (cmd != null) cmd.Dispose();
            }

            // Templates are stored only after the category row exists and its id is set. That way
            // templateLogic.insertOnly can bind the id when a template's category refers to this
            // object. Each template's content is also saved through SweetMagicXMLFileLogic under
            // its contentFileName.
            SQLiteContentTemplateLogic templateLogic = new SQLiteContentTemplateLogic();
            SweetMagicXMLFileLogic fileLogic = new SweetMagicXMLFileLogic();
            foreach (SweetMagicContentTemplate template in category.templates)
            {
                templateLogic.insertOnly(template, con);
                fileLogic.saveContentTemplateFile(template, template.contentFileName);
            }
            // Children are inserted depth-first in list order; each recursive call makes its own
            // id and handles its own templates and children.
            foreach (SweetMagicContentCategory child in category.children)
            {
                insertOnly(child, con);
            }
        }

        /// <summary>
        /// コンテンツカテゴリを更新します。
        /// </summary>
        /// <param name="category">コンテンツカテゴリ</param>
        /// <returns>更新件数</returns>
        public int update(SweetMagicContentCategory category)
        {
            SQLiteConnection con = null;
            SQLiteTransaction tran = null;
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;
            try
            {
                con = connect();
                tran = con.BeginTransaction();
                // CREATE_DATE is not in the set list, so it keeps its insert-time value;
                // CATEGORY_ID is only matched, never changed.
                cmd = new SQLiteCommand("update SMC_CONTENT_CATEGORY set CATEGORY_NAME=@categoryName, PARENT_CATEGORY_ID=@parentCategoryId, MODIFY_DATE=@modifyDate where CATEGORY_ID=@categoryId", con);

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
                if (category.parentCategory != null)
                {
                    param.Value = category.parentCategory.categoryId;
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
                // ExecuteNonQuery gives the number of rows changed, so 0 means no category has
                // this id and 1 means the row was updated; the count is returned after commit.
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
        /// コンテンツカテゴリを削除します。
        /// </summary>
        /// <param name="category">コンテンツカテゴリ</param>
        public void delete(SweetMagicContentCategory category)
        {
            SQLiteConnection con = null;
            SQLiteTransaction tran = null;
            try
            {
                con = connect();
                tran = con.BeginTransaction();
                // The whole subtree is deleted in one transaction, so a failure at any depth rolls
                // back every row deletion made for it.
                delete(category, con);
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
        /// コンテンツカテゴリを削除します。
        /// </summary>
        /// <param name="category">コンテンツカテゴリ</param>
        public void delete(SweetMagicContentCategory category, SQLiteConnection con)
        {
            SQLiteParameter param = null;
            SQLiteCommand cmd = null;
            // Children are deleted first, recursively, so descendant rows are gone before the row
            // they point to through PARENT_CATEGORY_ID. Only children held in the object's
            // children list are visited.
            foreach (SweetMagicContentCategory child in category.children)
            {
                delete(child, con);
            }
            SQLiteContentTemplateLogic templateLogic = new SQLiteContentTemplateLogic();
            // Templates in the list are deleted one by one through SQLiteContentTemplateLogic,
            // which also removes each template's content file if it exists.
            foreach (SweetMagicContentTemplate template in category.templates)
            {
                templateLogic.delete(template, con);
            }
            try
            {
                param = new SQLiteParameter();
                param.ParameterName = "@categoryId";
                param.Value = category.categoryId;
                param.Direction = ParameterDirection.Input;
                param.DbType = DbType.String;

                // This also removes any template rows still linked by FK_CATEGORY_ID that were not
                // in the templates list; for those rows no content file is deleted.
                cmd = new SQLiteCommand("delete from SMC_CONTENT_TEMPLATE where FK_CATEGORY_ID=@categoryId", con);
                cmd.Parameters.Add(param);
                cmd.ExecuteNonQuery();

                // The category row goes last, after its templates and descendants.
                cmd = new SQLiteCommand("delete from SMC_CONTENT_CATEGORY where CATEGORY_ID=@categoryId", con);
                cmd.Parameters.Add(param);
                cmd.ExecuteNonQuery();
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
        public List<SweetMagicContentCategory> selectList()
        {
            List<SweetMagicContentCategory> list = new List<SweetMagicContentCategory>();

            SQLiteConnection con = null;
            SQLiteCommand cmd = null;
            SQLiteDataReader dr = null;
            try
            {
                con = connect();
                cmd = con.CreateCommand();
                // CREATE_DATE and MODIFY_DATE are selected but not read. Each row becomes a flat
                // category holding only its id, name and parentCategoryId. parentCategory,
                // children and templates are not filled or linked here, and no ORDER BY is given.
                cmd.CommandText = "select CATEGORY_ID, CATEGORY_NAME, PARENT_CATEGORY_ID, CREATE_DATE, MODIFY_DATE from SMC_CONTENT_CATEGORY";
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    SweetMagicContentCategory category = new SweetMagicContentCategory();
                    category.categoryId = dr.GetString(0);
                    category.categoryName = dr.GetString(1);
                    // A NULL parent column marks a root category and becomes a null
                    // parentCategoryId rather than an exception from GetString.
                    if (dr.IsDBNull(2))
                    {
                        category.parentCategoryId = null;
                    } else
                    {
                        category.parentCategoryId = dr.GetString(2);
                    }
                    list.Add(category);
                }
            }
            finally
            {
                // The reader is closed before the command is disposed and the connection closed;
                // an empty table gives an empty list, not null.
                if (dr != null){
                    dr.Close();
                    dr.Dispose();
                }
                if (cmd != null) cmd.Dispose();
                if (con != null) con.Close();
            }
            return list;
        }
    }
}
