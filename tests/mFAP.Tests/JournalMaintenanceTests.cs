using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using mFAP.Models;
using mFAP.ViewModels;
using mFAP.ViewModels.Common;
using mFAP.ViewModels.Material;
using mFAP.ViewModels.Wartungsplan;
using mFAP.Views.Common;
using mFAP.Views.Material;
using ObvaZo.Mobile.CxPool;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static mFAP.Tests.PersonSteps;

namespace mFAP.Tests
{
    // Jobs 6 and 7: the journal of an article, its maintenance jobs and their checklists, driven through the pages.
    public class JournalMaintenanceTests
    {
        /// <summary>
        /// Rows saved by the demo login are expected to carry this contact as guidErfassungContact.
        /// </summary>
        const string Admin = "0BE0B807-E0BC-475C-8498-9DDDA39CE98A";
        static readonly Guid BreathingApparatus = new Guid("D5000000-0000-4000-8000-000000000004");

        [Fact]
        public async Task JournalPageListsAddsAndEditsTheEntriesOfAnArticle()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                App.MaterialSelectedArticleGuid = BreathingApparatus;
                var page = (JournalPage)await app.GoTo("//material/journalTab/journalPage");
                var entries = ((JournalPageViewModel)page.BindingContext).JournalViewModels;
                Assert.Equal(new[] { "Cleaning and disinfection", "Pressure test" }, entries.Select(e => e.Description));

                // Add: an own, non-countable article takes operating hours, no quantity.
                await app.OnMain(() => Click(page, "AddToolBarItem"));
                var edit = (EditJournalPage)await app.Modal();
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
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                // The rows are ordered by dtAktion ascending, so after the edit below, row 0 is
                // the 2024-02-12 entry and the 2025-04-01 entry follows it.
                const string changed = "SELECT guid, guidErfassungContact, strBezeichnung, curKosten, dblArbeitszeit, dblBetriebsstunden, dblMenge, dtAktion, strBemerkung FROM syncArtikeljournalChanged WHERE guidArtikel = @p0 ORDER BY dtAktion";
                object[] added = Assert.Single(Rows(changed, BreathingApparatus));
                // Skip(1) drops the new guid. The values are cost 12.5, working 0.75, operating
                // hours 3.0 and quantity 0.0, since quantity is read-only here. The date is stored
                // as text with milliseconds.
                Assert.Equal(new object[] { Admin, "Filter changed", 12.5, 0.75, 3.0, 0.0, "2025-04-01 00:00:00.000", "Carbon filter" }, added.Skip(1));
                // The new entry is shown at the head of the list.
                Assert.Equal(new[] { "Filter changed", "Cleaning and disinfection", "Pressure test" }, entries.Select(e => e.Description));

                // Edit a synced entry: it opens with its values and is saved as a local change under its own guid.
                await app.Choose(page, "JournalViewModelsListView", entries.Single(e => e.Description == "Pressure test"), "EditToolBarItem");
                edit = (EditJournalPage)await app.Modal();
                var change = (EditJournalPageViewModel)edit.BindingContext;
                Assert.False(change.IsReadOnly);
                // The expected text is formatted with the current culture, so the test holds
                // whether the decimal separator is a point or a comma.
                Assert.Equal(45.5.ToString("F2"), change.JournalViewModel.CostString);
                Assert.Equal("Cylinder pressure test passed", change.JournalViewModel.Remark);
                await app.OnMain(() =>
                {
                    change.JournalViewModel.Remark = "Passed at 300 bar";
                    Click(edit, "OKToolbarItem");
                });
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                // The edited entry keeps its synced guid DE...01 in the change table. Its quantity
                // stays 0.0 and only the remark differs from the synced values.
                Assert.Equal(new object[] { "DE000000-0000-4000-8000-000000000001", Admin, "Pressure test", 45.5, 0.5, 0.0, 0.0, "2024-02-12 00:00:00.000", "Passed at 300 bar" },
                    Rows(changed, BreathingApparatus)[0]);
                Assert.Equal(new[] { "Filter changed", "Cleaning and disinfection", "Pressure test" }, entries.Select(e => e.Description));
                // The edited entry stays at index 2, and its remark is updated in the list in
                // place.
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
                // Upper case matches how guids come back from the database rows.
                string local = Guid.NewGuid().ToString().ToUpper();
                await app.OnMain(() => Rows("INSERT INTO syncArtikeljournalChanged (guid, guidArtikel, guidErfassungContact, strBezeichnung, dtAktion, dtTimestamp) VALUES (@p0, @p1, @p2, 'Local entry', '2025-05-01 00:00:00.000', '2025-05-01 00:00:00.000')",
                    local, BreathingApparatus, Admin));
                App.MaterialSelectedArticleGuid = BreathingApparatus;
                var page = (JournalPage)await app.GoTo("//material/journalTab/journalPage");
                var entries = ((JournalPageViewModel)page.BindingContext).JournalViewModels;
                Assert.Equal(new[] { "Local entry", "Cleaning and disinfection", "Pressure test" }, entries.Select(e => e.Description));

