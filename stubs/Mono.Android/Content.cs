// Stand-in for Android's content framework (Mono.Android: Android.Content, Android.Content.PM,
// Android.Content.Res, Android.Manifest), only the members the app calls. The app's package is the folder
// of its assembly: the AndroidManifest.xml there and its Resources folder (values/strings.xml, drawable/).
// The app's files live in its data folder (ActivityThread.DataFolder).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        public string PackageName => (string)ActivityThread.Manifest?.Attribute("package");

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public Res.Resources Resources { get; } = new Res.Resources();

        // The app's folder on external storage for files of the given type (null: its root); made when asked.
        public Java.IO.File GetExternalFilesDir(string type)
        {
            string dir = Path.Combine(ActivityThread.DataFolder, "files", type ?? "");
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        // Nothing is installed here to handle an intent: it is logged, as the activity manager does.
        public void StartActivity(Intent intent) => Util.Log.Info("ActivityManager", "START {0}", intent);

        public ComponentName StartForegroundService(Intent service) => ActivityThread.StartService(service);

        public ComponentName StartService(Intent service) => ActivityThread.StartService(service);

        public bool StopService(Intent service) => ActivityThread.StopService(service.Component);

        public Java.Lang.Object GetSystemService(string name) => name == NotificationService ? new NotificationManager() : null;
    }

    public class ContentResolver
    {
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Type component) => ClassName = component.FullName;

        public string ClassName { get; }
    }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 0x1, NewTask = 0x10000000 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionInstallPackage = "android.intent.action.INSTALL_PACKAGE";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraNotUnknownSource = "android.intent.extra.NOT_UNKNOWN_SOURCE";
        public const string ExtraReturnResult = "android.intent.extra.RETURN_RESULT";

        string action, type;
        Net.Uri data;
        ActivityFlags flags;
        readonly System.Collections.Generic.Dictionary<string, object> extras = new System.Collections.Generic.Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(Context packageContext, Type type) => Component = type;

        internal Type Component { get; }

        public Intent SetAction(string action) { this.action = action; return this; }
        public Intent SetDataAndType(Net.Uri data, string type) { this.data = data; this.type = type; return this; }
        public Intent AddFlags(ActivityFlags flags) { this.flags |= flags; return this; }
        public Intent PutExtra(string name, bool value) { extras[name] = value; return this; }

        public override string ToString() => $"act={action} dat={data} typ={type} flg={flags} extras={string.Join(",", extras.Keys)}";
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        // The app's Resource ids (Resource.Designer.cs) name its resources, as the compiled resource table does.
        internal static string GetResourceName(int id)
        {
            Type resource = ActivityThread.App.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("String") != null);
            foreach (Type type in resource.GetNestedTypes())
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (field.IsLiteral && field.FieldType == typeof(int) && (int)field.GetRawConstantValue() == id)
                        return type.Name.ToLowerInvariant() + "/" + field.Name;
            throw new NotFoundException($"Resource ID #0x{id:x}");
        }

        public string GetString(int id)
        {
            string name = GetResourceName(id);
            XElement value = XElement.Load(Path.Combine(ActivityThread.AppFolder, "Resources", "values", "strings.xml"))
                .Elements("string").FirstOrDefault(e => "string/" + (string)e.Attribute("name") == name);
            return value?.Value ?? throw new NotFoundException($"String resource ID #0x{id:x}");
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
