using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using CxSyncGateway;
using ObvaZo.Mobile.CxPool;
using ObvaZo.Mobile.CxPool.CxSync;
using ObvaZo.Mobile.CxPool.Views.Authenticator;
using ObvaZo.Mobile.CxPool.Views.CxSync;
using ObvaZo.Mobile.CxPool.Views.DBMaintenance;
using ObvaZo.Mobile.VelroZa.Views.Authenticator;
using OtpNet;
using WinFAPNames;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static mFAP.Tests.PersonSteps;

namespace mFAP.Tests
{
    // The library's pages as mFAP shows them: sync settings, device, advanced options, authenticator, DB query,
    // LogonPage, and App's check timer.
    public class LibraryPagesTests
    {
        // The rows of a query, each as its values joined by '|'.
        static List<string> Lines(string sql, params object[] values) => Rows(sql, values).Select(r => string.Join("|", r)).ToList();

        // What the camera sees next (stubs/ZXing.Net.Mobile.Forms).
        static void Camera(AppHarness app, string code)
        {
            string file = Path.Combine(app.DataFolder, "camera.txt");
            File.WriteAllText(file, code + "\n");
            Environment.SetEnvironmentVariable("MFAP_CAMERA", file);
        }

        static List<string> Texts(Element page) => Views<Label>(page).Select(l => l.Text).ToList();

        static bool NoModal() => Shell.Current.Navigation.ModalStack.Count == 0;

        static List<AlertArguments> Alerts(AppHarness app) => app.Shown.OfType<AlertArguments>().ToList();

        // Waits as long as a sync may take.
        static async Task Eventually(AppHarness app, Func<bool> condition)
        {
            // Sixty seconds, with the condition checked on the main thread every 250 ms.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!await app.OnMain(condition))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException();
                await Task.Delay(250);
            }
        }

        /// <summary>
        /// Waits for the app to shut down. OnMain throwing InvalidOperationException is taken as
        /// the end. An app still answering after 30 seconds fails the test.
        /// </summary>
        internal static async Task Ended(AppHarness app)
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

        /// <summary>
        /// Fifteen characters. The new hash is stored as hash then salt, the old one as salt then
        /// MD5. Both hash the salt, the lowercased user ID and the password, so a user name typed
        /// in another case still matches.
        /// </summary>
        const string Salt = "0123456789ABCDE";

        // A user as the gateway delivers it, with the new (Cx440, SHA-512) or the old (MD5) password hash.
        static void AddUser(string userID, string password, bool oldHash = false)
            => Rows("INSERT INTO CxSecUser (strUserID, strPassword) VALUES (@p0, @p1)", userID,
                oldHash ? Salt + CxCrypt.HashMd5(Salt + userID.ToLower() + password, true) : CxCrypt.HashSha512(Salt + userID.ToLower() + password) + Salt);

        // The device's sync settings pointing at the gateway stand-in (its partner is HOST), no automatic sync.
        static Task PointAt(AppHarness app, GatewayServer gateway) => app.OnMain(() =>
            new MandatConfigData { Url = "http://127.0.0.1", Port = gateway.Port, Mandat = "FIREBRIGADE", Password = "pw-2024", ToPartnerID = "HOST", IntervalIndex = 0 }.SaveData());

        [Fact]
        public async Task SettingsComeFromTheScannedCodeAndByHand_SavingANewMandatReinitialisesTheSync()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                Camera(app, "DATA_MATRIX\t<Data URL=\"http://127.0.0.1\" Port=\"80\" Partner=\"HOST\" Alias=\"Engine 1\">FIREBRIGADE</Data>");
                // Non-zero indexes, so that a reset to 0 can be seen.
                Rows("UPDATE CxSyncExport SET llFileIndex = 3; UPDATE CxSyncImport SET llFileIndex = 4");   // synced before

