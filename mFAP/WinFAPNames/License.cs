using System;

namespace WinFAPNames
{
    /// <summary>
    /// Lizenzen zum Freischalten von Programmfunktionen
    /// </summary>
    public class License
    {
        /// <summary>Basislizenz für Organisationseinheiten in der Enterprise Version</summary>
        public const String WINFAP_BASISLIZENZ = "WinFAP.Basislizenz";

        /// <summary>Lizenz für Organisationseinheiten, welche nicht der Enterprise Version angehören. Jede Organisationseinheit erhält eine Lizenz gemäss Lizenzdefinition Mandant in der Enterprise-Version.</summary>
        public const String WINFAP_MANDANT = "WinFAP.Mandant";

        /// <summary>Allgemeine Enterprise Funktion</summary>
        public const String WINFAP_ENTERPRISE = "WinFAP.Enterprise";

        /// <summary>Lizenz für den Import von Organisationsdaten in der Enterprise Anwendung</summary>
        public const String WINFAP_ENTERPRISE_IMPORTORG = "WinFAP.Enterprise.ImportOrg";

        /// <summary>Lizenz für den Import von Alarmorganisationsdaten in der Enterprise Anwendung</summary>
        public const String WINFAP_ENTERPRISE_IMPORTALARMORG = "WinFAP.Enterprise.ImportAlarmOrg";

        /// <summary>Lizenz für den Import von Agendadaten in der Enterprise Anwendung</summary>
        public const String WINFAP_ENTERPRISE_IMPORTAGENDA = "WinFAP.Enterprise.ImportAgenda";

        /// <summary>Grundlizenz Personalmanagement</summary>
        public const String WINFAP_PERSON = "WinFAP.Person";

        /// <summary>Zusatzlizenz Personalmodul: Untersuche</summary>
        public const String WINFAP_PERSON_UNTERSUCH = "WinFAP.Person.Untersuch";

        /// <summary>Zusatzlizenz Personalmodul: Atemschutzuntersuchung</summary>
        public const String WINFAP_PERSON_UNTERSUCH_ATEMSCHUTZ = "WinFAP.Person.Untersuch.Atemschutz";

        /// <summary>Zusatzlizenz Personalmodul: Motorfahrer</summary>
        public const String WINFAP_PERSON_UNTERSUCH_MOTORFAHRER = "WinFAP.Person.Untersuch.Motorfahrer";

        /// <summary>Zusatzlizenz Personalmodul: ZwölfMinutenlauf</summary>
        public const String WINFAP_PERSON_UNTERSUCH_12MINUTENLAUF = "WinFAP.Person.Untersuch.12Minutenlauf";

        /// <summary>Zusatzlizenz Personalmodul: Intervallerweiterung</summary>
        public const String WINFAP_PERSON_UNTERSUCH_INTERVALLERWEITERUNG = "WinFAP.Person.Untersuch.Intervallerweiterung";

        /// <summary>Zusatzlizenz Personalmodul: Arbeitgeber</summary>
        public const String WINFAP_PERSON_ARBEITGEBER = "WinFAP.Person.Arbeitgeber";

        /// <summary>Zusatzlizenz Personalmodul: Notfälle</summary>
        public const String WINFAP_PERSON_NOTFALL = "WinFAP.Person.Notfall";

        /// <summary>Zusatzlizenz Personalmodul: Persönliches Material</summary>
        public const String WINFAP_PERSON_MATERIAL = "WinFAP.Person.Material";

        /// <summary>Zusatzlizenz Personalmodul: Anstellung</summary>
        public const String WINFAP_PERSON_ANSTELLUNG = "WinFAP.Person.Anstellung";

        /// <summary>Zusatzlizenz Personalmodul: Absenzplanung</summary>
        public const String WINFAP_PERSON_ABSENZPLANUNG = "WinFAP.Person.Absenzplanung";

        /// <summary>Lizenz für den Import von Personaldaten aus CSV Dateien</summary>
        public const String WINFAP_PERSON_IMPORT_CSV = "WinFAP.Person.Import.CSV";

