/*
 * Reads clients (Mandant) and their persons from the local SQLite sync tables through the
 * CxDatabase helpers. GetMandant looks up one name by GUID, MandantCount counts clients once and
 * caches the number, and the two list methods build their SQL step by step and map each row to a
 * model. When the app uses data rights, extra joins keep only rows the active user may read.
 * Errors go to CxCommon.HandleError, and the method then returns what it has so far. All work runs
 * synchronously, and the result is wrapped in an already finished task.
 */
using ObvaZo.Mobile.CxPool;
using Microsoft.Data.Sqlite;
using mFAP.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WinFAPNames;

namespace mFAP.Services
{
    // Klasse MandantService, die die Methoden für die Mandanten bereitstellt
    public class MandantService
    {
        // Methode GetMandant, die einen Mandanten anhand der GUID liefert
        public static async Task<Mandant> GetMandant(Guid guid)
        {
            // The fallback result carries the GUID and Detail "-", and Name stays unset when the
            // GUID is empty or the lookup finds nothing.
            Mandant mandant = new Mandant();
            mandant.Guid = guid;
            mandant.Detail = "-";

            try
            {
                // Guid.Empty skips the query entirely; the GUID is formatted as hex digits and
                // hyphens, so it can go straight into the quoted literal.
                if (guid != Guid.Empty && CxDatabase.DBLookup("strMandant", "syncMandant", String.Format("guid = '{0}'", guid), out object name) &&
                    name != null)
                {
                    mandant.Name = name.ToString();
                }
            }
            catch (Exception e)
            {
                CxCommon.HandleError("GetParentGuid", e);
            }

            return await Task.FromResult(mandant);
        }

        /// <summary>
        /// -1 means "not loaded yet"; once set, the count is kept for the rest of the process, so
        /// clients added later are not counted.
        /// </summary>
        private static int mandantCount = -1;

        // Property MandantCount, die die Anzahl der Mandanten liefert
        public static int MandantCount
        {
            get
            {
                if (mandantCount == -1)
                {
                    // The lookup result is not checked; if count stays null, Convert.ToInt32
                    // returns 0, and that 0 is cached.
                    CxDatabase.DBLookup("count(*)", "syncMandant", "", out object count);
                    mandantCount = Convert.ToInt32(count);
                }

                return mandantCount;
            }
        }

        // Maskiert einfache Anführungszeichen für SQL-Literale
        private static string EscapeSql(object value)
        {
            // Doubles each single quote, so O'Neil becomes O''Neil; a null value gives null, which
            // interpolation writes as an empty string.
            return value?.ToString().Replace("'", "''");
        }

        // Methode GetMandantenAsync, die eine Liste mit allen Mandanten liefert
        public static async Task<IEnumerable<Mandant>> GetMandantenAsync(string searchValue = "")
        {
            List<Mandant> mandanten = new List<Mandant>();

            try
            {
                using SqliteConnection con = CxDatabase.GetOpenDBConnection;
                string sql = "SELECT m.guid, m.strMandant FROM syncMandant m ";

                if (App.UseSecDataRight())
                {
                    // Keeps a client only if syncCxSec has a key made of this fixed prefix plus
                    // the client GUID, with bit 0x1 set in lRight, for the active user.
                    sql += $"JOIN syncCxSec sec ON '3_00000000-0000-0000-0000-000000000000_' || m.guid = sec.strFunctionKey AND sec.lRight & 0x1 = 0x1\r\n" +
                          $"\t\t\t\t\t\t\t\t\t\t\tJOIN CxSecUser ON sec.lSecUserID = CxSecUser.lCxSecUserID AND CxSecUser.strUserID = '{EscapeSql(CxSec.GetActiveUser())}' ";
                }

                if (!string.IsNullOrEmpty(searchValue))
                {
                    // Each space-separated word must appear somewhere in the name, in any order:
                    // "Muster GmbH" gives LIKE '%Muster%' AND LIKE '%GmbH%'. Two spaces in a row
                    // make an empty word, and '%%' matches every non-null name.
                    string[] values = searchValue.Split(' ');
                    sql += $"WHERE m.strMandant LIKE '%{EscapeSql(values[0])}%' ";

                    for (int i = 1; i < values.Length; i++)
                    {
                        sql += $"AND m.strMandant LIKE '%{EscapeSql(values[i])}%' ";
                    }
                }

                // Each earlier fragment ends with a space, so ORDER BY can be appended after
                // either the joins or the WHERE clause.
                sql += "ORDER BY m.strMandant";
                using CxDBCommand cmd = new CxDBCommand(sql, con);
                CxDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    mandanten.Add(new Mandant
                    {
                        Guid = reader.GetGuid("guid"),
                        Name = reader.GetString("strMandant")
                    });
                }

                reader.Close();
            }
            catch (Exception e)
            {
                CxCommon.HandleError("GetMandantenAsync", e);
            }

            return await Task.FromResult(mandanten);
        }

        // Methode GetPersonsAsync, die eine Liste mit allen Personen zu einem Mandanten liefert
        public static async Task<IEnumerable<Person>> GetPersonsAsync(Guid guidMandant, bool isMandantAvailable)
        {
            List<Person> persons = new List<Person>();

            try
            {
                // In SQLite, || gives NULL if either address part is NULL, so strAddress is NULL
                // for such rows.
                string sql = "SELECT p.guid, p.strPersonNr, p.strPerson, p.strAdresse1L || ' ' || p.strPLZOrt AS strAddress, p.guidMandant, m.strMandant \r\n\t\t\t\t\t\t\tFROM syncPerson p\r\n\t\t\t\t\t\t\t\tJOIN syncMandant m ON p.guidMandant = m.guid ";

                if (App.UseSecDataRight())
                {
                    // Same rights filter as for clients, but the key uses prefix 4, the
                    // person-data constant and the person's client GUID.
                    sql += $"JOIN syncCxSec sec ON '4_{Security.SEC_DATEN_MANDANT_PERSON}_' || p.guidMandant = sec.strFunctionKey AND sec.lRight & 0x1 = 0x1\r\n" +
                           $"\t\t\t\t\t\t\t\t\t\t\tJOIN CxSecUser ON sec.lSecUserID = CxSecUser.lCxSecUserID AND CxSecUser.strUserID = '{EscapeSql(CxSec.GetActiveUser())}' ";
                }

                // When false, guidMandant is ignored and persons of every client the user may see
                // are returned.
                if (isMandantAvailable)
                {
                    sql += $"WHERE p.guidMandant = '{guidMandant}' ";
                }

                sql += "ORDER BY p.strPerson";

                using SqliteConnection con = CxDatabase.GetOpenDBConnection;
                using CxDBCommand cmd = new CxDBCommand(sql, con);
                CxDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    persons.Add(new Person
                    {
                        Guid = reader.GetGuid("guid"),
                        Number = reader.GetString("strPersonNr"),
                        Name = reader.GetString("strPerson"),
                        Address = reader.GetString("strAddress"),
                        Mandant = new Mandant
                        {
                            Guid = reader.GetGuid("guidMandant"),
                            Name = reader.GetString("strMandant")
                        }
                    });
                }

                reader.Close();
            }
            catch (Exception e)
            {
                CxCommon.HandleError("GetPersonsAsync", e);
            }

            return await Task.FromResult(persons);
        }
    }
}
