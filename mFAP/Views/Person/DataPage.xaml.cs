/*
 * Code-behind for a person data page that restores the last search text and selected person from
 * static App state when shown, or asks for login. Typing, tapping search and scanning a barcode
 * all lead into Search, which opens a modal picker. A non-empty returned Guid is stored in App and
 * loaded into the view model, so the selection survives later visits.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace mFAP.Views.Person
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataPage : Xamarin.Forms.ContentPage
    {
        private mFAP.ViewModels.Person.DataPageViewModel viewModel;

        public DataPage()
        {
            InitializeComponent();

            // The field keeps the bound instance so the handlers can set its properties and call
            // Load.
            BindingContext = viewModel = new mFAP.ViewModels.Person.DataPageViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (App.IsDarkTheme)
            {
                SearchButton.Source = "magnify_24_white";
                ScanBarcodeButton.Source = "barcodescan_24_white";
            }

            if (App.IsUserLoggedIn)
            {
                viewModel.SearchValue = App.PersonSearchValue;

                // Guid.Empty means no person has been chosen yet, so the first visit skips
                // loading.
                if (App.PersonSelectedGuid != Guid.Empty)
                {
                    viewModel.PersonViewModel = new mFAP.ViewModels.Common.PersonViewModel{ Guid = App.PersonSelectedGuid };
                    await viewModel.Load();
                }
            }
            else
            {
                await AppShell.LoginAsync();
            }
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
            try
            {
                Guid selectedGuid = Guid.Empty;
                var searchForType = mFAP.Classes.SearchForType.Person;

                // Empty text opens the person list picker; text such as "Smith" is passed to
                // SearchPage instead.
                if (string.IsNullOrEmpty(viewModel.SearchValue))
                {
                    selectedGuid = await mFAP.Views.Common.SelectPersonPage.PushModalSelectPersonPageAsync(this, searchForType, true);
                }
                else
                {
                    selectedGuid = await mFAP.Views.Common.SearchPage.PushModalSearchPageAsync(this, viewModel.SearchValue, searchForType, "", true);
                }

                // A Guid.Empty result, such as when the modal is closed without a choice, leaves
                // the current person loaded.
                if (selectedGuid != Guid.Empty)
                {
                    App.PersonSelectedGuid = selectedGuid;
                    viewModel.PersonViewModel = new mFAP.ViewModels.Common.PersonViewModel{ Guid = App.PersonSelectedGuid };
                    await viewModel.Load();
                }

                // Saved even when nothing was selected, so the text reappears on the next
                // OnAppearing.
                App.PersonSearchValue = viewModel.SearchValue;
            }
            catch (Exception error)
            {
                ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, error);
            }
        }

        private async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
        {
            var result = await ObvaZo.Mobile.CxPool.Camera.ReadBarcode(this, null, null, null);

            // A null or empty scan result ends here without a search.
            if (!string.IsNullOrEmpty(result))
            {
                viewModel.SearchValue = result;
                await Search();
            }
        }
    }
}
