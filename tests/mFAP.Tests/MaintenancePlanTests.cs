using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using mFAP.ViewModels.Common;
using mFAP.ViewModels.Wartungsplan;
using mFAP.Views;
using mFAP.Views.Common;
using mFAP.Views.Wartungsplan;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static mFAP.Tests.PersonSteps;
using License = WinFAPNames.License;

namespace mFAP.Tests
{
    // Job: maintenance plans (behind the CxMaintenance licence): find a plan, its data, details and checklist.
    public class MaintenancePlanTests
    {
        /// <summary>
        /// The plan that the search and the pick in these tests lead to.
        /// </summary>
        static readonly Guid Inspection = new Guid("D8000000-0000-4000-8000-000000000001");

        // The licence row came after the start: the home page, when shown again, refreshes the shell.
        static async Task ShowHomeAgain(AppHarness app)
        {
            // Any other page first, so the home page is shown again rather than staying on top.
            await app.GoTo("//person/dataTab/dataPage");
            await app.GoTo("//home/homePage");
        }

        // The plan data page, its search started with the text.
        static async Task<(DataPage Page, DataPageViewModel Shown)> SearchPlan(AppHarness app, string text)
        {
            await ShowHomeAgain(app);
            var data = (DataPage)await app.GoTo("//wartungsplan/dataTab/dataPage");
            await app.OnMain(() => Search(data, text));
            // The search runs asynchronously; callers wait on the view model for its result.
            return (data, (DataPageViewModel)data.BindingContext);
        }

        [Fact]
        public async Task APlanIsFoundAndShowsItsDataDetailsAndChecklist()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMAINTENANCE))
            {
                var (data, shown) = await SearchPlan(app, "apparatus inspection");
                await app.Until(() => shown.WartungViewModel.Guid == Inspection);
                MaintenanceplanViewModel plan = shown.WartungViewModel;
                Assert.Equal(new[] { "Breathing apparatus annual inspection", "Administrator", "Anna Keller", "Full inspection according to the manufacturer's instructions" },
                    new[] { plan.Maintenanceplan, plan.RegisteredBy, plan.Responsible, plan.Description });

                var detail = (DetailPage)await app.GoTo("//wartungsplan/detailTab/detailPage");
                var details = (DetailPageViewModel)detail.BindingContext;
                await app.Until(() => details.WartungsViewModel.Guid == Inspection);
                plan = details.WartungsViewModel;
                // The cycle is shown only as label text, so it is checked among the page's labels.
                Assert.Contains("Cycle: every 1 year(s)", await app.OnMain(() => Views<Label>(detail).Select(l => l.Text).ToList()));
                // The cost is formatted as de-CH currency. It is compared against that same
                // formatting of 120 rather than a fixed string.
                Assert.Equal(120m.ToString("C", new System.Globalization.CultureInfo("de-CH")), plan.Cost);
                // The working time uses two decimals in the current culture, e.g. 1.5 gives "1.50"
                // where the decimal mark is a point.
                Assert.Equal(1.5.ToString("F2"), plan.WorkingTime);
                // Monday to Friday on, Saturday and Sunday off.
                Assert.Equal(new[] { true, true, true, true, true, false, false }, new[] { plan.GenerationMonday, plan.GenerationTuesday,
                    plan.GenerationWednesday, plan.GenerationThursday, plan.GenerationFriday, plan.GenerationSaturday, plan.GenerationSunday });

                var checklist = (ChecklistePage)await app.GoTo("//wartungsplan/checklistTab/checklistPage");
                var items = (ChecklistPageViewModel)checklist.BindingContext;
                await app.Until(() => items.WartungViewModel.ChecklistViewModels.Count == 3);
                // A value item shows the check_value image, the others check_none.
                Assert.Equal(new[] { "Visual inspection of the mask|check_none", "Check the valves|check_none", "Cylinder pressure (bar)|check_value" },
                    items.WartungViewModel.ChecklistViewModels.Select(c => c.Description + "|" + c.ImageSource));
            }
        }

        // The data page keeps its plan when the plan list is closed without a pick, as its sibling pages do.
        [Fact]
        public async Task CancellingThePlanListKeepsTheShownPlan()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMAINTENANCE))
            {
                // An empty search text opens the list of all plans instead of showing one.
                var (data, shown) = await SearchPlan(app, "");
                var select = (SelectWartungPage)await app.Modal();
                var plans = ((SelectWartungPageViewModel)select.BindingContext).WartungViewModels;
                await app.Until(() => plans.Count == 5);
                await app.Choose(select, "ResultViewModelListView", plans.Single(p => p.Guid == Inspection), "OKToolbarItem");
                await app.Until(() => shown.WartungViewModel.Maintenanceplan == "Breathing apparatus annual inspection");

                await app.OnMain(() => Search(data, ""));
                select = (SelectWartungPage)await app.Modal();
                // Closing the list without a pick.
                await app.OnMain(() => Click(select, "CancelToolbarItem"));
                await app.Until(() => Shell.Current.Navigation.ModalStack.Count == 0);
                Assert.Equal("Breathing apparatus annual inspection", await app.OnMain(() => shown.WartungViewModel.Maintenanceplan));
                // The stored plan guid is also unchanged.
                Assert.Equal(Inspection, App.WartungsplanSelectedWartungsplanGuid);
            }
        }

        // A user without the right to the plan details is sent home; the stored plan is not loaded into the page.
        [Fact]
        public async Task WithoutTheDetailRightThePlanIsNotLoaded()
        {
            using (AppHarness app = await StartWithDemoData(License.WINFAP_MOBILE_CXMAINTENANCE))
            {
                await ShowHomeAgain(app);
                await app.OnMain(() => LogInWith());
                // Set after the login, so only the detail page's loading could pick it up.
                App.WartungsplanSelectedWartungsplanGuid = Inspection;
                await app.OnMain(() => Shell.Current.GoToAsync("//wartungsplan/detailTab/detailPage"));
                await app.Until(() => Shell.Current.CurrentPage is HomePage);
                // The detail page sits as the first content of the plan section's second item,
                // reached through the shell since it is not the current page.
                var detail = await app.OnMain(() => (DetailPage)((IShellContentController)Shell.Current.Items.Single(i => i.Route == "wartungsplan").Items[1].Items[0]).Page);
                Assert.Contains("You have no access right for this function.", app.Shown.OfType<AlertArguments>().Select(a => a.Message));
                // An empty guid shows that the stored plan was never loaded into the page.
                Assert.Equal(Guid.Empty, await app.OnMain(() => ((DetailPageViewModel)detail.BindingContext).WartungsViewModel.Guid));
            }
        }

        // Without the licence the plans are not in the shell.
        [Fact]
        public async Task WithoutTheMaintenanceLicenceThePlansAreNotOffered()
        {
            using (AppHarness app = await StartWithDemoData())
            {
                await ShowHomeAgain(app);
                Assert.DoesNotContain("wartungsplan", await app.OnMain(() => Shell.Current.Items.Select(i => i.Route).ToList()));
                // Without the licence the route is not registered, so navigating to it throws.
                await Assert.ThrowsAnyAsync<Exception>(() => app.GoTo("//wartungsplan/dataTab/dataPage"));
            }
        }
    }
}
