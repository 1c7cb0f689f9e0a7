using System;
using System.Security;
using Xamarin.Forms;
using Xamarin.Essentials;
using Microsoft.Data.Sqlite;
using System.IO;
using ObvaZo.Mobile.CxPool.Resx;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using ObvaZo.Mobile.CxPool.CxSync;

namespace ObvaZo.Mobile.CxPool
{
	/// <summary>
	/// Zuständig für alles was die DB betrifft.
	/// Anlegen fehlender Tabellen und Felder.
	/// Upgraden der DB.
	/// </summary>
	public class CxDatabase
		{
		// Constants.
		private const string CxPoolDBName    = "CxPool";    // universal gültig.
		/// <summary>
		/// Stored DB version that Initialize upgrades to step by step; any stored value that does
		/// not end up equal to this makes Initialize throw.
		/// </summary>
		private const string CxPoolDBVersion = "4.2.0";    // nur für App gültig.
		private const string DatabaseFilename = "CxDatabase.db3";

		// Gespeicherte (private) Preference für DemoMode und Test-Cases
		private const string REGKEY_CXDATABASE = "HKCU/ObvaZo.Mobile.CxPool.CxDatabase/";
		/// <summary>
		/// Preference key suffixes, each appended to REGKEY_CXDATABASE; the flags survive an app
		/// restart because they live in Preferences, not in the database.
		/// </summary>
		private const string REGVAL_DELETE_DB_ON_START = "DeleteDatabaseOnStart";
		private const string REGVAL_DEMOMODE_ACTIVE    = "DemoModeActive";

		//=============================================================================
		// Sqlite mit SQL Server kompatible Datumsfunktionen
		//=============================================================================
		private const string SQLITE_FULL_DATETIME_FORMAT = "%Y-%m-%d %H:%M:%f";
		/// <summary>
		/// .NET counterpart of SQLITE_FULL_DATETIME_FORMAT, so text written by SqliteDatetime sorts
		/// and compares like STRFTIME output, e.g. "2024-03-05 14:07:09.123".
		/// </summary>
		private const string SQLSTD_FULL_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";
		/// <summary>
		/// Sentinel dates kept as SQL expressions, meant to be pasted into statement text rather
		/// than bound as parameters.
		/// </summary>
		public const string SQL_DATETIME_ZERO = "STRFTIME('%Y-%m-%d %H:%M:%f', '1900-01-01 00:00:00.000')";
		public const string SQL_DATETIME_NONE = "STRFTIME('%Y-%m-%d %H:%M:%f', '1899-12-30 00:00:00.000')";
		public const string SQL_DATETIME_NOW  = "STRFTIME('%Y-%m-%d %H:%M:%f', 'NOW', 'LOCALTIME')";

		//-----------------------------------------------------------------------------
		public static string SqliteDatetime(DateTime dtValue)
			{
			// Returns SQL text, not a value: a DateTime of 5 March 2024 14:07:09.123 becomes
			// STRFTIME('%Y-%m-%d %H:%M:%f', '2024-03-05 14:07:09.123').
			return "STRFTIME('%Y-%m-%d %H:%M:%f', '" + dtValue.ToString(SQLSTD_FULL_DATETIME_FORMAT, CultureInfo.InvariantCulture) + "')";
			}

		//-----------------------------------------------------------------------------
		public static string SqliteDatetimeFromSQLFormat121(string strSQLFormat121)
			{
			// Throws FormatException unless the input matches "yyyy-MM-dd HH:mm:ss.fff" exactly,
			// read with the invariant culture.
			return SqliteDatetime(DateTime.ParseExact(strSQLFormat121, SQLSTD_FULL_DATETIME_FORMAT, CultureInfo.InvariantCulture));
			}

		//-----------------------------------------------------------------------------
		public static string SqliteNewGuid()
			{
			// Upper-case quoted GUID literal, so stored GUID text always compares in one case.
			return "'" + Guid.NewGuid().ToString().ToUpper() + "'";
			}

		//-----------------------------------------------------------------------------
		public static string SqliteGuid(Guid theGuid)
			{
			return "'" + theGuid.ToString().ToUpper() + "'";
			}

		//-----------------------------------------------------------------------------
		public static string SqliteGuid(string strGuid)
			{
			// Normalises any format Guid.Parse accepts to the upper-case quoted literal; throws on
			// text that is not a GUID.
			return SqliteGuid(Guid.Parse(strGuid));
			}

