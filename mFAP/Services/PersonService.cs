/*
 * Reads person records from the syncPerson table and maps rows onto Person objects with their
 * Mandant. Each method builds its SQL text by formatting values into a string, takes a connection
 * from CxDB.GetOpenDBConnection, disposes it when the call ends, and reads rows through
 * CxDataReader. Exceptions inside the try blocks go to CoX.HandleError instead of propagating, so
 * callers get back whatever object or list existed at that point. The async signatures wrap
 * already-finished results in Task.FromResult, so the database work runs synchronously on the
 * calling thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using CoX = ObvaZo.Mobile.CxPool.CxCommon;
using CxDB = ObvaZo.Mobile.CxPool.CxDatabase;
using CxDBCommand = ObvaZo.Mobile.CxPool.CxDBCommand;
using CxDataReader = ObvaZo.Mobile.CxPool.CxDataReader;
using CxSec = ObvaZo.Mobile.CxPool.CxSec;
using mFAP.Models;
using WinFAPNames;

namespace mFAP.Services
{
    public class PersonService
    {
        /// <summary>
        /// Get Person
        /// </summary>
        /// <param name="guid">Person Guid</param>
        /// <returns>Person</returns>
        public static async Task<Person> GetPerson(Guid guid)
        {
            // Returned as-is when no row matches or the query fails, so callers receive an empty
            // Person rather than null.
            Person person = new Person();

            try
            {
                // The Guid is written into the literal in its default hyphenated text form, and
                // the address joins strAdresse1L and strPLZOrt with one space.
                string statement = string.Format(@"SELECT p.strPerson AS name, p.strAdresse1L || ' ' || p.strPLZOrt AS strAddress, guidMandant
													FROM syncPerson p
													WHERE p.guid = '{0}'",
                                                    guid);

                using (var conn = CxDB.GetOpenDBConnection)
                {
                    using (var cmd = new CxDBCommand(statement, conn))
                    {
                        CxDataReader reader = cmd.ExecuteReader();

                        // If several rows share the Guid, each overwrites the previous Person and
                        // the last row wins.
                        while (reader.Read())
                        {
                            // Only the Guid of the Mandant is filled here; its Name stays unset,
                            // unlike in GetPersonDataAsync.
                            person = new Person()
                            {
                                Guid = guid,
                                Name = reader.GetString("name"),
                                Address = reader.GetString("strAddress"),
                                Mandant = new Mandant()
                                {
                                    Guid = reader.GetGuid("guidMandant")
                                }
                            };
                        }

                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CoX.HandleError("GetPerson", ex);
            }

            return await Task.FromResult(person);
        }

        /// <summary>
        /// Fetch Person with additional data (personal number, mandant) by guid
        /// </summary>
        public static async Task<Person> GetPersonDataAsync(Guid guid)
        {
            // Same fallback as GetPerson: an empty Person when nothing is read or the query fails.
            Person person = new Person();

            try
            {
                // Differs from the GetPerson query only by also selecting strPersonNr and
                // strMandant, which fill Number and Mandant.Name.
                string statement = string.Format(@"SELECT p.strPerson AS name, p.strAdresse1L || ' ' || p.strPLZOrt AS strAddress, strPersonNr,
														guidMandant, strMandant
													FROM syncPerson p
													WHERE p.guid = '{0}'",
                                                    guid);

                using (var conn = CxDB.GetOpenDBConnection)
                {
                    using (var cmd = new CxDBCommand(statement, conn))
                    {
                        CxDataReader reader = cmd.ExecuteReader();

                        while (reader.Read())
                        {
                            person = new Person()
                            {
                                Guid = guid,
                                Number = reader.GetString("strPersonNr"),
                                Name = reader.GetString("name"),
                                Address = reader.GetString("strAddress"),
                                Mandant = new Mandant()
                                {
                                    Guid = reader.GetGuid("guidMandant"),
                                    Name = reader.GetString("strMandant")
                                }
                            };
                        }

                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CoX.HandleError("GetPersonDataAsync", ex);
            }

            return await Task.FromResult(person);
        }

        /// <summary>
        /// Fetch persons list for which user have a permission to see
        /// </summary>
        /// <param name="searchValue">Search text</param>
        public static async Task<IEnumerable<Person>> GetPersonsAsync(string searchValue = "")
        {
            // Upper-casing means a lowercase p in the setting also switches on the exact
            // person-number search below.
            string personSearchSetting = CoX.GetSetting("PrimaryPersonSearchField").ToUpper();
            var persons = new List<Person>();

            try
            {
                // The inner join on syncMandant drops persons whose guidMandant has no matching
                // mandant row; the trailing space lets the next fragment be appended directly.
                string statement = @"SELECT p.guid, p.strPersonNr, p.strPerson, p.strAdresse1L || ' ' || p.strPLZOrt AS strAddress, p.guidMandant, m.strMandant
							FROM syncPerson p
								JOIN syncMandant m ON p.guidMandant = m.guid ";

                if (App.UseSecDataRight())
                {
                    // A person is kept only if the active user has a syncCxSec entry whose key is
                    // '4_', the Security constant, '_' and the person's mandant Guid, with bit 0x1
                    // of lRight set; quotes in the user ID are doubled and a null user becomes an
                    // empty string.
                    statement += string.Format(@"JOIN syncCxSec sec ON '4_{0}_' || p.guidMandant = sec.strFunctionKey AND sec.lRight & 0x1 = 0x1
											JOIN CxSecUser ON sec.lSecUserID = CxSecUser.lCxSecUserID AND CxSecUser.strUserID = '{1}' ",
                                                            Security.SEC_DATEN_MANDANT_PERSON, (CxSec.GetActiveUser() ?? string.Empty).Replace("'", "''"));
                }

                if (!string.IsNullOrEmpty(searchValue))
                {
                    // Splitting on single spaces means two adjacent spaces yield an empty word,
                    // which matches every non-null name with LIKE '%%', or only empty numbers
                    // under the exact search.
                    string[] searchValueList = searchValue.Split(' ');

                    statement += "WHERE ";

                    // For example, the search "ab 12" without P in the setting becomes WHERE (...)
                    // LIKE '%ab%' AND (...) LIKE '%12%', so every word must appear somewhere.
                    for (int i = 0; i < searchValueList.Length; i++)
                    {
                        string condition = string.Empty, and = string.Empty;
                        // Doubling single quotes keeps a word containing an apostrophe a valid SQL
                        // literal.
                        string value = searchValueList[i].Replace("'", "''");

                        if (i > 0) // Pre iteracie vyssie ako 1 prida AND ku podmienke
                        {
                            and = "AND ";
                        }

                        if (-1 != personSearchSetting.IndexOf('P')) // Hlada cislo pracovnika
                        {
                            condition = and + string.Format("strPersonNr = '{0}' ", value);
                        }

                        // Without 'P' in the setting (an empty setting too), each word is matched
                        // anywhere in the name and number.
                        if (string.IsNullOrEmpty(condition)) // default, prazdny option a bude hladat podla mena a cisla
                        {
                            condition = and + string.Format(@"(p.strPerson || ' ' || p.strPersonNr) LIKE '%{0}%' ", value);
                        }

                        statement += condition;
                    }
                }

                // Each appended fragment ends in a space, so ORDER BY attaches cleanly after the
                // joins or the last condition.
                statement += "ORDER BY p.strPerson";

                using (var conn = CxDB.GetOpenDBConnection)
                {
                    using (var cmd = new CxDBCommand(statement, conn))
                    {
                        CxDataReader reader = cmd.ExecuteReader();

                        while (reader.Read())
                        {
                            // Unlike the single-person methods, each row becomes its own Person in
                            // the list.
                            persons.Add(
                                new Person()
                                {
                                    Guid = reader.GetGuid("guid"),
                                    Number = reader.GetString("strPersonNr"),
                                    Name = reader.GetString("strPerson"),
                                    Address = reader.GetString("strAddress"),
                                    Mandant = new Mandant()
                                    {
                                        Guid = reader.GetGuid("guidMandant"),
                                        Name = reader.GetString("strMandant")
                                    }
                                }
                            );
                        }

                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows read before a failure stay in the list and are still returned.
                CoX.HandleError("GetPersonsAsync", ex);
            }

            return await Task.FromResult(persons);
        }
    }
}
