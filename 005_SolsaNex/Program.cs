/*
 * Builds the main form, runs it only when the core loads into it successfully, and unloads the
 * core in either case.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolsaNex.Core;

namespace SolsaNex
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            var form = new XtraForm { Text = "solsaNex", Size = new Size(1000, 700) };
            var core = new CoreProvider();
            if (core.Load(form))
                Application.Run(form);
            core.UnLoad();
        }
    }
}
