using ObvaZo.Mobile.CxPool;
using mFAP.Classes;
using mFAP.Resx;
using mFAP.ViewModels.Wartungsplan;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using WinFAPNames;

namespace mFAP.Views.Wartungsplan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataPage : ContentPage
    {
        DataPageViewModel viewModel;
        
        public DataPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new DataPageViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The white icons are used only with the dark theme; otherwise the icons set in XAML
            // stay.
            if (App.IsDarkTheme)
            {
                SearchButton.Source = "magnify_24_white";
                ScanBarcodeButton.Source = "barcodescan_24_white";
            }
            // After a failed check and the redirect home, the stored search value and plan are not
            // loaded.
            if (!await Authenticate())
                return;
            // Alle Alle anderen Parameter (zusätzlich zum Suchwert) werden in der Funktion: Search() ermittelt.
            viewModel.SearchValue = App.WartungsplanSearchValue;
            viewModel.WartungViewModel.Guid = App.WartungsplanSelectedWartungsplanGuid;
            await viewModel.LoadAsync();
        }

        private async Task<bool> Authenticate()
        {
            var right = await App.AuthorizeAndAuthenticate(Security.SEC_WARTUNGSPLAN_STAMMDATEN);
            // The read right is required for this page; without it the no-access alert is shown
            // and the page navigates back to the home page.
            if (!CxSec.IsRight(right, CxSec.SEC_RIGHT_READ))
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
            Guid guid = Guid.Empty;
            // An empty search term opens the plan selection list instead of the search page.
            if (String.IsNullOrEmpty(viewModel.SearchValue))
            {
                guid = await Common.SelectWartungPage.PushModalSelectWartungPageAsync(this, Guid.Empty);
            }
            else
            {
                guid = await Common.SearchPage.PushModalSearchPageAsync(this, viewModel.SearchValue, SearchForType.Wartung, "", true);
            }

            // Guid.Empty means nothing was chosen, so the shown plan stays.
            if (guid != Guid.Empty)
            {
                // Wartung von GUID und Maintenanceplan von der Liste ermitteln.
                viewModel.WartungViewModel.Guid = guid;
                // Stored on App so the plan is shown again on the next visit; OnAppearing reads it
                // back.
                App.WartungsplanSelectedWartungsplanGuid = guid;
                await viewModel.LoadAsync();
            }

            // Restliche Werte sichern.
            App.WartungsplanSearchValue = viewModel.SearchValue;
        }

        private async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
        {
            var barcode = await Camera.ReadBarcode(this);
            // An empty result means the scan produced no value, so no search is started.
            if (!String.IsNullOrEmpty(barcode))
            {
                viewModel.SearchValue = barcode;
                await Search();
            }
        }
    }
}
