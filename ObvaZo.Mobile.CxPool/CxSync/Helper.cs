using System;
using System.Collections.Generic;
using System.IO;									// Stream
using System.Reflection;							// Assembly
using System.Threading;								// Thread
using System.Xml;
using Xamarin.Forms;

namespace ObvaZo.Mobile.CxPool.CxSync;

public static class Helper
{
	/// <summary>
	/// Resolves the platform service through DependencyService on every call and returns its
	/// download path unchanged.
	/// </summary>
	public static string GetApkDestinationDir()
	{
		return DependencyService.Get<IPlatformService>().GetPackageDownloadPath();
	}
	/// <summary>
	/// Detects a lock by trying to open the file exclusively for read and write. A missing file
	/// counts as unlocked, and any IOException from the open counts as locked; other exception
	/// types reach the caller.
	/// </summary>
	public static bool IsFileLocked(string filePath)
	{
		if (false == File.Exists(filePath))
			return false;

		FileStream fileStream = null;
		try
		{
			fileStream = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
			return false;
		}
		catch (IOException)
		{
			return true;
		}
		finally
		{
			// The probe handle is released before returning, because an open probe would itself
			// hold the lock and make the next check report locked.
			fileStream?.Close();
		}
	}
	/// <summary>
	/// Waits, checking once per second, until fileName can be opened exclusively, then copies the
	/// named manifest resource of the calling assembly into it, replacing any existing file. Errors
	/// go to CxCommon.HandleError and are not rethrown.
	/// </summary>
	public static void ExtractResourceToFile(string resource, string fileName)
	{
		try
		{
			while (IsFileLocked(fileName))
			{
				Thread.Sleep(1000);
			}
			using (BinaryReader reader = new BinaryReader(Assembly.GetCallingAssembly().GetManifestResourceStream(resource)))
			{
				using (BinaryWriter writer = new BinaryWriter(new FileStream(fileName, FileMode.Create)))
				{
					long bytesLeft = reader.BaseStream.Length;
					while (bytesLeft > 0)
					{
						// Copies at most 65536 bytes per pass; e.g. a 150000-byte resource is
						// written as 65536, 65536 and 18928 bytes.
						byte[] chunk = reader.ReadBytes((int)Math.Min(bytesLeft, 65536));
						writer.Write(chunk);
						bytesLeft -= chunk.Length;
					}
				}
			}
		}
		catch (Exception e)
		{
			CxCommon.HandleError("ExtractResourceToFile", e);
		}
	}
	public static bool SplitApkName(string apkName, out string manufacturer, out string productName, out string version, out int major, out int minor, out int build, out int revision)
	{
		manufacturer = string.Empty;
		productName = string.Empty;
		version = string.Empty;
		major = 0;
		minor = 0;
		build = 0;
		revision = 0;

		// A null apkName throws here, before any output is meaningful.
		string[] words = apkName.Split('_');
		if( 1 < words.Length)
		{
			manufacturer = words[1];
		}
		if( 2 < words.Length)
		{
			productName = words[2];
		}
		if( 3 < words.Length)
		{
			version = words[3];
			string[] versionElements = version.Split('.');
			// Numbers are read only when there are exactly four dot parts; otherwise they stay 0,
			// so the major > 0 check below fails. A non-numeric part makes Convert.ToInt32 throw,
			// and nothing in this method catches it.
			if (4 == versionElements.Length)
			{
				major = Convert.ToInt32(versionElements[0]);
				minor = Convert.ToInt32(versionElements[1]);
				build = Convert.ToInt32(versionElements[2]);
				revision = Convert.ToInt32(versionElements[3]);
			}
		}

		// Check for syncApkfile and complete components - otherwise manufacturer is whole file name
		if (4 == words.Length && words[0] == "syncApkFile" && manufacturer!=string.Empty && productName!=string.Empty && version!=string.Empty && major > 0)
		{
			return true;
		}
		else
		{
			// On failure manufacturer becomes everything after the first word with leading
			// underscores removed, e.g. app_Vendor_App gives Vendor_App, and a name without any
			// underscore gives an empty string. productName, version and the numbers keep what was
			// parsed above.
			manufacturer = apkName.Substring(words[0].Length);
			manufacturer = manufacturer.TrimStart('_');
		}
		return false;
	}

