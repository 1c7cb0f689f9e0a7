/*
 * Holds one checklist result for editing: its check mode, text, maintenance remark and
 * MaintenanceCheckStatus, each stored through BaseViewModel's SetProperty like the other view
 * models' properties.
 */
using mFAP.Models;

namespace mFAP.ViewModels.Material
{
    public class EditChecklistPageResultViewModel : BaseViewModel
    {
        bool checkMode;
        public bool CheckMode { get => checkMode; set { SetProperty(ref checkMode, value); } }

        string text;
        public string Text { get => text; set { SetProperty(ref text, value); } }

        string maintenanceRemark;
        public string MaintenanceRemark { get => maintenanceRemark; set { SetProperty(ref maintenanceRemark, value); } }

        MaintenanceCheckStatus maintenanceCheckStatus;
        public MaintenanceCheckStatus MaintenanceCheckStatus { get => maintenanceCheckStatus; set { SetProperty(ref maintenanceCheckStatus, value); } }
    }
}
