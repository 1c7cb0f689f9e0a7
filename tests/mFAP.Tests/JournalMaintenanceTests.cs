using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using mFAP.Models;
using mFAP.ViewModels;
using mFAP.ViewModels.Material;
using mFAP.Views.Material;
using ObvaZo.Mobile.CxPool;
using Xamarin.Forms;
using Xunit;

namespace mFAP.Tests
{
    // Jobs 6 and 7: the journal of an article, its maintenance jobs and their checklists, driven through the pages.
    public class JournalMaintenanceTests
    {
        const string Admin = "0BE0B807-E0BC-475C-8498-9DDDA39CE98A";
        static readonly Guid BreathingApparatus = new Guid("D5000000-0000-4000-8000-000000000004");

        // The app with 001's and 003's demo data, the administrator logged in.
        static async Task<AppHarness> StartWithDemoData()
        {
            AppHarness app = await AppHarness.Start();
            await app.OnMain(() =>
            {
                CxDatabase.SetDemoMode(true);
                CxDatabase.FillDemoModeData(true);
                App.FillMyDemoModeData();
                Assert.Equal(CxSec.LoginResult.Login_Done, CxSec.CheckLogin("Administrator", "admin", out _));
            });
            return app;
        }

        static List<object[]> Rows(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (SqliteConnection con = CxDatabase.GetOpenDBConnection)
            using (SqliteCommand cmd = new SqliteCommand(sql, con))
            {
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

        // Waits until the main thread sees the condition (alerts and modal pages are handled there in turn).
        static async Task Until(AppHarness app, Func<bool> condition)
        {
            for (int i = 0; i < 100 && !await app.OnMain(condition); i++)
                await Task.Delay(50);
            Assert.True(await app.OnMain(condition));
        }

        static Task<Page> TopModal(AppHarness app)
            => app.OnMain(() => (Shell.Current.Navigation.ModalStack.LastOrDefault() as NavigationPage)?.CurrentPage);

        // A tap (or double tap) on the row of the list that shows this item, as its cell's gesture gets it.
        static void Tap(ListView list, object item, int taps = 1)
        {
            int index = ((IList)list.ItemsSource).IndexOf(item);
            var grid = (Grid)((ViewCell)list.TemplatedItems[index]).View;
            grid.GestureRecognizers.OfType<TapGestureRecognizer>().Single(t => t.NumberOfTapsRequired == taps).SendTapped(grid);
        }

        static void Click(Page page, string toolbarItem)
            => ((IMenuItemController)page.FindByName<ToolbarItem>(toolbarItem)).Activate();

        [Fact]
        public async Task JournalPageListsAddsAndEditsTheEntriesOfAnArticle()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                App.MaterialSelectedArticleGuid = BreathingApparatus;
                var page = (JournalPage)await app.GoTo("//material/journalTab/journalPage");
                var list = await app.OnMain(() => page.FindByName<ListView>("JournalViewModelsListView"));
                var entries = ((JournalPageViewModel)page.BindingContext).JournalViewModels;
                Assert.Equal(new[] { "Cleaning and disinfection", "Pressure test" }, entries.Select(e => e.Description));

                // Add: an own, non-countable article takes operating hours, no quantity.
                await app.OnMain(() => Click(page, "AddToolBarItem"));
                var edit = (EditJournalPage)await TopModal(app);
                var add = (EditJournalPageViewModel)edit.BindingContext;
                Assert.Equal("Breathing apparatus PA-01", add.ArticleViewModel.Name);
                Assert.False(add.OperatingHoursIsReadOnly);
                Assert.True(add.QuantityIsReadOnly);
                await app.OnMain(() =>
                {
                    add.JournalViewModel.Description = "Filter changed";
                    add.JournalViewModel.Date = new DateTime(2025, 4, 1);
                    add.JournalViewModel.CostString = "12.5";
                    add.JournalViewModel.WorkingHoursString = "0.75";
                    add.JournalViewModel.OperatingHoursString = "3";
                    add.JournalViewModel.Remark = "Carbon filter";
                    Click(edit, "OKToolbarItem");
                });
                await Until(app, () => Shell.Current.Navigation.ModalStack.Count == 0);
                const string changed = "SELECT guid, guidErfassungContact, strBezeichnung, curKosten, dblArbeitszeit, dblBetriebsstunden, dblMenge, dtAktion, strBemerkung FROM syncArtikeljournalChanged WHERE guidArtikel = @p0 ORDER BY dtAktion";
                object[] added = Assert.Single(Rows(changed, BreathingApparatus));
                Assert.Equal(new object[] { Admin, "Filter changed", 12.5, 0.75, 3.0, 0.0, "2025-04-01 00:00:00.000", "Carbon filter" }, added.Skip(1));
                Assert.Equal(new[] { "Filter changed", "Cleaning and disinfection", "Pressure test" }, entries.Select(e => e.Description));

                // Edit a synced entry: it opens with its values and is saved as a local change under its own guid.
                await app.OnMain(() =>
                {
                    Tap(list, entries.Single(e => e.Description == "Pressure test"));
                    Click(page, "EditToolBarItem");
                });
                edit = (EditJournalPage)await TopModal(app);
                var change = (EditJournalPageViewModel)edit.BindingContext;
                Assert.False(change.IsReadOnly);
                Assert.Equal(45.5.ToString("F2"), change.JournalViewModel.CostString);
                Assert.Equal("Cylinder pressure test passed", change.JournalViewModel.Remark);
                await app.OnMain(() =>
                {
                    change.JournalViewModel.Remark = "Passed at 300 bar";
                    Click(edit, "OKToolbarItem");
                });
                await Until(app, () => Shell.Current.Navigation.ModalStack.Count == 0);
                Assert.Equal(new object[] { "DE000000-0000-4000-8000-000000000001", Admin, "Pressure test", 45.5, 0.5, 0.0, 0.0, "2024-02-12 00:00:00.000", "Passed at 300 bar" },
                    Rows(changed, BreathingApparatus)[0]);
                Assert.Equal(new[] { "Filter changed", "Cleaning and disinfection", "Pressure test" }, entries.Select(e => e.Description));
                Assert.Equal("Passed at 300 bar", entries[2].Remark);
            }
        }

