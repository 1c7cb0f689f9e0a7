// Stand-in for Android's OS services (Mono.Android: Android.OS, Android.Provider, Android.Util), only the
// members the app and the Forms backend call. The main thread runs a Looper, whose SynchronizationContext
// lets awaits there come back to it; Log writes to the console as logcat lines.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public enum BuildVersionCodes { M = 23, N = 24, O = 26, Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";

        // External storage is this machine's disk: mounted wherever the folder exists.
        public static string GetExternalStorageState(Java.IO.File path) => Directory.Exists(path.AbsolutePath) ? MediaMounted : "unknown";
    }

    public interface IBinder
    {
    }

    public class Bundle : Java.Lang.Object
    {
    }

    public sealed class Looper
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        [ThreadStatic] static Looper current;

        public static Looper MainLooper { get; private set; }

        public static Looper MyLooper() => current;

        public static void PrepareMainLooper() => MainLooper = current = new Looper();

        internal bool Post(Action action)
        {
            try
            {
                queue.Add(action);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        // Runs the callbacks posted to this thread's looper until Quit. An exception that escapes one ends the
        // loop, as it ends the app on a device.
        public static void Loop()
        {
            Looper looper = current;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(looper));
            foreach (Action action in looper.queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Util.Log.Error("AndroidRuntime", "FATAL EXCEPTION: main\n{0}", e);
                    throw;
                }
            }
        }

        public void Quit() => queue.CompleteAdding();

        class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper) => this.looper = looper;

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (current == looper)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    looper.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler
    {
        readonly Looper looper;

        public Handler(Looper looper) => this.looper = looper;

        public Looper Looper => looper;

        public bool Post(Action action) => looper.Post(action);

        public bool PostDelayed(Action action, long delayMillis)
        {
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => looper.Post(action));
            return true;
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            // ANDROID_ID: 64 bits in hex, stable for this app on this machine.
            public static string GetString(Content.ContentResolver resolver, string name)
            {
                if (name != AndroidId)
                    return null;
                using (SHA256 sha = SHA256.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(System.Environment.MachineName + "/" + App.Application.Context?.PackageName));
                    return BitConverter.ToString(hash, 0, 8).Replace("-", "").ToLowerInvariant();
                }
            }
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        static int Write(char priority, string tag, string msg)
        {
            string line = $"{DateTime.Now:HH:mm:ss.fff} {priority}/{tag}: {msg}";
            Console.WriteLine(line);
            return line.Length;
        }

        public static int Info(string tag, string msg) => Write('I', tag, msg);
        public static int Info(string tag, string format, params object[] args) => Write('I', tag, string.Format(format, args));
        public static int Warn(string tag, string msg) => Write('W', tag, msg);
        public static int Warn(string tag, string format, params object[] args) => Write('W', tag, string.Format(format, args));
        public static int Error(string tag, string msg) => Write('E', tag, msg);
        public static int Error(string tag, string format, params object[] args) => Write('E', tag, string.Format(format, args));
        public static int Debug(string tag, string msg) => Write('D', tag, msg);
        public static int Debug(string tag, string format, params object[] args) => Write('D', tag, string.Format(format, args));
    }
}
