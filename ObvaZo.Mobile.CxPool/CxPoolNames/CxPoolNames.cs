//System

using System;

namespace CxPoolNames
{
    /// <summary>
    /// Two setting classes are given as Int64 numbers, each with its own set of key names, but the
    /// key strings are identical across the two, so only the class number tells a base setting from
    /// its counterpart. Because these are const fields, their values are compiled into every
    /// assembly that uses them, and a changed value reaches such an assembly only after it is
    /// rebuilt.
    /// </summary>
    public class Custfield
    {
        // Define custfield classes                         
        public const Int64 CF_MOBILE_BASE_PARTNERSETTINGS = -10;
        /// <summary>
        /// The class numbers are -10 and -110; keep them distinct, since the keys under them
        /// repeat.
        /// </summary>
        public const Int64 CF_MOBILE_PARTNERSETTINGS = -110;
        /// <summary>
        /// Equal to CF_MOBILE_PARTNERSETTINGS_BATTERYWARNINGLEVEL, so the same key string names
        /// this setting in both classes.
        /// </summary>
        public const string CF_MOBILE_BASE_PARTNERSETTINGS_BATTERYWARNINGLEVEL = "BatteryWarningLevel"; // Int64, Minuten mit aktuellem Wert zwischen Akkuwarnungen
        public const string CF_MOBILE_BASE_PARTNERSETTINGS_SECLOGINRETENTIONTIME = "SecLoginRetentionTime";  // Int64, Minuten zwischen Secloginchecks
        /// <summary>
        /// Its counterpart at the end of the class carries the same string, Hide2FAAuthenticator.
        /// </summary>
        public const string CF_MOBILE_BASE_PARTNERSETTINGS_HIDE2FAAUTHENTICATOR = "Hide2FAAuthenticator"; // Boolean
        // Serverspezifische Einstellungen
        public const string CF_MOBILE_PARTNERSETTINGS_BATTERYWARNINGLEVEL = "BatteryWarningLevel"; // Int64, Minuten mit aktuellem Wert zwischen Akkuwarnungen
        public const string CF_MOBILE_PARTNERSETTINGS_SECLOGINRETENTIONTIME = "SecLoginRetentionTime"; // Int64, Minuten zwischen Secloginchecks
        /// <summary>
        /// ObvaZo.MyDefines.Custfield declares every constant here except
        /// CF_MOBILE_BASE_PARTNERSETTINGS_HIDE2FAAUTHENTICATOR, with the same values, so code
        /// importing both namespaces must qualify the class name.
        /// </summary>
        public const string CF_MOBILE_PARTNERSETTINGS_HIDE2FAAUTHENTICATOR = "Hide2FAAuthenticator"; // Boolean
    }
    /// <summary>
    /// Function ids are upper-case GUID strings, and the trailing comment on each gives its place
    /// as a backslash path. Each child's constant name except SEC_FUNCID_DATENENTITY1 is its
    /// parent's name plus one segment, so the tree can otherwise be read from the names alone.
    /// </summary>
    public class Security
    {
        //---------------------------------------------------------------------------
        // Define FunctionIds as constants                                                              // Description
        //------------------------------------------------------------------------------
        public const string SEC_FUNCID_CXDATALOGGER = "17F482A5-BB38-4275-B6E0-45475088FAF8";                // CxDataLoggger                                  
        //------------------------------------------------------------------------------
        // - SEC_FUNCID_CXSUPPORT                                                   
        //------------------------------------------------------------------------------
        public const string SEC_FUNCID_CXSUPPORT = "28F34985-A086-4AB5-AF83-E4149053C5DA";                    // CxSupport                                      
        public const string SEC_FUNCID_CXSUPPORT_TICKETS = "FCC45CC6-7607-4E1A-9792-999543C5563E";            // CxSupport\Tickets                              
        //----------------------------------------------------------------------------
        // - CxSEC                                                                        
        // - CxSEC_Roles                                                                  
        // - CxSEC_User                                                                  
        // - CxSEC_Lock                                                                  
        //---------------------------------------------------------------------------
        public const string SEC_FUNCID_CXSEC = "DD37EB25-F98D-4C9B-A46D-646669D6342B";                        // CxSEC                                          
        public const string SEC_FUNCID_CXSEC_ROLES = "F51C255C-D097-4820-A9C5-5BA2047E221A";                  // CxSec\Roles                                    
        public const string SEC_FUNCID_CXSEC_USER = "B8F09DBD-D6B1-40C5-B365-0832884388E3";                    // CxSec\User                                     
        public const string SEC_FUNCID_CXSEC_LOCK = "7D66778B-EBA5-4E3B-828D-E0941BED2753";                    // CxSec\Lock                                     
        //---------------------------------------------------------------------------
        // - SEC_FUNCID_CXREPORT                                                   
        //---------------------------------------------------------------------------
        public const string SEC_FUNCID_CXREPORT = "AEE2E2DA-4F4A-4FAC-B6CD-2DF9484585EE";                    // CxReport                                       
        //---------------------------------------------------------------------------
        // - SEC_FUNCID_CXLICENSE                                                                          
        //---------------------------------------------------------------------------
        public const string SEC_FUNCID_CXLICENSE = "4E295288-653F-4337-AE39-FD299E7F2B93";                    // CxLICENSE                                      
        //---------------------------------------------------------------------------
        // - SEC_FUNCID_CXSYNC                                                   
        // - SEC_FUNCID_CXSYNC_MANDAT                                             
        // - SEC_FUNCID_CXSYNC_PARTNER                                            
        // - SEC_FUNCID_CXSYNC_REINIT                                             
        // - SEC_FUNCID_CXSYNC_STARTMENU                                           
        //---------------------------------------------------------------------------
        public const string SEC_FUNCID_CXSYNC = "200339B9-7FAD-4639-A204-D68EB7768013";                       // CxSync                                   
        /// <summary>
        /// The four CxSync children share the SEC_FUNCID_CXSYNC_ prefix; the report profile for the
        /// same area is spelled CXSYNCHRONIZE, so a search on one spelling misses the other.
        /// </summary>
        public const string SEC_FUNCID_CXSYNC_MANDAT = "205AF275-FF69-40AD-9C7D-4FD03AF7607B";                // CxSync\Mandat                                  
        public const string SEC_FUNCID_CXSYNC_PARTNER = "A9483095-6464-47E5-A0C7-8A6836E516FA";               // CxSync\Partner                                 
        public const string SEC_FUNCID_CXSYNC_REINIT = "20CAA002-BD6C-4ECA-9E2D-278C92FBDE6F";                // CxSync\Reinit                                  
        public const string SEC_FUNCID_CXSYNC_STARTMENU = "1229C1D1-BDD2-4CDB-9047-F9A1381DF419";             // CxSync\Startmenu                               
        //----------------------------------------------------------------------------
        // - SEC_FUNCID_CXCRASHRPT                                                   
        //---------------------------------------------------------------------------
        public const string SEC_FUNCID_CXCRASHRPT = "DE950FD2-E43C-4040-8680-12764A35D60D";                   // CxCrashRpt                                     
        //---------------------------------------------------------------------------
        // - SEC_FUNCID_ROOT                                                   
        // - SEC_FUNCID_ROOT_SUBLEVEL1A                                             
        // - SEC_FUNCID_ROOT_SUBLEVEL1B                                            
        // - SEC_FUNCID_ROOT_SUBLEVEL1B_SUBLEVEL2A                                           
        //---------------------------------------------------------------------------
        public const string SEC_FUNCID_ROOT = "55BC6AAF-770E-43DF-B950-65EA61403B6B";                         // Root                                           
        /// <summary>
        /// Sublevel1A has no children here; only Sublevel1B carries a second level.
        /// </summary>
        public const string SEC_FUNCID_ROOT_SUBLEVEL1A = "7C9B405E-B5FA-4D7A-9050-C7D1D3211B9B";             // Root\Sublevel1A                                
        public const string SEC_FUNCID_ROOT_SUBLEVEL1B = "BF2D6EC2-E299-4CFD-944D-313EC7945F41";             // Root\Sublevel1B                                
        public const string SEC_FUNCID_ROOT_SUBLEVEL1B_SUBLEVEL2A = "8DD92605-16B4-488E-B6B6-BB54371714F5";  // Root\Sublevel1B\Sublevel2A                     
        /// <summary>
        /// Its path comment puts it one level below SEC_FUNCID_ROOT_SUBLEVEL1B_SUBLEVEL2A, but its
        /// name lacks the ROOT_ prefix, so a search by name prefix will not find it with the rest
        /// of the Root tree.
        /// </summary>
        public const string SEC_FUNCID_DATENENTITY1 = "ECD6F376-DB32-440B-A67B-DC1DA877E451";                 // Root\Sublevel1B\Sublevel2A\DatenEntity1        
        //---------------------------------------------------------------------------
    }
    /// <summary>
    /// Report ids come in groups: a REPORT_PROFILE_&lt;name&gt; constant opens each group, and the
    /// reports after it carry REPORT_&lt;name&gt;_ as prefix. For example,
    /// REPORT_PROFILE_CXWATCHDOG is followed by REPORT_CXWATCHDOG_ALARM and
    /// REPORT_CXWATCHDOG_CHECK.
    /// </summary>
    public class Report
    {
        // Reports

