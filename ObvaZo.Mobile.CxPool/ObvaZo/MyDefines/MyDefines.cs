using System;

namespace ObvaZo.MyDefines
{
    /// <summary>
    /// Both groups use the same key strings. Only the Int64 class IDs, -10 and -110, tell them
    /// apart.
    /// </summary>
    public class Custfield
    {
        // Define custfield classes                         
        public const Int64 CF_MOBILE_BASE_PARTNERSETTINGS = -10;
        public const Int64 CF_MOBILE_PARTNERSETTINGS = -110;
        public const string CF_MOBILE_BASE_PARTNERSETTINGS_BATTERYWARNINGLEVEL = "BatteryWarningLevel"; // Int64, Minuten mit aktuellem Wert zwischen Akkuwarnungen
        public const string CF_MOBILE_BASE_PARTNERSETTINGS_SECLOGINRETENTIONTIME = "SecLoginRetentionTime";  // Int64, Minuten zwischen Secloginchecks
        // Serverspezifische Einstellungen
        public const string CF_MOBILE_PARTNERSETTINGS_BATTERYWARNINGLEVEL = "BatteryWarningLevel"; // Int64, Minuten mit aktuellem Wert zwischen Akkuwarnungen
        public const string CF_MOBILE_PARTNERSETTINGS_SECLOGINRETENTIONTIME = "SecLoginRetentionTime"; // Int64, Minuten zwischen Secloginchecks
        public const string CF_MOBILE_PARTNERSETTINGS_HIDE2FAAUTHENTICATOR = "Hide2FAAuthenticator"; // Boolean
    }

    /// <summary>
    /// Security, Report and License have no members here. The IDs themselves are in the CxPoolNames
    /// classes of the same names.
    /// </summary>
    public class Security
    {
        public Security()
        {
        }
    }

    public class Report
    {
        // Reports

        public Report()
        {
        }
    }

    public class License
    {
        // Licensing

        public License()
        {
        }
    }
}
