using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using ObvaZo.Mobile.CxPool;
using ObvaZo.Mobile.CxPool.CxSync;
using Xamarin.Forms;
using Xunit;

namespace mFAP.Tests
{
    // Job 1: the start, as the launcher does it.
    public class StartTests
    {
        static List<string> Rows(string sql)
        {
            var rows = new List<string>();
            // Opens its own connection straight to the database file.
            using (var con = new SqliteConnection("Filename=" + CxDatabase.FullDatabasePath))
            {
                con.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, con))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                        rows.Add(string.Join("|", reader.GetValue(0), reader.GetValue(1), reader.GetValue(2), reader.GetValue(3)));
            }
            return rows;
        }

        [Fact]
        public async Task StartCreatesTheDatabaseStartsTheSyncServiceAndShowsAppShell_ASecondStartUpgradesNothing()
        {
            // Ordered by app name, so CxPool comes before mFAP.
            const string versions = "SELECT strAppName, strVersion, strDBVersion, dtTimestamp FROM CxSystem ORDER BY strAppName";
            string folder;
            List<string> created;
            using (AppHarness app = await AppHarness.Start())
            {
                folder = app.DataFolder;
                Assert.Equal(Path.Combine(folder, "db", "CxDatabase.db3"), CxDatabase.FullDatabasePath);
                Assert.True(CxDatabase.IsReady);
                Assert.True(CxDatabase.IsNewDBInstalled);
                // Kept so the second start can be compared with it. The same versions and
                // timestamps show that nothing was upgraded.
                created = Rows(versions);
                Assert.Collection(created, r => Assert.StartsWith("CxPool|", r), r => Assert.StartsWith("mFAP|", r));
                // A table registered with version 1100 and lOrder and llFileIndex still at 0,
                // meaning no file has been imported yet.
                Assert.Contains("syncArtikel|1100|0|0", Rows("SELECT strTableName, strVersion, lOrder, llFileIndex FROM CxSyncImport"));
                Assert.Contains("syncArtikelChanged|1100|0|0", Rows("SELECT strTableName, strVersion, lOrder, llFileIndex FROM CxSyncExport"));
                Assert.IsType<AppShell>(await app.OnMain(() => Application.Current.MainPage));

                // The sync's start asks the user for the storage permissions the manifest declares.
                await app.WaitForLog("requestPermissions android.permission.READ_EXTERNAL_STORAGE, android.permission.WRITE_EXTERNAL_STORAGE (123)");
                // The service's timer runs the sync job; with no gateway set up there is no connection.
                await app.WaitForLog("Foreground service CxSyncService");
                await app.WaitForLog("BackgroundJobProcessing now running 1");
                Assert.Equal(BackgroundJob.ESyncStatus.NoConnection, CxSync.GetCxSync().GetSyncStatus());
            }

            // The same data folder, so this start finds the database the first start created.
            using (AppHarness app = await AppHarness.Start(folder))
            {
                Assert.True(CxDatabase.IsReady);
                Assert.False(CxDatabase.IsNewDBInstalled);
                Assert.Equal(created, Rows(versions));
                Assert.IsType<AppShell>(await app.OnMain(() => Application.Current.MainPage));
            }
        }
    }
}
