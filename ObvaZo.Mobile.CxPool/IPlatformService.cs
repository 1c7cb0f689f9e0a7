/*
 * Platform operations reached through DependencyService: install permission, device ID, logging,
 * storage paths, screenshots, beeps, package install, the sync foreground service and web
 * requests.
 */
namespace ObvaZo.Mobile.CxPool;

public interface IPlatformService
{
	// Download and Install Permission
	bool GetHasDownloadAndInstallPermission();
	void SetHasDownloadAndInstallPermission(bool fHasPermission);
	void RequestDownloadAndInstallPermission();

	// Device.Serial access
	string GetUniqueDeviceID();

	// CxLogger
	void LogInfo(string tag, string format, params object[] args);
	void LogWarn(string tag, string format, params object[] args);
	void LogError(string tag, string format, params object[] args);
	void LogDebug(string tag, string format, params object[] args);

    // Access File System & Close Application
    string GetDBExternalStorageDirectory(); 
	string GetDatabaseDirectory();
	void CloseApplication();
    bool RebootDevice();

    // Screenshot capture
    byte[] MakeScreenshotSync();
	void Beep(BeepType beepType);

	// Package
	string GetPackageDownloadPath();
	bool InstallPackage(string strPackageFile);

	void StartCxSyncForegroundService();
	void StopCxSyncForegroundService();

	#region WebRequest
	/// <summary>
	/// The results come back through out parameters, so they are set by the time the call returns.
	/// </summary>
	void MakeWebRequest(string url, out string webResponse);
	void MakePutWebRequest(string url, byte[] dataBytes, int dataLen, out bool ok);
	#endregion

}
