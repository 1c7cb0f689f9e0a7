using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using mFAP.Classes;
using mFAP.ViewModels.Common;
using mFAP.Views.Common;
using ObvaZo.Mobile.CxPool;
using Xamarin.Forms;
using Xunit;
using PersonDataPage = mFAP.Views.Person.DataPage;
using PersonDataPageViewModel = mFAP.ViewModels.Person.DataPageViewModel;

namespace mFAP.Tests
{
    // Steps of the person, issued-material and maintenance-plan tests: the pages driven as a user does.
    static class PersonSteps
    {
        // The app with CxPool's and mFAP's demo data, logged in with demo/1234 as LoginPage does it.
        public static async Task<AppHarness> StartWithDemoData(params string[] licences)
        {
            AppHarness app = await AppHarness.Start();
            await app.OnMain(() =>
            {
                // The demo login has to succeed before the demo data is filled in, and the
                // assertion makes the test fail here if it doesn't.
                Assert.Equal(CxSec.LoginResult.Login_DemoModeActivated, CxSec.CheckLogin("demo", "1234", out _));
                App.FillMyDemoModeData();
                // Each licence becomes one row of syncCxLic. With no licences the table keeps only
                // what the demo data put there.
                foreach (string licence in licences)
                    Rows("INSERT INTO syncCxLic (strLicense) VALUES (@p0)", licence);
            });
            return app;
        }

        // Logs in as jmiller, a user with just these rights (function key and right).
        public static void LogInWith(params (string Key, uint Right)[] rights)
        {
            // The stored password is the SHA-512 of salt + lower-case user id + password, with the
            // 15-character salt appended after the hash.
            const string user = "D3000000-0000-4000-8000-000000000001", salt = "abcdefghijklmno";
            Rows("INSERT INTO CxSecUser (lCxSecUserID, strUserID, strNameHint, strPassword) VALUES (2, @p0, 'jmiller', @p1)", user, CxCrypt.HashSha512(salt + user.ToLower() + "pw") + salt);
            foreach (var (key, right) in rights)
                Rows("INSERT INTO syncCxSec (lSecUserID, strFunctionKey, lRightSet, lRight) VALUES (2, @p0, @p1, @p1)", key, right);
            // The rights rows are inserted first, so they already exist when this login runs. It
            // must be a full login, not demo mode.
            Assert.Equal(CxSec.LoginResult.Login_Done, CxSec.CheckLogin("jmiller", "pw", out _));
        }

        public static List<object[]> Rows(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (SqliteConnection con = CxDatabase.GetOpenDBConnection)
            using (SqliteCommand cmd = new SqliteCommand(sql, con))
            {
                // The parameter names follow the argument index, so the SQL must name them @p0
                // upward.
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }

        // Waits until the main thread sees the condition (modal pages and alerts come in turn there).
        public static async Task Until(this AppHarness app, Func<bool> condition)
        {
            // Checks at most 100 times, 50 ms apart (about 5 s), always on the main thread. The
            // last check fails the test if the condition still doesn't hold.
            for (int i = 0; i < 100 && !await app.OnMain(condition); i++)
                await Task.Delay(50);
            Assert.True(await app.OnMain(condition));
        }

        // The page of the topmost modal, once there are that many modals.
        public static async Task<Page> Modal(this AppHarness app, int depth = 1)
        {
            // Waits for exactly this many modals, so a deeper stack never matches.
            await app.Until(() => Shell.Current.Navigation.ModalStack.Count == depth);
            // Each modal is expected to be wrapped in a NavigationPage; any other page fails this
            // cast.
            return await app.OnMain(() => ((NavigationPage)Shell.Current.Navigation.ModalStack.Last()).CurrentPage);
        }

        // Types the text into the entry and presses the button (a Button or an ImageButton) next to it.
        public static void Search(Page page, string text, string entry = "SearchEntry", string button = "SearchButton")
        {
            page.FindByName<Entry>(entry).Text = text;
            // A view that is neither a Button nor an ImageButton gets no click at all, and nothing
            // reports it.
            switch (page.FindByName<View>(button))
            {
                case Button b: b.SendClicked(); break;
                case ImageButton i: i.SendClicked(); break;
            }
        }

        public static void Click(Page page, string toolbarItem)
            => ((IMenuItemController)page.FindByName<ToolbarItem>(toolbarItem)).Activate();

        // Taps the item's row and then the toolbar item.
        public static Task Choose(this AppHarness app, Page page, string list, object item, string toolbarItem)
            => app.OnMain(() =>
            {
                // Both steps run in one main-thread call, so nothing else runs between the tap and
                // the toolbar item.
                Tap(page, list, item);
                Click(page, toolbarItem);
            });

        public static IEnumerable<T> Views<T>(Element element)
            => ((IElementController)element).LogicalChildren.SelectMany(c => c is T t ? new[] { t }.Concat(Views<T>(c)) : Views<T>(c));

        // A tap (or double tap) on the row that shows the item, as its cell's gesture gets it.
        public static void Tap(Page page, string list, object item, int taps = 1)
        {
            var listView = page.FindByName<ListView>(list);
            // The cell's view must be a Grid. An item that isn't in ItemsSource gives index -1 and
            // fails here.
            var grid = (Grid)((ViewCell)listView.TemplatedItems[((IList)listView.ItemsSource).IndexOf(item)]).View;
            // Exactly one tap recognizer with this tap count must exist, otherwise Single throws.
            grid.GestureRecognizers.OfType<TapGestureRecognizer>().Single(t => t.NumberOfTapsRequired == taps).SendTapped(grid);
        }

        // A tap on a row of a list that reports ItemTapped.
        public static void TapItem(Page page, string list, object item)
        {
            var listView = page.FindByName<ListView>(list);
            listView.NotifyRowTapped(((IList)listView.ItemsSource).IndexOf(item), null);
        }

        public static T Row<T>(Page page, string list, Func<T, bool> which)
            => ((IEnumerable)page.FindByName<ListView>(list).ItemsSource).Cast<T>().Single(which);
    }