        /// <summary>Lizenz zur Nutzung des Personaldatenaustauschs mit XML Dateien</summary>
        public const String WINFAP_PERSON_DATENAUSTAUSCH_XML = "WinFAP.Person.Datenaustausch.XML";

        /// <summary>Grundlizenz Organisationsein-/anordnungsdaten</summary>
        public const String WINFAP_ORGANISATION = "WinFAP.Organisation";

        /// <summary>Zusatzlizenz Alarmorganisation</summary>
        public const String WINFAP_ORGANISATION_ALARMSYSTEM = "WinFAP.Organisation.Alarmsystem";

        /// <summary>Zusatzlizenz Alarmorganisation: MST/WEB</summary>
        public const String WINFAP_ORGANISATION_ALARMSYSTEM_MSTWEB = "WinFAP.Organisation.Alarmsystem.MSTweb";

        /// <summary>Zusatzlizenz Alarmorganisation: NewVoice</summary>
        public const String WINFAP_ORGANISATION_ALARMSYSTEM_NEWVOICE = "WinFAP.Organisation.Alarmsystem.NewVoice";

        /// <summary>Zusatzlizenz Alarmorganisation: MoKoS</summary>
        public const String WINFAP_ORGANISATION_ALARMSYSTEM_MOKOS = "WinFAP.Organisation.Alarmsystem.MoKos";

        /// <summary>Zusatzlizenz Alarmorganisation: eAlarm</summary>
        public const String WINFAP_ORGANISATION_ALARMSYSTEM_EALARM = "WinFAP.Organisation.Alarmsystem.eAlarm";

        /// <summary>Zusatzlizenz Alarmorganisation: Pelix</summary>
        public const String WINFAP_ORGANISATION_ALARMSYSTEM_PELIX = "WinFAP.Organisation.Alarmsystem.Pelix";

        /// <summary>Zusatzfunktion Reporting: Feuerwehrstatistik BE</summary>
        public const String WINFAP_ORGANISATION_ALARMSYSTEM_REPORT_BE = "WinFAP.Organisation.Alarmsystem.Report.BE";

        /// <summary>Grundlizenz Einsatzverwaltung</summary>
        public const String WINFAP_EINSATZ = "WinFAP.Einsatz";

        /// <summary>Zusatzlizenz Einsatz: Direktalarmierungen</summary>
        public const String WINFAP_EINSATZ_ALARMINFO = "WinFAP.Einsatz.Alarminfo";

        /// <summary>Zusatzlizenz Einsatz: Einsatz-Weiterleitungen zu anderen Alarmabnehmern</summary>
        public const String WINFAP_EINSATZ_EXTENSION = "WinFAP.Einsatz.Extension";

        /// <summary>Zusatzlizenz Einsatz: Rapportierung von: Aktivitäten, Geräteausfassungen, Fahrzeugeausrücken</summary>
        public const String WINFAP_EINSATZ_EXPERIENCE = "WinFAP.Einsatz.Experience";

        /// <summary>Zusatzlizenz Einsatz: Rapportierung von: Zusatzalarmierungen</summary>
        public const String WINFAP_EINSATZ_ZUSATZ = "WinFAP.Einsatz.Zusatz";

        /// <summary>Zusatzlizenz Einsatz: Rapportierung von: Kosten</summary>
        public const String WINFAP_EINSATZ_KOSTEN = "WinFAP.Einsatz.Kosten";

        /// <summary>Zusatzlizenz Einsatz: Rapportierung von: Atemschutzangaben</summary>
        public const String WINFAP_EINSATZ_ATEMSCHUTZ = "WinFAP.Einsatz.Atemschutz";

        /// <summary>Zusatzlizenz Einsatz: Rapportierung von: Luftrettung</summary>
        public const String WINFAP_EINSATZ_LUFTEINSATZ = "WinFAP.Einsatz.Lufteinsatz";

        /// <summary>Zusatzlizenz Einsatz: Rapportierung von: Fahrspesen</summary>
        public const String WINFAP_EINSATZ_FAHRSPESEN = "WinFAP.Einsatz.Fahrspesen";

        /// <summary>Zusatzlizenz Einsatz: Report : BL</summary>
        public const String WINFAP_EINSATZ_REPORT_BL = "WinFAP.Einsatz.Report.BL";

