using System;
using System.Text;
using Microsoft.Data.Sqlite;

using System.Runtime.InteropServices;

using Xamarin.Forms;

namespace ObvaZo.Mobile.CxPool
{
	public class CxSec
	{
		public static string REGKEY_CU_SEC = "HKCU/ObvaZo.Mobile.CxPool.CxSec/";

		// Constants
		private const string STR_USERID_ADMINISTRATOR = "0BE0B807-E0BC-475C-8498-9DDDA39CE98A";

		// Constants for CxSecUserFunction
		public const uint SEC_RIGHT_NONE		= 0x00000000;
		public const uint SEC_RIGHT_READ		= 0x00000001;
		public const uint SEC_RIGHT_PRINT		= 0x00000002;
		public const uint SEC_RIGHT_EXPORT		= 0x00000004;
		public const uint SEC_RIGHT_WRITE		= 0x00000100;
		public const uint SEC_RIGHT_ADD			= 0x00000200;
		public const uint SEC_RIGHT_DELETE		= 0x00000400;
		public const uint SEC_RIGHT_COPY		= 0x00000800;
		public const uint SEC_RIGHT_EXECUTE		= 0x00001000;
		public const uint SEC_RIGHT_ADMIN		= 0x08000000;
		public const uint SEC_RIGHT_DENY		= 0x80000000;

		public const uint SEC_RIGHT_SET_MODIFY	= 0x0000FF01;
		public const uint SEC_RIGHT_SET_ADMIN	= 0x08FFFFFF;

		public const uint SEC_RIGHT_MASK_VIEW	= 0x000000FF;
		public const uint SEC_RIGHT_MASK_EDIT	= 0x0000FF00;
		public const uint SEC_RIGHT_MASK_CUSTOM	= 0x00FF0000;
		public const uint SEC_RIGHT_MASK_SPEZ   = 0xFF000000;
		public const uint SEC_RIGHT_MASK_ALL	= 0xFFFFFFFF;

		public const uint SEC_RIGHT_MASK_UI		= 0x88000101;
		public const uint SEC_RIGHT_MASK_REPORT = 0x88000103;
		public const uint SEC_RIGHT_MASK_DATA	= 0x88000F01;


		public enum LoginResult
		{
			Login_Done,
			Login_UserMissing,
			Login_InvalidPassword,
			Login_Failed,
			Login_DemoModeActivated
		}
			
		// Private methods

		/// <summary>
		/// Reads the active user from the local registry database
		/// </summary>
		private static string ReadActiveUser()
		{
			return Xamarin.Essentials.Preferences.Get(CxSec.REGKEY_CU_SEC + "ActiveUser", "");			
		}

