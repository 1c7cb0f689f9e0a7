/*
 * Holds one import job row for display. File, Table and Index are kept as the strings split from
 * the job text by ImportDetailPageViewModel, and each raises change notification through
 * SetProperty.
 */
using ObvaZo.Mobile.CxPool.ViewModel;
using System;

namespace ObvaZo.Mobile.CxPool.ViewModels.CxSync
{
    public class ImportDetailViewModel : BaseViewModel
    {
        private string file;
        private string table;
        private string index;

        public string File { get => this.file; set => this.SetProperty(ref this.file, value); }

        public string Table { get => this.table; set => this.SetProperty(ref this.table, value); }

        public string Index { get => this.index; set => this.SetProperty(ref this.index, value); }
    }
}
