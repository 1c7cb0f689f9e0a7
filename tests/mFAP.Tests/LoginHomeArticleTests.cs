using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using mFAP.ViewModels.Common;
using mFAP.ViewModels.Material;
using mFAP.Views;
using mFAP.Views.Common;
using ObvaZo.Mobile.CxPool;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static mFAP.Tests.PersonSteps;
using License = WinFAPNames.License;

namespace mFAP.Tests
{
    // Jobs 2 to 5 of the plan: log in and out, the home page, find an article and show it, edit an article.
    public class LoginHomeArticleTests
    {
        /// <summary>
        /// The user the demo login makes active, and the only row left in CxSecUser after that
        /// login on an empty user table.
        /// </summary>
        const string Admin = "0BE0B807-E0BC-475C-8498-9DDDA39CE98A";

        static readonly ResourceManager Resources = new ResourceManager("mFAP.Resx.AppResources", typeof(App).Assembly);

        static string Res(string name) => Resources.GetString(name);

        // The rows of the query, each with its columns joined by "|".
        static List<string> Joined(string sql) => Rows(sql).Select(row => string.Join("|", row)).ToList();

        // The page on top of the modal stack (inside its NavigationPage, if it has one), or null.
        static Page TopModal()
        {
            Page top = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault();
            return top is NavigationPage navigation ? navigation.CurrentPage : top;
        }

        static IEnumerable<BaseShellItem> FlyoutEntries()
            => ((IShellController)Shell.Current).GenerateFlyoutGrouping().SelectMany(group => group).Cast<BaseShellItem>();

        // The titles the shell's flyout shows.
        static List<string> Flyout() => FlyoutEntries().Select(e => e.Title).ToList();

        // A tap on a flyout entry, as the flyout's renderer hands it on.
        static void TapFlyout(string title) => ((IShellController)Shell.Current).OnFlyoutItemSelected(FlyoutEntries().First(e => e.Title == title));

        static void ClickButton(Page page, string text) => Views<Button>(page).First(b => b.Text == text).SendClicked();

        static AlertArguments LastAlert(AppHarness app) => app.Shown.OfType<AlertArguments>().Last();

        // What the material data page shows: the article's name and place, then the value of each property row.
        static List<string> Shown(Page dataPage)
        {
            var viewModel = (DataPageViewModel)dataPage.BindingContext;
            return new[] { viewModel.ArticleViewModel.Name, viewModel.ArticleViewModel.Detail }
                .Concat(dataPage.FindByName<ListView>("ArticlePropertyViewModelsListView").ItemsSource.Cast<ArticlePropertyViewModel>().Select(p => p.Value)).ToList();
        }

        // The material data page, showing the one article that a search for the text finds.
        static async Task<Page> ShowArticle(AppHarness app, string text)
        {
            Page data = await app.GoTo("//material/dataTab/dataPage");
            await app.OnMain(() => Search(data, text));
            await app.Until(() => Shown(data).Count > 2);
            return data;
        }

        static async Task<Page> OpenEditor(AppHarness app, Page data)
        {
            await app.OnMain(() => Click(data, "EditToolBarItem"));
            await app.Until(() => TopModal() is Views.Material.EditArticlePage);
            return await app.OnMain(TopModal);
        }

        [Fact]
        public async Task LoginChecksUserAndPassword_LogoutLeavesTheShellOfferingLogin()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                // A 15-character salt, written after the hash in the stored password.
                const string salt = "0123456789ABCDE", userId = "D3000000-0000-4000-8000-000000000002";
                // The stored password as the login accepts it: the prefix, then Base64 of SHA-512
                // over salt + lower-case user id + password, then the salt. "Secret" hashes
                // differently from "secret", so the case of the password counts.
                string hash = "Cx440" + Convert.ToBase64String(SHA512.HashData(Encoding.UTF8.GetBytes(salt + userId.ToLower() + "secret"))) + salt;
                Rows("INSERT INTO CxSecUser (strUserID, strNameHint, strPassword) VALUES (@p0, 'anna', @p1)", userId, hash);
                // With no user logged in, the flyout offers Login.
                Assert.Contains(Res("Login"), await app.OnMain(Flyout));

