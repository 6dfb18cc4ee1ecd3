/*
 * Starts the application on a single-threaded apartment thread and runs the main form's message
 * loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace B_App
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form_Main());
        }
    }
}
