/*
 * Reads maintenance plans and their checklists from the local synchronized tables and formats them
 * for display. Plans can be listed with an optional word search and an optional data-right filter
 * for the active user, read one at a time at three levels of detail, or listed for one article
 * through its link table. GetZyklus turns a stored cycle count and unit into display text and is
 * shared by the list and detail queries. Every method catches its own exceptions, passes them to
 * CxCommon.HandleError and returns an empty list or a freshly constructed plan.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using Microsoft.Data.Sqlite;
using mFAP.Resx;
using WinFAPNames;

namespace mFAP.Services
{
    public class MaintenanceplanService
    {
        /// <summary>
        /// Lists plans ordered by name, with guid, name and cycle text, optionally filtered by
        /// search words and by the active user's data rights.
        /// </summary>
        static public async Task<IEnumerable<Maintenanceplan>> GetMaintenancesAsync(string searchValue = "")
        {
            List<Maintenanceplan> result = new List<Maintenanceplan>();
            try
            {
                using (var conn = CxDatabase.GetOpenDBConnection)
                {
                    string sql = "SELECT wp.guid, wp.strWartungsplan, wp.lZyklus, wp.lZyklusUnit\n" +
                                            $"\t\t\t\t\t\t\t\t\tFROM syncWartungsplan wp ";
                    // When data rights are on, a plan is included only if the active user has a
                    // syncCxSec entry whose key is '4_', the constant, '_' and the plan's
                    // guidMandant joined together, with bit 0x1 set in lRight. If GetActiveUser
                    // returns null, the interpolation inserts an empty string, so no user matches
                    // and the list is empty.
                    if (App.UseSecDataRight())
                        sql += $"JOIN syncCxSec sec ON '4_{Security.SEC_DATEN_MANDANT_WARTUNGSPLAN}_' || wp.guidMandant = sec.strFunctionKey AND sec.lRight & 0x1 = 0x1\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\tJOIN CxSecUser ON sec.lSecUserID = CxSecUser.lCxSecUserID AND CxSecUser.strUserID = '{CxSec.GetActiveUser()?.Replace("'", "''")}' ";
                    // The SQL pieces rely on their trailing spaces and line breaks to stay
                    // separated when they are joined.
                    if (!string.IsNullOrEmpty(searchValue))
                    {
                        // Every word must appear somewhere in the name, in any order: "Pumpe
                        // Filter" produces LIKE '%Pumpe%' AND LIKE '%Filter%'. Two spaces in a row
                        // yield an empty word, and its '%%' pattern matches every name that is not
                        // null. Quotes are doubled so that a word cannot end the SQL literal.
                        string[] words = searchValue.Split(' ');
                        sql += $"WHERE wp.strWartungsplan LIKE '%{words[0].Replace("'", "''")}%' ";
                        for (int i = 1; i < words.Length; i++)
                            sql += $"AND wp.strWartungsplan LIKE '%{words[i].Replace("'", "''")}%' ";
                    }
                    sql += "ORDER BY strWartungsplan";

                    using (var cmd = new CxDBCommand(sql, conn))
                    {
                        var reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            result.Add(new Maintenanceplan
                            {
                                Guid = reader.GetGuid("guid"),
                                Name = reader.GetString("strWartungsplan"),
                                Cycle = GetZyklus(reader.GetInt("lZyklus"), reader.GetInt("lZyklusUnit"))
                            });
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("GetMaintenancesAsync", ex);
            }
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Reads only a plan's name. If the guid is not found, the fresh Maintenanceplan is
        /// returned without its Guid set to the argument.
        /// </summary>
        static public async Task<Maintenanceplan> GetMaintenanceAsync(Guid guid)
        {
            Maintenanceplan result = new Maintenanceplan();
            try
            {
                using (var conn = CxDatabase.GetOpenDBConnection)
                {
                    using (var cmd = new CxDBCommand($"SELECT wp.strWartungsplan\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\t\tFROM syncWartungsplan wp \n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\t\tWHERE wp.guid = '{guid}' ", conn))
                    {
                        var reader = cmd.ExecuteReader();
                        if (reader.Read())
                        {
                            result.Guid = guid;
                            result.Name = reader.GetString("strWartungsplan");
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("GetMaintenanceAsync", ex);
            }
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Reads name, remark and the two contact names. The left joins keep a plan whose contacts
        /// are missing.
        /// </summary>
        static public async Task<Maintenanceplan> GetMaintenanceDataAsync(Guid guid)
        {
            Maintenanceplan result = new Maintenanceplan();
            try
            {
                using (var conn = CxDatabase.GetOpenDBConnection)
                {
                    using (var cmd = new CxDBCommand($"SELECT wp.strWartungsplan,wp.strBemerkung, cv.strContact AS VerantwContact, ce.strContact AS ErfassungContact\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\t\tFROM syncWartungsplan wp \n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\t\tLEFT OUTER JOIN syncContact cv ON wp.guidVerantwContact = cv.guid\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\t\tLEFT OUTER JOIN syncContact ce ON wp.guidErfassungContact = ce.guid\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\tWHERE wp.guid = '{guid}' ", conn))
                    {
                        var reader = cmd.ExecuteReader();
                        if (reader.Read())
                        {
                            result.Guid = guid;
                            result.Name = reader.GetString("strWartungsplan");
                            result.RegisteredBy = reader.GetString("ErfassungContact");
                            // A plan with no responsible contact shows the localized
                            // AppResources.NoResponsible text instead.
                            result.Responsible = reader.IsDBNull("VerantwContact") ? AppResources.NoResponsible : reader.GetString("VerantwContact");
                            result.Description = reader.GetString("strBemerkung");
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("GetMaintenanceDataAsync", ex);
            }
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Reads all columns of one plan and turns cost, working time and the weekdays on which
        /// journal entries are generated into display values.
        /// </summary>
        static public async Task<Maintenanceplan> GetMaintenanceDetailAsync(Guid guid)
        {
            Maintenanceplan result = new Maintenanceplan();
            try
            {
                using (var conn = CxDatabase.GetOpenDBConnection)
                {
                    using (var cmd = new CxDBCommand($"SELECT wp.*\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\tFROM syncWartungsplan wp \n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\tWHERE wp.guid = '{guid}' ", conn))
                    {
                        var reader = cmd.ExecuteReader();
                        if (reader.Read())
                        {
                            result.Guid = guid;
                            result.Name = reader.GetString("strWartungsplan");
                            result.Cycle = GetZyklus(reader.GetInt("lZyklus"), reader.GetInt("lZyklusUnit"));
                            // Cost is always formatted as de-CH currency, whatever the device
                            // culture is.
                            result.Cost = reader.GetDecimal("curKosten").ToString("C", System.Globalization.CultureInfo.CreateSpecificCulture("de-CH"));
                            // Two decimals in the current culture, so 12.5 becomes "12.50" or
                            // "12,50" depending on that culture.
                            result.WorkingTime = reader.GetDouble("dblArbeitszeit").ToString("F2");

                            // lGenTage is a bit mask with Sunday as 1 and Monday through Saturday
                            // as 2 up to 64. For example, 42 (32+8+2) sets Monday, Wednesday and
                            // Friday.
                            int generationDays = reader.GetInt("lGenTage");
                            bool generate = reader.GetBool("fGenWartungsJournal");
                            // When fGenWartungsJournal is false, the weekday mask is ignored and
                            // all weekday flags keep their defaults.
                            if (generate)
                            {
                                if ((generationDays & 2) == 2)
                                    result.GenerationMonday = true;
                                if ((generationDays & 4) == 4)
                                    result.GenerationTuesday = true;
                                if ((generationDays & 8) == 8)
                                    result.GenerationWednesday = true;
                                if ((generationDays & 16) == 16)
                                    result.GenerationThursday = true;
                                if ((generationDays & 32) == 32)
                                    result.GenerationFriday = true;
                                if ((generationDays & 64) == 64)
                                    result.GenerationSaturday = true;
                                if ((generationDays & 1) == 1)
                                    result.GenerationSunday = true;
                            }
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("GetMaintenanceDetailAsync", ex);
            }
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Formats a cycle as text: a count above zero is put into the localized pattern for its
        /// unit, so 3 with the week unit gives AppResources.UnitWeek formatted with 3. A count of
        /// zero or less gives "-", whatever the unit is.
        /// </summary>
        static public string GetZyklus(int zyklus, int zyklusUnit)
        {
            if (0 < zyklus)
            {
                string cycleText = string.Empty;
                // The stored integer is cast straight to the enum, so any value outside the listed
                // members falls to the default case.
                switch ((MaintenancePlanCycleType)zyklusUnit)
                {
                    case MaintenancePlanCycleType.Day:
                        cycleText = string.Format(AppResources.UnitDay, zyklus);
                        break;
                    case MaintenancePlanCycleType.Week:
                        cycleText = string.Format(AppResources.UnitWeek, zyklus);
                        break;
                    case MaintenancePlanCycleType.Month:
                        cycleText = string.Format(AppResources.UnitMonth, zyklus);
                        break;
                    case MaintenancePlanCycleType.Year:
                        cycleText = string.Format(AppResources.UnitYear, zyklus);
                        break;
                    case MaintenancePlanCycleType.Hour:
                        cycleText = string.Format(AppResources.UnitHour, zyklus);
                        break;
                    default:
                        // An unknown unit with a positive count shows "???".
                        cycleText = "???";
                        break;
                }
                return cycleText;
            }
            return "-";
        }

        /// <summary>
        /// Lists a plan's checklists in their stored lOrder. The guid passed in is the plan's guid,
        /// not a checklist's.
        /// </summary>
        static public async Task<IEnumerable<Checklist>> GetChecklistsAsync(Guid guid)
        {
            List<Checklist> result = new List<Checklist>();
            try
            {
                using (var conn = CxDatabase.GetOpenDBConnection)
                {
                    using (var cmd = new CxDBCommand($"SELECT guid, strBezeichnung, strBemerkung, lTyp\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\tFROM syncCheckliste\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\tWHERE guidWartungsplan = '{guid}' \n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\tORDER BY lOrder", conn))
                    {
                        var reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            result.Add(new Checklist
                            {
                                Guid = reader.GetGuid("guid"),
                                Description = reader.GetString("strBezeichnung"),
                                Remark = reader.GetString("strBemerkung"),
                                IconIndex = reader.GetInt("lTyp"),
                            });
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("GetChecklistsAsync", ex);
            }
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Lists the plans linked to an article through syncArtikelWartungsplan, ordered by name.
        /// Unlike GetMaintenancesAsync, it applies no data-right filter.
        /// </summary>
        public static async Task<IEnumerable<Maintenanceplan>> GetMaintenancesOfArticleAsync(Guid articleGuid)
        {
            var wartungspläne = new List<Maintenanceplan>();
            try
            {
                // COLLATE NOCASE makes the guid text match case-insensitively, so a link stored in
                // upper case still matches the lower-case text that Guid.ToString produces.
                var sql = $@"SELECT wp.guid, wp.strWartungsplan, wp.lZyklus, wp.lZyklusUnit
										FROM syncWartungsplan wp JOIN syncArtikelWartungsplan awp ON wp.guid = awp.guidWartungsplan
										WHERE awp.guidArtikel = '{articleGuid}' COLLATE NOCASE
										ORDER BY wp.strWartungsplan";

                using (var conn = CxDatabase.GetOpenDBConnection)
                using (var cmd = new CxDBCommand(sql, conn))
                {
                    var reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        wartungspläne.Add(new Maintenanceplan
                        {
                            Guid = reader.GetGuid("guid"),
                            Name = reader.GetString("strWartungsplan"),
                            Cycle = GetZyklus(reader.GetInt("lZyklus"), reader.GetInt("lZyklusUnit"))
                        });
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("GetMaintenancesOfArticleAsync", ex);
            }
            return await Task.FromResult(wartungspläne);
        }
    }
}
