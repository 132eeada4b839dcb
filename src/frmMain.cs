using System;
using System.Windows.Forms;

namespace TaxIS.REST
{
    /// <summary>
    /// Main form of the tray program: never seen itself, it keeps the tray icon whose menu ends
    /// the program.
    /// </summary>
    public partial class frmMain : Form
    {
        public frmMain()
        {
            InitializeComponent();
            notifyIcon.Text = "TaxIS.REST " + Program.GetVersion();
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            // Hidden rather than closed, so Application.Run keeps its loop and OpenForms the form.
            Hide();
        }

        private void koniecToolStripMenuItem_Click(object sender, EventArgs e)
        {
            notifyIcon.Visible = false;
            Application.Exit();
        }
    }
}