                var page = (SettingsPage)await app.GoTo("//cxSync/settings/settingsPage");
                await app.OnMain(() => Click(page, "editToolBarItem"));
                var edit = (EditSettingsPage)await app.Modal();
                await app.OnMain(() => Click(edit, "QRCodeScanToolbarItem"));
                // Level 2 is the scanner, opened over the edit page.
                var read = (ReadSettings)await app.Modal(2);
                await app.OnMain(() => read.FindByName<ImageButton>("ScanBarcodeButton").SendClicked());
                // Only the edit page is left once the scanner has delivered its code.
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 1);
                // The code carries no password, so the password entry stays empty.
                Assert.Equal(new[] { "http://127.0.0.1", "FIREBRIGADE", "HOST", "" }, await app.OnMain(() => Views<Entry>(edit).Select(e => e.Text).ToArray()));

                await app.OnMain(() =>
                {
                    Views<Entry>(edit).Single(e => e.IsPassword).Text = "pw-2024";
                    // Picker index 5 is saved as eSyncInterval 4, as the assertion below expects.
                    Views<Picker>(edit).Single().SelectedIndex = 5;   // 10 minutes
                    Click(edit, "SaveToolbarItem");
                });
                await app.Until(NoModal);

                // The password column comes last, so Take(6) leaves it out. It is stored encrypted
                // and compared only after Decrypt.
                string[] mandat = Lines("SELECT strMandat, strAlias, strToPartnerID, strCxSyncGatewayURL, lCxSyncGatewayPort, eSyncInterval, strPassword FROM CxSyncMandat").Single().Split('|');
                Assert.Equal(new[] { "FIREBRIGADE", "Engine 1", "HOST", "http://127.0.0.1", "80", "4" }, mandat.Take(6));
                Assert.Equal("pw-2024", CxCrypt.Decrypt(mandat[6]));
                // UNION drops duplicates, so a single "0" means both the export and the import
                // index were reset.
                Assert.Equal(new[] { "0" }, Lines("SELECT llFileIndex FROM CxSyncExport UNION SELECT llFileIndex FROM CxSyncImport"));
                // Texts alternates caption and value, so the odd indexes are the values. The
                // password shows masked.
                Assert.Equal(new[] { "http://127.0.0.1", "FIREBRIGADE", "HOST", "*******", "10 minutes" }, (await app.OnMain(() => Texts(page))).Where((text, i) => i % 2 == 1));
            }
        }

        [Fact]
        public async Task SettingsCodeGivesTheUrlWithItsPort_AnUnreadableCodeItsMessage()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                var page = (SettingsPage)await app.GoTo("//cxSync/settings/settingsPage");
                await app.OnMain(() => Click(page, "editToolBarItem"));
                var edit = (EditSettingsPage)await app.Modal();

                async Task<string> Read(string code)
                {
                    await app.OnMain(() => Click(edit, "QRCodeScanToolbarItem"));
                    var read = (ReadSettings)await app.Modal(2);
                    await app.OnMain(() => read.FindByName<Entry>("settingsEditor").Text = code);
                    await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 1);
                    return await app.OnMain(() => Views<Entry>(edit).First().Text);
                }

                // A port other than 80 is appended to the URL.
                Assert.Equal("https://gw.example:8443", await Read("<Data URL=\"https://gw.example\" Port=\"8443\" Partner=\"HOST\" Alias=\"A\">M</Data>"));
                // A URL without a scheme gets http, and port 80 is not appended.
                Assert.Equal("http://gw.example", await Read("<Data URL=\"gw.example\" Port=\"80\" Partner=\"HOST\" Alias=\"A\">M</Data>"));
                Assert.Empty(Alerts(app));
                // A port that is not a number raises the message. The URL entry still reads as it
                // did after the previous code.
                Assert.Equal("http://gw.example", await Read("<Data URL=\"gw.example\" Port=\"eighty\">M</Data>"));
                await app.Until(() => Alerts(app).Count == 1);
                Assert.Equal("The settings code could not be read.", Alerts(app)[0].Message);
            }
        }

        [Fact]
        public async Task DeviceShowsItsAliasIdAndDescription_TheDescriptionIsEdited()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                // This is the alias the gateway gives. Editing the page changes the description,
                // stored as strMyAlias, and leaves this alias alone.
                Rows("UPDATE CxSyncMandat SET strAlias = 'Engine 1'");   // as the gateway names the device
                var page = (DevicePage)await app.GoTo("//cxSync/device/devicePage");
                string id = await app.OnMain(() => CxCommon.GetUniqueDeviceID());
                // Before the edit, the description is the device name.
                Assert.Equal(new[] { "Engine 1", id, Xamarin.Essentials.DeviceInfo.Name }, (await app.OnMain(() => Texts(page))).Where((text, i) => i % 2 == 1));

                await app.OnMain(() => Click(page, "editToolBarItem"));
                var edit = (EditDevicePage)await app.Modal();
                await app.OnMain(() =>
                {
                    Views<Entry>(edit).Single().Text = "Tablet station north";
                    Click(edit, "SaveToolbarItem");
                });
                await app.Until(NoModal);

                // The partner row is keyed by the device ID.
                Assert.Equal(new[] { id + "|Tablet station north" }, Lines("SELECT strCxSyncPartner, strAlias FROM syncCxSyncPartner"));
                Assert.Equal(new[] { "Engine 1|Tablet station north|" + id }, Lines("SELECT strAlias, strMyAlias, strMyPartnerID FROM CxSyncMandat"));
                Assert.Equal(new[] { "Engine 1", id, "Tablet station north" }, (await app.OnMain(() => Texts(page))).Where((text, i) => i % 2 == 1));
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
                Rows("UPDATE CxSyncExport SET llFileIndex = 3; UPDATE CxSyncImport SET llFileIndex = 4");   // synced before
                var page = (AdvancedOptionsPage)await app.GoTo("//cxSync/advanceOptions/advanceOptionsPage");

                // This pre-answers the confirmation the button asks for.
                app.Answer(true);
                await app.OnMain(() => page.FindByName<Button>("reinitializeSynchronizationButton").SendClicked());
                await app.Until(() => Lines("SELECT llFileIndex FROM CxSyncExport UNION SELECT llFileIndex FROM CxSyncImport").SequenceEqual(new[] { "0" }));
                // The event waits at the gateway for the partner.
                using (var http = new HttpClient())
                    Assert.Contains(">syncEvent_ReInitializePartner<", XElement.Parse(await http.GetStringAsync($"{gateway.Url}/cxsyncapi/checkdata/FIREBRIGADE/HOST/syncEvent_/1")).Value);

                // The first answer chooses demo mode and the second confirms the deletion.
                app.Answer(true, true);   // demo mode, delete
                await app.OnMain(() => page.FindByName<Button>("deleteDatabaseButton").SendClicked());
                await Ended(app);
            }
            gateway.Stop();

            // Same data folder, so this start finds the database deleted and installs a new one.
            using (AppHarness app = await AppHarness.Start(folder))
            {
                Assert.True(CxDatabase.IsNewDBInstalled);
                Assert.True(CxDatabase.IsDemoModeActive());
                // The cross join yields one row only if there is a single mandat row, with no
                // mandat set, and a single user, the Administrator.
                Assert.Equal(new[] { "|Administrator" }, Lines("SELECT strMandat, strNameHint FROM CxSyncMandat, CxSecUser"));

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
            // The first GUID is used as a user ID and given the password "admin". The other two
            // become function keys in the form "1_" + lowercase GUID + "_".
            const string admin = "0BE0B807-E0BC-475C-8498-9DDDA39CE98A", reinit = "20CAA002-BD6C-4ECA-9E2D-278C92FBDE6F", mandat = "205AF275-FF69-40AD-9C7D-4FD03AF7607B";
            using (AppHarness app = await AppHarness.Start())
            {
                AddUser("anna", "secret");
                AddUser(admin, "admin");
                // Anna gets only the read right within the UI mask for these two functions. The
                // unchecked cast keeps the mask's bits even when its value does not fit an int.
                foreach (string function in new[] { reinit, mandat })
                    Rows("INSERT INTO syncCxSec (lSecUserID, strFunctionKey, lRightSet, lRight) SELECT lCxSecUserID, @p0, @p1, @p2 FROM CxSecUser WHERE strUserID = 'anna'",
                        "1_" + function.ToLower() + "_", unchecked((int)CxSec.SEC_RIGHT_MASK_UI), CxSec.SEC_RIGHT_READ);
                Assert.Equal(CxSec.LoginResult.Login_Done, await app.OnMain(() => CxSec.CheckLogin("anna", "secret", out _)));

                var page = (AdvancedOptionsPage)await app.GoTo("//cxSync/advanceOptions/advanceOptionsPage");
                bool[] Enabled() => new[] { "reinitializeSynchronizationButton", "deleteDatabaseButton", "closeApplicationButton" }.Select(b => page.FindByName<Button>(b).IsEnabled).ToArray();
                // Closing the app stays enabled; the first two need the write right.
                Assert.Equal(new[] { false, false, true }, await app.OnMain(Enabled));
                var settings = (SettingsPage)await app.GoTo("//cxSync/settings/settingsPage");
                Assert.False(await app.OnMain(() => settings.FindByName<ToolbarItem>("editToolBarItem").IsEnabled));

                // The current user is logged off before the administrator logs on.
                await app.OnMain(() => { CxSec.Logoff(); CxSec.CheckLogin(admin, "admin", out _); });
                await app.GoTo("//cxSync/advanceOptions/advanceOptionsPage");
                Assert.Equal(new[] { true, true, true }, await app.OnMain(Enabled));
                await app.GoTo("//cxSync/settings/settingsPage");
                Assert.True(await app.OnMain(() => settings.FindByName<ToolbarItem>("editToolBarItem").IsEnabled));
            }
        }

        /// <summary>
        /// The key is Base32. The password is for the current time with the given period and the
        /// library's default of 6 digits.
        /// </summary>
        static string Otp(string key, int period) => new Totp(Base32Encoding.ToBytes(key), period).ComputeTotp();

        [Fact]
        public async Task AuthenticatorAddsAScannedOrTypedAccount_ShowsAndRenewsItsPassword_EditsAndDeletesIt()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                // A period of 2 seconds lets the test see a renewal quickly. The URL-encoded
                // issuer is shown decoded.
                Camera(app, "QR_CODE\totpauth://totp/Fire%20Brigade:anna?secret=JBFHX9CSUMMI2IFV&issuer=Fire%20Brigade&digits=6&period=2");
                var add = (KeyPage)await app.GoTo("//authenticator/authentication/authenticationPage");   // there is no account yet
                await app.OnMain(() => add.FindByName<ImageButton>("ScanBarcodeButton").SendClicked());
                // The key entry stays null until the scan has filled it.
                await app.Until(() => add.FindByName<Entry>("KeyEditor").Text != null);
                Assert.Equal("Fire Brigade", await app.OnMain(() => add.FindByName<Entry>("IssuerEditor").Text));
                await app.OnMain(() => Click(add, "SaveToolbarItem"));
                await app.Until(NoModal);
                var page = (AuthenticationPage)await app.OnMain(() => Shell.Current.CurrentPage);
                // The key is stored in lower case, with digits and period taken from the URI.
                Assert.Equal(new[] { "Fire Brigade|jbswy3dpehpk3pxp|6|2" }, Lines("SELECT strIssuer, strKey, lDigits, lPeriod FROM Authenticator"));

                // The password of the current period, renewed with the next.
                string Shown() => Texts(page)[1];
                // The page groups the digits with spaces, which are removed before comparing. The
                // expected value is computed at check time, so it matches the current period.
                await app.Until(() => Shown()?.Replace(" ", "") == Otp("JBFHX9CSUMMI2IFV", 2));
                string first = await app.OnMain(Shown);
                // The password is renewed once it differs from the first but still matches the
                // current period.
                await app.Until(() => Shown() != first && Shown().Replace(" ", "") == Otp("JBFHX9CSUMMI2IFV", 2));
                Assert.True(await app.OnMain(() => page.FindByName<ProgressBar>("progressBar").IsVisible));

                await app.OnMain(() => page.FindByName<Button>("EditButton").SendClicked());
                var edit = (EditAccountPage)await app.Modal();
                await app.OnMain(() =>
                {
                    edit.FindByName<Entry>("IssuerEditor").Text = "Station north";
                    Click(edit, "SaveToolbarItem");
                });
                await app.Until(NoModal);
                Assert.Equal(new[] { "Station north" }, Lines("SELECT strIssuer FROM Authenticator"));
                Assert.Equal("Station north", await app.OnMain(() => Texts(page)[0]));

                app.Answer(true);
                await app.OnMain(() => page.FindByName<Button>("DeleteButton").SendClicked());
                // Deleting the only account returns to the key page as a modal.
                add = (KeyPage)await app.Modal();
                Assert.Empty(Rows("SELECT * FROM Authenticator"));
                await app.OnMain(() =>
                {
                    add.FindByName<Entry>("IssuerEditor").Text = "Typed";
                    // The typed key has spaces and upper case. It is saved without spaces, in
                    // lower case, with 6 digits and 30 s by default.
                    add.FindByName<Entry>("KeyEditor").Text = "GEZD GNBV GY3T QOJQ";
                    Click(add, "SaveToolbarItem");
                });
                await app.Until(NoModal);
                Assert.Equal(new[] { "Typed|gezdgnbvgy3tqojq|6|30" }, Lines("SELECT strIssuer, strKey, lDigits, lPeriod FROM Authenticator"));
                await app.Until(() => Shown().Replace(" ", "") == Otp("GEZDGNBVGY3TQOJQ", 30));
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
                    Click(add, "SaveToolbarItem");
                });
                await app.Until(() => Alerts(app).Count == 1);
                Assert.Equal("Please enter the key.", Alerts(app)[0].Message);
                // The key page stays open after the message.
                Assert.Same(add, await app.Modal());
                Assert.Empty(Rows("SELECT * FROM Authenticator"));
            }
        }

        [Fact]
        public async Task GoingBackFromTheScannerGivesNoCode_ACodeThatIsNoKeyUriIsNotValidOnTheKeyPage()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                var add = (KeyPage)await app.GoTo("//authenticator/authentication/authenticationPage");
                // An empty file means the camera sees no code.
                Camera(app, "");   // the camera sees no code
                async Task Back()
                {
                    // The scanner is pushed onto the key page's navigation stack, making it two
                    // pages deep while open.
                    await app.Until(() => add.Navigation.NavigationStack.Count == 2);
                    // This is the back button of the scanner's modal navigation page.
                    await app.OnMain(() => ((NavigationPage)Shell.Current.Navigation.ModalStack.Last()).SendBackButtonPressed());
                    await app.Until(() => add.Navigation.NavigationStack.Count == 1);
                }

                Task<string> scan = null;
                // ReadBarcode is called directly, so that its result after going back can be
                // checked.
                await app.OnMain(() => { scan = ObvaZo.Mobile.CxPool.Camera.ReadBarcode(add); });
                await Back();
                Assert.Null(await scan.WaitAsync(TimeSpan.FromSeconds(10)));
                await app.OnMain(() => add.FindByName<ImageButton>("ScanBarcodeButton").SendClicked());
                await Back();

                // The first code is not a URI at all. The second gives a digits value that is not
                // a number.
                foreach (string code in new[] { "Fire Brigade anna", "otpauth://totp/anna?secret=JBFHX9CSUMMI2IFV&digits=six" })
                {
                    Camera(app, code);
                    await app.OnMain(() => add.FindByName<ImageButton>("ScanBarcodeButton").SendClicked());
                    await app.Until(() => add.Navigation.NavigationStack.Count == 1 && Alerts(app).Count > 0);
                    Assert.Equal("The key is not valid.", Alerts(app).Last().Message);
                    // Clearing what was shown lets the next wait see only the new message.
                    app.Shown.Clear();
                }
                Assert.Same(add, await app.Modal());
                Assert.Empty(Rows("SELECT * FROM Authenticator"));
            }
        }

        // The DB maintenance page behind its licence, reached from the home page as a user does.
        static async Task<QueryPage> OpenQueryPage(AppHarness app)
        {
            // Without the licence the home page offers no DB maintenance.
            Assert.DoesNotContain("dbMaintenance", await app.OnMain(() => Shell.Current.Items.Select(i => i.Route).ToList()));
            Rows("INSERT INTO syncCxLic (strLicense) VALUES (@p0)", License.LIC_F_MDE_DB_MAINTENANCE);
            await app.GoTo("//cxSync/status/statusPage");
            Page home = await app.GoTo("//home/homePage");
            Assert.Contains("dbMaintenance", await app.OnMain(() => Shell.Current.Items.Select(i => i.Route).ToList()));
            // The frame's content is the button a user taps.
            await app.OnMain(() => ((Button)home.FindByName<Frame>("dBMaintenanceFrame").Content).SendClicked());
            await app.Until(() => Shell.Current.CurrentPage is QueryPage);
            return await app.OnMain(() => (QueryPage)Shell.Current.CurrentPage);
        }

        // Types the statement, runs it and gives the result line.
        static Task<string> Run(AppHarness app, QueryPage page, string sql) => app.OnMain(() =>
        {
            Views<Editor>(page).Single().Text = sql;
            ((IMenuItemController)page.ToolbarItems.Single(t => t.Text == "Execute")).Activate();
            // Index 0 is the "Query:" caption and index 1 the result line.
            return Texts(page)[1];
        });

        [Fact]
        public async Task QueryPageShowsTheRowsOfASelectAndTheRowsAffectedByAnUpdate()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                QueryPage page = await OpenQueryPage(app);
                Assert.Equal("2 row(s)", await Run(app, page, "SELECT strAppName, strDBVersion FROM CxSystem ORDER BY strAppName"));
                // The caption and result come first, then a label without text, the column names,
                // and then each row as its number followed by its values.
                Assert.Equal(new[] { "Query:", "2 row(s)", null, "strAppName", "strDBVersion", "1", "CxPool", "4.2.0", "2", "mFAP", "11.0.0" },
                    await app.OnMain(() => Texts(page)));

                // LIKE over a column that is NULL in a row (no user of that name) leaves that row out.
                Assert.Equal("1 row(s)", await Run(app, page, "SELECT strAppName FROM CxSystem LEFT JOIN CxSecUser ON strUserID = strAppName WHERE strAppName LIKE 'mf%' OR strNameHint LIKE 'a%'"));
                // CxSyncMandat holds a single row.
                Assert.Equal("1 row(s) affected", await Run(app, page, "UPDATE CxSyncMandat SET strMandat = 'FIREBRIGADE'"));
                Assert.Equal(new[] { "FIREBRIGADE" }, Lines("SELECT strMandat FROM CxSyncMandat"));
            }
        }

        [Fact]
        public async Task QueryPageShowsTheErrorOfAnInvalidStatement()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                QueryPage page = await OpenQueryPage(app);
                // The error text keeps the page's German prefix.
                Assert.Equal("Fehlermeldung: SQLite Error 1: 'near \"SELEKT\": syntax error'.", await Run(app, page, "SELEKT * FROM CxSystem"));
                // Only the caption and result line appear; no table of rows follows.
                Assert.Equal(2, await app.OnMain(() => Texts(page).Count));   // no table of rows
            }
        }

        [Fact]
        public async Task LogonPageOpenedByAnAppLogsOnWithTheNewAndTheOldPasswordHash()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                AddUser("anna", "secret");
                AddUser("otto", "geheim", oldHash: true);
                // The page is created and pushed as an app opening it would do.
                var page = new LogonPage();
                await app.OnMain(() => Shell.Current.Navigation.PushModalAsync(page));

                Task LogOn(string user, string password) => app.OnMain(() =>
                {
                    page.FindByName<Entry>("edtUsername").Text = user;
                    page.FindByName<Entry>("edtPassword").Text = password;
                    Views<Button>(page).Single(b => b.Text == "OK").SendClicked();
                });

                // Otto with Anna's password must fail.
                await LogOn("otto", "secret");
                await app.Until(() => Alerts(app).Count == 1);
                Assert.Equal("LogonFaild", Alerts(app)[0].Message);
                // A failed logon leaves UserID empty.
                Assert.Equal("", page.UserID);
                await LogOn("anna", "secret");
                // WaitUntilDone gives true after a successful logon.
                Assert.True(await page.WaitUntilDone().WaitAsync(TimeSpan.FromSeconds(10)));
                Assert.Equal("anna", page.UserID);
                // The name is typed in upper case. UserID gives the stored ID, while the
                // preference keeps the name as typed.
                await LogOn("OTTO", "geheim");
                Assert.True(await page.WaitUntilDone().WaitAsync(TimeSpan.FromSeconds(10)));
                Assert.Equal("otto", page.UserID);
                Assert.Equal("OTTO", Xamarin.Essentials.Preferences.Get(CxSec.REGKEY_CU_SEC + "LastLogonUser", ""));
            }
        }

        [Fact]
        public async Task LoginWithUntouchedFieldsFindsNoUser()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                // Null name and password are treated as an unknown user.
                Assert.Equal(CxSec.LoginResult.Login_UserMissing, await app.OnMain(() => CxSec.CheckLogin(null, null, out _)));
            }
        }

        [Fact]
        public async Task CheckTimerWarnsOfALowBatteryAndWithAnInstallPendingAsksToCloseTheApp()
        {
            const string package = "com.example_mfap_11.0.1.0";
            var gateway = new GatewayServer(Directory.CreateTempSubdirectory("gateway-").FullName);
            gateway.Start();
            using (AppHarness app = await AppHarness.Start())
            {
                await PointAt(app, gateway);
                string device = await app.OnMain(() => new MandatConfigData().MyPartnerID);

                // The desktop side offers a newer version of the app; a sync downloads it.
                string dir = Directory.CreateTempSubdirectory("put-").FullName;
                // The package file holds the APK content as Base64 under the package's name.
                File.WriteAllText(Path.Combine(dir, "package.xml"), $"<CxSyncInstallPackage><File Filename=\"{package}\" Extension=\".apk\">UEsDBA==</File></CxSyncInstallPackage>");
                // The package is zipped with the mandat password.
                CxZip.DoZip(Path.Combine(dir, "package.zip"), new[] { Path.Combine(dir, "package.xml") }, "pw-2024");
                using (var http = new HttpClient())
                    (await http.PutAsync($"{gateway.Url}/cxsyncapi/putdata/FIREBRIGADE/HOST/{Uri.EscapeDataString(device)}/syncApkFile_{package}/1/4",
                        new ByteArrayContent(File.ReadAllBytes(Path.Combine(dir, "package.zip"))))).EnsureSuccessStatusCode();
                await app.OnMain(() => CxSync.GetCxSync().SyncNow());
                BackgroundJob job = CxSync.GetCxSync().GetBackgroundJob();
                // The state must be InstallPending with no import left to process before the timer
                // is run.
                await Eventually(app, () => job.SyncStatus == BackgroundJob.ESyncStatus.InstallPending && !job.GetImportJobProcessingPending());

                // What the timer runs, on a thread of its own as the timer does.
                void CheckTimer() => typeof(App).GetMethod("OnCheckTimer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Application.Current, null);
                // 15 % while discharging is below the 20 % warning level.
                Xamarin.Essentials.Battery.ChargeLevel = 0.15;
                Xamarin.Essentials.Battery.State = Xamarin.Essentials.BatteryState.Discharging;
                // Task.Run keeps the call off the main thread.
                await Task.Run(CheckTimer);
                // The two messages may come in either order, so they are sorted before comparing.
                await app.Until(() => Alerts(app).Count == 2);
                Assert.Equal(new[] { "A new version has been downloaded and will be installed at the next start. Close the application now?", "The battery is at 20 % or less. Please connect the device to a charger." },
                    Alerts(app).Select(a => a.Message).OrderBy(m => m));

                // While charging there is no battery warning. Answering yes to the install
                // question closes the app.
                Xamarin.Essentials.Battery.State = Xamarin.Essentials.BatteryState.Charging;
                app.Answer(true);
                await Task.Run(CheckTimer);
                await Ended(app);
                // The second run added only the install question.
                Assert.Equal(3, Alerts(app).Count);
            }
            // The gateway is stopped only after the app has been disposed.
            gateway.Stop();
        }
    }
}
