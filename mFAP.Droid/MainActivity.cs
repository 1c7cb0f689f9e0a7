using Android.App;
using Android.OS;
using ObvaZo.Mobile.CxPool;
using Xamarin.Forms;

namespace mFAP.Droid
{
    [Activity(Label = "mFAP", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public static MainActivity Instance { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Set before Forms starts, so code run while App is constructed can already reach this
            // activity.
            Instance = this;
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            // Registered before LoadApplication, so the service exists when App is constructed.
            DependencyService.Register<IPlatformService, Services.CxAndroidPlatformService>();
            LoadApplication(new App());
        }
    }
}
