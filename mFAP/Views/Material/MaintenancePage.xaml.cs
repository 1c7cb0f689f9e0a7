/*
 * Shows the planned maintenances of one article, lets the user pick the article by text search,
 * article picker or barcode, and opens an edit page for adding, editing or viewing an entry. The
 * article choice and search text live in App.MaterialSelectedArticleGuid and
 * App.MaterialSearchValue, so they survive navigation and are read again each time the page
 * appears. After every load or selection change, ApplySecurity recomputes which toolbar items are
 * enabled and sets displayMode, which the edit action then passes on. Changes made on the edit
 * page come back through a "popped" message that reloads the list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using mFAP.Models;
using mFAP.ViewModels.Material;
using mFAP.ViewModels;
using mFAP.Resx;
using mFAP.Classes;
using ObvaZo.Mobile.CxPool;
using mFAP.Views.Common;
using WinFAPNames;

namespace mFAP.Views.Material
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenancePage : ContentPage
    {
        MaintenancePageViewModel viewModel;
        /// <summary>
        /// Set only by ApplySecurity and read by EditToolBarItem_Clicked, so the edit page opens in
        /// the mode decided by the last security pass.
        /// </summary>
        DisplayMode displayMode;

        public MaintenancePage()
        {
            InitializeComponent();

            BindingContext = viewModel = new MaintenancePageViewModel();

            // Any EditMaintenancePage that sends "popped" triggers a reload of the list; the
            // reload task is started without being awaited.
            MessagingCenter.Subscribe<EditMaintenancePage>(this, "popped", (sender) =>
            {
                viewModel.LoadMaintenancesAsync();
            });
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Only the dark theme swaps to the white icon variants.
            if (App.IsDarkTheme)
            {
                SearchButton.Source = "magnify_24_white";
                ScanBarcodeButton.Source = "barcodescan_24_white";
            }

            // The right is checked on every appearance; without read the user is sent back to the
            // home page.
            await Authenticate();

            // Restores the text stored by Search, so the entry shows the last search after
            // navigating away and back.
            viewModel.SearchValue = App.MaterialSearchValue;
            await viewModel.LoadHeader();
            await viewModel.LoadMaintenancesAsync();

            // Runs after both loads, so rights and the selection are checked against the article
            // and list as they stand once loading has finished.
            ApplySecurity();
        }

        async Task Authenticate()
        {
            // The returned right value is only checked for read here; the finer checks happen in
            // ApplySecurity.
            var right = await App.AuthorizeAndAuthenticate(Security.SEC_ARTIKEL_WARTUNG);

            if (!CxSec.IsRight(right, CxSec.SEC_RIGHT_READ))
            {
                await DisplayAlert(AppResources.AppName, AppResources.NoAccessRightMessage, AppResources.OK);
                await Shell.Current.GoToAsync("//home/homePage");
            }
        }

        void ApplySecurity()
        {
            // articleRight combines the maintenance right with SEC_DATEN_MANDANT_ARTIKEL for the
            // article's MandantGuid, while userGroupRight is the maintenance right alone; add and
            // delete need both.
            uint articleRight = App.GetRight(new Guid(Security.SEC_ARTIKEL_WARTUNG), new Guid(Security.SEC_DATEN_MANDANT_ARTIKEL), viewModel.ArticleViewModel.MandantGuid);
            uint userGroupRight = CxSec.GetRight(new Guid(Security.SEC_ARTIKEL_WARTUNG));

            // Every call starts from all items disabled and read-only, so a right or selection
            // that has gone away also switches its item off again.
            AddToolBarItem.IsEnabled = false;
            EditToolBarItem.IsEnabled = false;
            DeleteToolBarItem.IsEnabled = false;
            EditToolBarItem.IconImageSource = App.IsDarkTheme ? "pencil_white" : "pencil";
            displayMode = DisplayMode.Readonly;

            // Without the WinFAP.Mobile.CxMaintenance license or with an empty article Guid, the
            // reset state above stays in force.
            if (CxLic.IsLicValid("WinFAP.Mobile.CxMaintenance") &&
                viewModel.ArticleViewModel.Guid != Guid.Empty)
            {
                // Adding needs write on the article right and add on the user-group right, and
                // is never offered for the rootContainerNotAssigned item.
                if (CxSec.IsRight(articleRight, CxSec.SEC_RIGHT_WRITE) &&
                    CxSec.IsRight(userGroupRight, CxSec.SEC_RIGHT_ADD) &&
                    viewModel.ArticleViewModel.Guid != Defines.rootContainerNotAssigned)
                {
                    AddToolBarItem.IsEnabled = true;
                }

                // Edit is offered with only the read right; whether the edit page opens writable
                // or read-only is decided below through displayMode.
                if (MaintenanceViewModelsListView.SelectedItem != null &&
                    CxSec.IsRight(articleRight, CxSec.SEC_RIGHT_READ))
                {
                    EditToolBarItem.IsEnabled = true;

                    // Write without the unassigned item switches to write mode; otherwise the
                    // icon changes to read so the user sees the page will open read-only.
                    if (CxSec.IsRight(articleRight, CxSec.SEC_RIGHT_WRITE) &&
                        viewModel.ArticleViewModel.Guid != Defines.rootContainerNotAssigned)
                    {
                        EditToolBarItem.IconImageSource = App.IsDarkTheme ? "pencil_white" : "pencil";
                        displayMode = DisplayMode.Write;
                    }
                    else
                    {
                        EditToolBarItem.IconImageSource = App.IsDarkTheme ? "read_white" : "read";
                    }

                    // Deleting needs write on the article right plus delete on the user-group right.
                    if (CxSec.IsRight(articleRight, CxSec.SEC_RIGHT_WRITE) &&
                        CxSec.IsRight(userGroupRight, CxSec.SEC_RIGHT_DELETE) &&
                        viewModel.ArticleViewModel.Guid != Defines.rootContainerNotAssigned)
                    {
                        DeleteToolBarItem.IsEnabled = true;
                    }
                }
            }
        }

        async void SearchEntry_Completed(object sender, EventArgs e)
        {
            await Search();
        }

        async void SearchButton_Clicked(object sender, EventArgs e)
        {
            await Search();
        }

        async Task Search()
        {
            Guid searchGuid = Guid.Empty;

            // An empty search value opens the article picker; any text goes to the search page as
            // an article search.
            if (string.IsNullOrEmpty(viewModel.SearchValue))
            {
                searchGuid = await SelectArticlePage.PushModalSelectArticlePageAsync(this, 0, true);
            }
            else
            {
                searchGuid = await SearchPage.PushModalSearchPageAsync(this, viewModel.SearchValue, SearchForType.Artikel, "", true);
            }

            // An empty Guid keeps the current article and list, but the search value is still
            // stored below.
            if (searchGuid != Guid.Empty)
            {
                App.MaterialSelectedArticleGuid = searchGuid;

                await viewModel.LoadHeader();
                await viewModel.LoadMaintenancesAsync();

                ApplySecurity();
            }

            App.MaterialSearchValue = viewModel.SearchValue;
        }

        void ListViewItem_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The row highlighted with App.SelectedColor is treated as the previous selection;
                // when none is highlighted, nothing is cleared.
                var previouslySelected = viewModel.MaintenanceViewModels.Where(r => r.BackgroundColor == App.SelectedColor).FirstOrDefault();

                if (previouslySelected != null)
                    previouslySelected.BackgroundColor = Color.Transparent;

                // The sender must be the row's Grid; any other sender throws and ends in
                // HandleError.
                var maintenanceViewModel = (MaintenanceViewModel)((Grid)sender).BindingContext;

                if (maintenanceViewModel != null)
                    maintenanceViewModel.BackgroundColor = App.SelectedColor;

                MaintenanceViewModelsListView.SelectedItem = maintenanceViewModel;

                // Edit and delete depend on SelectedItem, so the rights are evaluated again for
                // the new row.
                ApplySecurity();
            }
            catch (Exception exc)
            {
                CxCommon.HandleError(this, exc);
            }
        }

        void ListViewItem_DoubleTapped(object sender, EventArgs e)
        {
            try
            {
                // On Android the row is selected here first, so the edit below uses the
                // double-tapped row.
                if (Device.RuntimePlatform == Device.Android)
                    ListViewItem_Tapped(sender, e);

                // The edit only opens when ApplySecurity has enabled it; its own errors are
                // handled inside EditToolBarItem_Clicked.
                if (EditToolBarItem.IsEnabled)
                    EditToolBarItem_Clicked(sender, e);
            }
            catch (Exception exc)
            {
                CxCommon.HandleError(this, exc);
            }
        }

        async void AddToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The picker is limited to the current article; an empty Guid means nothing was
                // chosen and no edit page opens.
                var maintenanceGuid = await SelectWartungPage.PushModalSelectWartungPageAsync(this, viewModel.ArticleViewModel.Guid);

                if (maintenanceGuid != Guid.Empty)
                    await Navigation.PushModalAsync(new NavigationPage(new EditMaintenancePage(Guid.Empty, maintenanceGuid, DisplayMode.Add)));
            }
            catch (Exception exc)
            {
                CxCommon.HandleError(this, exc);
            }
        }

        async void EditToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // With no selected row the cast yields null, and the Guid access below throws into
                // HandleError.
                MaintenanceViewModel selectedViewModel = (MaintenanceViewModel)MaintenanceViewModelsListView.SelectedItem;

                // PushModalAsync returns once the page is shown, not when it closes, so the list
                // is reloaded later through the "popped" message.
                await Navigation.PushModalAsync(new NavigationPage(new EditMaintenancePage(selectedViewModel.Guid, Guid.Empty, displayMode)));

                ApplySecurity();
            }
            catch (Exception exc)
            {
                CxCommon.HandleError(this, exc);
            }
        }

        async void DeleteToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                MaintenanceViewModel selectedViewModel = (MaintenanceViewModel)MaintenanceViewModelsListView.SelectedItem;
                // The rights are checked again after deleting, because edit and delete depend on
                // the selection that remains.
                await viewModel.DeletePlannedMaintenanceAsync(selectedViewModel);
                ApplySecurity();
            }
            catch (Exception exc)
            {
                CxCommon.HandleError(this, exc);
            }
        }

        async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
        {
            var barcode = await Camera.ReadBarcode(this);

            // An empty or missing barcode leaves the search untouched; otherwise it becomes the
            // search text and follows the same Search path as typed input.
            if (!string.IsNullOrEmpty(barcode))
            {
                viewModel.SearchValue = barcode;
                await Search();
            }
        }
    }
}
