/*
 * Backs the device edit page, always loading the device from MandatConfigData and starting clean.
 * Setting IsDirty raises no change notification.
 */
namespace ObvaZo.Mobile.CxPool.ViewModel.CxSync
{
    public class EditDevicePageViewModel : BaseViewModel
    {
        public bool IsDirty { get; set; }

        public DeviceViewModel DeviceViewModel { get; set; }

        public EditDevicePageViewModel()
        {
            DeviceViewModel = new DeviceViewModel(hasRight: true);
            IsDirty = false;
        }
    }
}
