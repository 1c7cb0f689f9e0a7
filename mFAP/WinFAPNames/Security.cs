/*
 * Defines a flat catalogue of permission identifiers as public string constants, each holding a
 * GUID written in upper-case hyphenated form without braces. Grouping exists only through name
 * prefixes: a bare group constant such as SEC_PERSON is followed by constants that add a suffix to
 * its name, sometimes two levels deep. The values themselves are unrelated, so a group's members
 * cannot be found from the GUIDs. Because every member is const, each value is copied into any
 * assembly that reads it when that assembly compiles, so changing a value here reaches other
 * assemblies only after they are rebuilt.
 */
namespace WinFAPNames
{
    /// <summary>
    /// The class has only constants and no instance state, so callers read the values through the
    /// type name, as in Security.SEC_CXSEC_ROLES. Nothing here stops two constants from holding the
    /// same string, so every new entry needs a freshly generated GUID if values are to stay
    /// distinguishable.
    /// </summary>
    public class Security
    {
        /// <summary>
        /// C# string equality is ordinal and case-sensitive, and Guid.ToString() returns lower
        /// case, so a formatted Guid will not equal this upper-case constant under ==. Compare
        /// through Guid.Parse or StringComparison.OrdinalIgnoreCase when the other side may differ
        /// in case. This constant and SEC_USERLOG below belong to no prefix group.
        /// </summary>
        public const string SEC_CXDATALOGGER = "17F482A5-BB38-4275-B6E0-45475088FAF8"; //DataLogger auch bei inaktiven Datenbanken vollständig möglich (auch wenn aktive Datenbank gelöscht wird)

        /// <summary>
        /// Like SEC_CXDATALOGGER, this value stands on its own, with no root constant sharing its
        /// name prefix.
        /// </summary>
        public const string SEC_USERLOG = "01503617-B8B9-471D-848A-9F2D03D2DD4F"; //User-Log einsehen

        //Sec:Begins with CxSec
        public const string SEC_CXSEC = "DD37EB25-F98D-4C9B-A46D-646669D6342B";
        /// <summary>
        /// SEC_CXSEC above is the bare root of this group, and this constant and the next two
        /// extend its name with a suffix. The root's GUID and these GUIDs share no characters by
        /// design of the format, so the tie between them exists only in the identifiers.
        /// </summary>
        public const string SEC_CXSEC_ROLES = "F51C255C-D097-4820-A9C5-5BA2047E221A"; //Bearbeiten der Rollen

        public const string SEC_CXSEC_USER = "B8F09DBD-D6B1-40C5-B365-0832884388E3"; //Bearbeiten von Userdaten

        public const string SEC_CXSEC_LOCK = "7D66778B-EBA5-4E3B-828D-E0941BED2753"; //Datenbank sperren/entsperren

        //Sec:Support
        public const string SEC_CXSUPPORT = "28F34985-A086-4AB5-AF83-E4149053C5DA"; //Supportbetrieb
        /// <summary>
        /// This is the only member of the group rooted at SEC_CXSUPPORT, and it is named by
        /// appending a suffix to that root.
        /// </summary>
        public const string SEC_CXSUPPORT_TICKETS = "FCC45CC6-7607-4E1A-9792-999543C5563E"; //Ticketanzeige und Ticketaktionen

        //Sec:Report
        public const string SEC_CXREPORT = "AEE2E2DA-4F4A-4FAC-B6CD-2DF9484585EE"; //Reportbetrieb

        //Sec:License
        public const string SEC_CXLICENSE = "4E295288-653F-4337-AE39-FD299E7F2B93"; //Lizenz-Informationen

        //Sec:winFAP-Synchronization
        public const string SEC_CXSYNC = "200339B9-7FAD-4639-A204-D68EB7768013"; //Synchronisation durchführen
        /// <summary>
        /// This is the first of four constants whose names extend SEC_CXSYNC, each with its own
        /// unrelated GUID.
        /// </summary>
        public const string SEC_CXSYNC_MANDAT = "205AF275-FF69-40AD-9C7D-4FD03AF7607B"; //Mandanten-Sync durchführen
        public const string SEC_CXSYNC_PARTNER = "A9483095-6464-47E5-A0C7-8A6836E516FA"; //Partner-Sync durchführen
        public const string SEC_CXSYNC_REINIT = "20CAA002-BD6C-4ECA-9E2D-278C92FBDE6F"; //Reinitialisierung für eine Mandantensynchronisation
        /// <summary>
        /// Its name ends the SEC_CXSYNC group, so the group has four named members under the root.
        /// </summary>
        public const string SEC_CXSYNC_STARTMENU = "1229C1D1-BDD2-4CDB-9047-F9A1381DF419"; //Startmenu Synchronisation durchführen

        //Sec:Begins with Data
        public const string SEC_DATEN = "42354FC4-659A-48B7-AEDE-C76B9BC2D8DC";

