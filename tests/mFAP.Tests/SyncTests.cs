using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using CxSyncGateway;
using mFAP.Models;
using mFAP.Services;
using ObvaZo.Mobile.CxPool;
using ObvaZo.Mobile.CxPool.CxSync;
using ObvaZo.Mobile.CxPool.ViewModels.CxSync;
using ObvaZo.Mobile.CxPool.Views.CxSync;
using WinFAPNames;
using Xamarin.Forms;
using Xunit;

namespace mFAP.Tests
{
    // Jobs 11 and 15: the sync with the gateway (its stand-in on a free port), the desktop side played by the test.
    // The device syncs when "sync now" asks (interval inactive), so each test knows which sync it waits for.
    public sealed class SyncTests : IAsyncLifetime
    {
        const string Mandat = "M1", Password = "mandat-pw", Desktop = "DESKTOP";
        const int Full = 1, Delta = 3, Package = 4, Event = 6;
        const string Hose = "A0000000-0000-4000-8000-000000000001", Ladder = "A0000000-0000-4000-8000-000000000002";

        static readonly HttpClient http = new HttpClient();
        readonly GatewayServer gateway = new GatewayServer(Directory.CreateTempSubdirectory("gateway-").FullName);
        AppHarness app;

        // The app with the device's sync settings pointing at the gateway, saved as the settings page saves them.
        public async Task InitializeAsync()
        {
            gateway.Start();
            app = await AppHarness.Start();
            await app.OnMain(() => new MandatConfigData
                { Url = "http://127.0.0.1", Port = gateway.Port, Mandat = Mandat, Password = Password, ToPartnerID = Desktop, IntervalIndex = 0 }.SaveData());
        }

        // Ends the app between two syncs, so that no import of it goes on into the next test.
        public async Task DisposeAsync()
        {
            await SyncEnded();
            app.Dispose();
            gateway.Stop();
        }

        static string Device => new MandatConfigData().MyPartnerID;

        static string Table(string name, params string[] rows) => $"<CxSyncTable><Table NeedAck=\"1\">{name}{string.Concat(rows)}</Table></CxSyncTable>";

        static string Row(string op, params string[] fields) => $"<Row CxSyncOp=\"{op}\">{string.Concat(fields)}</Row>";

        static string Key(string guid) => $"<Field Name=\"guid\" ADOType=\"72\" IsPKey=\"1\">{guid}</Field>";

        static string Text(string name, string value) => $"<Field Name=\"{name}\" ADOType=\"202\">{value}</Field>";

        // The desktop side puts a file for the device: its XML as the one entry of a zip with the mandat password.
        async Task Put(string table, long fileIndex, int type, string xml, string password = Password)
        {
            string dir = Directory.CreateTempSubdirectory("put-").FullName;
            File.WriteAllText(Path.Combine(dir, table + ".xml"), xml);
            CxZip.DoZip(Path.Combine(dir, "file.zip"), new[] { Path.Combine(dir, table + ".xml") }, password);
            string url = $"{gateway.Url}/cxsyncapi/putdata/{Mandat}/{Desktop}/{Uri.EscapeDataString(Device)}/{table}/{fileIndex}/{type}";
            (await http.PutAsync(url, new ByteArrayContent(File.ReadAllBytes(Path.Combine(dir, "file.zip"))))).EnsureSuccessStatusCode();
        }

        // The desktop side gets the newest file the device exported for a table (its XML), or null.
        async Task<string> Fetch(string table)
        {
            XElement listing = XElement.Parse(XElement.Parse(await http.GetStringAsync($"{gateway.Url}/cxsyncapi/checkdata/{Mandat}/{Desktop}/{table}/0")).Value);
            XElement newest = listing.Elements().OrderBy(f => (long)f.Attribute("id")).LastOrDefault();
            if (newest == null)
                return null;
            string dir = Directory.CreateTempSubdirectory("fetch-").FullName;
            string zip = Path.Combine(dir, "file.zip");
            File.WriteAllBytes(zip, Convert.FromBase64String(XElement.Parse(await http.GetStringAsync($"{gateway.Url}/cxsyncapi/getdata/{newest.Attribute("id").Value}")).Value));
            CxZip.DoUnzip(zip, dir, Password, out List<string> files);
            return File.ReadAllText(Assert.Single(files));
        }

        // A value of the app's database, as its own lookups read it (null for no row).
        static string Value(string select, string from, string where = "")
            => CxDatabase.DBLookup(select, from, where, out object value) ? value.ToString() : null;

        static async Task Until(Func<Task<bool>> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!await condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("The sync did not get there");
                await Task.Delay(250);
            }
        }

        static Task Until(Func<bool> condition) => Until(() => Task.FromResult(condition()));

