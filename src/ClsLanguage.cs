/*
 * Loads every user-facing text of the program in one language from an INI file, using clsIniFile.
 * The constructor parses the file and treats each section other than SETTINGS as a language. It
 * then looks up each text by its key inside the section named by lang. When that section or key is
 * absent, it falls back to a built-in English default held in a private std field. Results land in
 * the public s fields, and laender and listSprachen describe the languages the file offers.
 * Nothing here re-reads the file later, so another language needs a new instance.
 */
using System.Collections.Generic;


namespace ElvoRix
{
    public class clsLanguage
    {
        /// <summary>
        /// Parser over the language file; within this class only the constructor reads from it.
        /// </summary>
        private clsIniFile _cIr;
        /// <summary>
        /// Maps each language section name to its display name in the current language, read from
        /// the key equal to that section name inside the lang section. With lang "DE", a line
        /// "EN=Englisch" under [DE] gives laender["EN"] = "Englisch"; without that line the entry
        /// is just "EN".
        /// </summary>
        public Dictionary<string, string> laender = new Dictionary<string, string>();
        /// <summary>
        /// Section names other than SETTINGS, in the order GetSections returns them; sections hold
        /// languages and keys inside them hold text ids.
        /// </summary>
        public List<string> listSprachen = new List<string>();

        /// <summary>
        /// Built-in English fallbacks, one per public text. A std value is used only when the file
        /// has no lang section or no matching key in it. A key present with an empty value, such as
        /// "program=", yields an empty text, not this default.
        /// </summary>
        private string stdLangEN = "English";
        private string stdLangDE = "German";
        private string stdLangNL = "Dutch";
        private string stdLangPL = "Polish";

        private string stdMnuProgram = "&Program";
        private string stdMnuExit = "&Exit";
        private string stdMnuSettings = "&Settings";
        private string stdMnuLanguage = "&Language";
        private string stdMnuHelp = "&Help";
        private string stdMnuHelpOnline = "&Online help";
        private string stdMnuSearchUpdate = "Search for &updates";
        private string stdMnuSupport = "&Support";
        private string stdMnuAbout = "&Help";
        private string stdMnuShowInfoStart = "&Show info window at startup";

        private string stdVersionsInfo = "Version Info";
        private string stdNetworkSettings = "Network settings";
        private string stdVersion = "Version";
        private string stdYourVersion = "Your version";
        private string stdOnlineVersion = "Online version";
        private string stdDate = "Date";
        private string stdState = "State";
        private string stdInfo = "Info";
        private string stdClose = "Close";

        private string stdMsgNotConnect = "TIPESmobil-Box is not connected!";
        private string stdMsgConnect = "Connection to the TIPESmobil-Box is being established...";
        private string stdMsgConnectOk = "Connection has been established!";
        private string stdMsgConnectErr = "Connection to the TIPESmobil-Box cannot be established!";
        private string stdMsgSearch = "Searching TIPESmobil-Box...";
        private string stdMsgSearchOk = "TIPESmobil-Box was found at {0}!";
        private string stdMsgSearchErr = "TIPESmobil-Box was NOT found!";
        private string stdMsgCheckVersion = "The version of the TIPESmobil-Box will be checked...";
        private string stdMsgVersionOk = "The TIPESmobil-Box is up to date!";
        private string stdMsgVersionErr = "Error while reading version!";
        private string stdMsgVersionNew = "A NEW version ({0}) is available!";
        private string stdMsgReadWifiSettings = "WIFI-Settings will be loaded...";

        private string stdWifiSettings = "WIFI settings";
        /// <summary>
        /// Each '#' marks a line break, which the constructor turns into \r\n with Replace.
        /// </summary>
        private string stdWifiInfo = "When you want to connect the TIPESmobil-Box over a wireless network you must enter here the SSID and the network key.#The network key must the same as used for the configuration of the access point.";
        private string stdTpSsid = "Enter the SSID(name of your wireless network) here.";
        private string stdTpKey = "Enter the network key of your wireless network here.";
        private string stdTpWifiLand = "Please select the WIFI-Land.";
        private string stdName = "Name";
        private string stdIpAddress = "&IP-Address";
        private string stdSearch = "Search";
        private string stdAvailableWifiInfo = "You become here an overview of all WIFI networks which are available in the TIPESmobil-Box.";
        private string stdAvailableWifi = "Available WIFI networks";
        private string stdCheckWifi = "Check WIFI connection";
        private string stdApplyData = "Apply data";
        private string stdApplyWifiData = "Apply selected WIFI network";

