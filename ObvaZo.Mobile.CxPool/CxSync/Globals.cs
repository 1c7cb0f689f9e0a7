/*
 * Shared sync constants: entry types numbered as they travel, gateway defaults and event names.
 */
namespace ObvaZo.Mobile.CxPool.CxSync
{
    public class Globals
    {
        /// <summary>
        /// Values run from 0 (Undef) to 6 (Event) and travel as these numbers in URLs and listings.
        /// </summary>
        public enum ESyncType { Undef=0, FullFile_Mandatory, FullFile_Optional, DeltaFile, ApkFile, DeltaFile_Optional, Event };

        internal const string NEEDED_COLUMN_IN_SYNCED_TABLES = "strCxSyncPartner";

        public const string CXSYNCGATEWAY_DEFAULT_URL = "sync.gateway.example";
        public const int    CXSYNCGATEWAY_DEFAULT_PORT = 443;

        public const string ARROW_UP = "↑ ";
        public const string ARROW_DOWN = "↓ ";

		public const string EVENT_ReInitializePartner	= "ReInitializePartner";
        public const string EVENT_MakeScreenshot		= "MakeScreenshot";
    }
}
