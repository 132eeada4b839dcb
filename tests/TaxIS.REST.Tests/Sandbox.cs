using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace TaxIS.REST.Tests
{
    /// <summary>
    /// Runs the program's code in a fresh AppDomain whose app config is written to a temp folder,
    /// so Settings, one instance a process, loads afresh for each configuration.
    /// </summary>
    public class Sandbox : MarshalByRefObject
    {
        public const string Dkp = "<add key='DKP' value='123'/>";
        public const string Required = "<add key='port' value='8080'/><add key='virtAdr' value='/'/>";

        /// <summary>
        /// pathRoot points at the temp folder that holds web.config; a later pathRoot in
        /// appSettings overrides it.
        /// </summary>
        public static Sandbox Create(string appSettings, string webSettings = Dkp)
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            WriteWebConfig(dir, webSettings);
            var config = Path.Combine(dir, "app.config");
            File.WriteAllText(config, $"<configuration><appSettings><add key='pathRoot' value='{dir}'/>{appSettings}</appSettings></configuration>");
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
            var domain = AppDomain.CreateDomain(dir, null, setup);
            return (Sandbox)domain.CreateInstanceAndUnwrap(typeof(Sandbox).Assembly.FullName, typeof(Sandbox).FullName);
        }

        public static void WriteWebConfig(string dir, string webSettings)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "web.config"), $"<configuration><appSettings>{webSettings}</appSettings></configuration>");
        }

        /// <summary>
        /// Runs the action on an STA thread, as Main runs; false when it has not returned in time.
        /// </summary>
        public static bool RunBounded(Action action)
        {
            var thread = new Thread(() => action()) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread.Join(20000);
        }

        /// <summary>
        /// The named property of Settings.Instance as text, or the message of the exception that
        /// loading Settings throws.
        /// </summary>
        public string Setting(string name)
        {
            try
            {
                return Convert.ToString(typeof(Settings).GetProperty(name).GetValue(Settings.Instance));
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Runs Program.Start and, once its loop has the frmMain hidden, chooses "Koniec" in the
        /// tray menu; true when Start then returns.
        /// </summary>
        public bool StartUntilKoniec()
        {
            var chosen = false;
            var returned = RunBounded(() =>
            {
                Application.Idle += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<frmMain>().SingleOrDefault();
                    if (chosen || form == null || form.Visible) return;
                    chosen = true;
                    var menu = (ContextMenuStrip)typeof(frmMain).GetField("contextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Koniec").PerformClick();
                };
                Program.Start();
            });
            return returned && chosen;
        }

        /// <summary>
        /// Runs Program.Main while another thread holds the single-copy mutex; true when Main
        /// returns without opening a form.
        /// </summary>
        public bool MainWhileMutexHeld()
        {
            var guid = (string)typeof(Program).GetField("appGuid", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var held = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            var holder = new Thread(() =>
            {
                using (var mutex = new Mutex(true, "Global\\" + guid))
                {
                    held.Set();
                    release.WaitOne();
                    mutex.ReleaseMutex();
                }
            });
            holder.Start();
            held.WaitOne();
            var returned = RunBounded(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            release.Set();
            holder.Join();
            return returned && Application.OpenForms.Count == 0;
        }
    }
}