        /// <summary>Zusatzlizenz Einsatz: Report : TI</summary>
        public const String WINFAP_EINSATZ_REPORT_TI = "WinFAP.Einsatz.Report.TI";

        /// <summary>Zusatzlizenz Einsatz: Report : SH</summary>
        public const String WINFAP_EINSATZ_REPORT_SH = "WinFAP.Einsatz.Report.SH";

        /// <summary>Grundlizenz Agendaverwaltung</summary>
        public const String WINFAP_AGENDA = "WinFAP.Agenda";

        /// <summary>Zusatzlizenz Agenda: Rapportierung von: Zusatzvermerke für Agendapunkte</summary>
        public const String WINFAP_AGENDA_ZUSATZ = "WinFAP.Agenda.Zusatz";

        /// <summary>Zusatzlizenz Agenda: Programmverwaltung</summary>
        public const String WINFAP_AGENDA_PROGRAM = "WinFAP.Agenda.Program";

        /// <summary>Grundlizenz Gerätwesen</summary>
        public const String WINFAP_DEVICE = "WinFAP.Device";

        /// <summary>Zusatzlizenz Gerätewesen: Eigenständiges Journal</summary>
        public const String WINFAP_DEVICE_JOURNAL = "WinFAP.Device.Journal";

        /// <summary>Zusatzlizenz Gerätewesen: Tätigkeiten unabhängig von Organisationseinheiten</summary>
        public const String WINFAP_DEVICE_ADMINISTRATIV = "WinFAP.Device.Administrativ";

        /// <summary>Grundlizenz Ausbildungs-/Besetzungspläne</summary>
        public const String WINFAP_KURS = "WinFAP.Kurs";

        /// <summary>Zusatzlizenz Kurs: Feedback</summary>
        public const String WINFAP_KURS_FEEDBACK = "WinFAP.Kurs.Feedback";

        /// <summary>Grundlizenz Arbeitszeiten</summary>
        public const String WINFAP_ARBEITSPLAN = "WinFAP.Arbeitsplan";

        /// <summary>Grundlizenz Abrechnungsmodul</summary>
        public const String WINFAP_ABRECHNUNG = "WinFAP.Abrechnung";

        /// <summary>Zusatzlizenz Abrechnungsmodul: AHV Abrechnung</summary>
        public const String WINFAP_ABRECHNUNG_AHV = "WinFAP.Abrechnung.AHV";

        /// <summary>Zusatzlizenz Abrechnungsmodul: DTA Schnittstelle</summary>
        public const String WINFAP_ABRECHNUNG_DTA = "WinFAP.Abrechnung.DTA";

        /// <summary>Zusatzlizenz Abrechnungsmodul: Generierung elektronischer Lohnausweise</summary>
        public const String WINFAP_ABRECHNUNG_LOHNAUSWEIS = "WinFAP.Abrechnung.Lohnausweis";

        /// <summary>Zusatzlizenz Abrechnungsmodul: Auszahlung via API</summary>
        public const String WINFAP_ABRECHNUNG_PAYOUT = "WinFAP.Abrechnung.Payout";

        /// <summary>Zusatzlizenz Abrechnungsmodul: Lohnschnittstelle Abacus</summary>
        public const String WINFAP_ABRECHNUNG_ABACUS = "WinFAP.Abrechnung.Abacus";

        /// <summary>Grundlizenz E-Mail-Versand</summary>
        public const String WINFAP_MESSAGE = "WinFAP.Message";

        /// <summary>Grundlizenz Dokumentenmanagement</summary>
        public const String WINFAP_DOCMNGMT = "WinFAP.DocMngmt";

        /// <summary>Grundlizenz Einsatzplanung</summary>
        public const String WINFAP_EINSATZPLAN = "WinFAP.Einsatzplan";

        /// <summary>Grundlizenz Budget-Modul</summary>
        public const String WINFAP_BUDGET = "WinFAP.Budget";

        /// <summary>Grundlizenz Textverarbeitung</summary>
        public const String WINFAP_TEXTVERARBEITUNG = "WinFAP.Textverarbeitung";

