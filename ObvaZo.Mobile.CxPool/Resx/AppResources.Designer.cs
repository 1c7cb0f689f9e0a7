namespace ObvaZo.Mobile.CxPool.Resx {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObvaZo.Mobile.CxPool.Resx.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        internal static string AlterSchema040100 {
            get {
                return ResourceManager.GetString("AlterSchema040100", resourceCulture);
            }
        }
        
        internal static string AlterSchema040200 {
            get {
                return ResourceManager.GetString("AlterSchema040200", resourceCulture);
            }
        }
        
        internal static string Authenticator {
            get {
                return ResourceManager.GetString("Authenticator", resourceCulture);
            }
        }
        
        internal static string Automatic {
            get {
                return ResourceManager.GetString("Automatic", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string CloseApplication {
            get {
                return ResourceManager.GetString("CloseApplication", resourceCulture);
            }
        }
        
        internal static string CxPoolSchema {
            get {
                return ResourceManager.GetString("CxPoolSchema", resourceCulture);
            }
        }
        
        internal static string CxSync {
            get {
                return ResourceManager.GetString("CxSync", resourceCulture);
            }
        }
        
        internal static string CxSyncAdvancedOptionsCloseApplicationAlertMessage {
            get {
                return ResourceManager.GetString("CxSyncAdvancedOptionsCloseApplicationAlertMessage", resourceCulture);
            }
        }
        
        internal static string CxSyncAdvancedOptionsDeleteDatabaseAlertMessage {
            get {
                return ResourceManager.GetString("CxSyncAdvancedOptionsDeleteDatabaseAlertMessage", resourceCulture);
            }
        }
        
        internal static string CxSyncAdvancedOptionsDemoModeAlertMessage {
            get {
                return ResourceManager.GetString("CxSyncAdvancedOptionsDemoModeAlertMessage", resourceCulture);
            }
        }
        
        internal static string CxSyncAdvancedOptionsReinitializeSynchronizationAlertMessage {
            get {
                return ResourceManager.GetString("CxSyncAdvancedOptionsReinitializeSynchronizationAlertMessage", resourceCulture);
            }
        }
        
        internal static string CxSyncDeviceAssociatedWithMandateLabel {
            get {
                return ResourceManager.GetString("CxSyncDeviceAssociatedWithMandateLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncDeviceDescriptionLabel {
            get {
                return ResourceManager.GetString("CxSyncDeviceDescriptionLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncDeviceIDOwnParterIDLabel {
            get {
                return ResourceManager.GetString("CxSyncDeviceIDOwnParterIDLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncSettingsGatewayURLandPortLabel {
            get {
                return ResourceManager.GetString("CxSyncSettingsGatewayURLandPortLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncSettingsMandateLabel {
            get {
                return ResourceManager.GetString("CxSyncSettingsMandateLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncSettingsPartnerIDLabel {
            get {
                return ResourceManager.GetString("CxSyncSettingsPartnerIDLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncSettingsPasswordLabel {
            get {
                return ResourceManager.GetString("CxSyncSettingsPasswordLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncSettingsSynchronizationIntervalLabel {
            get {
                return ResourceManager.GetString("CxSyncSettingsSynchronizationIntervalLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusConnectionAsyncImportPendingValue {
            get {
                return ResourceManager.GetString("CxSyncStatusConnectionAsyncImportPendingValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusConnectionEventPendingValue {
            get {
                return ResourceManager.GetString("CxSyncStatusConnectionEventPendingValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusConnectionFailedValue {
            get {
                return ResourceManager.GetString("CxSyncStatusConnectionFailedValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusConnectionInstallationsPendingAskClose {
            get {
                return ResourceManager.GetString("CxSyncStatusConnectionInstallationsPendingAskClose", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusConnectionInstallationsPendingValue {
            get {
                return ResourceManager.GetString("CxSyncStatusConnectionInstallationsPendingValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusConnectionIsReadyValue {
            get {
                return ResourceManager.GetString("CxSyncStatusConnectionIsReadyValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusConnectionPendingValue {
            get {
                return ResourceManager.GetString("CxSyncStatusConnectionPendingValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusConnectionReadyStoppedValue {
            get {
                return ResourceManager.GetString("CxSyncStatusConnectionReadyStoppedValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusLastExportLabel {
            get {
                return ResourceManager.GetString("CxSyncStatusLastExportLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusLastImportLabel {
            get {
                return ResourceManager.GetString("CxSyncStatusLastImportLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusLastSynchronizationLabel {
            get {
                return ResourceManager.GetString("CxSyncStatusLastSynchronizationLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusNextSynchronizationInLabel {
            get {
                return ResourceManager.GetString("CxSyncStatusNextSynchronizationInLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusNoConnectionValue {
            get {
                return ResourceManager.GetString("CxSyncStatusNoConnectionValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationAutomaticValue {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationAutomaticValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationHasEndedLabel {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationHasEndedLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationHMValue {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationHMValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationInactiveValue {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationInactiveValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationIsRunningLabel {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationIsRunningLabel", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationLabel1 {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationLabel1", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationLabel2 {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationLabel2", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationLabel3 {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationLabel3", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationLabel4 {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationLabel4", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationMSValue {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationMSValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusSynchronizationSValue {
            get {
                return ResourceManager.GetString("CxSyncStatusSynchronizationSValue", resourceCulture);
            }
        }
        
        internal static string CxSyncStatusVersionLabel {
            get {
                return ResourceManager.GetString("CxSyncStatusVersionLabel", resourceCulture);
            }
        }
        
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        internal static string DeleteDatabase {
            get {
                return ResourceManager.GetString("DeleteDatabase", resourceCulture);
            }
        }
        
        internal static string DeleteKeyAlertMessage {
            get {
                return ResourceManager.GetString("DeleteKeyAlertMessage", resourceCulture);
            }
        }
        
        internal static string DemoModeData {
            get {
                return ResourceManager.GetString("DemoModeData", resourceCulture);
            }
        }
        
        internal static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        internal static string EditAccount {
            get {
                return ResourceManager.GetString("EditAccount", resourceCulture);
            }
        }
        
        internal static string EnterAccountDetails {
            get {
                return ResourceManager.GetString("EnterAccountDetails", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string Execute {
            get {
                return ResourceManager.GetString("Execute", resourceCulture);
            }
        }
        
        internal static string Hour {
            get {
                return ResourceManager.GetString("Hour", resourceCulture);
            }
        }
        
        internal static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }
        
        internal static string ImportDetailLabel {
            get {
                return ResourceManager.GetString("ImportDetailLabel", resourceCulture);
            }
        }
        
        internal static string Inactive {
            get {
                return ResourceManager.GetString("Inactive", resourceCulture);
            }
        }
        
        internal static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        internal static string Key {
            get {
                return ResourceManager.GetString("Key", resourceCulture);
            }
        }
        
        internal static string KeyInvalidErrorMessage {
            get {
                return ResourceManager.GetString("KeyInvalidErrorMessage", resourceCulture);
            }
        }
        
        internal static string KeyInvalidErrorMessage1 {
            get {
                return ResourceManager.GetString("KeyInvalidErrorMessage1", resourceCulture);
            }
        }
        
        internal static string KeyPageInformation {
            get {
                return ResourceManager.GetString("KeyPageInformation", resourceCulture);
            }
        }
        
        internal static string Minute {
            get {
                return ResourceManager.GetString("Minute", resourceCulture);
            }
        }
        
        internal static string Minutes {
            get {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string NoAccessRightMessage {
            get {
                return ResourceManager.GetString("NoAccessRightMessage", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string Read___ {
            get {
                return ResourceManager.GetString("Read...", resourceCulture);
            }
        }
        
        internal static string ReadBarcode {
            get {
                return ResourceManager.GetString("ReadBarcode", resourceCulture);
            }
        }
        
        internal static string ReadDataMatrixCode {
            get {
                return ResourceManager.GetString("ReadDataMatrixCode", resourceCulture);
            }
        }
        
        internal static string ReadDataMatrixCodeErrorMessage {
            get {
                return ResourceManager.GetString("ReadDataMatrixCodeErrorMessage", resourceCulture);
            }
        }
        
        internal static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        internal static string ReinitializeSynchronization {
            get {
                return ResourceManager.GetString("ReinitializeSynchronization", resourceCulture);
            }
        }
        
        internal static string SartSync {
            get {
                return ResourceManager.GetString("SartSync", resourceCulture);
            }
        }
        
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        internal static string SaveChangesAlertMessage {
            get {
                return ResourceManager.GetString("SaveChangesAlertMessage", resourceCulture);
            }
        }
        
        internal static string Scan {
            get {
                return ResourceManager.GetString("Scan", resourceCulture);
            }
        }
        
        internal static string ShowDetail {
            get {
                return ResourceManager.GetString("ShowDetail", resourceCulture);
            }
        }
        
        internal static string SystemPowerWarning {
            get {
                return ResourceManager.GetString("SystemPowerWarning", resourceCulture);
            }
        }
        
        internal static string UsernameDoesNotExistMessage {
            get {
                return ResourceManager.GetString("UsernameDoesNotExistMessage", resourceCulture);
            }
        }
        
        internal static string WrongPasswordMessage {
            get {
                return ResourceManager.GetString("WrongPasswordMessage", resourceCulture);
            }
        }
        
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
