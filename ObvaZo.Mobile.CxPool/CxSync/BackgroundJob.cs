namespace ObvaZo.Mobile.CxPool.CxSync;
using Xamarin.Forms;
using Microsoft.Data.Sqlite;
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;

public class BackgroundJob
{
    /// <summary>
    /// Get the current synchronization status
    /// </summary>
    public ESyncStatus SyncStatus
    {
        get
        {
            if (synchronizePending)
                return ESyncStatus.Pending;
            else if (downloadedEventNames.Count > 0)
                return ESyncStatus.EventPending;
            else if (downloadedApkNames.Count > 0)
                return ESyncStatus.InstallPending;
            else if (synchronizeFailed)
                return ESyncStatus.Failed;
            else if (!gatewayConnectionValid)
                return ESyncStatus.NoConnection;
            else if (GetImportJobProcessingPending())
                return ESyncStatus.AsyncImportPending;
            else
                return ESyncStatus.Ready;
        }
    }

    /// <summary>
    /// BackgroundJob constructor
    /// </summary>
    public BackgroundJob()
    {
    }

    /// <summary>
    /// Set delegate function /Status Update
    /// </summary>
    public void SetDelegateCxSyncStatusUpdate( DelegateCxSyncStatusUpdate theDelegate )
    {
        _delegateCxSyncStatusUpdate = theDelegate;
    }


    /// <summary>
    /// Set delegate function / Step Progress
    /// </summary>
    public void SetDelegateCxSyncStepProgress( DelegateCxSyncStepProgress theDelegate )
    {
        _delegateCxSyncStepProgress = theDelegate;
    }


    /// <summary>
    /// Start background job
    /// </summary>
    public void Initialize()
    {
        if (downloadedApkNames == null)
            downloadedApkNames = new List<string>();

        if (downloadedEventNames == null)
            downloadedEventNames = new List<string>();

        if (null == mandatConfigData && null == gatewayClient)
        {
            mandatConfigData = new MandatConfigData();
            gatewayClient = new GatewayClient( mandatConfigData );
        }

        if (importThreadData == null)
        {
            importThreadData = new List<ImportThreadData>();
            for (int i = 0; i < importJobsCount; i++)
            {
                ImportThreadData newThreadData = new ImportThreadData();
                importThreadData.Add(newThreadData);
            }
        }
    }

    /// <summary>
    /// Start synchronize
    /// </summary>
    public void StartSynchronize()
    {
        synchronizeStop = false;
    }


    /// <summary>
    /// Stop synchronize
    /// </summary>
    public void StopSynchronize()
    {
        synchronizeStop = true;

        StopImportJobProcessing(true);
    }


    /// <summary>
    /// Synchronize right now
    /// </summary>
    public void SynchronizeNow()
    {
        synchronizeNow = true;
        synchronizeNowFromUI = true;
    }

    /// <summary>
    /// CallDelegateCxSyncStatusUpdate
    /// </summary>
    private void CallDelegateCxSyncStatusUpdate( ESyncStatus status, bool apkFileDownloaded, bool eventFileDownloaded, 
                                                 int counter, int nextSync, DateTime lastSyncDate, DateTime lastImportDate, DateTime lastExportDate )
    {
        if (null != _delegateCxSyncStatusUpdate)
        {
            _delegateCxSyncStatusUpdate( status, apkFileDownloaded, eventFileDownloaded, counter, nextSync, lastSyncDate, lastImportDate, lastExportDate );
        }
    }


    /// <summary>
    /// CallDelegateCxSyncStepProgress
    /// </summary>
    private void CallDelegateCxSyncStepProgress( int maximum, string hint )
    {
        if (null != _delegateCxSyncStepProgress)
        {
            _delegateCxSyncStepProgress( maximum, hint );
        }
    }


    /// <summary>
    /// Background job processing
    /// </summary>
    public void BackgroundJobProcessing()
    {
        if (backgroundJobRunning)
            return;
        backgroundJobRunning = true;

        Trace.WriteLine( string.Format( "BackgroundJobProcessing now running {0}", connectionIntervalCountCounter ) );

        int importJobProgressID = 0;
        int checkConnectionIntervall = CxCommon.GetSettingAsInt("CheckConnectionIntervall [min]", 10);

        try
        {
            ReadLastImportExportDate();

            connectionIntervalCountCounter++;

            #region check initial connection
            if (!gatewayConnectionValid || connectionIntervalCountCounter % 30 == 0)
            {
                gatewayConnectionValid = gatewayClient.CheckConnection(true);
            }
            #endregion

            #region check automatic synchronize
            if (connectionIntervalCountCounter % 5 == 0 && -1 == mandatConfigData.Interval && !synchronizeNowFromUI && !apkFileDownloaded && !synchronizeStop)
            {
                synchronizeNow = CheckAutomaticSync();
                synchronizeNow = synchronizeNow && !synchronizeStop;
            }
            #endregion

            #region process synchronization
            if (synchronizeNow)
            {
                synchronizeNow = false;
                synchronizeStop = false;
                gatewayConnectionValid = gatewayClient.CheckConnection(!synchronizeNowFromUI);
                synchronizeNowFromUI = false;
                if (gatewayConnectionValid)
                {
                    DoSynchronize();

                    if (gatewayConnectionValid)
                    {
                        connectionIntervalCountCounter = 1;
                        backgroundJobIntervalCount = 0;
                    }
                }
            }
            #endregion

            #region process automatic synchronization
            if (connectionIntervalCountCounter % 60 == 0 && !synchronizeStop)
            {
                if (0 < mandatConfigData.Interval)
                {
                    backgroundJobIntervalCount++;
                    if (forceStartupSynchronize || backgroundJobIntervalCount % mandatConfigData.Interval == 0)
                    {
                        gatewayConnectionValid = gatewayClient.CheckConnection( true );

                        if (gatewayConnectionValid && !synchronizeStop)
                        {
                            DoSynchronize();

                            if (gatewayConnectionValid)
                            {
                                synchronizeNow = false;
                                connectionIntervalCountCounter = 0;
                                backgroundJobIntervalCount = 0;
                            }
                            else
                                backgroundJobIntervalCount--;
                        }
                        else
                            backgroundJobIntervalCount--;
                    }
                }
            }
            #endregion

            #region check connection
            if (connectionIntervalCountCounter % 60 == 0 && !synchronizeStop)
            {
                if (!gatewayConnectionValid || connectionIntervalCountCounter % (60 * checkConnectionIntervall) == 0)
                {
                    gatewayConnectionValid = gatewayClient.CheckConnection(true);
                }
            }
            #endregion

            #region process UI update
            if (!gatewayConnectionValid || connectionIntervalCountCounter % 10 == 0)
            {
                int remainingNextSyncInMinutes = -1;
                if (synchronizeStop)
                    remainingNextSyncInMinutes = -3;
                else if(-1 == mandatConfigData.Interval)
                    remainingNextSyncInMinutes = -2;
                else if(0 < mandatConfigData.Interval)
                    remainingNextSyncInMinutes = mandatConfigData.Interval - backgroundJobIntervalCount;

                CallDelegateCxSyncStatusUpdate(
                    SyncStatus,
                    false, false,
                    connectionIntervalCountCounter,
                    remainingNextSyncInMinutes,
                    lastSyncDate,
                    lastImportDate,
                    lastExportDate);

                CallDelegateCxSyncStepProgress(0, GetNextImportJobProgress(ref importJobProgressID));
            }
            #endregion
        }
        catch (Exception e)
        {
            CxCommon.HandleError(this, e);
        }

        StopImportJobProcessing( false );

        backgroundJobRunning = false;
    }