        /// <summary>
        /// SEC_DATEN_MANDANT starts a second naming level inside the SEC_DATEN group. The eleven
        /// constants that follow, down to SEC_DATEN_MANDANT_CONTRIBUTION, all extend this name.
        /// </summary>
        public const string SEC_DATEN_MANDANT = "44B94E75-846B-4C69-9057-B68820D52842";
        public const string SEC_DATEN_MANDANT_PERSON = "B2ECBA8A-5F0A-4B36-93AB-9C90C950AAAC";
        public const string SEC_DATEN_MANDANT_EINSATZ = "710082F3-DE10-433D-A8A5-FE43D2A6B0E4";
        public const string SEC_DATEN_MANDANT_AGENDA = "3EA24706-A0DC-4F17-AE99-D61C42E0965D";
        public const string SEC_DATEN_MANDANT_ORGANISATION = "2DE64DE4-2C48-4553-991B-5D333DBDBEE8";
        public const string SEC_DATEN_MANDANT_DEVICE = "FD3FCFC3-2DB1-49DA-BCA9-DCAEF56A356F";
        public const string SEC_DATEN_MANDANT_ARBEITSPLAN = "02EBFE49-46EE-4BDB-8340-5BA7F5505B75";
        /// <summary>
        /// Suffixes here repeat names of top-level groups further down, such as SEC_ARTIKEL. These
        /// are separate constants with different GUIDs, so SEC_DATEN_MANDANT_ARTIKEL cannot stand
        /// in for SEC_ARTIKEL or the reverse.
        /// </summary>
        public const string SEC_DATEN_MANDANT_ARTIKEL = "1149E242-0BE9-45BC-B4F6-F091BBC697A4";
        public const string SEC_DATEN_MANDANT_WARTUNGSPLAN = "F7400FAA-8FD2-465B-90A4-5057C3210B2A";
        public const string SEC_DATEN_MANDANT_BUDGET = "B6B9A1C5-5779-4964-9941-6DDAE94CBE2B";
        public const string SEC_DATEN_MANDANT_AUSRUESTUNG = "B031F58E-7BD6-475E-A1C3-BF8AC373F41C";
        /// <summary>
        /// This constant is distinct from the SEC_CONTRIBUTION group declared near the end of the
        /// class. Its GUID differs from SEC_CONTRIBUTION's, and the shared word links them only in
        /// the name.
        /// </summary>
        public const string SEC_DATEN_MANDANT_CONTRIBUTION = "253B0B33-01EA-44ED-8607-112CA86721D8";

        /// <summary>
        /// This constant and SEC_DATEN_KURS_INSTANZ below form a two-level branch of SEC_DATEN, in
        /// the same way SEC_DATEN_MANDANT does.
        /// </summary>
        public const string SEC_DATEN_KURS = "00D42EE5-F393-45EB-BCDF-5873430E1432";
        public const string SEC_DATEN_KURS_INSTANZ = "FB4C0C46-8C91-4F55-BA7B-9E5FEBB97358";

        public const string SEC_DATEN_AREA = "3911FD2C-CD28-44E9-B51C-1B24E6289900";

        /// <summary>
        /// These two constants extend SEC_DATEN directly, with no intermediate level.
        /// </summary>
        public const string SEC_DATEN_PERSONSELECT = "9FFF9726-D906-4CE0-A627-93B93874A509";

        /// <summary>
        /// Although it sits under the Data heading, the name starts with SEC_STATUS and not
        /// SEC_DATEN, so by naming it belongs to no group.
        /// </summary>
        public const string SEC_STATUS = "BE708D07-F573-4228-A3C9-C2C67A930D2B";

        //Sec:Begins with Setup
        public const string SEC_SETUP = "CD308592-1B98-4CCA-851C-5CDF0F8E32F5";