		//-----------------------------------------------------------------------------
		// Status
		//-----------------------------------------------------------------------------
		// True, wenn die Datenbank auch bereits für die aktuelle Aufgabe die aktuelle Version hat.
		// D.h., wenn die Datenbank für Test-Character hochgezogen worden ist, wird das Flag nur
		// von der Test-App true gesetzt.
		//-----------------------------------------------------------------------------
		private static bool _fIsDBReady;
		/// <summary>
		/// Set only at the end of a successful Initialize; stays false when Initialize fails.
		/// </summary>
		public static bool IsReady { get { return _fIsDBReady; } }

		// True, wenn vorher noch keine Datenbank für dieses Xamarin CxPool existiert hat.
		private static bool _fIsNewDBInstalled;
		/// <summary>
		/// True only when Initialize had to create the schema because CxSystem was missing;
		/// FillDemoModeData depends on it.
		/// </summary>
		public static bool IsNewDBInstalled { get { return _fIsNewDBInstalled; } }


		// Make this class 'Singleton'.
		private CxDatabase() { }


		// Der absolute Pfad zum DB-File auf SqlLite.
		private static string _strFullDatabasePath = null;
		public static string FullDatabasePath 
			{
			get
				{
				if (string.IsNullOrEmpty(_strFullDatabasePath))
					{
					// Computed once and cached; needs the platform IPlatformService to be
					// registered before the first access.
					_strFullDatabasePath = Path.Combine( DependencyService.Get<IPlatformService>().GetDBExternalStorageDirectory(), DatabaseFilename);
					}
				return _strFullDatabasePath;
				}
			}


		//-----------------------------------------------------------------------------
		// Returns the connection string for the DB file.
		private static string _strDBConnectionString = null;
		public static string DBConnectionString
			{
			get
				{
				// Built once from FullDatabasePath; ForeignKeys = true makes every connection
				// enforce foreign keys.
				if (string.IsNullOrEmpty(_strDBConnectionString))
					{
					// build a connection string from the  path (filename)
					// In Cache=Shared Mode kann die Datenbank von mehreren Threads gleichzeitig gelesen werden.
					// Trotzdem kann immer nur von einem Thread geschrieben werden (stand alone).
					_strDBConnectionString = new SqliteConnectionStringBuilder(
						$@"Filename={CxDatabase.FullDatabasePath}")
						{ Cache = SqliteCacheMode.Shared, ForeignKeys = true }.ToString();
					}
				return _strDBConnectionString;
				}
			}