	/// <summary>
	/// Returns true only when the root element is Data and its first child is a text node. That
	/// text becomes mandat, and the URL, Partner, Alias and Password attributes are copied out.
	/// E.g. &lt;?xml version="1.0"?&gt;&lt;Data URL="u" Partner="p"&gt;M1&lt;/Data&gt; gives mandat
	/// M1.
	/// </summary>
	public static bool ParseMandatDataXML(string source, out string url, out string mandat, out string partner, out string alias, out string password)
	{
		string xmlString = string.Empty;
		// Any text before the XML declaration is dropped. Without the exact marker the method
		// returns false with every output empty, and a null source throws.
		if (source.StartsWith("<?xml version="))
		{
			xmlString = source;
		}
		else if (source.Contains("<?xml version="))
		{
			int index = source.IndexOf("<?xml version=");
			xmlString = source.Substring(index, source.Length - index);
		}


		url = string.Empty;
		mandat = string.Empty;
		partner = string.Empty;
		alias = string.Empty;
		password = string.Empty;
		if (string.Empty == xmlString)
		{
			return false;
		}

		bool ok = false;
		try
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			settings.IgnoreWhitespace = true;
			using (var reader = XmlReader.Create(new StringReader(xmlString), settings))
			{
				reader.MoveToContent();
				if (reader.IsStartElement("Data") && reader.NodeType == XmlNodeType.Element)
				{
					// GetAttribute returns null for an absent attribute, so these outputs can be
					// null even when the call succeeds.
					url = reader.GetAttribute("URL");
					partner = reader.GetAttribute("Partner");
					alias = reader.GetAttribute("Alias");
					password = reader.GetAttribute("Password");

					// Read moves to the first child. A child element or an empty Data element
					// gives false while the attributes already copied remain set, and whitespace
					// is skipped by the reader settings.
					reader.Read();
					if (XmlNodeType.Text == reader.NodeType)
					{
						mandat = reader.Value;
						ok = true;
					}
				}
			}

		}
		catch (Exception exc)
		{
			// Malformed XML ends here, and outputs read before the error keep their values.
			ok = false;
			CxCommon.HandleError("ParseMandatDataXML", exc);
		}
		return ok;
	}
}

/// <summary>
/// Holds the settings of the single mandat row with ID 1. The constructor sets defaults and then
/// reads the database, so building one always queries SQLite. The last* fields snapshot the loaded
/// values for the change checks in SaveData.
/// </summary>
public class MandatConfigData
{
	private string mandat;
	private string alias;
	private string password;
	private string myAlias;
	private string myPartnerID;
	private string toPartnerID;
	private string url;
	private int port;
	private int interval;
	private int intervalIndex;
	/// <summary>
	/// Values as last loaded; SaveData compares them with the current ones to choose a full export
	/// or import.
	/// </summary>
	private string lastMandat;
	private string lastToPartnerID;
	private string lastPassword;

	public MandatConfigData()
	{
		Init();
		LoadData();
	}

	public string Mandat
	{
		get => mandat;
		set => mandat = value;
	}
	public string Alias
	{
		get => alias;
		set => alias = value;
	}
	public string Password
	{
		get => password;
		set => password = value;
	}
	public string MyAlias { get => myAlias; set => myAlias = value; }
	public string MyPartnerID { get => myPartnerID; set => myPartnerID = value; }
	public string ToPartnerID { get => toPartnerID; set => toPartnerID = value; }
	public string Url { get => url; set => url = value; }
	public string VisibleUrl
	{
		get
		{
			if (Url.StartsWith("https"))
			{
				if (Port == 443)
				{
					return Url;
				}
				else
				{
					return Url + ":" + Port.ToString();
				}
			}
			else if (Url.StartsWith("http"))
			{
				if (Port == 80)
				{
					return Url;
				}
				else
				{
					return Url + ":" + Port.ToString();
				}
			}
			else
			{
				if (Port == 443)
				{
					return Url;
				}
				else
				{
					return Url + ":" + Port.ToString();
				}
			}
		}
	}
	public int Port { get => port; set => port = value; }
	/// <summary>
	/// The setter goes through SetInterval so that intervalIndex and interval change together;
	/// Interval has no setter of its own.
	/// </summary>
	public int IntervalIndex
	{
		get => intervalIndex; 

		// Save Index and set Interval according to predefined index/interval pairs
		set => SetInterval (value);
	}
	public int Interval
	{
		// Get the selected interval
		get => interval;
	}

