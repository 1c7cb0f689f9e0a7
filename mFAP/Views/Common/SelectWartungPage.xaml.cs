/*
 * A modal page that lets the user pick a maintenance plan for an article and returns the plan's
 * Guid to the caller. PushModalSelectWartungPageAsync creates a TaskCompletionSource, pushes the
 * page, and awaits that task. The page completes it with the chosen plan's Guid through the OK
 * button or a double tap, or with Guid.Empty through cancel or the back button. On appearing, the
 * page logs the user in if needed, disables OK and loads the plans. Tapping a row highlights it
 * and enables OK.
 */
using ObvaZo.Mobile.CxPool;
using mFAP.ViewModels.Common;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace mFAP.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectWartungPage : ContentPage
    {
        SelectWartungPageViewModel viewModel;
        /// <summary>
        /// Shared with the static caller, which stays suspended until this page completes the task.
        /// </summary>
        TaskCompletionSource<Guid> taskCompletionSource;

        public static async Task<Guid> PushModalSelectWartungPageAsync(Page parentPage, Guid articleGuid)
        {
            TaskCompletionSource<Guid> taskCompletionSource = new TaskCompletionSource<Guid>();

            SelectWartungPage selectWartungPage = new SelectWartungPage(taskCompletionSource, articleGuid);
            // Wrapping the page in a NavigationPage gives its toolbar items a bar to appear in.
            await parentPage.Navigation.PushModalAsync(new NavigationPage(selectWartungPage));

            // wait until task is completed
            return await taskCompletionSource.Task;
        }

        public SelectWartungPage(TaskCompletionSource<Guid> taskCompletionSource, Guid articleGuid)
        {
            this.taskCompletionSource = taskCompletionSource;
            InitializeComponent();
            BindingContext = viewModel = new SelectWartungPageViewModel();
            viewModel.ArticleGuid = articleGuid;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (App.IsDarkTheme)
            {
                CancelToolbarItem.IconImageSource = "close_white";
                OKToolbarItem.IconImageSource = "check_white";
            }
            await Authenticate();

            // OK is disabled on every appearance until ListViewItem_Tapped enables it again.
            OKToolbarItem.IsEnabled = false;

            await viewModel.LoadMaintenances();
        }

        async Task Authenticate()
        {
            if (!App.IsUserLoggedIn)
            {
                await AppShell.LoginAsync();
            }
        }

        public async void Close()
        {
            // Callers treat Guid.Empty as cancel. The result is set before the pop, so the
            // awaiting caller resumes even if the pop fails; only the close that sets it pops.
            if (taskCompletionSource.TrySetResult(Guid.Empty))
                await Navigation.PopModalAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            Close();
            // Returning true consumes the hardware back press, so Close does the pop and the
            // caller receives Guid.Empty.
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
                MaintenanceplanViewModel maintenanceplan = (MaintenanceplanViewModel)ResultViewModelListView.SelectedItem;
                // The page is popped first and the selected Guid is set afterwards. An exception
                // from either step goes to CxCommon.HandleError.
                await Navigation.PopModalAsync();
                taskCompletionSource.SetResult(maintenanceplan.Guid);
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private void ListViewItem_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The selection is tracked through each row's BackgroundColor. The row still
                // showing App.SelectedColor is reset first, so only one row stays highlighted.
                MaintenanceplanViewModel oldSelectedWartung = viewModel.WartungViewModels.Where(p => p.BackgroundColor == App.SelectedColor).FirstOrDefault();
                if (oldSelectedWartung != null)
                    oldSelectedWartung.BackgroundColor = Color.Transparent;

                // The sender is the row's Grid, and its BindingContext is that row's plan view
                // model.
                MaintenanceplanViewModel newSelectedWartung = (MaintenanceplanViewModel)((Grid)sender).BindingContext;
                if (newSelectedWartung != null)
                    newSelectedWartung.BackgroundColor = App.SelectedColor;

                ResultViewModelListView.SelectedItem = newSelectedWartung;

                OKToolbarItem.IsEnabled = true;
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        private void ListViewItem_DoubleTapped(object sender, EventArgs e)
        {
            try
            {
                // On Android the tap handler runs first so that the double-tapped row becomes the
                // selection.
                if (Device.RuntimePlatform == Device.Android)
                    ListViewItem_Tapped(sender, e);

                // The OK path runs only once a row has been selected and OK has been enabled.
                if (OKToolbarItem.IsEnabled)
                    OKToolbarItem_Clicked(sender, e);
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }
    }
}
