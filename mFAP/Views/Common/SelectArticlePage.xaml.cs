/*
 * Shows a modal page for browsing an article tree one level at a time and hands the chosen
 * article's Guid back to an awaiting caller. The static push method creates a
 * TaskCompletionSource, shows the page in a NavigationPage and awaits it. OK completes it with the
 * selected Guid, while cancel and back complete it with Guid.Empty. The view model holds two
 * Guids: the parent whose children are listed and the back target one level up. Each navigation
 * step updates both, then reloads the articles and the label.
 */
using ObvaZo.Mobile.CxPool;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Linq;
using System.Threading.Tasks;
using mFAP.Models;
using mFAP.Services;
using mFAP.Resx;
using mFAP.ViewModels.Common;

namespace mFAP.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectArticlePage : ContentPage
	{
		private SelectArticlePageViewModel viewModel;
		/// <summary>
		/// Shared with the static caller, which stays suspended until this source is completed by
		/// OK or Close.
		/// </summary>
		private TaskCompletionSource<Guid> taskCompletionSource;
		/// <summary>
		/// When true, browsing starts at App.MaterialSelectedArticleParentGuid and OK writes the
		/// picked item's parent back there. Otherwise browsing starts at the top level.
		/// </summary>
		private bool fromParent;
		/// <summary>
		/// Passed to LoadArticles and HasChild; a nonzero value also turns on the
		/// NotPersMaterialColor check that blocks confirming an item.
		/// </summary>
		private int articleType;
		/// <summary>
		/// The push is awaited first, but the method returns only once the page completes the
		/// source.
		/// </summary>
		public static async Task<Guid> PushModalSelectArticlePageAsync(Page parentPage, int articleType, bool fromParent = true)
		{
			var taskCompletionSource = new TaskCompletionSource<Guid>();
			var selectArticlePage = new SelectArticlePage(taskCompletionSource, articleType, fromParent);
			await parentPage.Navigation.PushModalAsync(new NavigationPage(selectArticlePage));
			return await taskCompletionSource.Task;
		}
		public SelectArticlePage(TaskCompletionSource<Guid> taskCompletionSource, int articleType, bool fromParent = true)
		{
			this.taskCompletionSource = taskCompletionSource;
			this.articleType = articleType;
			this.fromParent = fromParent;
			InitializeComponent();
			BindingContext = viewModel = new SelectArticlePageViewModel();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			if (App.IsDarkTheme) {
				CancelToolbarItem.IconImageSource = "close_white";
				OKToolbarItem.IconImageSource = "check_white";
				FirstPageButton.ImageSource = "firstpage_white";
				PreviousButton.ImageSource = "arrowleft_24_white";
				NextButton.ImageSource = "arrowright_24_white";
			}

			// Login is awaited before any service call. Each appearance recomputes the starting
			// level.
			await Authenticate();
			// Nothing is selected in a freshly loaded list, so OK stays off until an item is
			// tapped.
			OKToolbarItem.IsEnabled = false;
			viewModel.ParentArticle.Guid = fromParent ? App.MaterialSelectedArticleParentGuid : Guid.Empty;
			// The back target is the parent of the current level, which lets Previous step up
			// once.
			viewModel.BackArticle.Guid = await ArticleService.GetParentGuid(viewModel.ParentArticle.Guid);
			await viewModel.LoadArticles(articleType);
			viewModel.LoadLabel();
		}
		private async Task Authenticate()
		{
			if(!App.IsUserLoggedIn)
			{
				await AppShell.LoginAsync();
			}
		}
		/// <summary>
		/// The result has to be set before popping, or the awaiting caller never resumes. The
		/// completion source accepts only one result, so a second close, or one after OK, does
		/// nothing.
		/// </summary>
		public async void Close()
		{
			if (taskCompletionSource.TrySetResult(Guid.Empty))
				await Navigation.PopModalAsync();
		}
		protected override bool OnBackButtonPressed()
		{
			Close();
			// Returning true suppresses the default back navigation, because Close does the
			// popping.
			return true;
		}
		private void CancelToolbarItem_Clicked(object sender, EventArgs e)
		{
			Close();
		}
		private async void OKToolbarItem_Clicked(object sender, EventArgs e)
		{
			try {
				ResultViewModel selectedValue = (ResultViewModel)ResultViewModelListView.SelectedItem;
				// With a nonzero articleType, an item shown in NotPersMaterialColor yields
				// Guid.Empty instead of its own Guid.
				if (articleType != 0 && selectedValue != null && selectedValue.ForegroundColor == App.NotPersMaterialColor)
				{
					taskCompletionSource.SetResult(Guid.Empty);
				}
				else
				{
					if (fromParent)
					{
						// Remembers the level of the pick so the next fromParent opening starts
						// there.
						App.MaterialSelectedArticleParentGuid = selectedValue.ArticleLinkViewModel.ParentGuid;
					}
					taskCompletionSource.SetResult(selectedValue.Guid);
				}

				await Navigation.PopModalAsync();
			}
			catch (Exception ex) {
				CxCommon.HandleError(this, ex);
			}
		}
		private async void FirstPageButton_Clicked(object sender, EventArgs e)
		{
			try {
				OKToolbarItem.IsEnabled = false;
				// Guid.Empty as parent means the top level.
				viewModel.ParentArticle.Guid = Guid.Empty;
				viewModel.BackArticle.Guid = Guid.Empty;
				await viewModel.LoadArticles(articleType);
				viewModel.LoadLabel();
			} catch (Exception ex) {
				CxCommon.HandleError(this, ex);
			}
		}
		private async void PreviousButton_Clicked(object sender, EventArgs e)
		{
			try {
				OKToolbarItem.IsEnabled = false;
				// Moves up one level, then fetches that level's parent so repeated presses keep
				// climbing.
				viewModel.ParentArticle.Guid = viewModel.BackArticle.Guid;
				viewModel.BackArticle.Guid = await ArticleService.GetParentGuid(viewModel.ParentArticle.Guid);
				await viewModel.LoadArticles(articleType);
				viewModel.LoadLabel();
			} catch (Exception ex) {
				CxCommon.HandleError(this, ex);
			}
		}
		private async void NextButton_Clicked(object sender, EventArgs e)
		{
			try {
				ResultViewModel selectedViewModel = (ResultViewModel)ResultViewModelListView.SelectedItem;
				// Takes the same path as a double tap on the current selection.
				await ListViewItem_DoubleTapped(selectedViewModel, sender, e);
			} catch (Exception ex) {
				CxCommon.HandleError(this, ex);
			}
		}
		private async void ListViewItem_Tapped(object sender, EventArgs e)
		{
			try {
				// The current selection is recognised by its App.SelectedColor background, which
				// is cleared before the new item is marked.
				ResultViewModel oldViewModel = viewModel.ResultViewModels.Where(p => p.BackgroundColor == App.SelectedColor).FirstOrDefault();
				if (oldViewModel != null)
					oldViewModel.BackgroundColor = Color.Transparent;
				ResultViewModel selectedItem = (ResultViewModel)((Grid)sender).BindingContext;
				selectedItem.BackgroundColor = App.SelectedColor;
				ResultViewModelListView.SelectedItem = selectedItem;
				// Next is shown only when the tapped item has children of this article type.
				viewModel.IsNextButtonVisible = await ArticleService.HasChild(selectedItem.ArticleLinkViewModel.Guid, articleType);

				if (articleType != 0 && selectedItem != null && selectedItem.ForegroundColor == App.NotPersMaterialColor)
				{
					OKToolbarItem.IsEnabled = false;
				}
				else
				{
					OKToolbarItem.IsEnabled = true;
				}
			} catch (Exception ex) {
				CxCommon.HandleError(this, ex);
			}
		}
		private async void ListViewItem_DoubleTapped(object sender, EventArgs e)
		{
			try {
				ResultViewModel selectedViewModel = (ResultViewModel)((Grid)sender).BindingContext;
				// On Android this first runs the single-tap handling, which sets the highlight and
				// OK state that the leaf case below depends on.
				if (Device.RuntimePlatform == Device.Android)
					ListViewItem_Tapped(sender, e);
				await ListViewItem_DoubleTapped(selectedViewModel, sender, e);
			} catch (Exception ex) {
				CxCommon.HandleError(this, ex);
			}
		}
		/// <summary>
		/// For an item with children it drills down: if the list shows A's children and B is
		/// chosen, Back becomes A and Parent becomes B. A leaf is confirmed as if OK were pressed,
		/// but only while OK is enabled.
		/// </summary>
		private async Task ListViewItem_DoubleTapped(ResultViewModel selectedViewModel, object sender, EventArgs e)
		{
			try {
				if (selectedViewModel != null && selectedViewModel.ArticleLinkViewModel != null && await ArticleService.HasChild(selectedViewModel.ArticleLinkViewModel.Guid, articleType))
				{
					viewModel.BackArticle.Guid = viewModel.ParentArticle.Guid;
					viewModel.ParentArticle.Guid = selectedViewModel.ArticleLinkViewModel.Guid;
					await viewModel.LoadArticles(articleType);
					viewModel.LoadLabel();
				}
				else if (selectedViewModel != null && selectedViewModel.ArticleLinkViewModel != null && OKToolbarItem.IsEnabled)
				{
					OKToolbarItem_Clicked(sender, e);
				}
			} catch (Exception ex) {
				CxCommon.HandleError(this, ex);
			}
		}
	}
}
