// Stand-in for Android's app framework (Mono.Android, namespace Android.App): the Application, activities,
// services and notifications, only the members the app calls. ActivityThread plays the OS's part, as the
// process's main thread does on a device: it creates the Application and the activity marked MainLauncher,
// calls its OnCreate and runs the main looper until the app finishes (FinishAffinity) or is stopped.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    public class Application : Context
    {
        // The application's context: the Application object, never an activity.
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        internal void PerformDestroy() => OnDestroy();

        // Finishes this activity and those below it in its task; the app ends when none is left.
        public void FinishAffinity() => ActivityThread.Post(() => ActivityThread.Finish(this));
    }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public enum StopForegroundFlags { Remove = 1, Detach = 2 }

    public abstract class Service : Context
    {
        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public virtual void OnDestroy()
        {
        }

        public void StartForeground(int id, Notification notification)
        {
            // A foreground service must show a valid notification: a known small icon and, from API 26, a channel.
            string icon = Content.Res.Resources.GetResourceName(notification.SmallIcon);
            if ((int)Build.VERSION.SdkInt >= 26 && !NotificationManager.Channels.Contains(notification.ChannelId))
                throw new InvalidOperationException("Bad notification for startForeground: invalid channel " + notification.ChannelId);
            Log.Info("ActivityManager", "Foreground service {0}: notification {1} \"{2}\" ({3})", GetType().Name, id, notification.Text, icon);
        }

        public void StopForeground(StopForegroundFlags flags) => Log.Info("ActivityManager", "Foreground service {0} stopped ({1})", GetType().Name, flags);

        public void StopForeground(bool removeNotification) => StopForeground(removeNotification ? StopForegroundFlags.Remove : StopForegroundFlags.Detach);

        public void StopSelf() => ActivityThread.StopService(GetType());
    }

    public class Notification
    {
        internal string Text, ChannelId;
        internal int SmallIcon;
        internal bool Ongoing;

        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId) => notification.ChannelId = channelId;

            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetOngoing(bool ongoing) { notification.Ongoing = ongoing; return this; }
            public Notification Build() => notification;
        }
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
        public string Description { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly HashSet<string> Channels = new HashSet<string>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (Channels)
                Channels.Add(channel.Id);
        }
    }

    public static class ActivityThread
    {
        static readonly List<Activity> activities = new List<Activity>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static int startId;

        // The installed app: its assembly (the activities, services and Resource ids), and beside it the
        // AndroidManifest.xml and the Resources folder.
        internal static Assembly App { get; private set; }
        internal static string AppFolder => Path.GetDirectoryName(App.Location);
        internal static XElement Manifest { get; private set; }
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        internal static bool IsDeclared(string permission)
            => Manifest != null && Manifest.Elements("uses-permission").Any(e => (string)e.Attribute(AndroidNs + "name") == permission);

        // The app's data folder on this machine: MFAP_APPDATA, else the user's local application data.
        internal static string DataFolder => System.Environment.GetEnvironmentVariable("MFAP_APPDATA")
            ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "mFAP");

        // Runs the app on the calling thread, which becomes its main thread, until the app finishes or Quit.
        public static void Main(Assembly app)
        {
            if (!Trace.Listeners.OfType<LogcatTraceListener>().Any())
                Trace.Listeners.Add(new LogcatTraceListener());
            App = app;
            Manifest = XElement.Load(Path.Combine(AppFolder, "AndroidManifest.xml"));
            activities.Clear();
            services.Clear();
            Looper.PrepareMainLooper();
            Application.Context = new Application();
            Log.Info("ActivityManager", "Start proc {0}, data folder {1}", Application.Context.PackageName, DataFolder);
            Type launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Post(() =>
            {
                var activity = (Activity)Activator.CreateInstance(launcher);
                activities.Add(activity);
                activity.PerformCreate(null);
                Log.Info("ActivityManager", "Displayed {0}/{1}", Application.Context.PackageName, launcher.FullName);
            });
            Looper.Loop();
        }

        // Ends the app as the OS does when its task is removed: its services and activities are destroyed.
        public static void Quit() => Post(() =>
        {
            foreach (Type service in services.Keys.ToList())
                DestroyService(service);
            foreach (Activity activity in activities.ToList())
                Finish(activity);
            Looper.MainLooper.Quit();
        });

        internal static void Post(Action action) => new Handler(Looper.MainLooper).Post(action);

        internal static void Finish(Activity activity)
        {
            if (activities.Remove(activity))
                activity.PerformDestroy();
            if (activities.Count == 0)
                Looper.MainLooper.Quit();
        }

        // Services are created once per class and called on the main thread, as on a device.
        internal static ComponentName StartService(Intent intent)
        {
            if (intent.Component?.GetCustomAttribute<ServiceAttribute>() == null)
            {
                Log.Warn("ActivityManager", "Unable to start service {0}: not found", intent.Component);
                return null;
            }
            Post(() =>
            {
                if (!services.TryGetValue(intent.Component, out Service service))
                {
                    services[intent.Component] = service = (Service)Activator.CreateInstance(intent.Component);
                    Log.Info("ActivityManager", "Service {0} created", intent.Component.Name);
                }
                service.OnStartCommand(intent, 0, ++startId);
            });
            return new ComponentName(intent.Component);
        }

        internal static bool StopService(Type component)
        {
            if (component == null || !services.ContainsKey(component))
                return false;
            Post(() => DestroyService(component));
            return true;
        }

        static void DestroyService(Type component)
        {
            if (services.TryGetValue(component, out Service service) && services.Remove(component))
            {
                service.OnDestroy();
                Log.Info("ActivityManager", "Service {0} destroyed", component.Name);
            }
        }

        // Trace output goes to the log, as it does on a device.
        class LogcatTraceListener : TraceListener
        {
            public override void Write(string message) => Console.Write(message);
            public override void WriteLine(string message) => Log.Debug("Trace", message);
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Brings the ids of library resources in line with the app's; this app's libraries have none.
        public static void UpdateIdValues()
        {
        }
    }
}
