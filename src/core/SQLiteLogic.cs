/**
 * SQLiteのデータベースの操作を行います。
 */
using System;
using EvroLin.SweetMagic.data;
using System.IO;
using System.Data.SQLite;
using EvroLin.SweetMagic.exception;
using System.Data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// Keeps all state in one SQLite file under the user's roaming application-data folder. Most
    /// public methods open their own connection through connect and close it in a finally block.
    /// insertIdCounter and getIdCounter instead run on a connection the caller passes in and leave
    /// it open, so they use whatever transaction the caller has started on it.
    /// </summary>
    public class SQLiteLogic
    {
        /// <summary>
        /// The leading backslash lets plain string concatenation append this folder to the
        /// ApplicationData path; createDatabase builds the folder path the same way, so the two
        /// must stay in step.
        /// </summary>
        const string appRoot = @"\EvroLin\SweetMagic";
        const string databaseFileName = "sweetmagic.opt";
        /// <summary>
        /// connect fills {0} with the full file path from getDataBasePath; Version=3 selects the
        /// SQLite 3 file format.
        /// </summary>
        const string connectionString = "Data Source={0};Version=3;";
        /// <summary>
        /// Builds the path by concatenation, giving ApplicationData + appRoot + "\" +
        /// databaseFileName; with ApplicationData at C:\Users\X\AppData\Roaming the result is
        /// C:\Users\X\AppData\Roaming\EvroLin\SweetMagic\sweetmagic.opt.
        /// </summary>
        public string getDataBasePath() {
            string myDocFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string root = myDocFolder + appRoot;
            string databasePath = root + "\\" + databaseFileName;
            return databasePath;
        }

        /**
         * オプションファイルが存在するかどうかを検証します。
         */
        public bool isDatabaseUsed()
        {
            // Only tests that the file exists; a file with no tables, or only some of them, still
            // counts as present.
            string databasePath = getDataBasePath();
			return File.Exists(databasePath);
        }
        /**
         * オプションファイルを削除します。
         */
        public void deleteDatabaseFile()
        {
			string databasePath = getDataBasePath();
			if (File.Exists(databasePath))
			{
				// Any error from File.Delete, such as the file being held open, is discarded, so a
				// caller that needs the file gone has to check again with isDatabaseUsed.
				try
				{
					File.Delete(databasePath);
				}
				catch (Exception)
				{
					//握りつぶします。
				}
			}
        }
        /**
         * データベースを新たに作ります。
         */
        public void createDatabase() {
			// Declared before the try so the finally block can release whichever of the three
			// objects was actually created.
			SQLiteConnection con = null;
			SQLiteTransaction trn = null;
			SQLiteCommand command = null;
			//フォルダの存在をチェック
			string myDocFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string root = myDocFolder + appRoot;
			// Opening the connection creates the database file but not the folders above it, so
			// the folder must exist before connect runs.
			if (!Directory.Exists(root)) {
				Directory.CreateDirectory(root);
			}
			try {
				//データベース作成
				con = connect();
				// Every table and both seed inserts run inside this one transaction, so a failure
				// part way leaves no half-built schema behind.
				trn = con.BeginTransaction();
				// A single command object is reused for the DDL statements by replacing
				// CommandText before each ExecuteNonQuery.
				command = con.CreateCommand();

                //アプリケーション情報テーブル
                command.CommandText = "create table SMC_APPINFO (APPID INTEGER NOT NULL PRIMARY KEY,APPNAME TEXT NOT NULL,MAJORVERSION INTEGER NOT NULL,MINORVERSION INTEGER NOT NULL,CREATE_DATE INTEGER NOT NULL,MODIFY_DATE INTEGER NOT NULL)";
                // Holds the application identity and version row that is inserted further down.
                command.ExecuteNonQuery();

                //アプリケーションプロパティ
                command.CommandText = "create table SMC_APP_PROPERTY (PROPERTY_NAME TEXT NOT NULL PRIMARY KEY,PROPERTY_VALUE TEXT,CREATE_DATE INTEGER NOT NULL,MODIFY_DATE INTEGER NOT NULL)";
				// Name/value store that load reads and saveOptionInfo writes; PROPERTY_NAME is the
				// key that optionSave's update-then-insert relies on to keep one row per name.
				command.ExecuteNonQuery();

				//クエリーテンプレート情報
				command.CommandText = "create table SMC_QUERY_TEMPLATE (TEMPLATE_ID TEXT NOT NULL PRIMARY KEY, TEMPLATE_NAME TEXT NOT NULL, TEMPLATE_FILE TEXT NOT NULL, FK_CATEGORY_ID TEXT, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
				command.ExecuteNonQuery();

				//クエリーカテゴリ
				command.CommandText = "create table SMC_QUERY_CATEGORY (CATEGORY_ID TEXT PRIMARY KEY NOT NULL, CATEGORY_NAME TEXT NOT NULL, PARENT_CATEGORY_ID TEXT, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
				command.ExecuteNonQuery();

				//アマゾンのジャンルID
				command.CommandText = "create table SMC_AMAZON_JP_BROWSERNODE (BROWSERNODE_ID TEXT NOT NULL PRIMARY KEY, BROWSERNODE_NAME TEXT NOT NULL, PARENT_NODE_ID TEXT, ANCESTOR_NODE_ID TEXT, BROWSE_FLAG INTEGER NOT NULL, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
                command.ExecuteNonQuery();
				//楽天市場のジャンルID
				command.CommandText = "create table SMC_RAKUTEN_GENREINFO (GENRE_ID TEXT NOT NULL PRIMARY KEY, GENRE_NAME TEXT NOT NULL, PARENT_GENRE_ID TEXT, GENRE_LEVEL INTEGER NOT NULL, BROWSE_FLAG INTEGER NOT NULL, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
				command.ExecuteNonQuery();
				//楽天ブックスのジャンルID
				command.CommandText = "create table  SMC_RAKUTENBOOKS_GENREINFO ( GENRE_ID TEXT NOT NULL PRIMARY KEY, GENRE_NAME TEXT NOT NULL, PARENT_GENRE_ID TEXT, GENRE_LEVEL INTEGER NOT NULL, BROWSE_FLAG INTEGER NOT NULL, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
				command.ExecuteNonQuery();
				//採番付きカウンター
				command.CommandText = "create table SMC_SEQUENCE (ID_NAME TEXT PRIMAY KEY NOT NULL, COUNTER INTEGER NOT NULL)";
				// Counters read and advanced by getIdCounter; insertIdCounter seeds its first
				// rows.
				command.ExecuteNonQuery();

                //HTML書式設定テンプレート
                command.CommandText = "create table SMC_CONTENT_TEMPLATE (TEMPLATE_ID TEXT NOT NULL PRIMARY KEY, TEMPLATE_NAME TEXT NOT NULL, TEMPLATE_FILE TEXT NOT NULL, FK_CATEGORY_ID TEXT, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
                command.ExecuteNonQuery();

                //HTML書式設定カテゴリ
                command = con.CreateCommand();
                // Same column layout as SMC_QUERY_CATEGORY; the command object was replaced just
                // before this statement and is used from here on.
                command.CommandText = "create table SMC_CONTENT_CATEGORY (CATEGORY_ID TEXT PRIMARY KEY NOT NULL, CATEGORY_NAME TEXT NOT NULL, PARENT_CATEGORY_ID TEXT, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
                command.ExecuteNonQuery();

                //CSVクエリーテンプレート情報
                command.CommandText = "create table SMC_CSV_TEMPLATE (TEMPLATE_ID TEXT NOT NULL PRIMARY KEY, TEMPLATE_NAME TEXT NOT NULL, TEMPLATE_FILE TEXT NOT NULL, FK_CATEGORY_ID TEXT, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
                command.ExecuteNonQuery();

                //CSVクエリーカテゴリ
                command.CommandText = "create table SMC_CSV_CATEGORY (CATEGORY_ID TEXT PRIMARY KEY NOT NULL, CATEGORY_NAME TEXT NOT NULL, PARENT_CATEGORY_ID TEXT, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
                command.ExecuteNonQuery();

            //アプリケーション情報
            AppInfo appInfo = AppInfo.currentAppInfo();
                // The DDL statements added no parameters, so the insert's parameters go onto an
                // empty collection and bind only to this statement.
                command.CommandText = "insert into SMC_APPINFO (APPID,APPNAME,MAJORVERSION,MINORVERSION,CREATE_DATE,MODIFY_DATE) values (@appId,@appName,@majorVersion,@minorVersion,@createDate,@modifyDate)";


                // Each value comes from AppInfo.currentAppInfo() and is bound with an explicit
                // DbType and input direction.
                SQLiteParameter param = new SQLiteParameter();
                param.ParameterName = "@appId";
                param.DbType = DbType.Int32;
                param.Direction = ParameterDirection.Input;
                param.Value = appInfo.appId;
                command.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@appName";
                param.DbType = DbType.String;
                param.Direction = ParameterDirection.Input;
                param.Value = appInfo.appName;
                command.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@majorVersion";
                param.DbType = DbType.Int32;
                param.Direction = ParameterDirection.Input;
                param.Value = appInfo.majorVersion;
                command.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@minorVersion";
                param.DbType = DbType.Int32;
                param.Direction = ParameterDirection.Input;
                param.Value = appInfo.minorVersion;
                command.Parameters.Add(param);

                // A single timestamp from DateTimeUtils.getUnixTime is stored as int in both date
                // columns, so the seeded row has equal create and modify times.
                int nowTime = (int)DateTimeUtils.getUnixTime(DateTime.Now);
                param = new SQLiteParameter();
                param.ParameterName = "@createDate";
                param.DbType = DbType.Int32;
                param.Direction = ParameterDirection.Input;
                param.Value = nowTime;
                command.Parameters.Add(param);

                param = new SQLiteParameter();
                param.ParameterName = "@modifyDate";
                param.DbType = DbType.Int32;
                param.Direction = ParameterDirection.Input;
                param.Value = nowTime;
                command.Parameters.Add(param);

                command.ExecuteNonQuery();

				//IDカウンター
				insertIdCounter(con);

				//コミット
				trn.Commit();

			} catch (Exception e) {
				// trn is still null when connect or BeginTransaction fails, so there is nothing to
				// roll back in that case.
				if (trn != null) {
					trn.Rollback();
				}
				// The exception reaches the caller after the rollback.
				throw e;
			} finally {
				// Runs on success and on failure: the transaction and command are disposed and the
				// connection is closed.
				if (trn != null) {
					trn.Dispose();
				}
				if (command != null) {
					command.Dispose();
				}
				if (con != null) {
					con.Close();
				}
			}
		}
        //楽天ジャンルIDテーブルの更新
        public void updateDatabase()
        {
            SQLiteConnection con = null;
            SQLiteTransaction trn = null;
            SQLiteCommand command = null;
            try
            {
                // Drops and recreates both Rakuten genre tables in one transaction, discarding all
                // their rows. A plain drop table fails when the table is missing; the rollback
                // then restores the earlier state and the error is rethrown.
                con = connect();
                trn = con.BeginTransaction();
                command = con.CreateCommand();
                command.CommandText = "drop table SMC_RAKUTEN_GENREINFO";
                command.ExecuteNonQuery();

                command.CommandText = "drop table SMC_RAKUTENBOOKS_GENREINFO";
                command.ExecuteNonQuery();
                // These definitions repeat the ones in createDatabase and must match them so that
                // new and updated databases have the same shape.
                command.CommandText = "create table SMC_RAKUTEN_GENREINFO (GENRE_ID TEXT NOT NULL PRIMARY KEY, GENRE_NAME TEXT NOT NULL, PARENT_GENRE_ID TEXT, GENRE_LEVEL INTEGER NOT NULL, BROWSE_FLAG INTEGER NOT NULL, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
                command.ExecuteNonQuery();
                command.CommandText = "create table  SMC_RAKUTENBOOKS_GENREINFO ( GENRE_ID TEXT NOT NULL PRIMARY KEY, GENRE_NAME TEXT NOT NULL, PARENT_GENRE_ID TEXT, GENRE_LEVEL INTEGER NOT NULL, BROWSE_FLAG INTEGER NOT NULL, CREATE_DATE INTEGER NOT NULL, MODIFY_DATE INTEGER NOT NULL)";
                command.ExecuteNonQuery();
                //コミット
                trn.Commit();

            }
            catch (Exception e)
            {
                if (trn != null)
                {
                    trn.Rollback();
                }
                throw e;
            }
            finally
            {
                if (trn != null)
                {
                    trn.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
                if (con != null)
                {
                    con.Close();
                }
            }
        }

        /**
		 * 採番の初期状態を生成します。
		 */
        public void insertIdCounter(SQLiteConnection con)
        {
            // Uses the caller's connection, so the inserts belong to the transaction
            // createDatabase has open on it; the connection is not closed here.
            SQLiteCommand command = null;
            try
            {
                // One prepared insert is executed twice, and only the @idname value changes
                // between runs.
                command = con.CreateCommand();
                command.CommandText = "insert into SMC_SEQUENCE (ID_NAME, COUNTER) values (@idname, @counter)";
                SQLiteParameter param = new SQLiteParameter();
                param.ParameterName = "@idname";
                param.DbType = DbType.String;
                param.Direction = ParameterDirection.Input;
                command.Parameters.Add(param);

                SQLiteParameter counterParam = new SQLiteParameter();
                counterParam.ParameterName = "@counter";
                counterParam.DbType = DbType.Int32;
                counterParam.Direction = ParameterDirection.Input;
                // Seeding at 0 makes the first getIdCounter call return 1: 0 is incremented to 1,
                // provided SQLiteConstants.max_counter is above 0.
                counterParam.Value = 0;
                command.Parameters.Add(counterParam);

                //クエリーテンプレートの採番は１から開始
                param.Value = "query";
                command.ExecuteNonQuery();

                //クエリーカテゴリの採番は１から開始
                param.Value = "querycategory";
                command.ExecuteNonQuery();
            }
            finally
            {
                // Only the command is released; the connection remains owned by the caller.
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /**
		 * データベースに接続します。
		 */
        public SQLiteConnection connect() {
			// Every call opens a new connection, and the caller must close it.
			string path = getDataBasePath();
			string cnnStr = string.Format(connectionString, path);
			SQLiteConnection con = new SQLiteConnection(cnnStr);
			con.Open();

			return con;
		}

        /**
		 * オプション情報を読み込みます。
		 */
        public OptionInfo load() {
			SQLiteConnection con = null;
			SQLiteDataReader reader = null;
			// Values read from the table are written onto the object from getInstance, and that
			// same object is returned; names missing from the table leave their fields as they
			// were.
			OptionInfo optionInfo = OptionInfo.getInstance();
			AmazonOptionInfo amazon = optionInfo.amazon;
			RakutenOptionInfo rakuten = optionInfo.rakuten;
			
			SQLiteCommand command = null;
			try{
				con = connect();
				command = con.CreateCommand();
				// Only the name and value columns are read from each row; the two date columns are
				// fetched but not used.
				command.CommandText = "select PROPERTY_NAME,PROPERTY_VALUE,CREATE_DATE,MODIFY_DATE from SMC_APP_PROPERTY";
				reader = command.ExecuteReader();
				while (reader.Read()) {
					string propertyName = reader.GetString(0);
					string propertyValue = reader.GetString(1);
					// Names are compared exactly and case-sensitively against the names
					// saveOptionInfo writes; rows with any other name are ignored.
					if ("amazonUsed".Equals(propertyName)) {
						try {
							// bool.Parse accepts the "True"/"False" text that bool.ToString writes
							// in saveOptionInfo; any other text ends the load with
							// SweetMagicException "SWT-00001".
							amazon.isUsed = bool.Parse(propertyValue);
						} catch (Exception) {
							throw new SweetMagicException("SWT-00001");
						}
					} else if ("amazonAccessKey".Equals(propertyName)) {
						amazon.accessKeyId = propertyValue;
					} else if ("amazonAssociateTag".Equals(propertyName)) {
						amazon.associateTag = propertyValue;
					} else if ("amazonSecretKey".Equals(propertyName)) {
						amazon.secretKey = propertyValue;
					} else if ("rakutenUsed".Equals(propertyName)) {
						try {
							rakuten.isUsed = bool.Parse(propertyValue);
						} catch (Exception) {
							throw new SweetMagicException("SWT-00001");
						}
					} else if ("rakutenaffiliateId".Equals(propertyName)) {
						rakuten.affiliateId = propertyValue;
					}
                    else if ("sharecode".Equals(propertyName)) {
						// A share code that shareCodeAnalyze rejects does not stop the load; both
						// fields go back to null, so the code is treated as absent in the checks
						// below.
						try {
							optionInfo.shareCode = propertyValue;
							optionInfo.shareCodeAnalyze = ShareCodeUtils.shareCodeAnalyze(propertyValue);
						} catch (Exception) {
							optionInfo.shareCode = null;
							optionInfo.shareCodeAnalyze = null;
						}
					} else if ("trialcode".Equals(propertyName)) {
						optionInfo.trialCode = propertyValue;
					} else if ("trialparam".Equals(propertyName)) {
						try {
							// Must parse and lie within 10001..65535; the range exception is
							// caught by the catch below and thrown again with the same code. For
							// example, "9999" fails while "20000" is accepted.
							optionInfo.trialParam = int.Parse(propertyValue);
							if (optionInfo.trialParam < 10001 || optionInfo.trialParam > 65535) {
								throw new SweetMagicException("SWT-00001");
							}
						} catch (Exception) {
							throw new SweetMagicException("SWT-00001");
						}
					}
				}
				//チェック
				if (optionInfo.shareCode == null && optionInfo.trialCode == null) {
					// Fails unless a share code or a trial code was found, either in the rows or
					// already on the object.
					throw new SweetMagicException("SWT-00001");
				}

				// The trial date is worked out only when there is no share code, a trial code is
				// present and trialParam is not -1.
				if (optionInfo.shareCode == null && optionInfo.trialParam != -1 && optionInfo.trialCode != null) {
					//トライアルの期間を計算します。
					evrolin.shareware.CodeLogic codeLogic = new evrolin.shareware.CodeLogic();
					DateTime? trialDate = codeLogic.getTrialDate(optionInfo.trialCode, optionInfo.trialParam);
					// A null result from getTrialDate is stored as DateTime.MinValue.
					optionInfo.trialDate = trialDate ?? DateTime.MinValue;

				}

				return optionInfo;

			} finally {
				//クローズ
				if (reader != null) {
					// The reader is closed before its command and connection; no transaction is
					// opened because this method only reads.
					reader.Close();
					reader.Dispose();
				}
				if (command != null) {
					command.Dispose();
				}
				if (con != null) {
					con.Close();
				}
			}
		}

        /**
		 * オプション情報をデータベースに書き込みます。
		 */
        public void saveOptionInfo(OptionInfo optionInfo) {
			// All property writes share one transaction, so a failure leaves every stored option
			// unchanged.
			SQLiteConnection con = null;
			SQLiteTransaction trn = null;
			SQLiteCommand updateCommand = null;
			SQLiteCommand insertCommand = null;
            SQLiteCommand deleteCommand = null;

			try {
				con = connect();
				trn = con.BeginTransaction();
				// The three commands are built once and reused for each property by resetting
				// their parameter values.
				updateCommand = createUpdatePropertyCommand(con);
				insertCommand = createInsertPropertyCommand(con);

                deleteCommand = createDeletePropertyCommand(con);
				// With Amazon info present, null fields are skipped rather than deleted, so
				// earlier stored values stay; with it absent, amazonUsed becomes "false" and the
				// three Amazon keys are removed.
				if (optionInfo.amazon != null) {
					optionSave(updateCommand, insertCommand, "amazonUsed", optionInfo.amazon.isUsed.ToString());
					if (optionInfo.amazon.associateTag != null) {
						optionSave(updateCommand, insertCommand, "amazonAssociateTag", optionInfo.amazon.associateTag);
					}
					if (optionInfo.amazon.accessKeyId != null) {
						optionSave(updateCommand, insertCommand, "amazonAccessKey", optionInfo.amazon.accessKeyId);
					}
					if (optionInfo.amazon.secretKey != null) {
						optionSave(updateCommand, insertCommand, "amazonSecretKey", optionInfo.amazon.secretKey);
					}
				} else {
					optionSave(updateCommand, insertCommand, "amazonUsed", "false");
					optionDelete(deleteCommand, "amazonAssociateTag");
					optionDelete(deleteCommand, "amazonAccessKey");
					optionDelete(deleteCommand, "amazonSecretKey");
				}
				if (optionInfo.rakuten != null) {
					// Same pattern for Rakuten: a null affiliateId leaves the stored row as it is,
					// while a null rakuten object stores "false" and deletes the listed names.
					optionSave(updateCommand, insertCommand, "rakutenUsed", optionInfo.rakuten.isUsed.ToString());
                    if (optionInfo.rakuten.affiliateId != null) {
						optionSave(updateCommand, insertCommand, "rakutenaffiliateId", optionInfo.rakuten.affiliateId);
					}

                }
                else {
					//受け取った情報がNULLの場合（普段はこないただし保険）
					optionSave(updateCommand, insertCommand, "rakutenUsed", "false");
					optionDelete(deleteCommand, "rakutenaffiliateId");
					optionDelete(deleteCommand, "rakutenApplicationId");
				}
				// A null share code removes the stored row, so the next load does not see it.
				if (optionInfo.shareCode != null) {
					optionSave(updateCommand, insertCommand, "sharecode", optionInfo.shareCode);
				} else {
					optionDelete(deleteCommand, "sharecode");
				}
				// A null trial code leaves any stored trial code in place.
				if (optionInfo.trialCode != null) {
					optionSave(updateCommand, insertCommand, "trialcode", optionInfo.trialCode);
				}
				// Only values within 10001..65535, the same range load accepts, are written; -1 or
				// any other out-of-range value leaves the stored row untouched.
				if (optionInfo.trialParam >= 10001 && optionInfo.trialParam <= 65535) {
					optionSave(updateCommand, insertCommand, "trialparam", optionInfo.trialParam.ToString());
				}
				trn.Commit();
			} catch (Exception e) {
				// trn is null if connect or BeginTransaction failed, so the rollback is skipped.
				if (trn != null) {
					trn.Rollback();
				}
				throw e;
			} finally {
				// Disposes the transaction and all three commands, then closes the connection,
				// whatever the outcome.
				if (trn != null) {
					trn.Dispose();
				}
				if (insertCommand != null) {
					insertCommand.Dispose();
				}
				if (updateCommand != null) {
					updateCommand.Dispose();
				}

                if (deleteCommand != null) {
					deleteCommand.Dispose();
				}

				if (con != null) {
					con.Close();
				}
			}
		}

        /**
		 * プロパティーのアップデート用コマンドを作成します。
		 */
        SQLiteCommand createUpdatePropertyCommand(SQLiteConnection con)
        {
            // Parameters are created without values; optionSave finds them by name and fills them
            // before every execution.
            SQLiteParameter param = null;
            SQLiteCommand command = new SQLiteCommand("update SMC_APP_PROPERTY set PROPERTY_VALUE=@propertyValue,MODIFY_DATE=@modifyDate where PROPERTY_NAME=@propertyName", con);
			param = new SQLiteParameter();
			param.ParameterName = "@propertyName";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.String;
			command.Parameters.Add(param);

			param = new SQLiteParameter();
			param.ParameterName = "@propertyValue";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.String;
			command.Parameters.Add(param);

			param = new SQLiteParameter();
			param.ParameterName = "@modifyDate";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.Int32;
			command.Parameters.Add(param);
			return command;
		}

        /**
		 * プロパティーの新規作成用コマンドを作成します。
		 */
        SQLiteCommand createInsertPropertyCommand(SQLiteConnection con) {
			SQLiteParameter param = null;
			// Same named-parameter setup as the update command, plus @createDate, which is set
			// only when a row is inserted.
			SQLiteCommand command = new SQLiteCommand("insert into SMC_APP_PROPERTY (PROPERTY_NAME,PROPERTY_VALUE,CREATE_DATE,MODIFY_DATE) values (@propertyName, @propertyValue, @createDate,@modifyDate)", con);
			param = new SQLiteParameter();
			param.ParameterName = "@propertyName";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.String;
			command.Parameters.Add(param);

			param = new SQLiteParameter();
			param.ParameterName = "@propertyValue";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.String;
			command.Parameters.Add(param);

			param = new SQLiteParameter();
			param.ParameterName = "@createDate";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.Int32;
			command.Parameters.Add(param);

			param = new SQLiteParameter();
			param.ParameterName = "@modifyDate";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.Int32;
			command.Parameters.Add(param);

			return command;
		}
        
        /**
		 * プロパティーの削除コマンドを作成します。
		 */
        SQLiteCommand createDeletePropertyCommand(SQLiteConnection con) {
			SQLiteParameter param = null;
			// optionDelete sets @propertyName before each execution.
			SQLiteCommand command = new SQLiteCommand("delete from SMC_APP_PROPERTY where PROPERTY_NAME=@propertyName", con);
			param = new SQLiteParameter();
			param.ParameterName = "@propertyName";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.String;
			command.Parameters.Add(param);
			return command;
		}

        /**
		 * ひとつのオプションを保存します。
		 */
        void optionSave(SQLiteCommand updateCommand, SQLiteCommand insertCommand, string propertyName, string propertyValue) {

			// One timestamp serves both commands, so an inserted row gets equal CREATE_DATE and
			// MODIFY_DATE.
			int nowTimeStamp = (int)DateTimeUtils.getUnixTime(DateTime.Now);
			// Parameters are matched by name, so their order in the collection does not matter.
			foreach (SQLiteParameter param in updateCommand.Parameters) {
				if ("@propertyName".Equals(param.ParameterName)) {
					param.Value = propertyName;
				} else if ("@propertyValue".Equals(param.ParameterName)) {
					param.Value = propertyValue;
				} else if ("@modifyDate".Equals(param.ParameterName)) {
					param.Value = nowTimeStamp;
				}
			}
			// Works as an upsert. The first save of "trialcode" updates 0 rows and falls through
			// to the insert; later saves update only the value and MODIFY_DATE, keeping the
			// original CREATE_DATE.
			int ret = updateCommand.ExecuteNonQuery();
			if (ret == 0) {
				foreach (SQLiteParameter param in insertCommand.Parameters) {
					if ("@propertyName".Equals(param.ParameterName)) {
						param.Value = propertyName;
					} else if ("@propertyValue".Equals(param.ParameterName)) {
						param.Value = propertyValue;
					} else if ("@createDate".Equals(param.ParameterName)) {
						param.Value = nowTimeStamp;
					} else if ("@modifyDate".Equals(param.ParameterName)) {
						param.Value = nowTimeStamp;
					}
				}
				ret = insertCommand.ExecuteNonQuery();
			}
		}

        /// <summary>
        /// Deleting a name that has no row affects nothing and raises no error.
        /// </summary>
        void optionDelete(SQLiteCommand deleteCommand, string propertyName) {

			SQLiteParameter param = deleteCommand.Parameters["@propertyName"];
			param.Value = propertyName;
			deleteCommand.ExecuteNonQuery();
		}

        /**
		 * 採番を取得します。
		 */

        public int getIdCounter(string name, SQLiteConnection con) {
			// Runs a read-increment-write on the caller's connection without starting a
			// transaction of its own. A stored 5 returns and stores 6. A stored value at or above
			// SQLiteConstants.max_counter wraps to 1. A missing name gets a new row holding 1.
			SQLiteParameter param = null;
			SQLiteCommand command = null;
			SQLiteDataReader reader = null;
			int counter = 0;
			try {
				command = new SQLiteCommand("select ID_NAME,COUNTER from SMC_SEQUENCE where ID_NAME=@idname", con);
				param = new SQLiteParameter();
				param.ParameterName = "@idname";
				param.Value = name;
				param.Direction = ParameterDirection.Input;
				param.DbType = DbType.String;
				command.Parameters.Add(param);
				reader = command.ExecuteReader();
				// At most the first matching row is used.
				if (reader.Read()) {
					counter = reader.GetInt32(1);
					// Once the stored value reaches max_counter, numbering restarts at 1 instead
					// of going higher.
					if (counter >= SQLiteConstants.max_counter) {
						counter = 1;
					} else {
						counter++;
					}

					// The new value is written back on the same connection, so it commits or rolls
					// back with the caller's transaction.
					command = con.CreateCommand();
					command.CommandText = "update SMC_SEQUENCE set COUNTER=@counter where ID_NAME=@idname";
					param = new SQLiteParameter();
					param.ParameterName = "@idname";
					param.DbType = DbType.String;
					param.Direction = ParameterDirection.Input;
					command.Parameters.Add(param);
					param.Value = name;
					param = new SQLiteParameter();
					param.ParameterName = "@counter";
					param.DbType = DbType.Int32;
					param.Direction = ParameterDirection.Input;
					param.Value = counter;
					command.Parameters.Add(param);
					command.ExecuteNonQuery();
				} else {
					// A name with no row starts at 1, the same result a seeded 0 gives.
					counter = 1;
					command = con.CreateCommand();
					command.CommandText = "insert into SMC_SEQUENCE (ID_NAME, COUNTER) values (@idname, @counter)";
					param = new SQLiteParameter();
					param.ParameterName = "@idname";
					param.DbType = DbType.String;
					param.Direction = ParameterDirection.Input;
					command.Parameters.Add(param);
					param.Value = name;
					param = new SQLiteParameter();
					param.ParameterName = "@counter";
					param.DbType = DbType.Int32;
					param.Direction = ParameterDirection.Input;
					param.Value = counter;
					command.Parameters.Add(param);
					command.ExecuteNonQuery();
				}

				return counter;
			} finally {
				// Disposes the reader and whichever command was assigned last; the connection
				// stays open for the caller.
				if (reader != null) {
					reader.Close();
					reader.Dispose();
				}
				if (command != null) {
					command.Dispose();
				}
			}
		}
	}
}