        private string stdHinweis = "Exclamation";
        private string stdInformation = "Information";
        private string stdFehler = "Error";
        private string stdWarnung = "Warning";
        private string stdFrage = "Question";
        private string stdAbbrechen = "Cancel";


        private string stdEinstellungenSaveErr = "The settings were not saved!";
        private string stdEinstellungenSaveOk = "The settings were saved!";
        private string stdUpdateAusfuehren = "Would you like install the update?";
        private string stdBtnUpdate = "Install Update";
        private string stdUpdateInfo = "A newer version from \"TIPESmobil - Konfigurator\" is availble!#It is recommended to install the latest version!";
        private string stdUpdateAvailable = "Update available";
        private string stdUpdateNo = "\"TIPESmobil - Konfigurator\" is up to date!";
        private string stdChangeReboot = "The settings of the \"TIPESmobil-Box\" has been changed and will take effect after a reboot!##Would you like reboot the \"TIPESmobil-Box\" now?";
        private string stdReboot = "Reboot?";
        private string stdSignal = "Signal";
        private string stdSsid = "Network name (SSID)";
        private string stdQuality = "Quality";
        private string stdOpen = "Open?";
        private string stdYes = "Yes";
        private string stdNo = "No";
        private string stdWifiConnectTo = "The \"TIPESmobil-Box\" is connected to \"{0}\" via WIFI!";
        private string stdWifiNotConnectTo = "The connection to \"{0}\" via WIFI FAILED!";
        private string stdSupportErr = "Connection to the SOLROZA support cannot be established!";


        /// <summary>
        /// The constructor reassigns every public text below, so each of these initial strings is
        /// replaced once construction completes. Callers then see either the INI value or the std
        /// default, never the initializer.
        /// </summary>
        public string sLangEN = "Englisch";
        public string sLangDE = "Deutsch";
        public string sLangNL = "Niederländisch";
        public string sLangPL = "Polnisch";

        public string sMnuProgram = "&Programm";
        public string sMnuExit = "&Beenden";
        public string sMnuSettings = "&Einstellungen";
        public string sMnuLanguage = "&Sprache";
        public string sMnuHelp = "&Hilfe";
        public string sMnuHelpOnline = "&Hilfe anzeigen";
        public string sMnuSearchUpdate = "Search for &updates";
        public string sMnuSupport = "&Support";
        public string sMnuAbout = "&Hilfe";
        public string sMnuShowInfoStart = "&Show info window at startup";

        public string sVersionsInfo = "Version Info";
        public string sNetworkSettings = "Network settings";
        public string sVersion = "Version";
        public string sYourVersion = "Your version";
        public string sOnlineVersion = "Online version";
        public string sDate = "Date";
        public string sState = "State";
        public string sInfo = "Info";
        public string sClose = "Close";

        public string sMsgNotConnect = "TIPESmobil-Box is not connected!";
        public string sMsgConnect = "Connection to the TIPESmobil-Box is being established...";
        public string sMsgConnectOk = "Connection has been established!";
        public string sMsgConnectErr = "Connection to the TIPESmobil-Box cannot be established!";
        public string sMsgSearch = "Searching TIPESmobil-Box...";
        public string sMsgSearchOk = "TIPESmobil-Box was found at {0}!";
        public string sMsgSearchErr = "TIPESmobil-Box was NOT found!";
        public string sMsgCheckVersion = "The version of the TIPESmobil-Box will be checked...";
        public string sMsgVersionOk = "The TIPESmobil-Box is up to date!";
        public string sMsgVersionErr = "Error while reading version!";
        public string sMsgVersionNew = "A NEW version ({0}) is available!";
        public string sMsgReadWifiSettings = "WIFI-Settings will be loaded...";