        // Define ReportId's as constants                                       // Description
        //------------------------------------------------------------------------------
        public const string REPORT_PROFILE_CXPOOLTEST = "A3304A35-26EB-4990-B7D7-24B157D1F449";
        public const string REPORT_CXPOOLTEST_CR_TYPENSCHILD = "EF8079F7-CF1D-4450-9633-9D11AAF199AC";
        public const string REPORT_CXPOOLTEST_CR_BESTELLTEARTIKEL = "2F13FCDD-7AB3-421A-8CBE-6298451BFC3D";
        public const string REPORT_CXPOOLTEST_WEB_MONATSBERICHT = "DD688392-A1AA-4DD9-8EDD-572B64F5D494";
        public const string REPORT_CXPOOLTEST_CR_PERSONLISTE = "4587E547-B2B7-487E-BCA8-22974752FD36";
        public const string REPORT_CXPOOLTEST_TEST2 = "E1AED072-BA30-4435-AEB9-54265B0A0A0E";
        public const string REPORT_CXPOOLTEST_REPORT_EXAMPLE_1 = "B2422875-A22E-48A1-BBC3-EDDA770AC14D";
        public const string REPORT_CXPOOLTEST_SQL_MONATSBERICHT = "89E28DF0-814D-430F-9D33-C7FA32E0BB99";
        public const string REPORT_CXPOOLTEST_OHNE_LABEL = "3F7C5643-25F9-4EEE-BECC-C62B05D57475";
        /// <summary>
        /// Opens the Profile1 group, whose reports use the prefix REPORT_PROFILE1_; a search for
        /// REPORT_PROFILE without the trailing underscore matches these reports as well as the
        /// profile constants.
        /// </summary>
        public const string REPORT_PROFILE_PROFILE1 = "04E0EDAA-41E6-4DE2-A6AA-ED81F20FE4F9";
        public const string REPORT_PROFILE1_REPORT11 = "66D8346E-BC26-492B-B953-0E5773D8C7FD";
        public const string REPORT_PROFILE1_REPORT12 = "5F693E3B-157C-46CF-970E-51B297578F99";
        public const string REPORT_PROFILE1_REPORT13 = "BFB4C3E2-18CF-4A2D-B521-A0F3F146B0E1";
        /// <summary>
        /// Profile2 is followed directly by another profile, so it has no report constants in this
        /// class.
        /// </summary>
        public const string REPORT_PROFILE_PROFILE2 = "DB98934A-C08C-4F06-9C2F-4953FAF10B0B";
        public const string REPORT_PROFILE_CXWATCHDOG = "87B6352F-5CA6-4950-923E-DB676A21883A";
        public const string REPORT_CXWATCHDOG_ALARM = "53E44713-F7E9-4110-8888-43CD472853DB";
        public const string REPORT_CXWATCHDOG_CHECK = "D9CFE9D0-82B1-424A-8FB0-32577CB773DD";
        public const string REPORT_PROFILE_CXREPORT = "14908584-7080-4E51-B72B-BA2BD8916962";
        public const string REPORT_CXREPORT_REPORTOVERVIEW = "BCE42E66-7DBA-44EC-B2B5-3B0BD951C1A6";
        public const string REPORT_PROFILE_CXSECURITY = "8B4ED742-1DE7-40B7-B8BD-60ADEBF1439A";
        public const string REPORT_CXSECURITY_USERROLL = "550921CB-F0EB-4BF9-A5E7-D176947FA38B";
        public const string REPORT_PROFILE_CXLICENSE = "0696E16F-38B6-456A-A28B-A568F73F4014";
        public const string REPORT_CXLICENSE_LICENSEOVERVIEW = "DDDFC74C-12B1-4335-B417-CABE6B0DFAC4";
        public const string REPORT_PROFILE_CXSYNCHRONIZE = "7F56486D-C8B6-4BFE-AF91-0E05C24A5962";
        public const string REPORT_CXSYNCHRONIZE_SETTINGS = "89F34311-73F8-4019-8503-3A57F525992F";
    }
    /// <summary>
    /// Holds two kinds of string key. LICIDs turn the tail of the constant name into a dotted
    /// mixed-case value, and flags hold the constant name itself, except LIC_F_CXSYNC. For example,
    /// LIC_LICID_CXLICCONVERT_TESTLIC_1 holds LIC_LICID_CxLicConvert.TestLic.1, so a value cannot
    /// be rebuilt from its name by a case change alone.
    /// </summary>
    public class License
    {
        // Licensing

