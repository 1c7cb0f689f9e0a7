/*
 * Shows a modal page for editing one checklist entry and hands the edit back to the caller as an
 * awaited result. The static helper creates a TaskCompletionSource, gives it to the page, pushes
 * the page wrapped in a NavigationPage, and then waits on the task. OK completes the task with the
 * view model's result object, while cancel and the back button complete it with null through
 * Close. The three check boxes are kept mutually exclusive, and each change writes a
 * MaintenanceCheckStatus into the result object and refreshes the status icon.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using ObvaZo.Mobile.CxPool;
using mFAP.Models;
using mFAP.ViewModels;
using mFAP.ViewModels.Material;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using mFAP.Resx;

namespace mFAP.Views.Material
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditChecklistPage : ContentPage
    {
        /// <summary>
        /// The first await only covers the push itself, and the second waits until OK or Close
        /// completes the task. A null result means the edit was cancelled.
        /// </summary>
        public static async Task<EditChecklistPageResultViewModel> PushModalEditChecklistPageAsync(Page parentPage, MaintenanceViewModel maintenanceViewModel, ViewModels.Wartungsplan.ChecklistViewModel checklistViewModel)
        {
            var taskCompletionSource = new TaskCompletionSource<EditChecklistPageResultViewModel>();

            var editPage = new EditChecklistPage(taskCompletionSource, maintenanceViewModel, checklistViewModel);

            await parentPage.Navigation.PushModalAsync(new NavigationPage(editPage));

            return await taskCompletionSource.Task;
        }

        EditChecklistPageViewModel viewModel;

        TaskCompletionSource<EditChecklistPageResultViewModel> taskCompletionSource;

        public EditChecklistPage(TaskCompletionSource<EditChecklistPageResultViewModel> taskCompletionSource, MaintenanceViewModel maintenanceViewModel, ViewModels.Wartungsplan.ChecklistViewModel checklistViewModel)
        {
            this.taskCompletionSource = taskCompletionSource;

            InitializeComponent();

            BindingContext = viewModel = new EditChecklistPageViewModel();

            viewModel.MaintenanceViewModel = maintenanceViewModel;

            viewModel.ChecklistViewModel = checklistViewModel;

            viewModel.Load();
        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Only the dark theme replaces icons, so the light theme keeps the ones set in XAML.
            if (App.IsDarkTheme)
            {
                CancelToolbarItem.IconImageSource = "close_white";
                OKToolbarItem.IconImageSource = "check_white";
                RepairRemarkButton.ImageSource = "dots_horizontal_24_white";
            }

            await Authenticate();
        }

        async Task Authenticate()
        {
            // Runs on every appearance, but the login prompt appears only while no user is logged
            // in.
            if (!App.IsUserLoggedIn)
            {
                await AppShell.LoginAsync();
            }
        }

        async void OKToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The maintenance remark is carried into the result whichever mode is active.
                viewModel.EditChecklistPageResultViewModel.MaintenanceRemark = viewModel.MaintenanceViewModel.Remark;

                // In check mode the text is the chosen repair remark, with null turned into an
                // empty string. Otherwise it is the free-entry Value.
                if (viewModel.EditChecklistPageResultViewModel.CheckMode)
                    viewModel.EditChecklistPageResultViewModel.Text = !string.IsNullOrEmpty(viewModel.SelectedRepairRemark) ? viewModel.SelectedRepairRemark : string.Empty;
                else
                    viewModel.EditChecklistPageResultViewModel.Text = viewModel.Value;

                // SetResult throws if the task is already complete, for example on an OK tap after
                // Close, and the catch passes that to HandleError. The caller's await may resume
                // before the pop finishes.
                taskCompletionSource.SetResult(viewModel.EditChecklistPageResultViewModel);
                await Navigation.PopModalAsync();
            }
            catch (System.Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        public async void Close()
        {
            // A cancelled edit resolves the caller's await with null. A second close, or one
            // after OK, finds the result set and does nothing.
            if (taskCompletionSource.TrySetResult(null))
                await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Returning true stops the default back navigation, since Close pops the modal page
        /// itself.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Close();

            return true;
        }

        void CancelToolbarItem_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        void FinishedCheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Checking a box clears the other two and sets its status, and unchecking it sets
            // None. For example, checking OK while Finished is set clears Finished and leaves
            // Ok_Finished.
            if (viewModel.FinishedIsChecked)
            {
                viewModel.NotOkIsChecked = false;
                viewModel.OkIsChecked = false;
                viewModel.EditChecklistPageResultViewModel.MaintenanceCheckStatus = MaintenanceCheckStatus.Nok_Finished;
            }
            else
                viewModel.EditChecklistPageResultViewModel.MaintenanceCheckStatus = MaintenanceCheckStatus.None;

            viewModel.UpdateStatusIcon();
        }

        void NotOkCheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (viewModel.NotOkIsChecked)
            {
                viewModel.OkIsChecked = false;
                viewModel.FinishedIsChecked = false;
                viewModel.EditChecklistPageResultViewModel.MaintenanceCheckStatus = MaintenanceCheckStatus.Nok_Pending;
            }
            else
                viewModel.EditChecklistPageResultViewModel.MaintenanceCheckStatus = MaintenanceCheckStatus.None;

            viewModel.UpdateStatusIcon();
        }

        void OkCheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (viewModel.OkIsChecked)
            {
                viewModel.NotOkIsChecked = false;
                viewModel.FinishedIsChecked = false;
                viewModel.EditChecklistPageResultViewModel.MaintenanceCheckStatus = MaintenanceCheckStatus.Ok_Finished;
            }
            else
                viewModel.EditChecklistPageResultViewModel.MaintenanceCheckStatus = MaintenanceCheckStatus.None;

            viewModel.UpdateStatusIcon();
        }

        async void RepairRemarkButton_Clicked(object sender, EventArgs e)
        {
            // With no repair remarks, no sheet is shown. A sheet dismissed without a choice
            // returns null, which keeps the previous selection.
            if (viewModel.RepairRemarks.Count > 0)
            {
                string result = await DisplayActionSheet(AppResources.RepairRemarkLabel, null, null, viewModel.RepairRemarks.ToArray());

                if (result != null)
                    viewModel.SelectedRepairRemark = result;
            }
        }
    }
}
