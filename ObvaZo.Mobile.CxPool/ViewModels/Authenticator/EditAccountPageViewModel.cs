/*
 * Changes the issuer of the stored authenticator entry and leaves its key, digits and period
 * unchanged. The UPDATE has no WHERE clause, so it applies to every row of Authenticator;
 * KeyPageViewModel.Save leaves one row there. Errors go to CxCommon.HandleError, and the loading
 * indicator is hidden in finally.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ObvaZo.Mobile.CxPool.ViewModels.Authenticator
{
    public class EditAccountPageViewModel : BaseViewModel
    { 
        public async Task Save(string issuer)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                using (var dbCon = CxDatabase.GetOpenDBConnection)
                {
                    var strSql = "UPDATE [Authenticator] SET [strIssuer] = @strIssuer";
                    using (var dbCmd = new Microsoft.Data.Sqlite.SqliteCommand(strSql, dbCon))
                    {
                        // A null or empty issuer is stored as an empty string, never as a database
                        // NULL.
                        dbCmd.Parameters.AddWithValue("@strIssuer", !string.IsNullOrEmpty(issuer) ? issuer : string.Empty);
                        await dbCmd.ExecuteNonQueryAsync();
                    }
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