        // Define LICIDs as constants (linking key)                                    // Description
        //------------------------------------------------------------------------------
        // Test licenses for license conversion function                                                      
        //------------------------------------------------------------------------------
        // ObvaZo License                                                                  
        //------------------------------------------------------------------------------
        public const string LIC_LICID_CXLICCONVERT_TESTLIC_1 = "LIC_LICID_CxLicConvert.TestLic.1";         // LIC_LICID_CxLicConvert_TestLic_1
        public const string LIC_LICID_CXLICCONVERT_TESTLIC_2 = "LIC_LICID_CxLicConvert.TestLic.2";        // LIC_LICID_CxLicConvert_TestLic_2
        public const string LIC_LICID_CXLICCONVERT_TESTLIC_3 = "LIC_LICID_CxLicConvert.TestLic.3";         // LIC_LICID_CxLicConvert_TestLic_3
        /// <summary>
        /// Though named Flag, it sits between TestLic.3 and TestLic.4 and has their dotted LICID
        /// form, so it belongs with the LICIDs and not with the LIC_F_ flags below.
        /// </summary>
        public const string LIC_LICID_CXLICCONVERT_TESTLIC_FLAG = "LIC_LICID_CxLicConvert.TestLic.Flag";   // LIC_LICID_CxLicConvert_TestLic_Flag
        public const string LIC_LICID_CXLICCONVERT_TESTLIC_4 = "LIC_LICID_CxLicConvert.TestLic.4";         // LIC_LICID_CxLicConvert_TestLic_4

