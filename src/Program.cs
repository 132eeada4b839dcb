/*
 * Starts the tray program. Main reads the settings first and then either calls Start directly or,
 * unless multiInstance is "1", guards it with a named mutex so that a second copy exits. Start
 * registers an assembly-resolve handler for Newtonsoft.Json and then runs the message loop on
 * frmMain, catching any error into the same "Chyba" dialog. GetVersion formats the assembly
 * version. SelfInstaller runs the installer components of this executable and reports success as a
 * bool. RunSyntaxException carries a fixed usage text.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Configuration.Install;

namespace TaxIS.REST
{
    /// <summary>
    /// Entry point of the tray program; reading Settings.Instance here runs the whole configuration
    /// load, so a missing web.config, DKP or port is shown in the "Chyba" dialog before any window
    /// exists.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The "Global\\" prefix on the mutex name puts it in the machine-wide namespace, so the
        /// single-instance guard also applies across user sessions.
        /// </summary>
        private static string appGuid = "99996b5a-12ab-45c5-b9d9-d693faa6e7b9";

        [STAThread]
        static void Main()
        {
            bool multipleInstance;
            try
            {
                multipleInstance = Settings.Instance.MultipleInstance;
            }
            catch (Exception ex)
            {
                // A configuration error is shown in the same dialog as an error of Start.
                MessageBox.Show(null, ex.Message, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (multipleInstance)
            {
                Start();
            }
            else
            {
                using (System.Threading.Mutex mutex = new System.Threading.Mutex(false, "Global\\" + appGuid))
                {
                    // WaitOne with a zero timeout tests the mutex without waiting; if another
                    // process owns it, this one returns with no message. The mutex stays held
                    // while Start runs, since Application.Run blocks until the main form closes.
                    if (!mutex.WaitOne(0, false))
                    {
                        return;
                    }
                    Start();
                }
            }
        }

        public static void Start()
        {
            try
            {
                // The root is read before the handler is registered, so the lambda uses the
                // configured root rather than the base directory; with pathRoot ".\srv" the DLL is
                // looked up at BaseDirectory\srv\bin\Newtonsoft.Json.dll.
                var appPath = Settings.Instance.AppPath;
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler((s, e) =>
                {
                    var an = new AssemblyName(e.Name).Name;
                    Assembly resolved = null;
                    // Only Newtonsoft.Json is redirected, loaded from the bin subfolder of
                    // AppPath; for any other name null is returned, so the load fails as it would
                    // without the handler.
                    if (an.Equals("Newtonsoft.Json"))
                    {
                        resolved = Assembly.LoadFrom(Path.Combine(Path.Combine(appPath, "bin"), an + ".dll"));
                    }
                    return resolved;
                });

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmMain());
            }
            catch (Exception ex)
            {
                MessageBox.Show(null, ex.Message, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static string GetVersion()
        {
            AssemblyName an = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            return string.Format("ver_{0}.{1}.{2}", an.Version.Major, an.Version.Minor, an.Version.Build);
        }

        public static class SelfInstaller
        {
            private static readonly string _exePath = Assembly.GetExecutingAssembly().Location;

            public static bool InstallMe()
            {
                try
                {
                    // Any exception raised by the install run becomes false and its message is
                    // discarded; UninstallMe does the same with the "/u" switch.
                    ManagedInstallerClass.InstallHelper(new[] { _exePath });
                }
                catch 
                { 
                    return false; 
                }

                return true;
            }

            public static bool UninstallMe()
            {
                try
                {
                    ManagedInstallerClass.InstallHelper(new[] { "/u", _exePath });
                }
                catch 
                { 
                    return false; 
                }

                return true;
            }
        }

        public class RunSyntaxException : Exception
        {
            public RunSyntaxException() : base(
                "Systax pre spustenie: \r\nbwebsrv -W PORT VIRTADR [PATH_WWW]\r\npopis:\r\n"
                + "-W          povinne - znamena ze bezi ako win \r\n"
                + "PORT        povinne - port na ktorom pobezi server\r\n"
                + "VIRTADR     povinne - virtualny adresar pre url (ak bez tak staci zadat /)\r\n"
                + "PATH_WWW    volitel - fyzicka cesta k rootu webovemu adresaru\r\n" 
                + "                      pokial nie je zadana tak sa pouzije .\\www" 
                ) {
            
            }
        }
    }
}