        /// <summary>Zusatzlizenz Textverarbeitung: Word</summary>
        public const String WINFAP_TEXTVERARBEITUNG_WORD = "WinFAP.Textverarbeitung.Word";

        /// <summary>Zusatzlizenz Textverarbeitung: EMail</summary>
        public const String WINFAP_TEXTVERARBEITUNG_EMAIL = "WinFAP.Textverarbeitung.EMail";

        /// <summary>Zusatzlizenz Textverarbeitung: EMail über Clipboard</summary>
        public const String WINFAP_TEXTVERARBEITUNG_EMAIL_CLIPBOARD = "WinFAP.Textverarbeitung.EMail.Clipboard";

        /// <summary>Lizenz für den Import von Kontaktdaten aus CSV Dateien</summary>
        public const String WINFAP_CONTACT_IMPORT_CSV = "WinFAP.Contact.Import.CSV";

        /// <summary>Grundlizenz Beiträge</summary>
        public const String WINFAP_CONTRIBUTION = "WinFAP.Contribution";

        /// <summary>Grundlizenz CORMAT</summary>
        public const String WINFAP_CORMAT = "WinFAP.CorMat";

        /// <summary>Zusatzlizenz CORMAT: Wartungspläne</summary>
        public const String WINFAP_CORMAT_WARTUNGSPLAN = "WinFAP.CorMat.Wartungsplan";

        /// <summary>Zusatzlizenz CORMAT: Mehrere Artikelarten</summary>
        public const String WINFAP_CORMAT_ARTIKELART = "WinFAP.CorMat.Artikelart";

        /// <summary>Zusatzlizenz CORMAT: Mehrere Artikellinks</summary>
        public const String WINFAP_CORMAT_ARTIKELLINK = "WinFAP.CorMat.Artikellink";

        /// <summary>Zusatzlizenz CORMAT: Artikelortung</summary>
        public const String WINFAP_CORMAT_GEOPOSITION = "WinFAP.CorMat.GeoPosition";

        /// <summary>Zusatzlizenz CORMAT: Import/Export-Station</summary>
        public const String WINFAP_CORMAT_IMPORTEXPORT = "WinFAP.CorMat.ImportExport";

        /// <summary>Zusatzlizenz CORMAT: Importiere externe Materialdaten</summary>
        public const String WINFAP_CORMAT_IMPORTENTMATERIAL = "WinFAP.CorMat.ImportEntMaterial";

        /// <summary>Zusatzlizenz CORMAT: Import von Materialdaten aus CSV Dateien</summary>
        public const String WINFAP_CORMAT_IMPORT_CSV = "WinFAP.CorMat.Import.CSV";

        /// <summary>Zusatzlizenz CORMAT: Umschlag</summary>
        public const String WINFAP_CORMAT_UMSCHLAG = "WinFAP.CorMat.Umschlag";

        /// <summary>Zusatzlizenz CORMAT: Lieferanten</summary>
        public const String WINFAP_CORMAT_LIEFERANT = "WinFAP.CorMat.Lieferant";

        /// <summary>Zusatzlizenz Datenaustausch: Enterprise</summary>
        public const String WINFAP_DATENAUSTAUSCH_ENTERPRISE = "WinFAP.Datenaustausch.Enterprise";

        /// <summary>Zusatzlizenz Datenaustausch: Replikation</summary>
        public const String WINFAP_DATENAUSTAUSCH_REPLIKATION = "WinFAP.Datenaustausch.Replikation";

        /// <summary>Zusatzlizenz Datenaustausch: OBVAZO per FTP</summary>
        public const String WINFAP_DATENAUSTAUSCH_OBVAZO_FTP = "WinFAP.Datenaustausch.ObvaZo.FTP";

        /// <summary>Zusatzlizenz Datenaustausch: 4Export</summary>
        public const String WINFAP_DATENAUSTAUSCH_4EXPORT = "WinFAP.Datenaustausch.4Export";

        /// <summary>Grundlizenz Geländeverwaltung und Whitelistverwaltung</summary>
        public const String WINFAP_AREAMNGMT = "WinFAP.AreaMngmt";

        /// <summary>Grundlizenz News</summary>
        public const String WINFAP_NEWS = "WinFAP.News";

