/*
 * Checks a license string against the syncCxLic table.
 */
namespace ObvaZo.Mobile.CxPool
{
	public class CxLic
		{
		public static bool IsLicValid(string license)
			{
			string strWhere = string.Format("strLicense = '{0}'", CxDatabase.PSQL(license ?? string.Empty));

			if (CxDatabase.DBLookup("strLicense", "syncCxLic", strWhere, out object objAccess))
				{
				// Requires an exact, case-sensitive match; a null license is searched as empty but
				// never passes.
				if (license == objAccess.ToString())
					{
					return true;
					}
				}

			return false;
			}

		}//Ende CxLic
}