        /// <summary>
        /// SEC_SETUP above roots this group. Most suffixes that follow mirror other groups in the
        /// class, such as SEC_SETUP_KURS beside SEC_KURS, and each pair holds two different GUIDs.
        /// </summary>
        public const string SEC_SETUP_ALLGEMEIN = "9048B3B9-49C9-4508-85E9-399ABC107975";
        public const string SEC_SETUP_MANDANT = "16AB3462-AEBA-4F93-A931-BE43B39E839B";
        /// <summary>
        /// MANDANTCUSTFIELD is written as one word, so this constant extends SEC_SETUP directly and
        /// is not a child of SEC_SETUP_MANDANT.
        /// </summary>
        public const string SEC_SETUP_MANDANTCUSTFIELD = "E2A55900-8BA4-428A-B5A3-5DBF0197CAE5";
        public const string SEC_SETUP_REPORT = "8043E418-F41A-4009-B09E-01B8B2C00DF7";
        public const string SEC_SETUP_CONTACT = "B358A8C3-4EB1-4646-8C69-095D3D0C45EF";
        public const string SEC_SETUP_USER = "7D590EC8-2CAE-427A-B70F-D4EC550F000D";
        public const string SEC_SETUP_UNTERSUCH = "2DA511D6-EB2B-4B10-AB66-899D865B89D5";
        public const string SEC_SETUP_FAHRZEUG = "3306764A-DDBE-4E52-BD2F-4A0B1DDA1461";
        public const string SEC_SETUP_FUNKTION = "A43B97CD-56BE-4CBC-91C3-783B5A9AA927";
        public const string SEC_SETUP_GRAD = "91896BDD-7085-4BD5-908E-06E7A9584E77";
        public const string SEC_SETUP_MATERIAL = "3950F4B9-1079-4B05-9EB7-C00D614868B7";
        public const string SEC_SETUP_KURS = "4E96EEEA-F268-4E0C-A6C4-0AB9ED892746";
        public const string SEC_SETUP_EINSATZ = "327405EF-4C80-421C-A811-2EB5E4D6651A";
        public const string SEC_SETUP_SOLD = "4B819C55-1B2A-4DC3-9B38-1AC9B3164440";
        public const string SEC_SETUP_ABSENZ = "69D27477-DB13-487C-858E-0B8D6F8247BC";
        public const string SEC_SETUP_MITTEL = "9BE72A1D-43C5-4BE7-B1EE-D527154B66AA";
        public const string SEC_SETUP_EINSATZPLAN = "AEEE61F1-EA0B-4505-861F-3620ADFA33CA";
        public const string SEC_SETUP_TEXTVERARBEITUNG = "59F84B63-527A-49C5-B294-75D40A4AA9B6";
        public const string SEC_SETUP_MESSAGE = "F7F0EF1F-1824-4157-9CAF-A99CA2A4DED1";
        public const string SEC_SETUP_ARTIKEL = "5396425D-658A-4AB1-B3C9-F5B63CBC58F1";
        public const string SEC_SETUP_BUDGET = "9C9C6E18-CA27-43D0-B48B-08DAB4BBD2CD";
        public const string SEC_SETUP_EMAIL = "30E7BF6E-F03B-46F5-8849-3C05A7190D7A";
        public const string SEC_SETUP_DATAEXCHANGE = "408C1CFD-BF01-4A56-A331-AFC17665D1CC";
        /// <summary>
        /// The suffix starts with a digit, which C# allows because the whole identifier still
        /// begins with a letter.
        /// </summary>
        public const string SEC_SETUP_4EXPORT = "7DCEC614-8B52-41CB-A1BD-1EE7B41B5CDD";
        public const string SEC_SETUP_ALARM = "94771B14-585C-42F7-97DC-B7AA5CA07BB9";
        public const string SEC_SETUP_LAUFNUMMER = "C977E9CB-5E48-45C6-8576-846B1628B025";
        public const string SEC_SETUP_FEIERTAG = "C48A0D2B-9433-4D65-B6D1-D755A1F8DF98";
        public const string SEC_SETUP_ARBEITSPLAN = "202A9C99-73BF-42C2-A215-57885502ABCB";
        public const string SEC_SETUP_ARTIKELSTATISTIK = "549D351B-F9F3-45A4-8AB4-107241DF38FF";
        /// <summary>
        /// This is the setup entry for the area group and is a separate value from SEC_AREAMNGMT
        /// and its members further down.
        /// </summary>
        public const string SEC_SETUP_AREAMNGMT = "AFFE6494-B09B-4F3F-BA14-42890E92F63A";
        public const string SEC_SETUP_NEWS = "56673053-DB2E-4454-8CFD-9C418038EC41";
        public const string SEC_SETUP_AGENDA = "564700B2-0761-486A-90FF-EEFFB569CB0D";
        public const string SEC_SETUP_CONTRIBUTION = "5F18964E-11AE-4B35-B0A0-1917282AB7E2";
        public const string SEC_SETUP_WFAP = "814A7843-BF0B-4147-B32F-854BFCF19ABE";

        /// <summary>
        /// A blank line separates this constant from the others, but its SEC_SETUP prefix still
        /// places it in the setup group by name.
        /// </summary>
        public const string SEC_SETUP_ABACUS = "AF26E132-73A5-43AA-943F-C93B61B6EAFA";

        //Sec:Begins with Person
        public const string SEC_PERSON = "089335B6-3375-4F63-B586-CD210ADEB257";

        /// <summary>
        /// SEC_PERSON above roots this group, and this constant is itself extended one level
        /// further by the next line.
        /// </summary>
        public const string SEC_PERSON_STAMMDATEN = "10359D33-BBC4-42F3-B019-1115F7107E51";
        public const string SEC_PERSON_STAMMDATEN_SENSIBLE_PERSONALDATEN = "57129B03-DC8D-4F09-B355-6CD362DAEBE2"; //Neben dem normalen Zugriff auf Personen die sensiblen Personaldaten bearbeiten
        public const string SEC_PERSON_ZUSATZ = "A83AAE21-45B8-4744-A1EC-97B7AD338C49";
        public const string SEC_PERSON_UNTERSUCH = "3870381C-8203-44E0-864E-11A57FD23FF7";
        public const string SEC_PERSON_FUNKTION = "18948AB5-0F7F-412B-AD48-B2A1291EE1B7";
        public const string SEC_PERSON_BEFOERDERUNG = "5A0C5D48-33AB-43E2-BB59-9580BDBD3ED0";
        public const string SEC_PERSON_ARBEITGEBER = "21D214C3-6C16-45C8-AC29-AFCB60AA487B";
        public const string SEC_PERSON_NOTFALL = "DA8BC42F-9DE2-4B1B-8448-4D22057E4DA1";
        public const string SEC_PERSON_SOLD = "7CB51AC5-068C-4F8B-B498-C8E00A7831F0";
        /// <summary>
        /// This is a third-level name under SEC_PERSON_SOLD and carries its own GUID unrelated to
        /// its parent's.
        /// </summary>
        public const string SEC_PERSON_SOLD_BANKDATEN = "5818C1D7-7D66-4545-9346-0FF8497EC9D5";
        public const string SEC_PERSON_ABSENZ = "DC6D4A90-8337-4468-B298-45BB3D592767";
        public const string SEC_PERSON_ABSENZ_ABSENZPLANUNG = "23630588-26CB-4EDE-B12B-94620F81E0EB"; //Absenzplanung editierbar
        public const string SEC_PERSON_AGENDA = "B3A01721-6F12-419D-91D3-18099CF7161A";
        public const string SEC_PERSON_MATERIAL = "7556AB0C-D847-41F0-888C-27D5B35B6516";
        public const string SEC_PERSON_KURS = "8C720C47-85F3-4C83-B183-DA593FA4F230";
        /// <summary>
        /// This constant is distinct from SEC_KURS_KURSSTAFF in the Kurs group, even though the
        /// suffix is the same.
        /// </summary>
        public const string SEC_PERSON_KURSSTAFF = "E9A11836-A84D-464E-91ED-A1E0C3317237";
        public const string SEC_PERSON_DEVICE = "AA581967-5A86-47CE-9858-337F843D1C4E";
        public const string SEC_PERSON_ALARM = "29364C9A-F665-458E-99DB-30D6129A9338";
        public const string SEC_PERSON_ARBEITSPLAN = "DAEE0A87-CFED-48D4-B821-CF6F07E81DB5";
        public const string SEC_PERSON_ANSTELLUNG = "0E408022-EE4F-4C01-B43F-DCAFF225E71A";

