/*
 * Holds a device's client alias, ID and description as bindable strings, and the page model only
 * creates one. The values come from a new MandatConfigData only when hasRight is true.
 */
namespace ObvaZo.Mobile.CxPool.ViewModel.CxSync
{
    public class DevicePageViewModel : BaseViewModel
    {

        public DeviceViewModel DeviceViewModel { get; set; }

        public DevicePageViewModel(bool hasRight = false)
        {
            DeviceViewModel = new DeviceViewModel(hasRight);
        }
    }

    public class DeviceViewModel : BaseViewModel
    {
        private string associatedWithClient = string.Empty;
        public string AssociatedWithClient
        {
            get { return associatedWithClient; }
            set { SetProperty(ref associatedWithClient, value); }
        }

        private string id = string.Empty;
        public string ID
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        private string description = string.Empty;
        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        public DeviceViewModel(bool hasRight = false)
        {
            // Without the right, all three properties keep their empty-string defaults, so this
            // constructor never hands bindings a null.
            if (hasRight)
            {
                global::ObvaZo.Mobile.CxPool.CxSync.MandatConfigData mandantConfigData = new global::ObvaZo.Mobile.CxPool.CxSync.MandatConfigData();

                // Each assignment goes through its setter, so PropertyChanged fires for any value
                // that differs from the empty default.
                this.AssociatedWithClient = mandantConfigData.Alias;
                this.ID = mandantConfigData.MyPartnerID;
                this.Description = mandantConfigData.MyAlias;
            }
        }
    }
}
