/*
 * Exposes the Android platform services implemented by the inherited class through the
 * IPlatformService interface. Each member is an explicit interface implementation that passes its
 * arguments to the base class member of the same name and returns that member's result unchanged.
 * The class adds no state or logic of its own. These members can be reached only through an
 * IPlatformService reference.
 */
using ObvaZo.Mobile.CxPool;

namespace mFAP.Droid.Services
{
    public class CxAndroidPlatformService : ObvaZo.Mobile.CxPool.Droid.Services.CxAndroidPlatformService, IPlatformService 
    {
        #region IPlatformService members
        /// <summary>
        /// Explicit implementation: the call is bound to the inherited member through base, so
        /// nothing in this class changes the permission flag's behaviour.
        /// </summary>
        bool IPlatformService.GetHasDownloadAndInstallPermission() 
            => base.GetHasDownloadAndInstallPermission();

        void IPlatformService.SetHasDownloadAndInstallPermission(bool fHasPermission)
            => base.SetHasDownloadAndInstallPermission(fHasPermission);
        
        void IPlatformService.RequestDownloadAndInstallPermission()
            => base.RequestDownloadAndInstallPermission();
        #endregion

        #region IPlatformService members
        string IPlatformService.GetUniqueDeviceID()
            => base.GetUniqueDeviceID();

        /// <summary>
        /// The args array is handed to the base method as the array itself, not wrapped in a new
        /// one-element params array, so format placeholders line up with the caller's arguments.
        /// </summary>
        void IPlatformService.LogInfo(string tag, string format, params object[] args)
            => base.LogInfo(tag, format, args);

        void IPlatformService.LogWarn(string tag, string format, params object[] args)
            => base.LogWarn(tag, format, args);

        void IPlatformService.LogError(string tag, string format, params object[] args)
            => base.LogError(tag, format, args);

        void IPlatformService.LogDebug(string tag, string format, params object[] args)
            => base.LogDebug(tag, format, args);
        
        string IPlatformService.GetDBExternalStorageDirectory()
            => base.GetDBExternalStorageDirectory();

        string IPlatformService.GetDatabaseDirectory()
            => base.GetDatabaseDirectory();

        void IPlatformService.CloseApplication()
            => base.CloseApplication();

        bool IPlatformService.RebootDevice()
            => base.RebootDevice();

        byte[] IPlatformService.MakeScreenshotSync()
            => base.MakeScreenshotSync();

        void IPlatformService.Beep(BeepType beepType)
            => base.Beep(beepType);

        string IPlatformService.GetPackageDownloadPath()
            => base.GetPackageDownloadPath();

        bool IPlatformService.InstallPackage(string strPackageFile)
            => base.InstallPackage(strPackageFile);

        void IPlatformService.StartCxSyncForegroundService()
            => base.StartCxSyncForegroundService();

        void IPlatformService.StopCxSyncForegroundService()
            => base.StopCxSyncForegroundService();

        /// <summary>
        /// webResponse is assigned by the base call, which C# requires before this member returns.
        /// </summary>
        void IPlatformService.MakeWebRequest(string url, out string webResponse)
            => base.MakeWebRequest(url, out webResponse);

        /// <summary>
        /// This member reads none of the arguments itself; dataLen is passed as given, and ok comes
        /// straight from the base method.
        /// </summary>
        void IPlatformService.MakePutWebRequest(
            string url, byte[] dataBytes, int dataLen, out bool ok)
            => base.MakePutWebRequest(url, dataBytes, dataLen, out ok);
        #endregion
    }
}