        /// <summary>
        /// This sub-root and its three children below follow the same pattern. In
        /// SEC_PERSON_BEMERKUNG_BEMERKUNG the suffix repeats its parent's last word, yet it is a
        /// separate constant with a different value.
        /// </summary>
        public const string SEC_PERSON_BEMERKUNG = "689F70E5-465B-4038-8089-69269AC7317C";
        public const string SEC_PERSON_BEMERKUNG_BEMERKUNG = "0C3BB83C-7C06-4B31-9341-4AD78B681890";
        public const string SEC_PERSON_BEMERKUNG_BEMERKUNGINTERN = "3CAB60A8-3338-4810-8387-F52C03B558AA";
        public const string SEC_PERSON_BEMERKUNG_CUSTFIELDS = "F2AD4526-8E82-4F9D-8145-1415418075E2";

        //Sec:Begins with Kurs
        public const string SEC_KURS = "5F03AD81-548C-4F27-8FDA-45FC8E49B17C";

        /// <summary>
        /// SEC_KURS above roots this group. This line and the next form the first of several
        /// sub-branches, each with its own sub-root constant.
        /// </summary>
        public const string SEC_KURS_KURSDATEN = "DBC49068-BD2A-4DB3-9FC0-F46585DD46E3";
        public const string SEC_KURS_KURSDATEN_FEEDBACKTEMPLATE = "3BFF8F0E-A619-414E-AAAA-B126A20A5B47"; //Feedback Vorlagen editierbar

        /// <summary>
        /// This sub-root is extended by the three constants that follow.
        /// </summary>
        public const string SEC_KURS_INSTANZDATEN = "924411CF-EA09-4E11-ABA5-F7779B9C6523";
        public const string SEC_KURS_INSTANZDATEN_HAUPTDATEN = "E97F6FE4-5DCD-4523-9ABB-E0714DFA7708";
        public const string SEC_KURS_INSTANZDATEN_BEMERKUNGINTERN = "EE795285-F835-4E1B-BBF1-10B321E5A422";
        public const string SEC_KURS_INSTANZDATEN_FEEDBACK = "E735C1E0-2488-4CED-B2D5-9E43192D55DF";

        /// <summary>
        /// This sub-root is extended by the two constants that follow.
        /// </summary>
        public const string SEC_KURS_TEILNEHMER = "44C5D8A8-3AE7-4B09-9743-C8583EF78ED6";
        public const string SEC_KURS_TEILNEHMER_STATUS = "26C2F4CD-E822-4E3B-B665-F7A60A24B65B";
        public const string SEC_KURS_TEILNEHMER_FEEDBACK = "75EC4FBE-FA54-407D-A413-DDCD80B3F4AF";
        /// <summary>
        /// There is no blank line before it, but the name makes this constant a direct member of
        /// SEC_KURS and not a child of SEC_KURS_TEILNEHMER.
        /// </summary>
        public const string SEC_KURS_PLANUNG = "8BDEFAFA-61B5-4DB5-8CBD-5C38E19AEB70";

        public const string SEC_KURS_HISTORY = "B92A2088-34E1-4211-8BC9-2A743F3B16CD";

        public const string SEC_KURS_CUSTFIELD = "37B2CB0D-1E9E-42E2-88FE-3E83380CF5D4";

        public const string SEC_KURS_KURSSTAFF = "7DFFEFCC-5812-42A6-BEB3-F9E7369EF042";
        /// <summary>
        /// The two constants here extend SEC_KURS_KURSSTAFF, giving a three-level name.
        /// </summary>
        public const string SEC_KURS_KURSSTAFF_LEITER = "9EDCBA0D-B489-4774-8503-1B7FAB52F28D";
        public const string SEC_KURS_KURSSTAFF_STATUS = "7AC2F5A3-00A0-4147-A25D-730B31F0BC8B";

        public const string SEC_KURS_GRUPPEN = "F93490D9-C467-41E9-87BC-FAEFBA06308B";
        /// <summary>
        /// These two constants extend SEC_KURS_GRUPPEN. The EDIT suffixes are part of the names and
        /// are not separate permission levels.
        /// </summary>
        public const string SEC_KURS_GRUPPEN_GRUPPENEDIT = "1F365D4D-856E-4979-9453-2D92A2F92387";
        public const string SEC_KURS_GRUPPEN_TEMPLATEEDIT = "D9390F30-4904-4D2B-95CA-5EF2D4E25A6A";