                // A page that needs a user opens the login page.
                await app.GoTo("//material/dataTab/dataPage");
                // The data page needs a user, so the login page is pushed as a modal.
                await app.Until(() => TopModal() is LoginPage);
                Page login = await app.OnMain(TopModal);

                async Task Try(string user, string password, string message)
                {
                    // Counted before the click, so the wait below ends on the alert this attempt
                    // raises, not on an earlier one.
                    int shown = app.Shown.Count;
                    await app.OnMain(() =>
                    {
                        login.FindByName<Entry>("usernameEntry").Text = user;
                        login.FindByName<Entry>("passwordEntry").Text = password;
                        ClickButton(login, Res("Login"));
                    });
                    await app.Until(() => app.Shown.Count > shown);
                    Assert.Equal(message, LastAlert(app).Message);
                    // A failed login leaves the same login page on top and nobody logged in.
                    Assert.Same(login, await app.OnMain(TopModal));
                    Assert.False(await app.OnMain(() => App.IsUserLoggedIn));
                }
                // An unknown user, a password in the wrong case and an empty password each give
                // their own message.
                await Try("otto", "secret", Res("UsernameDoesNotExistMessage"));
                await Try("anna", "Secret", Res("WrongPasswordMessage"));
                await Try("anna", "", Res("WrongPasswordMessage"));

                // The user name is still "anna" from the last attempt; only the password changes.
                await app.OnMain(() =>
                {
                    login.FindByName<Entry>("passwordEntry").Text = "secret";
                    ClickButton(login, Res("Login"));
                });
                // A successful login pops the login page.
                await app.Until(() => TopModal() == null);
                Assert.Equal(userId, await app.OnMain(CxSec.GetActiveUser));
                // After login the page that asked for a user is the current page.
                Assert.IsType<Views.Material.DataPage>(await app.OnMain(() => Shell.Current.CurrentPage));
                List<string> menu = await app.OnMain(Flyout);
                Assert.Contains(Res("Logout"), menu);
                Assert.DoesNotContain(Res("Login"), menu);

