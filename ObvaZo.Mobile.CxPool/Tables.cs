namespace ObvaZo.Mobile.CxPool
{
	/// <summary>
	/// Column names of the synced tables, as CxDataReader reads them.
	/// </summary>
	public static class Tables
	{
		public static class syncCxSyncSettings
		{
			public const string strValue = nameof(strValue);
		}

		public static class syncCxSyncHost
		{
			public const string strVersion = nameof(strVersion);
		}
	}
}
