/*
 * Backs the settings page, passing hasRight (false by default) straight to the SettingsViewModel
 * it creates.
 */
namespace ObvaZo.Mobile.CxPool.ViewModel.CxSync
{
    class SettingsPageViewModel : BaseViewModel
    {
        public SettingsViewModel SettingsViewModel { get; set; }

        public SettingsPageViewModel(bool hasRight = false)
        {
            SettingsViewModel = new SettingsViewModel(hasRight);
        }
    }
}
