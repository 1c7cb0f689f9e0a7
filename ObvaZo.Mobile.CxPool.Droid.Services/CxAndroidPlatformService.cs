/*
 * Supplies the Android-side platform services for a Xamarin.Forms app: storage-permission checks,
 * a device identifier, logcat wrappers, database and download paths, screenshots, beeps, APK
 * installation and control of a foreground sync service. Several methods act through
 * MainActivity.Instance, so they need that activity to exist. RequestDownloadAndInstallPermission
 * records its outcome in a flag that GetHasDownloadAndInstallPermission reads back.
 * StartCxSyncForegroundService launches CxSyncService, which posts an ongoing notification and
 * then calls the shared background job on a timer every second until the service is stopped and
 * destroyed.
 */
using System;
using System.Threading;
using System.IO;

using Xamarin.Essentials;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Android.Provider;

using Android.Util;

using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Core.Content.PM;

using Android;
using Android.Content.PM;
using Android.Media;

using Android.Net;
using Java.IO;

using ObvaZo.Mobile.CxPool.CxSync;
using Xamarin.Forms;
using Android.Views.InputMethods;

namespace ObvaZo.Mobile.CxPool.Droid.Services
{
    public class CxAndroidPlatformService
    {
        /// <summary>
        /// Starts false and is set true here only when the device is below Android M or both
        /// storage permissions are already granted; the public setter lets other code record a
        /// later grant.
        /// </summary>
        bool m_fHasDownloadAndInstallPermission = false;
        public bool GetHasDownloadAndInstallPermission()
        {
            return m_fHasDownloadAndInstallPermission;
        }
        public void SetHasDownloadAndInstallPermission(bool fHasPermission)
        {
            m_fHasDownloadAndInstallPermission = fHasPermission;
        }

        /// <summary>
        /// Checks the manifest declarations first; if either is missing, it logs, shows an error
        /// and leaves the flag unchanged. Any exception inside the try is caught and ignored, also
        /// leaving the flag as it was.
        /// </summary>
        public void RequestDownloadAndInstallPermission()
        {
            bool isReadDeclared = Permissions.IsDeclaredInManifest(Manifest.Permission.ReadExternalStorage);
            bool isWriteDeclared = Permissions.IsDeclaredInManifest(Manifest.Permission.WriteExternalStorage);

            if (isReadDeclared == false || isWriteDeclared == false)
            {
                string strLogRequestDownloadAndInstallPermission = "Wrong/Invalid Permission settings in manifest!";
                // Passing null as the params array makes args null, so LogError logs the message
                // text as is.
                LogError("RequestDownloadAndInstallPermission", strLogRequestDownloadAndInstallPermission, null);
                CxCommon.ShowError(strLogRequestDownloadAndInstallPermission);
                return;
            }

            try
            {
                Context ctx = Android.App.Application.Context;
                string strPackageName = AppInfo.PackageName;

                // M is API 23, where runtime permission prompts began; below it, manifest
                // permissions are granted at install.
                bool isSdkAtLeastM = Build.VERSION.SdkInt >= BuildVersionCodes.M;
                if (!isSdkAtLeastM)
                {
                    SetHasDownloadAndInstallPermission(true);
                    return;
                }

                if (isSdkAtLeastM)
                {
                    bool isReadGranted = ContextCompat.CheckSelfPermission(ctx, Manifest.Permission.ReadExternalStorage) == Permission.Granted;
                    bool isWriteGranted = ContextCompat.CheckSelfPermission(ctx, Manifest.Permission.WriteExternalStorage) == Permission.Granted;

                    if (isReadGranted && isWriteGranted)
                    {
                        SetHasDownloadAndInstallPermission(true);
                        return;
                    }

                    String[] permissions = new String[] { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage };
                    // The result comes back to the activity with this request code, and the
                    // flag is only set when permissions are already granted.
                    AndroidX.Core.App.ActivityCompat.RequestPermissions(MainActivity.Instance, permissions, CxCommon.PermissionrequestCode_DownloadAndInstall);
                }
            }
            catch (Exception ex)
            { 
            }
        }

        /// <summary>
        /// Joins manufacturer, model and the upper-cased Android ID with single spaces, e.g. "Maker
        /// Model 9F3C...", so the hex part always has the same case.
        /// </summary>
        public string GetUniqueDeviceID()
        {
            string strDeviceModel = DeviceInfo.Model;
            string strDeviceManufacturer = DeviceInfo.Manufacturer;
            string androidID = Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
            return strDeviceManufacturer + " " + strDeviceModel + " " + androidID.ToUpper();
        }

        /// <summary>
        /// When args is null, the message goes to logcat as is, so braces in it are never read as
        /// format placeholders; otherwise it is formatted with args.
        /// </summary>
        public void LogInfo(string tag, string format, params object[] args)
        {
            if (args == null)
                Log.Info(tag, format);
            else
                Log.Info(tag, format, args);
        }

