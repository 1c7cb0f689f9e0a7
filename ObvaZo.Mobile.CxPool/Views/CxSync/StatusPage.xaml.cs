/*
 * Shows the live state of the shared sync engine: a coloured status label, the last import, export
 * and sync times, a countdown to the next sync, and a progress bar for multi-step runs. The
 * constructor binds a new view model and registers two callbacks on the engine returned by
 * GetCxSync. Both callbacks queue their UI work onto the main thread, and they share the step
 * counters below. Status updates write the labels and hide the bar in most branches. Step-progress
 * calls reset the bar, advance it and replace the countdown text with a hint, and toolbar handlers
 * start a sync at once or open the import details modally.
 */
using System;
using ObvaZo.Mobile.CxPool.Resx;
using ObvaZo.Mobile.CxPool.ViewModel.CxSync;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SyncEngine = ObvaZo.Mobile.CxPool.CxSync.CxSync;
using SyncStatus = ObvaZo.Mobile.CxPool.CxSync.BackgroundJob.ESyncStatus;
using StatusUpdateHandler = ObvaZo.Mobile.CxPool.CxSync.DelegateCxSyncStatusUpdate;
using StepProgressHandler = ObvaZo.Mobile.CxPool.CxSync.DelegateCxSyncStepProgress;

namespace ObvaZo.Mobile.CxPool.Views.CxSync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusPage : ContentPage
    {
        #region members
        /// <summary>
        /// Steps completed since the last reset, where a reset is a step-progress call with a
        /// maximum above 1.
        /// </summary>
        private int stepProgress;
        /// <summary>
        /// Fraction from 0 to 1 last sent to the progress bar, computed as stepProgress / max.
        /// </summary>
        private double value;
        /// <summary>
        /// Total step count stored at the last reset and used as the divisor when a step is
        /// advanced.
        /// </summary>
        private int max;
        private StatusPageViewModel viewModel;
        #endregion

        #region ctor
        public StatusPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new StatusPageViewModel();
            // The handlers are set on the object that GetCxSync returns, so status and step events
            // reach this page instance.
            SyncEngine.GetCxSync().SetDelegateCxSyncStatusUpdate(new StatusUpdateHandler(OnCxSyncStatusUpdate));
            SyncEngine.GetCxSync().SetDelegateCxSyncStepProgress(new StepProgressHandler(OnCxSyncStepProgress));
        }
        #endregion

        #region methodes private
        private void OnCxSyncStatusUpdate(SyncStatus status, bool apkFileDownloaded, bool eventFileDownloaded, int counter, int nextSync, DateTime lastSyncDate, DateTime lastImportDate, DateTime lastExportDate)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Reset on every update because only the Ready branch on a dark theme switches to
                // white; without this, later statuses would keep white text on a coloured
                // background.
                statusLabel.TextColor = Color.Black;
                if (SyncStatus.NoConnection == status)
                {
                    statusLabel.Text = AppResources.CxSyncStatusNoConnectionValue;
                    statusLabel.BackgroundColor = Color.LightYellow;
                }
                else if (SyncStatus.Failed == status)
                {
                    statusLabel.Text = AppResources.CxSyncStatusConnectionFailedValue;
                    statusLabel.BackgroundColor = Color.Red;
                }
                else if (SyncStatus.Pending == status)
                {
                    statusLabel.Text = AppResources.CxSyncStatusConnectionPendingValue;
                    statusLabel.BackgroundColor = Color.DeepSkyBlue;
                }
                else if (SyncStatus.AsyncImportPending == status)
                {
                    statusLabel.Text = AppResources.CxSyncStatusConnectionAsyncImportPendingValue;
                    // A nextSync of -3 gives the darker background here, and the same value
                    // selects the other Ready text below and the fourth synchronization label
                    // further down.
                    if (-3 == nextSync)
                        statusLabel.BackgroundColor = Color.DarkOrange;
                    else
                        statusLabel.BackgroundColor = Color.LightBlue;
                }
                else if (SyncStatus.InstallPending == status)
                {
                    statusLabel.Text = AppResources.CxSyncStatusConnectionInstallationsPendingValue;
                    statusLabel.BackgroundColor = Color.DarkOrange;
                }
                else if (SyncStatus.EventPending == status)
                {
                    statusLabel.Text = AppResources.CxSyncStatusConnectionEventPendingValue;
                    statusLabel.BackgroundColor = Color.DarkOrange;
                }
                else if (SyncStatus.Ready == status)
                {
                    if (-3 == nextSync)
                    {
                        statusLabel.Text = AppResources.CxSyncStatusConnectionReadyStoppedValue;
                        statusLabel.BackgroundColor = Color.Orange;
                    }
                    else
                    {
                        statusLabel.Text = AppResources.CxSyncStatusConnectionIsReadyValue;
                        statusLabel.BackgroundColor = Color.Transparent;
                        // A transparent background on a dark theme would leave black text
                        // unreadable, so it becomes white there.
                        if (Application.Current.RequestedTheme == OSAppTheme.Dark)
                            statusLabel.TextColor = Color.White;
                    }
                }

                // Each date is shown as the current culture's short date plus short time.
                lastImportValue.Text = lastImportDate.ToShortDateString() + " " + lastImportDate.ToShortTimeString();
                lastExportValue.Text = lastExportDate.ToShortDateString() + " " + lastExportDate.ToShortTimeString();
                lastSynchronizationValue.Text = lastSyncDate.ToShortDateString() + " " + lastSyncDate.ToShortTimeString();

                // The checks below end in early returns, so their order matters: the special
                // values -1, -2, 0 and -3 are tested before the numeric ranges so they are never
                // shown as a countdown. The branches for 0/0 and for -3 or InstallPending leave
                // the progress bar as it is.
                if (-1 == nextSync && 0 <= counter)
                {
                    synchronizationStatusLabel.Text = AppResources.CxSyncStatusSynchronizationLabel1;
                    nextSynchronizationInValue.Text = AppResources.CxSyncStatusSynchronizationInactiveValue;
                    synchronizationStatusProgressBar.IsVisible = false;
                    return;
                }
                if (-2 == nextSync && 0 <= counter)
                {
                    synchronizationStatusLabel.Text = AppResources.CxSyncStatusSynchronizationLabel1;
                    nextSynchronizationInValue.Text = AppResources.CxSyncStatusSynchronizationAutomaticValue;
                    synchronizationStatusProgressBar.IsVisible = false;
                    return;
                }
                if (0 == nextSync && 0 == counter)
                {
                    synchronizationStatusLabel.Text = AppResources.CxSyncStatusSynchronizationLabel2;
                    nextSynchronizationInValue.Text = string.Empty;
                    return;
                }
                if (0 == nextSync && -1 == counter)
                {
                    synchronizationStatusLabel.Text = AppResources.CxSyncStatusSynchronizationLabel3;
                    nextSynchronizationInValue.Text = string.Empty;
                    synchronizationStatusProgressBar.IsVisible = false;
                    return;
                }
                if (-3 == nextSync || SyncStatus.InstallPending == status)
                {
                    synchronizationStatusLabel.Text = AppResources.CxSyncStatusSynchronizationLabel4;
                    nextSynchronizationInValue.Text = string.Empty;
                    return;
                }
                // Values of 60 or more are split into hours and minutes, e.g. 135 gives 2 and 135
                // - 120 = 15.
                if (60 <= nextSync)
                {
                    synchronizationStatusLabel.Text = AppResources.CxSyncStatusSynchronizationLabel1;
                    nextSynchronizationInValue.Text = string.Format(AppResources.CxSyncStatusSynchronizationHMValue, nextSync / 60, nextSync - nextSync / 60 * 60);
                    synchronizationStatusProgressBar.IsVisible = false;
                    return;
                }
                if (1 < nextSync)
                {
                    synchronizationStatusLabel.Text = AppResources.CxSyncStatusSynchronizationLabel1;
                    // This holds only when counter is a multiple of 60; then it shows nextSync and
                    // 0. Otherwise it shows one less than nextSync with the remaining part of 60,
                    // e.g. nextSync 5 and counter 130 gives 130 % 60 = 10, so 4 and 50.
                    if (60 == 60 - counter % 60)
                        nextSynchronizationInValue.Text = string.Format(AppResources.CxSyncStatusSynchronizationMSValue, nextSync, 0);
                    else
                        nextSynchronizationInValue.Text = string.Format(AppResources.CxSyncStatusSynchronizationMSValue, nextSync - 1, 60 - counter % 60);
                    synchronizationStatusProgressBar.IsVisible = false;
                    return;
                }
                // Reached when nextSync is 1, or 0 with a counter other than 0 or -1, or another
                // negative value; e.g. counter 45 shows 15, and a counter that is a multiple of 60
                // shows 60.
                synchronizationStatusLabel.Text = AppResources.CxSyncStatusSynchronizationLabel1;
                nextSynchronizationInValue.Text = string.Format(AppResources.CxSyncStatusSynchronizationSValue, 60 - counter % 60);
                synchronizationStatusProgressBar.IsVisible = false;
            });
        }

        /// <summary>
        /// A maximum above 1 starts a new run and shows the bar, exactly 1 advances it by one step,
        /// and any other value only updates the hint text.
        /// </summary>
        private void OnCxSyncStepProgress(int maximum, string hint)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (1 < maximum)
                {
                    stepProgress = 0;
                    value = 0d;
                    synchronizationStatusProgressBar.IsVisible = true;
                    max = maximum;
                    synchronizationStatusProgressBar.Progress = value;
                }
                else if (1 == maximum)
                {
                    stepProgress++;
                    // With max 4, the third step gives 3 / 4 = 0.75, and ProgressTo animates the
                    // bar to it linearly over 500 ms.
                    value = (double)stepProgress / max;
                    synchronizationStatusProgressBar.ProgressTo(value, 500, Easing.Linear);
                }
                // The hint replaces the countdown only while the bar is visible; a status update
                // that hides the bar stops this.
                if (synchronizationStatusProgressBar.IsVisible)
                    nextSynchronizationInValue.Text = hint;
            });
        }

        private void RefreshToolBarItem_Clicked(object sender, EventArgs e)
        {
            // Asks the shared engine to start a sync now; results come back through the status and
            // step callbacks above.
            SyncEngine.GetCxSync().SyncNow();
        }

        private async void ImportDetailToolBarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Wrapping the page in a NavigationPage gives the modal its own navigation bar.
                await Navigation.PushModalAsync(new NavigationPage(new ImportDetailPage()));
            }
            catch (Exception ex)
            {
                // An exception escaping an async void handler cannot be observed by its caller, so
                // it is caught here and passed to CxCommon.HandleError with this page.
                CxCommon.HandleError(this, ex);
            }
        }
        #endregion
    }
}
