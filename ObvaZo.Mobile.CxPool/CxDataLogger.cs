using System;

namespace ObvaZo.Mobile.CxPool
{
	// Schreibt Meldungen in die Tabelle syncCxDataLogger.
	//
	// Als ID ist der GUID vorherzusehen, damit es auch in einem Multi-Threading zu lauffaehig ist.
	public class CxDataLogger
		{
		//-------------------------------------------------------------------------
		private enum ESeverity
			{
			/// <summary>
			/// Values are powers of two so they can be combined as flags; the int value is what is
			/// stored in lType.
			/// </summary>
			CxDL_SUCCESS = 1,
			CxDL_INFO    = 2,
			CxDL_WARNING = 4,
			CxDL_ERROR   = 8,
			CxDL_HASH    = 16,
			};


		//-------------------------------------------------------------------------
		// 'Static' means: No further instance of this class has to be made.
		// => Get the function with 'CxDataLogger.LogInfo (...)', then it will also be executed.
		public static void LogSuccess(Guid id, string msg)
			{
			Log(ESeverity.CxDL_SUCCESS, id, msg);
			}


		//-------------------------------------------------------------------------
		public static void LogInfo(Guid id, string msg)
			{
			Log(ESeverity.CxDL_INFO, id, msg);
			}


		//-------------------------------------------------------------------------
		public static void LogWarning(Guid id, string msg)
			{
			Log(ESeverity.CxDL_WARNING, id, msg);
			}


		//-------------------------------------------------------------------------
		public static void LogError(Guid id, string msg)
			{
			Log(ESeverity.CxDL_ERROR, id, msg);
			}


		//-------------------------------------------------------------------------
		private static void Log(ESeverity type, Guid id, string msg)
			{
			// Logging failures are swallowed so that logging never breaks the caller.
			try
				{
				// The message is cut to 4000 characters before quotes are doubled.
				CxDatabase.ExecSQL($@"
					INSERT INTO syncCxDataLogger (guidID, lType, strMessage, dtTimestamp)
					VALUES('{id}', {(int) type}, '{CxDatabase.PSQL(msg, 4000)}', {CxDatabase.SQL_DATETIME_NOW})");
				}
			catch(Exception)
				{
				}
			}
		}//Ende CxDataLogger
}
