/*
 * Exposes bindable values for a synchronization status page and fills them with starting values in
 * the constructor. The interval text comes from
 * SettingsViewModel.GetDefaultSynchronizationStatusIn, so it follows the stored interval setting.
 * The other values start fixed and change only through the property setters.
 */
using ObvaZo.Mobile.CxPool.CxSync;
using ObvaZo.Mobile.CxPool.Resx;
using ObvaZo.Mobile.CxPool.ViewModel;
using System;
using System.Reflection;
using Xamarin.Essentials;

namespace ObvaZo.Mobile.CxPool.ViewModel.CxSync
{
    public class StatusPageViewModel : BaseViewModel
    {
        private string statusImageSource;
        private string status;
        private string version;
        private DateTime lastImport;
        private DateTime lastExport;
        private DateTime lastSynchronization;
        private string synchronizationStatusLabel;
        private int nextSynchronizationIn;
        private string synchronizationStatusValue;
        private double synchronizationInStatusPercentage;

        public StatusPageViewModel()
        {
            var devicePage = new MandatConfigData();
            StatusImageSource = "CxSyncConnectionOK.bmp";
            Status = AppResources.CxSyncStatusConnectionIsReadyValue;                  
            // VersionTracking.Track records the current app version in the Xamarin.Essentials
            // version history. Version below is read from the executing assembly's version
            // instead.
            VersionTracking.Track();
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // All three timestamps start at DateTime.MinValue, and bindings show that value until
            // they are set.
            LastImport = DateTime.MinValue;
            LastExport = DateTime.MinValue;
            LastSynchronization = DateTime.MinValue;
            SynchronizationStatusLabel = AppResources.CxSyncStatusNextSynchronizationInLabel;
            // This fixed 30 does not depend on the stored interval. The interval's label is shown
            // separately in SynchronizationStatusValue.
            NextSynchronizationIn = 30;
            // Null when the stored interval index has no entry in the settings table.
            SynchronizationStatusValue =SettingsViewModel.GetDefaultSynchronizationStatusIn();
            SynchronizationInStatusPercentage = 0;
        }

        public string StatusImageSource { get => statusImageSource; set => SetProperty(ref statusImageSource, value); }
        public string Status { get => status; set => SetProperty(ref status, value); }
        public string Version { get => version; set => SetProperty(ref version, value); }
        public DateTime LastImport { get => lastImport; set => SetProperty(ref lastImport, value); }
        public DateTime LastExport { get => lastExport; set => SetProperty(ref lastExport, value); }
        public DateTime LastSynchronization { get => lastSynchronization; set => SetProperty(ref lastSynchronization, value); }
        public string SynchronizationStatusLabel { get => synchronizationStatusLabel; set => SetProperty(ref synchronizationStatusLabel, value); }
        public int NextSynchronizationIn { get => nextSynchronizationIn; set => SetProperty(ref nextSynchronizationIn, value); }
        public string SynchronizationStatusValue { get => synchronizationStatusValue; set => SetProperty(ref synchronizationStatusValue, value); }
        public double SynchronizationInStatusPercentage { get => synchronizationInStatusPercentage; set => SetProperty(ref synchronizationInStatusPercentage, value); }
    }
}
