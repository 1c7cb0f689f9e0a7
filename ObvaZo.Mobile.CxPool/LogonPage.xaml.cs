using Microsoft.Data.Sqlite;
using System;
using System.Threading.Tasks;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace ObvaZo.Mobile.CxPool
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LogonPage : ContentPage
	{
		public string UserID
		{
			get { return userID; }
		}

		private string userID = string.Empty;

		public LogonPage()
		{
			InitializeComponent();
			_waitHandle = new AutoResetEvent(false);
		}

		public async Task<bool> WaitUntilDone()
		{
			await Task.Run(() => _waitHandle.WaitOne());
			return _fClosedWithOK;
		}

		private AutoResetEvent _waitHandle;
		private bool _fClosedWithOK;

		private void ClosePage(bool fClosedWithOK)
		{
			_fClosedWithOK = fClosedWithOK;
			_waitHandle.Set();
		}

		private void Button_Clicked_OK(object sender, EventArgs e)
		{
			try
			{
				string sUserID = edtUsername.Text;
				if (string.IsNullOrEmpty(sUserID))
					sUserID = "";

				string sPassword = edtPassword.Text;
				if (string.IsNullOrEmpty(sPassword))
					sPassword = "";

				using (SqliteConnection db = CxDatabase.GetOpenDBConnection)
				{
					using (CxDBCommand qryCheckPW = new CxDBCommand(string.Format(@"
						SELECT strUserID, strNameHint, strUserID2, strPassword, strPassword2
						FROM CxSecUser 
						WHERE strUserID = '{0}' OR strNameHint = '{0}' OR (strUserID2 = '{0}' AND strUserID2 <> '')", CxDatabase.PSQL(sUserID, 254)), db))
					{
						CxDataReader drCheckPW = qryCheckPW.ExecuteReader();

						if (drCheckPW.Read())
						{
							// this is always the real username
							string sRealUserID = drCheckPW.GetString("strUserID");
							string sNameHint = drCheckPW.GetString("strNameHint");
							string sUserID2 = drCheckPW.GetString("strUserID2");

							// open vars for user and pw
							string sUserIDRead = string.Empty;
							string sHashPWRead = string.Empty;
							bool isUserID2 = false;

							// fill the vars
							if (sUserID.Equals(sRealUserID, StringComparison.InvariantCultureIgnoreCase) || sUserID.Equals(sNameHint, StringComparison.InvariantCultureIgnoreCase))
							{
								// its the real user login
								isUserID2 = false;
								sUserIDRead = drCheckPW.GetString("strUserID");
								sHashPWRead = drCheckPW.GetString("strPassword");
							}
							else if (sUserID.Equals(sUserID2, StringComparison.InvariantCultureIgnoreCase))
							{
								// its an alternative user login
								isUserID2 = true;
								sUserIDRead = drCheckPW.GetString("strUserID");
								sHashPWRead = drCheckPW.GetString("strPassword2");

								// clear the _ section if any
								int nRemovePos = sHashPWRead.IndexOf('_');
								if (0 < nRemovePos)
									sHashPWRead = sHashPWRead.Remove(nRemovePos, sHashPWRead.Length - nRemovePos);
							}

							// check login credentials
							if (CxSec.CheckPassword(sPassword, sHashPWRead, sUserIDRead))
							{
								userID = sRealUserID;
								Preferences.Set(CxSec.REGKEY_CU_SEC + "LastLogonUser", sUserID);
								ClosePage(true);
							} 
							else if (isUserID2)
							{
								// its an alternative user login, try if it works with the alternative user name
								sUserIDRead = drCheckPW.GetString("strUserID2");

								if (CxSec.CheckPassword(sPassword, sHashPWRead, sUserIDRead))
								{
									userID = sRealUserID;
									Preferences.Set(CxSec.REGKEY_CU_SEC + "LastLogonUser", sUserID);
									ClosePage(true);
								} 
								else
								{
									CxCommon.ShowExclamation(this, "LogonFaild");
									edtPassword.Focus();
									edtPassword.CursorPosition = 0;
									edtPassword.SelectionLength = sPassword.Length;
								}
							} 
							else
							{ 
								CxCommon.ShowExclamation(this, "LogonFaild");
								edtPassword.Focus();
								edtPassword.CursorPosition = 0;
								edtPassword.SelectionLength = sPassword.Length;
							}
						} 
						else
						{
							CxCommon.ShowExclamation(this, "UserMissing");
							edtPassword.Focus();
							edtPassword.CursorPosition = 0;
							edtPassword.SelectionLength = sPassword.Length;
						}

						drCheckPW.Close();
					}
				}
			}
			catch (Exception x)
			{
				CxCommon.HandleError(this, x);
			}
		}

		private void Button_Clicked_Cancel(object sender, EventArgs e)
		{
			ClosePage(false);
		}
		public static bool CheckPassword(string plainPassword, string savedHash, string userID)
		{
			// savedHash must be a valid 32 character length MD5 hash with a 15 charecter salt start preamble
			bool ascii = true;
			if (savedHash.StartsWith("FEFF"))
			{
				ascii = false;
				savedHash = savedHash.Remove(0, 4);
			}

			// save the login check salt text
			string savedSalt = string.Empty;
			if (15 <= savedHash.Length)
				savedSalt = savedHash.Substring(0, 15);
			
			// always lower the login username
			userID = userID.ToLower();

			// salt is saved in the first 15 chars of the hash that we get here
			string sHash = savedSalt + userID + plainPassword;

			// compute the total hash string for this password
			return savedSalt + CxCrypt.HashMd5(sHash, ascii) == savedHash;
		}
	}
}