    /// <summary>
    /// BackgroundJob.DoSynchronize
    /// </summary>
    private void DoSynchronize()
    {
        if (ESyncStatus.InstallPending == SyncStatus)
            return;

        synchronizePending = true;
        synchronizeStop = false;
        synchronizeFailed = false;
        eventFileDownloaded = false;

        CallDelegateCxSyncStatusUpdate(SyncStatus, false, false, 0, 0, lastSyncDate, lastImportDate, lastExportDate);
        CallDelegateCxSyncStepProgress(GetProgressMaximum(), string.Empty);

        try
        {
            ImportEvents();

            if (Device.RuntimePlatform == "Android")
                ImportApkFiles();
            
            if (!synchronizeStop)
            {
                List<Tuple<int, string>> tables = new List<Tuple<int, string>>();
                using (SqliteConnection sqliteConnection = CxDatabase.GetOpenDBConnection)
                {
                    using (CxDBCommand sqliteCommand = new CxDBCommand("SELECT lCxSyncExportID, strTableName \r\n\t\t\t\t\t\t\t\t\tFROM CxSyncExport \r\n\t\t\t\t\t\t\t\t\tORDER BY lOrder ASC", sqliteConnection))
                    {
                        CxDataReader sqliteReader = sqliteCommand.ExecuteReader();
                        while (sqliteReader.Read() && !synchronizeStop)
                        {
                            int tableID = sqliteReader.GetInt("lCxSyncExportID");
                            string tableName = sqliteReader.GetString("strTableName");
                            tables.Add(Tuple.Create<int, string>(tableID, tableName));
                        }
                        sqliteReader.Close();
                    }
                }
                foreach (var table in tables)
                {
                    if (!synchronizeStop)
                    {
                        ExportTableChanges(table.Item1, table.Item2);
                    }
                }
            }

            if (!synchronizeStop)
            {
                List<Tuple<int, string>> tables = new List<Tuple<int, string>>();
                using (SqliteConnection db = CxDatabase.GetOpenDBConnection)
                {
                    using (CxDBCommand command = new CxDBCommand("SELECT lCxSyncImportID, strTableName \r\n\t\t\t\t\t\t\t\t\tFROM CxSyncImport \r\n\t\t\t\t\t\t\t\t\tORDER BY lOrder ASC", db))
                    {
                        CxDataReader reader = command.ExecuteReader();
                        while (reader.Read() && !synchronizeStop)
                        {
                            int tableID = reader.GetInt("lCxSyncImportID");
                            string tableName = reader.GetString("strTableName");
                            tables.Add(Tuple.Create<int, string>(tableID, tableName));
                        }
                        reader.Close();
                    }
                }
                foreach (var table in tables)
                {
                    if (!synchronizeStop)
                    {
                        int tableID = table.Item1;
                        string tableName = table.Item2;

                        if ("syncCxAck_t" == tableName)
                        {
                            ImportTableChanges(tableID, tableName, asyncMode: false);
                        }
                        else
                        {
                            SetNewImportJobProcessing(tableID, tableName);
                        }
                    }
                }
            }

            // postprocessing: ack by get data & cleanup tables, since no more ack message in syncCxAck_t
            if (!synchronizeStop)
            {
                using (SqliteConnection db = CxDatabase.GetOpenDBConnection)
                {
                    using (CxDBCommand cmdGetImportAck = new CxDBCommand("SELECT strTableName, llFileIndex\r\n\t\t\t\t\t\t\t\t\tFROM syncCxAck_t \r\n\t\t\t\t\t\t\t\t\tWHERE llFileIndex < 0 ", db))
                    {
                        CxDataReader readerImportAck = cmdGetImportAck.ExecuteReader();
                        while (readerImportAck.Read() && !synchronizeStop)
                        {
                            string strTableName = readerImportAck.GetString("strTableName");
                            long llFileIndex = readerImportAck.GetLong("llFileIndex");
                            if (-1 == llFileIndex)
                            {
                                CxSync.ReinitializeExport( strTableName, true );
                            }
                            else if (-2 == llFileIndex)
                            {
                                CxSync.ReinitializeExport( strTableName, false );
                            }
                        }
                        readerImportAck.Close();
                    }

                    // cleanup syncCxAck_t without any postprocessing
                    CxDatabase.ExecSQL("DELETE FROM syncCxAck_t WHERE llFileIndex < 0");

                    using (CxDBCommand cmdGetExport = new CxDBCommand("SELECT lCxSyncExportID, strTableName, fAutoCleanup FROM CxSyncExport", db))
                    {
                        CallDelegateCxSyncStepProgress(1, "aufräumen");
                        CxDataReader readerExport = cmdGetExport.ExecuteReader();
                        while (readerExport.Read())
                        {
                            int lCxSyncExportID = readerExport.GetInt("lCxSyncExportID");
                            string strTableName = readerExport.GetString("strTableName");
                            if (readerExport.GetBool("fAutoCleanup"))
                            {
                                CxSync.CleanupTable(strTableName);
                            }
                            else
                            {
                                CxDatabase.ExecSQL( string.Format("DELETE FROM syncCxAck_t WHERE strTableName = '{0}'", strTableName ) );
                                CxDatabase.ExecSQL( string.Format("DELETE FROM CxSyncPendingAck WHERE lCxSyncExportID = {0} ", lCxSyncExportID ) );

                                if (0 == strTableName.ToLower().CompareTo("synccxack_s"))
                                {
                                    Cleanup_syncCxAck_Table();
                                }
                            }
                        }
                        readerExport.Close();
                    }
                }
            }


            // successfully terminated
            lastSyncDate = DateTime.Now;
            ReadLastImportExportDate();

            CallDelegateCxSyncStepProgress(1, "beendet");
        }
        catch (Exception e)
        {
            if (e is CxCommon.AbortException)
            {
                if (((CxCommon.AbortException)e).Hint == "web")
                {
                    gatewayConnectionValid = false;
                }
                else
                {
                    synchronizeFailed = true;
                }
            }
            else
            {
                synchronizeFailed = true;
                CxCommon.HandleError(this, e);
            }
        }
        finally
        {
            synchronizePending = false;
            forceStartupSynchronize = false;
        }

        CallDelegateCxSyncStatusUpdate(SyncStatus, apkFileDownloaded, eventFileDownloaded, -1, 0, lastSyncDate, lastImportDate, lastExportDate);
    }


    /// <summary>
    /// StartImportJobProcessing
    /// </summary>
    private void StartImportJobProcessing()
    {
        if (null == importJobProcessingTimer)
        { 
            TimeSpan delay = TimeSpan.FromSeconds(1);

            importJobProcessingTimer = new Timer(
                (e) => 
                {
                    ImportJobProcessing();
                },
                null, delay, delay);

            Trace.WriteLine("ImportJobProcessingTimer started");
        }
    }


    /// <summary>
    /// StopImportJobProcessing
    /// </summary>
    private void StopImportJobProcessing( bool force=false )
    {
        if (null != importJobProcessingTimer)
        {
            if( force )
            {
                while (GetImportJobProcessingPending())
                {
                    Thread.Sleep(500);
                }

                importJobProcessingTimer?.Dispose();
                importJobProcessingTimer = null;

                Trace.WriteLine("ImportJobProcessingTimer force terminated");
            }
            else
            {
                if (!GetImportJobProcessingPending())
                {
                    importJobProcessingTimer.Dispose();
                    importJobProcessingTimer = null;

                    Trace.WriteLine("ImportJobProcessingTimer terminated");
                }
            }
        }
    }


    /// <summary>
    /// BackgroundJob.CheckAutomaticSync
    /// </summary>
    private bool CheckAutomaticSync()
    {
        bool syncNeeded = false;

        try
        {
            using (SqliteConnection sqliteConnection = CxDatabase.GetOpenDBConnection)
            {
                using (CxDBCommand sqliteCommand = new CxDBCommand("SELECT strTableName, llLastSyncVersion\r\n\t\t\t\t\t\t\t\tFROM CxSyncExport \r\n\t\t\t\t\t\t\t\tORDER BY lOrder ASC", sqliteConnection))
                {
                    CxDataReader sqliteReader = sqliteCommand.ExecuteReader();
                    while (sqliteReader.Read() && !syncNeeded)
                    {
                        string strTableName = sqliteReader.GetString("strTableName");
                        long llLastSyncVersion = sqliteReader.GetLong("llLastSyncVersion");

                        using (var countCommand = new CxDBCommand(string.Format("SELECT COUNT(*) AS changeCount FROM {0} WHERE (ROWID > {1})", strTableName, llLastSyncVersion), sqliteConnection))
                        {
                            long changeCount = Convert.ToInt64(countCommand.ExecuteScalar());
                            if (changeCount > 0)
                            {
                                syncNeeded = true;
                            }
                        }
                    }
                    sqliteReader.Close();
                }
                if (!syncNeeded)
                {
                    long newGatewayID = 0;
                    if (gatewayClient.GetNewestID(out newGatewayID))
                    {
                        gatewayConnectionValid = true;

                        if (CxDatabase.DBLookup("MAX(llGatewayID)", "CxSyncImport", "", out object lastImportedGatewayID) && newGatewayID > System.Convert.ToInt64(lastImportedGatewayID))
                        {
                            if (GetImportJobProcessingPending())
                            {
                                if(newGatewayID > lastNewestID)
                                    syncNeeded = true;
                            }
                            else
                                syncNeeded = true;
                        }

                        lastNewestID = newGatewayID;
                    }
                    else
                    {
                        syncNeeded = false;
                        gatewayConnectionValid = false;
                    }
                }
            }
        }
        catch (Exception e)
        {
            CxCommon.HandleError(this, e);
        }

        return syncNeeded;
    }


