using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using CxSyncGateway;
using Microsoft.Data.Sqlite;
using ObvaZo.Mobile.CxPool;
using ObvaZo.Mobile.CxPool.CxSync;
using ObvaZo.Mobile.CxPool.Views.Authenticator;
using ObvaZo.Mobile.CxPool.Views.CxSync;
using ObvaZo.Mobile.CxPool.Views.DBMaintenance;
using ObvaZo.Mobile.VelroZa.Views.Authenticator;
using OtpNet;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace mFAP.Tests
{
    // The library's pages as mFAP shows them: sync settings, device, advanced options, authenticator, DB query,
    // LogonPage, and App's check timer.
    public class LibraryPagesTests
    {
        static List<string> Rows(string sql)
        {
            var rows = new List<string>();
            using (var con = new SqliteConnection("Filename=" + CxDatabase.FullDatabasePath))
            {
                con.Open();
                using (var cmd = new SqliteCommand(sql, con))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue)));
            }
            return rows;
        }

        static void Exec(string sql) => Rows(sql);

        // What the camera sees next (stubs/ZXing.Net.Mobile.Forms).
        static void Camera(AppHarness app, string code)
        {
            string file = Path.Combine(app.DataFolder, "camera.txt");
            File.WriteAllText(file, code + "\n");
            Environment.SetEnvironmentVariable("MFAP_CAMERA", file);
        }

        static IEnumerable<T> All<T>(Element element)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                if (child is T found)
                    yield return found;
                foreach (T inner in All<T>(child))
                    yield return inner;
            }
        }

        static List<string> Texts(Element page) => All<Label>(page).Select(l => l.Text).ToList();

        static void Tap(ToolbarItem item) => ((IMenuItemController)item).Activate();

        // The page on top of the modal stack (in its NavigationPage), or null.
        static Page Top()
        {
            Page modal = Shell.Current.Navigation.ModalStack.LastOrDefault();
            return (modal as NavigationPage)?.CurrentPage ?? modal;
        }

        static async Task<T> Until<T>(AppHarness app, Func<T> value)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            T result;
            while (EqualityComparer<T>.Default.Equals(result = await app.OnMain(value), default(T)))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException();
                await Task.Delay(100);
            }
            return result;
        }

        const string Salt = "0123456789ABCDE";

        // A user as the gateway delivers it: the new (Cx440, SHA-512) or the old (MD5) password hash.
        static void AddUser(string userID, string password, bool oldHash = false)
        {
            string hash = oldHash
                ? Salt + Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(Salt + userID.ToLower() + password)))
                : "Cx440" + Convert.ToBase64String(SHA512.HashData(Encoding.UTF8.GetBytes(Salt + userID.ToLower() + password))) + Salt;
            Exec($"INSERT INTO CxSecUser (strUserID, strNameHint, strPassword) VALUES ('{userID}', '', '{hash}')");
        }

        static async Task Ended(AppHarness app)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            try
            {
                while (DateTime.Now < end)
                {
                    await app.OnMain(() => { });
                    await Task.Delay(100);
                }
            }
            catch (InvalidOperationException)
            {
                return;   // the launcher has ended
            }
            throw new TimeoutException("The app did not end");
        }

        static List<AlertArguments> Alerts(AppHarness app) => app.Shown.OfType<AlertArguments>().ToList();

        // The device's sync settings pointing at the gateway stand-in (its partner is HOST), no automatic sync.
        static Task PointAt(AppHarness app, GatewayServer gateway) => app.OnMain(() =>
            new MandatConfigData { Url = "http://127.0.0.1", Port = gateway.Port, Mandat = "FIREBRIGADE", Password = "pw-2024", ToPartnerID = "HOST", IntervalIndex = 0 }.SaveData());

        // The names of the files waiting at the gateway for a partner.
        static async Task<string> Waiting(GatewayServer gateway, string partner, string table)
        {
            using (var http = new HttpClient())
                return XElement.Parse(await http.GetStringAsync($"{gateway.Url}/cxsyncapi/checkdata/FIREBRIGADE/{Uri.EscapeDataString(partner)}/{table}/1")).Value;
        }

        [Fact]
        public async Task SettingsComeFromTheScannedCodeAndByHand_SavingANewMandatReinitialisesTheSync()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                Camera(app, "DATA_MATRIX\t<Data URL=\"http://127.0.0.1\" Port=\"80\" Partner=\"HOST\" Alias=\"Engine 1\">FIREBRIGADE</Data>");
                Exec("UPDATE CxSyncExport SET llFileIndex = 3; UPDATE CxSyncImport SET llFileIndex = 4");   // synced before

                var page = (SettingsPage)await app.GoTo("//cxSync/settings/settingsPage");
                await app.OnMain(() => Tap(page.ToolbarItems.Single()));
                var edit = (EditSettingsPage)await Until(app, Top);
                await app.OnMain(() => Tap(edit.FindByName<ToolbarItem>("QRCodeScanToolbarItem")));
                var read = (ReadSettings)await Until(app, () => Top() as ReadSettings);
                await app.OnMain(() => read.FindByName<ImageButton>("ScanBarcodeButton").SendClicked());
                await Until(app, () => Top() == edit);
                Assert.Equal(new[] { "http://127.0.0.1", "FIREBRIGADE", "HOST", "" },
                    await app.OnMain(() => All<Entry>(edit).Select(e => e.Text).ToArray()));

                await app.OnMain(() =>
                {
                    All<Entry>(edit).Single(e => e.IsPassword).Text = "pw-2024";
                    All<Picker>(edit).Single().SelectedIndex = 5;   // 10 minutes
                    Tap(edit.FindByName<ToolbarItem>("SaveToolbarItem"));
                });
                await Until(app, () => Top() == null);

                string[] mandat = Rows("SELECT strMandat, strAlias, strToPartnerID, strCxSyncGatewayURL, lCxSyncGatewayPort, eSyncInterval, strPassword FROM CxSyncMandat").Single().Split('|');
                Assert.Equal(new[] { "FIREBRIGADE", "Engine 1", "HOST", "http://127.0.0.1", "80", "4" }, mandat.Take(6));
                Assert.Equal("pw-2024", CxCrypt.Decrypt(mandat[6]));
                Assert.Equal(new[] { "0" }, Rows("SELECT DISTINCT llFileIndex FROM CxSyncExport UNION SELECT DISTINCT llFileIndex FROM CxSyncImport"));
                List<string> shown = await app.OnMain(() => Texts(page));
                Assert.Equal(new[] { "http://127.0.0.1", "FIREBRIGADE", "HOST", "*******", "10 minutes" }, shown.Where((text, i) => i % 2 == 1));
            }
        }

        [Fact]
        public async Task SettingsCodeGivesTheUrlWithItsPort_AnUnreadableCodeItsMessage()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                var page = (SettingsPage)await app.GoTo("//cxSync/settings/settingsPage");
                await app.OnMain(() => Tap(page.ToolbarItems.Single()));
                var edit = (EditSettingsPage)await Until(app, Top);

                async Task<string> Read(string code)
                {
                    await app.OnMain(() => Tap(edit.FindByName<ToolbarItem>("QRCodeScanToolbarItem")));
                    var read = (ReadSettings)await Until(app, () => Top() as ReadSettings);
                    await app.OnMain(() => read.FindByName<Entry>("settingsEditor").Text = code);
                    await Until(app, () => Top() == edit);
                    return await app.OnMain(() => All<Entry>(edit).First().Text);
                }

                Assert.Equal("https://gw.example:8443", await Read("<Data URL=\"https://gw.example\" Port=\"8443\" Partner=\"HOST\" Alias=\"A\">M</Data>"));
                Assert.Equal("http://gw.example", await Read("<Data URL=\"gw.example\" Port=\"80\" Partner=\"HOST\" Alias=\"A\">M</Data>"));
                Assert.Empty(Alerts(app));
                Assert.Equal("http://gw.example", await Read("<Data URL=\"gw.example\" Port=\"eighty\">M</Data>"));
                Assert.Equal("The settings code could not be read.", (await Until(app, () => Alerts(app).SingleOrDefault())).Message);
            }
        }

        [Fact]
        public async Task DeviceShowsItsAliasIdAndDescription_TheDescriptionIsEdited()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                Exec("UPDATE CxSyncMandat SET strAlias = 'Engine 1'");   // as the gateway names the device
                var page = (DevicePage)await app.GoTo("//cxSync/device/devicePage");
                List<string> shown = await app.OnMain(() => Texts(page));
                Assert.Equal("Engine 1", shown[1]);
                Assert.Equal(await app.OnMain(() => CxCommon.GetUniqueDeviceID()), shown[3]);
                Assert.Equal(Xamarin.Essentials.DeviceInfo.Name, shown[5]);

                await app.OnMain(() => Tap(page.ToolbarItems.Single()));
                var edit = (EditDevicePage)await Until(app, Top);
                await app.OnMain(() =>
                {
                    All<Entry>(edit).Single().Text = "Tablet station north";
                    Tap(edit.FindByName<ToolbarItem>("SaveToolbarItem"));
                });
                await Until(app, () => Top() == null);

                Assert.Equal(new[] { shown[3] + "|Tablet station north" }, Rows("SELECT strCxSyncPartner, strAlias FROM syncCxSyncPartner"));
                Assert.Equal(new[] { "Engine 1|Tablet station north|" + shown[3] }, Rows("SELECT strAlias, strMyAlias, strMyPartnerID FROM CxSyncMandat"));
                Assert.Equal(new[] { "Engine 1", shown[3], "Tablet station north" }, (await app.OnMain(() => Texts(page))).Where((text, i) => i % 2 == 1));
            }
        }

        [Fact]
        public async Task AdvancedOptionsReinitialiseTheSync_DeleteTheDatabaseForTheNextStart_CloseTheApp()
        {
            string folder;
            var gateway = new GatewayServer(Directory.CreateTempSubdirectory("gateway-").FullName);
            gateway.Start();
            using (AppHarness app = await AppHarness.Start())
            {
                folder = app.DataFolder;
                await PointAt(app, gateway);
                Exec("UPDATE CxSyncExport SET llFileIndex = 3; UPDATE CxSyncImport SET llFileIndex = 4");   // synced before
                var page = (AdvancedOptionsPage)await app.GoTo("//cxSync/advanceOptions/advanceOptionsPage");

                app.Answer(true);
                await app.OnMain(() => page.FindByName<Button>("reinitializeSynchronizationButton").SendClicked());
                await Until(app, () => Rows("SELECT DISTINCT llFileIndex FROM CxSyncExport UNION SELECT DISTINCT llFileIndex FROM CxSyncImport").SequenceEqual(new[] { "0" }));
                Assert.Contains(">syncEvent_ReInitializePartner<", await Waiting(gateway, "HOST", "syncEvent_"));

                app.Answer(true, true);   // demo mode, delete
                await app.OnMain(() => page.FindByName<Button>("deleteDatabaseButton").SendClicked());
                await Ended(app);
            }
            gateway.Stop();

            using (AppHarness app = await AppHarness.Start(folder))
            {
                Assert.True(CxDatabase.IsNewDBInstalled);
                Assert.True(CxDatabase.IsDemoModeActive());
                Assert.Equal(new[] { "|0" }, Rows("SELECT strMandat, (SELECT COUNT(*) FROM CxSyncExport WHERE llFileIndex > 0) FROM CxSyncMandat"));
                Assert.Equal(new[] { "Administrator" }, Rows("SELECT strNameHint FROM CxSecUser"));

                await app.OnMain(() => CxSec.CheckLogin("Administrator", "admin", out _));
                var page = (AdvancedOptionsPage)await app.GoTo("//cxSync/advanceOptions/advanceOptionsPage");
                app.Answer(true);
                await app.OnMain(() => page.FindByName<Button>("closeApplicationButton").SendClicked());
                await Ended(app);
            }
        }

        [Fact]
        public async Task WithoutTheWriteRightReinitialiseDeleteAndEditSettingsAreDisabled_TheAdministratorHasThem()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                AddUser("anna", "secret");
                AddUser("0BE0B807-E0BC-475C-8498-9DDDA39CE98A", "admin");
                foreach (string function in new[] { "20caa002-bd6c-4eca-9e2d-278c92fbde6f", "205af275-ff69-40ad-9c7d-4fd03af7607b" })
                    Exec($"INSERT INTO syncCxSec (lSecUserID, strFunctionKey, lRightSet, lRight) SELECT lCxSecUserID, '1_{function}_', {unchecked((int)CxSec.SEC_RIGHT_MASK_UI)}, {CxSec.SEC_RIGHT_READ} FROM CxSecUser WHERE strUserID = 'anna'");
                Assert.Equal(CxSec.LoginResult.Login_Done, await app.OnMain(() => CxSec.CheckLogin("anna", "secret", out _)));

                var page = (AdvancedOptionsPage)await app.GoTo("//cxSync/advanceOptions/advanceOptionsPage");
                bool[] Enabled() => new[] { "reinitializeSynchronizationButton", "deleteDatabaseButton", "closeApplicationButton" }.Select(b => page.FindByName<Button>(b).IsEnabled).ToArray();
                Assert.Equal(new[] { false, false, true }, await app.OnMain(Enabled));
                var settings = (SettingsPage)await app.GoTo("//cxSync/settings/settingsPage");
                Assert.False(await app.OnMain(() => settings.ToolbarItems.Single().IsEnabled));

                await app.OnMain(() => { CxSec.Logoff(); CxSec.CheckLogin("0BE0B807-E0BC-475C-8498-9DDDA39CE98A", "admin", out _); });
                await app.GoTo("//cxSync/advanceOptions/advanceOptionsPage");
                Assert.Equal(new[] { true, true, true }, await app.OnMain(Enabled));
                await app.GoTo("//cxSync/settings/settingsPage");
                Assert.True(await app.OnMain(() => settings.ToolbarItems.Single().IsEnabled));
            }
        }

        static string Otp(string key, int period) => new Totp(Base32Encoding.ToBytes(key), period).ComputeTotp();

        [Fact]
        public async Task AuthenticatorAddsAScannedOrTypedAccount_ShowsAndRenewsItsPassword_EditsAndDeletesIt()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                Camera(app, "QR_CODE\totpauth://totp/Fire%20Brigade:anna?secret=JBSWY3DPEHPK3PXP&issuer=Fire%20Brigade&digits=6&period=2");
                var add = (KeyPage)await app.GoTo("//authenticator/authentication/authenticationPage");   // there is no account yet
                await app.OnMain(() => add.FindByName<ImageButton>("ScanBarcodeButton").SendClicked());
                await Until(app, () => add.FindByName<Entry>("KeyEditor").Text);
                Assert.Equal("Fire Brigade", await app.OnMain(() => add.FindByName<Entry>("IssuerEditor").Text));
                await app.OnMain(() => Tap(add.FindByName<ToolbarItem>("SaveToolbarItem")));
                var page = (AuthenticationPage)await Until(app, () => Top() == null ? Shell.Current.CurrentPage : null);
                Assert.Equal(new[] { "Fire Brigade|jbswy3dpehpk3pxp|6|2" }, Rows("SELECT strIssuer, strKey, lDigits, lPeriod FROM Authenticator"));

                // The password of the current period, renewed with the next.
                string first = await Until(app, () => Texts(page)[1] is string shown && shown.Replace(" ", "") == Otp("JBSWY3DPEHPK3PXP", 2) ? shown : null);
                await Until(app, () => Texts(page)[1] != first && Texts(page)[1].Replace(" ", "") == Otp("JBSWY3DPEHPK3PXP", 2));
                Assert.True(await app.OnMain(() => page.FindByName<ProgressBar>("progressBar").IsVisible));

                await app.OnMain(() => page.FindByName<Button>("EditButton").SendClicked());
                var edit = (EditAccountPage)await Until(app, Top);
                await app.OnMain(() =>
                {
                    edit.FindByName<Entry>("IssuerEditor").Text = "Station north";
                    Tap(edit.FindByName<ToolbarItem>("SaveToolbarItem"));
                });
                await Until(app, () => Top() == null);
                Assert.Equal(new[] { "Station north" }, Rows("SELECT strIssuer FROM Authenticator"));
                Assert.Equal("Station north", await app.OnMain(() => Texts(page)[0]));

                app.Answer(true);
                await app.OnMain(() => page.FindByName<Button>("DeleteButton").SendClicked());
                add = (KeyPage)await Until(app, Top);
                Assert.Empty(Rows("SELECT * FROM Authenticator"));
                await app.OnMain(() =>
                {
                    add.FindByName<Entry>("IssuerEditor").Text = "Typed";
                    add.FindByName<Entry>("KeyEditor").Text = "GEZD GNBV GY3T QOJQ";
                    Tap(add.FindByName<ToolbarItem>("SaveToolbarItem"));
                });
                await Until(app, () => Top() == null);
                Assert.Equal(new[] { "Typed|gezdgnbvgy3tqojq|6|30" }, Rows("SELECT strIssuer, strKey, lDigits, lPeriod FROM Authenticator"));
                await Until(app, () => Texts(page)[1].Replace(" ", "") == Otp("GEZDGNBVGY3TQOJQ", 30));
            }
        }

        [Fact]
        public async Task AuthenticatorKeyPageWithoutAKeyAsksForItAndSavesNothing()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                var add = (KeyPage)await app.GoTo("//authenticator/authentication/authenticationPage");
                await app.OnMain(() =>
                {
                    add.FindByName<Entry>("IssuerEditor").Text = "Fire Brigade";
                    Tap(add.FindByName<ToolbarItem>("SaveToolbarItem"));
                });
                Assert.Equal("Please enter the key.", (await Until(app, () => Alerts(app).SingleOrDefault())).Message);
                Assert.Same(add, await app.OnMain(Top));
                Assert.Empty(Rows("SELECT * FROM Authenticator"));
            }
        }

        // The DB maintenance page behind its licence, reached from the home page as a user does.
        static async Task<QueryPage> OpenQueryPage(AppHarness app)
        {
            Assert.DoesNotContain("dbMaintenance", await app.OnMain(() => Shell.Current.Items.Select(i => i.Route).ToList()));
            Exec($"INSERT INTO syncCxLic (strLicense) VALUES ('{WinFAPNames.License.LIC_F_MDE_DB_MAINTENANCE}')");
            await app.GoTo("//cxSync/status/statusPage");
            Page home = await app.GoTo("//home/homePage");
            Assert.Contains("dbMaintenance", await app.OnMain(() => Shell.Current.Items.Select(i => i.Route).ToList()));
            await app.OnMain(() => ((Button)home.FindByName<Frame>("dBMaintenanceFrame").Content).SendClicked());
            return await Until(app, () => Shell.Current.CurrentPage as QueryPage);
        }

        static Task<string> Run(AppHarness app, QueryPage page, string sql) => app.OnMain(() =>
        {
            All<Editor>(page).Single().Text = sql;
            Tap(page.ToolbarItems.Single(t => t.Text == "Execute"));
            return All<Label>(page).ElementAt(1).Text;
        });

        [Fact]
        public async Task QueryPageShowsTheRowsOfASelectAndTheRowsAffectedByAnUpdate()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                QueryPage page = await OpenQueryPage(app);
                Assert.Equal("2 row(s)", await Run(app, page, "SELECT strAppName, strDBVersion FROM CxSystem ORDER BY strAppName"));
                Assert.Equal(new[] { "Query:", "2 row(s)", null, "strAppName", "strDBVersion", "1", "CxPool", "4.2.0", "2", "mFAP", "11.0.0" },
                    await app.OnMain(() => Texts(page)));

                Assert.Equal("1 row(s) affected", await Run(app, page, "UPDATE CxSyncMandat SET strMandat = 'FIREBRIGADE'"));
                Assert.Equal(new[] { "FIREBRIGADE" }, Rows("SELECT strMandat FROM CxSyncMandat"));
            }
        }

        [Fact]
        public async Task QueryPageShowsTheErrorOfAnInvalidStatement()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                QueryPage page = await OpenQueryPage(app);
                Assert.Equal("Fehlermeldung: SQLite Error 1: 'near \"SELEKT\": syntax error'.", await Run(app, page, "SELEKT * FROM CxSystem"));
                Assert.Equal(new[] { "Query:", "Fehlermeldung: SQLite Error 1: 'near \"SELEKT\": syntax error'." }, await app.OnMain(() => Texts(page)));
            }
        }

        [Fact]
        public async Task LogonPageOpenedByAnAppLogsOnWithTheNewAndTheOldPasswordHash()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                AddUser("anna", "secret");
                AddUser("otto", "geheim", oldHash: true);
                var page = new LogonPage();
                await app.OnMain(() => Shell.Current.Navigation.PushModalAsync(page));

                Task LogOn(string user, string password) => app.OnMain(() =>
                {
                    page.FindByName<Entry>("edtUsername").Text = user;
                    page.FindByName<Entry>("edtPassword").Text = password;
                    All<Button>(page).Single(b => b.Text == "OK").SendClicked();
                });

                await LogOn("otto", "secret");
                Assert.Equal("LogonFaild", (await Until(app, () => Alerts(app).SingleOrDefault())).Message);
                Assert.Equal("", page.UserID);
                await LogOn("anna", "secret");
                Assert.True(await page.WaitUntilDone().WaitAsync(TimeSpan.FromSeconds(10)));
                Assert.Equal("anna", page.UserID);
                await LogOn("OTTO", "geheim");
                Assert.True(await page.WaitUntilDone().WaitAsync(TimeSpan.FromSeconds(10)));
                Assert.Equal("otto", page.UserID);
                Assert.Equal("OTTO", Xamarin.Essentials.Preferences.Get(CxSec.REGKEY_CU_SEC + "LastLogonUser", ""));
            }
        }

        [Fact]
        public async Task CheckTimerWarnsOfALowBatteryAndWithAnInstallPendingAsksToCloseTheApp()
        {
            var gateway = new GatewayServer(Directory.CreateTempSubdirectory("gateway-").FullName);
            gateway.Start();
            using (AppHarness app = await AppHarness.Start())
            {
                await PointAt(app, gateway);
                string partnerID = await app.OnMain(() => new MandatConfigData().MyPartnerID);

                // The desktop side offers a newer version of the app.
                string dir = Directory.CreateTempSubdirectory().FullName, xml = Path.Combine(dir, "package.xml"), zip = Path.Combine(dir, "package.zip");
                File.WriteAllText(xml, $"<CxSyncInstallPackage><File Filename=\"com.example_mfap_11.0.1.0\" Extension=\".apk\">{Convert.ToBase64String(new byte[] { 1, 2, 3 })}</File></CxSyncInstallPackage>");
                CxZip.DoZip(zip, new[] { xml }, "pw-2024");
                using (var http = new HttpClient())
                    (await http.PutAsync($"{gateway.Url}/cxsyncapi/putdata/FIREBRIGADE/HOST/{Uri.EscapeDataString(partnerID)}/syncApkFile_com.example_mfap_11.0.1.0/1/4", new ByteArrayContent(File.ReadAllBytes(zip)))).EnsureSuccessStatusCode();
                await app.OnMain(() => CxSync.GetCxSync().SyncNow());
                await Until(app, () => CxSync.GetCxSync().GetSyncStatus() == BackgroundJob.ESyncStatus.InstallPending);
                await Until(app, () => !CxSync.GetCxSync().GetBackgroundJob().GetImportJobProcessingPending());   // the sync's imports are done

                // What the timer runs, on a thread of its own as the timer does.
                void CheckTimer() => typeof(App).GetMethod("OnCheckTimer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Application.Current, null);
                Xamarin.Essentials.Battery.ChargeLevel = 0.15;
                Xamarin.Essentials.Battery.State = Xamarin.Essentials.BatteryState.Discharging;
                await Task.Run(CheckTimer);
                await Until(app, () => Alerts(app).Count == 2);
                Assert.Equal(new[] { "A new version has been downloaded and will be installed at the next start. Close the application now?", "The battery is at 20 % or less. Please connect the device to a charger." },
                    Alerts(app).Select(a => a.Message).OrderBy(m => m));

                Xamarin.Essentials.Battery.State = Xamarin.Essentials.BatteryState.Charging;
                app.Answer(true);
                await Task.Run(CheckTimer);
                await Ended(app);
                Assert.Equal(3, Alerts(app).Count);
            }
            gateway.Stop();
        }
    }
}
