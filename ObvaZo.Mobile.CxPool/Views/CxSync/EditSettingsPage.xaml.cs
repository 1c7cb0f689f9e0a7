/*
 * Runs a modal page for editing synchronization settings (URL, port, mandate, password, partner
 * ID, alias and interval), which are held in EditSettingsPageViewModel. Each entry and picker
 * change marks the view model dirty, and closing the page with Back or Cancel asks whether to save
 * when it is dirty. Save normalizes the URL into a host and a port, writes a MandatConfigData,
 * then sends "popped" and pops the modal. Pushing ReadSettings from the toolbar lets a "popped"
 * message with a string payload come back through the constructor's subscription, which
 * deserializes that XML into the view model.
 */
using ObvaZo.Mobile.CxPool.CxSync;
using ObvaZo.Mobile.CxPool.Helpers;
using ObvaZo.Mobile.CxPool.Model.Settings;
using ObvaZo.Mobile.CxPool.ViewModel.CxSync;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObvaZo.Mobile.CxPool.Views.CxSync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditSettingsPage : ContentPage
    {
        #region ViewModel

        private EditSettingsPageViewModel viewModel;

        #endregion



        #region Constructors

        public EditSettingsPage()
        {
            InitializeComponent();

            BindingContext = viewModel = new EditSettingsPageViewModel();

            // The page starts clean, so only later entry or picker changes make the close path ask
            // about saving.
            viewModel.IsDirty = false;

            // The subscription is keyed on a ReadSettings sender with a string argument. The
            // payload-free "popped" messages this page sends as EditSettingsPage therefore never
            // reach it.
            MessagingCenter.Subscribe<ReadSettings, string>(this, "popped", async (sender, args) =>
            {
                await ReadSettings(args);
            });
        }

        #endregion


        #region Event handlers

        /// <summary>
        /// Event: OnAppearing
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only the dark theme swaps the icons; in any other theme the icons set in XAML stay.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                CloseToolbarItem.IconImageSource = "close_white";
                QRCodeScanToolbarItem.IconImageSource = "qrcodescan_white";
                SaveToolbarItem.IconImageSource = "check_white";
            }
        }

        /// <summary>
        /// Validation
        /// </summary>
        private async Task<bool> ValidateIsDirtyAsync()
        {
            // Every path returns true. Answering Yes hands closing to Save, which sends "popped"
            // and pops only on success. Answering No, or having no changes, closes without saving.
            if (viewModel.IsDirty)
            {
                // Confirm
                if (await DisplayAlert(Resx.AppResources.CxSync, Resx.AppResources.SaveChangesAlertMessage, Resx.AppResources.Yes, Resx.AppResources.No))
                {
                    await Save();

                    return true;
                }


                MessagingCenter.Send(this, "popped");

                await Navigation.PopModalAsync();

                return true;
            }

            MessagingCenter.Send(this, "popped");

            await Navigation.PopModalAsync();

            return true;
        }

        private async Task Save()
        {
            try
            {
                // Sanity check
                var data = new MandatConfigData();

                var url = viewModel.SettingsViewModel.Url.ToLower();

                var sanitized = true;
                if (!url.StartsWith("http"))
                {
                    url = string.Format("https://{0}", url);

                    sanitized = false;
                }

                Uri locationUri;
                if (Uri.TryCreate(url, UriKind.Absolute, out locationUri))
                {
                    data.Port = locationUri.Port;
                    if(sanitized)
                    data.Url = string.Format("{0}://{1}", locationUri.Scheme, locationUri.Host);
                    else {
                        data.Url = string.Format("{0}", locationUri.Host);
                    }
                }
                else
                {
                    // default
                    data.Port = 443;
                    data.Url = "sync.example";
                }

                data.Mandat = viewModel.SettingsViewModel.Mandate;
                data.Password = viewModel.SettingsViewModel.Password;
                data.ToPartnerID = viewModel.SettingsViewModel.PartnerID;
                // The interval is stored by matching the label at the selected picker position
                // against SynchronizationIntervalsDefault and taking that entry's Index.
                data.IntervalIndex = viewModel.SettingsViewModel.SynchronizationIntervalsDefault.Where(s => s.Label == viewModel.SettingsViewModel.SynchronizationIntervals[viewModel.SettingsViewModel.SelectedSynchronizationIntervalIndex]).FirstOrDefault().Index;

                // An empty alias leaves Alias at whatever MandatConfigData holds by default.
                if (!string.IsNullOrEmpty(viewModel.SettingsViewModel.AssociatedWithClient))
                    data.Alias = viewModel.SettingsViewModel.AssociatedWithClient;
                
                data.SaveData();

                // These steps are reached only if SaveData did not throw; on an exception the page
                // stays open and the error goes to HandleError.
                MessagingCenter.Send(this, "popped");

                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Null or empty XML changes nothing. Port 0 leaves the URL as read. The "https" test comes
        /// first because "https" also starts with "http".
        /// </summary>
        private async Task ReadSettings(string settingsXML)
        {
            try
            {
                // Validation
                if (!string.IsNullOrEmpty(settingsXML))
                {
                    ObvaZo.Mobile.CxPool.Model.Settings.Data settingsData = XMLSerializer.DeserializeFromXML<ObvaZo.Mobile.CxPool.Model.Settings.Data>(settingsXML);

                    viewModel.SettingsViewModel.Url = settingsData.URL;
                    viewModel.SettingsViewModel.AssociatedWithClient = settingsData.Alias;
                    viewModel.SettingsViewModel.Mandate = settingsData.Value;
                    viewModel.SettingsViewModel.PartnerID = settingsData.Partner;
                    if (settingsData.Port != 0)
                    {
                        if (settingsData.URL.StartsWith("https") && settingsData.Port != 443)
                        {
                            viewModel.SettingsViewModel.Url = viewModel.SettingsViewModel.Url + ":";
                            viewModel.SettingsViewModel.Url = viewModel.SettingsViewModel.Url + settingsData.Port.ToString();
                        }
                        else if (settingsData.URL.StartsWith("http") && !settingsData.URL.StartsWith("https") && settingsData.Port != 80)
                        {
                            viewModel.SettingsViewModel.Url = viewModel.SettingsViewModel.Url + ":";
                            viewModel.SettingsViewModel.Url = viewModel.SettingsViewModel.Url + settingsData.Port.ToString();
                        }
                        else if (settingsData.Port != 443 && settingsData.Port != 80)
                        {
                            viewModel.SettingsViewModel.Url = viewModel.SettingsViewModel.Url + ":";
                            viewModel.SettingsViewModel.Url = viewModel.SettingsViewModel.Url + settingsData.Port.ToString();
                        }
                        else {
                            if (settingsData.Port == 80 && !settingsData.URL.StartsWith("http"))
                            {
                                viewModel.SettingsViewModel.Url = "http://" + settingsData.URL;
                            }
                        }
                    }

                    
                }
            }
            catch (Exception)
            {
                // Malformed XML also ends here; any fields already assigned before the failure
                // keep their new values.
                await DisplayAlert(Resx.AppResources.CxSync, Resx.AppResources.ReadDataMatrixCodeErrorMessage, Resx.AppResources.OK);
            }
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the press is handled, so the page closes only through
        /// ValidateIsDirtyAsync's own PopModalAsync. ret starts true and task.Result is always
        /// true.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var ret = true;

            ValidateIsDirtyAsync().ContinueWith(task =>
            {
                ret = task.Result;
            });


            // Otherwise
            return ret;
        }

        /// <summary>
        /// Saving from the toolbar skips the confirmation prompt.
        /// </summary>
        private async void Save_ToolbarItem_Clicked(object sender, EventArgs e) => await Save();

        private async void Cancel_ToolbarItem_Clicked(object sender, EventArgs e) => await ValidateIsDirtyAsync();

        private void URL_Entry_TextChanged(object sender, TextChangedEventArgs e) => viewModel.IsDirty = true;

        private void Port_Entry_TextChanged(object sender, TextChangedEventArgs e) => viewModel.IsDirty = true;

        private void Mandate_Entry_TextChanged(object sender, TextChangedEventArgs e) => viewModel.IsDirty = true;

        private void Password_Entry_TextChanged(object sender, TextChangedEventArgs e) => viewModel.IsDirty = true;

        private void PartnerID_Entry_TextChanged(object sender, TextChangedEventArgs e) => viewModel.IsDirty = true;

        private void Synchronisationsintervall_Picker_SelectedIndexChanged(object sender, EventArgs e) => viewModel.IsDirty = true;

        /// <summary>
        /// ReadSettings is pushed modally through Shell navigation inside a NavigationPage. Its
        /// result comes back only through the MessagingCenter subscription.
        /// </summary>
        private async void ScanBarcode_ToolbarItem_Clicked(object sender, EventArgs e) => await Shell.Current.Navigation.PushModalAsync(new NavigationPage(new ReadSettings()));

        #endregion
    }
}
