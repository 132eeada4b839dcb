/*
 * Loads the program's configuration into one lazily created object. The first read of Instance
 * runs init, which resolves the application root and reads DKP from a web.config under that root.
 * All other values come from the process's own app settings through ConfigurationManager. A
 * missing DKP or a non-positive port throws with a Slovak message, while the timer values fall
 * back to defaults when they are missing or unparsable. An optional password is decrypted by a
 * native routine and must start with the DKP and EKASA fields. Properties with private setters are
 * fixed by init, and callers can change the others.
 */
using System;
using System.Xml;
using System.Configuration;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace TaxIS.REST
{
    public class Settings
    {
        #region instancia
        /// <summary>
        /// Stays null until Instance is first read. It is assigned before init runs, so if init
        /// throws, the partly filled object stays stored and later reads return it without running
        /// init again.
        /// </summary>
        private static volatile Settings _instance = null;

        /// <summary>
        /// Native routine that decrypts CrypPChar with the given key byte and writes the plain text
        /// into the caller's StringBuilder.
        /// </summary>
        [DllImport("BisCrypt.dll", CharSet = CharSet.Ansi)]
        private static extern bool StrDecrypt(byte Kluc, string CrypPChar, StringBuilder NCryptPChar);
       
        public static Settings Instance {
            get
            {
                if (_instance == null)
                {
                    _instance = new Settings();
                    _instance.init();
                }

                return _instance;
            }
        }

        void init()
        {
            AppPath = AppDomain.CurrentDomain.BaseDirectory;

            var pathRoot = ConfigurationManager.AppSettings["pathRoot"];
            if (!string.IsNullOrWhiteSpace(pathRoot))
            {
                if (Path.IsPathRooted(pathRoot))
                {
                    AppPath = pathRoot;
                }
                else
                {
                    // A relative pathRoot loses at most one leading ".", then one "\" and then one
                    // "/". For example, ".\data" and "./data" both become "data", which is
                    // combined with BaseDirectory.
                    if (pathRoot.StartsWith(".")) pathRoot = pathRoot.Remove(0, 1);
                    if (pathRoot.StartsWith("\\")) pathRoot = pathRoot.Remove(0, 1);
                    if (pathRoot.StartsWith("/")) pathRoot = pathRoot.Remove(0, 1);
                    AppPath = Path.Combine(AppPath, pathRoot);
                }
            }

            string webConfigFile = Path.Combine(AppPath, "web.config");
            XmlDocument xmlDocWeb = new XmlDocument();
            // web.config must exist under AppPath; Load throws otherwise, and the message reaches
            // the user through the catch in Program.Main.
            xmlDocWeb.Load(webConfigFile);
            XmlNode xmlNodeAppSettings = xmlDocWeb.DocumentElement.SelectSingleNode("appSettings");
            if (xmlNodeAppSettings != null)
            {
                foreach (XmlNode n in xmlNodeAppSettings.ChildNodes)
                {
                    // Only element nodes count, the key is compared case-insensitively, and the
                    // first match wins because of the break.
                    if (n.GetType() == typeof(XmlElement) && n.Attributes["key"] != null && n.Attributes["key"].Value.ToUpper() == "DKP")
                    {
                        DKP = n.Attributes["value"].Value;
                        break;
                    }
                }
            }
            // This also throws when web.config has no appSettings section, since DKP then stays
            // null.
            if (string.IsNullOrWhiteSpace(DKP)) throw new Exception("Nenašlo sa DKP nastavenie");

            string portStr = ConfigurationManager.AppSettings["port"];
            Port = 0;
            // A missing or non-numeric port makes int.Parse throw, and the empty catch leaves 0,
            // so it fails the check below just as a negative value does.
            try { Port = int.Parse(portStr); }
            catch { }
           
            if (Port <= 0) throw new Exception("Nie je definovaný Port");

            // A leading slash is enforced, so "api" becomes "/api" and "/api" stays unchanged.
            VirtRoot = ConfigurationManager.AppSettings["virtAdr"];           

            if (!VirtRoot.StartsWith("/"))
                VirtRoot = "/" + VirtRoot;

            var passw = ConfigurationManager.AppSettings["pswd"];
            if (!string.IsNullOrWhiteSpace(passw))
            {
                // Only the text before the first ';' is decrypted into a buffer of capacity 254.
                // The result must have at least three ';'-separated fields starting with DKP and
                // EKASA in any case; for example "dkp;ekasa;abc" sets Password to "abc".
                var arr = passw.Split(';');
                var sb = new StringBuilder(254);
                StrDecrypt(179, arr[0], sb);
                var decStr = sb.ToString();
                var arrDecStr = decStr.Split(';');
                if (arrDecStr.Length < 3) throw new Exception("Nespravne definovane heslo pre komunikaciu s restAPI");
                if (arrDecStr[0].ToUpper() != "DKP") throw new Exception("Nespravne definovane heslo pre komunikaciu s restAPI");
                if (arrDecStr[1].ToUpper() != "EKASA") throw new Exception("Nespravne definovane heslo pre komunikaciu s restAPI");
                Password = arrDecStr[2];
            }
            // Unparsable or missing values keep the defaults: 0 for TimerCheckQue and 500 for
            // TimerRemote.
            TimerCheckQue = 0;
            var timerCheckQueStr = ConfigurationManager.AppSettings["timerCheckQue"];
            try { TimerCheckQue = int.Parse(timerCheckQueStr); }
            catch { }
            TimerRemote = 500;
            var timerRemoteStr = ConfigurationManager.AppSettings["timerRemote"];
            try { TimerRemote = int.Parse(timerRemoteStr); }
            catch { }

            BalloonInterval = 1000;

            Url =  $"http://localhost:{Port}/";
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["servisUrl"]))
            {
                Url = ConfigurationManager.AppSettings["servisUrl"];                
            }
            IntervalSend = 1;

            if (!Url.EndsWith("/"))
                Url += "/";

            ImportDir = ConfigurationManager.AppSettings["impDir"];
            ImportFileMask = ConfigurationManager.AppSettings["impMask"];
            // Only the mask gets a default; the other import settings stay null when they are not
            // configured.
            if (string.IsNullOrEmpty(ImportFileMask))
                ImportFileMask = "*.*";
            ImportFormat = ConfigurationManager.AppSettings["impFormat"];
            ImportOutFile = ConfigurationManager.AppSettings["impExportPath"];
            ImportOkPath = ConfigurationManager.AppSettings["impOkPath"];
            ImportErrPath = ConfigurationManager.AppSettings["impErrPath"];

            var multiInstanceStr = ConfigurationManager.AppSettings["multiInstance"];
            // Only the exact string "1" enables multiple instances; any other value leaves
            // MultipleInstance false.
            if (!string.IsNullOrEmpty(multiInstanceStr) && multiInstanceStr == "1") MultipleInstance = true;
        }
        #endregion

        /// <summary>
        /// These private-setter values are set only inside init, through Instance.
        /// </summary>
        public string AppPath { get; private set; }
        public string DKP { get; private set; }
        public int Port { get; private set; }
        public string VirtRoot { get; private set; }
        public string Url { get; private set; }
        public int BalloonInterval { get; private set; }
        public int IntervalSend { get; set; }
        public bool AutoShutDown { get; set; }
        public string Password { get; set; }
        public int TimerCheckQue { get; set; }
        public int TimerRemote { get; set; }
        public string ImportDir { get; set; }
        public string ImportFormat { get; set; }
        public string ImportFileMask { get; set; }
        public string ImportOutFile { get; set; }
        public string ImportOkPath { get; set; }
        public string ImportErrPath { get; set; }
        public bool MultipleInstance { get; set; }
    }
}
