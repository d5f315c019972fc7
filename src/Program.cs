/*
 * Starts the desktop application: a Serilog logger takes Debug level and above into a daily file
 * under logs, French culture is set for the process, then FormMain runs on the STA thread and the
 * log is flushed once it closes.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Serilog;

namespace Velrotor
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.File("logs/sysaria-.log", rollingInterval: RollingInterval.Day)
                .CreateLogger();

            // DisplayGraph attend la culture française (décimales avec ",")
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("fr-FR");
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
            // Run returns only when FormMain closes, so flushing here writes any buffered events
            // before the process ends.
            Log.CloseAndFlush();
        }
    }
}
