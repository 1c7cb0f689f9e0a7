/*
 * Shows a modal page for editing one material item and hands the outcome back to the caller
 * through a task. The static push method creates the task source, wraps the page in a navigation
 * page, pushes it modally and awaits the task. OK completes the task with the edited item, while
 * cancel, the back button and Close complete it with null. A nested modal page edits the
 * specification text, and any non-null reply is copied onto the item.
 */
using ObvaZo.Mobile.CxPool;
using mFAP.ViewModels.Common;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace mFAP.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditDetailPersMaterialPage : ContentPage
	{
		private EditDetailPersMaterialPageViewModel viewModel;
		private TaskCompletionSource<MaterialViewModel> taskCompletionSource;
		// What the item held when the page opened; the page edits it in place, so cancel puts it back.
		private double quantity;
		private string revenueString;
		private string specification;
		public static async Task<MaterialViewModel> PushModalEditDetailPersMaterialPageAsync(Page parentPage, MaterialViewModel materialViewModel)
		{
			var taskCompletionSource = new TaskCompletionSource<MaterialViewModel>();
			var editDetailPersMaterialPage = new EditDetailPersMaterialPage(taskCompletionSource, materialViewModel);
			await parentPage.Navigation.PushModalAsync(new NavigationPage(editDetailPersMaterialPage));
			// The caller resumes only when the page completes the task, not when the push
			// finishes.
			return await taskCompletionSource.Task;
		}
		public EditDetailPersMaterialPage(TaskCompletionSource<MaterialViewModel> taskCompletionSource, MaterialViewModel materialViewModel)
		{
			this.taskCompletionSource = taskCompletionSource;
			InitializeComponent();
			BindingContext = viewModel = new EditDetailPersMaterialPageViewModel();
			viewModel.MaterialViewModel = materialViewModel;
			// These copies are taken before any binding edit, so Close can restore the item
			// exactly as it came in.
			quantity = materialViewModel.Quantity;
			revenueString = materialViewModel.RevenueString;
			specification = materialViewModel.Specification;
		}
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			if (App.IsDarkTheme)
			{
				CancelToolbarItem.IconImageSource = "close_white";
				OKToolbarItem.IconImageSource = "check_white";
				EditSpeicificationButton.ImageSource = "pencil_24_white";
			}
			// This runs on every appearance, including the return from the nested specification
			// page, so login is checked again each time.
			await Authenticate();
		}
		private async Task Authenticate()
		{
			if (!App.IsUserLoggedIn)
				await AppShell.LoginAsync();
		}
		private async void OKToolbarItem_Clicked(object sender, EventArgs e)
		{
			try
			{
				// The awaiting caller gets the edited item before the page is popped; an exception
				// from either step goes to the shared error handler.
				taskCompletionSource.SetResult(viewModel.MaterialViewModel);
				await Navigation.PopModalAsync();
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(this, ex);
			}
		}
		public async void Close()
		{
			// A null result means cancel, and the item gets back what it held. A second close, or
			// one after OK, finds the task already completed and does nothing.
			if (taskCompletionSource.TrySetResult(null))
			{
				viewModel.MaterialViewModel.Quantity = quantity;
				viewModel.MaterialViewModel.RevenueString = revenueString;
				viewModel.MaterialViewModel.Specification = specification;
				await Navigation.PopModalAsync();
			}
		}
		protected override bool OnBackButtonPressed()
		{
			Close();
			// Returning true stops the platform's own pop, so Close restores the values and
			// completes the task instead.
			return true;
		}
		private void CancelToolbarItem_Clicked(object sender, EventArgs e)
		{
			Close();
		}
		private async void EditSpeicificationButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				var specification = await EditPersMaterialSpecificationPage.PushModalEditPersMaterialSpecificationPageAsync(this, viewModel.MaterialViewModel.Specification);
				// A null reply leaves the specification as it was.
				if (specification != null)
					viewModel.MaterialViewModel.Specification = specification;
			}
			catch (Exception ex)
			{
				CxCommon.HandleError(this, ex);
			}
		}
	}
}