    // Job: find a person by text, barcode or mandant then person; the data page shows the person.
    public class PersonTests
    {
        /// <summary>
        /// The demo data's Northfield mandant, which the mandant of a picked Northfield person must
        /// equal.
        /// </summary>
        static readonly Guid Northfield = new Guid("D1000000-0000-4000-8000-000000000001");

        static async Task<PersonViewModel> Shown(AppHarness app, Page page, string name)
        {
            var viewModel = (PersonDataPageViewModel)page.BindingContext;
            // The person loads asynchronously, so the test waits for the name before reading the
            // other fields.
            await app.Until(() => viewModel.PersonViewModel.Name == name);
            return viewModel.PersonViewModel;
        }

        [Fact]
        public async Task PersonIsFoundByTextBarcodeAndMandantThenPerson_TheDataPageShowsNumberNameAddressAndMandant()
        {
            string camera = Path.GetTempFileName();
            // The scan reads its result from this file instead of a camera.
            Environment.SetEnvironmentVariable("MFAP_CAMERA", camera);
            using (AppHarness app = await PersonSteps.StartWithDemoData())
            {
                var page = (PersonDataPage)await app.GoTo("//person/dataTab/dataPage");

                await app.OnMain(() => PersonSteps.Search(page, "keller"));
                PersonViewModel keller = await Shown(app, page, "Keller, Anna");
                Assert.Equal(new[] { "1002", "Lake Road 5 8001 Northfield", "Northfield Fire Brigade" }, new[] { keller.Number, keller.Detail, keller.MandantName });

                // The barcode type, a tab, then the code. 2001 is the number of the person
                // expected next.
                File.WriteAllText(camera, "CODE_128\t2001\n");
                await app.OnMain(() => page.FindByName<ImageButton>("ScanBarcodeButton").SendClicked());
                PersonViewModel weber = await Shown(app, page, "Weber, Lisa");
                Assert.Equal(new[] { "2001", "Station Road 8 8100 Southbrook", "Southbrook Fire Brigade" }, new[] { weber.Number, weber.Detail, weber.MandantName });

                // An empty search opens the list at the persons of the last person's mandant; back to the
                // mandants, into Northfield's persons, pick one.
                await app.OnMain(() => PersonSteps.Search(page, ""));
                var select = (SelectPersonPage)await app.Modal();
                var list = ((SelectPersonPageViewModel)select.BindingContext).ResultViewModels;
                // Weber belongs to Southbrook, so the list opens at Southbrook's persons.
                await app.Until(() => list.Select(r => r.Name).SequenceEqual(new[] { "Fischer, Tom", "Weber, Lisa" }));
                // Back to the mandant level of the list.
                await app.OnMain(() => select.FindByName<Button>("FirstPageButton").SendClicked());
                await app.Until(() => list.Select(r => r.Name).SequenceEqual(new[] { "Northfield Fire Brigade", "Southbrook Fire Brigade" }));
                // A double tap on a mandant row opens that mandant's persons.
                await app.OnMain(() => PersonSteps.Tap(select, "ResultViewModelListView", list[0], 2));
                await app.Until(() => list.Count == 3 && list.All(r => r.SearchForType == SearchForType.Person));
                await app.Choose(select, "ResultViewModelListView", list.Single(r => r.Name == "Brown, Peter"), "OKToolbarItem");
                PersonViewModel brown = await Shown(app, page, "Brown, Peter");
                Assert.Equal(new[] { "1003", "Hill Lane 3 8002 Northfield" }, new[] { brown.Number, brown.Detail });
                Assert.Equal(brown.Guid, App.PersonSelectedGuid);
                Assert.Equal(Northfield, App.PersonSelectedPersonMandantGuid);
            }
            // Cleared so that tests run after this one don't scan from the file.
            Environment.SetEnvironmentVariable("MFAP_CAMERA", null);
        }

