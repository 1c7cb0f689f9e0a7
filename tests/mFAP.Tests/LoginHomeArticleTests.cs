using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using mFAP.Views;
using ObvaZo.Mobile.CxPool;
using Xamarin.Forms;
using Xunit;

namespace mFAP.Tests
{
    // Jobs 2 to 5 of the plan: log in and out, the home page, find an article and show it, edit an article.
    public class LoginHomeArticleTests
    {
        const string Admin = "0BE0B807-E0BC-475C-8498-9DDDA39CE98A";

        static readonly ResourceManager Resources = new ResourceManager("mFAP.Resx.AppResources", typeof(App).Assembly);

        static string Res(string name) => Resources.GetString(name);

        static void Exec(string sql, params (string Name, object Value)[] values)
        {
            using (var con = new SqliteConnection("Filename=" + CxDatabase.FullDatabasePath))
            {
                con.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, con))
                {
                    foreach ((string name, object value) in values)
                        cmd.Parameters.AddWithValue(name, value);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        static List<string> Rows(string sql)
        {
            var rows = new List<string>();
            using (var con = new SqliteConnection("Filename=" + CxDatabase.FullDatabasePath))
            {
                con.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, con))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetValue(i))));
            }
            return rows;
        }

        // Waits until the app's main thread sees the condition (handlers of buttons run on as async void).
        static async Task Until(AppHarness app, Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!await app.OnMain(condition))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("The app did not get there");
                await Task.Delay(50);
            }
        }

        static IEnumerable<Element> Descendants(Element element)
            => ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        static T Find<T>(Element root, Func<T, bool> match = null) where T : Element
            => Descendants(root).OfType<T>().First(e => match == null || match(e));

        // The page on top of the modal stack (inside its NavigationPage), or null.
        static Page Modal()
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

        static void Click(Element page, string text) => Find<Button>(page, b => b.Text == text).SendClicked();

        [Fact]
        public async Task LoginChecksUserAndPassword_LogoutLeavesTheShellOfferingLogin()
        {
            using (AppHarness app = await AppHarness.Start())
            {
                const string salt = "0123456789ABCDE", userId = "D3000000-0000-4000-8000-000000000002";
                string hash = "Cx440" + Convert.ToBase64String(SHA512.HashData(Encoding.UTF8.GetBytes(salt + userId.ToLower() + "secret"))) + salt;
                Exec("INSERT INTO CxSecUser (strUserID, strNameHint, strPassword) VALUES (@id, 'anna', @hash)", ("@id", userId), ("@hash", hash));
                Assert.Contains(Res("Login"), await app.OnMain(Flyout));

                // The shell's Login item opens the login page.
                await app.OnMain(() => TapFlyout(Res("Login")));
                await Until(app, () => Modal() is LoginPage);
                Page login = await app.OnMain(Modal);

                async Task Try(string user, string password, string message)
                {
                    int shown = app.Shown.Count;
                    await app.OnMain(() =>
                    {
                        login.FindByName<Entry>("usernameEntry").Text = user;
                        login.FindByName<Entry>("passwordEntry").Text = password;
                        Click(login, Res("Login"));
                    });
                    await Until(app, () => app.Shown.Count > shown);
                    Assert.Equal(message, ((Xamarin.Forms.Internals.AlertArguments)app.Shown.Last()).Message);
                    Assert.Same(login, await app.OnMain(Modal));
                    Assert.False(App.IsUserLoggedIn);
                }
                await Try("otto", "secret", Res("UsernameDoesNotExistMessage"));
                await Try("anna", "Secret", Res("WrongPasswordMessage"));
                await Try("anna", "", Res("WrongPasswordMessage"));

                await app.OnMain(() =>
                {
                    login.FindByName<Entry>("passwordEntry").Text = "secret";
                    Click(login, Res("Login"));
                });
                await Until(app, () => Modal() == null);
                Assert.Equal(userId, CxSec.GetActiveUser());
                List<string> menu = await app.OnMain(Flyout);
                Assert.Contains(Res("Logout"), menu);
                Assert.DoesNotContain(Res("Login"), menu);

                // Logout through the shell's menu item.
                await app.OnMain(() => TapFlyout(Res("Logout")));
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
                await app.OnMain(() => Click(home, Res("Login")));
                await Until(app, () => Modal() is LoginPage);
                await app.OnMain(() =>
                {
                    Page login = Modal();
                    login.FindByName<Entry>("usernameEntry").Text = "Demo";
                    login.FindByName<Entry>("passwordEntry").Text = "1234";
                    Click(login, Res("Login"));
                });
                await Until(app, () => Modal() == null && App.IsUserLoggedIn);

                Assert.True(CxDatabase.IsDemoModeActive());
                Assert.Equal(Admin, CxSec.GetActiveUser());
                Assert.Equal(new[] { Admin + "|Administrator" }, Rows("SELECT strUserID, strNameHint FROM CxSecUser"));
                Assert.Equal("11", Rows("SELECT count(*) FROM syncArtikel").Single());
                Assert.Same(home, await app.OnMain(() => Shell.Current.CurrentPage));
                Assert.True(await app.OnMain(() => home.FindByName<Frame>("loadDemoModeDataFrame").IsVisible));
                Assert.Contains(Res("Logout"), await app.OnMain(Flyout));
            }
        }
    }
}