        /// <summary>
        /// Same null-args rule as LogInfo, at warning level.
        /// </summary>
        public void LogWarn(string tag, string format, params object[] args)
        {
            if (args == null)
                Log.Warn(tag, format);
            else
                Log.Warn(tag, format, args);
        }

        public void LogError(string tag, string format, params object[] args)
        {
            if (args == null)
                Log.Error(tag, format);
            else
                Log.Error(tag, format, args);
        }

        public void LogDebug(string tag, string format, params object[] args)
        {
            if (args == null)
                Log.Debug(tag, format);
            else
                Log.Debug(tag, format, args);
        }

        /// <summary>
        /// Takes the fallback path from the registered IPlatformService first. If the app's
        /// external files directory is mounted, it swaps "/files" for "/db", e.g.
        /// ".../Android/data/pkg/files" becomes ".../Android/data/pkg/db", and creates that
        /// directory if needed. Any exception returns the fallback.
        /// </summary>
        public string GetDBExternalStorageDirectory()
        {
            string documentsPath = DependencyService.Get<IPlatformService>().GetDatabaseDirectory();
            try
            {
                if (Android.OS.Environment.MediaMounted.Equals(Android.OS.Environment.GetExternalStorageState(Platform.AppContext.GetExternalFilesDir(null))))
                {
                    string dbStoragePath = Platform.AppContext.GetExternalFilesDir(null).AbsolutePath;
                    // Replace changes every "/files" in the path, not only the last segment.
                    dbStoragePath = dbStoragePath.Replace("/files", "/db");
                    if (!Directory.Exists(dbStoragePath))
                        Directory.CreateDirectory(dbStoragePath);
                    return dbStoragePath;
                }
            }
            catch (Exception ex)
            {
                return documentsPath;
            }
            return documentsPath;
        }

        public string GetDatabaseDirectory()
        {
            // The app-private local data folder; its path is logged under the "CxDB" tag.
            string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            LogInfo("CxDB", "DatabaseDirectory: {0}", documentsPath);
            return documentsPath;
        }

        public void CloseApplication()
        {
            // Finishes this activity and every activity below it in the task that shares its
            // affinity.
            MainActivity.Instance.FinishAffinity();
        }

        public bool RebootDevice()
        {
            return false;
        }

        /// <summary>
        /// Returns null when no activity exists. Otherwise it draws the window's decor view into an
        /// ARGB_8888 bitmap of the same size and returns it as PNG bytes.
        /// </summary>
        public byte[] MakeScreenshotSync()
        {
            MainActivity mainActivity = MainActivity.Instance;
            if (mainActivity == null)
                return null;
            Android.Views.View view = mainActivity.Window.DecorView;
            using (Bitmap screenshot = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888))
            {
                Canvas canvas = new Canvas(screenshot);
                view.Draw(canvas);

                using (var pngStream = new MemoryStream())
                {
                    // PNG is lossless, so the quality value 90 is ignored.
                    screenshot.Compress(Bitmap.CompressFormat.Png, 90, pngStream);
                    return pngStream.ToArray();
                }
            }
        }

        /// <summary>
        /// BeepType.OK plays a 300 ms pip; any other value plays a 600 ms error tone. Exceptions
        /// are swallowed, so a failed beep is silent.
        /// </summary>
        public void Beep(BeepType beepType)
        {
            try
            {
                // Volume 100 is the maximum for ToneGenerator. The generator is released once the
                // tone has played.
                ToneGenerator tg = new ToneGenerator(Android.Media.Stream.Music, 100);
                if (beepType.Equals(BeepType.OK))
                {
                    tg.StartTone(Tone.SupPip, 300);
                }
                else
                {
                    tg.StartTone(Tone.SupError, 600);
                }
                // The release runs 1000 ms later on a continuation, after even the 600 ms error
                // tone ends; the method itself returns right away.
                System.Threading.Tasks.Task.Delay(1000).ContinueWith(t => tg.Release());
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The app-specific external files directory, which needs no storage permission from API 19
        /// on.
        /// </summary>
        public string GetPackageDownloadPath()
        {
            GetHasDownloadAndInstallPermission();
            return Platform.AppContext.GetExternalFilesDir(null).AbsolutePath;
        }

        /// <summary>
        /// Returns false if the file does not exist. True only means the installer activity was
        /// started, not that the install finished. Exceptions go to CxCommon.HandleError and return
        /// false.
        /// </summary>
        public bool InstallPackage(string strPackageFile)
        {
            if (!System.IO.File.Exists(strPackageFile))
                return false;

            GetHasDownloadAndInstallPermission();
            try
            {
                Context ctx = Android.App.Application.Context;
                // FileProvider.GetUriForFile throws unless a provider with this authority is
                // declared and its paths cover the file.
                string strFileProviderAuthority = AppInfo.PackageName + ".fileprovider";
                Java.IO.File filePackage = new Java.IO.File(strPackageFile);

                Intent promptInstallIntent = new Intent();
                Android.Net.Uri apkUri = null;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    // the new package install action: start activity to install the *.apk package
                    promptInstallIntent.SetAction(Intent.ActionInstallPackage);
                    apkUri = FileProvider.GetUriForFile(ctx, strFileProviderAuthority, filePackage);
                }
                else
                {
                    // the old view action for package install
                    promptInstallIntent.SetAction(Intent.ActionView);
                    apkUri = Android.Net.Uri.FromFile(filePackage);
                }

                // perform install on apk package
                promptInstallIntent.SetDataAndType(apkUri, "application/vnd.android.package-archive");
                // Lets the installer read the content URI without holding storage permission
                // itself.
                promptInstallIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                // Required because the activity is started from the application context, not from
                // an activity.
                promptInstallIntent.AddFlags(ActivityFlags.NewTask);
                promptInstallIntent.PutExtra(Intent.ExtraNotUnknownSource, true);
                promptInstallIntent.PutExtra(Intent.ExtraReturnResult, true);
                ctx.StartActivity(promptInstallIntent);
                return true;
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(ex);
            }
            return false;
        }

        public void ListAllDirectories()
        {
        }

        /// <summary>
        /// From API 26 (O) a background start must use StartForegroundService, and the service must
        /// then call StartForeground soon, which CxSyncService.OnStartCommand does first.
        /// </summary>
        public void StartCxSyncForegroundService()
        {
            Android.Content.Intent startServiceIntent = new Android.Content.Intent(MainActivity.Instance, typeof(CxSyncService));

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                MainActivity.Instance.StartForegroundService(startServiceIntent);
            }
            else
            {
                MainActivity.Instance.StartService(startServiceIntent);
            }
        }