        [Fact]
        public async Task OkOnAMandantRowClosesThePersonListAsCancelDoes()
        {
            using (AppHarness app = await PersonSteps.StartWithDemoData())
            {
                var page = await app.GoTo("//person/dataTab/dataPage");
                Task<Guid> picked = null;
                // The returned task completes with the picked guid once the list closes, and it
                // has to be started on the main thread.
                await app.OnMain(() => { picked = SelectPersonPage.PushModalSelectPersonPageAsync(page, SearchForType.Person, true); });
                var select = (SelectPersonPage)await app.Modal();
                var list = ((SelectPersonPageViewModel)select.BindingContext).ResultViewModels;
                await app.Until(() => list.Count == 2 && list.All(r => r.SearchForType == SearchForType.Mandant));
                await app.Choose(select, "ResultViewModelListView", list[0], "OKToolbarItem");
                await app.Until(() => picked.IsCompleted && Shell.Current.Navigation.ModalStack.Count == 0);
                // OK on a mandant row gives Guid.Empty, the same result as cancel.
                Assert.Equal(Guid.Empty, picked.Result);
            }
        }

        // Back pressed while the list closes after OK: the picked person stands and nothing else is popped.
        [Fact]
        public async Task BackWhileThePersonListClosesAfterOkKeepsThePick()
        {
            using (AppHarness app = await PersonSteps.StartWithDemoData())
            {
                var page = await app.GoTo("//person/dataTab/dataPage");
                Task<Guid> picked = null;
                await app.OnMain(() => { picked = SelectPersonPage.PushModalSelectPersonPageAsync(page, SearchForType.Person, true); });
                var select = (SelectPersonPage)await app.Modal();
                var list = ((SelectPersonPageViewModel)select.BindingContext).ResultViewModels;
                await app.Until(() => list.Count == 2);
                await app.OnMain(() => PersonSteps.Tap(select, "ResultViewModelListView", list[0], 2));
                await app.Until(() => list.Count == 3 && list.All(r => r.SearchForType == SearchForType.Person));
                ResultViewModel brown = list.Single(r => r.Name == "Brown, Peter");
                // Tap, OK and back run in one main-thread call, so back arrives before the closing
                // after OK has finished.
                await app.OnMain(() =>
                {
                    PersonSteps.Tap(select, "ResultViewModelListView", brown);
                    PersonSteps.Click(select, "OKToolbarItem");
                    select.SendBackButtonPressed();
                });
                await app.Until(() => picked.IsCompleted && Shell.Current.Navigation.ModalStack.Count == 0);
                Assert.Equal(brown.Guid, picked.Result);
            }
        }

        // The setting PrimaryPersonSearchField: with 'P' a word must be the person number, otherwise a word
        // is looked for in name and number.
        [Theory]
        [InlineData("P", "1003", "Brown, Peter")]
        [InlineData("N", "brown", "Brown, Peter")]
        public async Task PersonSearchFollowsThePrimaryPersonSearchField(string setting, string text, string found)
        {
            using (AppHarness app = await PersonSteps.StartWithDemoData())
            {
                // The setting is stored before the data page is opened.
                await app.OnMain(() => PersonSteps.Rows("INSERT INTO syncCxSyncSettings (strName, strValue) VALUES ('PrimaryPersonSearchField', @p0)", setting));
                var page = await app.GoTo("//person/dataTab/dataPage");
                await app.OnMain(() => PersonSteps.Search(page, text));
                await Shown(app, page, found);
            }
        }
    }
}
