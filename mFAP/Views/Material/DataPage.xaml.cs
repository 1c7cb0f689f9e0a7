/*
 * Shows the data of one article and lets the user pick another by typing a search word, opening a
 * selection page or scanning a barcode. The selected article guid and the search text are kept in
 * App-wide values, so OnAppearing can restore the same article when the page is shown again. Each
 * time an article is loaded, ApplySecurity checks the user's rights for that article's mandant and
 * enables the edit toolbar item only if writing is allowed. When an EditArticlePage sends
 * "popped", the view model reloads so edits appear.
 */
using System;
using System.Threading.Tasks;
using ObvaZo.Mobile.CxPool;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WinFAPNames;

namespace mFAP.Views.Material
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DataPage : ContentPage
    {
		/// <summary>
		/// Serves as the binding context; Search and OnAppearing replace its ArticleViewModel
		/// before calling Load.
		/// </summary>
		ViewModels.Material.DataPageViewModel viewModel;

		public DataPage()
		{
			InitializeComponent();

			BindingContext = viewModel = new ViewModels.Material.DataPageViewModel();

			// The page subscribes to the "popped" message and reloads whenever the edit page
			// reports it has closed.
			MessagingCenter.Subscribe<EditArticlePage>(this, "popped", (sender) => { viewModel.Load(); });
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();

			if (App.IsDarkTheme)
			{
				SearchButton.Source = "magnify_24_white";
				ScanBarcodeButton.Source = "barcodescan_24_white";
			}

			if (App.IsUserLoggedIn == true)
			{
				// Restores the search text and the article chosen earlier, so coming back to this
				// page shows the same article.
				viewModel.SearchValue = App.MaterialSearchValue;
				if (App.MaterialSelectedArticleGuid != Guid.Empty)
				{
					viewModel.ArticleViewModel = new ViewModels.Common.ArticleViewModel(await Services.ArticleService.GetArticle(App.MaterialSelectedArticleGuid));

					await viewModel.Load();
				}
				await ApplySecurity();
			}
			else
                await AppShell.LoginAsync();
		}

        #region Private code

        private async Task ApplySecurity()
        {
            // The rights from the master-data and detail categories are ORed into one mask for the
            // article's mandant, so a right granted by either one counts.
            UInt32 articleRight = App.GetRight(new Guid(Security.SEC_ARTIKEL_STAMMDATEN), new Guid(Security.SEC_DATEN_MANDANT_ARTIKEL), viewModel.ArticleViewModel.MandantGuid) | App.GetRight(new Guid(Security.SEC_ARTIKEL_DETAIL), new Guid(Security.SEC_DATEN_MANDANT_ARTIKEL), viewModel.ArticleViewModel.MandantGuid);

            // Read and write are both taken from the combined mask.
            if (CxSec.IsRight(articleRight, CxSec.SEC_RIGHT_READ) == false)
            {
                await DisplayAlert(Resx.AppResources.AppName, Resx.AppResources.NoAccessRightMessage, Resx.AppResources.OK);
                await Shell.Current.GoToAsync("//home/homePage");
            }

            // Edit
            EditToolBarItem.IsEnabled = false;
            // Editing needs a real article: it must not be the empty guid or the
            // rootContainerNotAssigned guid, and the mask must hold the write right.
            if (viewModel.ArticleViewModel.Guid != Guid.Empty && viewModel.ArticleViewModel.Guid != Classes.Defines.rootContainerNotAssigned && CxSec.IsRight(articleRight, CxSec.SEC_RIGHT_WRITE) == true) EditToolBarItem.IsEnabled = true;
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

            if (string.IsNullOrEmpty(viewModel.SearchValue) == true) // no search word entered -> article selection page
                guid = await Common.SelectArticlePage.PushModalSelectArticlePageAsync(this, 0, true);
            else // search word entered -> search page
                guid = await Common.SearchPage.PushModalSearchPageAsync(this, viewModel.SearchValue, Classes.SearchForType.Artikel, "", true);

			// When the result is empty, the current article and rights stay as they are, but the
			// search text is still saved below.
			if (guid != Guid.Empty)
			{
				App.MaterialSelectedArticleGuid = guid;
                viewModel.ArticleViewModel = new ViewModels.Common.ArticleViewModel(await Services.ArticleService.GetArticle(App.MaterialSelectedArticleGuid));

                await viewModel.Load();
                await ApplySecurity();
            }
            App.MaterialSearchValue = viewModel.SearchValue;
        }

        private async void EditToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
				await Navigation.PushModalAsync(new NavigationPage(new EditArticlePage(viewModel.ArticleViewModel.Guid)));
                await ApplySecurity();
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
        {
            var serial = await Camera.ReadBarcode(this);
            if (string.IsNullOrEmpty(serial) == false)
            {
				// Once a scanned serial is put in the search text, Search opens the search page,
				// not the selection page.
				viewModel.SearchValue = serial;
				await Search();
            }
        }

        #endregion
    }
}