        // The sync has ended, its imports too.
        static Task SyncEnded()
        {
            BackgroundJob job = CxSync.GetCxSync().GetBackgroundJob();
            return Until(() => job.SyncStatus != BackgroundJob.ESyncStatus.Pending && !job.GetImportJobProcessingPending());
        }

        [Fact]
        public async Task TheDesktopsFilesAreImportedAndAJournalEntrySavedInTheAppComesBackAsAnExportFile()
        {
            const string user = "B0000000-0000-4000-8000-000000000001", salt = "0123456789ABCDE";
            await Put("syncArtikel", 1, Full, Table("syncArtikel", Row("I", Key(Hose), Text("strArtikel", "Hose 20 m"))));
            await Put("syncCxLic", 1, Full, Table("syncCxLic", Row("I", Text("strLicense", License.WINFAP_MOBILE_CXMATERIAL))));
            await Put("CxSecUser", 1, Full, Table("CxSecUser", Row("I", Text("strUserID", user), Text("strNameHint", "tester"),
                Text("strPassword", CxCrypt.HashSha512(salt + user.ToLower() + "pw") + salt))));
            CxSync.GetCxSync().SyncNow();

            await Until(() => Value("strArtikel", "syncArtikel", $"guid = '{Hose}'") == "Hose 20 m" && Value("COUNT(*)", "CxSecUser") == "1"
                && Value("COUNT(*)", "syncCxLic") == "1");
            Assert.True(CxLic.IsLicValid(License.WINFAP_MOBILE_CXMATERIAL));
            Assert.False(CxLic.IsLicValid(License.WINFAP_MOBILE_CXMAINTENANCE));

            await app.OnMain(() =>
            {
                Assert.Equal(CxSec.LoginResult.Login_Done, CxSec.CheckLogin("tester", "pw", out _));
                JournalService.InsertOrUpdate(new Journal { Article = new Article { Guid = new Guid(Hose) }, Date = DateTime.Now, Description = "Pressure test passed \U0001F692" });
            });
            CxSync.GetCxSync().SyncNow();

            await Until(async () => (await Fetch("syncArtikeljournalChanged"))?.Contains("Pressure test passed \U0001F692") == true);
            // The files asked for an ack: the device sends its acks as syncCxAck_t.
            Assert.Contains("syncArtikel", await Fetch("syncCxAck_t"));
        }

        [Fact]
        public async Task ADeltaFileUpdatesAndDeletesRows_AFileIndexThatBreaksTheChainAsksTheDesktopForAFullFile()
        {
            await Put("syncArtikel", 1, Full, Table("syncArtikel", Row("I", Key(Hose), Text("strArtikel", "Hose")), Row("I", Key(Ladder), Text("strArtikel", "Ladder"))));
            await Put("syncArtikel", 2, Delta, Table("syncArtikel", Row("U", Key(Hose), Text("strArtikel", "Hose 20 m")), Row("D", Key(Ladder))));
            CxSync.GetCxSync().SyncNow();
            await Until(() => Value("llFileIndex", "CxSyncImport", "strTableName = 'syncArtikel'") == "2");
            Assert.Equal(Hose + "|Hose 20 m", Value("group_concat(guid || '|' || strArtikel)", "syncArtikel"));

            // Index 3 is missing: the device takes the table up to index 2 again and asks the desktop to send it anew.
            await Put("syncArtikel", 4, Delta, Table("syncArtikel", Row("I", Key(Ladder), Text("strArtikel", "Ladder"))));
            CxSync.GetCxSync().SyncNow();
            await Until(() => Value("MIN(llFileIndex)", "syncCxAck_s", "strTableName = 'syncArtikel'") == "-1");
            Assert.Equal(Hose + "|Hose 20 m", Value("group_concat(guid || '|' || strArtikel)", "syncArtikel"));
            CxSync.GetCxSync().SyncNow();
            await Until(async () => (await Fetch("syncCxAck_t"))?.Contains("<Field Name=\"llFileIndex\" ADOType=\"20\">-1</Field>") == true);
        }

        [Fact]
        public async Task AFileWithAnotherPasswordIsNotImportedAndTheUserIsTold()
        {
            await Put("syncArtikel", 1, Full, Table("syncArtikel", Row("I", Key(Hose), Text("strArtikel", "Hose"))), "another-pw");
            CxSync.GetCxSync().SyncNow();
            await Until(() => app.Log.Contains("Falsches Passwort!"));
            await SyncEnded();

            Assert.Equal("0", Value("COUNT(*)", "syncArtikel"));
            // Not taken for a broken file: no new start of the table is asked for.
            Assert.Equal("0", Value("COUNT(*)", "syncCxAck_s", "strTableName = 'syncArtikel'"));
        }

