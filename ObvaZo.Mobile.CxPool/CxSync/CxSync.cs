/*
 * Provides one shared sync controller that drives a static BackgroundJob and keeps the
 * CxSyncImport and CxSyncExport bookkeeping tables up to date through SQL text built with
 * String.Format. InitializeSync must run before StartSync, SyncNow, GetSyncStatus or
 * ReloadMandatConfigData, because those methods use the job that InitializeSync creates. The
 * static table helpers insert or update rows, reset file indexes and timestamps to a 1900
 * sentinel, queue reset markers for the partner, and delete acknowledged data ranges.
 * FullReinitialize resets both directions locally and then sends an XML event file through
 * GatewayClient.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Xamarin.Forms;
using Microsoft.Data.Sqlite;

namespace ObvaZo.Mobile.CxPool.CxSync
{
    public class CxSync
    {
        /// <summary>
        /// Single instance returned by GetCxSync, created on the first call.
        /// </summary>
        static CxSync cxSync;
        /// <summary>
        /// Static, so every caller shares one job. StopSync does not null it, so a later
        /// InitializeSync reuses the same job instead of creating a new one.
        /// </summary>
        public static BackgroundJob backgroundJob;
        /// <summary>
        /// Set by InitializeSync and cleared by StopSync, so the database setup runs again after
        /// each stop.
        /// </summary>
        bool initialized;

        public static CxSync GetCxSync()
        {
            if(cxSync == null)
                cxSync = new CxSync();
            return cxSync;
        }

        /// <summary>
        /// Private, so instances come only from GetCxSync.
        /// </summary>
        CxSync() { }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' SQL literal, for example
        /// O'Brien becomes O''Brien. A null value stays null, and String.Format renders it as an
        /// empty string.
        /// </summary>
        static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Wraps the name in double quotes and doubles any embedded ones, for example my"tab
        /// becomes "my""tab". Used where the table name is an SQL identifier, not a string literal.
        /// </summary>
        static string QuoteIdentifier(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Forwards only when the job exists. A delegate set before InitializeSync is dropped
        /// without notice.
        /// </summary>
        public void SetDelegateCxSyncStatusUpdate(DelegateCxSyncStatusUpdate theDelegate)
        {
            if (backgroundJob != null)
                backgroundJob.SetDelegateCxSyncStatusUpdate(theDelegate);
        }

        public void SetDelegateCxSyncStepProgress(DelegateCxSyncStepProgress theDelegate)
        {
            if (backgroundJob != null)
                backgroundJob.SetDelegateCxSyncStepProgress(theDelegate);
        }

        /// <summary>
        /// The permission request runs on every call. Returns true only when this call performed
        /// the one-time initialization.
        /// </summary>
        public bool InitializeSync()
        {
            DependencyService.Get<IPlatformService>().RequestDownloadAndInstallPermission();
            var initializedNow = false;
            if (!initialized)
            {
                // Runs only while initialized is false, so repeated calls before StopSync skip all
                // three steps.
                CxCommon.Initialize();
                CxDatabase.Initialize();
                CxDatabase.UpdatePartner();
                initializedNow = true;
                initialized = true;
            }
            // Checked separately from initialized, so the job is created once and kept across stop
            // and restart.
            if (backgroundJob == null)
            {
                backgroundJob = new BackgroundJob();
                backgroundJob.Initialize();
            }
            return initializedNow;
        }

        /// <summary>
        /// The job starts whenever it exists. The platform foreground service starts only when demo
        /// mode is off.
        /// </summary>
        public void StartSync()
        {
            if (backgroundJob != null)
                backgroundJob.StartSynchronize();
            if (!CxDatabase.IsDemoModeActive())
                DependencyService.Get<IPlatformService>().StartCxSyncForegroundService();
        }

        /// <summary>
        /// Stops the foreground service even in demo mode and clears initialized, so the next
        /// InitializeSync repeats the database setup.
        /// </summary>
        public void StopSync()
        {
            if (backgroundJob != null)
                backgroundJob.StopSynchronize();
            DependencyService.Get<IPlatformService>().StopCxSyncForegroundService();
            initialized = false;
        }

        public void SyncNow()
        {
            // Requires a prior InitializeSync, because backgroundJob is used here without a null
            // check.
            backgroundJob.SynchronizeNow();
        }

        public BackgroundJob GetBackgroundJob()
        {
            return backgroundJob;
        }

        public BackgroundJob.ESyncStatus GetSyncStatus()
        {
            return backgroundJob.SyncStatus;
        }

        public void ReloadMandatConfigData()
        {
            // Reloads the mandate configuration held by the running job. Like SyncNow, this needs
            // the job to exist.
            backgroundJob.mandatConfigData.LoadData();
        }
        
        /// <summary>
        /// Registers the built-in sync tables, import tables first. An exception stops the rest of
        /// the list, and it goes to CxCommon.HandleError instead of the caller.
        /// </summary>
        public static void AddSyncTables()
        {
            try
            {
                AddImportTable("syncCxLic", "295", 0);
                AddImportTable("CxSecUser", "300", 0);
                AddImportTable("syncCxSec", "295", 1);
                AddImportTable("syncCxSyncSettings", "300", 0);
                AddImportTable("syncCxSyncHost", "401", 0);
                AddImportTable("syncCxAck_t", "1", 0);
                AddExportTable("syncCxAck_s", "1", 0, false);
                AddExportTable("syncCxDataLogger", "300", 0, true);
                AddExportTable("syncCxSyncPartner", "401", 0, false);
                AddExportTable("syncScreenshot", "1", 0, true);
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(ex);
            }
        }

        /// <summary>
        /// Checks the arguments and that the table exists, then runs three statements on one open
        /// connection. Any failure reaches the caller.
        /// </summary>
        public static void AddExportTable(string tableName, string version, int order, bool autoCleanup)
        {
            try
            {
                if (String.IsNullOrEmpty(tableName)) throw new ArgumentException("Invalid argument", "tableName");
                if (String.IsNullOrEmpty(version)) throw new ArgumentException("Invalid argument", "version");
                if (order < 0) throw new ArgumentException("Invalid argument", "order");

                if (!CxDatabase.CheckIfTableExists(tableName))
                    throw new Exception(String.Format("Table '{0}' does not exist!", tableName));

                using (CxDatabase.GetOpenDBConnection)
                {
                    // When a row for this table already exists with a different version, sets
                    // dtLastFullFile to the 1900 sentinel. This must run before the next UPDATE
                    // overwrites strVersion, or the version change could no longer be detected. If
                    // the stored version matches, or there is no row, nothing changes.
                    CxDatabase.ExecSQL(string.Format(@"UPDATE CxSyncExport SET dtLastFullFile = {2}
															WHERE (strTableName = '{0}' AND NOT EXISTS (SELECT 1 FROM CxSyncExport WHERE (strTableName = '{0}') AND (strVersion = '{1}')))",
                                                                EscapeSql(tableName), EscapeSql(version), "STRFTIME('%Y-%m-%d %H:%M:%f', '1900-01-01 00:00:00.000')"
                                                    ));
                    // Logged whether or not the update matched a row.
                    CxDataLogger.LogInfo(new Guid("2dcb0466-35a5-4e63-86b2-15878bdf725e"),
                                         String.Format("AddExportTable() SoftInit for '{0}' executed", tableName)
                                         );
                    // Updates order, version and autoCleanup on an existing row. autoCleanup is
                    // stored as 0 or 1 through Convert.ToInt16.
                    CxDatabase.ExecSQL(string.Format(@"UPDATE CxSyncExport SET lOrder = {0}, strVersion = '{1}', fAutoCleanup = {2} 
													WHERE (strTableName = '{3}')", order, EscapeSql(version), Convert.ToInt16(autoCleanup), EscapeSql(tableName)));
                    // Inserts only when no row exists, with llFileIndex 0 and the sentinel
                    // timestamp. Updating first and then inserting only if missing makes repeated
                    // calls safe. For example, calling twice with ("syncScreenshot","1",0,true)
                    // leaves exactly one row.
                    CxDatabase.ExecSQL(string.Format(@"INSERT INTO CxSyncExport(strTableName, lOrder, strVersion, llFileIndex, fAutoCleanup, dtTimestamp) 
													SELECT '{0}', {1}, '{2}', 0, {3}, {4}
													WHERE NOT EXISTS (SELECT 1 FROM CxSyncExport WHERE (strTableName = '{0}'))", EscapeSql(tableName), order, EscapeSql(version), Convert.ToInt16(autoCleanup), "STRFTIME('%Y-%m-%d %H:%M:%f', '1900-01-01 00:00:00.000')"));
                }

            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Same update-then-insert pattern as AddExportTable, but with no reset on a version
        /// change. New rows start with llFileIndex and llGatewayID at 0.
        /// </summary>
        public static void AddImportTable(string tableName, string version, int order)
        {
            try
            {
                if (String.IsNullOrEmpty(tableName)) throw new ArgumentException("Invalid argument", "tableName");
                if (String.IsNullOrEmpty(version)) throw new ArgumentException("Invalid argument", "version");
                if (order < 0) throw new ArgumentException("Invalid argument", "order");

                if (!CxDatabase.CheckIfTableExists(tableName))
                    throw new Exception(String.Format("Table '{0}' does not exist!", tableName));

                using (CxDatabase.GetOpenDBConnection)
                {
                    // In this format string, {0} is order, {1} is the table name and {2} is the
                    // version.
                    CxDatabase.ExecSQL(string.Format(@"UPDATE CxSyncImport SET lOrder = {0}, strVersion = '{2}' WHERE (strTableName = '{1}')", order, EscapeSql(tableName), EscapeSql(version)));
                    CxDatabase.ExecSQL(string.Format(@"INSERT INTO CxSyncImport(strTableName, lOrder, strVersion, llFileIndex, llGatewayID, dtTimestamp)
													SELECT '{1}', {0}, '{2}', 0, 0, {3}
													WHERE NOT EXISTS (SELECT * FROM CxSyncImport WHERE (strTableName = '{1}'))", order, EscapeSql(tableName), EscapeSql(version), "STRFTIME('%Y-%m-%d %H:%M:%f', '1900-01-01 00:00:00.000')"));
                }

            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Deletes the table's registrations and its rows in both ack tables. The data table itself
        /// is left intact. An unknown name deletes nothing and raises no error.
        /// </summary>
        public static void RemoveTable(string tableName)
        {
            try
            {
                if (String.IsNullOrEmpty(tableName)) throw new ArgumentException("Invalid argument", "tableName");
                using (CxDatabase.GetOpenDBConnection)
                {
                    CxDatabase.ExecSQL(string.Format("DELETE FROM CxSyncImport WHERE (strTableName = '{0}')", EscapeSql(tableName)));
                    CxDatabase.ExecSQL(string.Format("DELETE FROM CxSyncExport WHERE (strTableName = '{0}')", EscapeSql(tableName)));
                    CxDatabase.ExecSQL(string.Format("DELETE FROM syncCxAck_t WHERE (strTableName = '{0}')", EscapeSql(tableName)));
                    CxDatabase.ExecSQL(string.Format("DELETE FROM syncCxAck_s WHERE (strTableName = '{0}')", EscapeSql(tableName)));
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// An empty tableName means every row in CxSyncExport. A hard init also zeroes llFileIndex,
        /// llLastSyncVersion and lChangeCount. A soft init resets only dtLastFullFile and
        /// dtTimestamp to the sentinel.
        /// </summary>
        public static void ReinitializeExport(string tableName = "", bool hardInit = true)
        {
            try
            {
                using (CxDatabase.GetOpenDBConnection)
                {
                    if (hardInit)
                    {
                        if (tableName == String.Empty)
                        {
                            CxDatabase.ExecSQL(string.Format(@"UPDATE CxSyncExport 
															SET llFileIndex = 0, llLastSyncVersion = 0, lChangeCount = 0, dtLastFullFile = {0}, dtTimestamp = {0}", "STRFTIME('%Y-%m-%d %H:%M:%f', '1900-01-01 00:00:00.000')"));
                            CxDataLogger.LogInfo(new Guid("B093D1D0-CA56-4C9C-A928-389DAC1A8EEC"),
                                                String.Format("ReinitializeExport() HardInit for all tables called", tableName)
                                                );
                        }
                        else
                        {
                            CxDatabase.ExecSQL(string.Format(@"UPDATE CxSyncExport 
															SET llFileIndex = 0, llLastSyncVersion = 0, lChangeCount = 0, dtLastFullFile = {0}, dtTimestamp = {0} WHERE (strTableName = '{1}')", "STRFTIME('%Y-%m-%d %H:%M:%f', '1900-01-01 00:00:00.000')", EscapeSql(tableName)));

                            // Skips the log entry for the partner table. The name is compared
                            // after ToLower, so any casing matches.
                            if (tableName.ToLower() != "synccxsyncpartner")
                            {
                                CxDataLogger.LogInfo(new Guid("B093D1D0-CA56-4C9C-A928-389DAC1A8EEC"),
                                                     String.Format("ReinitializeExport() HardInit for '{0}' called", tableName)
                                                     );
                            }
                        }
                    }
                    else
                    {
                        if (tableName == String.Empty)
                        {
                            CxDatabase.ExecSQL(string.Format(@"UPDATE CxSyncExport 
															SET dtLastFullFile = {0}, dtTimestamp = {0}", "STRFTIME('%Y-%m-%d %H:%M:%f', '1900-01-01 00:00:00.000')"));
                            CxDataLogger.LogInfo(new Guid("B093D1D0-CA56-4C9C-A928-389DAC1A8EEC"),
                                                String.Format("ReinitializeExport() SoftInit for all tables called", tableName)
                                                );
                        }
                        else
                        {
                            CxDatabase.ExecSQL(string.Format(@"UPDATE CxSyncExport 
															SET dtLastFullFile = {0}, dtTimestamp = {0} WHERE (strTableName = '{1}')", "STRFTIME('%Y-%m-%d %H:%M:%f', '1900-01-01 00:00:00.000')", EscapeSql(tableName)));
                            CxDataLogger.LogInfo(new Guid("B093D1D0-CA56-4C9C-A928-389DAC1A8EEC"),
                                                String.Format("ReinitializeExport() SoftInit for '{0}' called", tableName)
                                                );
                        }
                    }
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Resets llFileIndex, llGatewayID and the timestamp on one table, or on all tables when
        /// tableName is empty. There is no soft variant.
        /// </summary>
        public static void ReinitializeImport(string tableName = "")
        {
            try
            {
                using (CxDatabase.GetOpenDBConnection)
                {
                    if (tableName == String.Empty)
                    {
                        CxDatabase.ExecSQL("UPDATE CxSyncImport SET llFileIndex = 0, llGatewayID = 0, dtTimestamp = STRFTIME('%Y-%m-%d %H:%M:%f', '1900-01-01 00:00:00.000')");
                        CxDataLogger.LogInfo(new Guid("2389E3F8-CE81-4F1C-B200-20E3E6E126C8"),
                                            "ReinitializeImport() for ALL tables called"
                                            );
                    }
                    else
                    {
                        CxDatabase.ExecSQL("UPDATE CxSyncImport SET llFileIndex = 0, llGatewayID = 0, dtTimestamp = STRFTIME('%Y-%m-%d %H:%M:%f', '1900-01-01 00:00:00.000') WHERE (strTableName = '" + EscapeSql(tableName) + "')");
                        CxDataLogger.LogInfo(new Guid("2389E3F8-CE81-4F1C-B200-20E3E6E126C8"),
                                            "ReinitializeImport() for table '" + tableName + "' called"
                                            );
                    }
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Queues a reset request for the partner by inserting a negative llFileIndex into
        /// syncCxAck_s: -1 for a hard init, -2 for a soft init.
        /// </summary>
        public static void ReinitializeExportOnPartnerSide(string tableName, bool hardInit)
        {
            try
            {
                using (var con = CxDatabase.GetOpenDBConnection)
                {
                    bool noPendingResets = true;
                    using (var cmd = new CxDBCommand(String.Format(@"
						SELECT llFileIndex 
						FROM syncCxAck_s 
						WHERE strTableName = '{0}' AND llFileIndex < 0"
                        , EscapeSql(tableName)), con))
                    {
                        // Only checks whether at least one pending negative marker exists for this
                        // table.
                        var rdr = cmd.ExecuteReader();
                        noPendingResets = !rdr.Read();
                        rdr.Close();
                    }
                    // Skips the insert while a marker is still pending, so repeated calls don't
                    // queue duplicates.
                    if (noPendingResets)
                    {
                        // The cross join returns a row only if CxSyncMandat has ID 1 and the table
                        // is registered in CxSyncImport. Otherwise nothing is inserted, but the
                        // log entry below is still written.
                        CxDatabase.ExecSQL(String.Format(@"
							INSERT INTO syncCxAck_s (strMandat, strTableName, llFileIndex, dtTimestamp) 
							SELECT m.strMandat, i.strTableName, {0}, {1}
							FROM CxSyncMandat m, CxSyncImport i WHERE m.lCxSyncMandatID = 1 AND i.strTableName = '{2}'"
                            , (hardInit ? -1 : -2)
                            , "STRFTIME('%Y-%m-%d %H:%M:%f', 'NOW', 'LOCALTIME')"
                            , EscapeSql(tableName))
                        );
                        CxDataLogger.LogInfo(new Guid("7B7CE58A-91CC-4897-935D-102E9B4D1475"),
                                           String.Format("ReinitializeExportOnPartnerSide() {0} for '{1}' called", (hardInit ? "HardInit" : "SoftInit"), tableName)
                                           );
                    }
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Hard-resets all exports and all imports through the default arguments, then notifies the
        /// partner. The local resets remain even when the event is not sent because the gateway is
        /// unreachable.
        /// </summary>
        public static void FullReinitialize()
        {
            ReinitializeExport();
            ReinitializeImport();
            ForceReinitializePartner();
        }

        /// <summary>
        /// Removes data the partner has acknowledged. A pending ack qualifies when a syncCxAck_t
        /// row with the same table and file index is newer than it. At most 100 are handled per
        /// call, oldest ack first.
        /// </summary>
        public static void CleanupTable(string tableName)
        {
            try
            {
                if (String.IsNullOrEmpty(tableName)) throw new ArgumentException("Invalid argument", "tableName");

                using (var con = CxDatabase.GetOpenDBConnection)
                {
                    var sSQL = String.Format(@"SELECT p.llFromSyncVersion, p.llToSyncVersion, p.lCxSyncPendingAckID, ack.llFileIndex 
						FROM CxSyncPendingAck p JOIN CxSyncExport e ON p.lCxSyncExportID = e.lCxSyncExportID
							JOIN syncCxAck_t ack ON e.strTableName = ack.strTableName AND p.llFileIndex = ack.llFileIndex
						WHERE p.dtTimestamp < ack.dtTimestamp AND e.strTableName = '{0}'
						ORDER BY ack.dtTimestamp
						LIMIT 100", EscapeSql(tableName));
                    // Collects every row before deleting, so the reader is closed before the same
                    // connection runs the DELETE statements.
                    var confirmedRanges = new List<Tuple<long, long, long, int>>();
                    using (var cmd = new CxDBCommand(sSQL, con))
                    {
                        var rdr = cmd.ExecuteReader();
                        while (rdr.Read())
                        {
                            var from = rdr.GetLong("llFromSyncVersion");
                            var to = rdr.GetLong("llToSyncVersion");
                            var fileIndex = rdr.GetLong("llFileIndex");
                            var pendingAckID = rdr.GetInt("lCxSyncPendingAckID");
                            confirmedRanges.Add(Tuple.Create(from, to, fileIndex, pendingAckID));
                        }
                        rdr.Close();
                    }
                    foreach (var info in confirmedRanges)
                    {
                        // Deletes data rows whose ROWID lies in the acknowledged sync-version
                        // range, bounds included. For example, from 10 to 25 removes ROWIDs 10
                        // through 25.
                        CxDatabase.ExecSQL(String.Format("DELETE FROM {0} WHERE ((ROWID >= {1}) AND (ROWID <= {2}))", QuoteIdentifier(tableName), info.Item1, info.Item2));
                        // Removes the used ack row and the pending ack, so the same range is not
                        // matched on a later call.
                        CxDatabase.ExecSQL(String.Format("DELETE FROM syncCxAck_t WHERE strTableName = '{0}' AND llFileIndex = {1}", EscapeSql(tableName), info.Item3));
                        CxDatabase.ExecSQL(String.Format("DELETE FROM CxSyncPendingAck WHERE lCxSyncPendingAckID = {0} ", info.Item4));
                    }
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Sends the ReInitializePartner event with version "1" and a fixed placeholder text as its
        /// body.
        /// </summary>
        static void ForceReinitializePartner()
        {
            string data = "This event has non data!";
            ExportEvent(
                        Globals.EVENT_ReInitializePartner,
                        "1",
                        data
                        );
        }

        static void ExportEvent(string eventName, string version, string data)
        {
            // Uses a new MandatConfigData, not the one held by the background job.
            var gatewayClient = new GatewayClient(new MandatConfigData());
            // When the connection check fails, nothing is written or sent and no error is raised.
            if (gatewayClient.CheckConnection(true))
            {
                var tempFile = Path.GetTempFileName();
                var type = Globals.ESyncType.Event;

                // Produces <CxSyncEvent><Event ...>data</Event></CxSyncEvent>. Type holds the
                // numeric enum value and Description holds its name.
                var writer = XmlWriter.Create(tempFile);
                writer.WriteStartDocument();
                writer.WriteStartElement("CxSyncEvent");
                writer.WriteStartElement("Event");
                writer.WriteAttributeString("Eventname", eventName);
                writer.WriteAttributeString("Type", ((int)type).ToString());
                writer.WriteAttributeString("Description", type.ToString());
                writer.WriteAttributeString("Version", version);
                writer.WriteString(data);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Closing flushes the file before PutData reads it.
                writer.Close();

                // The remote file name is "syncEvent_" followed by the event name.
                var eventFileName = "syncEvent_" + eventName;
                gatewayClient.PutData(tempFile, eventFileName, 1, type);
            }
        }
    }
}
