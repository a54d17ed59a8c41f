using System;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    static class Program
    {
        /// <summary>
        /// Starts the window; the gateway is started by Form1_Load once the licence check passes.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
