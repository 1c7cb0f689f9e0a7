/*
 * Keeps the gateway's listing of entries from one sending partner and decides which entry to
 * import next. Fill gets the listing XML through GatewayClient.CheckData and keeps the CxSyncTable
 * elements whose fromPartner matches. It splits them into APK entries, sorted by id, and all other
 * entries, sorted by table, file index and id. GetNextImportFileID walks a table's chain: the
 * newest full file when fileIndex is 0, then the delta with the next file index. When the chain
 * breaks, it refills the listing and restarts from the newest full file. The event and APK lookups
 * scan the same lists for the next higher id and download through GatewayClient.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

using Xamarin.Essentials;

namespace ObvaZo.Mobile.CxPool.CxSync
{
    #region - class GatewayData -

    public class GatewayData
    {
        #region TableItemComparer

        private class TableItemComparer : IComparer<TableItem>
        {
            /// <summary>
            /// Table names compare ignoring case, then by file index, then by id; with equal
            /// indexes, 'orders' id 5 sorts before 'Orders' id 9. This order means GetLastFullID's
            /// last match has the highest index, and the delta scans meet a table's entries by
            /// rising index.
            /// </summary>
            public int Compare(TableItem a, TableItem b)
            {
                int result = string.Compare(a.tableName, b.tableName, true);
                if (0 == result)
                {
                    if (a.fileIndex < b.fileIndex)
                        return -1;
                    else if (a.fileIndex > b.fileIndex)
                        return 1;
                    else if (a.lID < b.lID)
                        return -1;
                    else if (a.lID > b.lID)
                        return 1;
                    return 0;
                }
                return result;
            }
        }

        #endregion

        #region FileItemComparer

        private class FileItemComparer : IComparer<TableItem>
        {
            public int Compare(TableItem a, TableItem b)
            {
                // Orders APK entries by id alone, so GetNewestApkFile meets them from the lowest
                // id to the highest.
                if (a.lID < b.lID)
                    return -1;
                else if (a.lID > b.lID)
                    return 1;
                return 0;
            }
        }

        #endregion

        #region - private class TableItem : IEquatable<TableItem> -

        private class TableItem : IEquatable<TableItem>
        {
            /// <summary>
            /// Holds the element's text: a table name, an event name with the 'syncEvent_' prefix,
            /// or an APK name.
            /// </summary>
            public string tableName;
            public string fromPartner;
            /// <summary>
            /// The gateway id, used to download the entry through GetData(long) and as its
            /// identity.
            /// </summary>
            public long lID;
            /// <summary>
            /// The entry's position in its table's chain; a full file and the deltas after it are
            /// matched by consecutive values.
            /// </summary>
            public long fileIndex;
            public Globals.ESyncType eSyncType;
            public string hint;
            public DateTime inserted;

            public TableItem() { }

            /// <summary>
            /// Identity is the gateway id alone; the other fields are ignored. Equals throws when
            /// other is null.
            /// </summary>
            public bool Equals(TableItem other)
            {
                return this.lID.Equals(other.lID);
            }
        }

        #endregion

        private GatewayClient gatewayClient;
        /// <summary>
        /// Set by the first Fill call that has a non-empty from, and never changed afterwards;
        /// listing entries from any other partner are dropped.
        /// </summary>
        private string fromPartner;
        /// <summary>
        /// Only the two-argument constructor sets this; CheckApkFileNeeded compares against it,
        /// ignoring case.
        /// </summary>
        private List<string> astrAlreadyDownloadedNames;
        private List<TableItem> tableItems;
        private List<TableItem> fileItems;

        /*************************************************************************/
        /*************************************************************************/
        public GatewayData(GatewayClient client, List<string> alreadyDownloadedNames)
        {
            this.gatewayClient = client;
            this.astrAlreadyDownloadedNames = alreadyDownloadedNames;

            tableItems = new List<TableItem>(0);
            fileItems = new List<TableItem>(0);
        }

        /*************************************************************************/
        /*************************************************************************/
        public GatewayData(GatewayClient client)
        {
            this.gatewayClient = client;

            tableItems = new List<TableItem>(0);
            fileItems = new List<TableItem>(0);
        }

        /*************************************************************************/
        /*************************************************************************/
        public void Fill(string from, string tableName, long fileIndex)
        {
            if (string.IsNullOrEmpty(this.fromPartner))
                if (!string.IsNullOrEmpty(from))
                    this.fromPartner = from;

            // Both lists are emptied first, so a failed or empty CheckData leaves an empty listing
            // rather than the previous one.
            this.tableItems.RemoveRange(0, this.tableItems.Count);
            this.fileItems.RemoveRange(0, this.fileItems.Count);

            string xmlData;

            if (gatewayClient.CheckData(tableName, fileIndex, out xmlData))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.IgnoreWhitespace = true;

                using (XmlReader reader = XmlReader.Create(new StringReader(xmlData), settings))
                {
                    // Skips any declaration, comments or whitespace so that the root element can
                    // be checked.
                    reader.MoveToContent();

                    if (reader.IsStartElement("CxSyncData"))
                    {
                        bool success = true;

                        while (success && reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.Name == "CxSyncTable")
                            {
                                string itemFromPartner = reader.GetAttribute("fromPartner");
                                // Partner ids compare ignoring case, so 'ABC' in the listing
                                // matches 'abc' given to Fill.
                                if (fromPartner.ToLower().CompareTo(itemFromPartner.ToLower()) == 0)
                                {
                                    TableItem item = new TableItem();

                                    item.fromPartner = itemFromPartner;
                                    item.lID = Convert.ToInt64(reader.GetAttribute("id"));
                                    item.fileIndex = Convert.ToInt64(reader.GetAttribute("fileIndex"));
                                    // The type attribute is the numeric ESyncType, e.g. 3 for
                                    // DeltaFile; non-numeric text throws FormatException out of
                                    // Fill.
                                    item.eSyncType = (Globals.ESyncType)Convert.ToUInt32(reader.GetAttribute("type"));
                                    item.inserted = Convert.ToDateTime(reader.GetAttribute("inserted"));
                                    item.hint = reader.GetAttribute("hint");
                                    // Steps onto the element's next node, whose value is taken as
                                    // the table, event or APK name.
                                    success = (success && reader.Read());
                                    item.tableName = reader.Value;

                                    // Only APK entries go to fileItems; every other type, events
                                    // included, goes to tableItems.
                                    if (item.eSyncType == Globals.ESyncType.ApkFile)
                                    {
                                        this.fileItems.Add(item);
                                    }
                                    else
                                    {
                                        this.tableItems.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Sorting runs even when CheckData failed, and then works on empty lists.
            TableItemComparer cmpTable = new TableItemComparer();
            tableItems.Sort(cmpTable);

            FileItemComparer cmpFile = new FileItemComparer();
            fileItems.Sort(cmpFile);
        }

        /*************************************************************************/
        /*************************************************************************/
        private long GetLastFullID(string tableName, ref long fileIndex, out Globals.ESyncType eSyncType)
        {
            // Scans the sorted list for full files, mandatory or optional, of tableName and keeps
            // the last match, which has the highest file index. With full files at index 1 (id 10)
            // and index 4 (id 40), it returns 40 and sets fileIndex to 4. With none, it returns 0,
            // gives Undef and leaves fileIndex as it was. Names match with case here.
            eSyncType = Globals.ESyncType.Undef;
            long lID = 0;

            foreach (TableItem item in tableItems)
            {
                if ((item.eSyncType == Globals.ESyncType.FullFile_Mandatory) || 
                    (item.eSyncType == Globals.ESyncType.FullFile_Optional))
                {
                    if (item.tableName.CompareTo(tableName) == 0)
                    {
                        lID = item.lID;
                        eSyncType = item.eSyncType;
                        fileIndex = item.fileIndex;
                    }
                }
            }

            return lID;
        }

        /*************************************************************************/
        /*************************************************************************/
        private long GetNextDeltaID(long lID, string tableName, ref long fileIndex)
        {
            // Looks for the mandatory delta at fileIndex+1, raising the wanted index past each
            // optional file on the way; only entries with an id of at least lID count. Example
            // from index 4, id 40: index 4 id 40 sets 0, an optional delta at 5 moves the target
            // to 6, and a delta at 6 (id 60) returns 60 with fileIndex 6. A result of 0 means only
            // the current entry was found; -1 means a gap or nothing.
            long result = -1;
            long fileIndexInc = 1;

            foreach (TableItem item in tableItems)
            {
                if ((item.tableName.CompareTo(tableName) == 0) &&
                    (lID <= item.lID))
                {
                    if ((item.fileIndex == (fileIndex + fileIndexInc)) &&
                        (item.eSyncType == Globals.ESyncType.DeltaFile)
                       )
                    {
                        result = item.lID;
                        fileIndex = item.fileIndex;
                        break;
                    }
                    else if (((item.fileIndex == (fileIndex + fileIndexInc)) &&
                              ((item.eSyncType == Globals.ESyncType.FullFile_Optional) ||
                              (item.eSyncType == Globals.ESyncType.DeltaFile_Optional))))
                    {
                        fileIndexInc++;
                    }
                    else if ((item.fileIndex == fileIndex) &&
                             (item.lID == lID))
                    {
                        // 0 marks the current file as the newest, and GetNextImportFileID reads it
                        // as the end of the chain.
                        result = 0;
                    }
                    else if (item.fileIndex > (fileIndex + fileIndexInc))
                    {
                        // The sorted order means no later entry of this table can fill the gap, so
                        // the scan stops here.
                        result = -1;
                        break;
                    }
                }
            }

            return result;
        }


        /*************************************************************************/
        /*************************************************************************/
        private long GetNextDeltaOptionalID(long lID, string tableName, ref long fileIndex)
        {
            // Works like GetNextDeltaID, but only a DeltaFile_Optional at exactly fileIndex+1
            // counts and nothing is skipped. From index 4, an optional delta at 5 is returned; a
            // mandatory delta at 5 leaves -1, so the caller falls back to GetNextDeltaID.
            long result = -1;
            long fileIndexInc = 1;

            foreach (TableItem item in tableItems)
            {
                if ((item.tableName.CompareTo(tableName) == 0) &&
                    (lID <= item.lID))
                {
                    if ((item.fileIndex == (fileIndex + fileIndexInc)) &&
                        (item.eSyncType == Globals.ESyncType.DeltaFile_Optional)
                       )
                    {
                        result = item.lID;
                        fileIndex = item.fileIndex;
                        break;
                    }
                    else if (item.fileIndex > (fileIndex + fileIndexInc))
                    {
                        result = -1;
                        break;
                    }
                }
            }

            return result;
        }

        /*************************************************************************/
        /*************************************************************************/
        public int GetFileCount(string tableName, long fileIndex, long lID)
        {
            // Counts the remaining imports by walking the same sequence as GetNextImportFile until
            // the id is 0 or, as the import stops there, a full file comes again after a first full
            // file (a broken chain). This can refill the listing from the gateway on the way.
            Globals.ESyncType eSyncType = Globals.ESyncType.Undef;
            // fileIndex and lID are copies here, so the caller's position does not move.
            int count = 0;
            bool needFullFile = false;

            do
            {
                GetNextImportFileID(tableName, ref fileIndex, ref eSyncType, ref lID);
                // eSyncType is passed on between rounds, so an optional file steers the next step
                // just as it does during an import.
                bool fullFile = (Globals.ESyncType.FullFile_Mandatory == eSyncType) || (Globals.ESyncType.FullFile_Optional == eSyncType);
                // When the first result is a full file, a later full file ends the count without
                // being added. Example: full 4, delta 5, delta 6, then 0 gives 3.
                if (0 == count)
                    needFullFile = fullFile;
                else if (needFullFile && fullFile)
                    break;
                if (lID != 0)
                    count++;
            }
            while (lID != 0);

            return count;
        }

        /*************************************************************************/
        /*************************************************************************/
        public void GetNextImportFile(
              string tableName,
              ref long fileIndex,
              ref Globals.ESyncType eSyncType,
              out string fileName,
              ref long lID
            )
        {
            // Moves the chain position on and downloads the chosen entry by id. fileName stays
            // empty when the chain has ended (lID 0) or GetData returns false. Download failures
            // reach the caller as AbortException.
            fileName = string.Empty;

            GetNextImportFileID(tableName, ref fileIndex, ref eSyncType, ref lID);

            if (lID != 0)
            {
                if (!gatewayClient.GetData(lID, out fileName))
                {
                    if (!string.IsNullOrEmpty(fileName))
                        fileName = string.Empty;
                }
            }
        }

        /*************************************************************************/
        /*************************************************************************/
        public void GetNextImportFileID(
            string tableName,
            ref long fileIndex,
            ref Globals.ESyncType eSyncType,
            ref long lID
          )
        {
            // The incoming eSyncType is the type of the previous import. After an optional file,
            // the next optional delta is tried before the mandatory one.
            bool optional = false;

            if ((Globals.ESyncType.FullFile_Optional == eSyncType) ||
                (Globals.ESyncType.DeltaFile_Optional == eSyncType)
               )
                optional = true;

            eSyncType = Globals.ESyncType.Undef;

            // A fileIndex of 0 means starting afresh from the newest full file; an lID of 0 from
            // GetLastFullID means no full file is listed.
            if (fileIndex == 0)
                lID = GetLastFullID(tableName, ref fileIndex, out eSyncType);
            else
            {
                if (optional)
                {
                    eSyncType = Globals.ESyncType.DeltaFile_Optional;
                    long delOptionalID = GetNextDeltaOptionalID(lID, tableName, ref fileIndex);
                    if (-1 == delOptionalID)
                    {
                        eSyncType = Globals.ESyncType.DeltaFile;
                        lID = GetNextDeltaID(lID, tableName, ref fileIndex);
                        if (-1 == lID)
                        {
                            // A broken chain refills the listing for this table. The empty from
                            // keeps the partner already set, and the newest full file becomes the
                            // restart point, replacing DeltaFile with its own type.
                            Fill("", tableName, 0);
                            lID = GetLastFullID(tableName, ref fileIndex, out eSyncType);
                        }
                    }
                    else
                        lID = delOptionalID;
                }
                else
                {
                    eSyncType = Globals.ESyncType.DeltaFile;
                    lID = GetNextDeltaID(lID, tableName, ref fileIndex);

                    if (-1 == lID)
                    {
                        Fill("", tableName, 0);
                        lID = GetLastFullID(tableName, ref fileIndex, out eSyncType);
                    }
                }
            }
        }

        /// <summary>
        /// Returns "manufacturer_product_version" when the listed package belongs to this app and is
        /// newer than the installed version (or equal to it, when loadCurrentVersion is set) and has
        /// not been downloaded yet. Otherwise it returns empty.
        /// </summary>
        private string CheckApkFileNeeded(bool loadCurrentVersion, string apkName)
        {
            string neededPackageName = string.Empty;
            string targetManufacturer = string.Empty;
            string targetProductName = string.Empty;
            string targetVersionText = string.Empty;
            int targetMajorVers = 0;
            int targetMinorVers = 0;
            int targetBuildVers = 0;
            int targetRevisionVers = 0;

            if (!Helper.SplitApkName(apkName,
                                        out targetManufacturer,
                                        out targetProductName,
                                        out targetVersionText,
                                        out targetMajorVers,
                                        out targetMinorVers,
                                        out targetBuildVers,
                                        out targetRevisionVers))
            {
                CxDataLogger.LogWarning( new System.Guid("1FE8A8C0-9455-4EC6-98BE-5D897D2ADCA6"),
                    "APK-File '" + apkName + "' has NOT ObvaZo-Syntax => NO import!");
                return string.Empty;
            }

            // The manufacturer and product joined by a dot must equal AppInfo.PackageName,
            // ignoring case; 'Mfr' and 'Prod' give 'Mfr.Prod'.
            string listedPackageName = targetManufacturer + "." + targetProductName;

            if (string.Compare(listedPackageName, AppInfo.PackageName, true) == 0)
            {
                Version our = AppInfo.Version;

                // A version of two or three parts has Build or Revision -1: taken as 0.
                ulong ourVersions = ((ulong)our.Major << 48) |
                                    ((ulong)our.Minor << 32) |
                                    ((ulong)Math.Max(our.Build, 0) << 16) |
                                    ((ulong)Math.Max(our.Revision, 0));

                ulong targetVersions = ((ulong)targetMajorVers << 48) |
                                      ((ulong)targetMinorVers << 32) |
                                      ((ulong)targetBuildVers << 16) |
                                      ((ulong)targetRevisionVers);

                if (loadCurrentVersion ? (targetVersions >= ourVersions) : (targetVersions > ourVersions))
                {
                    neededPackageName = string.Format("{0}_{1}_{2}", targetManufacturer, targetProductName, targetVersionText);
                }
            }

            if (!string.IsNullOrEmpty(neededPackageName))
            {
                // A package name already in the list counts as fetched, and an empty result is
                // returned.
                foreach (string downloadedName in astrAlreadyDownloadedNames)
                {
                    if (string.Compare(neededPackageName, downloadedName, true) == 0)
                    {
                        neededPackageName = string.Empty;
                        break;
                    }
                }
            }

            return neededPackageName;
        }

        /*************************************************************************/
        /*************************************************************************/
        public void GetNextEventFile(ref long lID, out string eventName, out string fileName)
        {
            // Finds the event entry with the lowest id above lID and downloads it.
            // lID may still advance past event entries whose stripped name is empty.
            fileName = string.Empty;
            eventName = string.Empty;

            foreach (TableItem item in tableItems.OrderBy(i => i.lID))
            {
                if ((item.eSyncType == Globals.ESyncType.Event) && (lID < item.lID))
                {
                    lID = item.lID;

                    // Replace removes 'syncEvent_' wherever it occurs, so
                    // 'syncEvent_MakeScreenshot' gives 'MakeScreenshot', which matches
                    // Globals.EVENT_MakeScreenshot.
                    eventName = item.tableName.Replace("syncEvent_", string.Empty);

                    if (!string.IsNullOrEmpty(eventName))
                    {
                        break;
                    }
                }
            }

            if ((lID != 0) && (!string.IsNullOrEmpty(eventName)))
            {
                // The returned flag is not checked, so fileName stays empty when GetData gives
                // false.
                gatewayClient.GetData(lID, out fileName);
            }
        }

        /*************************************************************************/
        /*************************************************************************/
        public void GetNewestApkFile(bool loadCurrentVersion, ref long lID, out string apkName, out string fileName)
        {
            // Walks APK entries by rising id above lID and stops at the first one
            // CheckApkFileNeeded accepts; that accepted entry is the one downloaded. lID still
            // moves past entries that were rejected, so a later call starts beyond them.
            fileName = string.Empty;
            apkName = string.Empty;

            foreach (TableItem item in fileItems)
            {
                if ((item.eSyncType == Globals.ESyncType.ApkFile) && (lID < item.lID))
                {
                    lID = item.lID;

                    apkName = CheckApkFileNeeded( loadCurrentVersion, item.tableName );

                    if (!string.IsNullOrEmpty(apkName))
                    {
                        break;
                    }
                }
            }

            if ((lID != 0) && (!string.IsNullOrEmpty(apkName)))
            {
                // GetDataEx logs failures and throws AbortException; no event or table chain state
                // changes here.
                gatewayClient.GetDataEx(lID, out fileName);
            }
        }
    }

    #endregion
}
