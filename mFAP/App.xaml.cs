/*
 * Boots the app and holds its shared static state. The constructor first prepares the sync engine,
 * creating or upgrading the local database and loading demo data only when sync initialises, then
 * builds the shell, applies the theme and starts a periodic check timer. The timer fires on a
 * thread-pool thread, and its work is gated by handleCheckTimer, which OnSleep and OnResume
 * toggle. Static helpers derive security rights, login state and version strings. Static
 * properties carry theme colours and search or selection values that pages read and write across
 * navigation.
 */
using ObvaZo.Mobile.CxPool;
using ObvaZo.Mobile.CxPool.CxSync;
using static ObvaZo.Mobile.CxPool.CxSync.BackgroundJob;
using mFAP.Classes;
using mFAP.Resx;
using mFAP.Services;
using mFAP.Themes;
using mFAP.ViewModels.Common;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace mFAP
{
    public partial class App : Application
    {
        /// <summary>
        /// Any existing timer is disposed first, so repeated calls never leave two timers firing.
        /// The first tick comes after 60 seconds and then every 600 seconds.
        /// </summary>
        protected void CreateCheckTimer()
        {
            handleCheckTimer = true;
            var firstCheck = TimeSpan.FromSeconds(60);
            var checkInterval = TimeSpan.FromSeconds(600);
            if (checkTimer != null)
            {
                checkTimer.Dispose();
                checkTimer = null;
            }
            if (checkTimer == null)
            {
                // System.Threading.Timer runs this callback on a thread-pool thread, not the UI
                // thread.
                checkTimer = new Timer((e) =>
                {
                    OnCheckTimer();
                }, null, firstCheck, checkInterval);
            }
        }

        /// <summary>
        /// Does nothing while the app is asleep. Otherwise it offers to close the app when sync
        /// reports pending installations, and it shows the power warning on every tick.
        /// </summary>
        protected void OnCheckTimer()
        {
            if (handleCheckTimer)
            {
                Trace.WriteLine($"OnTimer");

                if (CxSync.GetCxSync().GetSyncStatus() == ESyncStatus.InstallPending)
                {
                    // DisplayAlert must run on the UI thread. It returns true when the OK button
                    // is chosen, which then closes the application.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (await MainPage.DisplayAlert(AppResources.CxSync, AppResources.CxSyncStatusConnectionInstallationsPendingAskClose, AppResources.OK, AppResources.Cancel)) CxCommon.CloseApplication();
                    });
                }
                CxCommon.ShowSystemPowerWarning(MainPage);
            }
        }

        /// <summary>
        /// Record-level rights apply only when there is more than one mandant and the active user
        /// is not an administrator. With a single mandant the method returns false without checking
        /// the user.
        /// </summary>
        public static bool UseSecDataRight()
        {
            if (MandantService.MandantCount == 1) return false;
            return !CxSec.IsActiveUserAdministrator();
        }

        /// <summary>
        /// The timer keeps ticking while the app sleeps. Clearing the flag only makes each tick a
        /// no-op until OnResume sets it again.
        /// </summary>
        protected override void OnSleep()
        {
            Trace.WriteLine($"OnSleep");
            handleCheckTimer = false;
        }

        protected override void OnResume()
        {
            Trace.WriteLine($"OnResume");
            handleCheckTimer = true;
        }

        /// <summary>
        /// Replacing MainPage with a new shell discards the whole navigation stack. The static
        /// selection properties below are not reset here.
        /// </summary>
        public static void Logout()
        {
            CxSec.Logoff();
            Application.Current.MainPage = new AppShell();
        }

        /// <summary>
        /// When the lookup yields null, the method returns SEC_RIGHT_SET_MODIFY without any login.
        /// Only a non-null user value leads to AuthorizeAndAuthenticate.
        /// </summary>
        public static async Task<uint> AuthorizeAndAuthenticateCxSync(string pageGuid = "")
        {
            uint result = CxSec.SEC_RIGHT_SET_MODIFY;
            CxDatabase.DBLookup("1", "CxSecUser", "", out object curUserGuid);
            if (curUserGuid != null)
            {
                result = await AuthorizeAndAuthenticate(pageGuid);
            }
            return await Task.FromResult(result);
        }

        /// <summary>
        /// When no user is logged in, it waits for the login flow and returns the default
        /// SEC_RIGHT_SET_MODIFY. pageGuid is consulted only for an already logged-in user. A
        /// non-empty pageGuid that is not in Guid format makes new Guid throw FormatException.
        /// </summary>
        public static async Task<uint> AuthorizeAndAuthenticate(string pageGuid = "")
        {
            uint secRight = CxSec.SEC_RIGHT_SET_MODIFY;
            if (!IsUserLoggedIn)
            {
                await AppShell.LoginAsync();
            }
            else if (!string.IsNullOrEmpty(pageGuid))
            {
                secRight = CxSec.GetRight(new Guid(pageGuid));
            }
            return await Task.FromResult(secRight);
        }

        /// <summary>
        /// Uses the per-record right only when data rights apply and an instance is given.
        /// Otherwise it returns the fixed mask 16777215 (0xFFFFFF), with the low 24 bits set.
        /// </summary>
        public static uint GetRight(Guid entity, Guid instance)
        {
            uint right = 0;
            if (UseSecDataRight() && instance != Guid.Empty)
            {
                right = CxSec.GetRight(entity, instance.ToString());
            }
            else
            {
                right = 16777215u;
            }
            return right;
        }

        /// <summary>
        /// Unlike the two-argument overload, the fallback here is the right on the function alone
        /// rather than a fixed mask.
        /// </summary>
        public static uint GetRight(Guid function, Guid entity, Guid instance)
        {
            uint right = 0;
            if (UseSecDataRight() && instance != Guid.Empty)
            {
                right = CxSec.GetRight(function, entity, instance.ToString());
            }
            else
            {
                right = CxSec.GetRight(function);
            }
            return right;
        }

        /// <summary>
        /// True only when the topmost modal page is a LoginPage. Pages pushed without modal
        /// navigation are not considered.
        /// </summary>
        public static bool IsLoginPageOpen
        {
            get
            {
                var app = Application.Current;
                var view = app.MainPage;
                if (view.Navigation?.ModalStack?.Count > 0)
                {
                    var lastView = view.Navigation.ModalStack.Last();
                    if (lastView != null && lastView is Views.LoginPage)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// A user counts as logged in whenever CxSec reports a non-empty active user name.
        /// </summary>
        public static bool IsUserLoggedIn => !string.IsNullOrEmpty(CxSec.GetActiveUser());

        /// <summary>
        /// The URL embeds the major.minor version from VersionWithV, followed by a localised path
        /// suffix.
        /// </summary>
        public static string HelpURL => $"https://onlinehelp.example/WinFAP/{VersionWithV}{AppResources.HelpURL}";

        public static string VersionWithV
        {
            get
            {
                VersionTracking.Track();
                string version = VersionTracking.CurrentVersion;
                // Cuts the version at its second dot. For example, "2.5.3" gives a first dot at
                // index 1 and a second at index 3, so Substring(0, 3) yields "V2.5". A version
                // with fewer than two dots makes IndexOf return -1, and Substring then throws.
                return $"V{version.Substring(0, version.IndexOf('.', version.IndexOf('.')+1))}";
            }
        }

        public static string Version
        {
            get
            {
                VersionTracking.Track();
                return VersionTracking.CurrentVersion;
            }
        }

        public static bool IsEnterpriseEdition => CxLic.IsLicValid("WinFAP.Enterprise");

        /// <summary>
        /// InitializeComponent must run before SetTheme, because SetTheme edits the loaded
        /// application resources.
        /// </summary>
        public App()
        {
            InitializeComponent();
            InitializeSyncBackgroundProcess();
            MainPage = new AppShell();
            SetTheme();
            CreateCheckTimer();
        }

        /// <summary>
        /// The schema update and demo data run only when InitializeSync returns true, but StartSync
        /// is called in every case.
        /// </summary>
        private void InitializeSyncBackgroundProcess()
        {
            if (CxSync.GetCxSync().InitializeSync())
            {
                UpdateDB();
                FillDemoModeData();
            }
            CxSync.GetCxSync().StartSync();
        }

        /// <summary>
        /// An existing database must carry exactly mFAPDBVersion, or an exception is thrown. It is
        /// caught below and reported, and the sync tables are not re-registered. A changed app
        /// version re-registers the sync tables and rewrites the versions, keeping the stored DB
        /// version. A database without an app version is created from the Schema resource and
        /// stamped with mFAPDBVersion.
        /// </summary>
        private void UpdateDB()
        {
            try
            {
                if (CxDatabase.GetAppVersion(mFAPDBName, out string appVersionDB))
                {
                    if (CxDatabase.GetDBVersion(mFAPDBName, out string dbVersionDB))
                    {
                        if (mFAPDBVersion != dbVersionDB)
                        {
                            throw new Exception($"Wrong DB-Version of {mFAPDBName}! Soll: {mFAPDBVersion}, Ist: {dbVersionDB}");
                        }
                    }
                    // The stored app version is compared with the calling assembly's version
                    // string, so every new build triggers re-registration.
                    if (appVersionDB != Assembly.GetCallingAssembly().GetName().Version.ToString())
                    {
                        AddSyncTables();
                        CxDatabase.SetVersionsInDB(mFAPDBName, dbVersionDB);
                    }
                }
                else
                {
                    CxDatabase.ExecSQL(AppResources.Schema);
                    AddSyncTables();
                    CxDatabase.SetVersionsInDB(mFAPDBName, mFAPDBVersion);
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
        }

        /// <summary>
        /// CxDatabase decides, honouring force, whether demo data is due. Only then is the app's
        /// own demo SQL executed on top.
        /// </summary>
        public static void FillDemoModeData(bool force = false)
        {
            if (CxDatabase.FillDemoModeData(force))
            {
                FillMyDemoModeData();
            }
        }

        public static void FillMyDemoModeData()
        {
            CxDatabase.ExecSQL(AppResources.DemoModeData);
        }

        /// <summary>
        /// Registers the imported tables first, then the exported ones. An exception stops every
        /// later registration in the list and is only reported.
        /// </summary>
        public static void AddSyncTables()
        {
            try
            {
                //Import
                CxSync.AddImportTable("syncContact", "910", 0);
                CxSync.AddImportTable("syncArtikel", "1100", 0);
                CxSync.AddImportTable("syncArtikelspecs", "910", 0);
                CxSync.AddImportTable("syncWartungsplan", "910", 0);
                CxSync.AddImportTable("syncArtikelWartungsplan", "910", 0);
                CxSync.AddImportTable("syncCheckliste", "1010", 0);
                CxSync.AddImportTable("syncChecklisteResponse", "1010", 0);
                CxSync.AddImportTable("syncChecklisteTextbaustein", "910", 0);
                CxSync.AddImportTable("syncArtikeljournal", "910", 0);
                CxSync.AddImportTable("syncPerson", "910", 0);
                CxSync.AddImportTable("syncMandant", "910", 0);
                CxSync.AddImportTable("syncPersonArtikel", "910", 0);
                CxSync.AddImportTable("syncMandantArtikel", "910", 0);
                CxSync.AddImportTable("syncWartungsjournal", "910", 0);
                CxSync.AddImportTable("syncArtikellink", "1100", 0);
                CxSync.AddImportTable("syncArtikeltyp", "1100", 0);

                //Export
                CxSync.AddExportTable("syncArtikelChanged", "1100", 0, true);
                CxSync.AddExportTable("syncArtikeljournalChanged", "1", 0, true);
                CxSync.AddExportTable("syncWartungsjournalChanged", "1", 0, true);
                CxSync.AddExportTable("syncChecklisteResponseChanged", "1010", 0, true);
                CxSync.AddExportTable("syncPersonArtikelChanged", "1", 0, true);
                CxSync.AddExportTable("syncMandantArtikelChanged", "1", 0, true);
            }
            catch (Exception ex)
            {
                CxCommon.HandleError("AddSyncTables", ex);
            }
        }

        /// <summary>
        /// Clearing removes every merged dictionary, not only a previous theme, before one theme
        /// matching the OS theme is added.
        /// </summary>
        public static void SetTheme()
        {
            var dictionary = Application.Current.Resources.MergedDictionaries;
            if (dictionary != null)
            {
                dictionary.Clear();
                if (IsDarkTheme)
                {
                    dictionary.Add(new DarkTheme());
                }
                else
                {
                    dictionary.Add(new LightTheme());
                }
            }
        }

        /// <summary>
        /// The schema version this build expects. UpdateDB compares it with an existing database
        /// and writes it into a newly created one.
        /// </summary>
        private static readonly string mFAPDBVersion = "11.0.0";

        public static readonly string mFAPDBName = "mFAP";

        /// <summary>
        /// Static and shared between the timer thread and the lifecycle handlers.
        /// </summary>
        private static bool handleCheckTimer = false;
        private static Timer checkTimer = null;

        public static bool IsDarkTheme => Application.Current.RequestedTheme == OSAppTheme.Dark;

        public static Color TextColor => IsDarkTheme ? Color.White : Color.Black;

        public static Color BackgroundColor => !IsDarkTheme ? Color.White : Color.Black;

        /// <summary>
        /// The highlight colour differs between light and dark themes and is evaluated on every
        /// read.
        /// </summary>
        public static Color SelectedColor => !IsDarkTheme ? Color.FromHex("#d5a500") : Color.FromHex("#f6c606");

        public static Color DisabledColor => Color.Gray;

        public static Color ForeignArtikelColor => Color.Blue;

        public static Color NotPersMaterialColor => Color.Gray;

        /// <summary>
        /// These static values survive page changes, so pages can restore their last search and
        /// selection.
        /// </summary>
        public static Guid MaterialSelectedArticleGuid { get; set; }

        public static Guid MaterialSelectedArticleParentGuid { get; set; }

        public static string MaterialSearchValue { get; set; }

        public static Guid PersonSelectedPersonMandantGuid { get; set; }

        public static Guid PersonSelectedGuid { get; set; }

        public static SearchForType PersonSelectedSearchForType { get; set; }

        public static string PersonSearchValue { get; set; }

        public static ResultViewModel WartungsplanSelectedArticle { get; set; }

        public static Guid WartungsplanSelectedWartungsplanGuid { get; set; }

        public static string WartungsplanSearchValue { get; set; }
    }
}
