/*
 * Starts the program on an STA thread with visual styles and runs the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace b_IxviVan
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new main());
        }
    }
}