                // Logout through the shell's menu item.
                await app.OnMain(() => TapFlyout(Res("Logout")));
                // Read right after the tap, with no wait, so the logout has taken effect by the
                // time the tap returns.
                Assert.False(await app.OnMain(() => App.IsUserLoggedIn));
                menu = await app.OnMain(Flyout);
                Assert.Contains(Res("Login"), menu);
                Assert.DoesNotContain(Res("Logout"), menu);
            }
        }

        [Fact]
        public async Task Demo1234OnAnEmptyUserTableTurnsOnDemoModeWithTheDemoDataOfBothParts()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                Page home = await app.OnMain(() => Shell.Current.CurrentPage);
                Assert.IsType<HomePage>(home);
                await app.OnMain(() => ClickButton(home, Res("Login")));
                await app.Until(() => TopModal() is LoginPage);
                await app.OnMain(() =>
                {
                    Page login = TopModal();
                    login.FindByName<Entry>("usernameEntry").Text = "Demo";
                    login.FindByName<Entry>("passwordEntry").Text = "1234";
                    ClickButton(login, Res("Login"));
                });
                // Both are needed: the modal is gone and the login has gone through.
                await app.Until(() => TopModal() == null && App.IsUserLoggedIn);

                Assert.True(CxDatabase.IsDemoModeActive());
                Assert.Equal(Admin, await app.OnMain(CxSec.GetActiveUser));
                // Demo mode leaves exactly one user, the administrator.
                Assert.Equal(new[] { Admin + "|Administrator" }, Joined("SELECT strUserID, strNameHint FROM CxSecUser"));
                // The demo data holds 11 articles.
                Assert.Equal("11", Joined("SELECT count(*) FROM syncArtikel").Single());
                // The login started from the home page, so the home page stays current.
                Assert.Same(home, await app.OnMain(() => Shell.Current.CurrentPage));
                // In demo mode the home page offers to load the demo data again.
                Assert.True(await app.OnMain(() => home.FindByName<Frame>("loadDemoModeDataFrame").IsVisible));
                Assert.Contains(Res("Logout"), await app.OnMain(Flyout));
            }
        }

        [Fact]
        public async Task HomePageShowsTheFramesTheLicencesAndSettingsAllow_ItsButtonsGoToTheirRoutes()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                Page home = await app.OnMain(() => Shell.Current.CurrentPage);
                Func<string, bool> visible = frame => home.FindByName<Frame>(frame).IsVisible;
                string[] frames = { "maintenancePlanFrame", "dBMaintenanceFrame", "authenticatorFrame", "loadDemoModeDataFrame", "loginFrame", "logoutFrame" };
                // On a fresh start, in the order of the frames array: only the authenticator and
                // login frames are visible.
                Assert.Equal(new[] { false, false, true, false, true, false }, await app.OnMain(() => frames.Select(visible).ToArray()));
                List<string> flyout = await app.OnMain(Flyout);
                Assert.DoesNotContain(Res("MaintenancePlan"), flyout);
                Assert.DoesNotContain(Res("DBMaintenance"), flyout);
                Assert.Contains(Res("Authenticator"), flyout);

                // The authenticator's button while it is shown; help opens the versioned help address.
                await app.OnMain(() => ClickButton(home, Res("Authenticator")));
                // Compared by prefix, since the location may carry more than the route.
                await app.Until(() => Shell.Current.CurrentState.Location.ToString().StartsWith("//authenticator/authentication/authenticationPage"));
                await app.GoTo("//home/homePage");
                await app.OnMain(() => ClickButton(home, Res("Help")));
                // Exactly one address is opened, and it is App.HelpURL.
                Assert.Equal(await app.OnMain(() => App.HelpURL), Xamarin.Essentials.Launcher.Opened.Single());

                // The licence rows (as a sync delivers them), the setting that hides the authenticator, a login.
                Rows("INSERT INTO syncCxLic (strLicense) VALUES (@p0), (@p1)", License.WINFAP_MOBILE_CXMAINTENANCE, License.LIC_F_MDE_DB_MAINTENANCE);
                // lDataType 3 with value "1" turns the setting on.
                Rows("INSERT INTO syncCxSyncSettings (strName, strValue, lDataType) VALUES ('Hide2FAAuthenticator', '1', 3)");
                await app.OnMain(() =>
                {
                    // A demo login followed by the demo data, both run on the main thread as the
                    // app runs them.
                    CxSec.CheckLogin("demo", "1234", out _);
                    App.FillMyDemoModeData();
                });
                // Leaving the home page and coming back makes it show again, which picks up the
                // new licences and setting. The same home page instance is reused.
                await app.GoTo("//cxSync/status/statusPage");
                Assert.Same(home, await app.GoTo("//home/homePage"));
                // With the licences and after login: maintenance plan, DB maintenance, demo-data
                // reload and logout are shown. The setting hides the authenticator, and login is
                // gone.
                Assert.Equal(new[] { true, true, false, true, false, true }, await app.OnMain(() => frames.Select(visible).ToArray()));
                flyout = await app.OnMain(Flyout);
                Assert.Contains(Res("MaintenancePlan"), flyout);
                Assert.Contains(Res("DBMaintenance"), flyout);
                Assert.DoesNotContain(Res("Authenticator"), flyout);

                // Each button's route. After every button the test goes back home, so the next
                // click lands on the home page.
                foreach ((string button, string route) in new[] {
                    ("Person", "//person/dataTab/dataPage"), ("Material", "//material/dataTab/dataPage"),
                    ("MaintenancePlan", "//wartungsplan/dataTab/dataPage"), ("CxSync", "//cxSync/status/statusPage"),
                    ("DBMaintenance", "//dbMaintenance/query/queryPage") })
                {
                    await app.OnMain(() => ClickButton(home, Res(button)));
                    await app.Until(() => Shell.Current.CurrentState.Location.ToString() == route);
                    await app.GoTo("//home/homePage");
                }

                // Loading the demo data again asks first; only OK reloads it.
                Rows("DELETE FROM syncArtikel");
                int shown = app.Shown.Count;
                await app.OnMain(() => ClickButton(home, Res("LoadDemoModeData")));
                await app.Until(() => app.Shown.Count > shown);
                Assert.Equal(Res("LoadDemoModeAlertMessage"), LastAlert(app).Message);
                // Before Answer(true) the question is not confirmed, so nothing is loaded.
                Assert.Equal("0", Joined("SELECT count(*) FROM syncArtikel").Single());
                app.Answer(true);
                await app.OnMain(() => ClickButton(home, Res("LoadDemoModeData")));
                // Confirming reloads the full 11 articles.
                await app.Until(() => Joined("SELECT count(*) FROM syncArtikel").Single() == "11");
            }
        }

        [Fact]
        public async Task MaterialFindsAnArticleByTextOrBarcode_OneHitShowsItsData_SeveralAreListed_NoneAlerts()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                Page data = await ShowArticle(app, "PA-01");
                Assert.Null(await app.OnMain(TopModal));
                // The name and place, then every property value in the list's order.
                Assert.Equal(new[] { "Breathing apparatus PA-01", "Equipment box 1",
                    "Breathing protection", "PA-01", "Compressed air breathing apparatus 300 bar", "Equipment box 1", "Equipment box 1", "Size M",
                    "12.500", "60 x 30 x 20 cm", "Administrator", "Anna Keller", "Mask size M", "PA-01", "SN-4711", "ID-1001", Res("AS_Used"),
                    "01.04.2019", "15.0", "01.04.2034" }, await app.OnMain(() => Shown(data)));

                // No hit: an alert, and the shown article stays.
                int shown = app.Shown.Count;
                await app.OnMain(() => Search(data, "zzz"));
                await app.Until(() => app.Shown.Count > shown);
                Assert.Equal(Res("NoDataFoundMessage"), LastAlert(app).Message);
                // The first entry is the name, so this shows the earlier article is still shown.
                Assert.Equal("Breathing apparatus PA-01", await app.OnMain(() => Shown(data)[0]));

                // Several hits are listed; the one picked is shown, with its quantity and who holds it (a back
                // pressed before the pop is done changes nothing).
                await app.OnMain(() => Search(data, "Fire"));
                await app.Until(() => TopModal() is SearchPage);
                Page search = await app.OnMain(TopModal);
                Assert.Equal(new[] { "Fire helmet", "Fire jacket (pool)", "Fire station Northfield", "Fire station Southbrook", "Tank fire engine TLF 16" },
                    await app.OnMain(() => ((SearchPageViewModel)search.BindingContext).SearchResultViewModels.Select(r => r.Label).ToArray()));
                await app.OnMain(() =>
                {
                    // Tap, OK and a back press in one main-thread call. The back arrives before
                    // the pop finishes and must change nothing.
                    Tap(search, "SearchResultListView", Row<ResultViewModel>(search, "SearchResultListView", r => r.Label == "Fire helmet"));
                    Click(search, "OKToolbarItem");
                    search.SendBackButtonPressed();
                });
                await app.Until(() => TopModal() == null && Shown(data)[0] == "Fire helmet");
                // A line held by several people shows the quantity with its unit and the
                // several-persons text in place of one holder.
                Assert.Equal(new[] { "Fire helmet", "Fire station Northfield",
                    "Clothing", "Helmet", "Fire helmet with visor and neck guard", "Fire station Northfield", "Clothing store", "",
                    "1.400", "", "Administrator", "John Miller", "", "HE-10", "", Res("AS_New"),
                    "20.00 pcs", Res("PersMat2ManyPerson"), "3/17" }, await app.OnMain(() => Shown(data)));

                // The camera reads the box's number.
                string camera = Path.Combine(app.DataFolder, "camera.txt");
                // One line per read code: the symbology, a tab, then the text.
                File.WriteAllText(camera, "CODE_128\tBOX-01\n");
                // Environment variables are process-wide, so the finally block clears it for the
                // other tests.
                Environment.SetEnvironmentVariable("MFAP_CAMERA", camera);
                try
                {
                    await app.OnMain(() => data.FindByName<ImageButton>("ScanBarcodeButton").SendClicked());
                    await app.Until(() => Shown(data)[0] == "Equipment box 1");
                }
                finally
                {
                    Environment.SetEnvironmentVariable("MFAP_CAMERA", null);
                }
                // The scanned text ends up in the search entry.
                Assert.Equal("BOX-01", await app.OnMain(() => data.FindByName<Entry>("SearchEntry").Text));
                Assert.Equal(Models.ArticleType.Container, await app.OnMain(() => ((DataPageViewModel)data.BindingContext).ArticleViewModel.ArticleType));
                Assert.IsType<Views.Material.DataPage>(await app.OnMain(() => Shell.Current.CurrentPage));
            }
        }

        [Fact]
        public async Task MaterialFindsAnArticleInTheContainerTree_FirstBackAndNextMoveThroughIt()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                Page data = await app.GoTo("//material/dataTab/dataPage");
                await app.OnMain(() => data.FindByName<ImageButton>("SearchButton").SendClicked());
                // The tree fills asynchronously; waiting for rows keeps the first Level() from
                // reading an empty list.
                await app.Until(() => TopModal() is SelectArticlePage page && ((SelectArticlePageViewModel)page.BindingContext).ResultViewModels.Count > 0);
                Page tree = await app.OnMain(TopModal);
                var viewModel = (SelectArticlePageViewModel)tree.BindingContext;
                void TapRow(string name, int taps = 1)
                    => Tap(tree, "ResultViewModelListView", Row<ResultViewModel>(tree, "ResultViewModelListView", r => r.Name == name), taps);
                string Level() => viewModel.Label + ": " + string.Join(", ", viewModel.ResultViewModels.Select(r => r.Name));
                const string top = "Object list: Fire station Northfield, Fire station Southbrook";
                const string station = "Fire station Northfield: Fire helmet, Fire jacket (pool), Protective gloves, Tank fire engine TLF 16";
                const string vehicle = "Tank fire engine TLF 16: Equipment box 1, Hand lamp";
                const string box = "Equipment box 1: Breathing apparatus PA-01, Hand lamp";
                Assert.Equal(top, await app.OnMain(Level));
                // At the top level there is nothing to go back to.
                Assert.False(await app.OnMain(() => viewModel.IsPreviousButtonVisible || viewModel.IsFirstPageButtonVisible));

                // A single tap only selects the row; Next shows once a row is selected, and
                // clicking it opens the container.
                async Task Next(string row, string level)
                {
                    await app.OnMain(() => TapRow(row));
                    await app.Until(() => viewModel.IsNextButtonVisible);
                    await app.OnMain(() => tree.FindByName<Button>("NextButton").SendClicked());
                    await app.Until(() => Level() == level);
                }
                async Task Button(string button, string level)
                {
                    await app.OnMain(() => tree.FindByName<Button>(button).SendClicked());
                    await app.Until(() => Level() == level);
                }
                await Next("Fire station Northfield", station);
                await Next("Tank fire engine TLF 16", vehicle);
                // A double tap on a container opens it too.
                await app.OnMain(() => TapRow("Equipment box 1", 2));
                await app.Until(() => Level() == box);
                // Previous goes up one level at a time; FirstPage goes straight to the top.
                await Button("PreviousButton", vehicle);
                await Button("PreviousButton", station);
                await Next("Tank fire engine TLF 16", vehicle);
                await Button("FirstPageButton", top);

                await Next("Fire station Northfield", station);
                await app.OnMain(() =>
                {
                    TapRow("Fire helmet");
                    Click(tree, "OKToolbarItem");
                });
                // Waits for the properties too, not just the popped modal, so the shown article is
                // complete.
                await app.Until(() => TopModal() == null && Shown(data).Count > 2);
                Assert.Equal("Fire helmet", await app.OnMain(() => Shown(data)[0]));

                // The tree opens again where the last article was picked; cancel (and a back pressed before the
                // pop is done) keeps the shown article.
                await app.OnMain(() => data.FindByName<ImageButton>("SearchButton").SendClicked());
                await app.Until(() => TopModal() is SelectArticlePage page && ((SelectArticlePageViewModel)page.BindingContext).ResultViewModels.Count > 0);
                tree = await app.OnMain(TopModal);
                viewModel = (SelectArticlePageViewModel)tree.BindingContext;
                // The tree reopens at the level where the last article was picked, not at the top.
                Assert.Equal(station, await app.OnMain(Level));
                // Cancel and a back press in one call; the back comes before the pop is done.
                await app.OnMain(() => { Click(tree, "CancelToolbarItem"); tree.SendBackButtonPressed(); });
                await app.Until(() => TopModal() == null);
                Assert.Equal("Fire helmet", await app.OnMain(() => Shown(data)[0]));
            }
        }

        [Fact]
        public async Task EditArticleSavesTheChangedFieldsAndPickedSpecifications_TheDataPageShowsThem()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                Page data = await ShowArticle(app, "PA-01");
                Page editor = await OpenEditor(app, data);

                // The location, weight, size, number, serial number and identification entries, in the page's order.
                await app.OnMain(() =>
                {
                    List<Entry> entries = Views<Entry>(editor).ToList();
                    // The entries in the page's order; the values below are matched to them by
                    // index.
                    Assert.Equal(new[] { "Equipment box 1", "12.500", "60 x 30 x 20 cm", "PA-01", "SN-4711", "ID-1001" }, entries.Select(e => e.Text));
                    Assert.All(entries, e => Assert.True(e.IsEnabled && e.IsVisible));
                    string[] values = { "Workshop", "13.25", "61 x 30 x 20 cm", "PA-01a", "SN-4712", "ID-1002" };
                    for (int i = 0; i < entries.Count; i++)
                        entries[i].Text = values[i];
                    Picker status = Views<Picker>(editor).Single();
                    Assert.Equal(Res("AS_Used"), status.SelectedItem);
                    status.SelectedItem = Res("AS_Inaktiv");
                    editor.FindByName<Button>("EditSpeicificationButton").SendClicked();
                });

                // The specifications the article has are ticked; the ticked ones are joined in the list's order.
                await app.Until(() => TopModal() is EditPersMaterialSpecificationPage page && ((EditPersMaterialSpecificationPageViewModel)page.BindingContext).SpecificationViewModels.Count > 0);
                Page specifications = await app.OnMain(TopModal);
                await app.OnMain(() =>
                {
                    ListView list = specifications.FindByName<ListView>("SpecificationViewModelsListView");
                    // Keyed by description, so the descriptions in the list must be unique, or
                    // ToDictionary throws.
                    Dictionary<string, CheckBox> boxes = ((ITemplatedItemsView<Cell>)list).TemplatedItems
                        .ToDictionary(cell => ((SpecificationViewModel)cell.BindingContext).Description, cell => Views<CheckBox>(((ViewCell)cell).View).Single());
                    Assert.Equal(new[] { "Size M" }, boxes.Where(b => b.Value.IsChecked).Select(b => b.Key));
                    boxes["Size M"].IsChecked = false;
                    boxes["Size L"].IsChecked = true;
                    boxes["Black"].IsChecked = true;
                    Click(specifications, "OKToolbarItem");
                });
                await app.Until(() => TopModal() == editor);
                // The ticked specifications are joined with " | " in the list's order, so Black
                // comes before Size L.
                Assert.Equal("Black | Size L", await app.OnMain(() => ((EditArticlePageViewModel)editor.BindingContext).Specification.Value));

                await app.OnMain(() => Click(editor, "OKToolbarItem"));
                await app.Until(() => TopModal() == null);
                // One pending row holding the new values; the weight "13.25" is stored as a
                // number. strChange is "|artikelNr|...|ausmusterung|" with a bar at each end,
                // which after the column separator reads "||artikelNr".
                Assert.Equal(new[] { "d5000000-0000-4000-8000-000000000004|PA-01a|SN-4712|ID-1002|Workshop|Black | Size L|13.25|61 x 30 x 20 cm|9|2034-04-01 00:00:00.000|"
                    + "|artikelNr|serienNr|identifikation|standort|specs|weight|dimension|status|ausmusterung|" },
                    Joined("SELECT lower(guid), strArtikelNr, strSerienNr, strIdentifikation, strStandort, strSpecs, dblWeight, strDimension, lStatus, dtAusmusterung, strChange FROM syncArtikelChanged"));
                // The data page reloads asynchronously after the save.
                await app.Until(() => Shown(data).Contains("Workshop"));
                // The weight now reads "13.250", the same three decimals as "12.500" before.
                Assert.Equal(new[] { "Breathing apparatus PA-01", "Equipment box 1",
                    "Breathing protection", "PA-01", "Compressed air breathing apparatus 300 bar", "Equipment box 1", "Workshop", "Black | Size L",
                    "13.250", "61 x 30 x 20 cm", "Administrator", "Anna Keller", "Mask size M", "PA-01a", "SN-4712", "ID-1002", Res("AS_Inaktiv"),
                    "01.04.2019", "01.04.2034", "15.0", "01.04.2034" }, await app.OnMain(() => Shown(data)));
            }
        }

        [Fact]
        public async Task EditArticleOfAForeignArticleLetsNothingBeEdited()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                Page data = await ShowArticle(app, "jacket");
                Assert.Equal("Fire jacket (pool)", await app.OnMain(() => Shown(data)[0]));
                Page editor = await OpenEditor(app, data);
                await app.OnMain(() =>
                {
                    // For a foreign article, no entry is enabled or visible, and the status and
                    // specification controls are disabled.
                    Assert.All(Views<Entry>(editor), e => Assert.False(e.IsEnabled || e.IsVisible));
                    Assert.False(Views<Picker>(editor).Single().IsEnabled);
                    Assert.False(editor.FindByName<Button>("EditSpeicificationButton").IsEnabled);
                    Click(editor, "CancelToolbarItem");
                });
                await app.Until(() => TopModal() == null);
                // Cancel writes no pending change.
                Assert.Empty(Joined("SELECT guid FROM syncArtikelChanged"));
            }
        }

        [Fact]
        public async Task IssuingOrEditingIssuesOfAnArticleWithNewSpecificationsKeepsOnePendingArticleRow()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                var lamp = new ResultViewModel { SearchForType = Classes.SearchForType.Artikel, Guid = new Guid("D5000000-0000-4000-8000-000000000005") };
                await app.OnMain(async () =>
                {
                    // As the article's page issues the hand lamp, with its specification changed on each line.
                    var issue = new NewPersMaterialPageViewModel { ResultViewModel = lamp };
                    App.PersonSelectedSearchForType = Classes.SearchForType.Person;
                    await issue.ArticleViewModelsAdd(new Guid("D2000000-0000-4000-8000-000000000001"));
                    await issue.ArticleViewModelsAdd(new Guid("D2000000-0000-4000-8000-000000000002"));
                    issue.MaterialViewModels[0].Specification = "Black";
                    issue.MaterialViewModels[1].Specification = "Reflective stripes";
                    issue.SaveAsync();
                });
                const string issued = "SELECT lower(guidPerson), strSpecs, strBemerkung FROM syncPersonArtikelChanged ORDER BY guidPerson";
                // The issued lines keep no specification of their own.
                Assert.Equal(new[] { "d2000000-0000-4000-8000-000000000001||", "d2000000-0000-4000-8000-000000000002||" }, Joined(issued));
                const string pending = "SELECT lower(guid), strSpecs, strArtikelNr, strChange FROM syncArtikelChanged";
                // Both lines write to the one pending article row; the last line's specification,
                // "Reflective stripes", is the one kept.
                Assert.Equal(new[] { "d5000000-0000-4000-8000-000000000005|Reflective stripes|HL-200||specs|" }, Joined(pending));

                // Editing both issued lines, as the article's page hands them to the edit page.
                await app.OnMain(async () =>
                {
                    var holders = new ViewModels.PersonMaterial.PersonMaterialPageViewModel { ArticleViewModel = new ArticleViewModel { Guid = lamp.Guid } };
                    await holders.LoadPersMaterial();
                    var edit = new EditPersMaterialPageViewModel { ResultViewModel = lamp, Remark = "checked" };
                    // Both issued lines are loaded back for the lamp.
                    Assert.Equal(2, holders.MaterialViewModels.Count);
                    foreach (MaterialViewModel line in holders.MaterialViewModels)
                    {
                        line.Specification = "Size L";
                        edit.MaterialViewModels.Add(line);
                    }
                    edit.SaveAsync();
                });
                // Editing sets the remark on each issued line.
                Assert.Equal(new[] { "d2000000-0000-4000-8000-000000000001||checked", "d2000000-0000-4000-8000-000000000002||checked" }, Joined(issued));
                // Still one pending row, now holding the edited specification.
                Assert.Equal(new[] { "d5000000-0000-4000-8000-000000000005|Size L|HL-200||specs|" }, Joined(pending));
            }
        }

    }
}