	private void Init()
	{
		mandat = string.Empty;
		alias = string.Empty;
		password = string.Empty;
		myAlias = string.Empty;
		myPartnerID= string.Empty; 
		toPartnerID = string.Empty;
		url = "sync-gateway.example";
		port = Globals.CXSYNCGATEWAY_DEFAULT_PORT;

		// The snapshot starts equal to the defaults, so it still matches when LoadData finds no
		// row.
		lastMandat = mandat;
		lastToPartnerID = toPartnerID;
		lastPassword = password;
	}

	/// <summary>
	/// Reads row 1 of CxSyncMandat, then the partner ID from row 1 of syncCxSyncPartner. Missing
	/// rows leave the current values in place, and errors go to HandleError, which can leave the
	/// object partly loaded.
	/// </summary>
	public void LoadData()
	{
		try
		{
			using (Microsoft.Data.Sqlite.SqliteConnection con = CxDatabase.GetOpenDBConnection)
			{
				// Load Basic Infos for ConfigMandat
				String strSQL = "SELECT strMandat, strAlias, strPassword, strMyAlias, strToPartnerID, strCxSyncGatewayURL, lCxSyncGatewayPort, eSyncInterval\r\n" +
								"\t\t\t\t\t\t\t\tFROM CxSyncMandat \r\n" +
								"\t\t\t\t\t\t\t\tWHERE lCxSyncMandatID = 1";

				using (CxDBCommand cmd = new CxDBCommand(strSQL, con))
				{
					CxDataReader reader = cmd.ExecuteReader();
					if (reader.Read())
					{
						Mandat = reader.GetString("strMandat");
						Alias = reader.GetString("strAlias");
						string encryptedPassword = reader.GetString("strPassword");
						MyAlias = reader.GetString("strMyAlias");
						ToPartnerID = reader.GetString("strToPartnerID");
						Url = reader.GetString("strCxSyncGatewayURL");
						Port = reader.GetInt("lCxSyncGatewayPort");
						// Assigned through the property so that Interval follows the stored index.
						IntervalIndex = reader.GetInt("eSyncInterval");

						// An empty stored password is not passed to CxCrypt.Decrypt.
						if (encryptedPassword != string.Empty)
						{
							Password = CxCrypt.Decrypt(encryptedPassword);
						}
						else
						{
							Password = string.Empty;
						}

						// Fill helper variables for change detection when storing back data
						lastMandat = mandat;
						// The snapshot is taken after decryption, so SaveData compares plain text
						// with plain text.
						lastToPartnerID = toPartnerID;
						lastPassword = password;
					}
				}

				// Get MyPartnerID from syncCxSyncPartner
				strSQL = "SELECT strCxSyncPartner \r\n" +
						 "\t\t\t\t\t\tFROM syncCxSyncPartner \r\n" +
						 "\t\t\t\t\t\tWHERE lsyncCxSyncPartnerID = 1";

				using (CxDBCommand cmd = new CxDBCommand(strSQL, con))
				{
					CxDataReader reader = cmd.ExecuteReader();
					if (reader.Read())
					{
						myPartnerID = reader.GetString("strCxSyncPartner");
					}
				}

				// If Tablet not initialized - create a new unique myPartnerID
				if (string.IsNullOrEmpty(myPartnerID)) // Not initialized
				{
					// An empty partner ID gets a new device ID, and an empty alias gets the device
					// name; both stay in memory until SaveData writes them.
					myPartnerID = CxCommon.GetUniqueDeviceID();
					if (string.IsNullOrEmpty(myAlias))
					{
						myAlias = Xamarin.Essentials.DeviceInfo.Name;
					}
				}

			}
		}
		catch (Exception exc)
		{
			CxCommon.HandleError(this, exc);
		}
	}


