/*
 * Fills a bindable list with one ImportDetailViewModel for each import job reported by the CxSync
 * background job. Each job arrives as a string of semicolon-separated fields, and its first three
 * fields become File, Table and Index. The load runs synchronously while a loading indicator is
 * shown, and failures go to CxCommon.HandleError.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ObvaZo.Mobile.CxPool.ViewModels.CxSync
{
   public class ImportDetailPageViewModel : BaseViewModel
    {
        public ImportDetailPageViewModel()
        {
            ImportDetailViewModels = new ObservableCollection<ImportDetailViewModel>();    
        }

        public ObservableCollection<ImportDetailViewModel> ImportDetailViewModels { get; set; }

        public void LoadImportDetailAsync()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                // Clearing first makes each call replace the list instead of adding to it.
                ImportDetailViewModels.Clear();

                List<string> jobs = new List<string>();

                // jobs is passed by ref and read after this call returns.
                ObvaZo.Mobile.CxPool.CxSync.CxSync.GetCxSync().GetBackgroundJob().GetAllImportJobProgress(ref jobs);
              
                foreach (var job in jobs)
                {
                    var importDetailVM = new ImportDetailViewModel();
                    // For example, "a.csv;Orders;12" gives File "a.csv", Table "Orders" and Index
                    // "12", and any further fields are ignored. A string with fewer than three
                    // fields throws, which ends the loop through the catch and keeps the rows
                    // already added.
                    var data = job.Split(';');

                    importDetailVM.File = data[0];
                    importDetailVM.Table = data[1];
                    importDetailVM.Index = data[2];

                    ImportDetailViewModels.Add(importDetailVM);
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }


}