                // The synced entry is deleted first and the local one second, so both removal
                // paths are exercised.
                foreach (string description in new[] { "Cleaning and disinfection", "Local entry" })
                {
                    // The confirmation answer is queued before the delete is chosen, so the dialog
                    // the delete raises is answered yes.
                    app.Answer(true);
                    await app.Choose(page, "JournalViewModelsListView", entries.Single(e => e.Description == description), "DeleteToolBarItem");
                    // Deleting completes asynchronously, so the loop waits until the entry leaves
                    // the list before the next delete.
                    await app.Until(() => entries.All(e => e.Description != description));
                }
                Assert.Equal(new[] { "Pressure test" }, entries.Select(e => e.Description));
                Assert.Equal(new[] { "DE000000-0000-4000-8000-000000000001" }, Rows("SELECT guid FROM syncArtikeljournal WHERE guidArtikel = @p0", BreathingApparatus).Select(r => r[0]));
                var markers = Rows("SELECT guid, guidArtikel, strBezeichnung FROM syncArtikeljournalChanged ORDER BY guid");
                // Both markers are compared in the same guid order as the query.
                Assert.Equal(new[] { "DE000000-0000-4000-8000-000000000002", local }.OrderBy(g => g), markers.Select(r => (string)r[0]));
                // Every marker has an empty article guid and "doDelete" as its description.
                Assert.All(markers, r => Assert.Equal(new object[] { Guid.Empty.ToString().ToUpper(), "doDelete" }, r.Skip(1)));
            }
        }

        // A user with the read right alone opens a journal entry and a maintenance job read-only: no field can be changed,
        // OK is off, and a tap on a checklist item opens nothing.
        [Fact]
        public async Task AReaderOpensJournalEntriesAndMaintenanceJobsReadOnly()
        {
            using (AppHarness app = await StartWithDemoData(WinFAPNames.License.WINFAP_MOBILE_CXMAINTENANCE))
            {
                await app.OnMain(() =>
                {
                    const string reader = "D3000000-0000-4000-8000-000000000001", salt = "abcdefghijklmno";
                    // The stored password is the SHA-512 hash of salt + lower-case user guid +
                    // password, with the 15-character salt appended.
                    Rows("INSERT INTO CxSecUser (lCxSecUserID, strUserID, strNameHint, strPassword) VALUES (2, @p0, 'jmiller', @p1)", reader, CxCrypt.HashSha512(salt + reader.ToLower() + "pw") + salt);
                    // Each key gets right 1 in right set 1, and nothing else is granted.
                    foreach (string key in new[] { "1_F2E214BB-3BDF-4194-B9E8-025BE0B55A09_", "1_475979CC-320B-4627-8464-C831710D87D9_", "4_1149E242-0BE9-45BC-B4F6-F091BBC697A4_D1000000-0000-4000-8000-000000000001" })
                        Rows("INSERT INTO syncCxSec (lSecUserID, strFunctionKey, lRightSet, lRight) VALUES (2, @p0, 1, 1)", key);
                    // The reader logs in before any page opens, so its rights apply to every page
                    // below.
                    Assert.Equal(CxSec.LoginResult.Login_Done, CxSec.CheckLogin("jmiller", "pw", out _));
                });
                App.MaterialSelectedArticleGuid = BreathingApparatus;
                var page = (JournalPage)await app.GoTo("//material/journalTab/journalPage");
                var entries = ((JournalPageViewModel)page.BindingContext).JournalViewModels;
                await app.OnMain(() =>
                {
                    // An entry is selected first so Edit applies. Add and Delete stay off even
                    // with a selection.
                    Tap(page, "JournalViewModelsListView", entries.Single(e => e.Description == "Pressure test"));
                    Assert.False(page.FindByName<ToolbarItem>("AddToolBarItem").IsEnabled);
                    Assert.False(page.FindByName<ToolbarItem>("DeleteToolBarItem").IsEnabled);
                    Click(page, "EditToolBarItem");
                });
                var edit = (EditJournalPage)await app.Modal();
                var view = (EditJournalPageViewModel)edit.BindingContext;
                Assert.Equal("Cylinder pressure test passed", view.JournalViewModel.Remark);
                // All three flags are read-only, although this article otherwise allows operating
                // hours to be changed.
                Assert.True(view.IsReadOnly && view.OperatingHoursIsReadOnly && view.QuantityIsReadOnly);
                Assert.False(await app.OnMain(() => edit.FindByName<ToolbarItem>("OKToolbarItem").IsEnabled));
                await app.OnMain(() => Click(edit, "CancelToolbarItem"));
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);

                var maintenance = (MaintenancePage)await app.GoTo("//material/maintenanceTab/maintenancePage");
                var job = await OpenJob(app, maintenance, j => j.Description == "Annual inspection 2024");
                var record = (EditMaintenancePageViewModel)job.BindingContext;
                Assert.True(record.IsReadOnly);
                // The images stand for a finished check, a failed and finished check, and a value
                // item.
                Assert.Equal(new[] { "check_checked", "check_checked_red", "check_value" }, record.ChecklistViewModels.Select(c => c.ImageSource));
                await app.OnMain(() => Tap(job, "ChecklistsViewModelListView", record.ChecklistViewModels[1]));
                Assert.False(await app.OnMain(() => job.FindByName<ToolbarItem>("OKToolbarItem").IsEnabled || job.FindByName<Button>("EditChecklistButton").IsEnabled));
                await app.OnMain(() => { });   // an alert the tap raised is shown by now
                // An alert raised by the tap would carry a message starting with "EXCEPTION".
                Assert.DoesNotContain(app.Shown.OfType<AlertArguments>(), a => a.Message.StartsWith("EXCEPTION"));
            }
        }

        // The article decides which of operating hours and quantity difference a journal entry takes: a container or a
        // house takes neither, a countable article a quantity difference, a foreign one neither.
        [Fact]
        public async Task TheArticleDecidesBetweenOperatingHoursAndQuantityDifference()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                // Each value is (OperatingHoursIsReadOnly, QuantityIsReadOnly).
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
                    // The page is built directly in Add mode with an empty guid, on the main
                    // thread, instead of being reached by navigation.
                    var add = await app.OnMain(() => (EditJournalPageViewModel)new EditJournalPage(Guid.Empty, DisplayMode.Add).BindingContext);
                    // The article is part of the compared tuple so a failure names the article.
                    Assert.Equal((article, readOnly), (article, (add.OperatingHoursIsReadOnly, add.QuantityIsReadOnly)));
                }
            }
        }

        [Fact]
        public async Task MaintenancePageListsAddsFromAPlanRecordsAndDeletesTheJobsOfAnArticle()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                App.MaterialSelectedArticleGuid = BreathingApparatus;
                var page = (MaintenancePage)await app.GoTo("//material/maintenanceTab/maintenancePage");
                var jobs = ((MaintenancePageViewModel)page.BindingContext).MaintenanceViewModels;
                Assert.Equal(new[] { ("Annual inspection 2026", MaintenanceStatus.Generated, "check_pending_gray"), ("Annual inspection 2025", MaintenanceStatus.Working, "check_working"),
                    ("Annual inspection 2024", MaintenanceStatus.Finished, "check_checked") }, jobs.Select(j => (j.Description, j.MaintenanceStatus, j.ImageSource)));

                // Without the licence nothing can be added; with it, a tap enables Add.
                Assert.False(await app.OnMain(() => page.FindByName<ToolbarItem>("AddToolBarItem").IsEnabled));
                await app.OnMain(() =>
                {
                    Rows("INSERT INTO syncCxLic (strLicense) VALUES (@p0)", WinFAPNames.License.WINFAP_MOBILE_CXMAINTENANCE);
                    // The tap makes the page check the licence again, so Add is enabled only after
                    // the insert.
                    Tap(page, "MaintenanceViewModelsListView", jobs[0]);
                    Assert.True(page.FindByName<ToolbarItem>("AddToolBarItem").IsEnabled);
                    Click(page, "AddToolBarItem");
                });

                // The plans linked to the article.
                var select = (SelectWartungPage)await app.Modal();
                var plans = ((SelectWartungPageViewModel)select.BindingContext).WartungViewModels;
                Assert.Equal(new[] { "Breathing apparatus annual inspection" }, plans.Select(p => p.Maintenanceplan));
                await app.Choose(select, "ResultViewModelListView", plans[0], "OKToolbarItem");
                // The picker gives way to the job editor inside a NavigationPage, so the test
                // waits for that page on top.
                await app.Until(() => (Shell.Current.Navigation.ModalStack.LastOrDefault() as NavigationPage)?.CurrentPage is EditMaintenancePage);
                var edit = (EditMaintenancePage)await app.Modal();
                var record = (EditMaintenancePageViewModel)edit.BindingContext;
                Assert.Equal(("Administrator", "Anna Keller", MaintenanceStatus.Planned), (record.MaintenanceViewModel.RegisteredBy, record.MaintenanceViewModel.Responsible, record.MaintenanceViewModel.MaintenanceStatus));
                Assert.Equal(new[] { "Visual inspection of the mask", "Check the valves", "Cylinder pressure (bar)" }, record.ChecklistViewModels.Select(c => c.Description));
                await app.OnMain(() =>
                {
                    record.MaintenanceViewModel.Description = "Annual inspection 2026 (early)";
                    record.MaintenanceViewModel.Date = new DateTime(2025, 11, 3);
                    record.MaintenanceViewModel.CostString = "95.5";
                    record.MaintenanceViewModel.WorkingTimeString = "1.25";
                    record.MaintenanceViewModel.Remark = "All in order";
                    // Ticking "finish all" finishes only the two checks, leaves the value item at
                    // None and sets the job to Finished.
                    record.FinishAllChecklistIsChecked = true;
                });
                Assert.Equal(MaintenanceStatus.Finished, record.MaintenanceViewModel.MaintenanceStatus);
                Assert.Equal(new[] { MaintenanceCheckStatus.Ok_Finished, MaintenanceCheckStatus.Ok_Finished, MaintenanceCheckStatus.None }, record.ChecklistViewModels.Select(c => c.MaintenanceCheckStatus));
                await app.OnMain(() => Click(edit, "OKToolbarItem"));
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);

                // The new job is the only row in the change table.
                object[] saved = Assert.Single(Rows("SELECT guid, guidArtikel, guidWartungsplan, guidErfassungContact, guidVerantwContact, strBezeichnung, strBemerkung, curKosten, dblArbeitszeit, dtAktion, lStatus FROM syncWartungsjournalChanged"));
                // lStatus is stored as an integer. Here 1 is saved for Finished, and a Working job
                // is saved as 3 in the checklist test.
                Assert.Equal(new object[] { BreathingApparatus.ToString().ToUpper(), "D8000000-0000-4000-8000-000000000001", Admin, "D3000000-0000-4000-8000-000000000002",
                    "Annual inspection 2026 (early)", "All in order", 95.5, 1.25, "2025-11-03 00:00:00.000", 1L }, saved.Skip(1));
                // Each row reads guid|status|text in lOrder. Both checks are saved as 1
                // (Ok_Finished), while the value item has status 0 and no text.
                Assert.Equal(new[] { "DA000000-0000-4000-8000-000000000001|1|", "DA000000-0000-4000-8000-000000000002|1|", "DA000000-0000-4000-8000-000000000003|0|" },
                    Rows("SELECT guidCheckliste, lStatus, strText FROM syncChecklisteResponseChanged WHERE guidWartungsjournal = @p0 ORDER BY lOrder", saved[0]).Select(r => string.Join("|", r)));
                // The new job is listed at index 1, below the generated 2026 job.
                Assert.Equal(("Annual inspection 2026 (early)", MaintenanceStatus.Finished), (jobs[1].Description, jobs[1].MaintenanceStatus));

                // Delete the planned job of the TLF 16: the synced row goes, a 'doDelete' marker is left for the export.
                App.MaterialSelectedArticleGuid = new Guid("D5000000-0000-4000-8000-000000000002");
                // The test leaves the page and comes back so the same page instance reloads for
                // the other article.
                await app.GoTo("//home/homePage");
                Assert.Same(page, await app.GoTo("//material/maintenanceTab/maintenancePage"));
                Assert.Equal(new[] { ("Daily vehicle check", MaintenanceStatus.Planned) }, jobs.Select(j => (j.Description, j.MaintenanceStatus)));
                app.Answer(true);
                await app.Choose(page, "MaintenanceViewModelsListView", jobs[0], "DeleteToolBarItem");
                await app.Until(() => jobs.Count == 0);
                // The synced row of the deleted job is removed from syncWartungsjournal.
                Assert.Empty(Rows("SELECT guid FROM syncWartungsjournal WHERE guid = 'DC000000-0000-4000-8000-000000000004'"));
                Assert.Equal(new object[] { Guid.Empty.ToString().ToUpper(), "doDelete" },
                    Assert.Single(Rows("SELECT guidArtikel, strBezeichnung FROM syncWartungsjournalChanged WHERE guid = 'DC000000-0000-4000-8000-000000000004'")));
            }
        }

        // Opens a checklist item of the maintenance page in its editor, lets the test fill it in, and presses OK.
        static async Task FillIn(AppHarness app, EditMaintenancePage edit, ChecklistViewModel item, Action<EditChecklistPage> fill)
        {
            await app.OnMain(() =>
            {
                Tap(edit, "ChecklistsViewModelListView", item);
                edit.FindByName<Button>("EditChecklistButton").SendClicked();
            });
            // The checklist editor sits above the job editor, so it is the second modal.
            var check = (EditChecklistPage)await app.Modal(2);
            await app.OnMain(() => fill(check));
            await app.OnMain(() => Click(check, "OKToolbarItem"));
            // The test waits for one modal, not zero, because the job editor stays open.
            await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 1);
        }

        // Opens the selected job of the maintenance page for editing, on its checklist tab.
        static async Task<EditMaintenancePage> OpenJob(AppHarness app, MaintenancePage page, Func<MaintenanceViewModel, bool> which)
        {
            var jobs = ((MaintenancePageViewModel)page.BindingContext).MaintenanceViewModels;
            await app.Choose(page, "MaintenanceViewModelsListView", jobs.Single(which), "EditToolBarItem");
            var edit = (EditMaintenancePage)await app.Modal();
            // Switching to the checklist tab makes the checklist list and its Edit button the ones
            // used by the callers.
            await app.OnMain(() => edit.FindByName<Button>("ChecklistTabButton").SendClicked());
            return edit;
        }

        // Cancel and back pressed together, before the pop is done: the first closes the plan picker or the
        // checklist editor, the second does nothing.
        [Fact]
        public async Task CancelThenBackClosesThePlanPickerAndTheChecklistEditorOnce()
        {
            using (AppHarness app = await StartWithDemoData(WinFAPNames.License.WINFAP_MOBILE_CXMAINTENANCE))
            {
                App.MaterialSelectedArticleGuid = BreathingApparatus;
                var page = (MaintenancePage)await app.GoTo("//material/maintenanceTab/maintenancePage");
                var jobs = ((MaintenancePageViewModel)page.BindingContext).MaintenanceViewModels;
                await app.Choose(page, "MaintenanceViewModelsListView", jobs[0], "AddToolBarItem");
                var select = (SelectWartungPage)await app.Modal();
                // Cancel and the back press run in one main-thread callback, so the back press
                // arrives while the pop from Cancel is still pending.
                await app.OnMain(() => { Click(select, "CancelToolbarItem"); select.SendBackButtonPressed(); });
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);

                var edit = await OpenJob(app, page, j => j.Description == "Annual inspection 2026");
                var items = ((EditMaintenancePageViewModel)edit.BindingContext).ChecklistViewModels;
                await app.OnMain(() =>
                {
                    Tap(edit, "ChecklistsViewModelListView", items[0]);
                    edit.FindByName<Button>("EditChecklistButton").SendClicked();
                });
                var check = (EditChecklistPage)await app.Modal(2);
                await app.OnMain(() => { Click(check, "CancelToolbarItem"); check.SendBackButtonPressed(); });
                // The job editor is still the first modal, so the second press closed nothing
                // more.
                Assert.Same(edit, await app.Modal(1));
            }
        }

        // A generated job that so far exists only as a local change shows the checklist of its plan.
        [Fact]
        public async Task ALocalGeneratedJobShowsTheChecklistOfItsPlan()
        {
            using (AppHarness app = await StartWithDemoData(WinFAPNames.License.WINFAP_MOBILE_CXMAINTENANCE))
            {
                // No checklist responses are inserted for this job, so its items can only come
                // from plan D8...01.
                await app.OnMain(() => Rows("INSERT INTO syncWartungsjournalChanged (guid, guidArtikel, guidWartungsplan, guidErfassungContact, strBezeichnung, dtAktion, lStatus) VALUES ('DC000000-0000-4000-8000-0000000000A1', @p0, 'D8000000-0000-4000-8000-000000000001', @p1, 'Local inspection', '2026-05-01 00:00:00.000', 2)",
                    BreathingApparatus, Admin));
                App.MaterialSelectedArticleGuid = BreathingApparatus;
                var page = (MaintenancePage)await app.GoTo("//material/maintenanceTab/maintenancePage");
                var edit = await OpenJob(app, page, j => j.Description == "Local inspection");
                Assert.Equal(new[] { "Visual inspection of the mask", "Check the valves", "Cylinder pressure (bar)" },
                    ((EditMaintenancePageViewModel)edit.BindingContext).ChecklistViewModels.Select(c => c.Description));
            }
        }

        [Fact]
        public async Task ChecklistItemsAreFilledInSavedWithTheMaintenanceAndShownAgain_TheirStatusDecidesTheMaintenanceStatus()
        {
            using (AppHarness app = await StartWithDemoData(WinFAPNames.License.WINFAP_MOBILE_CXMAINTENANCE))
            {
                App.MaterialSelectedArticleGuid = BreathingApparatus;
                var page = (MaintenancePage)await app.GoTo("//material/maintenanceTab/maintenancePage");
                var edit = await OpenJob(app, page, j => j.Description == "Annual inspection 2026");
                var record = (EditMaintenancePageViewModel)edit.BindingContext;
                var items = record.ChecklistViewModels;
                Assert.Equal(MaintenanceStatus.Generated, record.MaintenanceViewModel.MaintenanceStatus);
                // Unfilled checks show check_none, while the value item always shows check_value.
                Assert.Equal(new[] { "check_none", "check_none", "check_value" }, items.Select(c => c.ImageSource));

                await FillIn(app, edit, items[0], check => check.FindByName<CheckBox>("OkCheckBox").IsChecked = true);
                await FillIn(app, edit, items[1], check =>
                {
                    check.FindByName<CheckBox>("NotOkCheckBox").IsChecked = true;
                    // The answer is queued before the repair remark button raises the action
                    // sheet.
                    app.Answer("Valve replaced");
                    check.FindByName<Button>("RepairRemarkButton").SendClicked();
                    ((EditChecklistPageViewModel)check.BindingContext).MaintenanceViewModel.Remark = "Waiting for a spare valve";
                });
                // The action sheet offers exactly these two repair remarks.
                Assert.Equal(new[] { "Valve replaced", "Valve cleaned" }, app.Shown.OfType<ActionSheetArguments>().Single().Buttons);
                await FillIn(app, edit, items[2], check => ((EditChecklistPageViewModel)check.BindingContext).Value = "290");
                // The failed check that is not yet finished shows the pending red image with its
                // repair remark as text.
                Assert.Equal(new[] { ("check_checked", ""), ("check_pending_red", "Valve replaced"), ("check_value", "290") }, items.Select(c => (c.ImageSource, c.Text)));

                // A check not OK and still pending leaves the maintenance in work.
                Assert.False(record.FinishAllChecklistIsChecked);
                await app.OnMain(() => Click(edit, "OKToolbarItem"));
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                const string job = "SELECT lStatus, strBemerkung FROM syncWartungsjournalChanged WHERE guid = 'DC000000-0000-4000-8000-000000000003'";
                const string responses = "SELECT guidCheckliste, lStatus, strText FROM syncChecklisteResponseChanged WHERE guidWartungsjournal = 'DC000000-0000-4000-8000-000000000003' ORDER BY lOrder";
                // The remark typed in the checklist editor is saved as the job's strBemerkung. One
                // pending check keeps the job at lStatus 3.
                Assert.Equal(new object[] { 3L, "Waiting for a spare valve" }, Assert.Single(Rows(job)));
                // Response status 1 is OK, 2 is not OK and still pending, and 0 is the value item.
                // The repair remark is kept as the text of the failed check.
                Assert.Equal(new[] { "DA000000-0000-4000-8000-000000000001|1|", "DA000000-0000-4000-8000-000000000002|2|Valve replaced", "DA000000-0000-4000-8000-000000000003|0|290" },
                    Rows(responses).Select(r => string.Join("|", r)));

                // Reopened, the job shows its checklist as saved; once the failed check is finished, so is the maintenance.
                edit = await OpenJob(app, page, j => j.Description == "Annual inspection 2026");
                record = (EditMaintenancePageViewModel)edit.BindingContext;
                items = record.ChecklistViewModels;
                Assert.Equal(MaintenanceStatus.Working, record.MaintenanceViewModel.MaintenanceStatus);
                Assert.Equal(new[] { ("check_checked", ""), ("check_pending_red", "Valve replaced"), ("check_value", "290") }, items.Select(c => (c.ImageSource, c.Text)));
                // The value item is opened and confirmed without change, which checks that 290 is
                // loaded back.
                await FillIn(app, edit, items[2], check => Assert.Equal("290", ((EditChecklistPageViewModel)check.BindingContext).Value));
                await FillIn(app, edit, items[1], check =>
                {
                    // On reopening, the saved not-OK state is shown in the checklist editor.
                    Assert.True(check.FindByName<CheckBox>("NotOkCheckBox").IsChecked);
                    check.FindByName<CheckBox>("FinishedCheckBox").IsChecked = true;
                });
                // Finishing the last pending check turns "finish all" on and the job to Finished.
                Assert.True(record.FinishAllChecklistIsChecked);
                Assert.Equal(MaintenanceStatus.Finished, record.MaintenanceViewModel.MaintenanceStatus);
                await app.OnMain(() => Click(edit, "OKToolbarItem"));
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                // With every check finished, the job is saved with lStatus 1.
                Assert.Equal(1L, Assert.Single(Rows(job))[0]);
                // Finishing the failed check moves its status from 2 to 3 and keeps its repair
                // remark.
                Assert.Equal(new[] { "DA000000-0000-4000-8000-000000000001|1|", "DA000000-0000-4000-8000-000000000002|3|Valve replaced", "DA000000-0000-4000-8000-000000000003|0|290" },
                    Rows(responses).Select(r => string.Join("|", r)));
            }
        }
    }
}
