/*
 * Lets a caller pick one search result and get back its Guid, or Guid.Empty.
 * PushModalSearchPageAsync loads the results first and then picks a path. With more than one
 * result it shows this page modally and waits on a TaskCompletionSource, which OK or cancel
 * completes. With exactly one result it returns that Guid at once. With none, or a null list, it
 * shows a no-data alert and returns Guid.Empty. Each path copies the search text or selection into
 * static App fields, chosen by the search type and fromParent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using mFAP.ViewModels.Common;
using System.Linq;
using System.Threading.Tasks;
using System;
using mFAP.Classes;
using ZXing;

namespace mFAP.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchPage : ContentPage
	{
		public static async Task<Guid> PushModalSearchPageAsync(Page parentPage, string searchValue, SearchForType searchForType, string artikelWhere = "", bool fromParent= true)
		{
			var taskCompletionSource = new TaskCompletionSource<Guid>();

			SearchPageViewModel searchPageViewModel = new SearchPageViewModel();

			searchPageViewModel.SearchValue = searchValue;

			// An empty filter becomes " 1=1 " here, but only on this path; the constructor stores
			// whatever it is given, including its own "" default.
			if (string.IsNullOrEmpty(artikelWhere))
				artikelWhere = " 1=1 ";

			// Results are loaded before any page is shown so their count can decide which path
			// runs.
			await searchPageViewModel.LoadSearchResultViewModels(searchForType, artikelWhere);
			
			// The page is built on every path but is only pushed when there are several results.
			SearchPage searchPage = new SearchPage(taskCompletionSource, searchPageViewModel, searchForType, artikelWhere, fromParent);

			if (searchPageViewModel.SearchResultViewModels != null && searchPageViewModel.SearchResultViewModels.Count > 1)
			{
				await parentPage.Navigation.PushModalAsync(new NavigationPage(searchPage));
			}
			else if (searchPageViewModel.SearchResultViewModels != null && searchPageViewModel.SearchResultViewModels.Count == 1)
			{
				// With a single hit the branch uses the result's own SearchForType, not the
				// requested searchForType, so Mandant is only reachable here and in the OK
				// handler.
				if (searchPageViewModel.SearchResultViewModels.FirstOrDefault().SearchForType == SearchForType.Artikel)
				{
					if (fromParent)
					{ 
						App.MaterialSearchValue = searchPageViewModel.SearchValue; 
					}
				}
				else if (searchPageViewModel.SearchResultViewModels.FirstOrDefault().SearchForType == SearchForType.Wartung)
				{
					App.WartungsplanSearchValue = searchPageViewModel.SearchValue;
				}
				else if (searchPageViewModel.SearchResultViewModels.FirstOrDefault().SearchForType == SearchForType.Person)
				{
					if (fromParent)
					{
						// For a Person result from the parent, the result's mandant Guid is stored
						// as well. Otherwise only the result's type is recorded.
						App.PersonSelectedPersonMandantGuid = searchPageViewModel.SearchResultViewModels.FirstOrDefault().MandantViewModel.Guid;
						App.PersonSearchValue = searchPageViewModel.SearchValue;
					}
					else
					{
						App.PersonSelectedSearchForType = searchPageViewModel.SearchResultViewModels.FirstOrDefault().SearchForType;
					}
				}
				else if (searchPageViewModel.SearchResultViewModels.FirstOrDefault().SearchForType == SearchForType.Mandant)
				{
					App.PersonSelectedSearchForType = searchPageViewModel.SearchResultViewModels.FirstOrDefault().SearchForType;
				}

				// The source is completed here, so the await at the end returns without showing
				// any page.
				taskCompletionSource.SetResult(searchPageViewModel.SearchResultViewModels.FirstOrDefault().Guid);
			}
			else
			{
				if (searchForType == SearchForType.Artikel)
				{
					if (fromParent)
					{ 
						App.MaterialSearchValue = searchPageViewModel.SearchValue;
					}
				}
				else if (searchForType == SearchForType.Wartung)
				{
					App.WartungsplanSearchValue = searchPageViewModel.SearchValue;
				}
				else if (searchForType == SearchForType.Person)
				{
					if (fromParent)
					{ 
						App.PersonSearchValue = searchPageViewModel.SearchValue;
					}
				}

				await parentPage.DisplayAlert(mFAP.Resx.AppResources.AppName, mFAP.Resx.AppResources.NoDataFoundMessage, mFAP.Resx.AppResources.OK);

				// No result yields Guid.Empty, the same value a cancelled modal search returns.
				taskCompletionSource.SetResult(Guid.Empty);
			}

			// On the modal path this stays pending until Close or the OK handler completes the
			// source.
			return await taskCompletionSource.Task;
		}

		SearchPageViewModel viewModel;
		TaskCompletionSource<Guid> taskCompletionSource;
		/// <summary>
		/// These defaults are replaced by the constructor's arguments.
		/// </summary>
		SearchForType searchForType = SearchForType.Person;
		string artikelWhere = " 1=1 ";
		bool fromParent = true;
		public SearchPage(TaskCompletionSource<Guid> taskCompletionSource, SearchPageViewModel viewModel, SearchForType searchForType, string artikelWhere = "", bool fromParent = true)
		{
			this.taskCompletionSource = taskCompletionSource;
			this.searchForType = searchForType;
			this.artikelWhere = artikelWhere;
			this.fromParent = fromParent;

			InitializeComponent();

			// The view model passed in is the one the static method already loaded, so the
			// bindings start with its search value and results.
			this.viewModel = viewModel;
			BindingContext = this.viewModel;
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			if (App.IsDarkTheme)
			{
				CancelToolbarItem.IconImageSource = "close_white";
				OKToolbarItem.IconImageSource = "check_white";

				SearchButton.ImageSource = "magnify_24_white";
				ScanBarcodeButton.ImageSource = "barcodescan_24_white";
			}

			// Login is awaited first so results are only loaded once a user is logged in.
			await Authenticate();

			// OK is disabled on every appearance because the reload below can replace the list and
			// its selection.
			OKToolbarItem.IsEnabled = false;

			// This repeats the load done in the static method each time the page appears.
			await viewModel.LoadSearchResultViewModels(searchForType, artikelWhere);
		}

		private async Task Authenticate()
		{
			if (!App.IsUserLoggedIn)
			{
				await AppShell.LoginAsync();
			}
		}

		/// <summary>
		/// Shared cancel path. It completes the task with Guid.Empty before popping. If the task
		/// was already completed, for example by a second Close, it does not pop again.
		/// </summary>
		public async void Close()
		{
			if (searchForType == SearchForType.Artikel)
			{
				if (fromParent)
				{ 
					App.MaterialSearchValue = viewModel.SearchValue;
				}
			}
			else if (searchForType == SearchForType.Wartung)
			{
				App.WartungsplanSearchValue = viewModel.SearchValue;
			}
			else if (searchForType == SearchForType.Person)
			{
				if (fromParent)
				{
					App.PersonSearchValue = viewModel.SearchValue;
				}
			}

			if (taskCompletionSource.TrySetResult(Guid.Empty))
				await Navigation.PopModalAsync();
		}

		/// <summary>
		/// Returning true stops the default back navigation; Close does the pop itself, and only
		/// once.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			Close();

			return true;
		}

		private void CancelToolbarItem_Clicked(object sender, EventArgs e)
		{
			Close();
		}

		private async void OKToolbarItem_Clicked(object sender, EventArgs e)
		{
			try
			{
				// SelectedItem is only set by ListViewItem_Tapped. Without a tap it is null, and
				// the resulting exception ends in the catch.
				ResultViewModel resultViewModel = (ResultViewModel)SearchResultListView.SelectedItem;

				if (resultViewModel.SearchForType == SearchForType.Artikel)
				{
					if (fromParent)
					{ 
						App.MaterialSearchValue = viewModel.SearchValue;
					}
				}
				else if (resultViewModel.SearchForType == SearchForType.Wartung)
				{
					App.WartungsplanSearchValue = viewModel.SearchValue;
				}
				else if (resultViewModel.SearchForType == SearchForType.Person)
				{
					if (fromParent)
					{
						if (fromParent)
						{
							App.PersonSelectedPersonMandantGuid = resultViewModel.MandantViewModel.Guid;
							App.PersonSearchValue = viewModel.SearchValue;
						}
					}
					else
					{
						App.PersonSelectedSearchForType = resultViewModel.SearchForType;
					}
				}
				else if (resultViewModel.SearchForType == SearchForType.Mandant)
				{
					App.PersonSelectedSearchForType = resultViewModel.SearchForType;
				}

				// SetResult throws if the source was already completed, for example by Close. In
				// that case the pop below is skipped and the error is handled.
				taskCompletionSource.SetResult(resultViewModel.Guid);

				await Navigation.PopModalAsync();
			}
			catch (Exception exception)
			{
				ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, exception);
			}
		}

		private async void SearchButton_Clicked(object sender, EventArgs e)
		{
			await viewModel.LoadSearchResultViewModels(searchForType, artikelWhere);
		}

		private void ListViewItem_Tapped(object sender, EventArgs e)
		{
			try
			{
				// Selection is tracked by background colour. The row painted App.SelectedColor is
				// the current one and is reset before the tapped row is painted.
				ResultViewModel alreadySelected = viewModel.SearchResultViewModels.Where(r => r.BackgroundColor == App.SelectedColor).FirstOrDefault();
				if (alreadySelected != null)
					alreadySelected.BackgroundColor = Color.Transparent;

				// The sender is the tapped row's Grid, whose BindingContext is its
				// ResultViewModel.
				ResultViewModel resultViewModel = (ResultViewModel)((Grid)sender).BindingContext;
				if (resultViewModel != null)
					resultViewModel.BackgroundColor = App.SelectedColor;

				SearchResultListView.SelectedItem = resultViewModel;
				OKToolbarItem.IsEnabled = true;
			}
			catch (Exception exception)
			{
				ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, exception);
			}
		}

		private void ListViewItem_DoubleTapped(object sender, EventArgs e)
		{
			try
			{
				// On Android the tap handler runs first so the row is selected and OK enabled.
				// Elsewhere OK proceeds only if an earlier tap already enabled it.
				if (Device.RuntimePlatform == Device.Android)
				{
					ListViewItem_Tapped(sender, e);
				}

				if (OKToolbarItem.IsEnabled)
				{
					// The async void OK handler is not awaited, so its errors are handled inside
					// it and not by this catch.
					OKToolbarItem_Clicked(sender, e);
				}
			}
			catch (Exception exception)
			{
				ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, exception);
			}
		}

		private async void SearchEntry_Completed(object sender, EventArgs e)
		{
			await viewModel.LoadSearchResultViewModels(searchForType, artikelWhere);
		}

		private async void ScanBarcodeButton_Clicked(object sender, EventArgs e)
		{
			// A null or empty scan leaves the search value and the results unchanged.
			string barcodeValue = await ObvaZo.Mobile.CxPool.Camera.ReadBarcode(this, null, null, null);
			if (!string.IsNullOrEmpty(barcodeValue))
			{
				viewModel.SearchValue = barcodeValue;
				await viewModel.LoadSearchResultViewModels(searchForType, artikelWhere);
			}
		}
	}
}