    /// <summary>
    /// BackgroundJob.ExportTableChanges
    /// </summary>
    private void ExportTableChanges(int tableID, string tableName)
    {
        if (tableID <= 0)
            throw new ArgumentException("Invalid argument", "ExportTableChanges( <tableID> )");
        if (string.IsNullOrEmpty(tableName))
            throw new ArgumentException("Invalid argument", "ExportTableChanges( <tableName> )");

        try
        {
            CallDelegateCxSyncStepProgress(1, Globals.ARROW_UP + tableName);

            Globals.ESyncType eSyncType = Globals.ESyncType.Undef;

            long fileIndex = 0;
            long lastSyncVersion = 0;
            int changeCount = 0;
            DateTime lastFullFileDate = DateTime.MinValue;
            string version = string.Empty;

            TableHelper tableHelper = new TableHelper( tableName );

            using (SqliteConnection db = CxDatabase.GetOpenDBConnection)
            {
                using (CxDBCommand cmd = new CxDBCommand(
                        string.Format(@"
						SELECT llFileIndex, llLastSyncVersion, lChangeCount, dtLastFullFile, fAutoCleanup, strVersion
						FROM CxSyncExport 
						WHERE lCxSyncExportID = {0}", tableID), db))
                {
                    CxDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        fileIndex = reader.GetLong("llFileIndex");
                        lastSyncVersion = reader.GetLong("llLastSyncVersion");
                        changeCount = reader.GetInt("lChangeCount");
                        lastFullFileDate = reader.GetDateTime("dtLastFullFile");
                        tableHelper.AutoCleanup = reader.GetBool("fAutoCleanup");
                        version = reader.GetString("strVersion");
                    }
                    reader.Close();

                    if (0 == fileIndex)
                    {
                        eSyncType = Globals.ESyncType.FullFile_Mandatory;
                    }
                    else
                    {
                        tableHelper.CheckFullOrDelta(lastSyncVersion, lastFullFileDate, out eSyncType, ref changeCount);
                    }
                }
            }

            if (Globals.ESyncType.Undef == eSyncType)
                return;

            string queryChanged = string.Empty;
            string queryDelete = string.Empty;

            if (Globals.ESyncType.FullFile_Optional == eSyncType && changeCount > 0)
            {
                tableHelper.BuildDeltaQuery( mandatConfigData.MyPartnerID, lastSyncVersion, out queryChanged, out queryDelete );
                ExportXML(tableID, tableHelper, queryChanged, Globals.ESyncType.DeltaFile, version, changeCount, ref fileIndex);
            }

            queryChanged = string.Empty;
            queryDelete = string.Empty;

            if (Globals.ESyncType.FullFile_Mandatory == eSyncType || Globals.ESyncType.FullFile_Optional == eSyncType)
                queryChanged = tableHelper.BuildFullQuery( mandatConfigData.MyPartnerID );
            else if (Globals.ESyncType.DeltaFile == eSyncType)
                tableHelper.BuildDeltaQuery(mandatConfigData.MyPartnerID, lastSyncVersion, out queryChanged, out queryDelete);

            ExportXML(tableID, tableHelper, queryChanged, eSyncType, version, changeCount, ref fileIndex);
        }
        catch (Exception e)
        {
            throw e;
        }
    }


    /// <summary>
    /// BackgroundJob.ImportJobProcessing
    /// </summary>
    public void ImportJobProcessing()
    {
        try
        {
            int tableID = 0;
            string tableName = string.Empty;
            while (CheckNewImportJobProcessing(out tableID, out tableName))
            {
                ImportTableChanges(tableID, tableName, asyncMode: true);
                Thread.Sleep(500);
            }
        }
        catch (Exception e)
        {
            CxCommon.HandleError(this, e);
        }
    }


    /// <summary>
    /// BackgroundJob.ImportTableChanges
    /// </summary>
    private void ImportTableChanges(int tableID, string tableName, bool asyncMode)
    {
        if (tableID <= 0)
            throw new ArgumentException("Invalid argument", "ImportTableChanges( <tableID> )");
        if (string.IsNullOrEmpty(tableName))
            throw new ArgumentException("Invalid argument", "ImportTableChanges( <tableName> )");

        string sXmlFile = string.Empty;

        try
        {
            if (asyncMode)
                SetImportJobProgress( tableID, "");
            else
                CallDelegateCxSyncStepProgress(1, Globals.ARROW_DOWN + tableName);

            #region search for last file index
            long fileIndex = 0;
            long gatewayID = 0;
            string version = string.Empty;

            using (SqliteConnection db = CxDatabase.GetOpenDBConnection)
            {
                using (CxDBCommand command = new CxDBCommand(string.Format(
                    @"SELECT llFileIndex, llGatewayID, strVersion
												 FROM CxSyncImport 
												 WHERE lCxSyncImportID = {0}", tableID), db))
                {
                    CxDataReader reader = command.ExecuteReader();
                    reader.Read();
                    fileIndex = reader.GetLong("llFileIndex");
                    gatewayID = reader.GetLong("llGatewayID");
                    version = reader.GetString("strVersion");
                    reader.Close();
                }
            }
            #endregion

            GatewayData gatewayData = new GatewayData(gatewayClient);
            gatewayData.Fill(mandatConfigData.ToPartnerID, tableName, fileIndex);

            int fileCount = 0;
            int fileProcessed = 0;
            if (asyncMode)
            {
                fileCount = gatewayData.GetFileCount( tableName, fileIndex, gatewayID );
                SetImportJobProgress(tableID, "...");
            }
            else
            {
                CallDelegateCxSyncStepProgress(0, Globals.ARROW_DOWN + string.Format("{0} ...", tableName));
            }

            Globals.ESyncType eSyncType = Globals.ESyncType.Undef;
            gatewayData.GetNextImportFile(tableName, ref fileIndex, ref eSyncType, out sXmlFile, ref gatewayID );

            bool needFullFile = ((Globals.ESyncType.FullFile_Mandatory == eSyncType) || (Globals.ESyncType.FullFile_Optional == eSyncType));

            while (!string.IsNullOrEmpty(sXmlFile) && !synchronizeStop)
            {
                if (asyncMode)
                {
                    fileProcessed++;
                    SetImportJobFileCount(tableID, fileCount, fileProcessed);
                }

                bool needAck = false;
                ImportXML(tableID, tableName, fileIndex, eSyncType, version, sXmlFile, out needAck, asyncMode);
                
                if (!string.IsNullOrEmpty(sXmlFile))
                {
                    File.Delete(sXmlFile);
                    Directory.Delete(Path.GetDirectoryName(sXmlFile), true);
                    sXmlFile = string.Empty;
                }

                UpdateTableCxSyncImport(tableID, fileIndex, gatewayID, needAck);

                gatewayData.GetNextImportFile(tableName, ref fileIndex, ref eSyncType, out sXmlFile, ref gatewayID );

                if (needFullFile)
                {
                    if ((Globals.ESyncType.FullFile_Mandatory == eSyncType) || (Globals.ESyncType.FullFile_Optional == eSyncType))
                    {
                        string abortMsg = string.Format("ImportTableChanges() Abort! file not expected. table:{0} | fileIndex:{1} | syncTyp:{2}", tableName, fileIndex, eSyncType);
                        CxDataLogger.LogError(new System.Guid("77C65F88-1F26-4349-9930-E317C6D4D5AF"), abortMsg);

                        if (!string.IsNullOrEmpty(sXmlFile))
                        {
                            File.Delete(sXmlFile);
                            Directory.Delete(Path.GetDirectoryName(sXmlFile), true);
                            sXmlFile = string.Empty;
                        }

                        CxSync.ReinitializeExportOnPartnerSide(tableName, true);
                    }
                }
            }
        }
        catch (Exception e)
        {
            if (e is CxCommon.AbortException)
            {
                if (((CxCommon.AbortException)e).Hint == "version")
                {
                    CxSync.ReinitializeImport(tableName);
                }

                if (((CxCommon.AbortException)e).Hint == "zip" ||
                    ((CxCommon.AbortException)e).Hint == "sql")
                {
                    CxSync.ReinitializeImport(tableName);
                    CxSync.ReinitializeExportOnPartnerSide(tableName, false);
                    throw e;
                }

                throw e;
            }

            throw e;
        }
        finally
        {
            if (!string.IsNullOrEmpty(sXmlFile))
            {
                File.Delete(sXmlFile);
                Directory.Delete(Path.GetDirectoryName(sXmlFile), true);
                sXmlFile = string.Empty;
            }

            ResetImportJobProcessing(tableID);
        }
    }

    /// <summary>
    /// BackgroundJob.ImportEvents
    /// </summary>
    private void ImportEvents()
    {
        try
        {
            CallDelegateCxSyncStepProgress(1, "↓ Event-Files");
            GatewayData gatewayData = new GatewayData(gatewayClient, downloadedEventNames);
            gatewayData.Fill(mandatConfigData.ToPartnerID, "syncEvent_", 1);

            CallDelegateCxSyncStepProgress(0, "↓ Event-Files ... ");

            long gatewayID = 0;
            string eventName = string.Empty;
            string sXmlFile = string.Empty;
            gatewayData.GetNextEventFile(ref gatewayID, out eventName, out sXmlFile);

            while (!string.IsNullOrEmpty(sXmlFile) && !synchronizeStop)
            {
                CallDelegateCxSyncStepProgress(0, Globals.ARROW_DOWN + eventName);
                ImportEventXML(eventName, sXmlFile);

                File.Delete(sXmlFile);
                Directory.Delete(Path.GetDirectoryName(sXmlFile), true);
                
                gatewayData.GetNextEventFile(ref gatewayID, out eventName, out sXmlFile);
            }
        }
        catch (Exception e)
        {
            throw e;
        }
    }


    /// <summary>
    /// BackgroundJob.ImportApkFiles
    /// </summary>
    private void ImportApkFiles()
    {
        try
        {
            CallDelegateCxSyncStepProgress(1, "↓ APK-Files");
            GatewayData gatewayData = new GatewayData(gatewayClient, downloadedApkNames);
            gatewayData.Fill(mandatConfigData.ToPartnerID, "syncApkFile_", 1);

            CallDelegateCxSyncStepProgress(0, "↓ APK-Files ... ");

            long gatewayID = 0;
            string apkName = string.Empty;
            string sXmlFile = string.Empty;

            bool onlyGreaterVersion = false;
            gatewayData.GetNewestApkFile(onlyGreaterVersion, ref gatewayID, out apkName, out sXmlFile);

            if (!string.IsNullOrEmpty(sXmlFile) && !synchronizeStop)
            {
                CallDelegateCxSyncStepProgress(0, Globals.ARROW_DOWN + apkName);
                ImportApkFileXML(apkName, sXmlFile);

                File.Delete(sXmlFile);
                Directory.Delete(Path.GetDirectoryName(sXmlFile), true);
            }
        }
        catch (Exception e)
        {
            throw e;
        }
    }


    /// <summary>
    /// BackgroundJob.CheckNewImportJobProcessing
    /// </summary>
    private bool CheckNewImportJobProcessing(out int tableID, out string tableName)
    {
        importThreadLock.WaitOne();

        tableID = 0;
        tableName = string.Empty;

        int threadID = 0;
        foreach (var threadData in importThreadData)
        {
            if (0 != threadData.tableID)
            {
                if (!threadData.processing)
                {
                    tableID = threadData.tableID;
                    tableName = threadData.tableName;
                    threadData.processing = true;
                    Trace.WriteLine(string.Format("CheckNewImportJobProcessing now running {0} / {1}", threadID, tableName));
                    break;
                }
            }
            threadID++;
        }

        importThreadLock.ReleaseMutex();

        return (0 != tableID);
    }


    /// <summary>
    /// BackgroundJob.SetNewImportJobProcessing
    /// </summary>
    private void SetNewImportJobProcessing(int tableID, string tableName)
    {
        bool alreadyExist = false;
        bool success = false;

        StartImportJobProcessing();

        CallDelegateCxSyncStepProgress(1, Globals.ARROW_DOWN + tableName);

        importThreadLock.WaitOne();
        foreach (var threadData in importThreadData)
        {
            if (threadData.tableID == tableID)
            {
                alreadyExist = true;
                break;
            }
        }
        importThreadLock.ReleaseMutex();

        if (!alreadyExist)
        {
            do
            {
                importThreadLock.WaitOne();
                foreach (var threadData in importThreadData)
                {
                    if (0 == threadData.tableID)
                    {
                        threadData.tableID = tableID;
                        threadData.tableName = tableName;
                        threadData.processing = false;
                        success = true;
                        break;
                    }
                }
                importThreadLock.ReleaseMutex();

                if (!success)
                {
                    Trace.WriteLine("SetNewImportJobProcessing: Wait 1s");
                    Thread.Sleep(1000);
                }
                else
                {
                    Trace.WriteLine(string.Format("SetNewImportJobProcessing: {0}", tableName));
                }
            }
            while (!success);
        }
    }


    /// <summary>
    /// BackgroundJob.ResetImportJobProcessing
    /// </summary>
    private void ResetImportJobProcessing( int tableID )
    {
        importThreadLock.WaitOne();
        foreach (var threadData in importThreadData)
        {
            if (threadData.tableID == tableID && threadData.processing)
            {
                Trace.WriteLine(string.Format("ResetImportJobProcessing: {0}", threadData.tableName));
                threadData.tableID = 0;
                threadData.tableName = string.Empty;
                threadData.processing = false;
                threadData.progressText = string.Empty;
                threadData.fileCount = 0;
                threadData.fileProcessed = 0;
                break;
            }
        }
        importThreadLock.ReleaseMutex();
    }


    /// <summary>
    /// BackgroundJob.GetImportJobProcessingPending
    /// </summary>
    public bool GetImportJobProcessingPending()
    {
        bool pending = false;

        importThreadLock.WaitOne();
        foreach (var threadData in importThreadData)
        {
            if (0 != threadData.tableID )
            {
                pending = true;
                break;
            }
        }
        importThreadLock.ReleaseMutex();

        return pending;
    }


    /// <summary>
    /// BackgroundJob.SetImportJobFileCount
    /// </summary>
    private void SetImportJobFileCount(int tableID, int fileCount, int fileProcessed )
    {
        importThreadLock.WaitOne();
        foreach (var threadData in importThreadData)
        {
            if (threadData.tableID == tableID)
            {
                Trace.WriteLine(string.Format("SetImportJobFileCount: {0} '{1}/{2}'", threadData.tableName, fileProcessed, fileCount));
                threadData.fileCount = fileCount;
                threadData.fileProcessed = fileProcessed;
                break;
            }
        }
        importThreadLock.ReleaseMutex();
    }


    /// <summary>
    /// BackgroundJob.SetImportJobProgress
    /// </summary>
    private void SetImportJobProgress(int tableID, string progressText )
    {
        importThreadLock.WaitOne();
        foreach (var threadData in importThreadData)
        {
            if (threadData.tableID == tableID)
            {
                threadData.progressText = progressText;
                break;
            }
        }
        importThreadLock.ReleaseMutex();
    }


    /// <summary>
    /// BackgroundJob.GetNextImportJobProgress
    /// </summary>
    private string GetNextImportJobProgress(ref int tableID)
    {
        string progressText = string.Empty;

        importThreadLock.WaitOne();
        bool tableFound = false;
        bool tableIsStillInProcessing = false;
        foreach (var threadData in importThreadData)
        {
            if (0 != threadData.tableID && threadData.processing)
            {
                tableIsStillInProcessing = true;
                if (tableFound)
                {
                    tableID = threadData.tableID;
                    progressText = GetFormattedProgressText(threadData);
                    break;
                }
                else if (0 == tableID)
                {
                    tableID = threadData.tableID;
                    progressText = GetFormattedProgressText(threadData);
                    break;
                }
                else
                {
                    if (threadData.tableID == tableID)
                    {
                        tableFound = true;
                    }
                }
            }
        }
        if (tableIsStillInProcessing && progressText == string.Empty)
        {
            foreach (var threadData in importThreadData)
            {
                if (0 != threadData.tableID && threadData.processing)
                {
                    tableID = threadData.tableID;
                    progressText = GetFormattedProgressText(threadData);
                    break;
                }
            }
        }
        importThreadLock.ReleaseMutex();

        if (!tableIsStillInProcessing)
        {
            progressText = string.Empty;
            tableID = 0;
        }

        return progressText;
    }


    /// <summary>
    /// BackgroundJob.GetFormattedProgressText
    /// </summary>
    private string GetFormattedProgressText( ImportThreadData threadData )
    {
        if (20 > threadData.tableName.Length)
            return string.Format("{0}/{1} {2} {3}", threadData.fileProcessed, threadData.fileCount, threadData.tableName, threadData.progressText);

        return string.Format("{0}/{1} ~{2} {3}", threadData.fileProcessed, threadData.fileCount, threadData.tableName.Substring(threadData.tableName.Length - 20, 20), threadData.progressText);
    }


    /// <summary>
    /// BackgroundJob.GetAllImportJobProgress
    /// </summary>
    public void GetAllImportJobProgress(ref List<string> importJobs)
    {
        importJobs.Clear();

        importThreadLock.WaitOne();
        foreach (var threadData in importThreadData)
        {
            string importJobProgress = string.Empty;
            if (0 == threadData.tableID)
            {
                importJobProgress = "-/-;;";
            }
            else if (!threadData.processing)
            {
                importJobProgress = string.Format("-/-;{0};...", threadData.tableName);
            }
            else
            {
                importJobProgress = string.Format("{0}/{1};{2};{3}", threadData.fileProcessed, threadData.fileCount, threadData.tableName, threadData.progressText);
            }
            importJobs.Add(importJobProgress);
        }
        importThreadLock.ReleaseMutex();
    }


    /// <summary>
    /// BackgroundJob.ExportXML
    /// </summary>
    private void ExportXML(int tableID, TableHelper tableHelper, string sql, Globals.ESyncType eSyncType, string version, int changeCount, ref long fileIndex)
    {
        bool needAck = tableHelper.AutoCleanup;

        long nextRowSyncVersion = 0;
        long fromSyncVersion = 0;
        long rowSyncVersion = 0;
        long endSyncVersion = 0;

        if (tableID <= 0)
            throw new ArgumentException("Invalid argument", "ExportXML( <tableID> )");
        if (fileIndex < 0)
            throw new ArgumentException("Invalid argument", "ExportXML( <fileIndex> )");
        if (string.IsNullOrEmpty(tableHelper.GetTableName()))
            throw new ArgumentException("Invalid argument", "ExportXML( <tableHelper.GetTableName()> )");
        if (string.IsNullOrEmpty(sql))
            throw new ArgumentException("Invalid argument", "ExportXML( <sql> )");
        if (string.IsNullOrEmpty(version))
            throw new ArgumentException("Invalid argument", "ExportXML( <version> )");
        if (changeCount < 0)
            throw new ArgumentException("Invalid argument", "ExportXML( <changeCount> )");

        string sTableName = tableHelper.GetTableName();
        if (0 == sTableName.ToLower().CompareTo("synccxack_s"))
            sTableName = "syncCxAck_t";

        string sXmlFile = Path.GetTempFileName();
        XmlWriter writer = null;

        try
        {
            using (SqliteConnection db = CxDatabase.GetOpenDBConnection)
            {
                using (CxDBCommand cmd = new CxDBCommand(sql, db))
                {
                    CxDataReader reader = cmd.ExecuteReader();
                    bool eof = !reader.Read();

                    if (eof)
                    {
                        needAck = false;

                        if (Globals.ESyncType.FullFile_Mandatory == eSyncType ||
                            Globals.ESyncType.FullFile_Optional == eSyncType)
                        {
                            tableHelper.GetTrackingInfo(out endSyncVersion);
                        }
                        else
                        {
                            return;
                        }
                    }

                    long textLength = 0;
                    long recordCount = 0;
                    do
                    {
                        #region Create Data File
                        writer = XmlWriter.Create(sXmlFile);
                        writer.WriteStartDocument();
                        writer.WriteStartElement("CxSyncTable");
                        writer.WriteStartElement("Table");
                        writer.WriteAttributeString("Type", ((int)eSyncType).ToString());
                        writer.WriteAttributeString("Description", eSyncType.ToString());
                        writer.WriteAttributeString("Version", version);
                        writer.WriteAttributeString("NeedAck", needAck ? "1" : "0");
                        writer.WriteString(sTableName);
                        #endregion

                        while (!((textLength > 250000 && (rowSyncVersion != nextRowSyncVersion || !needAck)) || eof))
                        {
                            #region iterate through block
                            recordCount++;

                            if (reader["__sysActSyncVersion"].ToString() != string.Empty)
                            {
                                rowSyncVersion = reader.GetLong("__sysActSyncVersion");
                            }
                            else
                            {
                                rowSyncVersion = 1;
                            }

                            if (fromSyncVersion == 0 || fromSyncVersion > rowSyncVersion)
                            {
                                fromSyncVersion = rowSyncVersion;
                            }
                            if (endSyncVersion < rowSyncVersion)
                            {
                                endSyncVersion = rowSyncVersion;
                            }

                            #region check sync op
                            string syncOp = "I";
                            if (reader["__sysSyncOp"].ToString() != string.Empty)
                            {
                                syncOp = reader.GetString("__sysSyncOp");
                            }
                            #endregion

                            #region build xml data
                            writer.WriteStartElement("Row");
                            writer.WriteAttributeString("CxSyncOp", syncOp);
                            for (int fieldIndex = 0; fieldIndex < reader.FieldCount; fieldIndex++)
                            {
                                string fieldName = reader.GetName(fieldIndex);

                                TableHelper.SColumnInfo columnInfo = tableHelper.GetColumnInfo(fieldName);

                                if (!fieldName.StartsWith("__sys"))
                                {
                                    if (("D" != syncOp) || columnInfo.isPkey)
                                    {
                                        #region build field
                                        if (fieldName.StartsWith("datalength_"))
                                        {
                                            if (!reader.IsDBNull(fieldIndex))
                                            {
                                                textLength += reader.GetLong(fieldIndex);
                                            }
                                        }
                                        else
                                        {
                                            writer.WriteStartElement("Field");
                                            writer.WriteAttributeString("Name", fieldName);
                                            writer.WriteAttributeString("ADOType", ((int)columnInfo.eAdoFieldType).ToString());
                                            if (columnInfo.isPkey)
                                            {
                                                writer.WriteAttributeString("IsPKey", "1");
                                            }
                                            if (reader.IsDBNull(fieldIndex))
                                            {
                                                writer.WriteAttributeString("IsNULL", "1");
                                            }
                                            else
                                            {
                                                string strValue = string.Empty;
                                                object objectValue = reader.GetValue(fieldIndex);
                                                switch (columnInfo.eAdoFieldType)
                                                {
                                                    case DataTypeEnum.adBoolean:
                                                        try
                                                        {
                                                            strValue = ((bool)objectValue == true) ? "1" : "0";
                                                        }
                                                        catch (Exception)
                                                        {
                                                            strValue = objectValue.ToString();
                                                        }
                                                        break;

                                                    case DataTypeEnum.adSingle:
                                                        strValue = Convert.ToSingle(objectValue).ToString("F9", CultureInfo.InvariantCulture);
                                                        break;

                                                    case DataTypeEnum.adDouble:
                                                        strValue = ((double)objectValue).ToString("F9", CultureInfo.InvariantCulture);
                                                        break;

                                                    case DataTypeEnum.adDate:
                                                    case DataTypeEnum.adDBDate:
                                                    case DataTypeEnum.adDBTime:
                                                    case DataTypeEnum.adDBTimeStamp:
                                                        strValue = objectValue.ToString();
                                                        break;

                                                    case DataTypeEnum.adBinary:
                                                        strValue = System.Convert.ToBase64String((byte[])objectValue);
                                                        break;

                                                    default:
                                                        strValue = RemoveInvalidXmlChars(objectValue.ToString());
                                                        break;
                                                }
                                                writer.WriteValue(strValue);
                                            }
                                            writer.WriteEndElement();
                                        }
                                        #endregion
                                    }
                                }
                            }
                            writer.WriteEndElement();
                            #endregion

                            eof = !reader.Read();
                            if (!eof)
                            {
                                if (reader["__sysActSyncVersion"].ToString() != string.Empty)
                                {
                                    nextRowSyncVersion = reader.GetLong("__sysActSyncVersion");
                                }
                                else
                                {
                                    nextRowSyncVersion = 1;
                                }
                            }
                            #endregion
                        }

                        fileIndex++;

                        CallDelegateCxSyncStepProgress(0, Globals.ARROW_UP + string.Format("{0} {1}|{2}", sTableName, fileIndex, recordCount));

                        #region Close data file
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Close();
                        writer = null;
                        #endregion

                        gatewayClient.PutData(sXmlFile, sTableName, fileIndex, eSyncType);

                        UpdateTableCxSyncExport(tableID, endSyncVersion, fileIndex, changeCount, eSyncType);

                        if (needAck)
                        {
                            UpdateTableCxSyncPendingAck(tableID, fromSyncVersion, endSyncVersion, fileIndex, changeCount);
                        }

                        textLength = 0;
                        recordCount = 0;
                        rowSyncVersion = 0;
                        endSyncVersion = 0;
                        fromSyncVersion = 0;

                        if (Globals.ESyncType.FullFile_Mandatory == eSyncType)
                        {
                            eSyncType = Globals.ESyncType.DeltaFile;
                        }
                        else if (Globals.ESyncType.FullFile_Optional == eSyncType)
                        {
                            eSyncType = Globals.ESyncType.DeltaFile_Optional;
                        }

                    }
                    while (!eof);
                }
            }
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            if (null != writer)
            {
                writer.Close();
            }
            File.Delete(sXmlFile);
        }
    }


    /// <summary>
    /// BackgroundJob.ImportXML
    /// </summary>
    private void ImportXML(int tableID, string tableName, long fileIndex, Globals.ESyncType eSyncType, string version, string xmlFile, out bool needAck, bool asyncMode)
    {
        if (string.IsNullOrEmpty(tableName))
            throw new ArgumentException("Invalid argument", "ImportXML( <tableName> )");
        if (string.IsNullOrEmpty(version))
            throw new ArgumentException("Invalid argument", "ImportXML( <version> )");
        if (string.IsNullOrEmpty(xmlFile))
            throw new ArgumentException("Invalid argument", "ImportXML( <xmlFile> )");
        if (Globals.ESyncType.Undef == eSyncType ||
            Globals.ESyncType.ApkFile == eSyncType)
            throw new ArgumentException("Invalid argument", "ImportXML( <eSyncType> )");

        needAck = false;
        int recordCount = 0;
        string syncOp = string.Empty;

        try
        {
            // delete existing table content
            if (Globals.ESyncType.FullFile_Mandatory == eSyncType || Globals.ESyncType.FullFile_Optional == eSyncType)
            {
                CxDatabase.ExecSQL( string.Format("DELETE FROM {0}",  tableName ));
            }

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            settings.IgnoreWhitespace = true;

            using (XmlReader reader = XmlReader.Create(xmlFile, settings))
            {
                reader.MoveToContent();

                // Parse the file node by node.
                if (reader.IsStartElement("CxSyncTable"))
                {
                    #region preload metadata

                    Dictionary<string, string> metaData = new Dictionary<string, string>();

                    using (SqliteConnection db = CxDatabase.GetOpenDBConnection)
                    {
                        using (CxDBCommand cmdMetaData = new CxDBCommand(
                            string.Format(@"SELECT name, type
														FROM pragma_table_info('{0}')", tableName), db))
                        {
                            CxDataReader readerMetaData = cmdMetaData.ExecuteReader();
                            while (readerMetaData.Read())
                            {
                                string columnName = readerMetaData.GetString("name").ToLower();
                                string columnType = readerMetaData.GetString("type").ToLower();
                                metaData.Add(columnName, columnType);
                            }
                            readerMetaData.Close();
                        }
                    }
                    #endregion

                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if ("Table" == reader.Name)
                            {
                                syncOp = string.Empty;

                                string strAlias = reader.GetAttribute("Alias");
                                if (!string.IsNullOrEmpty(strAlias))
                                {
                                    CxDatabase.ExecSQL(string.Format("UPDATE CxSyncMandat SET strAlias = '{0}'", CxDatabase.PSQL(strAlias, 254)));
                                }

                                reader.GetAttribute("Version");

                                if (!string.IsNullOrEmpty(reader.GetAttribute("NeedAck")))
                                {
                                    needAck = reader.GetAttribute("NeedAck") == "1";
                                }

                                reader.Read();
                                if (XmlNodeType.Text == reader.NodeType)
                                {
                                    #region Check Tablename

                                    if (string.Compare(tableName, reader.Value.Trim(), true) != 0)
                                    {
                                        throw new Exception(string.Format("xml Table Name '{0}' is not the expected TableName '{1}' !", reader.Value.Trim(), tableName));
                                    }
                                    #endregion
                                }
                            }
                            else if ("Row" == reader.Name)
                            {
                                List<MemoryStream> imageStreams = null;
                                syncOp = reader.GetAttribute("CxSyncOp");
                                string sql = string.Empty;
                                if ("I" == syncOp)
                                {
                                    CreateInsertQuery(ref metaData, tableName, reader, out sql, out imageStreams);
                                }
                                else if ("U" == syncOp)
                                {
                                    CreateUpdateQuery(ref metaData, tableName, reader, out sql, out imageStreams);
                                }
                                else if ("D" == syncOp)
                                {
                                    CreateDeleteQuery(ref metaData, tableName, reader, out sql);
                                }

                                if (sql.StartsWith("Error") || sql == string.Empty)
                                {
                                    throw (new Exception(string.Format("None sql created for table: {0} version: {1} operation: {2} cause: '{3}'", tableName, version, syncOp, sql)));
                                }

                                // execute sql
                                try
                                {
                                    using (SqliteConnection db = CxDatabase.GetOpenDBConnection)
                                    {
                                        using (SqliteCommand cmdSql = db.CreateCommand())
                                        {
                                            cmdSql.CommandType = System.Data.CommandType.Text;
                                            cmdSql.CommandText = sql;
                                            if (null != imageStreams)
                                            {
                                                int imageNumber = 0;
                                                foreach (var memStream in imageStreams)
                                                {
                                                    imageNumber++;
                                                    SqliteParameter param = cmdSql.Parameters.Add(string.Format("@image{0}", imageNumber), SqliteType.Blob, (int)memStream.Length);
                                                    param.Value = memStream.GetBuffer();
                                                }
                                            }
                                            cmdSql.ExecuteNonQuery();
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    throw new CxCommon.AbortException( "sql" );
                                }

                                recordCount++;
                                if (9 >= recordCount || recordCount % 10 == 0)
                                {
                                    if (asyncMode)
                                        SetImportJobProgress( tableID, string.Format("{0}|{1}", fileIndex, recordCount));
                                    else
                                        CallDelegateCxSyncStepProgress(0, Globals.ARROW_DOWN + string.Format("{0} {1}|{2}", tableName, fileIndex, recordCount));
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            throw e;
        }
    }


    /// <summary>
    /// BackgroundJob.ImportEventXML
    /// </summary>
    private void ImportEventXML(string eventName, string xmlFile)
    {
        if (string.IsNullOrEmpty(eventName))
            throw new ArgumentException("Invalid argument", "ImportEventXML( <eventName> )");
        if (string.IsNullOrEmpty(xmlFile))
            throw new ArgumentException("Invalid argument", "ImportEventXML( <xmlFile> )");

        try
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            settings.IgnoreWhitespace = true;

            using (XmlReader reader = XmlReader.Create(xmlFile, settings))
            {
                reader.MoveToContent();

                // Parse the file node by node.
                if (reader.IsStartElement("CxSyncEvent") && reader.Read() &&
                    reader.NodeType == System.Xml.XmlNodeType.Element &&
                    "Event" == reader.Name)
                {
                    #region Check Event name
                    string xmlEventname = reader.GetAttribute("Eventname");
                    if (string.IsNullOrEmpty(xmlEventname))
                        xmlEventname = string.Empty;

                    if (0 != string.Compare(xmlEventname, eventName, true) || string.Empty == xmlEventname)
                    {
                        throw new Exception(string.Format("xml Eventname '{0}' is not the expected Name '{1}' !", xmlEventname, eventName));
                    }
                    #endregion

                    string version = reader.GetAttribute("Version");

                    reader.Read();
                    if (XmlNodeType.Text == reader.NodeType)
                    {
                        if (eventName == Globals.EVENT_ReInitializePartner)
                        {
                            if ("1".Equals(version, System.StringComparison.InvariantCultureIgnoreCase))
                            {
                                CxSync.ReinitializeExport( "", true );
                                CxSync.ReinitializeImport( "" );
                            }
                            else
                            {
                                CallDelegateCxSyncStepProgress(0, Globals.ARROW_DOWN + string.Format("{0} invalid version!", eventName));
                                throw new CxCommon.AbortException( "version" );
                            }
                        }
                        else if (eventName == Globals.EVENT_MakeScreenshot)
                        {
                            if ("1".Equals(version, System.StringComparison.InvariantCultureIgnoreCase))
                            {
                                CxCommon.MakeScreenshot();
                            }
                            else
                            {
                                CallDelegateCxSyncStepProgress(0, Globals.ARROW_DOWN + string.Format("{0} invalid version!", eventName));
                                throw new CxCommon.AbortException( "version" );
                            }
                        }
                        CxDataLogger.LogSuccess(new System.Guid("AED389E8-E313-4E9D-8966-DF46F14014A6"), string.Format("Event File '{0}' downloaded.", eventName));
                    }
                }
            }
        }
        catch (Exception e)
        {
            throw e;
        }
    }


    /// <summary>
    /// BackgroundJob.ImportApkFileXML
    /// </summary>
    private void ImportApkFileXML(string apkName, string xmlFile)
    {
        if (string.IsNullOrEmpty(apkName))
            throw new ArgumentException("Invalid argument", "ImportApkFileXML( <apkName> )");
        if (string.IsNullOrEmpty(xmlFile))
            throw new ArgumentException("Invalid argument", "ImportApkFileXML( <xmlFile> )");

        try
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            settings.IgnoreWhitespace = true;

            using (XmlReader reader = XmlReader.Create(xmlFile, settings))
            {
                reader.MoveToContent();

                // Parse the file node by node.
                if (reader.IsStartElement("CxSyncInstallPackage") && reader.Read() &&
                    reader.NodeType == System.Xml.XmlNodeType.Element &&
                    "File" == reader.Name)
                {
                    #region Check file name
                    string xmlFilename = reader.GetAttribute("Filename");
                    if (string.IsNullOrEmpty(xmlFilename))
                        xmlFilename = string.Empty;

                    string xmlExtension = reader.GetAttribute("Extension");
                    if (string.IsNullOrEmpty(xmlExtension))
                        xmlExtension = ".apk";

                    if (0 != string.Compare(xmlFilename, apkName, true) || string.Empty == xmlFilename)
                    {
                        throw new Exception(string.Format("xml Filename '{0}' is not the expected Name '{1}' !", xmlFilename, apkName));
                    }
                    #endregion

                    reader.Read();
                    if (XmlNodeType.Text == reader.NodeType)
                    {
                        #region write package file
                        xmlFilename = Path.Combine(Helper.GetApkDestinationDir(), xmlFilename + xmlExtension);

                        using FileStream fileStream = new FileStream(xmlFilename, FileMode.Create, FileAccess.Write);

                        int textPosition = 0;
                        const int chunkSize = 400000;
                        int chunkNumber = 1;

                        do
                        {
                            int nextChunk = textPosition + chunkSize;
                            int currentChunkSize = reader.Value.Length - textPosition;

                            if (nextChunk < reader.Value.Length)
                            {
                                // \n ist im base64 Encoding nicht enthalten
                                currentChunkSize = reader.Value.LastIndexOf('\n', nextChunk);
                                if (-1 != currentChunkSize)
                                {
                                    currentChunkSize -= textPosition;
                                }
                            }

                            byte[] buffer = System.Convert.FromBase64String(reader.Value.Substring(textPosition, currentChunkSize));

                            fileStream.Write(buffer, 0, buffer.Length);

                            if (reader.Value.Length > textPosition + currentChunkSize)
                            {
                                chunkNumber++;
                                textPosition += currentChunkSize;
                            }
                            else
                            {
                                chunkNumber = 0;
                            }
                        }
                        while (chunkNumber > 0);

                        fileStream.Close();

                        CxDataLogger.LogSuccess(new System.Guid("BFBBE694-2780-4423-AC35-3D6DC2B2C4EC"), string.Format("APK File '{0}' downloaded.", xmlFilename));
                        CxCommon.SetInstallPackageOnNextStart(xmlFilename);
                        downloadedApkNames.Add(apkName);
                        apkFileDownloaded = true;

                        #endregion
                    }
                }
            }
        }
        catch (Exception e)
        {
            throw e;
        }
    }


    /// <summary>
    /// BackgroundJob.UpdateTableCxSyncImport
    /// </summary>
    private void UpdateTableCxSyncImport(int tableID, long newFileIndex, long gatewayID, bool needAck)
    {
        if (tableID <= 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncImport( <tableID> )");
        if (newFileIndex <= 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncImport( <newFileIndex> )");
        if (gatewayID <= 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncImport( <gatewayID> )");

        CxDatabase.ExecSQL(string.Format(@"
				UPDATE CxSyncImport
				SET llFileIndex = {0}, llGatewayID = {1}, dtTimestamp = {2}
				WHERE lCxSyncImportID = {3}",
                        newFileIndex,
                        gatewayID,
                        "STRFTIME('%Y-%m-%d %H:%M:%f', 'NOW', 'LOCALTIME')",
                        tableID));

        if (needAck)
        {
            CxDatabase.DBLookup("strTableName", "CxSyncImport", string.Format("lCxSyncImportID = {0}", tableID), out object tableNameValue );
            string strTableName = tableNameValue.ToString();

            #region register ack
            CxDatabase.ExecSQL(string.Format(@"
					DELETE FROM syncCxAck_s 
					WHERE strTableName = '{0}' AND llFileIndex = {1}", strTableName, newFileIndex));

            CxDatabase.ExecSQL(string.Format(@"
					INSERT INTO syncCxAck_s (strMandat, strTableName, llFileIndex, dtTimestamp)
					SELECT m.strMandat, i.strTableName, {0}, {1}
					FROM CxSyncMandat m, CxSyncImport i 
					WHERE m.lCxSyncMandatID = 1 AND i.lCxSyncImportID = {2}",
                            newFileIndex,
                            "STRFTIME('%Y-%m-%d %H:%M:%f', 'NOW', 'LOCALTIME')",
                            tableID));
            #endregion
        }
    }


    /// <summary>
    /// BackgroundJob.UpdateTableCxSyncExport
    /// </summary>
    private void UpdateTableCxSyncExport(int tableID, long syncVersion, long fileIndex, int changeCount, Globals.ESyncType eSyncType)
    {
        if (tableID <= 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncExport( <tableID> )");
        if (syncVersion < 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncExport( <syncVersion> )");
        if (fileIndex <= 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncExport( <fileIndex> )");
        if (changeCount < 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncExport( <changeCount> )");
        if (Globals.ESyncType.Undef == eSyncType || Globals.ESyncType.ApkFile == eSyncType)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncExport( <eSyncType> )");

        string updateData = string.Empty;
        if (Globals.ESyncType.DeltaFile == eSyncType)
        {
            updateData = string.Format(", lChangeCount = (lChangeCount + {0})", changeCount);
        }
        else if (Globals.ESyncType.FullFile_Mandatory == eSyncType ||
                    Globals.ESyncType.FullFile_Optional == eSyncType)
        {
            updateData = string.Format(", lChangeCount = 0, dtLastFullFile = {0}", "STRFTIME('%Y-%m-%d %H:%M:%f', 'NOW', 'LOCALTIME')");
        }

        CxDatabase.ExecSQL(string.Format(@"
				UPDATE CxSyncExport
				SET llLastSyncVersion = {0}, llFileIndex = {1}, dtTimestamp = {2} {3}
				WHERE lCxSyncExportID = {4}",
                        syncVersion,
                        fileIndex,
                        "STRFTIME('%Y-%m-%d %H:%M:%f', 'NOW', 'LOCALTIME')",
                        updateData,
                        tableID));
    }


    /// <summary>
    /// BackgroundJob.UpdateTableCxSyncPendingAck
    /// </summary>
    private void UpdateTableCxSyncPendingAck(int tableID, long fromSyncVersion, long toSyncVersion, long fileIndex, int changeCount)
    {
        if (tableID <= 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncPendingAck( <tableID> )");
        if (fromSyncVersion < 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncPendingAck( <fromSyncVersion> )");
        if (toSyncVersion <= 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncPendingAck( <toSyncVersion> )");
        if (fileIndex <= 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncPendingAck( <fileIndex> )");
        if (changeCount < 0)
            throw new ArgumentException("Invalid argument", "UpdateTableCxSyncPendingAck( <changeCount> )");

        CxDatabase.ExecSQL(string.Format(@"
				INSERT INTO CxSyncPendingAck (lCxSyncExportID, llFileIndex, llFromSyncVersion, llToSyncVersion, lChangeCount, dtTimestamp)
				VALUES({0}, {1}, {2}, {3}, {4}, {5})",
                        tableID,
                        fileIndex,
                        fromSyncVersion,
                        toSyncVersion,
                        changeCount,
                        "STRFTIME('%Y-%m-%d %H:%M:%f', 'NOW', 'LOCALTIME')"));
    }

    /// <summary>
    /// Cleanup syncCxAck_s 
    /// </summary>
    void Cleanup_syncCxAck_Table()
    {
        string whereClause = string.Format("strTableName = '{0}'", "syncCxAck_s");
        object lastSyncVersionValue;
        CxDatabase.DBLookup("llLastSyncVersion", "CxSyncExport", whereClause, out lastSyncVersionValue);
        long lastSyncVersionNumber = System.Convert.ToInt64(lastSyncVersionValue);
        CxDatabase.ExecSQL($"DELETE FROM syncCxAck_s WHERE (ROWID <= {lastSyncVersionNumber})");

    }


    /// <summary>
    /// BackgroundJob.CreateInsertQuery
    /// </summary>
    private void CreateInsertQuery(ref Dictionary<string, string> metaData, string tableName, XmlReader xmlRow, out string sql, out List<MemoryStream> memoryStreams)
    {
        sql = string.Empty;
        memoryStreams = null;
        int memoryStreamIndex = 1;
        StringBuilder fieldNames = new StringBuilder();
        StringBuilder fieldValues = new StringBuilder();
        bool success = true;
        bool nextFieldExist = xmlRow.ReadToDescendant("Field");
        while (nextFieldExist && success)
        {
            string fieldName = xmlRow.GetAttribute("Name");
            string fieldType = string.Empty;
            if (metaData.TryGetValue(fieldName.ToLower(), out fieldType))
            {
                fieldNames.Append(fieldName);
                fieldNames.Append(",");
                string strValue = string.Empty;
                MemoryStream memoryStream = null;

                success = success && PrepareSQLDataValue(fieldType.ToUpper(), xmlRow, memoryStreamIndex, out strValue, out memoryStream);
                if (success)
                {
                    if (null != memoryStream)
                    {
                        if (null == memoryStreams)
                        {
                            memoryStreams = new List<MemoryStream>();
                        }
                        memoryStreams.Add(memoryStream);
                        memoryStreamIndex++;
                    }
                    fieldValues.Append(strValue);
                    fieldValues.Append(",");
                }
                else
                {
                    sql = "Error " + strValue;
                }
            }

            if (xmlRow.NodeType == XmlNodeType.EndElement || xmlRow.NodeType == XmlNodeType.Element)
            {
                nextFieldExist = xmlRow.ReadToNextSibling("Field");
            }
        }

        string columnList = fieldNames.ToString();
        columnList = columnList.Trim();
        columnList = columnList.TrimEnd(',');
        success = success && (!string.IsNullOrEmpty(columnList));

        string valueList = fieldValues.ToString();
        valueList = valueList.Trim();
        valueList = valueList.TrimEnd(',');
        success = success && (!string.IsNullOrEmpty(valueList));

        if (success)
        {
            sql = string.Format("INSERT INTO {0}({1}) VALUES({2})", tableName, columnList, valueList);
        }
    }


    /// <summary>
    /// BackgroundJob.CreateUpdateQuery
    /// </summary>
    private void CreateUpdateQuery(ref Dictionary<string, string> metaData, string tableName, XmlReader xmlRow, out string sql, out List<MemoryStream> memoryStreams)
    {
        sql = string.Empty;
        memoryStreams = null;
        int memoryStreamIndex = 1;
        StringBuilder fieldSet = new StringBuilder();
        StringBuilder fieldWhere = new StringBuilder();
        bool success = true;
        bool nextFieldExist = xmlRow.ReadToDescendant("Field");
        while (nextFieldExist && success)
        {
            string fieldName = xmlRow.GetAttribute("Name");
            success = success && (!string.IsNullOrEmpty(fieldName));

            string fieldType = string.Empty;
            if (metaData.TryGetValue(fieldName.ToLower(), out fieldType))
            {
                bool isPKey = (CxCommon.ToInt(xmlRow.GetAttribute("IsPKey"), 0) == 0) ? false : true;
                string strValue = string.Empty;
                MemoryStream memoryStream = null;

                success = success && PrepareSQLDataValue(fieldType.ToUpper(), xmlRow, memoryStreamIndex, out strValue, out memoryStream);
                if (success)
                {
                    if (null != memoryStream)
                    {
                        if (null == memoryStreams)
                        {
                            memoryStreams = new List<MemoryStream>();
                        }
                        memoryStreams.Add(memoryStream);
                        memoryStreamIndex++;
                    }
                    string updateSet = fieldName + "=" + strValue;
                    if (isPKey)
                    {
                        if (fieldWhere.Length > 0)
                        {
                            fieldWhere.Append(" AND ");
                        }
                        fieldWhere.Append(updateSet);
                    }
                    else
                    {
                        fieldSet.Append(updateSet);
                        fieldSet.Append(",");
                    }
                }
                else
                {
                    sql = "Error " + strValue;
                }
            }

            if (xmlRow.NodeType == XmlNodeType.EndElement || xmlRow.NodeType == XmlNodeType.Element)
            {
                nextFieldExist = xmlRow.ReadToNextSibling("Field");
            }
        }

        string setList = fieldSet.ToString();
        setList = setList.Trim();
        setList = setList.TrimEnd(',');
        success = success && (!string.IsNullOrEmpty(setList));

        string whereClause = fieldWhere.ToString();
        whereClause = whereClause.Trim();
        success = success && (!string.IsNullOrEmpty(whereClause));

        if (success)
        {
            sql = string.Format("UPDATE [{0}] SET {1} WHERE ({2})", tableName, setList, whereClause);
        }
    }


    /// <summary>
    /// BackgroundJob.CreateDeleteQuery
    /// </summary>
    private void CreateDeleteQuery(ref Dictionary<string, string> metaData, string tableName, XmlReader xmlRow, out string sql)
    {
        sql = string.Empty;
        StringBuilder fieldWhere = new StringBuilder();
        bool success = true;
        bool nextFieldExist = xmlRow.ReadToDescendant("Field");
        while (nextFieldExist && success)
        {
            string fieldName = xmlRow.GetAttribute("Name");
            success = success && (!string.IsNullOrEmpty(fieldName));

            string fieldType = string.Empty;
            if (metaData.TryGetValue(fieldName.ToLower(), out fieldType))
            {
                bool isPKey = (CxCommon.ToInt(xmlRow.GetAttribute("IsPKey"), 0) == 0) ? false : true;
                if (isPKey)
                {
                    string strValue = string.Empty;
                    MemoryStream memoryStream = null;
                    int memoryStreamIndex = 1;
                    success = success && PrepareSQLDataValue(fieldType.ToUpper(), xmlRow, memoryStreamIndex, out strValue, out memoryStream);
                    if (success)
                    {
                        if (fieldWhere.Length > 0)
                        {
                            fieldWhere.Append(" AND ");
                        }
                        fieldWhere.Append(fieldName);
                        fieldWhere.Append("=");
                        fieldWhere.Append(strValue);
                    }
                    else
                    {
                        sql = "Error " + strValue;
                    }
                }
            }

            if (xmlRow.NodeType == XmlNodeType.EndElement || xmlRow.NodeType == XmlNodeType.Element)
            {
                nextFieldExist = xmlRow.ReadToNextSibling("Field");
            }
        }

        string whereClause = fieldWhere.ToString();
        success = success && (!string.IsNullOrEmpty(whereClause));

        if (success)
        {
            sql = string.Format("DELETE FROM {0} WHERE ({1})", tableName, whereClause);
        }
    }


    /// <summary>
    /// BackgroundJob.PrepareSQLDataValue
    /// </summary>
    private bool PrepareSQLDataValue(string targetType, XmlReader xmlField, int memoryStreamIndex, out string strValue, out MemoryStream memoryStream)
    {
        memoryStream = null;
        bool success = true;
        strValue = string.Empty;
        DataTypeEnum xmlType = (DataTypeEnum)((int)System.Convert.ToUInt32(xmlField.GetAttribute("ADOType")));

        if (CxCommon.ToInt(xmlField.GetAttribute("IsNULL"), 0) != 0)
        {
            #region NULL - Option
            strValue = "NULL";

            return (success);
            #endregion
        }

        if (DataTypeEnum.adLongVarBinary == xmlType)
        {
            #region LongVarBinary
            if (targetType != "IMAGE")
            {
                strValue = string.Format("Inavlid data type {0} <> {1} ", xmlType, targetType);
                return (false);
            }

            if (!xmlField.IsEmptyElement && xmlField.CanReadBinaryContent)
            {
                success = success && xmlField.Read();

                strValue = string.Format("@image{0}", memoryStreamIndex);

                int bytesRead = 0;
                byte[] buffer = new byte[1000];
                memoryStream = new MemoryStream();

                /* The next call will return a maximum of 1000 bytes of data,
                 * returning the actual number of bytes read. When 0 is returned,
                 * we will have read all of the binary data.*/
                BinaryWriter bw = new BinaryWriter(memoryStream);
                while ((bytesRead =
                        xmlField.ReadContentAsBase64(buffer, 0, 1000)) > 0)
                {
                    bw.Write(buffer, 0, bytesRead);
                }
            }
            else
            {
                strValue = "NULL";
                success = success && xmlField.Read();
            }

            return (success);
            #endregion
        }

        #region non long fields
        string rawData = string.Empty;
        if (!xmlField.IsEmptyElement)
        {
            success = success && xmlField.Read();
            if (xmlField.NodeType == System.Xml.XmlNodeType.Text ||
                xmlField.NodeType == System.Xml.XmlNodeType.CDATA)
            {
                rawData = xmlField.Value;
                success = success && xmlField.Read();
            }
        }
        #endregion

        #region switch ADODB.DataTypeEnum
        switch (xmlType)
        {
            #region adNumeric
            case DataTypeEnum.adSmallInt:
            case DataTypeEnum.adInteger:
            case DataTypeEnum.adSingle:
            case DataTypeEnum.adDouble:
            case DataTypeEnum.adBoolean:
            case DataTypeEnum.adDecimal:
            case DataTypeEnum.adTinyInt:
            case DataTypeEnum.adUnsignedTinyInt:
            case DataTypeEnum.adUnsignedSmallInt:
            case DataTypeEnum.adUnsignedInt:
            case DataTypeEnum.adBigInt:
            case DataTypeEnum.adUnsignedBigInt:
            case DataTypeEnum.adNumeric:
                #region numeric

                if (!(targetType.Contains("INT") || targetType == "DOUBLE" || targetType == "REAL" || targetType == "BIT" || targetType == "BOOLEAN"))
                {
                    strValue = string.Format("Inavlid data type {0} <> {1} ", xmlType, targetType);
                    return (false);
                }

                if (!IsSqlNumberLiteral(rawData))
                {
                    strValue = string.Format("Invalid numeric value for {0} <> {1} ", xmlType, targetType);
                    return (false);
                }

                strValue = rawData;
                #endregion
                break;
            #endregion adNumeric

            #region adChar
            case DataTypeEnum.adBSTR:
            case DataTypeEnum.adChar:
            case DataTypeEnum.adWChar:
            case DataTypeEnum.adVarChar:
            case DataTypeEnum.adLongVarChar:
            case DataTypeEnum.adVarWChar:
            case DataTypeEnum.adLongVarWChar:
                #region char

                if (!(targetType.Contains("CHAR") || targetType.Contains("TEXT")))
                {
                    strValue = string.Format("Inavlid data type {0} <> {1} ", xmlType, targetType);
                    return (false);
                }

                if (rawData.Contains("\n") && !rawData.Contains("\r\n"))
                {
                    rawData = rawData.Replace("\n", "\r\n");
                }
                strValue = string.Format("'{0}'", CxDatabase.PSQL(rawData, 0));
                #endregion
                break;
            #endregion adChar

            #region adDate
            case DataTypeEnum.adDate:
            case DataTypeEnum.adDBDate:
            case DataTypeEnum.adDBTime:
            case DataTypeEnum.adDBTimeStamp:
                #region datetime

                if (!(targetType.Contains("DATE") || targetType.Contains("TIME")))
                {
                    strValue = string.Format("Inavlid data type {0} <> {1} ", xmlType, targetType);
                    return (false);
                }

                strValue = CxDatabase.SqliteDatetimeFromSQLFormat121(rawData);
                #endregion
                break;
            #endregion adDate

            #region other
            case DataTypeEnum.adCurrency:
                #region float

                if (!(targetType == "MONEY" || targetType == "REAL" || targetType == "DOUBLE"))
                {
                    strValue = string.Format("Inavlid data type {0} <> {1} ", xmlType, targetType);
                    return (false);
                }

                if (!IsSqlNumberLiteral(rawData))
                {
                    strValue = string.Format("Invalid numeric value for {0} <> {1} ", xmlType, targetType);
                    return (false);
                }

                strValue = rawData;
                #endregion
                break;

            case DataTypeEnum.adGUID:
                #region guid
                if (!(targetType == "UNIQUEIDENTIFIER" || targetType == "INT"))
                {
                    strValue = string.Format("Inavlid data type {0} <> {1} ", xmlType, targetType);
                    return (false);
                }

                strValue = CxDatabase.SqliteGuid(rawData);
                #endregion
                break;

            case DataTypeEnum.adVariant:
                strValue = string.Format("'{0}'", CxDatabase.PSQL(rawData, 0));
                break;

            default:
                strValue = string.Format("Inavlid data type {0} <> {1} ", xmlType, targetType);
                success = false;
                break;
            #endregion
        }
        #endregion

        return (success);
    }


    /// <summary>
    /// BackgroundJob.IsSqlNumberLiteral
    /// </summary>
    private static bool IsSqlNumberLiteral(string value)
    {
        if (string.IsNullOrEmpty(value))
            return true;

        return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _) || bool.TryParse(value, out _);
    }


    /// <summary>
    /// BackgroundJob.ReadLastImportExportDate
    /// </summary>
    private void ReadLastImportExportDate()
    {
        bool success = CxDatabase.DBLookup("MAX(dtTimestamp)", "CxSyncImport", "", out object objDate);
        if (success)
        {
            const int minYear = 1900;
            success = (minYear < System.Convert.ToDateTime(objDate).Year);
            if (success)
                lastImportDate = System.Convert.ToDateTime(objDate);
        }
        if (!success)
            lastImportDate = DateTime.MinValue;

        success = CxDatabase.DBLookup("MAX(dtTimestamp)", "CxSyncExport", "", out objDate);
        if (success)
        {
            const int minYear = 1900;
            success = (minYear < System.Convert.ToDateTime(objDate).Year);
            if (success)
                lastExportDate = System.Convert.ToDateTime(objDate);
        }
        if (!success)
            lastExportDate = DateTime.MinValue;
    }

    /// <summary>
    /// BackgroundJob.GetProgressMaximum
    /// </summary>
    private int GetProgressMaximum()
    {
        const int forwardTableCount = 4;

        CxDatabase.DBLookup("count(*)", "CxSyncExport", "", out object tableCount);
        int progressAimedValue = forwardTableCount + System.Convert.ToInt32(tableCount);

        CxDatabase.DBLookup("count(*)", "CxSyncImport", "", out tableCount);
        progressAimedValue += System.Convert.ToInt32(tableCount);

        return (progressAimedValue);
    }


    /// <summary>
    /// BackgroundJob.RemoveInvalidXmlChars
    /// </summary>
    private static string RemoveInvalidXmlChars(string text)
    {
        string retVal = string.Empty;
        for (int i = 0; i < text.Length; i++)
        {
            char item = text[i];

            //Valid characters are:	#x9 | #xA | #xD | [#x20-#xD7FF] | [#xE000-#xFFFD] | [#x10000-#x10FFFF]
            if (item == '\u0009' || item == '\u000A' || item == '\u000D' ||
                (item >= '\u0020' && item <= '\uD7FF') || (item >= '\uE000' && item <= '\uFFFD'))
            {
                retVal += item;
            }
            else if (char.IsHighSurrogate(item) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
            {
                // a surrogate pair is one character of [#x10000-#x10FFFF]
                retVal += item;
                retVal += text[++i];
            }
            else
            {
                retVal += "?";
            }
        }

        return retVal;
    }

    class ImportThreadData
    {
        public bool processing = false;
        public int tableID = 0;
        public string tableName = string.Empty;
        public int fileCount = 0;
        public int fileProcessed = 0;
        public string progressText = string.Empty;
    }
    
    public enum ESyncStatus { Ready, NoConnection, Pending, AsyncImportPending, InstallPending, EventPending, Failed }
    
    bool forceStartupSynchronize = true;
    
    bool synchronizePending = false;
    bool synchronizeStop = false;
    bool synchronizeFailed = false;
    bool synchronizeNow = false;
    bool synchronizeNowFromUI = false;
    bool gatewayConnectionValid = false;
    static GatewayClient gatewayClient = null;
    public MandatConfigData mandatConfigData = null;
    bool apkFileDownloaded = false;
    bool eventFileDownloaded = false;
    long lastNewestID = 0;
    DateTime lastImportDate = DateTime.MinValue;
    DateTime lastExportDate = DateTime.MinValue;
    DateTime lastSyncDate = DateTime.MinValue;
    Timer importJobProcessingTimer = null;
    DelegateCxSyncStatusUpdate _delegateCxSyncStatusUpdate = null;
    DelegateCxSyncStepProgress _delegateCxSyncStepProgress = null;
    List<string> downloadedApkNames = null;
    List<string> downloadedEventNames = null;
    List<ImportThreadData> importThreadData = null;
    public int importJobsCount = 5;
    Mutex importThreadLock = new Mutex();
    static int connectionIntervalCountCounter = 0;
    static int backgroundJobIntervalCount = 0;
    static bool backgroundJobRunning = false;
}
