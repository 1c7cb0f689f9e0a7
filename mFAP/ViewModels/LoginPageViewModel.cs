/*
 * Holds the credentials typed on the login screen. The user name is pre-filled from the app
 * preferences under a key made of the CxSec.REGKEY_CU_SEC prefix plus "LastLogonUser", and starts
 * empty if nothing is stored.
 */
using ObvaZo.Mobile.CxPool;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace mFAP.ViewModels
{
    public class LoginPageViewModel : BaseViewModel
    {
        private string username;
        private string password;

        public LoginPageViewModel()
        {
            Username = Preferences.Get($"{CxSec.REGKEY_CU_SEC}LastLogonUser", string.Empty);
        }

        public string Username
        {
            set
            {
                SetProperty(ref username, value);
            }
            get
            {
                return username;
            }
        }

        public string Password
        {
            set
            {
                SetProperty(ref password, value);
            }
            get
            {
                return password;
            }
        }
    }
}
