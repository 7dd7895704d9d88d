using System;
using System.Windows.Forms;

namespace Scheduled
{
    static class Program
    {
        /// <summary>
        /// The start of the helper: shows the Scheduled form, whose Load signals the
        /// "Scheduled Record" window and closes it, which ends the program.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The form starts out of the taskbar, as its Load sets it: changing ShowInTaskbar on a
            // shown window makes a new window, which Mono then keeps painting after Load closes it.
            Application.Run(new Scheduled { ShowInTaskbar = false });
        }
    }
}