	/// <summary>
	/// Trims, encrypts the password, writes the partner row and then the mandat row, and then
	/// forces export and import resets according to what changed. The loading overlay is shown for
	/// the whole run and hidden after the catch.
	/// </summary>
	public void SaveData()
	{
		// Show Waiting Icon (Long Duration)
		Acr.UserDialogs.UserDialogs.Instance.ShowLoading();

		// Trim Fields
		mandat = mandat.Trim();
		// Trimming comes before encryption and the change checks, so stored values and comparisons
		// use the trimmed text.
		toPartnerID = toPartnerID.Trim();
		password = password.Trim();

        // Encrypt Password
        string encryptedPassword = CxCrypt.Encrypt(password);

        // Both UPDATEs change only row 1, with text values passed through CxDatabase.PSQL before
        // being formatted in. The partner row always forces a full export of syncCxSyncPartner,
        // whether or not it changed.
        try
        {
			// Update MyAlias in syncCxSyncPartner
			CxDatabase.ExecSQL(string.Format("UPDATE syncCxSyncPartner \r\n"+
												"\t\t\t\t\t\t\t\t\t\t\tSET strAlias = '{0}', strCxSyncPartner = '{1}'\r\n" +
												"\t\t\t\t\t\t\t\t\t\t\tWHERE lsyncCxSyncPartnerID = 1",
												CxDatabase.PSQL(myAlias, 254),
												CxDatabase.PSQL(myPartnerID, 254)));
			// Next Export for MyPartner MUST require FULL, because Partner information has been changed locally
			CxSync.ReinitializeExport("syncCxSyncPartner", true);

            // Update CxSyncMandat
            CxDatabase.ExecSQL(string.Format("UPDATE CxSyncMandat\r\n" +
				"\t\t\t\t\t\t\t\t\tSET strMandat = '{0}', strPassword = '{1}', strMyAlias = '{2}', strMyPartnerID = '{3}', strToPartnerID = '{4}', strCxSyncGatewayURL = '{5}', lCxSyncGatewayPort = {6}, eSyncInterval = {7}, strAlias = '{8}'\r\n" +
                                                "\t\t\t\t\t\t\t\t\tWHERE lCxSyncMandatID = 1",
                                                CxDatabase.PSQL(Mandat, 254),
                                                CxDatabase.PSQL(encryptedPassword, 254),
                                                CxDatabase.PSQL(myAlias, 254),
                                                CxDatabase.PSQL(myPartnerID, 254),
                                                CxDatabase.PSQL(ToPartnerID, 254),
                                                CxDatabase.PSQL(url, 254),
                                                port,
                                                intervalIndex,
                                                CxDatabase.PSQL(alias, 254)));

            // Force Full Export AND Import for all local Tables, if the Mandat OR <ToPartnerID> has been changed!
            if (false == string.Equals (lastMandat, mandat, StringComparison.OrdinalIgnoreCase) || false == string.Equals(lastPassword, password, StringComparison.Ordinal) || false == string.Equals(lastToPartnerID, toPartnerID, StringComparison.OrdinalIgnoreCase))
			{
				// Mandat and partner are compared ignoring case, the password exactly. E.g. mandat
				// abc to ABC forces nothing, while password abc to ABC forces a full export only.
				CxSync.ReinitializeExport("", true);
			}
			if (false == string.Equals(lastMandat, mandat, StringComparison.OrdinalIgnoreCase) || false == string.Equals(lastToPartnerID, toPartnerID, StringComparison.OrdinalIgnoreCase))
			{
				// Import is reset only for mandat or partner changes; a password change alone does
				// not reset it.
				CxSync.ReinitializeImport("");
			}

			// Remember all changes in the local configData data Members (lastMandat, lastToPartnerID)
			CxSync.GetCxSync().ReloadMandatConfigData();
		}
        catch (Exception exc)
        {
			CxCommon.HandleError (this, exc, "MandatConfigData::SaveData()");
        }

		// Hide waiting Icon
		Acr.UserDialogs.UserDialogs.Instance.HideLoading();
	}

