namespace WinFAPNames
{
/// <summary>
/// Fixed names and identifiers under which settings and custom fields are read. Negative values
/// identify option groups; positive values identify custom-field tables. A key string is unique
/// only within its group or table, so a lookup needs both the group or table identifier and the
/// key.
/// </summary>
public class Custfield
{
  /// <summary>
  /// The base identifier and the one below it hold the same five key strings. Which set is read
  /// depends on the identifier passed with the key, not on the key text.
  /// </summary>
  public const long CF_MOBILE_BASE_PARTNERSETTINGS = -10L;
  public const long CF_MOBILE_PARTNERSETTINGS = -110L;
  /// <summary>
  /// Option groups are negative and spaced ten apart inside blocks of a thousand. For example, the
  /// general group is -1000, the device group is -1010 and the budget group is -1020. New groups
  /// should take an unused value, because reusing one would mix two groups' keys under one
  /// identifier.
  /// </summary>
  public const long OPTION_GROUP_GENERAL = -1000L;
  public const long OPTION_GROUP_DEVICE = -1010L;
  public const long OPTION_GROUP_BUDGET = -1020L;
  public const long OPTION_GROUP_ARTIKEL = -1030L;
  public const long OPTION_GROUP_PERSON = -1040L;
  public const long OPTION_GROUP_ORG = -1050L;
  public const long OPTION_GROUP_KURS = -1060L;
  public const long OPTION_GROUP_AGENDA = -1070L;
  public const long OPTION_GROUP_EINSATZ = -1080L;
  public const long OPTION_GROUP_TEXTVERARBEITUNG = -1090L;
  /// <summary>
  /// This block starts at -2000, so its values do not overlap the -1000 to -1090 range above it.
  /// </summary>
  public const long OPTION_GROUP_MSTWEB = -2000L;
  public const long OPTION_GROUP_MESSAGE = -2010L;
  public const long OPTION_GROUP_DOCMNGMT = -2020L;
  public const long OPTION_GROUP_ISO20022 = -2030L;
  public const long OPTION_GROUP_ALARMSYSTEM = -2040L;
  public const long OPTION_GROUP_DEFCOM = -2050L;
  public const long OPTION_GROUP_LOHNAUSWEIS = -2060L;
  public const long OPTION_GROUP_EMAIL = -2070L;
  public const long OPTION_GROUP_ARBEITSPLAN = -2080L;
  public const long OPTION_GROUP_NEWS = -2090L;
  public const long OPTION_GROUP_CONTRIBUTION = -2100L;
  /// <summary>
  /// This block starts at -3000.
  /// </summary>
  public const long OPTION_GROUP_IMPEXP = -3000L;
  public const long OPTION_GROUP_DB = -3010L;
  public const long OPTION_GROUP_FTP = -3020L;
  public const long OPTION_GROUP_GIS = -3030L;
  public const long OPTION_GROUP_USERLOG = -3040L;
  public const long OPTION_GROUP_AREAMNGMT = -3050L;
  /// <summary>
  /// This block starts at -4000.
  /// </summary>
  public const long OPTION_GROUP_FILTER = -4000L;
  public const long OPTION_GROUP_BEZEICHNER = -4010L;
  /// <summary>
  /// This value sits one step above the filter-label group instead of ten, so -4012 to -4019 are
  /// still free next to it. Any group added here must avoid -4011.
  /// </summary>
  public const long OPTION_GROUP_QUICKINFO = -4011L;
  public const long OPTION_GROUP_REPORT = -4020L;
  /// <summary>
  /// Unlike the blocks above, the web app and customer groups each hold a single value with no keys
  /// in this class.
  /// </summary>
  public const long OPTION_GROUP_WEBAPP = -5000L;
  public const long OPTION_GROUP_CUSTOMER = -8000L;
  /// <summary>
  /// Custom-field table identifiers are positive, so they never collide with the negative option
  /// groups, even when the same key text is read from both.
  /// </summary>
  public const long CF_TABLE_4EXPORT = 240L;
  public const long CF_TABLE_ARTIKELFAHRZEUG = 20005L;
  public const long CF_TABLE_ARTIKELHAUS = 20006L;
  public const string CF_MOBILE_BASE_PARTNERSETTINGS_BATTERYWARNINGLEVEL = "BatteryWarningLevel";
  public const string CF_MOBILE_BASE_PARTNERSETTINGS_SECLOGINRETENTIONTIME = "SecLoginRetentionTime";
  public const string CF_MOBILE_BASE_PARTNERSETTINGS_PRIMARYARTIKELSEARCHFIELD = "PrimaryArtikelSearchField";
  public const string CF_MOBILE_BASE_PARTNERSETTINGS_PRIMARYPERSONSEARCHFIELD = "PrimaryPersonSearchField";
  public const string CF_MOBILE_BASE_PARTNERSETTINGS_HIDE2FAAUTHENTICATOR = "Hide2FAAuthenticator";
  /// <summary>
  /// These values match the base keys above character for character. Only the group identifier
  /// tells the two sets apart.
  /// </summary>
  public const string CF_MOBILE_PARTNERSETTINGS_BATTERYWARNINGLEVEL = "BatteryWarningLevel";
  public const string CF_MOBILE_PARTNERSETTINGS_SECLOGINRETENTIONTIME = "SecLoginRetentionTime";
  public const string CF_MOBILE_PARTNERSETTINGS_PRIMARYARTIKELSEARCHFIELD = "PrimaryArtikelSearchField";
  public const string CF_MOBILE_PARTNERSETTINGS_PRIMARYPERSONSEARCHFIELD = "PrimaryPersonSearchField";
  public const string CF_MOBILE_PARTNERSETTINGS_HIDE2FAAUTHENTICATOR = "Hide2FAAuthenticator";
  /// <summary>
  /// All keys below are public const, so the compiler copies their values into every caller.
  /// Changing a value only reaches assemblies that are rebuilt. It also stops matching entries
  /// already stored under the old name.
  /// </summary>
  public const string OPTION_GROUP_GENERAL_ROUND = "Round";
  public const string OPTION_GROUP_GENERAL_LOCKUPDATEINTERVAL = "LockUpdateInterval";
  public const string OPTION_GROUP_GENERAL_RESTORELASTID = "RestoreLastID";
  public const string OPTION_GROUP_GENERAL_RESTORELASTTAB = "RestoreLastTab";
  public const string OPTION_GROUP_GENERAL_COLORFEMALE = "ColorFemale";
  public const string OPTION_GROUP_GENERAL_REFRESHPENDINGWORKINTERVAL = "RefreshPendingWorkInterval";
  public const string OPTION_GROUP_GENERAL_EINZELPOSITIONENGERUNDETANZEIGEN = "EinzelpositionenGerundetAnzeigen";
  public const string OPTION_GROUP_GENERAL_CONFIRMSAVE = "ConfirmSave";
  public const string OPTION_GROUP_GENERAL_APPLYMANDANTFILTERONADDITEMS = "ApplyMandantFilterOnAddItems";
  public const string OPTION_GROUP_GENERAL_APPLYMANDANTFILTERONNEWITEMS = "ApplyMandantFilterOnNewItems";
  public const string OPTION_GROUP_GENERAL_OSLOGINPREFIX = "OSLoginPrefix";
  public const string OPTION_GROUP_GENERAL_PASSWORDRULES = "PasswordRules";
  public const string OPTION_GROUP_GENERAL_PASSWORDRULESWEB = "PasswordRulesWeb";
  public const string OPTION_GROUP_GENERAL_PASSWORDSHOWLASTCHAR = "PasswordShowLastChar";
  public const string OPTION_GROUP_GENERAL_MAXIMAGERESOLUTION = "MaxImageResolution";
  public const string OPTION_GROUP_GENERAL_WEBAPPURL = "WebAppUrl";
  public const string OPTION_GROUP_GENERAL_USERNAMEFORMAT = "UserNameFormat";
  public const string OPTION_GROUP_DEVICE_ABSCHREIBUNGBERECHNUNGSMODELL = "AbschreibungBerechnungsmodell";
  public const string OPTION_GROUP_BUDGET_ROUNDBUDGET = "RoundBudget";
  public const string OPTION_GROUP_BUDGET_ROUNDKOSTEN = "RoundKosten";
  public const string OPTION_GROUP_BUDGET_KOSTENPOSNR4GJ = "KostenPosNr4GJ";
  public const string OPTION_GROUP_ARTIKEL_WARTUNGSJOURNALKOSTENSTELLEFROM = "WartungsjournalKostenstelleFrom";
  public const string OPTION_GROUP_ARTIKEL_SHOWWARNINGPENDINGWARTUNG = "ShowWarningPendingWartung";
  public const string OPTION_GROUP_ARTIKEL_UNIQUEARTIKELNR = "UniqueArtikelNr";
  public const string OPTION_GROUP_ARTIKEL_UNIQUESERIENNR = "UniqueSerienNr";
  public const string OPTION_GROUP_ARTIKEL_UNIQUEIDENTIFIKATION = "UniqueIdentifikation";
  public const string OPTION_GROUP_ARTIKEL_STATEATPERSMATERIALOUT = "StateAtPersMaterialOut";
  public const string OPTION_GROUP_ARTIKEL_STATEATPERSMATERIALRETURN = "StateAtPersMaterialReturn";
  public const string OPTION_GROUP_ARTIKEL_COLORFOREIGN = "ColorForeign";
  /// <summary>
  /// This key has the same text as the device group's key. The group identifier alone decides
  /// whether the equipment setting or the device setting is read.
  /// </summary>
  public const string OPTION_GROUP_ARTIKEL_ABSCHREIBUNGBERECHNUNGSMODELL = "AbschreibungBerechnungsmodell";
  public const string OPTION_GROUP_ARTIKEL_BEVORSTEHENDEWARTUNG = "BevorstehendeWartung";
  public const string OPTION_GROUP_ARTIKEL_USEINBETRIEBNAHMEDATUM4PENDINGWARTUNG = "UseInbetriebnahmeDatum4PendingWartung";
  public const string OPTION_GROUP_ARTIKEL_VADEFAULTFAKTORAUFWAND = "VADefaultFaktorAufwand";
  public const string OPTION_GROUP_ARTIKEL_VADEFAULTFAKTORERTRAG = "VADefaultFaktorErtrag";
  public const string OPTION_GROUP_ARTIKEL_SHOWNOTINSTUECKLISTE = "ShowNotInStueckliste";
  /// <summary>
  /// The underscore in these three values is part of the stored key. It must be kept when the key
  /// is compared or written.
  /// </summary>
  public const string OPTION_GROUP_PERSON_DIENSTJAHRGUELTIG_BISUNDMITEINTRITTMONAT = "DienstjahrGueltig_BisUndMitEintrittMonat";
  public const string OPTION_GROUP_PERSON_DIENSTJAHRGUELTIG_ABAUSTRITTMONAT = "DienstjahrGueltig_AbAustrittMonat";
  public const string OPTION_GROUP_PERSON_DIENSTJAHRGUELTIG_ABAKTUELLERMONAT = "DienstjahrGueltig_AbAktuellerMonat";
  public const string OPTION_GROUP_PERSON_UNIQUEPERSONNR = "UniquePersonNr";
  public const string OPTION_GROUP_PERSON_MAXALTER = "MaxAlter";
  public const string OPTION_GROUP_PERSON_MAXDIENSTJAHRE = "MaxDienstjahre";
  public const string OPTION_GROUP_KURS_NOTIFICATIONSUBJECT = "NotificationSubject";
  public const string OPTION_GROUP_KURS_ANMELDENBISBEFORINSTANZ = "AnmeldenBisBeforInstanz";
  public const string OPTION_GROUP_KURS_FILLLEVELPERCENTWARNING = "FillLevelPercentWarning";
  public const string OPTION_GROUP_KURS_FILLLEVELINTERVAL = "FillLevelInterval";
  public const string OPTION_GROUP_KURS_PLANUNGTOHISTORYAFTER = "PlanungToHistoryAfter";
  public const string OPTION_GROUP_KURS_ENTNOTIFICATIONMULTILANGUAGE = "EntNotificationMultilanguage";
  public const string OPTION_GROUP_KURS_ENTSENDEMAILNOTIFICATIONTOLEITER = "EntSendEMailNotificationToLeiter";
  public const string OPTION_GROUP_KURS_ENTCHECKKURSPRECONDITION = "EntCheckKursPrecondition";
  public const string OPTION_GROUP_KURS_SHOWLINKEDPERSONENTRIES = "ShowLinkedPersonEntries";
  public const string OPTION_GROUP_KURS_PUBLISHDATE = "PublishDate";
  public const string OPTION_GROUP_KURS_AUTOANMELDENVONBIS = "AutoAnmeldenVonBis";
  public const string OPTION_GROUP_KURS_ANMELDENVONAFTERPUBLISH = "AnmeldenVonAfterPublish";
  public const string OPTION_GROUP_KURS_ANMELDENVONMODE = "AnmeldenVonMode";
  public const string OPTION_GROUP_KURS_FEEDBACKFILLOUTTIME = "FeedbackFillOutTime";
  public const string OPTION_GROUP_KURS_FEEDBACKSENDMODE = "FeedbackSendMode";
  public const string OPTION_GROUP_AGENDA_COLORALARM = "ColorAlarm";
  public const string OPTION_GROUP_AGENDA_COLORUEBUNG = "ColorUebung";
  public const string OPTION_GROUP_AGENDA_COLORDIENSTE = "ColorDienste";
  public const string OPTION_GROUP_AGENDA_COLOROTHER = "ColorOther";
  public const string OPTION_GROUP_AGENDA_COLORAUSBILDUNG = "ColorAusbildung";
  public const string OPTION_GROUP_AGENDA_COLORKURSINSTANZ = "ColorKursInstanz";
  public const string OPTION_GROUP_AGENDA_SHOWWEEK = "ShowWeek";
  public const string OPTION_GROUP_AGENDA_FIRSTDAYOFWEEK = "FirstDayOfWeek";
  public const string OPTION_GROUP_AGENDA_KURSMODE = "KursMode";
  public const string OPTION_GROUP_AGENDA_KURSMANDANT = "KursMandant";
  /// <summary>
  /// The value contains "ä" while the constant name spells it "AE". Lookups use the value, so the
  /// umlaut must stay exactly as written.
  /// </summary>
  public const string OPTION_GROUP_AGENDA_KURSAKTIVITAETSART = "KursAktivitätsart";
  /// <summary>
  /// The lowercase "i" at the start is part of the key.
  /// </summary>
  public const string OPTION_GROUP_AGENDA_ICALENDARAKTIVITAETSART = "iCalendarAktivitätsart";
  public const string OPTION_GROUP_AGENDA_ICALENDARORGANIZER = "iCalendarOrganizer";
  public const string OPTION_GROUP_AGENDA_ICALENDARALLINONEFILE = "iCalendarAllInOneFile";
  public const string OPTION_GROUP_AGENDA_ICALENDARUSEALWAYSDTEND = "iCalendarUseAlwaysDTEND";
  public const string OPTION_GROUP_AGENDA_STATUSVISUMENTAVAILABLE = "StatusVisumEntAvailable";
  public const string OPTION_GROUP_AGENDA_STATUSENABLED = "StatusEnabled";
  public const string OPTION_GROUP_AGENDA_STATUSLOCKED = "StatusLocked";
  public const string OPTION_GROUP_AGENDA_ALLOWUNSUBSCRIBEDAYSBEFOR = "AllowUnsubscribeDaysBefor";
  public const string OPTION_GROUP_AGENDA_ALLOWUNSUBSCRIBEDAYSAFTER = "AllowUnsubscribeDaysAfter";
  /// <summary>
  /// The umlaut and "ö" in these values are part of the key, unlike in the ASCII constant names.
  /// </summary>
  public const string OPTION_GROUP_EINSATZ_AKTIVITAETDAUERMINIMUM = "AktivitätDauerMinimum";
  public const string OPTION_GROUP_EINSATZ_AKTIVITAETDAUERAUFLOESUNG = "AktivitätDauerAuflösung";
  /// <summary>
  /// These two status keys share their text with the calendar group's status keys. They are kept
  /// apart only by the group identifier.
  /// </summary>
  public const string OPTION_GROUP_EINSATZ_STATUSLOCKED = "StatusLocked";
  public const string OPTION_GROUP_EINSATZ_STATUSENABLED = "StatusEnabled";
  public const string OPTION_GROUP_EINSATZ_STATUSMONEYAVAILABLE = "StatusMoneyAvailable";
  public const string OPTION_GROUP_EINSATZ_STATUSVISUMENTAVAILABLE = "StatusVisumEntAvailable";
  public const string OPTION_GROUP_EINSATZ_UNIQUEAKTIVITAETSNR = "UniqueAktivitätsNr";
  public const string OPTION_GROUP_EINSATZ_AKTIVITAETDAUERRUNDEN = "AktivitätDauerRunden";
  public const string OPTION_GROUP_TEXTVERARBEITUNG_SERIENEMAILSUBJECT = "SerienEMailSubject";
  public const string OPTION_GROUP_TEXTVERARBEITUNG_SERIENEMAILBODY = "SerienEMailBody";
  public const string OPTION_GROUP_TEXTVERARBEITUNG_ADRESSINTOFIELD = "AdressIntoField";
  /// <summary>
  /// "User" and "Password" also appear as keys in the alarm-system group. Each group therefore
  /// needs its own identifier when read.
  /// </summary>
  public const string OPTION_GROUP_MESSAGE_USER = "User";
  public const string OPTION_GROUP_MESSAGE_PASSWORD = "Password";
  public const string OPTION_GROUP_MESSAGE_IDENTIFIKATION = "Identifikation";
  public const string OPTION_GROUP_MESSAGE_ANZCHARWARNINGLEVEL1 = "AnzCharWarningLevel1";
  public const string OPTION_GROUP_MESSAGE_ANZCHARWARNINGLEVEL2 = "AnzCharWarningLevel2";
  public const string OPTION_GROUP_MESSAGE_SENDACCEPTTIMEDIFF = "SendAcceptTimeDiff";
  public const string OPTION_GROUP_MESSAGE_CONFIGURL = "ConfigURL";
  public const string OPTION_GROUP_MESSAGE_CONFIGPORT = "ConfigPort";
  public const string OPTION_GROUP_MESSAGE_MSGGATEWAYPOLLINGENABLED = "MsgGatewayPollingEnabled";
  public const string OPTION_GROUP_MESSAGE_MSGGATEWAYPOLLINGINTERVAL = "MsgGatewayPollingInterval";
  public const string OPTION_GROUP_MESSAGE_MSGGATEWAYPOLLINGMULTIPLIKATOR = "MsgGatewayPollingMultiplikator";
  public const string OPTION_GROUP_MESSAGE_PURGEBATCHTABLE = "PurgeBatchTable";
  public const string OPTION_GROUP_DOCMNGMT_AUTOSAVE = "AutoSave";
  public const string OPTION_GROUP_DOCMNGMT_FORCECHECKIN = "ForceCheckIn";
  public const string OPTION_GROUP_DOCMNGMT_SHOWJOURNALWITHARTIKEL = "ShowJournalWithArtikel";
  public const string OPTION_GROUP_ISO20022_SENDERIDENTIFIKATION = "SenderIdentifikation";
  public const string OPTION_GROUP_ISO20022_ONLINEBANKINGURL = "OnlineBankingURL";
  public const string OPTION_GROUP_ISO20022_AUTOSAVEISOFILE = "AutoSaveISOFile";
  public const string OPTION_GROUP_ISO20022_USEISO20022 = "UseISO20022";
  public const string OPTION_GROUP_ALARMSYSTEM_INITFILENAME = "InitFilename";
  /// <summary>
  /// The hyphen is part of the key, as in the port keys below.
  /// </summary>
  public const string OPTION_GROUP_ALARMSYSTEM_FTP_ROOTDIR = "FTP-RootDir";
  public const string OPTION_GROUP_ALARMSYSTEM_ALARMFILENAME = "AlarmFilename";
  public const string OPTION_GROUP_ALARMSYSTEM_RESPONSEFILENAME = "ResponseFilename";
  public const string OPTION_GROUP_ALARMSYSTEM_SEQUENCENBR = "SequenceNbr";
  public const string OPTION_GROUP_ALARMSYSTEM_EDITGROUPPAGER = "EditGroupPager";
  public const string OPTION_GROUP_ALARMSYSTEM_SFTP = "SFTP";
  public const string OPTION_GROUP_ALARMSYSTEM_FTP_PORT = "FTP-Port";
  public const string OPTION_GROUP_ALARMSYSTEM_SFTP_PORT = "SFTP-Port";
  public const string OPTION_GROUP_ALARMSYSTEM_USER = "User";
  public const string OPTION_GROUP_ALARMSYSTEM_PASSWORD = "Password";
  public const string OPTION_GROUP_ALARMSYSTEM_SERVER = "Server";
  public const string OPTION_GROUP_ALARMSYSTEM_CONTRACT = "Contract";
  public const string OPTION_GROUP_ALARMSYSTEM_ENABLED = "Enabled";
  public const string OPTION_GROUP_ALARMSYSTEM_ACTSEQUENCENBR = "ActSequenceNbr";
  public const string OPTION_GROUP_ALARMSYSTEM_SSHKEY = "SSHKey";
  public const string OPTION_GROUP_ALARMSYSTEM_SSHPRIVATEKEY = "SSHPrivateKey";
  public const string OPTION_GROUP_ALARMSYSTEM_GPGCRYPT = "GPGCrypt";
  public const string OPTION_GROUP_ALARMSYSTEM_EDITENABLED = "EditEnabled";
  public const string OPTION_GROUP_ALARMSYSTEM_SSHCERTIFICATE = "SSHCertificate";
  public const string OPTION_GROUP_ALARMSYSTEM_ALARMINTERFACE = "AlarmInterface";
  public const string OPTION_GROUP_LOHNAUSWEIS_VIPID = "VIPID";
  public const string OPTION_GROUP_LOHNAUSWEIS_DATAFILE = "DataFile";
  public const string OPTION_GROUP_LOHNAUSWEIS_FREIBETRAG = "Freibetrag";
  public const string OPTION_GROUP_LOHNAUSWEIS_AHV = "AHV";
  public const string OPTION_GROUP_EMAIL_EMAILMAXLEN = "EMailMaxLen";
  public const string OPTION_GROUP_ARBEITSPLAN_UNIQUEARBEITSPLANNR = "UniqueArbeitsplanNr";
  public const string OPTION_GROUP_NEWS_TREATEDASNEW = "TreatedAsNew";
  public const string OPTION_GROUP_CONTRIBUTION_UNIQUENBR = "UniqueNbr";
  public const string OPTION_GROUP_CONTRIBUTION_AUTOFILLVISUM = "AutoFillVisum";
  public const string OPTION_GROUP_CONTRIBUTION_WORDDIR = "WordDir";
  /// <summary>
  /// This has the same text as the course group's notification-subject key. The group identifier
  /// separates them.
  /// </summary>
  public const string OPTION_GROUP_CONTRIBUTION_NOTIFICATIONSUBJECT = "NotificationSubject";
  public const string OPTION_GROUP_CONTRIBUTION_NOTIFICATIONBODY = "NotificationBody";
  public const string OPTION_GROUP_IMPEXP_IMPORTASSERVICE = "ImportAsService";
  public const string OPTION_GROUP_IMPEXP_EXPORTASSERVICE = "ExportAsService";
  public const string OPTION_GROUP_IMPEXP_ENCRYPTPACKAGE = "EncryptPackage";
  public const string OPTION_GROUP_IMPEXP_IMPORTEXPORTMODE = "ImportExportMode";
  public const string OPTION_GROUP_IMPEXP_REPLIKATIONMODE = "ReplikationMode";
  public const string OPTION_GROUP_IMPEXP_DENYEXPORTAKTIVITAET = "DenyExportAktivitaet";
  public const string OPTION_GROUP_IMPEXP_DENYEXPORTALARMORG = "DenyExportAlarmOrg";
  public const string OPTION_GROUP_IMPEXP_DENYEXPORTAGENDA = "DenyExportAgenda";
  public const string OPTION_GROUP_IMPEXP_USEZIPENCRYPTION = "UseZIPEncryption";
  /// <summary>
  /// SchemaVersion and CodeVersion are separate keys in the same group, so each is read and written
  /// under its own name.
  /// </summary>
  public const string OPTION_GROUP_DB_SCHEMAVERSION = "SchemaVersion";
  public const string OPTION_GROUP_DB_CODEVERSION = "CodeVersion";
  public const string OPTION_GROUP_DB_PURGEDELETEDROWTABLE = "PurgeDeletedRowTable";
  public const string OPTION_GROUP_DB_CACHESLEEPTIME = "CacheSleepTime";
  public const string OPTION_GROUP_DB_LOCKRECORDRETRIES = "LockRecordRetries";
  public const string OPTION_GROUP_DB_LOCKRECORDTIMEOUT = "LockRecordTimeout";
  public const string OPTION_GROUP_DB_SHOWBACKUPHINT = "ShowBackupHint";
  public const string OPTION_GROUP_DB_SHOWREPLIKATIONWARNINGHINT = "ShowReplikationWarningHint";
  public const string OPTION_GROUP_DB_DBMAINTENANCEINTERVAL = "DBMaintenanceInterval";
  public const string OPTION_GROUP_DB_LASTDBMAINTENANCE = "LastDBMaintenance";
  public const string OPTION_GROUP_DB_PURGENEWS = "PurgeNews";
  public const string OPTION_GROUP_DB_FORCEUPDATEDBCODEEXECUTED = "ForceUpdateDBCodeExecuted";
  public const string OPTION_GROUP_FTP_IMPORTEXPORTENTERPRISEFTPDIR = "ImportExportEnterpriseFTPDir";
  public const string OPTION_GROUP_FTP_IMPORTEXPORTMANDANTFTPDIR = "ImportExportMandantFTPDir";
  public const string OPTION_GROUP_FTP_IMPORTEXPORTPERSONFTPDIR = "ImportExportPersonFTPDir";
  public const string OPTION_GROUP_FTP_REPLIKATIONFTPDIR = "ReplikationFTPDir";
  public const string OPTION_GROUP_FTP_IMPORTEXPORTFTPSERVER = "ImportExportFTPServer";
  public const string OPTION_GROUP_FTP_IMPORTEXPORTFTPUSER = "ImportExportFTPUser";
  public const string OPTION_GROUP_FTP_IMPORTEXPORTFTPPASSWORD = "ImportExportFTPPassword";
  public const string OPTION_GROUP_FTP_REPLIKATIONFTPSERVER = "ReplikationFTPServer";
  public const string OPTION_GROUP_FTP_REPLIKATIONFTPUSER = "ReplikationFTPUser";
  public const string OPTION_GROUP_FTP_REPLIKATIONFTPPASSWORD = "ReplikationFTPPassword";
  public const string OPTION_GROUP_USERLOG_SETTINGS = "Settings";
  public const string OPTION_GROUP_USERLOG_REFRESHINTERVAL = "RefreshInterval";
  public const string OPTION_GROUP_USERLOG_PURGEUSERLOG = "PurgeUserLog";
  /// <summary>
  /// Unlike the other keys, this value contains spaces. It differs from the key above only by the
  /// suffix, so the whole string must match.
  /// </summary>
  public const string OPTION_GROUP_USERLOG_PURGEUSERLOG_WITH_RECORD = "PurgeUserLog with Record";
  public const string OPTION_GROUP_AREAMNGMT_ADDRIGHT2AUSRUESTUNG = "AddRight2Ausruestung";
  public const string OPTION_GROUP_AREAMNGMT_ADDRIGHT2AGENDA = "AddRight2Agenda";
  public const string OPTION_GROUP_FILTER_PERSONACTIVE = "PersonActive";
  public const string OPTION_GROUP_FILTER_PERSONSORT1 = "PersonSort1";
  public const string OPTION_GROUP_FILTER_PERSONSORT2 = "PersonSort2";
  public const string OPTION_GROUP_FILTER_AGENDASORT1 = "AgendaSort1";
  public const string OPTION_GROUP_FILTER_AGENDADATE = "AgendaDate";
  public const string OPTION_GROUP_FILTER_ACTIVITYSORT1 = "ActivitySort1";
  public const string OPTION_GROUP_FILTER_ACTIVITYDATE = "ActivityDate";
  public const string OPTION_GROUP_FILTER_DEVICEINUSE = "DeviceInUse";
  public const string OPTION_GROUP_FILTER_DEVICESORT1 = "DeviceSort1";
  public const string OPTION_GROUP_FILTER_DEVICESORT2 = "DeviceSort2";
  public const string OPTION_GROUP_FILTER_ABRECHNUNGSORT1 = "AbrechnungSort1";
  public const string OPTION_GROUP_FILTER_ABRECHNUNGDATE = "AbrechnungDate";
  public const string OPTION_GROUP_FILTER_ARTIKELACTIVE = "ArtikelActive";
  public const string OPTION_GROUP_FILTER_KURSINSTANZDATE = "KursInstanzDate";
  public const string OPTION_GROUP_FILTER_KURSACTIVE = "KursActive";
  public const string OPTION_GROUP_FILTER_JOURNALDATE = "JournalDate";
  public const string OPTION_GROUP_FILTER_MESSAGEDATE = "MessageDate";
  public const string OPTION_GROUP_FILTER_PERSONORGANISATIONSORT1 = "PersonOrganisationSort1";
  public const string OPTION_GROUP_FILTER_ALARMORGANISATIONSORT1 = "AlarmOrganisationSort1";
  public const string OPTION_GROUP_FILTER_PERSONKURSSORT1 = "PersonKursSort1";
  public const string OPTION_GROUP_FILTER_ARBEITSPLANSORT1 = "ArbeitsplanSort1";
  public const string OPTION_GROUP_FILTER_ARBEITSPLANDATE = "ArbeitsplanDate";
  public const string OPTION_GROUP_FILTER_ACTIVITYSTATE = "ActivityState";
  public const string OPTION_GROUP_FILTER_PERSONKURSSORT2 = "PersonKursSort2";
  public const string OPTION_GROUP_FILTER_KURSTYP = "KursTyp";
  public const string OPTION_GROUP_FILTER_ARTIKELSORT1 = "ArtikelSort1";
  public const string OPTION_GROUP_FILTER_ARTIKELSORT2 = "ArtikelSort2";
  public const string OPTION_GROUP_FILTER_SHOWNEWS = "ShowNews";
  public const string OPTION_GROUP_FILTER_AREAACTIVE = "AreaActive";
  public const string OPTION_GROUP_FILTER_AREASORT1 = "AreaSort1";
  public const string OPTION_GROUP_FILTER_MANDANTSORT1 = "MandantSort1";
  public const string OPTION_GROUP_FILTER_CONTRIBUTIONSORT1 = "ContributionSort1";
  public const string OPTION_GROUP_FILTER_CONTRIBUTIONDATE = "ContributionDate";
  public const string OPTION_GROUP_FILTER_CONTRIBUTIONACTIVE = "ContributionActive";
  public const string OPTION_GROUP_FILTER_MAXSEARCHRESULTS = "MaxSearchResults";
  public const string OPTION_GROUP_FILTER_AGENDASTATUS = "AgendaStatus";
  public const string OPTION_GROUP_FILTER_RESTORELASTSEARCHTEXT = "RestoreLastSearchtext";
  public const string OPTION_GROUP_FILTER_ONLYINSTANZ = "OnlyInstanz";
  public const string OPTION_GROUP_FILTER_WARTUNGSPLANACTIVE = "WartungsplanActive";
  /// <summary>
  /// The label group and the quick-info group below use many identical key texts, such as "Person",
  /// "Agenda" and "Artikel". They resolve to different settings only through -4010 versus -4011.
  /// </summary>
  public const string OPTION_GROUP_BEZEICHNER_PERSON = "Person";
  public const string OPTION_GROUP_BEZEICHNER_PERSONREPORT = "PersonReport";
  /// <summary>
  /// The value holds "ä" while the constant name uses "AE". The stored key uses the umlaut.
  /// </summary>
  public const string OPTION_GROUP_BEZEICHNER_AKTIVITAET = "Aktivität";
  public const string OPTION_GROUP_BEZEICHNER_AGENDA = "Agenda";
  public const string OPTION_GROUP_BEZEICHNER_ARBEITSPLAN = "Arbeitsplan";
  public const string OPTION_GROUP_BEZEICHNER_KURS = "Kurs";
  public const string OPTION_GROUP_BEZEICHNER_KURSINSTANZ = "Kursinstanz";
  public const string OPTION_GROUP_BEZEICHNER_ARTIKEL = "Artikel";
  public const string OPTION_GROUP_BEZEICHNER_FUNKTION = "Funktion";
  public const string OPTION_GROUP_BEZEICHNER_ABRECHNUNG = "Abrechnung";
  public const string OPTION_GROUP_BEZEICHNER_AREA = "Area";
  public const string OPTION_GROUP_BEZEICHNER_STATISTIK = "Statistik";
  /// <summary>
  /// Unlike the value of the label key for activities, this value is spelled with "ae", not "ä".
  /// The two spellings are not interchangeable when read.
  /// </summary>
  public const string OPTION_GROUP_BEZEICHNER_TAETIGKEIT = "Taetigkeit";
  public const string OPTION_GROUP_BEZEICHNER_ARTIKELSTATISTIK = "Artikelstatistik";
  public const string OPTION_GROUP_BEZEICHNER_ARTIKELSTATISTIKGRUPPE = "ArtikelstatistikGruppe";
  public const string OPTION_GROUP_BEZEICHNER_MANDANT = "Mandant";
  public const string OPTION_GROUP_BEZEICHNER_BEITRAGSGESUCH = "Beitragsgesuch";
  public const string OPTION_GROUP_QUICKINFO_PERSON = "Person";
  public const string OPTION_GROUP_QUICKINFO_AKTIVITAET = "Aktivität";
  public const string OPTION_GROUP_QUICKINFO_AGENDA = "Agenda";
  public const string OPTION_GROUP_QUICKINFO_ARBEITSPLAN = "Arbeitsplan";
  public const string OPTION_GROUP_QUICKINFO_KURSINSTANZ = "Kursinstanz";
  public const string OPTION_GROUP_QUICKINFO_ARTIKEL = "Artikel";
  public const string OPTION_GROUP_QUICKINFO_ABRECHNUNG = "Abrechnung";
  public const string OPTION_GROUP_QUICKINFO_AREA = "Area";
  public const string OPTION_GROUP_QUICKINFO_BEITRAGSGESUCH = "Beitragsgesuch";
  public const string OPTION_GROUP_QUICKINFO_WARTUNGSPLAN = "Wartungsplan";
  public const string OPTION_GROUP_QUICKINFO_TEXTVERARBEITUNG = "Textverarbeitung";
  public const string OPTION_GROUP_QUICKINFO_ORGANISATION = "Organisation";
  /// <summary>
  /// The value contains "ä" and is the only key of this group whose name in the code differs in
  /// language from its text.
  /// </summary>
  public const string OPTION_GROUP_QUICKINFO_GERAET = "Gerät";
  public const string OPTION_GROUP_REPORT_COLORTITLELINE = "ColorTitleLine";
  public const string OPTION_GROUP_REPORT_COLORGROUPLINE = "ColorGroupLine";
  public const string OPTION_GROUP_REPORT_COLORRECORDLINE = "ColorRecordLine";
  public const string OPTION_GROUP_REPORT_COLORTITLE = "ColorTitle";
  public const string OPTION_GROUP_REPORT_COLORLABEL = "ColorLabel";
  public const string OPTION_GROUP_REPORT_SAVESETTINGSFORUSER = "SaveSettingsForUser";
  /// <summary>
  /// These keys belong to the export table 240. The group identifier for a lookup is therefore the
  /// positive table number, not an option group.
  /// </summary>
  public const string CF_TABLE_4EXPORT_ZIPPASSWORD = "ZIPPassword";
  public const string CF_TABLE_4EXPORT_ZIPFILENAME = "ZIPFilename";
  public const string CF_TABLE_4EXPORT_ZIPENCRYPTION = "ZIPEncryption";
  public const string CF_TABLE_4EXPORT_FTPURL = "FTPUrl";
  public const string CF_TABLE_4EXPORT_FTPUSER = "FTPUser";
  public const string CF_TABLE_4EXPORT_FTPPASSWORD = "FTPPassword";
  public const string CF_TABLE_4EXPORT_FORMAT = "Format";
  public const string CF_TABLE_4EXPORT_SEPARATOR = "Separator";
  public const string CF_TABLE_4EXPORT_OUTPUT = "Output";
  public const string CF_TABLE_4EXPORT_OUTPUTTO = "OutputTo";
  public const string CF_TABLE_4EXPORT_INTERVAL = "Interval";
  public const string CF_TABLE_4EXPORT_FILENAMESUFFIX = "FilenameSuffix";
  public const string CF_TABLE_4EXPORT_LANGUAGE = "Language";
  /// <summary>
  /// The trailing "$" is part of these three key strings. A lookup without it does not match.
  /// </summary>
  public const string CF_TABLE_4EXPORT_ODRIVECUSTOMDIR = "ODriveCustomDir$";
  public const string CF_TABLE_4EXPORT_ODRIVETARGET = "ODriveTarget$";
  public const string CF_TABLE_4EXPORT_CUSTOMEXPORT = "CustomExport$";
  /// <summary>
  /// Each vehicle field key starts with "FA " and ends in "$#". Both belong to the stored name, and
  /// the field is read from table 20005 under the full string.
  /// </summary>
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_VERSICHERUNG = "FA Versicherung$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_HALTER = "FA Halter$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_SCHILD = "FA Schild$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_FAHRZEUGART = "FA Fahrzeugart$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_CODE = "FA Code$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_MARKE = "FA Marke$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_TYP = "FA Typ$#";
  /// <summary>
  /// The hyphen and the period before "$#" are part of the key. The constant name ends in an
  /// underscore instead.
  /// </summary>
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_FAHRGESTELL_NR_ = "FA Fahrgestell-Nr.$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_KAROSSERIE = "FA Karosserie$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_FARBE = "FA Farbe$#";
  /// <summary>
  /// The umlaut in the value must be kept, although the constant name spells it "AE".
  /// </summary>
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_PLAETZE_TOTAL = "FA Plätze Total$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_PLAETZE_VORNE = "FA Plätze vorne$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_STAMMNUMMER = "FA Stammnummer$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_TYPENGENEHMIGUNG = "FA Typengenehmigung$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_HUBRAUM = "FA Hubraum$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_LEISTUNG = "FA Leistung$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_LEERGEWICHT = "FA Leergewicht$#";
  /// <summary>
  /// The slash is part of the key text.
  /// </summary>
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_NUTZ_SATTELLAST = "FA Nutz-/Sattellast$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_GESAMTGEWICHT = "FA Gesamtgewicht$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_GEWICHT_DES_ZUGES = "FA Gewicht des Zuges$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_ANHAENGELAST = "FA Anhängelast$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_DACHLAST = "FA Dachlast$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_EMISSIONSCODE = "FA Emissionscode$#";
  /// <summary>
  /// This key contains "1." with a space after it, so it has digits and punctuation inside the
  /// stored name.
  /// </summary>
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_1_INVERKEHRSSETZUNG = "FA 1. Inverkehrssetzung$#";
  public const string CF_TABLE_ARTIKELFAHRZEUG_FA_PRUEFUNGEN = "FA Prüfungen$#";
  /// <summary>
  /// Unlike the other keys of table 20005, this one has no "FA " prefix. The "$#" suffix is still
  /// required.
  /// </summary>
  public const string CF_TABLE_ARTIKELFAHRZEUG_STATUS = "Status$#";
  /// <summary>
  /// Building field keys are read from table 20006 and carry the same "$#" suffix as the vehicle
  /// keys. A key with the same text under table 20005 would be a different field.
  /// </summary>
  public const string CF_TABLE_ARTIKELHAUS_POSTADRESSE = "Postadresse$#";
  public const string CF_TABLE_ARTIKELHAUS_ERBAUT = "Erbaut$#";
  /// <summary>
  /// The value contains "ü" while the constant name uses "UE". The umlaut is part of the key.
  /// </summary>
  public const string CF_TABLE_ARTIKELHAUS_EIGENTUEMER = "Eigentümer$#";
  /// <summary>
  /// The space inside the value is part of the key.
  /// </summary>
  public const string CF_TABLE_ARTIKELHAUS_ANZAHL_ETAGEN = "Anzahl Etagen$#";
}
}