		//-----------------------------------------------------------------------------
		private static bool SQLLike(string toSearch, string toFind)
			{
			// https://stackoverflow.com/questions/17455481/use-regex-to-create-an-sql-like
			// NULL as text or pattern matches nothing, as in SQL.
			if (toSearch == null || toFind == null)
				return false;
			Regex rx = new Regex(@"\.|\$|\^|\{|\[|\(|\||\)|\*|\+|\?|\\");

			//first we build a regular expression out of the searched expression
			string rf = @"\A" + rx.Replace(toFind, ch => @"\" + ch).Replace('_', '.').Replace("%", ".*") + @"\z";

			//now we let the regex object do the performance intensive pattern matching
			Regex r = new Regex(rf, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			// SQL LIKE emulation: regex metacharacters are escaped, '_' becomes '.', '%' becomes
			// '.*', and the pattern is anchored. "A%b_" matches "axxbz" without regard to case.
			return (r.IsMatch(toSearch));
			}


		//-----------------------------------------------------------------------------
		// Creates and ready-to-use DB connection by caller!
		public static SqliteConnection GetOpenDBConnection
			{
			get
				{
				try
					{
					SqliteConnection con = new SqliteConnection(DBConnectionString);
					// The overrides below are per connection, so they have to be registered on
					// every new connection after Open.
					con.Open();

					// Replaces BINARY with a case-insensitive compare, so equality and ORDER BY on
					// BINARY columns ignore case.
					con.CreateCollation("BINARY", (string x, string y) => {return string.Compare(x, y, true); });
					// Replaces SQLite's like(). SQLite passes the pattern first and the text
					// second, which is why the arguments are swapped here.
					con.CreateFunction("like", (string toFind, string toSearch) => { return SQLLike(toSearch, toFind); }, false);

					return con;
					}
				catch (Exception) { throw; }

				// Not reached: a failure to open is passed on to the caller with its cause.
				return null;
				}
			}


		//-----------------------------------------------------------------------------
		public static void Initialize()
			{
			// statt PostOffice.db3 ist der Name jetzt CxDatabase.db3
			string strPostOfficeFullName = Path.Combine(DependencyService.Get<IPlatformService>().GetDBExternalStorageDirectory(), @"PostOffice.db3");
			// Moves the old file name only when no new file exists yet, so an existing
			// CxDatabase.db3 is never overwritten.
			if (File.Exists(strPostOfficeFullName) && !File.Exists(FullDatabasePath))
				{
				// rename PostOffice.db3 to CxDatabase.db3.
				File.Copy(strPostOfficeFullName, FullDatabasePath);
				File.Delete(strPostOfficeFullName);
				}

			// Must run before the first connection so the file can be deleted while it is not
			// open.
			if (Preferences.Get(REGKEY_CXDATABASE + REGVAL_DELETE_DB_ON_START, false))
				{
				DeleteDB();
				}
			// immer zur??cksetzen
			Preferences.Set(REGKEY_CXDATABASE + REGVAL_DELETE_DB_ON_START, false);

			try
				{
				if (CheckIfTableExists("CxSystem"))
					{
					// Wir pr??fen, ob die DB-Version dem erwarteten Wert entspricht.
					// Bei kleinen ??nderungen an der DB reicht dazu die DBVersionWanted mit dem gespeicherten Wert, f??r eine Tabelle,
					//   vergleichen F??r gr????ere ??nderungen/Reparatur-Funktionen sollte die DBVersionWanted mit dem gespeicherten
					// Wert der AppVersion verglichen werden.
					// In beiden F??llen k??nnen change-Statements vorab ausgef??hrt werden, damit der Vergleich dann wieder passt.


					// Vorbereitung x0.1 (engl. 0.1.0.0 3900 FIX Scheduler, Search List Overview ) zu Folgevesion konvertieren
					// alten Eintrag DB-Version von 2020.02.00.00 auf 4.0.0 setzen und akzeptieren sp??teren upgrade auf 4.1.0
					// neue DB-Versionierung von CxPool eingef??hrt

					if (GetDBVersion("ObvaZo.Mobile.CxPool", out string DBVersion) && DBVersion == "2020.02.00.00")
						{
						// for older DB-Versions of ObvaZoPool in 2020.02.00.00, everything was still OK

						SetVersionsInDB("ObvaZo.Mobile.CxPool", "old, not used");
						// Old installations stored under the long app name are rebased to 4.0.0 so
						// the upgrade chain below picks them up.
						SetVersionsInDB(CxPoolDBName, "4.0.0");
						}

					if (GetDBVersion(CxPoolDBName, out DBVersion))
						{
						// Handling of systems where CxPool DB exists with DBVersion 4.0
						if (DBVersion == "4.0.0")
							{
							// The upgrade steps fall through in order (4.0.0 to 4.1.0 to current),
							// so one start can jump several versions; new steps belong in this
							// chain before the final check.
							ExecSQL(AppResources.AlterSchema040100); // change statements, damit check weiterhin erkennt

							// Update to 4.1.0 of CxPool, remove marked field as obsolete
							DBVersion = "4.1.0";
							CxSync.CxSync.RemoveTable("syncCxStartMenuChecked");
							CxSync.CxSync.RemoveTable("syncCxStartMenu");
							}

						if (DBVersion == "4.1.0")
							{
							ExecSQL(AppResources.AlterSchema040200); // change statements, damit check weiterhin erkennt
							DBVersion = CxPoolDBVersion;
							}

						// A version not reached by the chain, whether unknown or newer, stops
						// initialisation here and IsReady stays false.
						if (CxPoolDBVersion != DBVersion)
							{
							throw new Exception($"Wrong DB-Version of {CxPoolDBName}! Soll: {CxPoolDBVersion}, Ist: {DBVersion}");
							}
						}

					if (GetAppVersion(CxPoolDBName, out string DBAppVersion))
						{
						// Compared with the calling assembly version, so this branch runs once
						// after each app update; AddSyncTables has to tolerate tables that already
						// exist.
						if (DBAppVersion != Assembly.GetCallingAssembly().GetName().Version.ToString())
							{
							// Update to new DB-Version of CxPool, with new tables because of new synchronization of operation hours of parcel shop pool-central
							// Macht dann nichts, wenn die Tabellen schon existieren
							CxSync.CxSync.AddSyncTables();

							// Zum Schluss: Update Versions in CxSystem-Table
							SetVersionsInDB(CxPoolDBName, DBVersion);
							}
						}
					else
						{
						// if DBApp-Version not available.... unklar
						throw new Exception($"Version Record {CxPoolDBName} not available");
						}
					}
				else
					{
					// Create all tables. New installation
					ExecSQL(AppResources.CxPoolSchema);
					_fIsNewDBInstalled = true;

					// On a new installation no CxSystem version row is written here.
					CxSync.CxSync.AddSyncTables();
                    }
				// Any exception above skips this line, so a failed upgrade leaves IsReady false
				// instead of crashing the start.
				_fIsDBReady = true;
				}
			catch(Exception e)
                {
				CxCommon.HandleError("CxAppConfig.UpdateDB", e);
                }
			}


		//-----------------------------------------------------------------------------
		public static void UpdatePartner()
			{
			string strManifestVersion = CxCommon.ManifestVersion;
			string strKindOf = String.Empty;
			// Only this value goes through PSQL because device names may contain quotes; the other
			// values are fixed strings.
			string strPlatform = DeviceInfo.Manufacturer + "; " + DeviceInfo.Model + "; " + DeviceInfo.VersionString;

			if (Device.RuntimePlatform == Device.Android)
				{
				strKindOf = CxCommon.PARTNER_KINDOF_ANDROID;
				}
			else if (Device.RuntimePlatform == Device.iOS)
				{
				strKindOf = CxCommon.PARTNER_KINDOF_IOS;
				}
			else if (Device.RuntimePlatform == Device.macOS)
				{
				// macOS is reported with the same kind as iOS; any other platform writes an empty
				// strKindOf.
				strKindOf = CxCommon.PARTNER_KINDOF_IOS;
				}

			CxDatabase.ExecSQL($@"UPDATE syncCxSyncPartner SET strKindOf = '{strKindOf}', strVersion = '{strManifestVersion}', strPlatform = '{PSQL(strPlatform)}'
								WHERE lsyncCxSyncPartnerID = 1");

			// Marks the partner row for export again so the changed device data is synced.
			CxSync.CxSync.ReinitializeExport("syncCxSyncPartner", true);
			}

        //-----------------------------------------------------------------------------
        public static bool FillDemoModeData(bool force = false)
			{
			// Demo data is loaded automatically only into a freshly created DB; force reloads it
			// into an existing one.
			if (IsDemoModeActive() && (IsNewDBInstalled || force))
				{
				ExecSQL(AppResources.DemoModeData, null);
				return true;
				}
			return false;
			}

		//-----------------------------------------------------------------------------
		// Liest diese Einstellung aus dem User Persistant Speicher.
		//-----------------------------------------------------------------------------
		public static bool IsDemoModeActive()
			{
			return Preferences.Get(REGKEY_CXDATABASE + REGVAL_DEMOMODE_ACTIVE, false);
			}


		//-----------------------------------------------------------------------------
		// Schreibt diese Einstellung in den User Persistant Speicher.
		//-----------------------------------------------------------------------------
		public static void SetDemoMode(bool demoMode)
			{
			Preferences.Set(REGKEY_CXDATABASE + REGVAL_DEMOMODE_ACTIVE, demoMode);
			}


		//-----------------------------------------------------------------------------
		// Schreibt eine Einstellung in den User Persistant Speicher.
		// Die Einstellung wird gel??scht, bevor die Connection zur DB aufgebaut wird.
		//-----------------------------------------------------------------------------
		public static void ForceDeleteDatabaseOnNextStart()
			{
			// Only sets the flag; the file is deleted by Initialize on the next start, which then
			// clears the flag.
			Preferences.Set(REGKEY_CXDATABASE + REGVAL_DELETE_DB_ON_START, true);
			}


		//-----------------------------------------------------------------------------
		private static void DeleteDB()
			{
			try
				{
				// File.Delete does nothing when the file is missing; other errors are reported but
				// not rethrown.
				File.Delete(FullDatabasePath);
				}
			catch (Exception e)
				{
				CxCommon.HandleError(nameof(CxDatabase) + "." + nameof(DeleteDB), e);
				}
			}


        //-----------------------------------------------------------------------------
        // Prepare String for SQL
        //
		// beachte sehr viele Fehlermeldungen bei Debug, weil hier die Exception verursacht wird. maxStringLen hilft nut im Code
		// um wenigstens eine brauchbare Exception zu machen,
        //-----------------------------------------------------------------------------
        public static string PSQL(string sql, int maxStringLen = 0)
			{
			// Truncates before escaping, so the result can be longer than maxStringLen: a
			// 4000-char text with quotes grows. 0 or less means no limit. A null sql throws.
			if (0 < maxStringLen && sql.Length > maxStringLen)
				{
				sql = sql.Substring(0, maxStringLen);
				}


			StringBuilder strSql = new StringBuilder();
			for (int i = 0; i < sql.Length; i++)
				{
				if (sql[i] == '\'')
					{
					// Doubles every single quote, e.g. O'Neil becomes O''Neil, for use inside a
					// '...' SQL literal.
					strSql.Append('\'');
					}
				strSql.Append(sql[i]);
				}

			return strSql.ToString();
			}


        //-----------------------------------------------------------------------------
        // returns true, if found
        //-----------------------------------------------------------------------------
        public static bool GetAppVersion(string appName, out string version)
			{
			version = "";

			string strWhere = string.Format("strAppname = '{0}'", appName);

			// False both when no row exists and when strVersion is NULL.
			if (DBLookup("strVersion", "CxSystem", strWhere, out object objAccess))
				{
				version = objAccess.ToString();
				return true;
				}
			return false;
			}


		//-----------------------------------------------------------------------------
		// returns true, if found
		//-----------------------------------------------------------------------------
		public static bool GetDBVersion(string appName, out string DBVersion)
			{
			DBVersion = "";

			string strWhere = $@"strAppname = '{appName}'";

			if (DBLookup("strDBVersion", "CxSystem", strWhere, out object objAccess))
				{
				DBVersion = objAccess.ToString();
				return true;
				}
			return false;
			}


		//-----------------------------------------------------------------------------
		public static void SetVersionsInDB(string appName, string DBVersion)
			{
			try
				{
				using (SqliteConnection con = GetOpenDBConnection)
					{
					bool fExists = false;

					string sqlSelect = $@"SELECT 1 FROM [CxSystem] WHERE [strAppName] = '{appName}'";
					using (SqliteCommand command = new SqliteCommand(sqlSelect, con))
						{
						// ExecuteScalar gives null when no row matches; a found row yields 1.
						fExists = (null != command.ExecuteScalar());
						}
					string strSQL;
					if (fExists)
						{
						// The calling assembly version is written together with the DB version,
						// and the app version check in Initialize reads it back.
						strSQL = $@"UPDATE [CxSystem] SET [strVersion] = '{Assembly.GetCallingAssembly().GetName().Version.ToString()}', [strDBVersion] = '{DBVersion}', [dtTimestamp] = {SQL_DATETIME_NOW} 
							WHERE [strAppName] = '{appName}'";
						}
					else
						{
						strSQL = $@"INSERT INTO [CxSystem]([strAppName],[strVersion],[strDBVersion],[dtTimestamp])
								VALUES ('{appName}',     '{Assembly.GetCallingAssembly().GetName().Version.ToString()}',      '{DBVersion}',         {SQL_DATETIME_NOW})";
						}
					using (SqliteCommand command = new SqliteCommand(strSQL, con))
						{
						command.ExecuteNonQuery();
						}
					}
				}
			catch (Exception e)
				{
				// Rethrowing with "throw e" resets the stack trace to this method.
				throw e;
				}
			}


		//-----------------------------------------------------------------------------
		public static int ExecSQL(string query, SqliteParameterCollection listSqlParam)
			{
			int nresult = -1;
			try
				{
				using (SqliteConnection con = GetOpenDBConnection)
					{
					using (CxDBCommand command = new CxDBCommand(query, con))
						{
						if (null != listSqlParam && listSqlParam.Count > 0)
							{
							foreach (SqliteParameter param in listSqlParam)
								{
								command.Parameters.Add(param);
								}
							}
						// Returns the affected row count; -1 is returned only through the catch
						// path, which always rethrows.
						nresult = command.ExecuteNonQuery();
						}
					}
				}
			catch (Exception ex)
				{
				nresult = -1;

				// The log gets at most the first 150 characters of the query.
				int nMaxLen = 150;
				if (query.Length < nMaxLen)
					{
					nMaxLen = query.Length;
					}
				CxCommon.HandleErrorSilent(nameof(CxDatabase) + "::" + nameof(ExecSQL), ex, query.Substring(0, nMaxLen));

				throw ex;
				}

			return nresult;
			}


		//-----------------------------------------------------------------------------
		public static int ExecSQL(string query)
			{
			return ExecSQL(query, null);
			}


        //-----------------------------------------------------------------------------
        // return true, wenn ok
        // Return true, wenn DBLookup function gut funktioniert hat.
        // There are two return values for this function proc.
        // a) Whether the lookup went well. (function return)
        // b) Whether the value contains something. (user check via IsEmpty (...))
        //-----------------------------------------------------------------------------
        public static bool DBLookup(string select, string from, string where, out object objData)
			{
			// The result is false both for no row and for a NULL value; objData then holds null or
			// DBNull.
			bool fresult = true;
			objData = null;

			string querystring = "";

			try
				{
				if(string.IsNullOrEmpty(where))
					{
					querystring = $"SELECT {select} AS MyValue FROM {from}";
					}
				else
					{
					querystring = $"SELECT {select} AS MyValue FROM {from} WHERE ({where})";
					}

				// Every lookup opens and closes its own connection.
				using (SqliteConnection con = GetOpenDBConnection)
					{
					using (CxDBCommand command = new CxDBCommand(querystring, con))
						{
						objData = command.ExecuteScalar();
						if (null != objData)
							{
							fresult = !objData.Equals(System.DBNull.Value);
							}
						else
							{
							fresult = false;
							}
						}
					}
				}
			catch (Exception ex)
				{
				fresult = false;

				int nMaxLen = 150;
				if (querystring.Length < nMaxLen)
					{
					nMaxLen = querystring.Length;
					}
				CxCommon.HandleErrorSilent($"{nameof(CxDatabase)}.{nameof(DBLookup)}", ex, querystring.Substring(0, nMaxLen));

				throw ex;
				}

			return fresult;
			}


		//-----------------------------------------------------------------------------
		// Prüft, ob eine Tabelle in der Datenbank existiert.
		//-----------------------------------------------------------------------------
		public static bool CheckIfTableExists(string tableName)
			{
			bool fresult = false;
			try
				{
				if (string.IsNullOrEmpty(tableName))
					{
					throw new ArgumentException("Invalid argument", nameof(tableName));
					}

				string strWhere = $"(type = 'table') AND (name = '{tableName}')";

				if (DBLookup("name", "sqlite_master", strWhere, out object objAccess))
					{
					// Case-insensitive, because SQLite table names are case-insensitive.
					if (tableName.Equals(objAccess.ToString(), StringComparison.InvariantCultureIgnoreCase))
						{
						return true;
						}
					}
				}
			catch (Exception ex)
				{
				fresult = false;
				throw ex;
				}

			return fresult;
			}


		//-----------------------------------------------------------------------------
		// Prüft, ob ein Attribut in einer Tabelle in der Datenbank existiert.
		//-----------------------------------------------------------------------------
		public static bool CheckIfTableAttribExists(string tableName, string attribName)
			{
			bool fresult = false;
			try
				{
				if (string.IsNullOrEmpty(tableName))
					{
					throw new ArgumentException("Invalid argument", nameof(tableName));
					}
				if (string.IsNullOrEmpty(attribName))
					{
					throw new ArgumentException("Invalid argument", nameof(attribName));
					}

				string strFrom = $@"pragma_table_info('{tableName}')";
				string strWhere = $"name = '{attribName}'";
				// COUNT(*) always returns one row, so the lookup succeeds and the count decides.
				if (DBLookup("COUNT(*)", strFrom, strWhere, out var objAccess))
					{
					return 0 < CxCommon.ToInt(objAccess);
					}
				}
			catch (Exception ex)
				{
				fresult = false;
				throw ex;
				}

			return fresult;
			}



		//-----------------------------------------------------------------------------
		public static string GetErrorMsg(SqliteException ex)
			{
			StringBuilder strMsg = new StringBuilder();
			strMsg.Append(" Source      : " + ex.Source);
			strMsg.Append("\r\n ErrorCode   : " + ex.SqliteErrorCode.ToString());
			strMsg.Append("\r\n ExtErrorCode: " + ex.SqliteExtendedErrorCode.ToString());
			strMsg.Append("\r\n Message     : " + ex.Message);
			strMsg.Append("\r\n StackTrace  : " + ex.StackTrace);

			return ( strMsg.ToString() );
			}

		//-----------------------------------------------------------------------------
		public static bool IsDBNull(SqliteDataReader sqliteDataReader, string strColName)
			{
			int nOrdinal = sqliteDataReader.GetOrdinal(strColName);

			return sqliteDataReader.IsDBNull(nOrdinal);
			}


		//-----------------------------------------------------------------------------
		// Convert Db-Type zu ADO-Type
		//-----------------------------------------------------------------------------
		public static DataTypeEnum MakeAdoTypeFromSqliteType(string strSqliteType)
			{
            // https://www.sqlite.org/datatype3.html
   
			strSqliteType = strSqliteType.Trim().ToUpper();
			// A size suffix like "VARCHAR(50)" or "DECIMAL(10,2)" is cut off before matching.
			int nStartLen = strSqliteType.IndexOf("(");
			int nEndLen = strSqliteType.IndexOf(")");
			if (0 <= nStartLen && 0 < nEndLen && nStartLen < nEndLen)
				{
				int nLen = Convert.ToInt32(strSqliteType.Substring(nStartLen+1, nEndLen - nStartLen-1).Split(',')[0]);
				strSqliteType = strSqliteType.Substring(0, nStartLen);
				}

			switch (strSqliteType)
				{
				case "INTEGER":
				case "INT": return DataTypeEnum.adInteger;
				case "BIGINT": return DataTypeEnum.adBigInt;
				case "TINYINT": return DataTypeEnum.adTinyInt;
				case "BOOLEAN":
				case "BIT": return DataTypeEnum.adBoolean;

                case "DATETIME": return DataTypeEnum.adDBTimeStamp;
				case "TIME": return DataTypeEnum.adDBTime;
				case "DATE": return DataTypeEnum.adDBDate;
				case "CHAR": return DataTypeEnum.adChar;
				case "VARCHAR": return DataTypeEnum.adVarChar;
				case "NVARCHAR": return DataTypeEnum.adVarWChar;
				case "TEXT": return DataTypeEnum.adLongVarWChar;
				case "UNIQUEIDENTIFIER": return DataTypeEnum.adGUID;
				case "IMAGE": return DataTypeEnum.adBinary;
				case "VARBINARY": return DataTypeEnum.adVarBinary;
				case "REAL": return DataTypeEnum.adSingle;
				case "DOUBLE": return DataTypeEnum.adDouble;
				case "MONEY": return DataTypeEnum.adCurrency;
				}
			// Unlisted types, such as NUMERIC or FLOAT, map to adEmpty.
			return DataTypeEnum.adEmpty;
			}


		//-----------------------------------------------------------------------------
		// Use Select SQL and trace result rows
		//-----------------------------------------------------------------------------
		public static void TraceSelectSQL(string strSQL)
			{
			try
				{
				using(SqliteConnection con = CxDatabase.GetOpenDBConnection)
					{
					using (SqliteCommand command = new SqliteCommand(strSQL, con))
						{
						// Rows are only walked; the built trace strings are not written anywhere
						// by this code.
						var reader = command.ExecuteReader();
						bool fFirstRow = false;
						while (reader.Read())
							{
							fFirstRow = true;
							StringBuilder strTrace = new StringBuilder();
							for (int i = 0; i < reader.FieldCount; i++)
								{
								strTrace.Append("<" + reader.GetName(i) + ">: ");
								strTrace.Append(reader[i].ToString());
								strTrace.Append(", ");
								}
							}	
						}
					}
				}
			catch (Exception)
				{
				// hier nicht noch mal in CxCommon.HandleError verzweigen......
				}
			}

		}//Ende CxDatabase
}