	// Private Workers
	private void SetInterval(int index)
	{
		// intervalIndex always takes the new value, but interval changes only for indexes -1 to
		// 12; e.g. 3 gives 5 and 11 gives 1440. Any other index keeps the previous interval.
		intervalIndex = index;
		switch (intervalIndex)
		{
			case -1:  interval = -1; break;
			case 0:	interval = 0; break;
			case 1: interval = 1; break;
			case 2: interval = 2; break;
			case 3:	interval = 5; break;
			case 4: interval = 10; break;
			case 5:	interval = 30; break;
			case 6:	interval = 60; break;
			case 7:	interval = 120; break;
			case 8:	interval = 240; break;
			case 9:	interval = 480; break;
			case 10: interval = 720; break;
			case 11: interval = 1440; break;
			case 12: interval = 2880; break;
		}
	}

	// SyncGateway Access
	internal string GetUrl()
	{
		// <protocol> :// <hostname> : <port> / <path>
		System.Text.StringBuilder sbUrl = new System.Text.StringBuilder();
		if (false == Url.ToLower().StartsWith("http"))
		{
			sbUrl.Append("https://");
		}
		sbUrl.Append(Url);
		sbUrl.Append(":");
		sbUrl.Append(Port);
		sbUrl.Append("/cxsyncapi/");
		return sbUrl.ToString();
	}

	internal bool IsHttps()
	{
		// Check for given Protocol, default on SSL (https)
		return false == Url.ToLower().StartsWith("http://");

	}

}

/// <summary>
/// Caches the table's columns in dictColumn, keyed by exact column name. The constructor calls
/// Fill, so an empty name or a failed schema read throws during construction, and both query
/// builders need a non-empty dictionary.
/// </summary>
public class TableHelper
{
	public struct SColumnInfo
	{
		public DataTypeEnum eAdoFieldType;
		public bool isPkey;
		public bool isNullable;
	}
	private string tableName;
	private Dictionary<string, SColumnInfo> dictColumn;
	private bool autoCleanup;
	public bool AutoCleanup { get => autoCleanup; set => autoCleanup = value; }

	public TableHelper(string tableName)
	{
		this.tableName = tableName;
		dictColumn = null;

		// Fill the SQLite Structur of the Table  
		Fill();
	}

	public string GetTableName()
	{
		return tableName;
	}
	/// <summary>
	/// An unknown column returns the default struct (adEmpty, not key, not nullable) rather than
	/// throwing, and the lookup is case-sensitive.
	/// </summary>
	public SColumnInfo GetColumnInfo(string columnName)
	{
		try
		{
			SColumnInfo columnInfo;
			dictColumn.TryGetValue(columnName, out columnInfo);
			return columnInfo;
		}
		catch (Exception exc)
		{
			throw exc;
		}
	}

	// Read the last/oldest TrackingInfo ( highest ROWID [CSN] ) for this Table
	public void GetTrackingInfo( out long lastCommittedCsn)
	{
		// -1 until the lookup succeeds; then the highest ROWID, or 0 when CxDatabase.DBLookup
		// returns false.
		lastCommittedCsn = -1;
		if (String.IsNullOrEmpty(tableName))
		{
			throw new ArgumentException("Invalid argument", "GetTrackingInfo() <tableName>");
		}

		try
		{
			if(CxDatabase.DBLookup("MAX(ROWID)", tableName, "", out object maxRowId))
			{
				lastCommittedCsn = Convert.ToInt64(maxRowId);
			}
			else
			{
				lastCommittedCsn = 0;
			}
		}
		catch (Exception exc)
		{
			throw exc;
		}
	}