        /// <summary>
        /// This sub-root is extended by three constants, and it ends the Kurs group.
        /// </summary>
        public const string SEC_KURS_NOTIFICATION = "B4A834C4-F745-4516-910C-9080454041E4";
        public const string SEC_KURS_NOTIFICATION_MANDANT = "A6389F2B-A16A-4DB2-900A-8BF53BE7B877";
        public const string SEC_KURS_NOTIFICATION_STAFF = "A47499F1-6D05-450A-AC45-90FE81B014D1";
        public const string SEC_KURS_NOTIFICATION_TEMPLATE = "F849F376-4852-4D08-AB78-8B28BF1A1B12";

        //Sec:Begins with Organisation
        public const string SEC_ORGANISATION = "CEE77DFE-AA1F-4CE7-9903-3BC6D2448E7F";

        /// <summary>
        /// SEC_ORGANISATION above roots this group. SEC_ORGANISATION_ALARM_SEND two lines down
        /// nests under SEC_ORGANISATION_ALARM.
        /// </summary>
        public const string SEC_ORGANISATION_ORG = "1D0F5DD1-90D9-4453-8F39-CCEA13BB78A3";
        public const string SEC_ORGANISATION_ALARM = "0DCFE4AF-F532-4235-8526-8CFF1BDECE51";
        public const string SEC_ORGANISATION_ALARM_SEND = "B560FD19-A2E7-45F4-AB6D-166599B1EB24";

        //Sec:Begins with Einsatz
        public const string SEC_EINSATZ = "72FE8FF9-7766-4199-8365-C43559DDAC03";

        /// <summary>
        /// SEC_EINSATZ above roots this group. The sixteen constants from here to
        /// SEC_EINSATZ_GRUPPEN extend it directly.
        /// </summary>
        public const string SEC_EINSATZ_STATUS = "5338F8D6-7F86-42C2-8C84-82EBF6C3C3CF";
        public const string SEC_EINSATZ_FAHRSPESEN = "AF92134E-68C3-47A0-963E-7750960B3BDE";
        public const string SEC_EINSATZ_STAMMDATEN = "CC06A6BB-DAAB-41A4-830D-48524866D0C4";
        public const string SEC_EINSATZ_ALARM = "90690207-09B6-411B-BCE5-5E1A6B5606ED";
        /// <summary>
        /// ALARMINFO is one word, so by name this constant is a sibling of SEC_EINSATZ_ALARM and
        /// not its child.
        /// </summary>
        public const string SEC_EINSATZ_ALARMINFO = "A110060B-2119-4FB4-9123-57A69193A6C1";
        public const string SEC_EINSATZ_EXTENSION = "05A91555-929C-4364-912E-C8E14AD98002";
        public const string SEC_EINSATZ_EXPERIENCE = "AD25D4BA-43AA-4D75-AFD5-48DC32F5BA27";
        public const string SEC_EINSATZ_ZUSATZ = "B1693E7D-528E-41EA-8FE5-8D6BDAA2724D";
        public const string SEC_EINSATZ_SOLD = "48DA5E5D-C2EB-4CD0-889B-FF86548257A4";
        public const string SEC_EINSATZ_ABSENZ = "64480164-396F-499A-8FBD-C185FE35D288";
        public const string SEC_EINSATZ_MITTEL = "F2C6D467-8662-42C9-906C-75AD4AC01E8B";
        public const string SEC_EINSATZ_ATEMSCHUTZ = "05495284-55D4-4DBA-8629-F9A42E7F144A";
        public const string SEC_EINSATZ_LUFTEINSATZ = "C23CE6A7-967B-4E2C-933B-CBE389E21277";
        public const string SEC_EINSATZ_ARTIKEL = "63421B27-8926-47B3-A9CB-AE4DE8576231";
        public const string SEC_EINSATZ_CUSTFIELD = "D024B479-6869-4FAE-991B-070FF2A2F7D5";
        public const string SEC_EINSATZ_GRUPPEN = "1B9FEB93-9AC6-48EC-A5C3-0554C1C5919C";

        /// <summary>
        /// It is set apart by a blank line, but the name nests this constant under SEC_EINSATZ_SOLD
        /// as a third level.
        /// </summary>
        public const string SEC_EINSATZ_SOLD_EDIT = "06220C84-9D20-4B4A-B3EC-9A246EA8A663"; //Änderungen im Einsatzrapport können Soldzahlungen anstossen (sonst werden Akzentuationen unterdrückt)

        //Sec:Begins with AreaMngmt
        public const string SEC_AREAMNGMT = "49D7D1C7-2758-41B3-8324-0F3E8EE126A1";

