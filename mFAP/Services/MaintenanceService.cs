/*
 * Reads maintenance journal entries, maintenance plans, checklist items and checklist answers from
 * local SQLite tables, and stores edits as rows in the matching "Changed" tables instead of the
 * synced ones. The read methods merge each synced table with its change table, so a pending change
 * hides the synced row with the same guid. Every method opens its own connection through
 * CxDatabase and reports exceptions to CxCommon.HandleError instead of throwing, so callers get a
 * blank, empty or partial result on failure. The write methods first delete any pending change row
 * for the guid and then insert the new one.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data.Common;
using System.Data; // du brauchst für CommandType
using ObvaZo.Mobile.CxPool;
using Microsoft.Data.Sqlite;
using mFAP.Resx;
using mFAP.Models;

namespace mFAP.Services
{
    /// <summary>
    /// Stateless collection of static methods; nothing is shared between calls except the database
    /// reached through CxDatabase.GetOpenDBConnection.
    /// </summary>
    public class MaintenanceService
    {
		/// <summary>
		/// Maps the four known statuses to localized resource text; any other value, such as an
		/// unmapped integer cast from the database, yields an empty string.
		/// </summary>
		public static string GetWartungsjournalStatusBezeichnung(MaintenanceStatus status)
		{
			switch (status)
			{
				case MaintenanceStatus.Generated:
					return AppResources.WJS_Generated;

				case MaintenanceStatus.Planned:
					return AppResources.WJS_Planned;

				case MaintenanceStatus.Working:
					return AppResources.WJS_Working;

				case MaintenanceStatus.Finished:
					return AppResources.WJS_Finished;

				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Loads one journal entry by guid from the table the caller names, so the same query
		/// serves both the synced table and the change table. It returns null when no row matches,
		/// and on an exception it returns the blank Maintenance created below. The method has no
		/// await on real work, so it runs synchronously and hands back a completed task.
		/// </summary>
		public static async Task<Maintenance> GetMaintenance(Guid guid, string tableName)
		{
			Maintenance maintenance = new Maintenance();
			try
			{
				// Throws if the active user string is not a GUID; the catch then leaves the blank
				// Maintenance as the result.
				Guid activeUserGuid = new Guid(CxSec.GetActiveUser());
				// The cu join ignores the journal row and picks the active user's contact, so
				// UserContact is the current user's name on every row. The plan join is inner, so
				// an entry whose plan row is missing produces no row and a null result.
				string strSQL = $@"SELECT wj.strBezeichnung, wj.strBemerkung, wj.curKosten, wj.dblArbeitszeit, wj.dtAktion, wj.lStatus, wj.guidVerantwContact,
										wp.guid AS guidwartungsplan2, wp.strWartungsplan, wp.strBemerkung AS strBemerkungWP,
										cv.strContact AS VerantwContact, ce.strContact AS ErfassungContact, cu.strContact AS UserContact
									FROM {tableName} wj JOIN syncWartungsplan wp ON wj.guidWartungsplan = wp.guid 
										LEFT OUTER JOIN syncContact cv ON wj.guidVerantwContact = cv.guid
										LEFT OUTER JOIN syncContact ce ON wj.guidErfassungContact = ce.guid
										LEFT OUTER JOIN syncContact cu ON cu.guid = '{activeUserGuid}' 
									WHERE wj.guid = '{guid}' ";
				
				using SqliteConnection connection = CxDatabase.GetOpenDBConnection;
				using CxDBCommand cmd = new CxDBCommand(strSQL, connection);
				CxDataReader reader = cmd.ExecuteReader();

				// Only the first row is read; the guid is expected to match at most one entry.
				if (reader.Read())
				{
					// For a Generated entry, Date becomes now and RegisteredBy becomes the current
					// user, because such an entry has not yet been recorded by anyone. For any
					// other status both come from the stored row. Responsible falls back to the
					// NoResponsible text when the responsible contact did not join.
					maintenance = new Maintenance
					{
						Guid = guid,
						Description = reader.GetString("strBezeichnung"),
						MaintenanceStatus = (MaintenanceStatus)reader.GetInt("lStatus"),
						Status = GetWartungsjournalStatusBezeichnung((MaintenanceStatus)reader.GetInt("lStatus")),
						Date = (MaintenanceStatus)reader.GetInt("lStatus") == MaintenanceStatus.Generated ? DateTime.Now : reader.GetDateTime("dtAktion"), // current date time = started
						RegisteredBy = (MaintenanceStatus)reader.GetInt("lStatus") == MaintenanceStatus.Generated ? reader.GetString("UserContact") : reader.GetString("ErfassungContact"),
						Responsible = !reader.IsDBNull(reader.GetOrdinal("VerantwContact")) ? reader.GetString("VerantwContact") : AppResources.NoResponsible,
						ResponsibleGuid = reader.GetGuid("guidVerantwContact"),
						Maintenanceplan = new Maintenanceplan
						{
							Guid = reader.GetGuid("guidwartungsplan2"),
							Name = reader.GetString("strWartungsplan"),
							Description = reader.GetString("strBemerkungWP")
						},
						Cost = reader.GetDouble("curKosten"),
						WorkingTime = reader.GetDouble("dblArbeitszeit"),
						Remark = reader.GetString("strBemerkung")
					};
				}
				else
				{
					// if datarecord don't exists anymore return maintenance==null => Refresh list prompt        
					reader.Close();
					return null;
				}
				reader.Close();
			}
            catch (Exception ex)
            {
                CxCommon.HandleError(nameof(GetMaintenance), ex);
            }

			// Task.FromResult wraps the already computed value; awaiting it completes immediately.
			return await Task.FromResult(maintenance);
		}

		/// <summary>
		/// Builds a new, unsaved job proposal from a plan: status Planned, today's date, the
		/// current user as registrar and the plan's responsible contact. Guid is left empty, so
		/// InsertOrUpdate assigns a new one on first save. Unlike GetMaintenance, a missing plan
		/// gives a blank Maintenance rather than null.
		/// </summary>
		public static async Task<Maintenance> GetMaintenanceplan(Guid maintenancePlanGuid)
		{
			Maintenance maintenance = new Maintenance();
			try
			{
				Guid activeUserGuid = new Guid(CxSec.GetActiveUser());
				string strSQL = $@"SELECT wp.strWartungsplan, wp.strBemerkung, wp.guidVerantwContact, cv.strContact AS VerantwContact, cu.strContact AS UserContact
									FROM syncWartungsplan wp 
										LEFT OUTER JOIN syncContact cv ON wp.guidVerantwContact = cv.guid
										LEFT OUTER JOIN syncContact cu ON cu.guid = '{activeUserGuid}'
									WHERE wp.guid = '{maintenancePlanGuid}' ";

				using SqliteConnection connection = CxDatabase.GetOpenDBConnection;
				using CxDBCommand cmd = new CxDBCommand(strSQL, connection);
				CxDataReader reader = cmd.ExecuteReader();

				if (reader.Read())
				{
					maintenance = new Maintenance
					{
						MaintenanceStatus = MaintenanceStatus.Planned,
						Status = GetWartungsjournalStatusBezeichnung(MaintenanceStatus.Planned),
						Date = DateTime.Today,
						RegisteredBy = reader.GetString("UserContact"),
						Responsible = !reader.IsDBNull(reader.GetOrdinal("VerantwContact")) ? reader.GetString("VerantwContact") : AppResources.NoResponsible,
						ResponsibleGuid = reader.GetGuid("guidVerantwContact"),
						Maintenanceplan = new Maintenanceplan
						{
							Guid = maintenancePlanGuid,
							Name = reader.GetString("strWartungsplan"),
							Description = reader.GetString("strBemerkung")
						}
					};
				}
				reader.Close();
			}
            catch (Exception ex)
            {
                CxCommon.HandleError(nameof(GetMaintenance), ex);
            }
			return await Task.FromResult(maintenance);
		}

		/// <summary>
		/// Lists an article's jobs, newest first, by combining synced rows that have no pending
		/// change with all rows in the change table for that article. The plan name gets the cycle
		/// text from MaintenanceplanService.GetZyklus appended. Marker rows written by
		/// DeletePlannedMaintenanceOfArticle carry empty article and plan guids, so they never
		/// match here, and the deleted synced row is gone too, which removes the entry from the
		/// list.
		/// </summary>
		public static async Task<IEnumerable<Maintenance>> GetMaintenancesOfAnArticleAsync(Guid artikelGuid)
		{
			List<Maintenance> maintenances = new List<Maintenance>();
			try
			{
				// The NOT IN subquery hides a synced row as soon as any change row with its guid
				// exists, so the changed version wins. UNION also drops rows that are identical in
				// every selected column.
				string strSQL = $@"SELECT wj.guid, wj.dtAktion, wj.lStatus, wj.strBezeichnung,
										wp.strWartungsplan, wp.lZyklus, wp.lZyklusUnit
									FROM syncWartungsjournal wj JOIN syncWartungsplan wp ON wj.guidWartungsplan = wp.guid
									WHERE wj.guidArtikel = '{artikelGuid}'
										AND wj.guid not in (SELECT guid FROM syncWartungsjournalChanged)
									UNION
									SELECT wj.guid, wj.dtAktion, wj.lStatus, wj.strBezeichnung,
										wp.strWartungsplan, wp.lZyklus, wp.lZyklusUnit
									FROM syncWartungsjournalChanged wj JOIN syncWartungsplan wp ON wj.guidWartungsplan = wp.guid
									WHERE wj.guidArtikel = '{artikelGuid}'
									ORDER BY wj.dtAktion DESC";

				using SqliteConnection connection = CxDatabase.GetOpenDBConnection;
				using CxDBCommand cmd = new CxDBCommand(strSQL, connection);
				CxDataReader reader = cmd.ExecuteReader();

				while (reader.Read())
				{
					maintenances.Add(new Maintenance
					{
						Guid = reader.GetGuid("guid"),
						Date = reader.GetDateTime("dtAktion"),
						Description = reader.GetString("strBezeichnung"),
						MaintenanceStatus = (MaintenanceStatus)reader.GetInt("lStatus"),
						Maintenanceplan = new Maintenanceplan
						{
							Name = reader.GetString("strWartungsplan") + " " + MaintenanceplanService.GetZyklus(reader.GetInt("lZyklus"), reader.GetInt("lZyklusUnit"))
						}
					});
				}
				reader.Close();
			}
            catch (Exception ex)
            {
                CxCommon.HandleError(nameof(GetMaintenancesOfAnArticleAsync), ex);
            }

			return await Task.FromResult(maintenances);
		}

		/// <summary>
		/// Returns the plan's checklist items as unanswered entries: status None, no response guid,
		/// and a StatusText holding only the status number. Because ResponseGuid is empty,
		/// InsertOrUpdateChecklist will create an answer for each of these items when saved.
		/// </summary>
		public static async Task<IEnumerable<Checklist>> GetChecklistsOfMaintenanceAsync(Guid maintenanceGuid, Guid maintenancePlanGuid)
		{
			List<Checklist> checklists = new List<Checklist>();
			try
			{
				string strSQL = string.Empty;

				// With no job guid, or with the job's plan given, the checklist is read straight
				// from the plan; otherwise the plan is found through the job in the synced table.
				if (Guid.Empty == maintenanceGuid || Guid.Empty != maintenancePlanGuid)
				{
					// The lOrder alias lets the ORDER BY work the same way in both query forms.
					strSQL = $@"SELECT guid, strBezeichnung, strBemerkung, lTyp, lOrder AS lOrder
									FROM syncCheckliste
									WHERE guidWartungsplan = '{maintenancePlanGuid}'
									ORDER BY lOrder";
				}
				else
				{
					strSQL = $@"SELECT c.guid, c.strBezeichnung, c.strBemerkung, c.lTyp, c.lOrder AS lOrder
									FROM syncCheckliste c JOIN syncWartungsplan wp ON c.guidWartungsplan = wp.guid
																JOIN syncWartungsjournal wj ON wp.guid = wj.guidWartungsplan
									WHERE wj.guid = '{maintenanceGuid}'
									ORDER BY lOrder";
				}

				using SqliteConnection connection = CxDatabase.GetOpenDBConnection;
				using CxDBCommand cmd = new CxDBCommand(strSQL, connection);
				CxDataReader reader = cmd.ExecuteReader();
				
				while (reader.Read())
				{
					// IconIndex equals the item type here, so a type 0 item starts at index 0,
					// which InsertOrUpdateChecklist reads back as status None.
					checklists.Add(new Checklist
					{
						StatusText = ((int)MaintenanceCheckStatus.None).ToString(),
						ResponseGuid = Guid.Empty,
						Guid = reader.GetGuid("guid"),
						MaintenanceCheckStatus = MaintenanceCheckStatus.None,
						Order = reader.GetInt("lOrder"),
						Description = reader.GetString("strBezeichnung"),
						Remark = reader.GetString("strBemerkung"),
						Type = reader.GetInt("lTyp"),
						IconIndex = reader.GetInt("lTyp")
					});
				}
				reader.Close();
			}
            catch (Exception ex)
            {
                CxCommon.HandleError("GetCheclistsOfMaintenanceAsync", ex);
            }

			return await Task.FromResult(checklists);
		}

		/// <summary>
		/// Loads the saved answers of one job: every pending changed answer plus each synced answer
		/// that has no changed copy, ordered by lOrder. UNION ALL keeps all rows; the NOT IN
		/// subquery keeps the same answer from appearing twice.
		/// </summary>
		public static async Task<IEnumerable<Checklist>> GetChecklistResponsesOfMaintenanceAsync(Guid guid)
		{
			List<Checklist> checklists = new List<Checklist>();
			try
			{
				string strSQL = $@"SELECT cr.guid, cr.guidCheckliste, cr.strBezeichnung, cr.strBemerkung AS strBemerkung, cr.strText, cr.lStatus, cr.lOrder AS lOrder, c.lTyp
										FROM syncChecklisteResponseChanged cr JOIN syncCheckliste c ON cr.guidCheckliste = c.guid
										WHERE cr.guidWartungsjournal = '{guid}'
										UNION ALL
										SELECT cr.guid, cr.guidCheckliste, cr.strBezeichnung, cr.strBemerkung AS strBemerkung, cr.strText, cr.lStatus, cr.lOrder AS lOrder, c.lTyp
										FROM syncChecklisteResponse cr JOIN syncCheckliste c ON cr.guidCheckliste = c.guid
										WHERE cr.guidWartungsjournal = '{guid}' AND cr.guid not in (SELECT guid FROM syncChecklisteResponseChanged WHERE guidWartungsjournal = '{guid}')
										ORDER BY lOrder";

				using SqliteConnection connection = CxDatabase.GetOpenDBConnection;
				using CxDBCommand cmd = new CxDBCommand(strSQL, connection);
				CxDataReader reader = cmd.ExecuteReader();

				while (reader.Read())
				{
					// StatusText stores the loaded status number followed by the text as a
					// snapshot; InsertOrUpdateChecklist rebuilds the same string and writes only
					// when it differs. For a type 0 item, IconIndex is status plus 2, so status 1
					// gives index 3, and saving subtracts 2 again to get status 1. Other types
					// take their type number as IconIndex.
					checklists.Add(new Checklist
					{
						StatusText = reader.GetInt("lStatus").ToString() + reader.GetString("strText"),
						ResponseGuid = reader.GetGuid("guid"),
						Guid = reader.GetGuid("guidCheckliste"),
						MaintenanceCheckStatus = (MaintenanceCheckStatus)reader.GetInt("lStatus"),
						Text = reader.GetString("strText"),
						Order = reader.GetInt("lOrder"),
						Description = reader.GetString("strBezeichnung"),
						Remark = reader.GetString("strBemerkung"),
						Type = reader.GetInt("lTyp"),
						IconIndex = reader.GetInt("lTyp") == 0 ? reader.GetInt("lStatus") + 2 : reader.GetInt("lTyp")
					});
				}
				reader.Close();
			}
            catch (Exception ex)
            {
                CxCommon.HandleError("GetCheclistsOfMaintenanceAsync", ex);
            }

			return await Task.FromResult(checklists);
		}

		/// <summary>
		/// Returns the stored text snippets for one checklist item; no ORDER BY is given, so the
		/// order is whatever SQLite returns.
		/// </summary>
		public static async Task<IEnumerable<string>> GetChecklistTextOfChecklistAsync(Guid guid)
		{
			List<string> ckTexts = new List<string>();
			try
			{
				string strSQL = $@"SELECT strText
										FROM syncChecklisteTextbaustein
										WHERE guidCheckliste = '{guid}'";

				using SqliteConnection connection = CxDatabase.GetOpenDBConnection;
				using CxDBCommand cmd = new CxDBCommand(strSQL, connection);
				CxDataReader reader = cmd.ExecuteReader();

				while (reader.Read())
				{
					ckTexts.Add(reader.GetString("strText"));
				}
				reader.Close();
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(nameof(GetChecklistTextOfChecklistAsync), ex);
			}

			return await Task.FromResult(ckTexts);
		}

		/// <summary>
		/// Saves a job as a pending change and returns its guid. Without an active user nothing is
		/// written and the incoming guid is returned unchanged, which is empty for a new job. On an
		/// exception the guid is still returned, even if it was newly assigned and never stored.
		/// </summary>
		public static async Task<Guid> InsertOrUpdate(Maintenance maintenance)
		{
			try
			{
				string strActiveUserGuid = CxSec.GetActiveUser();
				if (string.IsNullOrEmpty(strActiveUserGuid))
				{
					return maintenance.Guid;
				}
				Guid activeUserGuid = new Guid(strActiveUserGuid);

				// The guid is assigned before the delete and insert so both statements, and the
				// caller through the returned value, use the same key.
				if (maintenance.Guid == Guid.Empty)
				{
					maintenance.Guid = Guid.NewGuid();
				}

				using SqliteConnection connection = CxDatabase.GetOpenDBConnection;
				using SqliteTransaction transaction = connection.BeginTransaction();
				// The change table holds at most one row per job guid; any earlier pending change
				// is removed in the transaction that writes the new row, so it stays when the
				// insert fails.
				using (CxDBCommand delete = new CxDBCommand($"DELETE FROM syncWartungsjournalChanged WHERE guid = '{maintenance.Guid}'", connection, transaction)) // delete eventual doUpdate or StatusChanged
					delete.ExecuteNonQuery();
				using SqliteCommand? cmd = connection.CreateCommand();
				cmd.Transaction = transaction;
				cmd.CommandType = CommandType.Text;
				// The action date is formatted into the SQL text by CxDatabase.SqliteDatetime
				// rather than passed as a parameter; the timestamp is set to now and the sync
				// partner column to an empty string.
				cmd.CommandText = $@"INSERT INTO syncWartungsjournalChanged 
										(guid, guidArtikel, guidWartungsplan, guidErfassungContact, guidVerantwContact, strBezeichnung, strBemerkung, 
										curKosten, dblArbeitszeit, dtAktion, lStatus, dtTimestamp, strCxSyncPartner)
									VALUES	(@guid, @guidArtikel, @guidWartungsplan, @guidErfassungContact, @guidVerantwContact, @strBezeichnung, @strBemerkung,        
										@curKosten, @dblArbeitszeit, {CxDatabase.SqliteDatetime(maintenance.Date)},   @lStatus, {CxDatabase.SQL_DATETIME_NOW}, '')";

				cmd.Parameters.AddWithValue("@guid", maintenance.Guid);
				cmd.Parameters.AddWithValue("@guidArtikel", maintenance.ArticleGuid);
				cmd.Parameters.AddWithValue("@guidWartungsplan", maintenance.Maintenanceplan.Guid);
				// The registering contact is always the user saving now, whatever the loaded entry
				// showed.
				cmd.Parameters.AddWithValue("@guidErfassungContact", activeUserGuid);
				cmd.Parameters.AddWithValue("@guidVerantwContact", maintenance.ResponsibleGuid);
				// Null or empty description and remark are turned into empty strings before
				// CxDatabase.PSQL; the description call also passes 254.
				cmd.Parameters.AddWithValue("@strBezeichnung", CxDatabase.PSQL(!String.IsNullOrEmpty(maintenance.Description) ? maintenance.Description : string.Empty, 254));
				cmd.Parameters.AddWithValue("@strBemerkung", CxDatabase.PSQL(!String.IsNullOrEmpty(maintenance.Remark) ? maintenance.Remark : string.Empty));
				cmd.Parameters.AddWithValue("@curKosten", maintenance.Cost);
				cmd.Parameters.AddWithValue("@dblArbeitszeit", maintenance.WorkingTime);
				cmd.Parameters.AddWithValue("@lStatus", (int)maintenance.MaintenanceStatus);
				cmd.ExecuteNonQuery();
				// If any earlier statement throws, the transaction is disposed without commit and
				// the delete is rolled back with the insert.
				transaction.Commit();
			}
            catch (Exception ex)
            {
                CxCommon.HandleError(nameof(InsertOrUpdate), ex);
            }

			return await Task.FromResult(maintenance.Guid);
		}

		/// <summary>
		/// Saves one checklist answer into the change table, but only when the answer is new or its
		/// status or text differ from what was loaded.
		/// </summary>
		public static void InsertOrUpdateChecklist(Checklist checklist)
		{
			try
			{
				// create checklisteResponse
				MaintenanceCheckStatus maintenanceCheckStatus = MaintenanceCheckStatus.None;
				// The status is recovered from IconIndex: an index of 4 gives status 2, and any
				// index below 2 gives None.
				if(checklist.IconIndex >= 2)
				{
					maintenanceCheckStatus = (MaintenanceCheckStatus)(checklist.IconIndex - 2);
				}

				// create checkliste response if checkliste has changed or is new
				if (checklist.StatusText != ((int)maintenanceCheckStatus).ToString() + checklist.Text || checklist.ResponseGuid == Guid.Empty)
				{
					if (checklist.ResponseGuid == Guid.Empty)
					{
						// The new response guid is stored on the passed object, so a later save of
						// the same item replaces this change row instead of adding another.
						checklist.ResponseGuid = Guid.NewGuid();
					}

					using SqliteConnection connection = CxDatabase.GetOpenDBConnection;
					using SqliteTransaction transaction = connection.BeginTransaction();
					// The change table holds at most one row per answer guid, so an earlier
					// pending change is removed, in the transaction that inserts the new one.
					using (CxDBCommand delete = new CxDBCommand($"DELETE FROM syncChecklisteResponseChanged WHERE guid = '{checklist.ResponseGuid}'", connection, transaction)) // delete eventual doUpdate or StatusChanged
						delete.ExecuteNonQuery();
					using SqliteCommand? cmd = connection.CreateCommand();
					cmd.Transaction = transaction;
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = $@"INSERT INTO syncChecklisteResponseChanged 
											(guid, guidCheckliste, guidWartungsjournal, strBezeichnung, strBemerkung, strText, lStatus, lOrder, dtTimestamp, strCxSyncPartner)
										VALUES	
											(@guid, @guidCheckliste, @guidWartungsjournal, @strBezeichnung, @strBemerkung, @strText, @lStatus, @lOrder, {CxDatabase.SQL_DATETIME_NOW}, '')";

					cmd.Parameters.AddWithValue("@guid", checklist.ResponseGuid);
					cmd.Parameters.AddWithValue("@guidCheckliste", checklist.Guid);
					// Neither read method in this class sets MaintenanceGuid, so the caller fills
					// it before saving.
					cmd.Parameters.AddWithValue("@guidWartungsjournal", checklist.MaintenanceGuid);
					cmd.Parameters.AddWithValue("@strBezeichnung", CxDatabase.PSQL(!String.IsNullOrEmpty(checklist.Description) ? checklist.Description : string.Empty, 254));
					cmd.Parameters.AddWithValue("@strBemerkung", CxDatabase.PSQL(!String.IsNullOrEmpty(checklist.Remark) ? checklist.Remark : string.Empty));
					cmd.Parameters.AddWithValue("@strText", CxDatabase.PSQL(!String.IsNullOrEmpty(checklist.Text) ? checklist.Text : string.Empty, 254));
					cmd.Parameters.AddWithValue("@lStatus", (int)maintenanceCheckStatus);
					// The item's order is written with the answer, so
					// GetChecklistResponsesOfMaintenanceAsync can sort answers without the plan.
					cmd.Parameters.AddWithValue("@lOrder", checklist.Order);
					cmd.ExecuteNonQuery();
					transaction.Commit();
				}
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(nameof(InsertOrUpdateChecklist), ex);
			}
		}

		// deletes planned entries and sets an doDelete entry; false if that failed
		public static bool DeletePlannedMaintenanceOfArticle(Guid guid)
		{
			// Both deletes run through CxDatabase.ExecSQL outside any transaction, separately from
			// the insert below, so if the insert fails the rows are already gone.
			try
			{
				CxDatabase.ExecSQL($"DELETE FROM syncWartungsjournal WHERE guid = '{guid}' ");
				CxDatabase.ExecSQL($"DELETE FROM syncWartungsjournalChanged WHERE guid = '{guid}'");

				using SqliteConnection connection = CxDatabase.GetOpenDBConnection;
				using SqliteCommand? cmd = connection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				// The marker row identifies the job only by its guid: article, plan and contact
				// guids are empty, the description is 'doDelete', the status is 0, and both dates
				// are set to now.
				cmd.CommandText = $@"INSERT INTO syncWartungsjournalChanged 
											(guid, guidArtikel, guidWartungsplan, guidErfassungContact, strBezeichnung, strBemerkung, curKosten, dblArbeitszeit, lStatus, dtAktion, dtTimestamp, strCxSyncPartner)
										VALUES
											(@guid, @guidEmpty, @guidEmpty,			@guidEmpty,			'doDelete',		'',           0.0,       0.0,            0,       {CxDatabase.SQL_DATETIME_NOW},		{CxDatabase.SQL_DATETIME_NOW},   '')";

				cmd.Parameters.AddWithValue("@guid", guid);
				cmd.Parameters.AddWithValue("@guidEmpty", Guid.Empty);
				cmd.ExecuteNonQuery();
				// True is returned only after both deletes and the marker insert ran without an
				// exception.
				return true;
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(nameof(DeletePlannedMaintenanceOfArticle), ex);
				// Any failure is reported first and then signalled to the caller as false.
				return false;
			}
		}
    }
}
