/*
 * Wraps SqliteCommand so its reader calls return a CxDataReader around the SQLite reader;
 * CxDatabase builds its commands with this type.
 */
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace ObvaZo.Mobile.CxPool
{
	public class CxDBCommand : SqliteCommand
		{
		public CxDBCommand(string commandText, SqliteConnection connection)
			 : base(commandText, connection)
			{
			}

		public CxDBCommand(string commandText, SqliteConnection connection, SqliteTransaction transaction)
			 : base(commandText, connection, transaction)
			{
			}


		/// <summary>
		/// Hides rather than overrides the base method, so only calls made through a CxDBCommand
		/// reference get the wrapper.
		/// </summary>
		public new CxDataReader ExecuteReader()
			{
			return new CxDataReader(base.ExecuteReader());
			}

		public async new Task<CxDataReader> ExecuteReaderAsync()
			{
			return new CxDataReader(await base.ExecuteReaderAsync());
			}
		}

}
