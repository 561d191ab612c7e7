/*
 * Holds all program settings as public fields with defaults, read from and written to XML. Load
 * returns a new instance on success and this one on failure, so callers must use what it returns.
 * getTermID copies the thermometer names into usb.temp_names, where the log, the web page and the
 * alerts look them up.
 */
namespace ComDevLib
{
    public class Sett
    {
        public static Sett getSettings = new Sett();

        // Phrases: 0 greeting (%n head, %t time), 1 sound back (%t), 3 no data, 5 feed failed,
        // 6 unknown command (%n), 7 AUX on (%t), 8 AUX off (%t).
        public string[] TTSsys = { "", "", "", "", "", "", "", "", "" };
        public string head = "";
        // 0 blocks clr, mute and webptt; 1-10 block the channels.
        public bool[] bl = new bool[11];
        public string fromTime = "08:00";
        public string toTime = "22:00";
        public bool snd = true;
        public int sndCTRL;
        public string Voice = "";
        public int check_delay = 100;
        public string weather_rss = "";
        public string news_rss = "";
        public string port = "COM3";
        public string[] term_names = new string[10];
        public string gsm_port = "COM4";
        public string phone = "";
        public int web_port = 8080;
        /// <summary>
        /// web_login, web_pass and web_level are parallel. Web_server.Level reads web_pass and
        /// web_level at each index of web_login, so both need at least as many entries.
        /// </summary>
        public string[] web_login = new string[0];
        public string[] web_pass = new string[0];
        public int[] web_level = new int[0];
        public string snmp_host = "localhost";
        public int snmp_port = 161;
        public string snmp_community = "public";
        /// <summary>
        /// SNMP.Check polls these in order and stores the results in the same order.
        /// </summary>
        public string[] snmp_oid = new string[0];

        public Sett Load(string file)
        {
            return XmlFile.Load(file, this);
        }

        public void Save(string file)
        {
            XmlFile.Save(file, this);
        }

        public void getTermID()
        {
            // Name i goes to thermometer i, and slots beyond term_names get null. A null or empty
            // name leaves that thermometer out of the log, the page and the alerts.
            for (int i = 0; i < usb.temp_names.Length; i++)
                usb.temp_names[i] = i < term_names.Length ? term_names[i] : null;
        }
    }
}
