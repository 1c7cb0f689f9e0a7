/*
 * Backs the settings edit page with a SettingsViewModel built with true, starting clean. Setting
 * IsDirty raises no change notification.
 */
namespace ObvaZo.Mobile.CxPool.ViewModel.CxSync
{
    class EditSettingsPageViewModel : BaseViewModel
    {
        public bool IsDirty { get; set; }

        public SettingsViewModel SettingsViewModel { get; set; }

        public EditSettingsPageViewModel()
        {
            SettingsViewModel = new SettingsViewModel(true);
            IsDirty = false;
        }
    }
}