        public void StopCxSyncForegroundService()
        {
            // Stopping the service leads to OnDestroy, which disposes the timer and removes the
            // notification.
            Android.Content.Intent stopIntent = new Android.Content.Intent(MainActivity.Instance, typeof(CxSyncService));
            MainActivity.Instance.StopService(stopIntent);
        }

        public void MakeWebRequest(string url, out string webResponse)
        {
            webResponse = string.Empty;
        }

        public void MakePutWebRequest(string url, byte[] dataBytes, int dataLen, out bool ok)
        {
            ok = false;
        }
    }

    /// <summary>
    /// A started, unbound service: OnBind returns null, so clients cannot bind to it.
    /// </summary>
    [Service]
    public class CxSyncService : Service
    {
        /// <summary>
        /// StartForeground needs a nonzero notification ID.
        /// </summary>
        static readonly int NOTIFICATION_ID = 1000;
        static readonly string CHANNEL_ID = "cxsync_notification";
        internal static readonly string COUNT_KEY = "count";
        System.Threading.Timer backgroundJobProcessingTimer = null;

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Notification notification = null;
            // Notification channels exist only from API 26, so older versions build the
            // notification without one.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                notification = new Notification.Builder(this)
                    .SetContentText(Resources.GetString(Resource.String.CxSyncIsRunningInBG))
                    .SetSmallIcon(Resource.Drawable.syncnotification)
                    .SetOngoing(true)
                    .Build();
            }
            else
            {
                CreateNotificationChannel();
                notification = new Notification.Builder(this, CHANNEL_ID)
                    .SetContentText(Resources.GetString(Resource.String.CxSyncIsRunningInBG))
                    .SetSmallIcon(Resource.Drawable.syncnotification)
                    .SetOngoing(true)
                    .Build();
            }
            // Promotes the service to the foreground before the timer starts, which satisfies the
            // StartForegroundService deadline on newer versions.
            StartForeground(NOTIFICATION_ID, notification);

            TimeSpan timerStartDelay = TimeSpan.FromSeconds(5);
            TimeSpan timerRepeatDelay = TimeSpan.FromSeconds(1);
            // Repeated start commands reuse the existing timer. The job first runs 5 s after the
            // first start, then every 1 s on thread-pool threads.
            if (backgroundJobProcessingTimer == null)
            {
                backgroundJobProcessingTimer = new System.Threading.Timer((e) =>
                {
                    ObvaZo.Mobile.CxPool.CxSync.CxSync.backgroundJob.BackgroundJobProcessing();
                }, null, timerStartDelay, timerRepeatDelay);
            }

            // Sticky asks the system to recreate the service after it is killed. The recreated
            // instance has a null timer field, so it starts a new timer.
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Creating a channel whose ID already exists makes no new channel; at most it updates the
        /// name and description.
        /// </summary>
        void CreateNotificationChannel()
        {
            string name = "Local Notifications";
            string description = "The notifications from local";
            NotificationChannel channel = new NotificationChannel(CHANNEL_ID, name, NotificationImportance.Default)
            {
                Description = description
            };

            NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        public override void OnDestroy()
        {
            // Clearing the field lets a later start of the service create a fresh timer.
            backgroundJobProcessingTimer.DisposeAsync();
            backgroundJobProcessingTimer = null;

            // StopForegroundFlags.Remove needs API 24; the older boolean overload with true also
            // removes the notification.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                StopForeground(StopForegroundFlags.Remove);
            else
                StopForeground(true);

            StopSelf();
        }
    }
}
