// Stand-in for Xamarin.Forms' Android backend (Xamarin.Forms.Platform.Android), which can't be had here: a
// headless one. Forms.Init sets up the platform services (the main thread's looper as dispatcher, timers,
// named sizes, RuntimePlatform "Android") and the system resources; LoadApplication shows the app's pages
// as the renderers would (they are enabled for the platform and get Appearing/Disappearing), but nothing is
// drawn. Alerts and action sheets of a shown page are written to the log and answered through PopupManager's
// handlers.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Log = Android.Util.Log;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(global::Android.Content.Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;

        Page CurrentPage => application.MainPage?.Navigation.ModalStack.LastOrDefault() ?? application.MainPage;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            PopupManager.Subscribe(this);
            application.DescendantAdded += (sender, e) => Enable(e.Element);
            application.PageAppearing += (sender, page) => Log.Info("Forms", "Page shown: {0}", page.GetType().FullName);
            application.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    application.MainPage?.SendDisappearing();
            };
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(application.MainPage);
            };
            application.ModalPushing += (sender, e) => CurrentPage?.SendDisappearing();
            application.ModalPushed += (sender, e) => Show(e.Modal);
            application.ModalPopping += (sender, e) => e.Modal.SendDisappearing();
            application.ModalPopped += (sender, e) => CurrentPage?.SendAppearing();
            Show(application.MainPage);
            application.SendStart();
        }

        protected override void OnDestroy()
        {
            PopupManager.Unsubscribe(this);
            base.OnDestroy();
        }

        static void Show(Page page)
        {
            if (page is Shell shell)
            {
                // As the renderer's fragment transaction: the newly shown content is made on the next turn of the looper.
                shell.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Shell.CurrentState))
                        Device.BeginInvokeOnMainThread(() => Realize(shell));
                };
                Realize(shell);
            }
            Enable(page);
            page.SendAppearing();
        }

        // The shell's renderer makes the page of the shown ShellContent.
        static void Realize(Shell shell)
        {
            if (shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
                content.GetOrCreateContent();
        }

        // A renderer enables its element for the platform; then DisplayAlert and layout reach the platform.
        static void Enable(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
                Enable(child);
        }
    }

    public static class PopupManager
    {
        // The user's answer to an alert: true for its accept button. By default the alert is cancelled.
        public static Func<AlertArguments, bool> AnswerAlert { get; set; } = alert => false;

        // The user's choice in an action sheet: one of its buttons, or null. By default it is cancelled.
        public static Func<ActionSheetArguments, string> AnswerActionSheet { get; set; } = sheet => sheet.Cancel;

        // As Android's backend, only a page still in the shown app (reached from the Application through its
        // parents) shows its popup; one of a page no longer shown never appears and its task stays pending.
        static void Shown(Page page, Action popup)
        {
            Element element = page;
            while (element != null && !(element is Application))
                element = element.Parent;
            if (element != null)
                new Handler(Looper.MainLooper).Post(popup);
        }

        internal static void Subscribe(object owner)
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(owner, Page.AlertSignalName, (page, alert) => Shown(page, () =>
            {
                Log.Info("Alert", "{0}: {1} [{2}] [{3}]", alert.Title, alert.Message, alert.Accept, alert.Cancel);
                bool answer = AnswerAlert(alert);
                Log.Info("Alert", "answered {0}", answer ? alert.Accept : alert.Cancel);
                alert.SetResult(answer);
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(owner, Page.ActionSheetSignalName, (page, sheet) => Shown(page, () =>
            {
                Log.Info("ActionSheet", "{0}: [{1}] [{2}] [{3}]", sheet.Title, string.Join("] [", sheet.Buttons), sheet.Destruction, sheet.Cancel);
                string answer = AnswerActionSheet(sheet);
                Log.Info("ActionSheet", "answered {0}", answer);
                sheet.SetResult(answer);
            }));
        }

        internal static void Unsubscribe(object owner)
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(owner, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(owner, Page.ActionSheetSignalName);
        }
    }

    class AndroidPlatformServices : IPlatformServices
    {
        readonly Handler handler = new Handler(Looper.MainLooper);

        public bool IsInvokeRequired => Looper.MyLooper() != Looper.MainLooper;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => handler.Post(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
            => handler.PostDelayed(() => { if (callback()) StartTimer(interval, callback); }, (long)interval.TotalMilliseconds);

        public Ticker CreateTicker() => new AnimationsOffTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 18;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => Log.Info("Forms", "Open {0}", uri);

        public void QuitApplication() => Log.Error("Forms", "Application.Quit() is not supported on Android");

        // Nothing is drawn, so native views have no size of their own.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    // As with the device's animations turned off: an animation goes straight to its end.
    class AnimationsOffTicker : Ticker
    {
        public override bool SystemEnabled => false;
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