        // A synced entry is taken out of syncArtikeljournal, a local one out of syncArtikeljournalChanged; either way a
        // 'doDelete' marker under its guid, with no article, is left for the export.
        [Fact]
        public async Task DeletingAJournalEntryLeavesADeleteMarker_ForASyncedAndForALocalEntry()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                string local = Guid.NewGuid().ToString().ToUpper();
                await app.OnMain(() => CxDatabase.ExecSQL(
                    $"INSERT INTO syncArtikeljournalChanged (guid, guidArtikel, guidErfassungContact, strBezeichnung, dtAktion, dtTimestamp) VALUES ('{local}', '{BreathingApparatus}', '{Admin}', 'Local entry', '2025-05-01 00:00:00.000', '2025-05-01 00:00:00.000')"));
                App.MaterialSelectedArticleGuid = BreathingApparatus;
                var page = (JournalPage)await app.GoTo("//material/journalTab/journalPage");
                var list = await app.OnMain(() => page.FindByName<ListView>("JournalViewModelsListView"));
                var entries = ((JournalPageViewModel)page.BindingContext).JournalViewModels;
                Assert.Equal(new[] { "Local entry", "Cleaning and disinfection", "Pressure test" }, entries.Select(e => e.Description));

                foreach (string description in new[] { "Cleaning and disinfection", "Local entry" })
                {
                    app.Answer(true);
                    await app.OnMain(() =>
                    {
                        Tap(list, entries.Single(e => e.Description == description));
                        Click(page, "DeleteToolBarItem");
                    });
                    await Until(app, () => entries.All(e => e.Description != description));
                }
                Assert.Equal(new[] { "Pressure test" }, entries.Select(e => e.Description));
                Assert.Equal(new[] { "DE000000-0000-4000-8000-000000000001" }, Rows("SELECT guid FROM syncArtikeljournal WHERE guidArtikel = @p0", BreathingApparatus).Select(r => r[0]));
                var markers = Rows("SELECT guid, guidArtikel, strBezeichnung FROM syncArtikeljournalChanged ORDER BY guid");
                Assert.Equal(new[] { "DE000000-0000-4000-8000-000000000002", local }.OrderBy(g => g), markers.Select(r => (string)r[0]));
                Assert.All(markers, r => Assert.Equal(new object[] { Guid.Empty.ToString().ToUpper(), "doDelete" }, r.Skip(1)));
            }
        }

        // A user with the read right alone opens an entry read-only: no field can be changed and OK is off.
        [Fact]
        public async Task AReaderOpensAJournalEntryReadOnly()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                await app.OnMain(() =>
                {
                    const string reader = "D3000000-0000-4000-8000-000000000001", salt = "abcdefghijklmno";
                    CxDatabase.ExecSQL($"INSERT INTO CxSecUser (lCxSecUserID, strUserID, strNameHint, strPassword) VALUES (2, '{reader}', 'jmiller', '{CxCrypt.HashSha512(salt + reader.ToLower() + "pw") + salt}')");
                    CxDatabase.ExecSQL("INSERT INTO syncCxSec (lSecUserID, strFunctionKey, lRightSet, lRight) VALUES (2, '1_F2E214BB-3BDF-4194-B9E8-025BE0B55A09_', 1, 1)");
                    CxDatabase.ExecSQL("INSERT INTO syncCxSec (lSecUserID, strFunctionKey, lRightSet, lRight) VALUES (2, '4_1149E242-0BE9-45BC-B4F6-F091BBC697A4_D1000000-0000-4000-8000-000000000001', 1, 1)");
                    Assert.Equal(CxSec.LoginResult.Login_Done, CxSec.CheckLogin("jmiller", "pw", out _));
                });
                App.MaterialSelectedArticleGuid = BreathingApparatus;
                var page = (JournalPage)await app.GoTo("//material/journalTab/journalPage");
                var entries = ((JournalPageViewModel)page.BindingContext).JournalViewModels;
                await app.OnMain(() =>
                {
                    Tap(page.FindByName<ListView>("JournalViewModelsListView"), entries.Single(e => e.Description == "Pressure test"));
                    Assert.False(page.FindByName<ToolbarItem>("AddToolBarItem").IsEnabled);
                    Assert.False(page.FindByName<ToolbarItem>("DeleteToolBarItem").IsEnabled);
                    Click(page, "EditToolBarItem");
                });
                var edit = (EditJournalPage)await TopModal(app);
                var view = (EditJournalPageViewModel)edit.BindingContext;
                Assert.Equal("Cylinder pressure test passed", view.JournalViewModel.Remark);
                Assert.True(view.IsReadOnly && view.OperatingHoursIsReadOnly && view.QuantityIsReadOnly);
                Assert.False(await app.OnMain(() => edit.FindByName<ToolbarItem>("OKToolbarItem").IsEnabled));
            }
        }

        // The article decides which of operating hours and quantity difference a journal entry takes: a container or a
        // house takes neither, a countable article a quantity difference, a foreign one neither.
        [Fact]
        public async Task TheArticleDecidesBetweenOperatingHoursAndQuantityDifference()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                var cases = new Dictionary<string, (bool, bool)>
                {
                    ["D5000000-0000-4000-8000-000000000003"] = (true, true),    // Equipment box 1: container
                    ["D5000000-0000-4000-8000-000000000001"] = (true, true),    // Fire station Northfield: house
                    ["D5000000-0000-4000-8000-000000000006"] = (true, false),   // Fire helmet: countable
                    ["D5000000-0000-4000-8000-000000000009"] = (true, true),    // Fire jacket (pool): foreign, countable
                };
                foreach (var (article, readOnly) in cases)
                {
                    App.MaterialSelectedArticleGuid = new Guid(article);
                    var add = await app.OnMain(() => (EditJournalPageViewModel)new EditJournalPage(Guid.Empty, DisplayMode.Add).BindingContext);
                    Assert.Equal((article, readOnly), (article, (add.OperatingHoursIsReadOnly, add.QuantityIsReadOnly)));
                }
            }
        }
    }
}