	// Initialize the internal column information 
	public void Fill()
	{
		// Reset Fields
		dictColumn = null;

		// dictColumn is cleared first, so a failed refill leaves it null, which the query builders
		// reject.
		if (String.IsNullOrEmpty(tableName))
		{
			throw new ArgumentException("Invalid argument", "Fill() <tableName>");
		}

		try
		{
			// Create SQL for EnhanceString
			string selectStatement = string.Format("SELECT [name] AS strColumnName, [type] AS strDataType, [pk] AS isPKey, CASE[notnull] WHEN 1 THEN 0 ELSE 1 END AS isNullable\r\n" +
													"\t\t\t\t\t\t\t\t\t\t\tFROM pragma_table_info('{0}')\r\n" +
													"\t\t\t\t\t\t\t\t\t\t\tORDER BY cid ASC;", tableName);

			// Execute SQL
			using (var con = CxDatabase.GetOpenDBConnection)
			{
				using (var cmd = new CxDBCommand(selectStatement, con))
				{
					dictColumn = new Dictionary<string, SColumnInfo>();

					CxDataReader reader = cmd.ExecuteReader();
					while (reader.Read())
					{
						// Get Column-Name
						string columnName = reader.GetString("strColumnName");

						// Introduced with Version 4.4.2.2103 - Skip ALL Columns, starting with prefix "__sys"; These were introduced in Deltafile, but not released like this.
						if (false == columnName.StartsWith("__sys"))
						{
							// Columns whose names start with __sys are skipped, so the query
							// builders never select them.
							SColumnInfo columnInfo;

							// Get internal ADO-Type
							string dataTypeText = reader.GetString("strDataType");
							columnInfo.eAdoFieldType = CxDatabase.MakeAdoTypeFromSqliteType(dataTypeText);
							columnInfo.isPkey = reader.GetBool("isPKey");
							columnInfo.isNullable = reader.GetBool("isNullable");
							dictColumn.Add(columnName, columnInfo);
						}
					}
					reader.Close();
				}
			}
		}
		catch (Exception exc)
		{
			throw exc;
		}
	}

	// Specific SQLite DB SELECT functions, which are optimized for SQLite
	public void CheckFullOrDelta(long lastSyncVersion, DateTime dtLastFullFile, out Globals.ESyncType eSyncType, ref int changeCount)
	{
		// Default
		eSyncType = Globals.ESyncType.Undef;
		// FullFile_Optional is chosen when the last full file is at least FullSyncAfterDays old
		// (default 30), or when the carried changeCount plus this table's new rows reaches
		// FullSyncAfterChanges (default 1000; 0 or less turns this off). Otherwise the result is
		// DeltaFile if rows changed, else Undef.
		if (string.IsNullOrEmpty(tableName))
		{
			throw new ArgumentException("Invalid argument", "CheckFullOrDelta() <tableName>");
		}
		if (lastSyncVersion < 0)
		{
			throw new ArgumentException("Invalid argument", "CheckFullOrDelta( <lastSynchVersion> )");
		}

		try
		{
			// TIME BASED optional Full Synch [eSyncType == Globals.ESyncType.Undef]
			TimeSpan diffDaySpan = DateTime.Now - dtLastFullFile;
			if (diffDaySpan.TotalDays >= CxCommon.GetSettingAsInt("FullSyncAfterDays", 30))
			{
				eSyncType = Globals.ESyncType.FullFile_Optional;
			}

			// Start querying for modified data
			int cntChanges = -1;
			using (var connection = CxDatabase.GetOpenDBConnection)
			{
				// Execute Query on SQLITE BASED Sync-History
				using (var queryHistoryCmd = new Microsoft.Data.Sqlite.SqliteCommand($@"SELECT COUNT(*) AS changeCount FROM {tableName} WHERE (ROWID > {lastSyncVersion})", connection))
				{
					// Changes are counted as rows whose ROWID is above lastSyncVersion.
					cntChanges = Convert.ToInt32(queryHistoryCmd.ExecuteScalar());
				}
			}

			if (cntChanges > 0)
			{
				// CHANGE BASED optional Sync - this type could become a delta, if the change count is lower than the max count
				int maxFullSyncCount = CxCommon.GetSettingAsInt("FullSyncAfterChanges", 1000);
				// E.g. a carried changeCount of 400 and 700 new rows reach 1100 ≥ 1000, giving
				// FullFile_Optional; changeCount then becomes 700.
				if (maxFullSyncCount > 0 && cntChanges + changeCount >= maxFullSyncCount)
				{
					eSyncType = Globals.ESyncType.FullFile_Optional;
				}

				if (eSyncType == Globals.ESyncType.Undef)
				{
					eSyncType = Globals.ESyncType.DeltaFile;
				}

				// Update ChangeCount, only in this case, because we could force a Full just a little bit later on
				changeCount = cntChanges;
			}
			else
			{
				// Reset Change Counter to 0
				changeCount = 0;
			}
		}
		catch (Exception exc)
		{
			throw exc;
		}
	}

