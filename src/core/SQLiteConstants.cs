/*
 * Holds the SQL text for a small SQLite store as compile-time string constants: table creation
 * statements, then parameterized insert, update, delete and select statements for those same
 * tables, followed by counter names, a counter ceiling and option names. The statements use
 * @-named placeholders, so callers pass values by binding parameters whose names match the
 * placeholders exactly. A create statement must have run before any statement that touches its
 * table. Every insert and select names its columns, so their text must change in step with the
 * create text when a column is added or renamed. Every table except SMC_SEQUENCE carries
 * CREATE_DATE and MODIFY_DATE.
 */
using System.Linq;



namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// Has only public const fields and no instance state. C# copies const values into the code
    /// that uses them at compile time, so any assembly that reads these must be rebuilt after a
    /// value here changes.
    /// </summary>
    public class SQLiteConstants
    {

        #region counter_type

        /// <summary>
        /// The six counter names are distinct lowercase strings. Each of query, content and csv
        /// appears once plain and once with a category suffix, so each name can stand for its own
        /// counter.
        /// </summary>
        public const string counter_query = "query";
        public const string counter_query_category = "querycategory";
        public const string counter_content = "content";
        public const string counter_content_category = "contentcategory";
        public const string counter_csv = "csv";
        public const string counter_csv_category = "csvcategory";

        /// <summary>
        /// 99999 is the largest value with five decimal digits. This constant only records the
        /// bound; any check against it is made by code that reads it.
        /// </summary>
        public const int max_counter = 99999;

        #endregion

        #region create

        /// <summary>
        /// In SQLite, an INTEGER PRIMARY KEY column such as APPID becomes an alias for the rowid.
        /// All six columns are NOT NULL, so insert_appInfo must bind all six. The dates are plain
        /// integers, and their encoding is chosen by the callers that bind them.
        /// </summary>
        public const string create_appInfo = "create table SMC_APPINFO ("
            + "APPID INTEGER NOT NULL PRIMARY KEY,"
            + "APPNAME TEXT NOT NULL,"
            + "MAJORVERSION INTEGER NOT NULL,"
            + "MINORVERSION INTEGER NOT NULL,"
            + "CREATE_DATE INTEGER NOT NULL,"
            + "MODIFY_DATE INTEGER NOT NULL"
            + ")";

        /// <summary>
        /// PROPERTY_NAME is the key, so the table holds one row per name. PROPERTY_VALUE is the
        /// only column that accepts null.
        /// </summary>
        public const string create_appProeprty = "create table SMC_APP_PROPERTY ("
            + "PROPERTY_NAME TEXT NOT NULL PRIMARY KEY,"
            + "PROPERTY_VALUE TEXT,"
            + "CREATE_DATE INTEGER NOT NULL,"
            + "MODIFY_DATE INTEGER NOT NULL"
            + ")";

        /// <summary>
        /// FK_CATEGORY_ID is nullable and has no REFERENCES clause. SQLite therefore neither checks
        /// that it matches a SMC_QUERY_CATEGORY row nor removes templates when their category is
        /// deleted.
        /// </summary>
        public const string create_template = "create table SMC_QUERY_TEMPLATE ("
            + "TEMPLATE_ID TEXT NOT NULL PRIMARY KEY, "
            + "TEMPLATE_NAME TEXT NOT NULL, "
            + "TEMPLATE_FILE TEXT NOT NULL, "
            + "FK_CATEGORY_ID TEXT, "
            + "CREATE_DATE INTEGER NOT NULL, "
            + "MODIFY_DATE INTEGER NOT NULL)";

        /// <summary>
        /// PARENT_NODE_ID and ANCESTOR_NODE_ID are nullable text with no constraint, so the tree
        /// they describe is kept only by the values that callers write.
        /// </summary>
        public const string create_browserNode = "create table SMC_AMAZON_JP_BROWSERNODE ("
            + "BROWSERNODE_ID TEXT NOT NULL PRIMARY KEY, "
            + "BROWSERNODE_NAME TEXT NOT NULL, "
            + "PARENT_NODE_ID TEXT, "
            + "ANCESTOR_NODE_ID TEXT, "
            + "BROWSE_FLAG INTEGER NOT NULL, "
            + "CREATE_DATE INTEGER NOT NULL, "
            + "MODIFY_DATE INTEGER NOT NULL)";

        /// <summary>
        /// Shares its column layout with create_booksGenreInfo. GENRE_LEVEL and BROWSE_FLAG are
        /// required integers, so every insert must bind both.
        /// </summary>
        public const string create_rakutenGenreInfo = "create table SMC_RAKUTEN_GENREINFO ("
            + "GENRE_ID TEXT NOT NULL PRIMARY KEY, "
            + "GENRE_NAME TEXT NOT NULL, "
            + "PARENT_GENRE_ID TEXT, "
            + "GENRE_LEVEL INTEGER NOT NULL, "
            + "BROWSE_FLAG INTEGER NOT NULL, "
            + "CREATE_DATE INTEGER NOT NULL, "
            + "MODIFY_DATE INTEGER NOT NULL)";

        /// <summary>
        /// Has the same columns as create_rakutenGenreInfo under a different table name. The
        /// matching insert, update and select below must be kept in step with this text.
        /// </summary>
        public const string create_booksGenreInfo = "create table  SMC_RAKUTENBOOKS_GENREINFO ("
            + " GENRE_ID TEXT NOT NULL PRIMARY KEY,"
            + " GENRE_NAME TEXT NOT NULL,"
            + " PARENT_GENRE_ID TEXT,"
            + " GENRE_LEVEL INTEGER NOT NULL,"
            + " BROWSE_FLAG INTEGER NOT NULL,"
            + " CREATE_DATE INTEGER NOT NULL,"
            + " MODIFY_DATE INTEGER NOT NULL)";

        /// <summary>
        /// PARENT_CATEGORY_ID holds another CATEGORY_ID by value only, with no constraint. The
        /// shape of the category tree is therefore up to the callers.
        /// </summary>
        public const string create_template_category = "create table SMC_QUERY_CATEGORY ("
            + "CATEGORY_ID TEXT PRIMARY KEY NOT NULL, "
            + "CATEGORY_NAME TEXT NOT NULL, "
            + "PARENT_CATEGORY_ID TEXT, "
            + "CREATE_DATE INTEGER NOT NULL, "
            + "MODIFY_DATE INTEGER NOT NULL)";

        /// <summary>
        /// Repeats the query template layout for a separate table, and its FK_CATEGORY_ID is
        /// likewise unchecked.
        /// </summary>
        public const string create_content_template = "create table SMC_CONTENT_TEMPLATE ("
            + "TEMPLATE_ID TEXT NOT NULL PRIMARY KEY, "
            + "TEMPLATE_NAME TEXT NOT NULL, "
            + "TEMPLATE_FILE TEXT NOT NULL, "
            + "FK_CATEGORY_ID TEXT, "
            + "CREATE_DATE INTEGER NOT NULL, "
            + "MODIFY_DATE INTEGER NOT NULL)";

        /// <summary>
        /// Repeats the query category layout for the content side.
        /// </summary>
        public const string create_content_template_category = "create table SMC_CONTENT_CATEGORY ("
            + "CATEGORY_ID TEXT PRIMARY KEY NOT NULL, "
            + "CATEGORY_NAME TEXT NOT NULL, "
            + "PARENT_CATEGORY_ID TEXT, "
            + "CREATE_DATE INTEGER NOT NULL, "
            + "MODIFY_DATE INTEGER NOT NULL)";

        /// <summary>
        /// Repeats the template layout for the csv side.
        /// </summary>
        public const string create_csv_template = "create table SMC_CSV_TEMPLATE ("
            + "TEMPLATE_ID TEXT NOT NULL PRIMARY KEY, "
            + "TEMPLATE_NAME TEXT NOT NULL, "
            + "TEMPLATE_FILE TEXT NOT NULL, "
            + "FK_CATEGORY_ID TEXT, "
            + "CREATE_DATE INTEGER NOT NULL, "
            + "MODIFY_DATE INTEGER NOT NULL)";

        /// <summary>
        /// Repeats the category layout for the csv side.
        /// </summary>
        public const string create_csv_template_category = "create table SMC_CSV_CATEGORY ("
            + "CATEGORY_ID TEXT PRIMARY KEY NOT NULL, "
            + "CATEGORY_NAME TEXT NOT NULL, "
            + "PARENT_CATEGORY_ID TEXT, "
            + "CREATE_DATE INTEGER NOT NULL, "
            + "MODIFY_DATE INTEGER NOT NULL)";

        /// <summary>
        /// Holds a name and an integer per row and, unlike the other tables, has no date columns.
        /// </summary>
        public const string create_id_counter = "create table SMC_SEQUENCE ("
            + "ID_NAME TEXT PRIMAY KEY NOT NULL, "
            + "COUNTER INTEGER NOT NULL"
            + ")";

        #endregion

        #region insert

        /// <summary>
        /// The placeholders follow the column order one for one, and each must be bound because
        /// every column is NOT NULL.
        /// </summary>
        public const string insert_appInfo = "insert into SMC_APPINFO ("
            + "APPID,"
            + "APPNAME,"
            + "MAJORVERSION,"
            + "MINORVERSION,"
            + "CREATE_DATE,"
            + "MODIFY_DATE"
            + ") values ("
            + "@appId,"
            + "@appName,"
            + "@majorVersion,"
            + "@minorVersion,"
            + "@createDate,"
            + "@modifyDate)";

        /// <summary>
        /// Inserting a name that already exists fails on the primary key. Use update_appProeprty to
        /// change an existing name.
        /// </summary>
        public const string insert_appProeprty = "insert into SMC_APP_PROPERTY ("
            + "PROPERTY_NAME,"
            + "PROPERTY_VALUE,"
            + "CREATE_DATE,"
            + "MODIFY_DATE"
            + ") values ("
            + "@propertyName, "
            + "@propertyValue, "
            + "@createDate,"
            + "@modifyDate)";

        public const string insert_template = "insert into SMC_QUERY_TEMPLATE ("
            + "TEMPLATE_ID, "
            + "TEMPLATE_NAME, "
            + "TEMPLATE_FILE, "
            + "FK_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE"
            + ") values ("
            + "@templateId, "
            + "@templateName, "
            + "@templateFile, "
            + "@categoryId, "
            + "@createDate, "
            + "@modifyDate)";

        public const string insert_template_category = "insert into SMC_QUERY_CATEGORY ("
            + "CATEGORY_ID, "
            + "CATEGORY_NAME, "
            + "PARENT_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE"
            + ") values ("
            + "@categoryId, "
            + "@categoryName, "
            + "@parentCategoryId, "
            + "@createDate, "
            + "@modifyDate)";

        /// <summary>
        /// Uses the same placeholder names as insert_template, so one binding routine can serve
        /// both.
        /// </summary>
        public const string insert_content_template = "insert into SMC_CONTENT_TEMPLATE ("
            + "TEMPLATE_ID, "
            + "TEMPLATE_NAME, "
            + "TEMPLATE_FILE, "
            + "FK_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE"
            + ") values ("
            + "@templateId, "
            + "@templateName, "
            + "@templateFile, "
            + "@categoryId, "
            + "@createDate, "
            + "@modifyDate)";

        /// <summary>
        /// Uses the same placeholders as insert_template_category.
        /// </summary>
        public const string insert_content_template_category = "insert into SMC_CONTENT_CATEGORY ("
            + "CATEGORY_ID, "
            + "CATEGORY_NAME, "
            + "PARENT_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE"
            + ") values ("
            + "@categoryId, "
            + "@categoryName, "
            + "@parentCategoryId, "
            + "@createDate, "
            + "@modifyDate)";

        /// <summary>
        /// Uses the same placeholders as insert_template, aimed at the csv table.
        /// </summary>
        public const string insert_csv_template = "insert into SMC_CSV_TEMPLATE ("
            + "TEMPLATE_ID, "
            + "TEMPLATE_NAME, "
            + "TEMPLATE_FILE, "
            + "FK_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE"
            + ") values ("
            + "@templateId, "
            + "@templateName, "
            + "@templateFile, "
            + "@categoryId, "
            + "@createDate, "
            + "@modifyDate)";

        /// <summary>
        /// Uses the same placeholders as insert_template_category, aimed at the csv table.
        /// </summary>
        public const string insert_csv_template_category = "insert into SMC_CSV_CATEGORY ("
            + "CATEGORY_ID, "
            + "CATEGORY_NAME, "
            + "PARENT_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE"
            + ") values ("
            + "@categoryId, "
            + "@categoryName, "
            + "@parentCategoryId, "
            + "@createDate, "
            + "@modifyDate)";

        /// <summary>
        /// Creates a counter row. update_id_counter changes nothing for a name until this row
        /// exists.
        /// </summary>
        public const string insert_id_counter = "insert into SMC_SEQUENCE ("
            + "ID_NAME, "
            + "COUNTER"
            + ") values ("
            + "@idname, "
            + "@counter"
            + ")";

        public const string insert_browserNode = "insert into SMC_AMAZON_JP_BROWSERNODE ("
            + "BROWSERNODE_ID, "
            + "BROWSERNODE_NAME, "
            + "PARENT_NODE_ID, "
            + "ANCESTOR_NODE_ID, "
            + "BROWSE_FLAG, "
            + "CREATE_DATE, "
            + "MODIFY_DATE"
            + ") values ("
            + "@browserNodeId, "
            + "@browserNodeName, "
            + "@parentNodeId, "
            + "@ancestorNodeId, "
            + "@browseFlag, "
            + "@createDate, "
            + "@modifyDate)";

        /// <summary>
        /// Binds all seven genre columns, and only the parent may be null.
        /// </summary>
        public const string insert_rakutenGenreInfo = "insert into SMC_RAKUTEN_GENREINFO ("
            + "GENRE_ID, "
            + "GENRE_NAME, "
            + "PARENT_GENRE_ID, "
            + "GENRE_LEVEL, "
            + "BROWSE_FLAG, "
            + "CREATE_DATE, "
            + "MODIFY_DATE"
            + ") values ("
            + "@genreId, "
            + "@genreName, "
            + "@parentGenreId, "
            + "@genreLevel, "
            + "@browseFlag, "
            + "@createDate, "
            + "@modifyDate)";

        /// <summary>
        /// Uses the same placeholders as insert_rakutenGenreInfo, so one binding routine serves
        /// both tables.
        /// </summary>
        public const string insert_booksGenreInfo = "insert into SMC_RAKUTENBOOKS_GENREINFO ("
            + "GENRE_ID, "
            + "GENRE_NAME, "
            + "PARENT_GENRE_ID, "
            + "GENRE_LEVEL, "
            + "BROWSE_FLAG, "
            + "CREATE_DATE, "
            + "MODIFY_DATE"
            + ") values ("
            + "@genreId, "
            + "@genreName, "
            + "@parentGenreId, "
            + "@genreLevel, "
            + "@browseFlag, "
            + "@createDate, "
            + "@modifyDate)";

        #endregion

        #region update

        public const string update_appProeprty = "update SMC_APP_PROPERTY set "
            + "PROPERTY_VALUE=@propertyValue,"
            + "MODIFY_DATE=@modifyDate "
            + "where "
            + "PROPERTY_NAME=@propertyName";

        public const string update_template = "update SMC_QUERY_TEMPLATE set "
            + "TEMPLATE_NAME=@templateName,"
            + "TEMPLATE_FILE=@templateFile, "
            + "FK_CATEGORY_ID=@categoryId, "
            + "MODIFY_DATE=@modifyDate where TEMPLATE_ID=@templateId";

        public const string update_template_category = "update SMC_QUERY_CATEGORY set "
            + "CATEGORY_NAME=@categoryName, "
            + "PARENT_CATEGORY_ID=@parentCategoryId, "
            + "MODIFY_DATE=@modifyDate where CATEGORY_ID=@categoryId";

        /// <summary>
        /// Works like update_template on the content table, and all three fields are always
        /// rewritten.
        /// </summary>
        public const string update_content_template = "update SMC_CONTENT_TEMPLATE set "
            + "TEMPLATE_NAME=@templateName,"
            + "TEMPLATE_FILE=@templateFile, "
            + "FK_CATEGORY_ID=@categoryId, "
            + "MODIFY_DATE=@modifyDate where TEMPLATE_ID=@templateId";

        /// <summary>
        /// Works like update_template_category on the content table.
        /// </summary>
        public const string update_content_template_category = "update SMC_CONTENT_CATEGORY set "
            + "CATEGORY_NAME=@categoryName, "
            + "PARENT_CATEGORY_ID=@parentCategoryId, "
            + "MODIFY_DATE=@modifyDate where CATEGORY_ID=@categoryId";

        /// <summary>
        /// Works like update_template on the csv table.
        /// </summary>
        public const string update_csv_template = "update SMC_CSV_TEMPLATE set "
            + "TEMPLATE_NAME=@templateName,"
            + "TEMPLATE_FILE=@templateFile, "
            + "FK_CATEGORY_ID=@categoryId, "
            + "MODIFY_DATE=@modifyDate where TEMPLATE_ID=@templateId";

        /// <summary>
        /// Works like update_template_category on the csv table.
        /// </summary>
        public const string update_csv_template_category = "update SMC_CSV_CATEGORY set "
            + "CATEGORY_NAME=@categoryName, "
            + "PARENT_CATEGORY_ID=@parentCategoryId, "
            + "MODIFY_DATE=@modifyDate where CATEGORY_ID=@categoryId";

        /// <summary>
        /// Writes an absolute value, not an increment. For example, select_id_counter returns 41,
        /// the caller binds 42 here, and the row then holds 42.
        /// </summary>
        public const string update_id_counter = "update SMC_SEQUENCE set "
            + "COUNTER=@counter where ID_NAME=@idname";

        /// <summary>
        /// Rewrites every column except the key and CREATE_DATE, so all five bound values replace
        /// what was stored.
        /// </summary>
        public const string update_browserNode = "update SMC_AMAZON_JP_BROWSERNODE set "
            + "BROWSERNODE_NAME=@browserNodeName, "
            + "PARENT_NODE_ID=@parentNodeId, "
            + "ANCESTOR_NODE_ID=@ancestorNodeId, "
            + "BROWSE_FLAG=@browseFlag, "
            + "MODIFY_DATE=@modifyDate where BROWSERNODE_ID=@browserNodeId";

        /// <summary>
        /// Rewrites name, parent, level and flag at once, so callers bind current values for any
        /// field they keep.
        /// </summary>
        public const string update_rakutenGenreInfo = "update SMC_RAKUTEN_GENREINFO set "
            + "GENRE_NAME=@genreName, "
            + "PARENT_GENRE_ID=@parentGenreId, "
            + "GENRE_LEVEL=@genreLevel, "
            + "BROWSE_FLAG=@browseFlag, "
            + "MODIFY_DATE=@modifyDate where GENRE_ID=@genreId";

        /// <summary>
        /// Has the same shape as update_rakutenGenreInfo for the books table.
        /// </summary>
        public const string update_booksGenreInfo = "update SMC_RAKUTENBOOKS_GENREINFO set "
            + "GENRE_NAME=@genreName, "
            + "PARENT_GENRE_ID=@parentGenreId, "
            + "GENRE_LEVEL=@genreLevel, "
            + "BROWSE_FLAG=@browseFlag, "
            + "MODIFY_DATE=@modifyDate where GENRE_ID=@genreId";

        #endregion

        #region delete
        /// <summary>
        /// Removes zero rows when the name is absent, which is not an error.
        /// </summary>
        public const string delete_appProeprty = "delete from SMC_APP_PROPERTY where PROPERTY_NAME=@propertyName";

        /// <summary>
        /// Removes at most one row, because TEMPLATE_ID is the key.
        /// </summary>
        public const string delete_template = "delete from SMC_QUERY_TEMPLATE where TEMPLATE_ID=@templateId";
        /// <summary>
        /// Removes only the category row. Its templates keep the old id in FK_CATEGORY_ID, and its
        /// child categories keep it in PARENT_CATEGORY_ID.
        /// </summary>
        public const string delete_template_category = "delete from SMC_QUERY_CATEGORY where CATEGORY_ID=@categoryId";
        public const string delete_category_query = "delete from SMC_QUERY_TEMPLATE where FK_CATEGORY_ID=@categoryId";

        /// <summary>
        /// Deletes a single content template by key.
        /// </summary>
        public const string delete_content_template = "delete from SMC_CONTENT_TEMPLATE where TEMPLATE_ID=@templateId";
        /// <summary>
        /// Removes the content category row only, in the same way as delete_template_category.
        /// </summary>
        public const string delete_content_template_category = "delete from SMC_CONTENT_CATEGORY where CATEGORY_ID=@categoryId";
        /// <summary>
        /// Clears the templates that belong to one content category, one level deep.
        /// </summary>
        public const string delete_content_category_query = "delete from SMC_CONTENT_TEMPLATE where FK_CATEGORY_ID=@categoryId";

        /// <summary>
        /// Deletes a single csv template by key.
        /// </summary>
        public const string delete_csv_template = "delete from SMC_CSV_TEMPLATE where TEMPLATE_ID=@templateId";
        /// <summary>
        /// Removes the csv category row only, without touching its templates.
        /// </summary>
        public const string delete_csv_template_category = "delete from SMC_CSV_CATEGORY where CATEGORY_ID=@categoryId";
        /// <summary>
        /// Clears the templates that belong to one csv category, one level deep.
        /// </summary>
        public const string delete_csv_category_query = "delete from SMC_CSV_TEMPLATE where FK_CATEGORY_ID=@categoryId";

        /// <summary>
        /// Leaves rows whose PARENT_NODE_ID or ANCESTOR_NODE_ID name this node unchanged.
        /// </summary>
        public const string delete_browsernode = "delete from SMC_AMAZON_JP_BROWSERNODE where BROWSERNODE_ID=@browserNodeId";

        /// <summary>
        /// Leaves child genres that point at this GENRE_ID unchanged.
        /// </summary>
        public const string delete_rakutenGenreInfo = "delete from SMC_RAKUTEN_GENREINFO where GENRE_ID=@genreId";

        /// <summary>
        /// Works like delete_rakutenGenreInfo on the books table.
        /// </summary>
        public const string delete_booksGenreInfo = "delete from SMC_RAKUTENBOOKS_GENREINFO where GENRE_ID=@genreId";

        #endregion

        #region select

        /// <summary>
        /// Has no WHERE or ORDER BY clause, so it returns all rows in an order SQL does not
        /// guarantee. The column order fixes each field's ordinal position.
        /// </summary>
        public const string selectlist_appProeprty = "select "
            + "PROPERTY_NAME,"
            + "PROPERTY_VALUE,"
            + "CREATE_DATE,"
            + "MODIFY_DATE "
            + "from SMC_APP_PROPERTY";

        /// <summary>
        /// Returns zero or one row, because PROPERTY_NAME is the key.
        /// </summary>
        public const string select_appProeprty = "select "
            + "PROPERTY_NAME,"
            + "PROPERTY_VALUE,"
            + "CREATE_DATE,"
            + "MODIFY_DATE "
            + "from SMC_APP_PROPERTY where PROPERTY_NAME=@propertyName";

        /// <summary>
        /// Returns the whole category table in no set order. Any parent-before-child ordering has
        /// to be built by the reader.
        /// </summary>
        public const string selectlist_template_category = "select "
            + "CATEGORY_ID, "
            + "CATEGORY_NAME, "
            + "PARENT_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_QUERY_CATEGORY";

        /// <summary>
        /// Returns no row when the name has never been inserted, and that empty result is the cue
        /// to run insert_id_counter.
        /// </summary>
        public const string select_id_counter = "select "
            + "ID_NAME,"
            + "COUNTER "
            + "from SMC_SEQUENCE where ID_NAME=@idname";

        /// <summary>
        /// Lists every query template, and the columns come in the same order as insert_template.
        /// </summary>
        public const string selectlist_template = "select "
            + "TEMPLATE_ID, "
            + "TEMPLATE_NAME, "
            + "TEMPLATE_FILE, "
            + "FK_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_QUERY_TEMPLATE";

        /// <summary>
        /// Returns zero or one row, since it filters on the primary key.
        /// </summary>
        public const string select_template = "select "
            + "TEMPLATE_ID, "
            + "TEMPLATE_NAME, "
            + "TEMPLATE_FILE, "
            + "FK_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_QUERY_TEMPLATE where TEMPLATE_ID=@templateId";

        /// <summary>
        /// Lists all content categories without ordering.
        /// </summary>
        public const string selectlist_content_template_category = "select "
            + "CATEGORY_ID, "
            + "CATEGORY_NAME, "
            + "PARENT_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_CONTENT_CATEGORY";

        /// <summary>
        /// Lists all content templates without ordering.
        /// </summary>
        public const string selectlist_content_template = "select "
            + "TEMPLATE_ID, "
            + "TEMPLATE_NAME, "
            + "TEMPLATE_FILE, "
            + "FK_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_CONTENT_TEMPLATE";

        /// <summary>
        /// Returns zero or one content template by key.
        /// </summary>
        public const string select_content_template = "select "
            + "TEMPLATE_ID, "
            + "TEMPLATE_NAME, "
            + "TEMPLATE_FILE, "
            + "FK_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_CONTENT_TEMPLATE where TEMPLATE_ID=@templateId";

        /// <summary>
        /// Lists all csv categories without ordering.
        /// </summary>
        public const string selectlist_csv_template_category = "select "
            + "CATEGORY_ID, "
            + "CATEGORY_NAME, "
            + "PARENT_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_CSV_CATEGORY";

        /// <summary>
        /// Lists all csv templates without ordering.
        /// </summary>
        public const string selectlist_csv_template = "select "
            + "TEMPLATE_ID, "
            + "TEMPLATE_NAME, "
            + "TEMPLATE_FILE, "
            + "FK_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_CSV_TEMPLATE";

        /// <summary>
        /// Returns zero or one csv template by key.
        /// </summary>
        public const string select_csv_template = "select "
            + "TEMPLATE_ID, "
            + "TEMPLATE_NAME, "
            + "TEMPLATE_FILE, "
            + "FK_CATEGORY_ID, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_CSV_TEMPLATE where TEMPLATE_ID=@templateId";

        /// <summary>
        /// Returns every browse node with its parent and ancestor ids, so the tree can be rebuilt
        /// in memory.
        /// </summary>
        public const string selectlist_browsernode = "select "
            + "BROWSERNODE_ID, "
            + "BROWSERNODE_NAME, "
            + "PARENT_NODE_ID, "
            + "ANCESTOR_NODE_ID, "
            + "BROWSE_FLAG, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_AMAZON_JP_BROWSERNODE";

        /// <summary>
        /// Returns zero or one row, because BROWSERNODE_ID is the key.
        /// </summary>
        public const string select_browsernode = "select "
            + "BROWSERNODE_ID, "
            + "BROWSERNODE_NAME, "
            + "PARENT_NODE_ID, "
            + "ANCESTOR_NODE_ID, "
            + "BROWSE_FLAG, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_AMAZON_JP_BROWSERNODE where BROWSERNODE_ID=@browserNodeId";

        /// <summary>
        /// Lists the whole genre table. GENRE_LEVEL is returned with each row, so readers can group
        /// by level without walking parents.
        /// </summary>
        public const string selectlist_rakutenGenreInfo = "select "
            + "GENRE_ID, "
            + "GENRE_NAME, "
            + "PARENT_GENRE_ID, "
            + "GENRE_LEVEL, "
            + "BROWSE_FLAG, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_RAKUTEN_GENREINFO";

        /// <summary>
        /// Has the same columns and order as selectlist_rakutenGenreInfo, so one reader routine
        /// fits both.
        /// </summary>
        public const string selectlist_booksGenreInfo = "select "
            + "GENRE_ID, "
            + "GENRE_NAME, "
            + "PARENT_GENRE_ID, "
            + "GENRE_LEVEL, "
            + "BROWSE_FLAG, "
            + "CREATE_DATE, "
            + "MODIFY_DATE "
            + "from SMC_RAKUTENBOOKS_GENREINFO";

        #endregion

        #region form_param_name(psipher_new)

        /// <summary>
        /// Each constant holds a name, not the value stored under it. Renaming a string here breaks
        /// any match made against the old name.
        /// </summary>
        public const string option_amazon_used = "amazonUsed";
        public const string option_amazon_associateTag = "amazonAssociateTag";
        public const string option_amazon_accessKey = "amazonAccessKey";
        public const string option_amazon_secretKey = "amazonSecretKey";

        /// <summary>
        /// Holds names for a second service's settings, in the same style as the block above.
        /// </summary>
        public const string option_rakuten_used = "rakutenUsed";
        public const string option_rakuten_applicationId = "rakutenApplicationId";
        public const string option_rakuten_applicationSecret = "rakutenApplicationSecret";
        public const string option_rakuten_authorizationCode = "rakutenAuthorizationCode";
        public const string option_rakuten_affiliateId = "rakutenaffiliateId";

        /// <summary>
        /// A single name with no service prefix.
        /// </summary>
        public const string option_sharecode = "sharecode";

        /// <summary>
        /// Another single name, kept beside option_trialparam.
        /// </summary>
        public const string option_trialcode = "trialcode";

        /// <summary>
        /// The last name in this group.
        /// </summary>
        public const string option_trialparam = "trialparam";

        #endregion
    }
}
