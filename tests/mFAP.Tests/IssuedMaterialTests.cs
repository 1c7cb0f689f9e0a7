using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using mFAP.ViewModels.Common;
using mFAP.ViewModels.Person;
using mFAP.ViewModels.PersonMaterial;
using mFAP.Views.Common;
using mFAP.Views.Material;
using mFAP.Views.Person;
using ObvaZo.Mobile.CxPool;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static mFAP.Tests.PersonSteps;
using License = WinFAPNames.License;

namespace mFAP.Tests
{
    // Jobs: the material of a person, and who holds an article; issuing, editing, returning and deleting.
    public class IssuedMaterialTests
    {
        static readonly Guid Miller = new Guid("D2000000-0000-4000-8000-000000000001");
        static readonly Guid Southbrook = new Guid("D1000000-0000-4000-8000-000000000002");
        static readonly Guid Jacket = new Guid("D5000000-0000-4000-8000-000000000009");
        /// <summary>
        /// The value stored for a date that is not set, as in a row not yet returned.
        /// </summary>
        const string NoDate = "1899-12-30 00:00:00.000";
        const string NotEnoughStock = "There is not enough stock to issue this article.";

        /// <summary>
        /// Only alerts count; action sheets in Shown are skipped.
        /// </summary>
        static IEnumerable<string> Messages(AppHarness app) => app.Shown.OfType<AlertArguments>().Select(a => a.Message);

        // Opens the issue page (NewPersMaterialPage) with the toolbar's add button.
        static async Task<(NewPersMaterialPage Page, NewPersMaterialPageViewModel Lines)> Issue(AppHarness app, Page page)
        {
            await app.OnMain(() => Click(page, "AddToolBarItem"));
            var issue = (NewPersMaterialPage)await app.Modal();
            return (issue, (NewPersMaterialPageViewModel)issue.BindingContext);
        }

        // On Miller's material page, opens the issue page with one line: the article found by the text.
        static async Task<(NewPersMaterialPage Page, NewPersMaterialPageViewModel Lines)> IssueToMiller(AppHarness app, string article)
        {
            var page = (PersMaterialPage)await app.GoTo("//person/persMaterialTab/persMaterialPage");
            await app.OnMain(() => Search(page, "miller"));
            var (issue, lines) = await Issue(app, page);
            await app.OnMain(() => Search(issue, article));
            // Each search adds one line for the article it finds.
            await app.Until(() => lines.MaterialViewModels.Count == 1);
            return (issue, lines);
        }

        // Edits a line of the issue or edit page in EditDetailPersMaterialPage: quantity and piece price as typed.
        static async Task EditLine(AppHarness app, Page issue, MaterialViewModel line, string quantity, string price = null)
        {
            await app.OnMain(() =>
            {
                TapItem(issue, "MaterialList", line);
                Click(issue, "EditToolBarItem");
            });
            var detail = await app.Modal(2);
            await app.OnMain(() =>
            {
                Entry[] entries = Views<Entry>(detail).ToArray();
                // Entries in page order: the first is the quantity, the second the piece price.
                entries[0].Text = quantity;
                if (price != null)
                    entries[1].Text = price;
                Click(detail, "OKToolbarItem");
            });
            // Waits until the line editor has closed, leaving only the issue page as a modal.
            await app.Modal(1);
        }