        /// <summary>
        /// SEC_AREAMNGMT above roots this group. All seven constants from here to
        /// SEC_AREAMNGMT_CUSTFIELD extend it directly.
        /// </summary>
        public const string SEC_AREAMNGMT_DATEN = "0ECA9E52-1C48-420D-8ED3-81D614052AC3";
        public const string SEC_AREAMNGMT_PERSON = "91418A53-9E77-46F6-9A2C-1EBEE35691C9";
        public const string SEC_AREAMNGMT_INSPEKTION = "C709E035-951C-44B3-A63B-B530A54586EA";
        public const string SEC_AREAMNGMT_OVERVIEW = "FBF7519B-4CA6-47C2-B328-A609EE37A2ED";
        public const string SEC_AREAMNGMT_AGENDA = "5204426A-561F-4AB5-933B-3ECAA051DF13"; //Objektagenda
        public const string SEC_AREAMNGMT_AKTIVITAET = "761DA77A-5435-426C-8C66-B28F0188F831";
        public const string SEC_AREAMNGMT_CUSTFIELD = "30415D20-F061-4359-B761-46369162099F";

        //Sec:Begins with News
        public const string SEC_NEWS = "CA9BD778-CEF5-45CE-B355-10E8C92C6B36";

        /// <summary>
        /// SEC_NEWS above roots these two constants.
        /// </summary>
        public const string SEC_NEWS_RECEIVED = "E703FDB3-E65B-4829-9C7A-7C0F7F7D8FD2";
        public const string SEC_NEWS_SENT = "D7AEAAE5-B0A3-495D-AB15-064F98153DB5";

        //Sec:Abrechung
        public const string SEC_ABRECHNUNG = "8355693B-7AEA-4B7A-8845-AE083EC5D078";

        /// <summary>
        /// SEC_ABRECHNUNG above roots this group. Each member that follows, including those set
        /// apart by blank lines, extends that root directly.
        /// </summary>
        public const string SEC_ABRECHNUNG_AHV = "B7A06030-24D7-4434-9B56-499C9EB9A408";
        public const string SEC_ABRECHNUNG_PAYOUT = "33DA0CB7-1574-4B9D-9909-57BFCC57E362";
        /// <summary>
        /// This value differs from SEC_CONTRIBUTION_ISO20022 further down, so the two ISO20022
        /// constants are not interchangeable.
        /// </summary>
        public const string SEC_ABRECHNUNG_ISO20022 = "7434C16E-D83C-42F9-893B-1E4469580CA6";
        public const string SEC_ABRECHNUNG_LOHNAUSWEIS = "D3E5A218-5FD6-491C-A687-99FDD422C9F4";
        public const string SEC_ABRECHNUNG_ABACUS = "D3E5A218-5FD6-491C-A687-99FDD422C9F4";

        public const string SEC_ABRECHNUNG_STAMMDATEN = "A43104E8-A8EB-44F4-964A-534588FA6853";

        public const string SEC_ABRECHNUNG_SOLD = "7C228905-1169-4749-9293-08B9674C7C82";

        public const string SEC_ABRECHNUNG_PERSON = "B92D2172-BD13-499E-AA51-BD83F92D89A4";

        //Sec:Agenda
        public const string SEC_AGENDA = "79999496-0548-4616-81B7-F0A094129BE1";

        /// <summary>
        /// SEC_AGENDA above roots this group. The eight constants from here to SEC_AGENDA_GRUPPEN
        /// all extend it directly.
        /// </summary>
        public const string SEC_AGENDA_STATUS = "4B6CE537-F944-43CE-A23B-FA6A994133F2";
        public const string SEC_AGENDA_STAMMDATEN = "D517E171-0258-471A-92F6-1B7C7B7771E4";
        public const string SEC_AGENDA_KOSTEN = "2F68A856-82C5-49DB-ABC0-996D9FC8CA26";
        public const string SEC_AGENDA_TEILNEHMER = "860250DE-84E7-4153-898B-C128DD774A6A";
        public const string SEC_AGENDA_CUSTFIELD = "7994BE23-B5E1-43FE-99A1-888461E403E6";
        public const string SEC_AGENDA_ZUSATZ = "CC17A1AB-03A1-4DEE-B426-30599F218933";
        public const string SEC_AGENDA_PROGRAM = "9DDEB019-DA08-41E0-8392-520383780ACA";
        public const string SEC_AGENDA_GRUPPEN = "E6A5E1E1-78F1-49CB-9D95-91E58D58C8C5";

        //Sec:Einsatzplan (Personaleinsatzplanung)
        public const string SEC_EINSATZPLAN = "E3373022-F8E8-46E3-B5B3-46FD6AB537BF";

        /// <summary>
        /// This is the only constant extending SEC_EINSATZPLAN. It is separate from
        /// SEC_SETUP_EINSATZPLAN and from the SEC_EINSATZ group, whose prefix it shares only as
        /// text.
        /// </summary>
        public const string SEC_EINSATZPLAN_PLAN = "5EFB3517-284F-4639-BF2B-F9074EB044E5";

        //Sec:Arbeitsplan (Arbeitseinsatzplanung)
        public const string SEC_ARBEITSPLAN = "2D41ACEA-EF7C-415A-A641-9DB9649A385C";

        /// <summary>
        /// SEC_ARBEITSPLAN above roots these three constants. The word ARBEITSPLAN also appears in
        /// SEC_DATEN_MANDANT_ARBEITSPLAN, SEC_SETUP_ARBEITSPLAN and SEC_PERSON_ARBEITSPLAN, each
        /// with a different value.
        /// </summary>
        public const string SEC_ARBEITSPLAN_STAMMDATEN = "9A3EA614-D8BC-4458-9A80-9F0BA063EA5A";
        public const string SEC_ARBEITSPLAN_TEILNEHMER = "7BE44DBE-F48F-4780-A1DB-8E127B2ABBA9";
        public const string SEC_ARBEITSPLAN_CUSTFIELD = "882B004A-AC21-4173-AB21-D3162CEEF468";

