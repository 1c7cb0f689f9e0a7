/*
 * Reads the single authenticator entry from the Authenticator table, one column per method, and
 * can delete it. Each getter opens its own connection, runs a LIMIT 1 query and returns the value
 * read. With no row, it returns its starting value: null for key and issuer, 6 for digits and 30
 * for period. Errors go to CxCommon.HandleError instead of being thrown, so callers get those same
 * defaults. KeyPageViewModel.Save writes the entry and EditAccountPageViewModel.Save changes its
 * issuer. No method here sets the Key, AuthenticatorKey, OneTimePassword or Issuer properties.
 */
using Acr.UserDialogs;
using ObvaZo.Mobile.CxPool.ViewModel;
using Microsoft.Data.Sqlite;
using System;
using System.Text;
using Xamarin.Forms;

namespace ObvaZo.Mobile.CxPool.ViewModels.Authenticator
{
    public class AuthenticationPageViewModel : BaseViewModel
    {
        private string key = string.Empty;
        private string authenticatorKey = string.Empty;
        private string oneTimePassword = string.Empty;
        private string issuer = string.Empty;

        public string Key { get => key; set => SetProperty(ref key, value); }
        public string AuthenticatorKey { get => authenticatorKey; set => SetProperty(ref authenticatorKey, value); }
        public string OneTimePassword { get => oneTimePassword; set => SetProperty(ref oneTimePassword, value); }
        public string Issuer { get => issuer; set => SetProperty(ref issuer, value); }

        /// <summary>
        /// Returns the key as stored, which KeyPageViewModel.Save has lower-cased and stripped of
        /// spaces. Returns null if the table is empty or the read fails.
        /// </summary>
        public string GetAuthenticatorKey()
        {
            string result = null;
            try
            {      
                var strSql = "SELECT strKey FROM Authenticator LIMIT 1";
                // Each call gets its own connection and disposes it when the using block ends.
                using (SqliteConnection dbCon = CxDatabase.GetOpenDBConnection)
                {
                    using (var dbCmd = new CxDBCommand(strSql, dbCon))
                    {
                        CxDataReader dbReader = dbCmd.ExecuteReader();
                        // LIMIT 1 means this loop runs at most once. With no row it does not run,
                        // and result keeps its starting value.
                        while (dbReader.Read())
                        {
                            result = dbReader.GetString("strKey");
                        }
                        dbReader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
            }

            return result;
        }

        /// <summary>
        /// Static, so it passes the class name to HandleError instead of an instance.
        /// </summary>
        public static string GetIssuer()
        {
            string result = null;
            try
            {
                var strSql = "SELECT strIssuer FROM Authenticator LIMIT 1";
                using (SqliteConnection dbCon = CxDatabase.GetOpenDBConnection)
                {
                    using (var dbCmd = new CxDBCommand(strSql, dbCon))
                    {
                        CxDataReader dbReader = dbCmd.ExecuteReader();
                        while (dbReader.Read())
                        {
                            result = dbReader.GetString("strIssuer");
                        }
                        dbReader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(nameof(AuthenticationPageViewModel), ex);
            }

            return result;
        }

        /// <summary>
        /// The default of 6 applies when the table has no row and, through the catch, when the read
        /// fails.
        /// </summary>
        public int GetDigits()
        {
            int result = 6;
            try
            {
                var strSql = "SELECT lDigits FROM Authenticator LIMIT 1";
                using (SqliteConnection dbCon = CxDatabase.GetOpenDBConnection)
                {
                    using (var dbCmd = new CxDBCommand(strSql, dbCon))
                    {
                        CxDataReader dbReader = dbCmd.ExecuteReader();
                        while (dbReader.Read())
                        {
                            result = dbReader.GetInt("lDigits");
                        }
                        dbReader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
                // Restores the default even if a value was already read, for example when Close
                // throws after GetInt returned.
                result = 6;
            }

            return result;
        }

        /// <summary>
        /// The default of 30 applies when the table has no row and, through the catch, when the
        /// read fails.
        /// </summary>
        public int GetPeriod()
        {
            int result = 30;
            try
            {
                var strSql = "SELECT lPeriod FROM Authenticator LIMIT 1";
                using (SqliteConnection dbCon = CxDatabase.GetOpenDBConnection)
                {
                    using (var dbCmd = new CxDBCommand(strSql, dbCon))
                    {
                        CxDataReader dbReader = dbCmd.ExecuteReader();
                        while (dbReader.Read())
                        {
                            result = dbReader.GetInt("lPeriod");
                        }
                        dbReader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CxCommon.HandleError(this, ex);
                // Restores the default even if a value was already read before the failure.
                result = 30;
            }

            return result;
        }

        /// <summary>
        /// Removes every row of the table. The loading indicator is hidden in finally, so it closes
        /// even if the delete fails.
        /// </summary>
        public void Delete()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                CxDatabase.ExecSQL("DELETE FROM Authenticator");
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