        public string sWifiSettings = "WIFI settings";
        public string sWifiInfo = "When you want to connect the TIPESmobil-Box over a wireless network you must enter here the SSID and the network key.#The network key must the same as used for the configuration of the access point.";
        public string sTpSsid = "Enter the SSID(name of your wireless network) here.";
        public string sTpKey = "Enter the network key of your wireless network here.";
        public string sTpWifiLand = "Please select the WIFI-Land.";
        public string sName = "Name";
        public string sIpAddress = "&IP-Address";
        public string sSearch = "Search";
        public string sAvailableWifiInfo = "You become here an overview of all WIFI networks which are available in the TIPESmobil-Box.";
        public string sAvailableWifi = "Available WIFI networks";
        public string sCheckWifi = "Check WIFI connection";
        public string sApplyData = "Apply data";
        public string sApplyWifiData = "Apply selected WIFI network";

        public string sHinweis = "Exclamation";
        public string sInformation = "Information";
        public string sFehler = "Error";
        public string sWarnung = "Warning";
        public string sFrage = "Question";
        public string sAbbrechen = "Cancel";


        public string sEinstellungenSaveErr = "Die Einstellungen wurden nicht gespeichert!";
        public string sEinstellungenSaveOk = "Die Einstellungen wurden gespeichert!";
        public string sUpdateAusfuehren = "Would you like install the update?";
        public string sBtnUpdate = "Install Update";
        public string sUpdateInfo = "A newer version from \"TIPESmobil - Konfigurator\" is availble!#It is recommended to install the latest version!";
        public string sUpdateAvailable = "Update available";
        public string sUpdateNo = "\"TIPESmobil - Konfigurator\" is up to date!";
        public string sChangeReboot = "The settings of the \"TIPESmobil-Box\" has been changed and will take effect after a reboot!##Would you like reboot the \"TIPESmobil-Box\" now?";
        public string sReboot = "Reboot?";
        public string sSignal = "Signal";
        public string sSsid = "Network name (SSID)";
        public string sQuality = "Quality";
        public string sOpen = "Open?";
        public string sYes = "Yes";
        public string sNo = "No";
        public string sWifiConnectTo = "The \"TIPESmobil-Box\" is connected to \"{0}\" via WIFI!";
        public string sWifiNotConnectTo = "The connection to \"{0}\" via WIFI FAILED!";
        public string sSupportErr = "Connection to the SOLROZA support cannot be established!";

