/*
 * Reads and writes article journal entries in the local database, with edits queued rather than
 * written back to the synchronized table. GetJournal loads one full entry from a table the caller
 * names, and GetJournalsOfAnArticleAsync lists an article's entries by merging synchronized rows
 * with queued ones. InsertOrUpdate and DeleteJournalOfArticle both write into
 * syncArtikeljournalChanged, so the pending row for a guid always takes over from the synchronized
 * row with the same guid. Every method catches its own exceptions, passes them to
 * CxCommon.HandleError and returns a default value instead of throwing.
 */
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.Resx;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace mFAP.Services
{
    public class JournalService
    {
        /// <summary>
        /// Loads one journal entry by guid from the table named in tableName, together with fields
        /// from the entry's article and article type.
        /// </summary>
        public static async Task<Models.Journal> GetJournal(Guid guid, string tableName)
        {
            // This empty Journal is what the caller gets when an exception occurs, which differs
            // from the null returned for a guid with no row.
            Models.Journal journal = new Models.Journal();
            try
            {
                // tableName goes into the FROM clause unchanged, so it must name a table with the
                // journal columns used here. Because both joins are inner joins, an entry whose
                // article or article type row is missing yields no row and the method returns
                // null.
                string sql = $"SELECT j.strBezeichnung, j.strBemerkung, j.curKosten, j.dblArbeitszeit, j.dblBetriebsstunden, j.dblMenge, j.dtAktion,\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\ta.fForeignArtikel, t.fCountable, t.lArtikeltypID, j.guidArtikel\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\tFROM {tableName} j \n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\t\tJOIN syncArtikel a ON a.guid = j.guidArtikel\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\t\tJOIN syncArtikeltyp t ON t.guid = a.guidArtikeltyp\n" +
                                            $"\t\t\t\t\t\t\t\t\t\t\t\tWHERE j.guid = '{guid}'";

                using (var conn = CxDatabase.GetOpenDBConnection)
                using (var cmd = new CxDBCommand(sql, conn))
                {
                    var reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        // Only the journal's own columns are copied; the joined article and type
                        // columns, and Synchronized and Article, are not set here.
                        journal = new Models.Journal
                        {
                            Guid = guid,
                            Description = reader.GetString("strBezeichnung"),
                            Remark = reader.GetString("strBemerkung"),
                            Cost = reader.GetDouble("curKosten"),
                            WorkingHours = reader.GetDouble("dblArbeitszeit"),
                            OperatingHours = reader.GetDouble("dblBetriebsstunden"),
                            Quantity = reader.GetDouble("dblMenge"),
                            Date = reader.GetDateTime("dtAktion")
                        };
                    }
                    else
                    {
                        // The reader is closed on this path as well, because the early return
                        // skips the Close below.
                        reader.Close();
                        return null;
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("GetJournal", ex);
            }
            // All work above runs synchronously, so the returned task is already complete when the
            // caller receives it.
            return await Task.FromResult(journal);
        }

        /// <summary>
        /// Queues a new or edited journal entry by replacing any pending change for the same guid
        /// in syncArtikeljournalChanged. The synchronized table is left untouched, and the list
        /// query later shows the pending row in its place.
        /// </summary>
        public static void InsertOrUpdate(Models.Journal journal)
        {
            try
            {
                var userId = CxSec.GetActiveUser();
                // With no active user nothing is written and no error is reported, because the
                // user id is stored as guidErfassungContact.
                if (!string.IsNullOrEmpty(userId))
                {
                    Guid guidUser = new Guid(userId);

                    // An empty guid marks a new entry. The generated guid is written back into the
                    // caller's object, so after the call the caller holds the key of the row that
                    // was inserted.
                    if (journal.Guid == Guid.Empty)
                        journal.Guid = Guid.NewGuid();

                    using (var conn = CxDatabase.GetOpenDBConnection)
                    using (var transaction = conn.BeginTransaction())
                    {
                        // An earlier queued change is deleted in the transaction that writes the
                        // new one, so it stays when the insert fails.
                        using (var delete = new CxDBCommand($"DELETE FROM syncArtikeljournalChanged WHERE guid = '{journal.Guid}' ", conn, transaction))
                            delete.ExecuteNonQuery();

                        using (var command = conn.CreateCommand())
                        {
                            command.Transaction = transaction;
                            command.CommandType = System.Data.CommandType.Text;
                            // dtAktion comes from the entry's Date through
                            // CxDatabase.SqliteDatetime, while dtTimestamp is the local time at
                            // insert with fractional seconds. strCxSyncPartner starts out empty.
                            command.CommandText = $"INSERT INTO syncArtikeljournalChanged \n" +
                                        $"\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(guid, guidArtikel, guidErfassungContact, strBezeichnung, strBemerkung, curKosten, dblArbeitszeit, \n" +
                                        $"\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tdblBetriebsstunden, dblMenge, dtAktion, dtTimestamp, strCxSyncPartner) \n" +
                                        $"\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tVALUES\t(@guid, @guidArtikel, @guidErfassungContact, @strBezeichnung, @strBemerkung, @curKosten, @dblArbeitszeit, \n" +
                                        $"\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t@dblBetriebsstunden, @dblMenge, {CxDatabase.SqliteDatetime(journal.Date)}, STRFTIME('%Y-%m-%d %H:%M:%f', 'NOW', 'LOCALTIME'), '')";

                            command.Parameters.AddWithValue("@guid", journal.Guid);
                            // journal.Article must be set, because its Guid is read here and a
                            // null Article would throw, end up in HandleError and leave nothing
                            // committed.
                            command.Parameters.AddWithValue("@guidArtikel", journal.Article.Guid);
                            command.Parameters.AddWithValue("@guidErfassungContact", guidUser);
                            // A null or empty Description or Remark becomes an empty string before
                            // it goes through CxDatabase.PSQL.
                            command.Parameters.AddWithValue("@strBezeichnung", CxDatabase.PSQL(!string.IsNullOrEmpty(journal.Description) ? journal.Description : string.Empty, 254));
                            command.Parameters.AddWithValue("@strBemerkung", CxDatabase.PSQL(!string.IsNullOrEmpty(journal.Remark) ? journal.Remark : string.Empty, 0));
                            command.Parameters.AddWithValue("@curKosten", journal.Cost);
                            command.Parameters.AddWithValue("@dblArbeitszeit", journal.WorkingHours);
                            command.Parameters.AddWithValue("@dblBetriebsstunden", journal.OperatingHours);
                            command.Parameters.AddWithValue("@dblMenge", journal.Quantity);
                            command.ExecuteNonQuery();
                        }
                        // The delete and the insert take effect only together, here, after both
                        // have succeeded.
                        transaction.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("InsertOrUpdate", ex);
            }
        }

        /// <summary>
        /// Lists an article's journal entries, newest first, and marks each one as synchronized (1)
        /// or pending (0).
        /// </summary>
        public static async Task<IEnumerable<Models.Journal>> GetJournalsOfAnArticleAsync(Guid artikelGuid)
        {
            var journalEntries = new List<Models.Journal>();
            try
            {
                // A synchronized row is shown only when no pending row has its guid, so an edited
                // entry appears once, in its pending form. For example, if synchronized rows A and
                // B exist and A has been edited, the result is B marked 1 and A marked 0. Deletion
                // markers carry an empty guidArtikel, so they never match an article here, while
                // the NOT IN still hides the synchronized row they refer to.
                var sql = $@"SELECT 1 as synchronized, guid, dtAktion, strBezeichnung, strBemerkung
									FROM syncArtikeljournal
									WHERE guidArtikel = '{artikelGuid}' AND guid not in (SELECT guid FROM syncArtikeljournalChanged)
									UNION
									SELECT 0 as synchronized, guid, dtAktion, strBezeichnung, strBemerkung
									FROM syncArtikeljournalChanged
									WHERE guidArtikel = '{artikelGuid}'
									ORDER BY dtAktion DESC";

                using (var conn = CxDatabase.GetOpenDBConnection)
                using (var cmd = new CxDBCommand(sql, conn))
                {
                    var reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Only the fields a list needs are filled in; cost, hours and quantity
                        // keep their defaults.
                        journalEntries.Add(new Models.Journal
                        {
                            Synchronized = reader.GetBool("synchronized"),
                            Guid = reader.GetGuid("guid"),
                            Date = reader.GetDateTime("dtAktion"),
                            Description = reader.GetString("strBezeichnung"),
                            Remark = reader.GetString("strBemerkung")
                        });
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("GetJournalsOfAnArticleAsync", ex);
            }
            // On an exception the entries read so far are returned, which may be none.
            return await Task.FromResult(journalEntries);
        }

        /// <summary>
        /// Removes a journal entry locally and queues its deletion as a marker row in
        /// syncArtikeljournalChanged.
        /// </summary>
        public static void DeleteJournalOfArticle(Guid guid)
        {
            try
            {
                // Both the synchronized row and any pending edit are removed, so the marker
                // inserted below becomes the only row with this guid.
                CxDatabase.ExecSQL($"DELETE FROM syncArtikeljournal WHERE guid = '{guid}' ");
                CxDatabase.ExecSQL($"DELETE FROM syncArtikeljournalChanged WHERE guid = '{guid}' ");

                using (var conn = CxDatabase.GetOpenDBConnection)
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandType = System.Data.CommandType.Text;
                        // The marker is a row with the entry's guid, the description 'doDelete',
                        // an empty remark, zero amounts, and the current local time as both action
                        // date and timestamp.
                        command.CommandText = $"INSERT INTO syncArtikeljournalChanged \n" +
                                    $"\t\t\t\t\t\t\t\t(guid, guidArtikel, guidErfassungContact, strBezeichnung, strBemerkung, curKosten, dblArbeitszeit, dblBetriebsstunden, dblMenge, dtAktion, dtTimestamp, strCxSyncPartner)\n" +
                                    $"\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tVALUES\t(@guid, @guidEmpty, @guidEmpty,\t\t\t\t'doDelete',    '',           0.0,        0.0,            0.0,                0.0,\t\tSTRFTIME('%Y-%m-%d %H:%M:%f', 'NOW', 'LOCALTIME'),\tSTRFTIME('%Y-%m-%d %H:%M:%f', 'NOW', 'LOCALTIME'),\t\t'')";

                        command.Parameters.AddWithValue("@guid", guid);
                        // The empty guid stands in for both the article and the user, so the
                        // marker matches no article in GetJournalsOfAnArticleAsync. This method
                        // does not check for an active user, unlike InsertOrUpdate.
                        command.Parameters.AddWithValue("@guidEmpty", Guid.Empty);
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("DeleteJournalOfArticle", ex);
            }
        }
    }
}
