using System.Windows.Forms;

namespace VVM
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>

        private const string appName = "Visual_Voicemail_Start";

        static void Main()
        {
            AppExecutionManager m = new AppExecutionManager(appName);
            if (!m.IsFirstInstance)
            {
                Application.Exit();
                return;
            }

            Application.Run(new Start());
        }
    }
}