        // Define Flags as constants (linking key)                                    // Description
        //------------------------------------------------------------------------------
        public const string LIC_F_CXSYNC = "LIC_F_CxSync";
        /// <summary>
        /// From here to the end of the flag list, each value repeats its constant name exactly;
        /// LIC_F_CXSYNC above is the one flag whose value is mixed case.
        /// </summary>
        public const string LIC_F_RPG_COPY = "LIC_F_RPG_COPY";
        public const string LIC_F_RPG_EDIT = "LIC_F_RPG_EDIT";
        public const string LIC_F_RPG_ELEMENTS_BASIC = "LIC_F_RPG_ELEMENTS_BASIC";
        public const string LIC_F_RPG_PUBLISH = "LIC_F_RPG_PUBLISH";
        public const string LIC_F_MDE_DB_MAINTENANCE = "LIC_F_MDE_DB_MAINTENANCE";
        /// <summary>
        /// The two LIC_F_RP_ flags differ from the LIC_F_RPG_ ones by a single letter, so a prefix
        /// search on LIC_F_RP also matches every RPG flag.
        /// </summary>
        public const string LIC_F_RP_CHART = "LIC_F_RP_CHART";
        public const string LIC_F_RP_SAVE_FILTER = "LIC_F_RP_SAVE_FILTER";
        public const string LIC_F_RPG_AUTO_EXEC = "LIC_F_RPG_AUTO_EXEC";
        public const string LIC_F_RPG_EDIT_EXPORT = "LIC_F_RPG_EDIT_EXPORT";
        /// <summary>
        /// The ELEMENTS_BASIC, ELEMENTS_EX and ELEMENTS_STD flags are spread across the list rather
        /// than kept together, so check the whole block before adding a similar one.
        /// </summary>
        public const string LIC_F_RPG_ELEMENTS_EX = "LIC_F_RPG_ELEMENTS_EX";
        public const string LIC_F_RPG_ELEMENTS_STD = "LIC_F_RPG_ELEMENTS_STD";
        public const string LIC_F_RPG_FILTER = "LIC_F_RPG_FILTER";
        /// <summary>
        /// LIC_F_RPG_FILTER_NEW extends LIC_F_RPG_FILTER, so a prefix match on the shorter name
        /// also returns it; the same holds for LIC_F_RPG_EDIT and LIC_F_RPG_EDIT_EXPORT.
        /// </summary>
        public const string LIC_F_RPG_FILTER_NEW = "LIC_F_RPG_FILTER_NEW";
        public const string LIC_F_RPG_FORM = "LIC_F_RPG_FORM";
        public const string LIC_F_RPG_MULTI_LANG = "LIC_F_RPG_MULTI_LANG";
        public const string LIC_F_RPG_NEW = "LIC_F_RPG_NEW";
        public const string LIC_F_RPG_QUERY_EDIT = "LIC_F_RPG_QUERY_EDIT";
        public const string LIC_F_RPG_QUERY_NEW = "LIC_F_RPG_QUERY_NEW";
        public const string LIC_F_RPG_TEMPLATE = "LIC_F_RPG_TEMPLATE";
        /// <summary>
        /// After this last RPG flag comes TESTONLY, which lies outside the LIC_F_ naming and whose
        /// value TESTOnly differs in case from its name.
        /// </summary>
        public const string LIC_F_RPG_HEADER_FOOTER = "LIC_F_RPG_HEADER_FOOTER";


        // Indipendent flag                                           
        public const string TESTONLY = "TESTOnly";
    }
}