        /// <summary>Grundlizenz FloriPlan</summary>
        public const String WINFAP_FLORIPLAN = "WinFAP.FloriPlan";

        /// <summary>Grundlizenz UserLogManager</summary>
        public const String WINFAP_USERLOG = "WinFAP.UserLog";

        /// <summary>Zusatzlizenz Mobile CxMaintenance</summary>
        public const String WINFAP_MOBILE_CXMAINTENANCE = "WinFAP.Mobile.CxMaintenance";

        /// <summary>Zusatzlizenz Mobile CxMaterial</summary>
        public const String WINFAP_MOBILE_CXMATERIAL = "WinFAP.Mobile.CxMaterial";

        /// <summary>Zusatzlizenz QRRechnung</summary>
        public const String WINFAP_QRRECHNUNG = "WinFAP.QRRechnung";

        /// <summary>Update Lizenz v2.2 - USBKey Registrierung der anderen OE</summary>
        public const String WINFAP_UPDATE_V2_2 = "WinFAP.Update.V2.2";

        /// <summary>Update Lizenz v2.3 - Vermerk / Kostenvergütung Agendapunkte</summary>
        public const String WINFAP_UPDATE_V2_3 = "WinFAP.Update.V2.3";

        /// <summary>Update Lizenz v2.4 - Absenzen Funktion überarbeitet / Sollpersonalbestand / Personalbedarfsplanung</summary>
        public const String WINFAP_UPDATE_V2_4 = "WinFAP.Update.V2.4";

        /// <summary>Update Lizenz v3 - BaseX als Basiswert für XML-Generierung</summary>
        public const String WINFAP_UPDATE_V3 = "WinFAP.Update.V3";

        /// <summary>Update Lizenz v4: Neu Alarmsoftware eAlarm</summary>
        public const String WINFAP_UPDATE_V4 = "WinFAP.Update.V4";

        /// <summary>Update Lizenz v5: Verlagerung der Dokumente und Bilder in die Schublade</summary>
        public const String WINFAP_UPDATE_V5 = "WinFAP.Update.V5";

        /// <summary>Update Lizenz v6: News</summary>
        public const String WINFAP_UPDATE_V6 = "WinFAP.Update.V6";

        /// <summary>Update Lizenz v7: Mobile Cormat</summary>
        public const String WINFAP_UPDATE_V7 = "WinFAP.Update.V7";

        /// <summary>Update Lizenz v8: E-Mail-Versand</summary>
        public const String WINFAP_UPDATE_V8 = "WinFAP.Update.V8";

        /// <summary>Update Lizenz v9: FloriPlan</summary>
        public const String WINFAP_UPDATE_V9 = "WinFAP.Update.V9";

        /// <summary>Update Lizenz v10: UserLogManager</summary>
        public const String WINFAP_UPDATE_V10 = "WinFAP.Update.V10";

        /// <summary>Update Lizenz v11: erweiterte Gerätesuchfunktion</summary>
        public const String WINFAP_UPDATE_V11 = "WinFAP.Update.V11";

        /// <summary>Update Lizenz v12.0: WinFAP App</summary>
        public const String WINFAP_WEBAPP = "WinFAP.WebApp";

        /// <summary>WebApp: Anmeldung Spezialfunktionen</summary>
        public const String WINFAP_WEBAPP_USER = "WinFAP.WebApp.User";

        /// <summary>Vorlage HR Abrechnungsanlagen</summary>
        public const String WINFAP_VELROBEX_HR_ABRECHNUNG = "WinFAP.VELROBEX.HR-Abrechnung";

        /// <summary>Import eAlarm-Daten (BE)</summary>
        public const String WINFAP_BE_IMPORTEALARMDATEN = "WinFAP.BE.ImporteAlarmDaten";

        /// <summary>Ermöglicht Export und Import von Stammdaten zwecks Datenaustausch zwischen MDE Geräten (4D)</summary>
        public const String LIC_F_CXSYNC = "LIC_F_CxSync";

        /// <summary>Ermöglicht das Ausführen von Datenbank-Wartungsaufgaben auf der MDE</summary>
        public const String LIC_F_MDE_DB_MAINTENANCE = "LIC_F_MDE_DB_MAINTENANCE";