        //Sec:Textverarbeitung
        public const string SEC_TEXTVERARBEITUNG = "13CA16E6-02A5-4290-BBF3-3364DF86B597";

        /// <summary>
        /// SEC_TEXTVERARBEITUNG above roots these two constants.
        /// </summary>
        public const string SEC_TEXTVERARBEITUNG_DOKUMENT = "D6F28083-E647-4761-A2D6-B0B6EB76C7D3";
        public const string SEC_TEXTVERARBEITUNG_VERTEILER = "BEAB7D6B-3F75-4BBC-905A-FD04F932D4D2";

        //Sec:Device
        public const string SEC_DEVICE = "B1A62A44-83DE-4F57-ACEA-82BC73491105";

        /// <summary>
        /// SEC_DEVICE above roots this group of five constants.
        /// </summary>
        public const string SEC_DEVICE_STAMMDATEN = "CBD15DFB-0A6E-4700-8F20-7778997B143B";
        public const string SEC_DEVICE_ADMINDATA = "44E9D146-AAEF-4924-A588-3A4D4A72EDCA";
        public const string SEC_DEVICE_JOURNAL = "CF2F37FE-50B0-4D3C-8A5C-28C32B29B93B";
        public const string SEC_DEVICE_CUSTFIELD = "74132476-7645-437D-9A1A-9BDA203CCA4B";
        /// <summary>
        /// This is a different value from SEC_ARTIKEL_ABSCHREIBEN, though the suffix is the same.
        /// </summary>
        public const string SEC_DEVICE_ABSCHREIBEN = "4F4E0C06-EE92-4706-9AF2-3458D0407849";

        //Sec:Meldungen
        public const string SEC_MESSAGE = "46C28860-1E75-4F95-8426-F427CC623BF4";

        /// <summary>
        /// SEC_MESSAGE above roots these two constants, and SEC_SETUP_MESSAGE is a separate value.
        /// </summary>
        public const string SEC_MESSAGE_SEND = "BF983FA7-C8D8-4775-A8C8-D72AA07AFD40";
        public const string SEC_MESSAGE_JOURNAL = "316D74EF-336E-4F36-AECA-08763A790A5F";

        //Sec:Beiträge
        public const string SEC_CONTRIBUTION = "20336F61-7E9D-4146-A271-04244C80392E";

        /// <summary>
        /// SEC_CONTRIBUTION above roots this group of six constants.
        /// </summary>
        public const string SEC_CONTRIBUTION_ISO20022 = "2905504D-090B-439A-8E26-124D784279FC";
        public const string SEC_CONTRIBUTION_STAMMDATEN = "8E195337-5225-4EB4-8002-3CC1BA1DA1A2";
        public const string SEC_CONTRIBUTION_STATE = "7D0CDD88-63B9-4E60-9BC1-26F669D99C92";
        /// <summary>
        /// This constant extends SEC_CONTRIBUTION_STATE one level further, giving a three-level
        /// name.
        /// </summary>
        public const string SEC_CONTRIBUTION_STATE_VISUM = "6FD8EAB3-1521-4D4E-BCC2-9483A14FA497";
        public const string SEC_CONTRIBUTION_POSITION = "4F7DF33A-4346-4037-97A6-F88A18ED653D";
        public const string SEC_CONTRIBUTION_CUSTFIELD = "EA7BAF38-76D6-4A91-8A70-1A965A12B88F";

        //Sec:Inventar - Artikel
        public const string SEC_ARTIKEL = "FB31059B-1215-4145-A738-A68225B89D81";

        /// <summary>
        /// SEC_ARTIKEL above roots this group of eleven constants, all extending it directly.
        /// </summary>
        public const string SEC_ARTIKEL_STAMMDATEN = "86B981FF-AC3F-4C00-8460-F1A7538FFDE7";
        public const string SEC_ARTIKEL_DETAIL = "53772D48-FC0C-4AB2-B6A0-D5CFC7A94B85";
        public const string SEC_ARTIKEL_JOURNAL = "F2E214BB-3BDF-4194-B9E8-025BE0B55A09";
        public const string SEC_ARTIKEL_WARTUNG = "475979CC-320B-4627-8464-C831710D87D9";
        public const string SEC_ARTIKEL_LINK = "4DA1F432-9F83-4CF0-90AA-F94AC7C9E819"; //Artikel verlinken
        public const string SEC_ARTIKEL_VERRECHNUNGSART = "586DF78B-80F9-4746-ACB5-2800CFA7696A"; //Verrechnungsart bei Artikel verwenden
        public const string SEC_ARTIKEL_MATERIAL = "43EC1CB9-99C8-4E61-B23C-C3B378D5A52F";
        public const string SEC_ARTIKEL_CUSTFIELD = "9F9733AA-ECEB-4036-A741-00FF6ECB42AB";
        public const string SEC_ARTIKEL_GRUPPEN = "D0AE629E-AD57-48C4-B8BF-22F2EEC4CCDB";
        public const string SEC_ARTIKEL_ABSCHREIBEN = "2260F628-B487-4A71-8AC3-33B28FE42379";
        public const string SEC_ARTIKEL_ARTIKELTYP = "5809DA7F-11A8-4CFA-92E8-6CA3BBD17774"; //Artikeltyp verwenden

