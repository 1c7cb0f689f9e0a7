/*
 * Static helpers shared by the mobile app. They install a package queued for the next start,
 * forward logging and dialogs to the platform service and the dialog libraries, and report errors.
 * They also parse integers, read settings and the host version from the local SQLite database, and
 * drive device actions: closing the app, beeping, screenshots and a low-battery warning.
 * Initialize should run at start-up so that a package stored by SetInstallPackageOnNextStart is
 * installed once. Every HandleError and HandleErrorSilent overload ends in the four-argument
 * HandleError, which builds one text report, logs it, stores it when the database is ready and,
 * unless silent, shows it.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Reflection;
using System.Text;
using Xamarin.Essentials;
using Acr.UserDialogs;
using System.Threading.Tasks;
using ObvaZo.Mobile.CxPool.Resx;
using Xamarin.Forms;
using ObvaZo.Mobile.CxPool.CxSync;
using Microsoft.Data.Sqlite;
using System.Threading;
using BindingFlags = System.Reflection.BindingFlags;
using Environment = System.Environment;

namespace ObvaZo.Mobile.CxPool
{
	public class CxCommon
	{
		/// <summary>
		/// Exception that the four-argument HandleError ignores completely: it is neither logged,
		/// stored nor shown, so its Hint is never read there.
		/// </summary>
		public class AbortException : Exception
		{
			private string hint = string.Empty;

			public string Hint
			{
				get { return hint; }
				set { hint = value; }
			}

			public AbortException()
			{
			}

			public AbortException( string hint )
			{
				this.hint = hint;
			}
		};

		public const string APKFILE_PREFIX = "syncApkFile";
		public const string EVENTFILE_PREFIX = "syncEvent";

		public const string PARTNER_KINDOF_MOBILE65   = "Mobile65";
		public const string PARTNER_KINDOF_ANDROID    = "MobileAndroid";
		public const string PARTNER_KINDOF_IOS        = "MobileIOS";
		public const string PARTNER_KINDOF_MAC        = "macOS";
		public const int PermissionrequestCode_DownloadAndInstall = 123;

		private static NameValueCollection m_AppConfig = null;

		/// <summary>
		/// Prefix that is joined with a value name to form a Preferences key, e.g. prefix +
		/// InstallPackageOnNextStart.
		/// </summary>
		private const string REGKEY_CXCOMMON = "HKCU/ObvaZo.Mobile.CxPool.CxCommon/";
		private const string REGVAL_InstallPackageOnNextStart = "InstallPackageOnNextStart";

		private CxCommon()
		{
		}

		/// <summary>
		/// Clears the stored package path before calling InstallPackage, so the install is tried at
		/// most once even if it fails or ends the process. m_AppConfig is replaced by a new empty
		/// collection on each call.
		/// </summary>
		public static void Initialize()
		{
			// install package on next start
			string pkg = Preferences.Get( REGKEY_CXCOMMON + REGVAL_InstallPackageOnNextStart, string.Empty );
			if ( !string.IsNullOrEmpty( pkg ) )
			{
				Preferences.Set( REGKEY_CXCOMMON + REGVAL_InstallPackageOnNextStart, string.Empty );
				DependencyService.Get<IPlatformService>().InstallPackage( pkg );
			}

			m_AppConfig = new NameValueCollection();
		}

		/// <summary>
		/// Null or empty paths are ignored, so this method can queue a package but cannot cancel
		/// one already queued.
		/// </summary>
		public static void SetInstallPackageOnNextStart( string strPackageFile )
		{
			if ( !string.IsNullOrEmpty( strPackageFile ) )
			{
				Preferences.Set( REGKEY_CXCOMMON + REGVAL_InstallPackageOnNextStart, strPackageFile );
			}
		}

		public static void LogInfo( string tag, string format, params object[] args )
		{
			DependencyService.Get<IPlatformService>().LogInfo( tag, format, args );
		}

		public static void LogWarn( string tag, string format, params object[] args )
		{
			DependencyService.Get<IPlatformService>().LogWarn( tag, format, args );
		}

		public static void LogError( string tag, string format, params object[] args )
		{
			DependencyService.Get<IPlatformService>().LogError( tag, format, args );
		}

		public static void LogDebug( string tag, string format, params object[] args )
		{
			DependencyService.Get<IPlatformService>().LogDebug( tag, format, args );
		}

		/// <summary>
		/// Being async void, this returns to the caller before the alert is dismissed, and the
		/// caller cannot await it.
		/// </summary>
		public static async void ShowInformation( Page thePage, string msg )
		{
			await thePage.DisplayAlert( AppResources.Info, msg, AppResources.OK );
		}

		public static void ShowInformation( string msg )
		{
			UserDialogs.Instance.Alert( msg, AppResources.Info );
		}

		public static async void ShowExclamation( ContentPage thePage, string msg )
		{
			await thePage.DisplayAlert( Xamarin.Essentials.AppInfo.Name, msg, AppResources.OK );
		}

		/// <summary>
		/// Returns true when the user picks Yes and false for No; the dialog has no title.
		/// </summary>
		public static async Task<bool> ShowQuestion( string msg )
		{
			return await UserDialogs.Instance.ConfirmAsync( msg, null, AppResources.Yes, AppResources.No );
		}

		public static async void ShowError( ContentPage thePage, string msg )
		{
			await thePage.DisplayAlert( AppResources.Error, msg, AppResources.OK );
		}

		/// <summary>
		/// Message given to the Exception that the hint-only overloads create. HandleError compares
		/// against it to leave out the exception type for those reports.
		/// </summary>
		static string ONLY_ERROR_MESSAGE = "Error Message";

		public static void ShowError( string msg )
		{
			UserDialogs.Instance.Alert( msg, AppResources.Error, AppResources.OK );
		}

		public static void HandleErrorSilent( Exception ex )
		{
			HandleError( null, ex, null, true );
		}

		public static void HandleError( Exception ex )
		{
			HandleError( null, ex, null, false );
		}

		public static void HandleErrorSilent( string caller, Exception ex )
		{
			HandleError( caller, ex, null, true );
		}

		public static void HandleError( string caller, Exception ex )
		{
			HandleError( caller, ex, null, false );
		}

		public static void HandleErrorSilent( object caller, Exception ex )
		{
			HandleError( caller, ex, null, true );
		}

		public static void HandleError( object caller, Exception ex )
		{
			HandleError( caller, ex, null, false );
		}

		public static void HandleErrorSilent( string caller, string hint )
		{
			HandleError( caller, new Exception( ONLY_ERROR_MESSAGE ), hint, true );
		}

		public static void HandleError( string caller, string hint )
		{
			HandleError( caller, new Exception( ONLY_ERROR_MESSAGE ), hint, false );
		}

		public static void HandleErrorSilent( object caller, string hint )
		{
			HandleError( caller, new Exception( ONLY_ERROR_MESSAGE ), hint, true );
		}

		public static void HandleError( object caller, string hint )
		{
			HandleError( caller, new Exception( ONLY_ERROR_MESSAGE ), hint, false );
		}

		public static void HandleErrorSilent( object caller, Exception ex, string hint )
		{
			HandleError( caller, ex, hint, true );
		}

		public static void HandleError( object caller, Exception ex, string hint )
		{
			HandleError( caller, ex, hint, false );
		}

		/// <summary>
		/// Builds the report in this order: timestamp header, the outer message, one line per inner
		/// exception, then the innermost type, the caller, the calling assembly, the hint and the
		/// innermost stack trace. SqliteException messages are formatted by CxDatabase.GetErrorMsg
		/// instead of Message. Example: an Exception("A") wrapping an IOException("B") gives lines
		/// A and B, and the type is System.IO.IOException.
		/// </summary>
		public static void HandleError( object caller, Exception ex, string hint, bool silent )
		{
			if ( ex is AbortException )
				return;

			if ( ex is ThreadAbortException )
				return;

			StringBuilder sb = new StringBuilder( "EXCEPTION (" + DateTime.Now.ToString() + ")" );
			sb.Append( ":\r\n" );
			if ( ex is SqliteException )
			{
				SqliteException sqlex = ex as SqliteException;
				sb.Append( CxDatabase.GetErrorMsg( sqlex ) );
			}
			else
			{
				sb.Append( ex.Message );
			}
			// After the loop theException is the innermost exception, so the type and the stack
			// trace below describe it, not the outer one.
			Exception theException = ex;
			while ( theException.InnerException != null )
			{
				theException = theException.InnerException;
				sb.Append( "\r\n" );
				if ( theException is SqliteException )
				{
					SqliteException sqlex = theException as SqliteException;
					sb.Append( CxDatabase.GetErrorMsg( sqlex ) );
				}
				else
				{
					sb.Append( theException.Message );
				}
			}
			// The hint-only overloads pass a new Exception(ONLY_ERROR_MESSAGE) with no inner
			// exception, so its type is skipped. Because it was never thrown, its StackTrace is
			// null and the STACK section is skipped too.
			if ( ONLY_ERROR_MESSAGE != theException.Message )
			{
				sb.Append( "\r\nEXCEPTION-TYP" );
				sb.Append( ":\r\n" );
				sb.Append( theException.GetType().FullName );
			}

			sb.Append( "\r\nCALLER" );
			sb.Append( ":\r\n" );
			if ( null != caller )
			{
				// A string caller is written as given; any other object contributes only its
				// type's full name.
				Type caller_type = caller.GetType();
				if ( typeof( string ) == caller_type )
				{
					sb.Append( caller );
				}
				else
				{
					sb.Append( caller_type.FullName );
				}
				sb.Append( ":\r\n" );
			}
			// GetCallingAssembly names the assembly of the method that invoked this overload, not
			// the one where the exception arose.
			sb.Append( "CA: " + Assembly.GetCallingAssembly().GetName().Name );

			if ( null != hint )
			{
				sb.Append( "\r\nHINT" );
				sb.Append( ":\r\n" );
				sb.Append( hint );
			}

			if ( !string.IsNullOrEmpty( theException.StackTrace ) )
			{
				sb.Append( "\r\nSTACK" );
				sb.Append( ":\r\n" );
				sb.Append( theException.StackTrace );
			}

			string msg = sb.ToString();
			LogError( "CxCommon", msg, null );

			// The report is written to the data log only once the database is ready, so failures
			// during start-up reach the platform log alone.
			if ( CxDatabase.IsReady )
				CxDataLogger.LogError( new Guid( "41b341de-212e-4719-a7ec-280ecaa06cf0" ), msg );

			if ( !silent )
			{
				// Failures while showing the alert are swallowed, so error reporting itself never
				// throws from here.
				try
				{
					ShowError( msg );
				}
				catch ( Exception )
				{
				}
			}
		}

		public static int ToInt( string value )
		{
			return ToInt( value, 0 );
		}

		/// <summary>
		/// Converts the specified value to int. If the value is not an int or null, 0 is returned.
		/// </summary>
		/// <param name="value">The value to convert to int</param>
		/// <returns>If conversion is possible, the int vale of the specified value, otherwise 0 is returned</returns>
		public static int ToInt( object value )
		{
			return ToInt( value == null ? string.Empty : value.ToString(), 0 );
		}

		public static int ToInt( object value, int defaultValue )
		{
			return ToInt( value == null ? string.Empty : value.ToString(), defaultValue );
		}

		/// <summary>
		/// Null or empty text returns defaultValue without parsing. Any text that int.Parse rejects
		/// also returns defaultValue, whether malformed or out of range. Examples: "42" with
		/// default 5 gives 42; "4.2" gives 5; "99999999999" overflows and gives 5.
		/// </summary>
		public static int ToInt( string value, int defaultValue )
		{
			if ( string.IsNullOrEmpty( value ) )
				return defaultValue;
			try
			{
				return int.Parse( value );
			}
			catch ( Exception )
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// liefert den Setting-Wert aus der Datenbank
		/// </summary>
		public static string GetSetting( string setting )
		{
			// Stays empty when no row has this name; database errors are rethrown to the caller.
			string value = string.Empty;
			try
			{
				using ( SqliteConnection conn = CxDatabase.GetOpenDBConnection )
				{
					using ( CxDBCommand cmd = new CxDBCommand(
						string.Format( @"SELECT strValue
												FROM syncCxSyncSettings 
												WHERE strName = '{0}'", CxDatabase.PSQL( setting ) )
						, conn ) )
					{
						CxDataReader reader = cmd.ExecuteReader();
						if ( reader.Read() )
						{
							value = reader.GetString( Tables.syncCxSyncSettings.strValue );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				throw ex;
			}
			return value;
		}

		/// <summary>
		/// liefert den Setting-Wert aus der Datenbank
		/// </summary>
		public static int GetSettingAsInt( string setting, int defaultVal )
		{
			// Only a row whose lDataType is 3 or 9 matches. A missing row, or one whose text is
			// not an integer, yields defaultVal through ToInt.
			string value = string.Empty;
			try
			{
				using ( SqliteConnection conn = CxDatabase.GetOpenDBConnection )
				{
					using ( CxDBCommand cmd = new CxDBCommand(
						string.Format( @"SELECT strValue 
												FROM syncCxSyncSettings 
												WHERE strName = '{0}' AND lDataType IN (3,9)", CxDatabase.PSQL( setting ) )
						, conn ) )
					{
						CxDataReader reader = cmd.ExecuteReader();
						if ( reader.Read() )
						{
							value = reader.GetString( Tables.syncCxSyncSettings.strValue );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				throw ex;
			}
			return ToInt( value, defaultVal );
		}

		/// <summary>
		/// retrieves the host version from database
		/// </summary>
		public static string GetHostVersion()
		{
			// Returned unchanged when syncCxSyncHost has no rows; otherwise the first row read
			// supplies the version.
			string version = "<undef>";
			try
			{
				using ( SqliteConnection conn = CxDatabase.GetOpenDBConnection )
				{
					using ( CxDBCommand cmd = new CxDBCommand(
						@"SELECT strVersion 
								FROM syncCxSyncHost"
						, conn ) )
					{
						CxDataReader reader = cmd.ExecuteReader();
						if ( reader.Read() )
						{
							version = reader.GetString( Tables.syncCxSyncHost.strVersion );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				throw ex;
			}
			return version;
		}

		public static bool IsEmulator()
		{
			return DeviceType.Virtual == DeviceInfo.DeviceType;
		}

		public static string ManifestVersion
		{
			get
			{
				// Track is called on every read, before CurrentVersion is returned.
				VersionTracking.Track();
				return VersionTracking.CurrentVersion;
			}
		}

		public static string GetUniqueDeviceID()
		{
			try
			{
				return DependencyService.Get<IPlatformService>().GetUniqueDeviceID();
			}
			catch ( Exception ex )
			{
				throw ex;
			}
		}

		/// <summary>
		/// Closes the application.
		/// </summary>
		public static void CloseApplication()
		{
			// Stops synchronization before asking the platform to close the app.
			try
			{
				CxSync.CxSync.GetCxSync().StopSync();
				DependencyService.Get<IPlatformService>().CloseApplication();
			}
			catch ( Exception ex )
			{
				throw ex;
			}
		}

		public static void Beep( BeepType beepType )
		{
			try
			{
				DependencyService.Get<IPlatformService>().Beep( beepType );
			}
			catch ( Exception ex )
			{
				throw ex;
			}
		}

		/// <summary>
		/// Marks the database for deletion first, so the flag is already set when the app closes.
		/// </summary>
		public static void DeleteDatabaseAndCloseApp()
		{
			CxDatabase.ForceDeleteDatabaseOnNextStart();
			CloseApplication();
		}

		public static void MakeScreenshot()
		{
			try
			{
				// A null result skips the insert and the beep. The beep confirms only a screenshot
				// that was stored.
				byte[] gif = DependencyService.Get<IPlatformService>().MakeScreenshotSync();
				if ( null != gif )
				{
					using ( SqliteConnection conn = CxDatabase.GetOpenDBConnection )
					{
						using ( SqliteCommand cmd = conn.CreateCommand() )
						{
							cmd.CommandType = CommandType.Text;
							// The captured bytes go in as a parameter; the timestamp is the
							// database's current time expression.
							cmd.CommandText = $@"INSERT INTO syncScreenshot(imgGIF, dtTimestamp) VALUES (@gif, {CxDatabase.SQL_DATETIME_NOW})";
							cmd.Parameters.AddWithValue( "@gif", gif );
							cmd.ExecuteNonQuery();
						}
					}
					CxCommon.Beep( BeepType.OK );
				}
			}
			catch ( Exception ex )
			{
				throw ex;
			}
		}

		/// <summary>
		/// Set while a battery alert is pending, so repeated calls do not stack alerts; reset after
		/// the user dismisses it.
		/// </summary>
		private static bool isDisplayVisible = false;

		public static async void ShowSystemPowerWarning( Page page )
		{
			double chargeLevel = Battery.ChargeLevel;
			// The cast truncates levels from 0 to 1 to 0 or 1, so only a reported level of -1
			// stops here.
			int batteryChargeLevel = (int)chargeLevel;
			if ( -1 == batteryChargeLevel )
			{
				return;
			}
			// Example: charge level 0.18 gives 18, which is at or below the default threshold of
			// 20, so the alert shows unless the device is charging. A threshold of 0 or less
			// disables the warning.
			int batteryPercentage = (int)( chargeLevel * 100 );
			int batteryWarningLevel = GetSettingAsInt( "BatteryWarningLevel", 20 );
			if ( false == isDisplayVisible && Battery.State != BatteryState.Charging && 0 < batteryWarningLevel && batteryPercentage <= batteryWarningLevel )
			{
				isDisplayVisible = true;
				await Device.InvokeOnMainThreadAsync( async () =>
				 {
					 await page.DisplayAlert( AppResources.CxSync, string.Format( AppResources.SystemPowerWarning, batteryWarningLevel ), AppResources.OK );
					 isDisplayVisible = false;
				 } );
			}
		}
	}
}
