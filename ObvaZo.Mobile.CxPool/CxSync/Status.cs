using System;

namespace ObvaZo.Mobile.CxPool.CxSync;

// Delegates for CxManager to BackGround Import/Export-Manager
// Define a delegate; enables the background workers to call Methodes on CxManager!
public delegate void DelegateCxSyncStatusUpdate(BackgroundJob.ESyncStatus status, bool apkFileDownloaded, bool eventFileDownloaded,
													int counter, int nextSync, DateTime lastSyncDate, DateTime lastImportDate, DateTime lastExportDate);
/// <summary>
/// Reports a step's maximum value and a hint text to the progress display.
/// </summary>
public delegate void DelegateCxSyncStepProgress(int maximum, string hint);
