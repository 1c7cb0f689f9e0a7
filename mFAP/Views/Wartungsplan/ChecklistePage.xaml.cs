/*
 * Shows the checklists of one Wartung record, chosen by search text, a selection list or a scanned
 * barcode, once the user holds the read right. OnAppearing restores the last search text and
 * record id from App-level fields before loading, and Search writes them back, so the choice
 * survives leaving and returning to the page. The view model holds the data; the page only sets
 * its search value and record id and calls LoadAsync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObvaZo.Mobile.CxPool;
using mFAP.Classes;
using mFAP.Resx;
using mFAP.ViewModels;
using mFAP.ViewModels.Wartungsplan;
using mFAP.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.QrCode;
using WinFAPNames;

namespace mFAP.Views.Wartungsplan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChecklistePage : ContentPage
    {
        private ChecklistPageViewModel viewModel;

        public ChecklistePage()
        {
            InitializeComponent();
            this.BindingContext = viewModel = new ChecklistPageViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The icon swap runs before the rights check, so it happens even when access is then
            // denied.
            if (App.IsDarkTheme)
            {
                SearchButton.Source = "magnify_24_white";
                ScanBarcodeButton.Source = "barcodescan_24_white";
            }
            // On a missing right, Authenticate has already navigated home, so returning here skips
            // the load.
            if (!await Authenticate())
                return;
            viewModel.SearchValue = App.WartungsplanSearchValue;
            viewModel.WartungViewModel.Guid = App.WartungsplanSelectedWartungsplanGuid;
            await viewModel.LoadAsync();
        }

        async Task<bool> Authenticate()
        {
            // Only the read right is tested on the value returned by AuthorizeAndAuthenticate.
            if (!CxSec.IsRight(await App.AuthorizeAndAuthenticate(Security.SEC_WARTUNGSPLAN_CHECKLISTE), CxSec.SEC_RIGHT_READ))
            {
                await DisplayAlert(AppResources.AppName, AppResources.NoAccessRightMessage, AppResources.OK);
                // The leading "//" makes this an absolute Shell route, replacing the current
                // navigation stack.
                await Shell.Current.GoToAsync(@"//home/homePage");
                return false;
            }
            return true;
        }

        private async void SearchEntry_Completed(object sender, EventArgs e)
        {
            await Search();
        }

        private async void SearchButton_Clicked(object sender, EventArgs e)
        {
            await Search();
        }

        private async Task Search()
        {
            Guid unid = Guid.Empty;

            // With empty search text the selection list opens with no preselected record;
            // otherwise the search page opens with that text.
            if (string.IsNullOrEmpty(viewModel.SearchValue))
                unid = await SelectWartungPage.PushModalSelectWartungPageAsync(this, Guid.Empty);
            else
                unid = await SearchPage.PushModalSearchPageAsync(this, viewModel.SearchValue, SearchForType.Wartung, "", true);

            // Guid.Empty from either page leaves the loaded record and stored id unchanged.
            if (unid != Guid.Empty)
            {
                viewModel.WartungViewModel.Guid = unid;
                App.WartungsplanSelectedWartungsplanGuid = unid;
                await viewModel.LoadAsync();
            }
            // The search text is stored even when no record was chosen.
            App.WartungsplanSearchValue = viewModel.SearchValue;
        }

        private void ChecklistsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The highlighted item is found by its background colour and cleared first, so at
                // most one checklist stays marked.
                var selectedCheckliste = viewModel.WartungViewModel.ChecklistViewModels.Where(r => r.BackgroundColor == App.SelectedColor).FirstOrDefault();
                if (selectedCheckliste != null)
                    selectedCheckliste.BackgroundColor = Color.Transparent;
                ((ChecklistViewModel)ChecklistsListView.SelectedItem).BackgroundColor = App.SelectedColor;
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
        {
            var barcode = await Camera.ReadBarcode(this);
            // A null or empty scan result leaves the search value untouched and starts no search.
            if (!string.IsNullOrEmpty(barcode))
            {
                viewModel.SearchValue = barcode;
                await Search();
            }
        }
    }
}
