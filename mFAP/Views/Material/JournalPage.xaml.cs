/*
 * Shows the journal entries of one article, picked by typing a search, by the article picker or by
 * scanning a barcode, and enables add, edit and delete toolbar items according to security rights.
 * The chosen article Guid and the search text are kept on App, so OnAppearing can check read
 * access, restore them, reload the list and apply the rights again. ApplySecurity runs after every
 * change of article or selected row because toolbar state depends on both. EditJournalPage signals
 * with a "popped" message, which reloads the list.
 */
using ObvaZo.Mobile.CxPool;
using mFAP.Classes;
using mFAP.Models;
using mFAP.Services;
using mFAP.ViewModels;
using mFAP.ViewModels.Material;
using System;
using ZXing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using System.Threading.Tasks;
using mFAP.Views.Common;
using WinFAPNames;

namespace mFAP.Views.Material
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JournalPage : ContentPage
	{
		/// <summary>
		/// Binding context of the page; holds the search text, the current article and its journal
		/// entries.
		/// </summary>
		JournalPageViewModel viewModel = new JournalPageViewModel();

		/// <summary>
		/// Set only by ApplySecurity: Write when the selected entry may be changed, otherwise
		/// Readonly; passed to EditJournalPage when an entry is opened.
		/// </summary>
		DisplayMode displayMode;

		public JournalPage()
		{
			InitializeComponent();

			BindingContext = viewModel;

			// Reloads the entries when EditJournalPage sends "popped", so entries it added or
			// changed show up here.
			MessagingCenter.Subscribe<EditJournalPage>(this, "popped", (sender) =>
			{
				viewModel.LoadJournalsAsync();
			});
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();

			if (App.IsDarkTheme)
			{
				SearchButton.Source = "magnify_24_white";
				ScanBarcodeButton.Source = "barcodescan_24_white";
			}

			// When the user lacks the read right, the alert is shown and the page navigates
			// home. Execution still continues after that.
			await Authenticate();

			// Restores the last search and article from App, so coming back to the page shows the
			// same article without searching again.
			viewModel.SearchValue = App.MaterialSearchValue;

			if (App.MaterialSelectedArticleGuid != Guid.Empty)
			{
				viewModel.ArticleViewModel = App.MaterialSelectedArticleGuid != Guid.Empty ? new mFAP.ViewModels.Common.ArticleViewModel(await ArticleService.GetArticle(App.MaterialSelectedArticleGuid)) : new mFAP.ViewModels.Common.ArticleViewModel();
				await viewModel.LoadJournalsAsync();
			}

			ApplySecurity();
		}

		async Task Authenticate()
		{
			if (!CxSec.IsRight(await App.AuthorizeAndAuthenticate(Security.SEC_ARTIKEL_JOURNAL), CxSec.SEC_RIGHT_READ))
			{
				await DisplayAlert(Resx.AppResources.AppName, Resx.AppResources.NoAccessRightMessage, Resx.AppResources.OK);
				await Shell.Current.GoToAsync("//home/homePage");
			}
		}

		void ApplySecurity()
		{
			// The first value is the journal right resolved against the article's mandant, the
			// second the plain user-group right; the checks below need both.
			uint security = App.GetRight(new Guid(Security.SEC_ARTIKEL_JOURNAL), new Guid(Security.SEC_DATEN_MANDANT_ARTIKEL), viewModel.ArticleViewModel.MandantGuid);
			uint securityUserGroup = CxSec.GetRight(new Guid(Security.SEC_ARTIKEL_JOURNAL));

			// Every item starts disabled and read-only, so each call recomputes the state from
			// scratch; with an empty article Guid nothing gets enabled.
			AddToolBarItem.IsEnabled = false;
			EditToolBarItem.IsEnabled = false;
			DeleteToolBarItem.IsEnabled = false;

			EditToolBarItem.IconImageSource = "pencil";
			displayMode = DisplayMode.Readonly;

			if (viewModel.ArticleViewModel.Guid != Guid.Empty)
			{
				// Adding needs write on the article-specific right and add on the user-group right.
				// Entries under the rootContainerNotAssigned container can never be added.
				if (CxSec.IsRight(security, CxSec.SEC_RIGHT_WRITE) && CxSec.IsRight(securityUserGroup, CxSec.SEC_RIGHT_ADD) && viewModel.ArticleViewModel.Guid != Defines.rootContainerNotAssigned)
				{
					AddToolBarItem.IsEnabled = true;
				}

				// Read is enough to open an entry. Without write rights it opens read-only, shown
				// by the "read" icon.
				if (JournalViewModelsListView.SelectedItem != null && CxSec.IsRight(security, CxSec.SEC_RIGHT_READ))
				{
					EditToolBarItem.IsEnabled = true;
					if (CxSec.IsRight(security, CxSec.SEC_RIGHT_WRITE) && viewModel.ArticleViewModel.Guid != Defines.rootContainerNotAssigned)
					{
						EditToolBarItem.IconImageSource = "pencil";
						displayMode = DisplayMode.Write;
					}
					else
					{
						EditToolBarItem.IconImageSource = "read";
					}
					// Deleting also needs delete on the user-group right.
					if (CxSec.IsRight(security, CxSec.SEC_RIGHT_WRITE) && CxSec.IsRight(securityUserGroup, CxSec.SEC_RIGHT_DELETE) && viewModel.ArticleViewModel.Guid != Defines.rootContainerNotAssigned)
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
			Guid articleGuid = Guid.Empty;
			// An empty search field opens the article picker; otherwise the typed text is searched
			// among articles.
			if (string.IsNullOrEmpty(viewModel.SearchValue))
				articleGuid = await SelectArticlePage.PushModalSelectArticlePageAsync(this, 0, true);
			else
				articleGuid = await SearchPage.PushModalSearchPageAsync(this, viewModel.SearchValue, SearchForType.Artikel, "", true);
			// With an empty Guid the current article, list and toolbar state stay as they were.
			if (articleGuid != Guid.Empty)
			{
				App.MaterialSelectedArticleGuid = articleGuid;
				var article = await ArticleService.GetArticle(App.MaterialSelectedArticleGuid);
				viewModel.ArticleViewModel = new mFAP.ViewModels.Common.ArticleViewModel(article);
				await viewModel.LoadJournalsAsync();

				ApplySecurity();
			}

			// The search text is stored on App even when no article was chosen.
			App.MaterialSearchValue = viewModel.SearchValue;
		}

		void ListViewItem_Tapped(object sender, EventArgs e)
		{
			try
			{
				// The highlight is tracked by background colour: the row coloured
				// App.SelectedColor is reset before the tapped row gets that colour.
				var oldSelectedItem = viewModel.JournalViewModels.Where(r => r.BackgroundColor == App.SelectedColor).FirstOrDefault();
				if (oldSelectedItem != null)
					oldSelectedItem.BackgroundColor = Color.Transparent;
				var selectedItem = (JournalViewModel)((Grid)sender).BindingContext;
				if (selectedItem != null)
					selectedItem.BackgroundColor = App.SelectedColor;
				// SelectedItem must be set before ApplySecurity, since edit and delete are enabled
				// only for a selected row.
				JournalViewModelsListView.SelectedItem = selectedItem;

				ApplySecurity();
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(this, ex);
			}
		}

		void ListViewItem_DoubleTapped(object sender, EventArgs e)
		{
			try
			{
				// On Android the tap handler runs first, so the double-tapped row becomes the
				// selection before it is opened.
				if (Device.RuntimePlatform == Device.Android)
					ListViewItem_Tapped(sender, e);

				// Opens the entry only when ApplySecurity enabled editing, so a double tap follows
				// the same rights as the toolbar item.
				if (EditToolBarItem.IsEnabled)
					EditToolBarItem_Clicked(sender, e);
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(this, ex);
			}
		}

		async void AddToolBarItem_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Guid.Empty together with DisplayMode.Add opens an empty entry form.
				await Navigation.PushModalAsync(new NavigationPage(new EditJournalPage(Guid.Empty, DisplayMode.Add)));
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(this, ex);
			}
		}

		async void EditToolBarItem_Clicked(object sender, EventArgs e)
		{
			try
			{
				var journalViewModel = (JournalViewModel)JournalViewModelsListView.SelectedItem;
				// Opens the entry in the mode last computed by ApplySecurity, Write or Readonly.
				await Navigation.PushModalAsync(new NavigationPage(new EditJournalPage(journalViewModel.Guid, displayMode)));
				ApplySecurity();
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(this, ex);
			}
		}

		async void DeleteToolBarItem_Clicked(object sender, EventArgs e)
		{
			try
			{
				// The delete item is enabled only while a row is selected, so SelectedItem holds
				// the entry to remove.
				var journalViewModel = (JournalViewModel)JournalViewModelsListView.SelectedItem;
				await viewModel.DeleteJournalAsync(journalViewModel);
				ApplySecurity();
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(this, ex);
			}
		}

		async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
		{
			// A scanned code is handled like typed search text; an empty result leaves search text
			// and article unchanged.
			var barcode = await Camera.ReadBarcode(this, null, null, null);
			if (!string.IsNullOrEmpty(barcode))
			{
				viewModel.SearchValue = barcode;
				await Search();
			}
		}
	}
}
