/*
 * Shows a modal page for picking specifications and hands the chosen text back to the code that
 * opened it. The static opener creates a TaskCompletionSource, pushes the page inside a
 * NavigationPage and awaits that task. The page completes the task with the joined descriptions on
 * OK, or with null on cancel or back. Each time the page appears, it first ensures the user is
 * logged in and then has the view model load the specifications.
 */
using mFAP.Resx;
using mFAP.ViewModels.Common;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace mFAP.Views.Common
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class EditPersMaterialSpecificationPage : ContentPage
    {
        EditPersMaterialSpecificationPageViewModel viewModel;
        /// <summary>
        /// Shared with the static opener; completing it is what resumes the opener's await.
        /// </summary>
        TaskCompletionSource<string> taskCompletionSource;


        public static async Task<string> PushModalEditPersMaterialSpecificationPageAsync(Page parentPage, string previousSpecification )
        {
            TaskCompletionSource<string> taskCompletionSource = new TaskCompletionSource<string>();

            var page = new EditPersMaterialSpecificationPage(taskCompletionSource, previousSpecification);
            await parentPage.Navigation.PushModalAsync(new NavigationPage(page));

            // Waits until OK, cancel or back completes the task, not merely until the push
            // finishes.
            return await taskCompletionSource.Task;
        }


        public EditPersMaterialSpecificationPage(TaskCompletionSource<string> taskCompletionSource, string previousSpecification)
        {
            this.taskCompletionSource = taskCompletionSource;

            InitializeComponent();

            // The same instance serves as binding context, so OK reads the selections the bindings
            // changed.
            BindingContext = viewModel = new EditPersMaterialSpecificationPageViewModel();

            viewModel.PreviousSpecification = previousSpecification;
        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (App.IsDarkTheme)
            {
                CancelToolbarItem.IconImageSource = "close_white";
                OKToolbarItem.IconImageSource = "check_white";
            }

            // Awaited first, so specifications load only after any login attempt has finished.
            await Authenticate();

            await viewModel.LoadSpecificationsAsync();
        }


        async Task Authenticate()
        {
            if (!App.IsUserLoggedIn)
            {
                await AppShell.LoginAsync();
            }
        }


        //This closes this modal window and returns to the previous page without a result.
        public async void Close()
        {
            // Completes the awaiting caller with null so it sees "no result"; if the task was
            // already completed, e.g. by a second close or after OK, nothing more is done.
            if (taskCompletionSource.TrySetResult(null))
                await Navigation.PopModalAsync();
        }


        protected override bool OnBackButtonPressed()
        {
            Close();

            // Returning true suppresses the default back navigation, because Close pops the page
            // itself.
            return true;
        }


        void CancelToolbarItem_Clicked(object sender, System.EventArgs e)
        {
            Close();
        }


        //OK button was clicked. Returns the enabled specifications to the previous page and closes this page.
        async void OKToolbarItem_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                var specification = string.Empty;
                // Example: enabled items "A", "B" and "C" give "A | B | C". With none enabled the
                // result is an empty string rather than null, so the opener can tell OK from
                // cancel.
                var enabledSpecifications = viewModel.SpecificationViewModels.Where(s => s.IsEnabled).ToList();

                foreach (var item in enabledSpecifications)
                {
                    if (!string.IsNullOrEmpty(specification))
                    {
                        specification += " | ";
                    }

                    specification += item.Description;
                }

                // SetResult throws if the task is already completed, and that exception reaches
                // the catch below.
                taskCompletionSource.SetResult(specification);

                await Navigation.PopModalAsync();
            }
            catch (System.Exception ex)
            {
                ObvaZo.Mobile.CxPool.CxCommon.HandleError(this, ex);
            }
        }
    }
}