        /// <summary>Ermöglicht Report Filter als Lesezeichen abzuspeichern und zur Anzeige des Filterbereichs</summary>
        public const String LIC_F_RP_SAVE_FILTER = "LIC_F_RP_SAVE_FILTER";

        /// <summary>Ermöglicht die Integration von Diagrammen in Berichtsgeneratoren</summary>
        public const String LIC_F_RP_CHART = "LIC_F_RP_CHART";

        /// <summary>Ermöglicht das Kopieren eines bestehenden Berichtsgenerators</summary>
        public const String LIC_F_RPG_COPY = "LIC_F_RPG_COPY";

        /// <summary>Ermöglicht das Bearbeiten von bestehenden Berichtsgeneratoren</summary>
        public const String LIC_F_RPG_EDIT = "LIC_F_RPG_EDIT";

        /// <summary>Ermöglicht das Exportieren und Importieren von Berichtsgeneratoren auf andere Systeme</summary>
        public const String LIC_F_RPG_EDIT_EXPORT = "LIC_F_RPG_EDIT_EXPORT";

        /// <summary>Ermöglicht im Berichtsgenerator die Grundelemente (Feld, Feldname) einzufügen</summary>
        public const String LIC_F_RPG_ELEMENTS_BASIC = "LIC_F_RPG_ELEMENTS_BASIC";

        /// <summary>Ermöglicht im Berichtsgenerator erweiterte Elemente einzufügen (absolut bzw. relativ positionierte Texte, Linien, Rechtecke etc.)</summary>
        public const String LIC_F_RPG_ELEMENTS_EX = "LIC_F_RPG_ELEMENTS_EX";

        /// <summary>Ermöglicht im Berichtsgenerator erweiterte Berichte einzufügen (in unterschiedlicher Anordnung wie eine Matrix darzustellen)</summary>
        public const String LIC_F_RPG_ELEMENTS_STD = "LIC_F_RPG_ELEMENTS_STD";

        /// <summary>Ermöglicht das Anzeigen des Filterbereichs im Berichtsgenerator</summary>
        public const String LIC_F_RPG_FILTER = "LIC_F_RPG_FILTER";

        /// <summary>Ermöglicht den Filter-Neubau im Berichtsgenerator</summary>
        public const String LIC_F_RPG_FILTER_NEW = "LIC_F_RPG_FILTER_NEW";

        /// <summary>Ermöglicht das Anzeigen des Formularbereichs im Reportingprogramm</summary>
        public const String LIC_F_RPG_FORM = "LIC_F_RPG_FORM";

        /// <summary>Ermöglicht im Berichtsgenerator die Labels zu mehrsprachigen Texten zuzuweisen</summary>
        public const String LIC_F_RPG_MULTI_LANG = "LIC_F_RPG_MULTI_LANG";

        /// <summary>Ermöglicht das Erstellen eines neuen Berichtsgenerators</summary>
        public const String LIC_F_RPG_NEW = "LIC_F_RPG_NEW";

        /// <summary>Ermöglicht das Publizieren eines Berichts in die Applikation</summary>
        public const String LIC_F_RPG_PUBLISH = "LIC_F_RPG_PUBLISH";

        /// <summary>Ermöglicht die Abfrage-Funktion im Berichtsgenerator anzupassen</summary>
        public const String LIC_F_RPG_QUERY_EDIT = "LIC_F_RPG_QUERY_EDIT";

        /// <summary>Ermöglicht im Berichtsgenerator die Abfrage der Daten neu zu erstellen</summary>
        public const String LIC_F_RPG_QUERY_NEW = "LIC_F_RPG_QUERY_NEW";

        /// <summary>Ermöglicht im Berichtsgenerator das Anzeigen der Vorlagen-Tabpage</summary>
        public const String LIC_F_RPG_TEMPLATE = "LIC_F_RPG_TEMPLATE";

        /// <summary>Ermöglicht im Berichtsgenerator das Bearbeiten der Kopf- und Fusszeile</summary>
        public const String LIC_F_RPG_HEADER_FOOTER = "LIC_F_RPG_HEADER_FOOTER";
    }
}
