using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

// The app keeps static state, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mFAP.Tests
{
    // Starts the app as the launcher does (stubs/Launcher: ActivityThread.Main with mFAP.Droid, which creates
    // MainActivity and calls its OnCreate), on a main thread of its own, in its own app data folder.
    public sealed class AppHarness : IDisposable
    {
        static readonly string[] StaticStateOf =
            { "ObvaZo.Mobile.CxPool", "mFAP", "mFAP.Droid", "Mono.Android", "Xamarin.Essentials", "Acr.UserDialogs", "Xamarin.Forms.Platform.Android" };
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        readonly Thread main;
        readonly Queue<object> answers = new Queue<object>();
        readonly LogCapture log;
        Exception fatal;

        public string DataFolder { get; }

        // The alerts and action sheets shown, in order.
        public List<object> Shown { get; } = new List<object>();

        public string Log => log.Text;

        // A new app data folder, or the one of an earlier start to start again on its data.
        public static async Task<AppHarness> Start(string dataFolder = null)
        {
            var harness = new AppHarness(dataFolder ?? Directory.CreateTempSubdirectory("mfap-").FullName);
            await harness.OnMain(() => { });
            return harness;
        }

        AppHarness(string dataFolder)
        {
            DataFolder = dataFolder;
            Environment.SetEnvironmentVariable("MFAP_APPDATA", dataFolder);
            ResetStaticState();
            log = LogCapture.Install();
            PopupManager.AnswerAlert = alert => (bool)Next(alert, false);
            PopupManager.AnswerActionSheet = sheet => (string)Next(sheet, sheet.Cancel);
            main = new Thread(() =>
            {
                try { ActivityThread.Main(Assembly.Load("mFAP.Droid")); }
                catch (Exception e) { fatal = e; }
            }) { IsBackground = true };
            main.Start();
            if (!SpinWait.SpinUntil(() => Droid.MainActivity.Instance != null || fatal != null || !main.IsAlive, Timeout))
                throw new TimeoutException("MainActivity was not created");
        }

        object Next(object shown, object cancel)
        {
            lock (answers)
            {
                Shown.Add(shown);
                return answers.Count > 0 ? answers.Dequeue() : cancel;
            }
        }

        // The next alerts and action sheets get these answers in turn (true/false for an alert, a button for a
        // sheet); after them, each is cancelled.
        public void Answer(params object[] next)
        {
            lock (answers)
                foreach (object answer in next)
                    answers.Enqueue(answer);
        }

        public Task OnMain(Action action) => OnMain(() => { action(); return Task.FromResult(0); });

        public Task OnMain(Func<Task> action) => OnMain(async () => { await action(); return 0; });

        public Task<T> OnMain<T>(Func<T> func) => OnMain(() => Task.FromResult(func()));

        // Runs on the app's main thread and waits for the result.
        public async Task<T> OnMain<T>(Func<Task<T>> func)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(async () =>
            {
                try { done.SetResult(await func()); }
                catch (Exception e) { done.SetException(e); }
            });
            DateTime end = DateTime.Now + Timeout;
            while (await Task.WhenAny(done.Task, Task.Delay(100)) != done.Task)
            {
                if (fatal != null)
                    throw new Exception("The app crashed", fatal);
                if (!main.IsAlive)
                    throw new InvalidOperationException("The app has ended");
                if (DateTime.Now > end)
                    throw new TimeoutException("The main thread did not finish the action");
            }
            return await done.Task;
        }

        // Goes to a Shell route and gives the page shown there.
        public Task<Page> GoTo(string route) => OnMain(async () =>
        {
            await Shell.Current.GoToAsync(route);
            await Task.Yield();   // the page is made on the looper's next turn, as by the renderer
            return Shell.Current.CurrentPage;
        });

        public async Task WaitForLog(string text)
        {
            DateTime end = DateTime.Now + Timeout;
            while (!Log.Contains(text))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Not logged: " + text);
                await Task.Delay(100);
            }
        }

        public void Dispose()
        {
            StopPageTimers();
            ActivityThread.Quit();
            main.Join(Timeout);
            // The sync service's timer is disposed without waiting for its callbacks: its last run of the sync
            // job may still be going, and no later start may share the database with it.
            FieldInfo running = typeof(ObvaZo.Mobile.CxPool.CxSync.BackgroundJob).GetField("backgroundJobRunning", BindingFlags.Static | BindingFlags.NonPublic);
            SpinWait.SpinUntil(() => !(bool)running.GetValue(null), Timeout);
            log.Dispose();
        }

        // The end of the process also ends the timers of its pages (the authenticator's renews its password every
        // second, reading the database, while it thinks itself shown).
        static void StopPageTimers()
        {
            IEnumerable<Page> pages = Shell.Current?.Items.SelectMany(item => item.Items).SelectMany(section => section.Items)
                .Select(content => ((IShellContentController)content).Page).Where(page => page != null) ?? Enumerable.Empty<Page>();
            foreach (Page page in pages)
                foreach (FieldInfo field in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(Timer)))
                    using (var done = new ManualResetEvent(false))
                        if ((field.GetValue(page) as Timer)?.Dispose(done) == true)
                            done.WaitOne(Timeout);
        }

        // The static fields of the app and its stand-ins as a new process has them, taken when the tests load.
        static List<(FieldInfo Field, object Value)> initialState;

        [ModuleInitializer]
        internal static void SaveInitialState()
            => initialState = StaticFields().Where(f => !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

        static IEnumerable<FieldInfo> StaticFields()
            => from name in StaticStateOf
               from type in Assembly.Load(name).GetTypes()
               where !type.ContainsGenericParameters
               from field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
               where !field.IsLiteral
               select field;

        // Back to the state of a new process: the static fields as they were (timers stopped, collections emptied).
        static void ResetStaticState()
        {
            foreach ((FieldInfo field, object value) in initialState)
            {
                (field.GetValue(null) as Timer)?.Dispose();
                field.SetValue(null, value);
            }
            foreach (FieldInfo field in StaticFields().Where(f => f.IsInitOnly))
                field.FieldType.GetMethod("Clear", Type.EmptyTypes)?.Invoke(field.GetValue(null), null);
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            // A new process holds no pooled database connections (to a file deleted since, say).
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        }

        // Keeps what the app writes to the console (its log), and still writes it there.
        sealed class LogCapture : TextWriter
        {
            readonly TextWriter console;
            readonly StringBuilder text = new StringBuilder();

            LogCapture(TextWriter console) => this.console = console;

            public static LogCapture Install()
            {
                var capture = new LogCapture(Console.Out);
                Console.SetOut(capture);
                return capture;
            }

            public string Text { get { lock (text) return text.ToString(); } }

            public override Encoding Encoding => console.Encoding;

            public override void Write(char value)
            {
                lock (text)
                    text.Append(value);
                console.Write(value);
            }

            public override void Write(string value)
            {
                lock (text)
                    text.Append(value);
                console.Write(value);
            }

            protected override void Dispose(bool disposing) => Console.SetOut(console);
        }
    }
}