        /// <summary>
        /// lang names the section to read texts from and is matched ignoring case, so "de" finds
        /// [DE]. If no such section exists, every text falls back to its std default.
        /// File.ReadAllText inside IniReader throws when path does not exist, and then no instance
        /// is produced.
        /// </summary>
        public clsLanguage(string path, string lang = "DE", bool check = false)
        {
            // IniReader must run before any GetValue call, because GetValue only consults the
            // dictionary IniReader fills; without it every lookup would return its default.
            _cIr = new clsIniFile(path);
            _cIr.IniReader();

            foreach (var section in _cIr.GetSections())
            {
                // The comparison is exact and case-sensitive, so only a section written as
                // [SETTINGS] is left out; a [Settings] section would be listed as a language.
                if (section != "SETTINGS")
                {
                    listSprachen.Add(section);
                }
            }

            // Section names come from a case-insensitive dictionary, so they are unique and Add
            // cannot meet a duplicate key. A section repeated in the file keeps only its last
            // occurrence, because IniReader replaces the earlier dictionary.
            foreach (var land in listSprachen)
            {
                laender.Add(land, _cIr.GetValue(land, lang, land));
            }

            // The language names use the lowercase keys en, de, nl and pl; key matching ignores
            // case, so a line starting "EN=" matches too.
            sLangEN = _cIr.GetValue("en", lang, stdLangEN);
            sLangDE = _cIr.GetValue("de", lang, stdLangDE);
            sLangNL = _cIr.GetValue("nl", lang, stdLangNL);
            sLangPL = _cIr.GetValue("pl", lang, stdLangPL);

            // IniReader trims each line and splits it at the first '=' without trimming the key.
            // "program=&Programm" yields "&Programm", but "program = &Programm" stores the key
            // "program " with a trailing space, which does not match, so the default is used.
            // "a=b=c" gives the value "b=c".
            sMnuProgram = _cIr.GetValue("program", lang, stdMnuProgram);
            sMnuExit = _cIr.GetValue("exit", lang, stdMnuExit);
            sMnuSettings = _cIr.GetValue("settings", lang, stdMnuSettings);
            sMnuLanguage = _cIr.GetValue("language", lang, stdMnuLanguage);
            sMnuHelp = _cIr.GetValue("help", lang, stdMnuHelp);
            sMnuHelpOnline = _cIr.GetValue("helponline", lang, stdMnuHelpOnline); 
            sMnuSearchUpdate = _cIr.GetValue("searchupdate", lang, stdMnuSearchUpdate);
            sMnuSupport = _cIr.GetValue("support", lang, stdMnuSupport);
            sMnuAbout = _cIr.GetValue("about", lang, stdMnuAbout);
            sMnuShowInfoStart = _cIr.GetValue("showinfostart", lang, stdMnuShowInfoStart);

            sVersionsInfo = _cIr.GetValue("versionsinfo", lang, stdVersionsInfo);
            sNetworkSettings = _cIr.GetValue("networksettings", lang, stdNetworkSettings); 
            sVersion = _cIr.GetValue("version", lang, stdVersion); 
            sYourVersion = _cIr.GetValue("yourversion", lang, stdYourVersion);
            sOnlineVersion = _cIr.GetValue("onlineversion", lang, stdOnlineVersion);
            sDate = _cIr.GetValue("date", lang, stdDate);
            sState = _cIr.GetValue("state", lang, stdState);
            sInfo = _cIr.GetValue("info", lang, stdInfo);
            sClose = _cIr.GetValue("close", lang, stdClose);

            // The INI key here is msgnotconnected, not the field name. Keys throughout are fixed
            // strings that need not match the fields, as with sCancel for sAbbrechen and sNein for
            // sNo below.
            sMsgNotConnect = _cIr.GetValue("msgnotconnected", lang, stdMsgNotConnect);
            sMsgConnect = _cIr.GetValue("msgconnect", lang, stdMsgConnect);
            sMsgConnectOk = _cIr.GetValue("msgconnectok", lang, stdMsgConnectOk);
            sMsgConnectErr = _cIr.GetValue("msgconnecterr", lang, stdMsgConnectErr);
            sMsgSearch = _cIr.GetValue("msgsearch", lang, stdMsgSearch);
            // The defaults of sMsgSearchOk and sMsgVersionNew carry a {0} placeholder. GetValue
            // changes only '#', so a translated value keeps exactly the braces it was written
            // with.
            sMsgSearchOk = _cIr.GetValue("msgsearchok", lang, stdMsgSearchOk);
            sMsgSearchErr = _cIr.GetValue("msgsearcherr", lang, stdMsgSearchErr);
            sMsgCheckVersion = _cIr.GetValue("msgcheckversion", lang, stdMsgCheckVersion);
            sMsgVersionOk = _cIr.GetValue("msgversionok", lang, stdMsgVersionOk);
            sMsgVersionErr = _cIr.GetValue("msgversionerr", lang, stdMsgVersionErr);
            sMsgVersionNew = _cIr.GetValue("msgversionnew", lang, stdMsgVersionNew);
            sMsgReadWifiSettings = _cIr.GetValue("msgreadwifisettings", lang, stdMsgReadWifiSettings);


            sWifiSettings = _cIr.GetValue("wifisettings", lang, stdWifiSettings);
            // GetValue already turns "#" into line breaks in a read value, so this Replace only
            // changes the built-in default, as for sUpdateInfo and sChangeReboot.
            sWifiInfo = _cIr.GetValue("wifiinfo", lang, stdWifiInfo).Replace("#", "\r\n");
            sTpSsid = _cIr.GetValue("tpssid", lang, stdTpSsid);
            sTpKey = _cIr.GetValue("tpkey", lang, stdTpKey);
            sTpWifiLand = _cIr.GetValue("tpwifiland", lang, stdTpWifiLand);
            sName = _cIr.GetValue("name", lang, stdName);
            sIpAddress = _cIr.GetValue("ipaddress", lang, stdIpAddress);
            sSearch = _cIr.GetValue("search", lang, stdSearch);
            sAvailableWifiInfo = _cIr.GetValue("availablewifiinfo", lang, stdAvailableWifiInfo);
            sAvailableWifi = _cIr.GetValue("availablewifi", lang, stdAvailableWifi);
            sCheckWifi = _cIr.GetValue("checkwifi", lang, stdCheckWifi);
            sApplyData = _cIr.GetValue("applydata", lang, stdApplyData);
            sApplyWifiData = _cIr.GetValue("applywifidata", lang, stdApplyWifiData);

            // These keys keep the s prefix of the field names, unlike the plain lowercase keys
            // above. Since lookups ignore case, "SHINWEIS" also matches, but "hinweis" does not.
            sHinweis = _cIr.GetValue("sHinweis", lang, stdHinweis);
            sInformation = _cIr.GetValue("sInformation", lang, stdInformation);
            sFehler = _cIr.GetValue("sFehler", lang, stdFehler);
            sWarnung = _cIr.GetValue("sWarnung", lang, stdWarnung);
            sFrage = _cIr.GetValue("sFrage", lang, stdFrage);
            // The key is sCancel while the field and default are named Abbrechen.
            sAbbrechen = _cIr.GetValue("sCancel", lang, stdAbbrechen);


            sEinstellungenSaveErr = _cIr.GetValue("sEinstellungenSaveErr", lang, stdEinstellungenSaveErr);
            sEinstellungenSaveOk = _cIr.GetValue("sEinstellungenSaveOk", lang, stdEinstellungenSaveOk);
            sUpdateAusfuehren = _cIr.GetValue("sUpdateAusfuehren", lang, stdUpdateAusfuehren);
            // The key is btnUpdate, without the s prefix that the neighbouring keys use.
            sBtnUpdate = _cIr.GetValue("btnUpdate", lang, stdBtnUpdate);
            // IniReader splits the file at "\n", so a multi-line text must sit on one line with
            // '#' for each break. The Replace here gives the default text the same result.
            sUpdateInfo = _cIr.GetValue("sUpdateInfo", lang, stdUpdateInfo).Replace("#", "\r\n");
            sUpdateAvailable = _cIr.GetValue("sUpdateAvailable", lang, stdUpdateAvailable);
            sUpdateNo = _cIr.GetValue("sUpdateNo", lang, stdUpdateNo);
            // The default has "##", which after Replace leaves an empty line between "...after a
            // reboot!" and "Would you like reboot...".
            sChangeReboot = _cIr.GetValue("sChangeReboot", lang, stdChangeReboot).Replace("#", "\r\n");
            sReboot = _cIr.GetValue("sReboot", lang, stdReboot);
            sSignal = _cIr.GetValue("sSignal", lang, stdSignal);
            sSsid = _cIr.GetValue("sSsid", lang, stdSsid);
            sQuality = _cIr.GetValue("sQuality", lang, stdQuality);
            sOpen = _cIr.GetValue("sOpen", lang, stdOpen);
            sYes = _cIr.GetValue("sYes", lang, stdYes);
            // The key is the German sNein, while the default is the English No.
            sNo = _cIr.GetValue("sNein", lang, stdNo);
            // The defaults of both WIFI messages hold {0} inside escaped double quotes, so the
            // inserted network name appears quoted.
            sWifiConnectTo = _cIr.GetValue("sWifiConnectTo", lang, stdWifiConnectTo);
            sWifiNotConnectTo = _cIr.GetValue("sWifiNotConnectTo", lang, stdWifiNotConnectTo);
            // This is the last lookup; once it returns, every public text holds its final value
            // and the constructor does no further work on the file.
            sSupportErr = _cIr.GetValue("sSupportErr", lang, stdSupportErr);

        }
    }
}