	// FULL QUERY BASED
	// NEW strCxSyncPartner is added to the dataset with local values ( prevent old external file data corruption )
	public string BuildFullQuery(string myPartnerID)
	{
		// Selects ROWID as __sysActSyncVersion and the constant op 'I', then each cached column
		// followed by its LENGTH as datalength_<name>, ordered by ROWID.
		string sqlStatement = string.Empty;
		if (String.IsNullOrEmpty(tableName))
		{
			throw new ArgumentException("Invalid argument", "BuildFullQuery() <tableName> ");
		}
		if (null == dictColumn)
		{
			throw new ArgumentException("Invalid argument", "BuildFullQuery() <dictColumn> ");
		}
		if (dictColumn.Count <= 0)
		{
			throw new ArgumentException("Invalid argument", "BuildFullQuery() <dictColumn,Count> ");
		}

		System.Text.StringBuilder sb = new System.Text.StringBuilder("SELECT ROWID AS __sysActSyncVersion, 'I' AS __sysSyncOp, ");
		foreach (KeyValuePair<string, SColumnInfo> pair in dictColumn)
		{
			// Always insert local values for the strCxSyncPartner Fieldnamed
			// This is necessary, to be able to REINIT the Partner property, in case of corrupted Synchronisation
			if (0 == pair.Key.ToLower().CompareTo(Globals.NEEDED_COLUMN_IN_SYNCED_TABLES.ToLower()))
			{
				// The partner column (compared ignoring case) is replaced by the literal
				// myPartnerID, with its .NET length as the data length; e.g. P1 gives 'P1' and 2.
				sb.Append(string.Format("'{0}' AS [{1}], {2} AS [datalength_{1}],", myPartnerID, pair.Key, myPartnerID.Length));
			}
			else
			{
				sb.Append(string.Format("T.[{0}], LENGTH(T.[{0}]) AS [datalength_{0}],", pair.Key));
			}
		}
		// Removes the trailing comma of the last column before FROM is appended.
		sqlStatement = sb.ToString().Trim().TrimEnd(',');

		sqlStatement += " FROM " + tableName + " AS T ";

		// Append Order By
		sqlStatement += "ORDER BY ROWID ASC";

		return sqlStatement;

	}

	/// <summary>
	/// Builds the same column list as BuildFullQuery, limited to rows whose ROWID is above
	/// lastSyncVersion; every row is still tagged with the op 'I'.
	/// </summary>
	public void BuildDeltaQuery(string myPartnerID, long lastSyncVersion, out string sqlInsertAndUpdate, out string sqlDelete)
	{
		sqlInsertAndUpdate = string.Empty;
		sqlDelete = string.Empty;
		if (String.IsNullOrEmpty(tableName))
		{
			throw new ArgumentException("Invalid argument", "BuildDeltaQuery() <tableName> ");
		}
		if (null == dictColumn)
		{
			throw new ArgumentException("Invalid argument", "BuildDeltaQuery() <dictColumn> ");
		}
		if (dictColumn.Count <= 0)
		{
			throw new ArgumentException("Invalid argument", "BuildDeltaQuery() <dictColumn,Count> ");
		}

		System.Text.StringBuilder sb = new System.Text.StringBuilder("SELECT ROWID AS __sysActSyncVersion, 'I' AS __sysSyncOp, ");
		foreach (System.Collections.Generic.KeyValuePair<string, SColumnInfo> pair in dictColumn)
		{
			if (0 == pair.Key.ToLower().CompareTo(Globals.NEEDED_COLUMN_IN_SYNCED_TABLES.ToLower()))
			{
				sb.Append(string.Format("'{0}' AS [{1}], {2} AS [datalength_{1}], ", myPartnerID, pair.Key, myPartnerID.Length));
			}
			else
			{
				sb.Append(string.Format("T.[{0}], LENGTH(T.[{0}]) AS [datalength_{0}], ", pair.Key));
			}
		}
		sqlInsertAndUpdate = sb.ToString();
		sqlInsertAndUpdate = sqlInsertAndUpdate.Trim();
		sqlInsertAndUpdate = sqlInsertAndUpdate.TrimEnd(',');
		// Append Order By
		sqlInsertAndUpdate = sqlInsertAndUpdate + string.Format("FROM {0} AS T WHERE (ROWID > {1}) ORDER BY ROWID ASC", tableName, lastSyncVersion);
	}
}
