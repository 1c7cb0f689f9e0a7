/*
 * A page that shows one record chosen by search, selection dialog or barcode, after checking read
 * access on every appearance. OnAppearing restores the last search text and selected Guid from
 * static App properties and loads the view model. Entry completion, the search button and a scan
 * all go through Search. Search stores a newly chosen Guid on both the view model and App, then
 * reloads, so the choice survives leaving the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System;
using System.Threading.Tasks;

using ObvaZo.Mobile.CxPool;
using mFAP.Resx;
using mFAP.ViewModels.Wartungsplan;

using mFAP.Classes;
using WinFAPNames;

namespace mFAP.Views.Wartungsplan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPage : ContentPage
    {

        /// <summary>
        /// The same instance is the binding context, so Search and OnAppearing change what the XAML
        /// shows.
        /// </summary>
        private DetailPageViewModel viewModel;

        public DetailPage()
        {
            InitializeComponent ();

            BindingContext = viewModel = new DetailPageViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Only the dark theme swaps the icons; otherwise the sources set in XAML stay.
            if (App.IsDarkTheme)
            {
                SearchButton.Source = "magnify_24_white";
                ScanBarcodeButton.Source = "barcodescan_24_white";
            }

            // Access is checked before the saved plan is loaded. On a failed check the page shows
            // an alert, navigates home and loads nothing.
            if (!await Authenticate())
                return;

            // These values are restored and reloaded on every appearance, not just the first.
            viewModel.SearchValue = App.WartungsplanSearchValue;
            viewModel.WartungsViewModel.Guid = App.WartungsplanSelectedWartungsplanGuid;

            await viewModel.LoadAsync();
        }

        private async Task<bool> Authenticate()
        {
            // Passes only when the returned rights include read.
            if (!CxSec.IsRight(await App.AuthorizeAndAuthenticate(Security.SEC_WARTUNGSPLAN_DETAIL),
                CxSec.SEC_RIGHT_READ))
            {
                await DisplayAlert(AppResources.AppName, AppResources.NoAccessRightMessage, AppResources.OK);

                await Shell.Current.GoToAsync("//home/homePage");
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
            var guid = Guid.Empty;

            // Empty text opens the selection page with no preselected Guid; any text opens the
            // search page with that text.
            if (String.IsNullOrEmpty(viewModel.SearchValue))
            {
                guid = await Common.SelectWartungPage.PushModalSelectWartungPageAsync(this, Guid.Empty);
            }
            else
            {
                guid = await Common.SearchPage.PushModalSearchPageAsync(this, viewModel.SearchValue,
                SearchForType.Wartung, "", true);
            }

            // Guid.Empty means nothing was chosen, so the current record stays and nothing
            // reloads.
            if (guid != Guid.Empty)
            {
                viewModel.WartungsViewModel.Guid = guid;
                App.WartungsplanSelectedWartungsplanGuid = guid;

                await viewModel.LoadAsync();
            }

            // This is saved even when nothing was selected, so the typed text comes back on the
            // next visit.
            App.WartungsplanSearchValue = viewModel.SearchValue;
        }

        private async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
        {
            string barcode = await ObvaZo.Mobile.CxPool.Camera.ReadBarcode(this, null, null, null);

            // An empty or null result is ignored. Otherwise the code replaces the search text,
            // which sends Search to the search page.
            if (!String.IsNullOrEmpty(barcode))
            {
                viewModel.SearchValue = barcode;

                await Search();
            }
        }
    }
}
