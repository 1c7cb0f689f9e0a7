// Stand-in for Xamarin.Essentials (its Android implementation can't be had here; the netstandard
// build throws). Only the members the project calls. Preferences persist to a file in the app's data
// folder (the Android stand-in's); the device values are this machine's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static string AppDataFolder => Android.App.ActivityThread.DataFolder;

        static string FilePath => Path.Combine(AppDataFolder, "preferences.xml");
        static readonly object sync = new object();

        static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (XElement e in XElement.Load(FilePath).Elements("entry"))
                    values[(string)e.Attribute("key")] = e.Value;
            return values;
        }

        static string Get(string key) { lock (sync) { return Load().TryGetValue(key, out string v) ? v : null; } }

        static void Set(string key, object value)
        {
            lock (sync)
            {
                Dictionary<string, string> values = Load();
                values[key] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                Directory.CreateDirectory(AppDataFolder);
                new XElement("preferences", values.Select(kv => new XElement("entry", new XAttribute("key", kv.Key), kv.Value))).Save(FilePath);
            }
        }

        public static string Get(string key, string defaultValue) => Get(key) ?? defaultValue;
        public static bool Get(string key, bool defaultValue) => Get(key) is string v ? bool.Parse(v) : defaultValue;
        public static DateTime Get(string key, DateTime defaultValue) => Get(key) is string v ? DateTime.FromBinary(long.Parse(v)) : defaultValue;
        public static void Set(string key, string value) => Set(key, (object)value);
        public static void Set(string key, bool value) => Set(key, (object)value);
        public static void Set(string key, DateTime value) => Set(key, (object)value.ToBinary());
    }

    public static class AppInfo
    {
        // The app is the assembly whose activity called Platform.Init; before that the entry assembly.
        internal static Assembly App = Assembly.GetEntryAssembly();
        // The app's label, as its manifest's <application> gives it.
        public static string Name => (string)Android.App.ActivityThread.Manifest?.Element("application")?.Attribute(Android.App.ActivityThread.AndroidNs + "label");
        public static string PackageName => Platform.AppContext.PackageName;
        public static Version Version => App.GetName().Version;
        public static string VersionString => Version.ToString(3);
    }

    public static class Platform
    {
        public static Android.Content.Context AppContext => Android.App.Application.Context;

        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle) => AppInfo.App = activity.GetType().Assembly;
    }

    public static class Permissions
    {
        public static bool IsDeclaredInManifest(string permission) => Android.App.ActivityThread.IsDeclared(permission);
    }

    public static class VersionTracking
    {
        public static void Track() { }
        public static string CurrentVersion => AppInfo.VersionString;
    }

    public enum DeviceType { Unknown, Physical, Virtual }

    public static class DeviceInfo
    {
        public static string Manufacturer => "Linux";
        public static string Model => Environment.MachineName;
        public static string Name => Environment.MachineName;
        public static string VersionString => Environment.OSVersion.Version.ToString();
        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public enum BatteryState { Unknown, Charging, Discharging, Full, NotCharging, NotPresent }

    public static class Battery
    {
        // What the battery reports; a run or a test sets it. Default: full, on external power.
        public static double ChargeLevel { get; set; } = 1.0;
        public static BatteryState State { get; set; } = BatteryState.Full;
    }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    public static class Flashlight
    {
        public static Task TurnOnAsync() => Task.CompletedTask;
        public static Task TurnOffAsync() => Task.CompletedTask;
    }

    public static class Launcher
    {
        // The URIs opened, in order; each is also printed.
        public static List<string> Opened { get; } = new List<string>();

        public static Task OpenAsync(string uri)
        {
            Opened.Add(uri);
            Console.WriteLine($"Launcher: open {uri}");
            return Task.CompletedTask;
        }
    }
}