        //Sec:Wartungsplan
        public const string SEC_WARTUNGSPLAN = "2AA22C2D-13F1-4A79-838A-F58F386B5ADC";

        /// <summary>
        /// SEC_WARTUNGSPLAN above roots these five constants.
        /// </summary>
        public const string SEC_WARTUNGSPLAN_STAMMDATEN = "0BFB7829-74E3-47FD-A848-C357473696DD";
        public const string SEC_WARTUNGSPLAN_DETAIL = "28FD106F-D94E-44B3-B77B-BE4AC9C9F85D";
        public const string SEC_WARTUNGSPLAN_CHECKLISTE = "BFB11FC3-4664-45E8-9127-FAE9D21B342D";
        public const string SEC_WARTUNGSPLAN_ARTIKEL = "96B5059D-3658-4044-A973-2D8F336B67E0";
        public const string SEC_WARTUNGSPLAN_CUSTFIELD = "A7B50859-35F0-4838-9CF8-A96D77C8C26D";

        //Sec:Budget
        public const string SEC_BUDGET = "DA82D4CE-E750-4151-9908-70A25A8886D8";

        /// <summary>
        /// SEC_BUDGET above roots these two constants.
        /// </summary>
        public const string SEC_BUDGET_KONTROLLE = "15804967-61B5-4064-8A72-F55DB796F8D9";
        public const string SEC_BUDGET_PLANUNG = "26522EFD-1FAB-468E-9D15-6917C79A763B";

        //Sec:File-Exchange
        public const string SEC_FILEEXCHANGE = "D6D54D2A-00A9-488D-9D29-399091CD7643";

        /// <summary>
        /// This is the only member under SEC_FILEEXCHANGE.
        /// </summary>
        public const string SEC_FILEEXCHANGE_EXPLORER = "3659B54F-69A9-41AF-BEC3-39D5D7814050";

        //Sec:Ausrüstung
        public const string SEC_AUSRUESTUNG = "6EF89449-50CA-4E94-90DD-8400DA7DF4B2";

        /// <summary>
        /// This is the only member under SEC_AUSRUESTUNG.
        /// </summary>
        public const string SEC_AUSRUESTUNG_OVERVIEW = "AF3CEA5F-2614-4012-A539-2533677CEECF";

        //Sec:Florianplan
        public const string SEC_FLORIPLAN = "DDABE592-F61D-4DB7-A3AB-2A8098300A87";

        /// <summary>
        /// This is the only member under SEC_FLORIPLAN. The root's name is used as it stands,
        /// without the longer word from the heading comment.
        /// </summary>
        public const string SEC_FLORIPLAN_WEBVIEW = "C2079A83-5FB7-4D0F-B8DD-A37A4FA7841C";

        //Sec:Funktionen
        public const string SEC_FUNKTIONEN = "B61961CD-4198-4B24-A8B1-D2EF3A77207E";

        /// <summary>
        /// SEC_FUNKTIONEN above roots the twelve constants from here to the end of the class, all
        /// extending it directly.
        /// </summary>
        public const string SEC_FUNKTIONEN_ARCHIV = "E8E33A21-9C8E-4146-ACF7-AD48DE5455DB";
        public const string SEC_FUNKTIONEN_REPLIKATION = "0E61EB4E-EF54-4082-BB0A-BD18604C254B"; //Replikation von Datenbanken zu externen Mandanten
        /// <summary>
        /// The import and export constants below are paired by subject, such as IMPORTPERSON and
        /// EXPORTPERSON, but each has its own GUID. One does not imply the other.
        /// </summary>
        public const string SEC_FUNKTIONEN_IMPORTPERSON = "B3EA550B-2E87-4DF3-8A38-E7E29892D57A";
        public const string SEC_FUNKTIONEN_EXPORTPERSON = "5C0AA518-12F5-46C6-8D88-72DF65A92826";
        public const string SEC_FUNKTIONEN_IMPORTAGENDA = "A67E04A0-E5C8-4021-9BBF-BD0146B394BA";
        public const string SEC_FUNKTIONEN_EXPORTAGENDA = "3F915CC1-907C-4539-B8EE-4B6A2D14F8D0";
        public const string SEC_FUNKTIONEN_IMPORTARTIKEL = "0B33F3E2-04F2-41BA-B2C3-57495E6E6713";
        public const string SEC_FUNKTIONEN_IMPORTCONTACT = "5A471A04-7E77-4E27-9AAE-757B70654E4C";
        public const string SEC_FUNKTIONEN_ENTERPRISE = "F90AED0F-925B-4AA6-BABE-D5550B062CA8"; //Enterprise-Funktionen: Datensicherung, Replikation
        public const string SEC_FUNKTIONEN_PREDEF = "2EC2F4B7-D138-47D3-8D14-277C335B2510"; //Predefinition Versionierung per GUID
        public const string SEC_FUNKTIONEN_DATENUPDATE = "9900ABD7-455A-438A-8D00-711C46CB2047";
        /// <summary>
        /// This is the last constant in the class. A new one is declared the same way: a const
        /// string holding a new upper-case GUID, named after the group it should belong to.
        /// </summary>
        public const string SEC_FUNKTIONEN_PROGRAMMONLINEUPDATE = "060091F2-CA59-491B-B537-78FABEAEB5F7";
    }
}
