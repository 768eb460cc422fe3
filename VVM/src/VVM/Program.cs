/*
 * Entry point that runs the Start form only when the AppExecutionManager created with appName
 * reports this process as the first instance; otherwise it exits at once.
 */
using System.Windows.Forms;

namespace VVM
{
    static class Program
    {
        private const string appName = "Visual_Voicemail_Start";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            AppExecutionManager manager = new AppExecutionManager(appName);
            if (!manager.IsFirstInstance)
            {
                Application.Exit();
                return;
            }

            Application.Run(new Start());
        }
    }
}
