/*
 * Replaces the stored authenticator entry with a new one. It first deletes all rows of
 * Authenticator, then inserts the issuer, the normalized key, the digit count, the period and a
 * timestamp. After a successful save the table holds a single row, which the LIMIT 1 reads in
 * AuthenticationPageViewModel rely on.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool.ViewModel;
using System;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ObvaZo.Mobile.CxPool.ViewModels.Authenticator
{
    public class KeyPageViewModel : BaseViewModel
    {
        public async Task Save(string issuer, string key, int digits, int period)
        {
            var storedKey = string.Empty;
            if(!string.IsNullOrEmpty(key))
            {
                // Removes spaces and lower-cases the key, so "ABCD EFGH" becomes "abcdefgh". A
                // null or empty key is stored as an empty string.
                storedKey = key.Replace(" ", "").ToLower();
            }            

            try
            {
                UserDialogs.Instance.ShowLoading();

                // This delete runs before and apart from the insert. If the insert then fails, the
                // table is left empty and the AuthenticationPageViewModel getters return their
                // defaults.
                CxDatabase.ExecSQL("DELETE FROM Authenticator");

                using (var dbCon = CxDatabase.GetOpenDBConnection)
                {
                    using (var dbCmd = dbCon.CreateCommand())
                    {
                        dbCmd.CommandType = CommandType.Text;
                        // CxDatabase.SQL_DATETIME_NOW is placed into the command text as it is,
                        // while the other four values go in as parameters.
                        dbCmd.CommandText = $@"INSERT INTO [Authenticator]([strIssuer],[strKey],[lDigits],[lPeriod],[dtTimestamp])
                            VALUES (@strIssuer, @strKey, @lDigits, @lPeriod, {CxDatabase.SQL_DATETIME_NOW})";

                        dbCmd.Parameters.AddWithValue("@strIssuer", !string.IsNullOrEmpty(issuer) ? issuer : string.Empty);
                        dbCmd.Parameters.AddWithValue("@strKey", storedKey);
                        dbCmd.Parameters.AddWithValue("@lDigits", digits);
                        dbCmd.Parameters.AddWithValue("@lPeriod", period);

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