        [Fact]
        public async Task MaterialOfAPersonIsListedIssuedEditedReturnedAndDeleted()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMATERIAL))
            {
                var page = (PersMaterialPage)await app.GoTo("//person/persMaterialTab/persMaterialPage");
                var list = ((PersMaterialPageViewModel)page.BindingContext).MaterialViewModels;
                await app.OnMain(() => Search(page, "miller"));
                // Miller's three demo items, in name order.
                await app.Until(() => list.Select(m => m.Name).SequenceEqual(new[] { "Fire helmet", "Pager P-12", "Protective gloves" }));

                // Issue the pool jacket and 5 pairs of gloves at 12.50 on 1 March 2025.
                var (issue, lines) = await Issue(app, page);
                await app.OnMain(() => Search(issue, "jacket"));
                await app.Until(() => lines.MaterialViewModels.Count == 1);
                await app.OnMain(() => Search(issue, "gloves"));
                await app.Until(() => lines.MaterialViewModels.Count == 2);
                // Lines keep the order they were added in, so the gloves are the second line.
                await EditLine(app, issue, lines.MaterialViewModels[1], "5", "12.50");
                await app.OnMain(() =>
                {
                    Views<DatePicker>(issue).Single().Date = new DateTime(2025, 3, 1);
                    Views<Editor>(issue).Single().Text = "Exercise kit";
                    Click(issue, "OKToolbarItem");
                });
                // Three demo items plus the two issued make five.
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0 && list.Count == 5);
                Assert.Equal(new[]
                {
                    "D5000000-0000-4000-8000-000000000009|1|480|2025-03-01 00:00:00.000|" + NoDate + "|Exercise kit",
                    "D5000000-0000-4000-8000-000000000007|5|12.5|2025-03-01 00:00:00.000|" + NoDate + "|Exercise kit",
                }, Rows("SELECT upper(guidArtikel), dblAnzahl, curErtrag, dtAusgabe, dtRueckgabe, strBemerkung FROM syncPersonArtikelChanged WHERE guidPerson = @p0 ORDER BY dblAnzahl", Miller).Select(r => string.Join("|", r)));

                // The new gloves have no return date yet; they are returned on 30 June 2025.
                MaterialViewModel gloves = list.Single(m => m.Name == "Protective gloves" && m.Quantity == 5);
                await app.Choose(page, "MaterialList", gloves, "EditToolBarItem");
                var edit = (EditPersMaterialPage)await app.Modal();
                var editing = (EditPersMaterialPageViewModel)edit.BindingContext;
                // Until its checkbox is set, the return date is disabled and shows today.
                Assert.False(editing.DateOfReturnIsEnabled);
                Assert.Equal(DateTime.Today, editing.DateOfReturn.Date);
                await app.OnMain(() =>
                {
                    // The second checkbox and the second date picker belong to the return date.
                    Views<CheckBox>(edit).ElementAt(1).IsChecked = true;
                    Views<DatePicker>(edit).ElementAt(1).Date = new DateTime(2025, 6, 30);
                    Views<Editor>(edit).Single().Text = "Returned after the exercise";
                    Click(edit, "OKToolbarItem");
                });
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                Assert.Equal(new object[] { 5.0, "2025-03-01 00:00:00.000", "2025-06-30 00:00:00.000", "Returned after the exercise" },
                    Assert.Single(Rows("SELECT dblAnzahl, dtAusgabe, dtRueckgabe, strBemerkung FROM syncPersonArtikelChanged WHERE guid = @p0", gloves.Guid)));

                // Delete the pager.
                MaterialViewModel pager = list.Single(m => m.Name == "Pager P-12");
                // Confirms the delete question.
                app.Answer(true);
                await app.Choose(page, "MaterialList", pager, "DeleteToolBarItem");
                await app.Until(() => !list.Contains(pager));
                // The synced row is removed, and a change row with the remark "doDelete" records
                // the delete.
                Assert.Empty(Rows("SELECT * FROM syncPersonArtikel WHERE guid = @p0", pager.Guid));
                Assert.Equal("doDelete", Assert.Single(Rows("SELECT strBemerkung FROM syncPersonArtikelChanged WHERE guid = @p0", pager.Guid))[0]);
                await app.OnMain(() => Search(page, "miller"));
                // After a fresh search the pager stays gone: 5 - 1 = 4.
                await app.Until(() => list.Count == 4 && list.All(m => m.Name != "Pager P-12"));
            }
        }

        [Fact]
        public async Task WhoHoldsAnArticle_ItIsIssuedToSeveralPersonsEditedAndDeleted()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMATERIAL))
            {
                var page = (PersonMaterialPage)await app.GoTo("//material/personMaterialTab/personMaterialPage");
                var list = ((PersonMaterialPageViewModel)page.BindingContext).MaterialViewModels;
                await app.OnMain(() => Search(page, "jacket"));
                // Holders in name order; the mandant's own stock is listed among the persons.
                await app.Until(() => list.Select(m => m.Name).SequenceEqual(new[] { "Brown, Peter", "Keller, Anna", "Northfield Fire Brigade" }));
                // The mandant holds 8 jackets in stock.
                Assert.Equal(8, list[2].Quantity);

                // Miller gets 7 jackets and Weber one: the 8 in stock; one more for Fischer is refused.
                var (issue, lines) = await Issue(app, page);
                await app.OnMain(() => Search(issue, "miller"));
                await app.Until(() => lines.MaterialViewModels.Count == 1);
                await EditLine(app, issue, lines.MaterialViewModels[0], "7");
                await app.OnMain(() => Search(issue, "weber"));
                await app.Until(() => lines.MaterialViewModels.Count == 2);
                await app.OnMain(() => Search(issue, "fischer"));
                // 7 for Miller and 1 for Weber use all 8, so Fischer's line is refused and not
                // added.
                await app.Until(() => Messages(app).Contains(NotEnoughStock));
                Assert.Equal(new[] { "Miller, John", "Weber, Lisa" }, lines.MaterialViewModels.Select(m => m.Name));
                await app.OnMain(() => Click(issue, "OKToolbarItem"));
                // Three holders plus Miller and Weber make five.
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0 && list.Count == 5);
                Assert.Equal(new object[] { 1.0, 7.0 }, Rows("SELECT dblAnzahl FROM syncPersonArtikelChanged WHERE guidArtikel = @p0 ORDER BY dblAnzahl", Jacket).Select(r => r[0]));

                // Keller's jacket gets a remark.
                MaterialViewModel keller = list.Single(m => m.Name == "Keller, Anna");
                // On this page the list is named PersMaterialViewModelsListView, not MaterialList.
                await app.Choose(page, "PersMaterialViewModelsListView", keller, "EditToolBarItem");
                var edit = (EditPersMaterialPage)await app.Modal();
                await app.OnMain(() =>
                {
                    Views<Editor>(edit).Single().Text = "Size changed to L";
                    Click(edit, "OKToolbarItem");
                });
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                Assert.Equal("Size changed to L", Assert.Single(Rows("SELECT strBemerkung FROM syncPersonArtikelChanged WHERE guid = @p0", keller.Guid))[0]);

                // The mandant's stock is deleted.
                MaterialViewModel stock = list.Single(m => m.Name == "Northfield Fire Brigade");
                app.Answer(true);
                await app.Choose(page, "PersMaterialViewModelsListView", stock, "DeleteToolBarItem");
                await app.Until(() => !list.Contains(stock));
                // Deleting the mandant's stock works like a person's item: the row goes, and a
                // "doDelete" change row is written.
                Assert.Empty(Rows("SELECT * FROM syncMandantArtikel WHERE guid = @p0", stock.Guid));
                Assert.Equal("doDelete", Assert.Single(Rows("SELECT strBemerkung FROM syncMandantArtikelChanged WHERE guid = @p0", stock.Guid))[0]);
            }
        }

        // A selection of an item the user may edit and one of another mandant he may only read opens the editor
        // read-only, in either order.
        [Fact]
        public async Task ASelectionWithAnItemWithoutEditRightOpensReadOnly()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMATERIAL))
            {
                await app.OnMain(() =>
                {
                    // A fourth item for Miller. The rights below give one right with write on
                    // mandant D1…01 but only read on Southbrook.
                    Rows("INSERT INTO syncPersonArtikel (guid, guidPerson, guidArtikel, dblAnzahl, dtAusgabe) VALUES ('DF000000-0000-4000-8000-0000000000A1', @p0, 'D5000000-0000-4000-8000-00000000000B', 1, '2024-05-01 00:00:00.000')", Miller);
                    LogInWith(("1_7556AB0C-D847-41F0-888C-27D5B35B6516_", CxSec.SEC_RIGHT_READ | CxSec.SEC_RIGHT_WRITE),
                        ("4_B2ECBA8A-5F0A-4B36-93AB-9C90C950AAAC_D1000000-0000-4000-8000-000000000001", CxSec.SEC_RIGHT_READ),
                        ("4_1149E242-0BE9-45BC-B4F6-F091BBC697A4_D1000000-0000-4000-8000-000000000001", CxSec.SEC_RIGHT_READ | CxSec.SEC_RIGHT_WRITE),
                        ("4_1149E242-0BE9-45BC-B4F6-F091BBC697A4_" + Southbrook.ToString().ToUpper(), CxSec.SEC_RIGHT_READ));
                });
                App.PersonSelectedGuid = Miller;
                var page = (PersMaterialPage)await app.GoTo("//person/persMaterialTab/persMaterialPage");
                var list = ((PersMaterialPageViewModel)page.BindingContext).MaterialViewModels;
                foreach (string[] names in new[] { new[] { "Fire helmet", "Portable pump TS 8" }, new[] { "Portable pump TS 8", "Fire helmet" } })
                {
                    // Three demo items plus the inserted one make four. Each round waits again for
                    // the list after the editor has closed.
                    await app.Until(() => list.Count == 4);
                    await app.OnMain(() =>
                    {
                        foreach (string name in names)
                            Tap(page, "MaterialList", list.Single(m => m.Name == name));
                        Click(page, "EditToolBarItem");
                    });
                    var edit = (EditPersMaterialPage)await app.Modal();
                    // A disabled OK button means the editor opened read-only.
                    Assert.False(await app.OnMain(() => edit.FindByName<ToolbarItem>("OKToolbarItem").IsEnabled));
                    await app.OnMain(() => Click(edit, "CancelToolbarItem"));
                    await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                }
            }
        }

        // A price cleared while editing a pending issue is refused, and the pending issue stays as it was.
        [Fact]
        public async Task EditingAPendingIssueWithoutAPriceKeepsIt()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMATERIAL))
            {
                var pending = new Guid("DF000000-0000-4000-8000-0000000000A2");
                // A pending issue, present only in the change table: 5 pieces at 12.5.
                await app.OnMain(() => Rows("INSERT INTO syncPersonArtikelChanged (guid, guidPerson, guidArtikel, dblAnzahl, dtAusgabe, curErtrag) VALUES (@p0, @p1, 'D5000000-0000-4000-8000-000000000007', 5, '2025-03-01 00:00:00.000', 12.5)", pending, Miller));
                App.PersonSelectedGuid = Miller;
                var page = (PersMaterialPage)await app.GoTo("//person/persMaterialTab/persMaterialPage");
                var list = ((PersMaterialPageViewModel)page.BindingContext).MaterialViewModels;
                // Three demo items plus the pending issue make four.
                await app.Until(() => list.Count == 4);
                await app.Choose(page, "MaterialList", list.Single(m => m.Guid == pending), "EditToolBarItem");
                var edit = (EditPersMaterialPage)await app.Modal();
                // The quantity becomes 6 and the price is cleared.
                await EditLine(app, edit, ((EditPersMaterialPageViewModel)edit.BindingContext).MaterialViewModels[0], "6", "");
                await app.OnMain(() => Click(edit, "OKToolbarItem"));
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                // Quantity and price are unchanged, so the refused edit wrote nothing.
                Assert.Equal(new object[] { 5.0, 12.5 }, Assert.Single(Rows("SELECT dblAnzahl, curErtrag FROM syncPersonArtikelChanged WHERE guid = @p0", pending)));
            }
        }

        // The stock of a foreign article is checked against the lines of that article only: on a person's page
        // the other lines are other articles.
        [Fact]
        public async Task StockCheckCountsOnlyTheLinesOfTheSameArticle()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMATERIAL))
            {
                var (issue, lines) = await IssueToMiller(app, "gloves");
                // Eight gloves. If they counted against the jacket's stock of 8, one jacket would
                // make 9 and be refused.
                await EditLine(app, issue, lines.MaterialViewModels[0], "8");
                await app.OnMain(() => Search(issue, "jacket"));
                await app.Until(() => lines.MaterialViewModels.Count == 2);
                Assert.DoesNotContain(NotEnoughStock, Messages(app));
            }
        }

        // Cancel and back pressed together, before the pop is done: the first closes the specification editor
        // or the line editor, the second does nothing.
        [Fact]
        public async Task CancelThenBackClosesTheSpecificationAndLineEditorsOnce()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMATERIAL))
            {
                var (issue, lines) = await IssueToMiller(app, "gloves");
                await app.OnMain(() =>
                {
                    TapItem(issue, "MaterialList", lines.MaterialViewModels[0]);
                    Click(issue, "EditToolBarItem");
                });
                var detail = await app.Modal(2);
                await app.OnMain(() => detail.FindByName<Button>("EditSpeicificationButton").SendClicked());
                var specification = await app.Modal(3);
                // Both run in one turn of the main thread, before the pop has finished.
                await app.OnMain(() => { Click(specification, "CancelToolbarItem"); specification.SendBackButtonPressed(); });
                // Only one editor closed: three modals became two, not one.
                Assert.Same(detail, await app.Modal(2));
                await app.OnMain(() => { Click(detail, "CancelToolbarItem"); detail.SendBackButtonPressed(); });
                Assert.Same(issue, await app.Modal(1));
            }
        }

        // Without the Enterprise licence material goes to persons only; with it also to a mandant, into
        // syncMandantArtikelChanged.
        [Fact]
        public async Task AnArticleIsIssuedToAMandantOnlyInTheEnterpriseEdition()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMATERIAL))
            {
                var page = (PersonMaterialPage)await app.GoTo("//material/personMaterialTab/personMaterialPage");
                await app.OnMain(() => Search(page, "jacket"));
                var (issue, lines) = await Issue(app, page);
                await app.OnMain(() => Search(issue, "southbrook"));
                // Without the Enterprise licence the mandant is not offered at all.
                await app.Until(() => Messages(app).Contains("No data found."));
                Assert.Empty(lines.MaterialViewModels);

                // The licence row counts from the next search, without a restart.
                await app.OnMain(() => Rows("INSERT INTO syncCxLic (strLicense) VALUES (@p0)", License.WINFAP_ENTERPRISE));
                await app.OnMain(() => Search(issue, "southbrook"));
                await app.Until(() => lines.MaterialViewModels.Count == 1);
                await app.OnMain(() => Click(issue, "OKToolbarItem"));
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                object[] row = Assert.Single(Rows("SELECT guidMandant, dblAnzahl, dblToPerson, dtRueckgabe FROM syncMandantArtikelChanged WHERE guidArtikel = @p0", Jacket));
                Assert.Equal(Southbrook, Guid.Parse((string)row[0]));
                // One jacket, none passed on to a person, no return date.
                Assert.Equal(new object[] { 1.0, 0.0, NoDate }, row.Skip(1));
                // Nothing was issued to a person.
                Assert.Empty(Rows("SELECT * FROM syncPersonArtikelChanged"));
            }
        }

        // The line editor changes the line in place: a quantity the stock refuses, or one typed and cancelled, is
        // not issued.
        [Fact]
        public async Task ARefusedOrCancelledLineEditKeepsTheLineAsItWas()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMATERIAL))
            {
                var (issue, lines) = await IssueToMiller(app, "jacket");
                MaterialViewModel jacket = lines.MaterialViewModels[0];
                await EditLine(app, issue, jacket, "20");
                // 20 is more than the 8 in stock.
                await app.Until(() => Messages(app).Contains("There is not enough stock for this quantity."));
                // The refused edit leaves the line at 1.
                Assert.Equal(1, jacket.Quantity);

                await app.OnMain(() =>
                {
                    TapItem(issue, "MaterialList", jacket);
                    Click(issue, "EditToolBarItem");
                });
                var detail = await app.Modal(2);
                await app.OnMain(() =>
                {
                    // A quantity is typed but the editor is cancelled.
                    Views<Entry>(detail).First().Text = "20";
                    Click(detail, "CancelToolbarItem");
                });
                await app.Modal(1);
                await app.OnMain(() => Click(issue, "OKToolbarItem"));
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                // Only the single jacket of quantity 1 was issued.
                Assert.Equal(new object[] { 1.0 }, Rows("SELECT dblAnzahl FROM syncPersonArtikelChanged WHERE guidArtikel = @p0", Jacket).Select(r => r[0]));
            }
        }

        // An article not flagged for personal material lists who holds it, but offers no Add, Edit or Delete, also
        // after a row is tapped.
        [Fact]
        public async Task AnArticleNotForPersonalMaterialOffersNothingToIssueEditOrDelete()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMATERIAL))
            {
                // Both sides are upper-cased, so the match does not depend on the case of the
                // stored guid.
                await app.OnMain(() => Rows("UPDATE syncArtikel SET fPersMaterial = 0 WHERE upper(guid) = upper(@p0)", Jacket.ToString()));
                // The page opens on this article without a search.
                App.MaterialSelectedArticleGuid = Jacket;
                var page = (PersonMaterialPage)await app.GoTo("//material/personMaterialTab/personMaterialPage");
                var holders = ((PersonMaterialPageViewModel)page.BindingContext).MaterialViewModels;
                await app.Until(() => holders.Count == 3);
                await app.OnMain(() => Tap(page, "PersMaterialViewModelsListView", holders[0]));
                Assert.Equal(new[] { false, false, false }, await app.OnMain(() =>
                    new[] { "AddToolBarItem", "EditToolBarItem", "DeleteToolBarItem" }.Select(i => page.FindByName<ToolbarItem>(i).IsEnabled).ToArray()));
            }
        }

        // Without the material licence the lists are shown but nothing can be issued, edited or deleted.
        [Fact]
        public async Task WithoutTheMaterialLicenceNothingIsIssued()
        {
            // Without the material licence.
            using (AppHarness app = await StartWithDemoData())
            {
                var page = (PersMaterialPage)await app.GoTo("//person/persMaterialTab/persMaterialPage");
                var list = ((PersMaterialPageViewModel)page.BindingContext).MaterialViewModels;
                await app.OnMain(() => Search(page, "miller"));
                // Miller's three demo items.
                await app.Until(() => list.Count == 3);
                await app.OnMain(() => Tap(page, "MaterialList", list[0]));
                Assert.Equal(new[] { false, false, false }, await app.OnMain(() =>
                    new[] { "AddToolBarItem", "EditToolBarItem", "DeleteToolBarItem" }.Select(i => page.FindByName<ToolbarItem>(i).IsEnabled).ToArray()));

                var article = (PersonMaterialPage)await app.GoTo("//material/personMaterialTab/personMaterialPage");
                var holders = ((PersonMaterialPageViewModel)article.BindingContext).MaterialViewModels;
                await app.OnMain(() => Search(article, "jacket"));
                await app.Until(() => holders.Count == 3);
                await app.OnMain(() => Tap(article, "PersMaterialViewModelsListView", holders[0]));
                Assert.Equal(new[] { false, false, false }, await app.OnMain(() =>
                    new[] { "AddToolBarItem", "EditToolBarItem", "DeleteToolBarItem" }.Select(i => article.FindByName<ToolbarItem>(i).IsEnabled).ToArray()));
            }
        }
    }
}