		/// <summary>
		/// Save the active user in the local registry database
		/// </summary>
		/// <param name="activeUser"></param>
		private static void SaveActiveUser(string activeUser)
		{
			try
			{
				Xamarin.Essentials.Preferences.Set(CxSec.REGKEY_CU_SEC + "ActiveUser", activeUser);
				if (activeUser != "")
				{
					// refresh cxsyncpartner
					string saveActiveUser = string.Empty;
					object oValue;
					if (CxDatabase.DBLookup("strActUserID", "syncCxSyncPartner",
						"lsyncCxSyncPartnerID = 1", out oValue))
					{
						saveActiveUser = (string)oValue;
					}
					if (saveActiveUser != activeUser)
					{
						CxDatabase.ExecSQL(string.Format(
							@"UPDATE syncCxSyncPartner
								SET strActUserID = '{0}'
								WHERE lsyncCxSyncPartnerID = 1",
							CxDatabase.PSQL(activeUser)));
						CxCommon.ShowInformation("Die benutzerspezifischen Daten werden geladen. Dies kann eine kurze Zeit dauern.");
						ObvaZo.Mobile.CxPool.CxSync.CxSync.ReinitializeExport("syncCxSyncPartner");
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Reads the time of the last access from the local registry database
		/// </summary>
		private static DateTime ReadLastAccess()
		{
            DateTime dummyDate = new DateTime(2020, 1, 1);
			return Xamarin.Essentials.Preferences.Get(CxSec.REGKEY_CU_SEC + "LastAccess", dummyDate);
        }

		/// <summary>
		/// Saves the current time as last access in the local registry database
		/// </summary>
		private static void SaveAccessTime()
		{
			Xamarin.Essentials.Preferences.Set(CxSec.REGKEY_CU_SEC + "LastAccess", DateTime.Now);
		}
		
        /// <summary>
        /// Gets the information which user is currently active. All calls take this user to check the access rights.
        /// If the login state is timed out, it deletes the active user in the database
        /// </summary>
        /// <returns>strUserID of the active user, "" if no user is logged in</returns>
        public static string GetActiveUser()
		{
            string strActiveUser = ReadActiveUser();
			DateTime dtLastAccess = ReadLastAccess();
			double activeMinutes = Convert.ToDouble(CxCommon.GetSettingAsInt("SecLoginRetentionTime", 60)); // Minutes
            
			if (strActiveUser == string.Empty ||
				dtLastAccess.AddMinutes(activeMinutes) < DateTime.Now ||
				dtLastAccess > DateTime.Now)
			{
				strActiveUser = string.Empty;
			}

			if (strActiveUser != string.Empty)
			{
				SaveAccessTime();
            }
			SaveActiveUser(strActiveUser);
			return strActiveUser;
		}
				
		public static bool CheckPassword (string plainPassword, string savedHash, string userID)
		{
			// get salt
			string salt = string.Empty;
			
			userID = userID.ToLower();
			
			if (savedHash.StartsWith(CxCrypt.newPrefix)) {
				if (15 <= savedHash.Length)
					salt = savedHash.Substring(savedHash.Length - 15, 15);
				return CxCrypt.HashSha512(salt + userID + plainPassword) + salt == savedHash;
			}

            // old hash stored
            bool bAscii = true;
			if (savedHash.StartsWith("FEFF"))
			{
				bAscii = false;
				savedHash = savedHash.Remove(0, 4);
			}
			if (15 <= savedHash.Length)
				salt = savedHash.Substring(0, 15);

			string toHash = salt + userID + plainPassword;
			return (salt + CxCrypt.HashMd5(toHash, bAscii) == savedHash);
        }

		/// <summary>
		/// Check login
		/// </summary>
		/// <param name="strUsername">Short or Full name of the user (CxSecUser.strUserID OR CxSecUser.strNameHint)</param>
		/// <param name="strPassword">Password of the user</param>
		/// <param name="strValidUserID">Valid UserID, if the login was done successfully</param>
		/// <returns>LoginResult; Login_Done if the login was done successfully, otherwise login is invalid</returns>
		public static LoginResult CheckLogin(string strUsername, string strPassword, out string strValidUserID)
		{
			LoginResult done = LoginResult.Login_Failed;
			strValidUserID = "";

			// Check for demo mode
			if (CxDatabase.IsDemoModeActive())
			{
				if ("demo" == strUsername?.ToLower() && "1234" == strPassword)
					return CheckLogin("Administrator", "admin", out strValidUserID);
			} else if ("demo" == strUsername?.ToLower() && "1234" == strPassword)
			{
				object oDummyValue;
				CxDatabase.DBLookup("1", "CxSecUser", "", out oDummyValue);
				if (null == oDummyValue)
				{
					CxDatabase.SetDemoMode(true);
					// Stop syncing, goes manually from here
					ObvaZo.Mobile.CxPool.CxSync.CxSync.GetCxSync().StopSync();
					CxDatabase.FillDemoModeData(true);
					done = CheckLogin("Administrator", "admin", out strValidUserID);
					if (done == LoginResult.Login_Done)
						return LoginResult.Login_DemoModeActivated;
				}
			}

			try
			{
				if (string.IsNullOrEmpty(strUsername))
					strUsername = "";

				if (string.IsNullOrEmpty(strPassword))
					strPassword = "";

				using (SqliteConnection con = CxDatabase.GetOpenDBConnection)
				{
					using (CxDBCommand cmdSelUser = new CxDBCommand(string.Format(
						@"
						SELECT strUserID, strNameHint, strUserID2, strPassword, strPassword2
						FROM CxSecUser 
						WHERE strUserID = '{0}' OR strNameHint = '{0}' OR (strUserID2 = '{0}' AND strUserID2 <> '')",
						CxDatabase.PSQL(strUsername)), con))
                    {
						CxDataReader drUser = cmdSelUser.ExecuteReader();
						if (drUser.Read())
						{
							// Get information and calc check
							string usrIDUserName = drUser.GetString("strUserID");
							string nameHint = drUser.GetString("strNameHint");

							string userID2 = drUser.GetString("strUserID2");

							string rUserID = string.Empty;
							string password = string.Empty;
							bool bUsingUserID2 = false;

							// check username characters
							if (strUsername.Equals(usrIDUserName, StringComparison.InvariantCultureIgnoreCase) ||
								strUsername.Equals(nameHint, StringComparison.InvariantCultureIgnoreCase))
							{
								bUsingUserID2 = false;
								rUserID = drUser.GetString("strUserID");
								password = drUser.GetString("strPassword");
							}
							else if (strUsername.Equals(userID2, StringComparison.InvariantCultureIgnoreCase))
							{
								bUsingUserID2 = true;
								rUserID = drUser.GetString("strUserID");
								password = drUser.GetString("strPassword2");
								// cut off unlimited access limit
								int idx = password.IndexOf('_');
								if (0 < idx)
									password = password.Remove(idx, password.Length - idx);
							}

							// Check password with strUserID
							if (CheckPassword(strPassword, password, rUserID))
							{
                                // Passwords are the same
								strValidUserID = usrIDUserName;
								Xamarin.Essentials.Preferences.Set(CxSec.REGKEY_CU_SEC + "LastLogonUser", strUsername);
								done = LoginResult.Login_Done;
							} else if (bUsingUserID2)
							{
								// Check password with strUserID2
								rUserID = drUser.GetString("strUserID2");
								if (CheckPassword(strPassword, password, rUserID))
								{
									// Passwords are the same
									strValidUserID = usrIDUserName;
									Xamarin.Essentials.Preferences.Set(CxSec.REGKEY_CU_SEC + "LastLogonUser", strUsername);
									done = LoginResult.Login_Done;
								}
								else
									done = LoginResult.Login_InvalidPassword;
							}
							else
								done = LoginResult.Login_InvalidPassword;
                        }
						else
							done = LoginResult.Login_UserMissing;						
						drUser.Close();
					}
				}
			}
			catch (Exception ex)
			{
				done = LoginResult.Login_Failed;
				strValidUserID = "";
				CxCommon.HandleError("CxSec.CheckLogin", ex);
			}

			if (done == LoginResult.Login_Done)
			{
				// update login status
				SaveActiveUser(strValidUserID);
				SaveAccessTime();
			}

			return done;
		}

		/// <summary>
		/// Clears all login information
		/// </summary>
		public static void Logoff()
		{
			SaveActiveUser(string.Empty);
		}

		/// <summary>
		/// Returns if the user is the Administrator
		/// </summary>
		/// <returns>True if the user is the administrator</returns>
		public static bool IsActiveUserAdministrator()
		{
			return CxSec.GetActiveUser() == CxSec.STR_USERID_ADMINISTRATOR;
		}

		/**
		 * GetRight
		 */

		/// <summary>
		/// Gets the right (as bitmask) from CxSec for the active user and the specified function.
		/// </summary>
		/// <param name="function">Function to identify the right</param>
		/// <returns>Bitmask with right from sec (set flags set)</returns>
		public static uint GetRight(Guid function)
		{
			return CxSec.GetRight(CxSec.GetActiveUser(), function);
		}
		/// <summary>
		/// Gets the right (as bitmask) from CxSec for the specific user and the specified function.
		/// </summary>
		/// <param name="userID">ID of the user</param>
		/// <param name="function">Function to identify the right</param>
		/// <returns>Bitmask with right from sec (set flags set), 0 if strUserID="" or the user does not exist</returns>
		public static uint GetRight(string userID, Guid function)
		{
			uint right;
			try
			{
				if (userID == string.Empty)
					right = CxSec.SEC_RIGHT_NONE;
				else if (userID == CxSec.STR_USERID_ADMINISTRATOR)
					right = CxSec.SEC_RIGHT_SET_ADMIN;
				else
				{
					string functionKey = string.Format("1_{0}_", function);
					uint sqlRight = 0x00000000;

					using (SqliteConnection con = CxDatabase.GetOpenDBConnection)
					{
						using (CxDBCommand cmdSelect = new CxDBCommand(string.Format(
							@"SELECT lRightSet, lRight 
									FROM syncCxSec JOIN CxSecUser ON CxSecUser.lCxSecUserID = syncCxSec.lSecUserID
									WHERE CxSecUser.strUserID = '{0}' AND syncCxSec.strFunctionKey = '{1}' ",
							CxDatabase.PSQL(userID), CxDatabase.PSQL(functionKey)), con))
                        {
							CxDataReader drRight = cmdSelect.ExecuteReader();
							if (drRight.Read())
							{
								Bit32Union convert = new Bit32Union();
								convert.Int32 = drRight.GetInt("lRightSet") & drRight.GetInt("lRight");
								sqlRight = convert.UInt32;
								if (drRight.Read())
								{
									throw new Exception("CxSec.GetRight() more than 1 row available!");
								}
							}
							drRight.Close();
						}
					}
					right = sqlRight;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return right;
		}

		/// <summary>
		/// Gets the right (as bitmask) from CxSec for the active user on the specified 
		/// entity and row.
		/// </summary>
		/// <param name="entity">Datasource entity (GUID)</param>
		/// <param name="instance">strGUID of the dataset; empty if for all datasets instance</param>
		/// <returns>Bitmask with right from sec (set flags set)</returns>
		public static uint GetRight(Guid entity, string instance)
		{
			return CxSec.GetRight(CxSec.GetActiveUser(), entity, instance);
		}

		/// <summary>
		/// Gets the right (as bitmask) from CxSec for the specific user on the specified 
		/// entity and row.
		/// </summary>
		/// <param name="userID">ID of the user</param>
		/// <param name="entity">Datasource entity (GUID)</param>
		/// <param name="instance">strGUID of the dataset; empty if for all datasets instance</param>
		/// <returns>Bitmask with right from sec (set flags set), 0 if strUserID="" or the user does not exist</returns>
		public static uint GetRight(string userID, Guid entity, string instance)
		{
			uint right;
			try
			{
				if (userID == string.Empty)
					right = CxSec.SEC_RIGHT_NONE;
				else if (userID == CxSec.STR_USERID_ADMINISTRATOR)
					right = CxSec.SEC_RIGHT_SET_ADMIN;
				else
				{
					string functionKey = string.Empty;
					if (entity != Guid.Empty && string.IsNullOrEmpty(instance))
					{
						functionKey = string.Format("2_{0}_", entity);
					}
					else if (entity == Guid.Empty && !string.IsNullOrEmpty(instance))
					{
						functionKey = string.Format("3_00000000-0000-0000-0000-000000000000_{0}", instance);
					}
					else if (entity != Guid.Empty && !string.IsNullOrEmpty(instance))
					{
						functionKey = string.Format("4_{0}_{1}", entity, instance);
					} else
						throw new ArgumentException("Invalid argument", "entity and instance are empty");

					uint sqlRight = 0x00000000;

					using (SqliteConnection con = CxDatabase.GetOpenDBConnection)
					using (CxDBCommand cmdSelect = new CxDBCommand(string.Format(
						@"SELECT lRightSet, lRight 
							FROM syncCxSec JOIN CxSecUser ON CxSecUser.lCxSecUserID = syncCxSec.lSecUserID
							WHERE CxSecUser.strUserID = '{0}' AND syncCxSec.strFunctionKey = '{1}' ", CxDatabase.PSQL(userID), CxDatabase.PSQL(functionKey)), con))
					{
						CxDataReader drRight = cmdSelect.ExecuteReader();
						if (drRight.Read())
						{
							Bit32Union convert = new Bit32Union();
							convert.Int32 = drRight.GetInt("lRightSet") & drRight.GetInt("lRight");
							sqlRight = convert.UInt32;
							if (drRight.Read())
							{
								throw new Exception("CxSec.GetRight() more than 1 row available!");
							}
						}
						drRight.Close();
					}
					right = sqlRight;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return right;
		}

		/// <summary>
		/// Gets the right (as bitmask) from CxSec for the active user and the specified function
		/// and on the specified entity and row.
		/// </summary>
		/// <param name="function">Function to identify the right</param>
		/// <param name="entity">Datasource entity (GUID)</param>
		/// <param name="instance">strGUID of the dataset; empty if for all datasets instance</param>
		/// <returns>Bitmask with right from sec (set flags set)</returns>
		public static uint GetRight(Guid function, Guid entity, string instance)
		{
			uint functionRight = CxSec.GetRight(CxSec.GetActiveUser(), function);
			uint restrictionRight = CxSec.GetRight(CxSec.GetActiveUser(), entity, instance);

			return functionRight & restrictionRight;
		}

		/**
		 * IsRight
		 */

		/// <summary>
		/// Checks if the right (bitmask) of the user/row combination fits (bitwise AND) the rightSet-bitmask.
		/// All bit set in rightSet must also be set in right.
		/// </summary>
		/// <param name="right">"User reight"</param>
		/// <param name="rightSet">"Minimal reight set"</param>
		/// <returns>true, when all right bits rightSet are set in right</returns>
		public static bool IsRight(uint right, uint rightSet)
		{
			if (rightSet == SEC_RIGHT_NONE)
			{
				if (right == SEC_RIGHT_NONE ||
					(right & SEC_RIGHT_DENY) == SEC_RIGHT_DENY)
				{
					return true;
				}
				return false;
			}

			return ((right & rightSet) == rightSet);
				
		}

		/// <summary>
		/// Checks if one of the right (bitmask) of the user/row combination fits (bitwise OR) the rightSet-bitmask.
		/// At least one bit set in right must also be set in rightSet
		/// </summary>
		/// <param name="right">"User reight"</param>
		/// <param name="rightSet">"Minimal reight set"</param>
		/// <returns>true, when at least one bit of rightSet is set in right</returns>
		public static bool IsRightOneOf(uint right, uint rightSet)
		{
			if (rightSet == SEC_RIGHT_NONE)
			{
				if (right == SEC_RIGHT_NONE ||
					(right & SEC_RIGHT_DENY) == SEC_RIGHT_DENY)
				{
					return true;
				}
				return false;
			}

			return ((right & rightSet) != 0);

		}

		#region private members
		[StructLayout(LayoutKind.Explicit)]
		private struct Bit32Union
		{
			[FieldOffset(0)]
			public Int32 Int32;

			[FieldOffset(0)]
			public UInt32 UInt32;
		}
		#endregion

		#region ApplyRights

		/// <summary>
		/// Enables or disables the control based on the given rights
		/// </summary>
		/// <param name="ctrl"></param>
		/// <param name="right"></param>
		public static void ApplyRight(View ctrl, uint right)
		{
			ctrl.IsEnabled = CxSec.IsRight(right, CxSec.SEC_RIGHT_WRITE);
		}

		/// <summary>
		/// Enables or disables the control based on the given rights
		/// </summary>
		/// <param name="ctrl"></param>
		/// <param name="right"></param>
		public static void ApplyRight(MenuItem ctrl, uint right)
		{
			ctrl.IsEnabled = CxSec.IsRight(right, CxSec.SEC_RIGHT_WRITE);
		}

		#endregion
	}
}