        [Fact]
        public async Task EventsDoWhatTheyAskAndAPackageFileIsInstalledAtTheNextStart()
        {
            const string package = "com.example_mfap_11.0.1.0";
            CxSync.GetCxSync().SyncNow();
            await Until(async () => await Fetch("syncCxDataLogger") != null);

            // Sent in the order of their gateway ids, not of their names: one sync does both.
            await Put("syncEvent_ReInitializePartner", 1, Event, "<CxSyncEvent><Event Eventname=\"ReInitializePartner\" Version=\"1\">now</Event></CxSyncEvent>");
            await Put("syncEvent_MakeScreenshot", 1, Event, "<CxSyncEvent><Event Eventname=\"MakeScreenshot\" Version=\"1\">now</Event></CxSyncEvent>");
            await Put("syncApkFile_" + package, 1, Package,
                $"<CxSyncInstallPackage><File Filename=\"{package}\" Extension=\".apk\">{Convert.ToBase64String(new byte[] { 0x50, 0x4B, 3, 4 })}</File></CxSyncInstallPackage>");
            CxSync.GetCxSync().SyncNow();

            // The screenshot goes to the desktop; after ReInitializePartner each table goes anew as a full file.
            await Until(async () => (await Fetch("syncScreenshot"))?.Contains("<Field Name=\"imgGIF\" ADOType=\"128\">iVBOR") == true);
            string logger = await Fetch("syncCxDataLogger");
            Assert.Contains("Event File 'ReInitializePartner' downloaded.", logger);
            Assert.Contains("Description=\"FullFile_Mandatory\"", logger);
            await SyncEnded();
            Assert.Equal(BackgroundJob.ESyncStatus.InstallPending, CxSync.GetCxSync().GetSyncStatus());

            app.Dispose();
            app = await AppHarness.Start(app.DataFolder);
            await app.WaitForLog("START act=android.intent.action.INSTALL_PACKAGE dat=content://com.example.mfap.fileprovider" + Path.Combine(app.DataFolder, "files", package + ".apk"));
        }

        // Closing the app stops the sync: the tables waiting in the import slots end without importing, and the app ends.
        [Fact]
        public async Task ClosingTheAppWhileImportsArePendingEndsItAndImportsNoMore()
        {
            await Put("syncContact", 1, Full, Table("syncContact", Row("I", Key(Hose), Text("strContact", "John Miller"))));
            await Put("syncArtikel", 1, Full, Table("syncArtikel", Row("I", Key(Hose), Text("strArtikel", "Hose"))));
            var page = (AdvancedOptionsPage)await app.GoTo("//cxSync/advanceOptions/advanceOptionsPage");
            CxSync.GetCxSync().SyncNow();

            // The sync hands each import table to one of the import slots (syncContact to the first five, syncArtikel
            // waits for a free one): the user closes the app as soon as they are queued.
            BackgroundJob job = CxSync.GetCxSync().GetBackgroundJob();
            await Until(() => job.GetImportJobProcessingPending());
            app.Answer(true);
            await app.OnMain(() => page.FindByName<Button>("closeApplicationButton").SendClicked());
            await LibraryPagesTests.Ended(app);
            Assert.Equal("0", Value("COUNT(*)", "syncContact"));
            Assert.Equal("0", Value("COUNT(*)", "syncArtikel"));
        }

        [Fact]
        public async Task TheStatusPageRunsSyncNowAndShowsTheLastImportAndTheImportDetails()
        {
            await Put("syncArtikel", 1, Full, Table("syncArtikel", Row("I", Key(Hose), Text("strArtikel", "Hose"))));
            var page = (StatusPage)await app.GoTo("//cxSync/status/statusPage");
            await app.OnMain(() => PersonSteps.Click(page, "RefreshToolBarItem"));

            await Until(() => Value("llFileIndex", "CxSyncImport", "strTableName = 'syncArtikel'") == "1");
            DateTime lastImport = DateTime.Parse(Value("MAX(dtTimestamp)", "CxSyncImport"));
            await Until(() => app.OnMain(() => page.FindByName<Label>("lastImportValue").Text == lastImport.ToShortDateString() + " " + lastImport.ToShortTimeString()
                && page.FindByName<Label>("statusLabel").Text == "Connected, ready"));
            Assert.Equal(typeof(CxSync).Assembly.GetName().Version.ToString(), await app.OnMain(() => page.FindByName<Label>("versionValue").Text));

            await app.OnMain(() => PersonSteps.Click(page, "ImportDetailToolBarItem"));
            var details = (ImportDetailPage)await app.Modal();
            var slots = (IEnumerable<ImportDetailViewModel>)await app.OnMain(() => details.FindByName<ListView>("ImportDetailViewModelsListView").ItemsSource);
            Assert.Equal(5, slots.Count(slot => slot.File == "-/-"));
        }
    }
}
