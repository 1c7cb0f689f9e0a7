/*
 * Wraps a SqliteDataReader so callers can read columns by name. Each name-based getter turns the
 * name into an ordinal with GetOrdinal, then calls the matching typed getter on the wrapped
 * reader. Instances come from CxDBCommand.ExecuteReader and ExecuteReaderAsync, which pass in the
 * reader they just executed. Read advances through the rows, and Close ends the wrapped reader.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace ObvaZo.Mobile.CxPool
{
	public class CxDataReader
	{
		SqliteDataReader _reader = null;
		/// <summary>
		/// Internal, so code outside this assembly cannot wrap a reader itself and must get one
		/// through a command.
		/// </summary>
		internal CxDataReader(SqliteDataReader reader)
			{
			_reader = reader;
			}


		public void Close()
			{
			_reader.Close();
			}


		public bool Read()
			{
			return _reader.Read();
			}

        public int FieldCount
            {
            get { return _reader.FieldCount; }
            }


		public string GetName(int ordinal)
			{
            return _reader.GetName(ordinal);
			}


		public bool IsDBNull(int ordinal)
			{
            return _reader.IsDBNull(ordinal);
			}


		public bool IsDBNull(string name)
			{
            return IsDBNull(GetOrdinal(name));
			}

		/// <summary>
		/// Passes the name straight to the wrapped indexer instead of going through GetOrdinal, and
		/// returns the raw column value.
		/// </summary>
		public object this[string name]
			{
			get
				{
				return _reader[name];
				}
			}


		public object GetValue(int ordinal)
			{
			return _reader.GetValue(ordinal);
			}


		public object GetValue(string name)
			{
            return GetValue(GetOrdinal(name));
			}


		public string GetString(string name)
			{
            return _reader.GetString(GetOrdinal(name));
			}


		public Int32 GetInt(string name)
			{
			return _reader.GetInt32(GetOrdinal(name));
			}


		public Int64 GetLong(int ordinal)
			{
			return _reader.GetInt64(ordinal);
			}


		public Int64 GetLong(string name)
			{
			return GetLong(GetOrdinal(name));
			}


		public decimal GetDecimal(int ordinal)
			{
			return _reader.GetDecimal(ordinal);
			}


		public decimal GetDecimal(string name)
			{
            return GetDecimal(GetOrdinal(name));
			}


		public double GetDouble(int ordinal)
			{
			return _reader.GetDouble(ordinal);
			}


		public double GetDouble(string name)
			{
            return GetDouble(GetOrdinal(name));
			}


		public bool GetBool(string name)
			{
			return _reader.GetBoolean(GetOrdinal(name));
			}


		public DateTime GetDateTime(string name)
			{
		    return _reader.GetDateTime(GetOrdinal(name));
			}


		public Guid GetGuid(string name)
			{
		    return _reader.GetGuid(GetOrdinal(name));
			}


		public Stream GetStream(string name)
			{
			return _reader.GetStream(GetOrdinal(name));
			}


		/// <summary>
		/// Every name-based getter here goes through this method, so a column name that is not in
		/// the result fails at this point, before any value is read.
		/// </summary>
		public int GetOrdinal(string name)
			{
            return _reader.GetOrdinal(name);
			}

	}
}
