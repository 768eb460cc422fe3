using System.IO;

namespace VVM
{
    /// <summary>
    /// Tells whether this is the first running instance of an application: the first one holds a
    /// lock on a file named after it until it exits.
    /// </summary>
    public class AppExecutionManager
    {
        /// <summary>
        /// Static, so the lock lives as long as the process.
        /// </summary>
        private static FileStream _lockFile;

        public AppExecutionManager(string appName)
        {
            FileStream file = new FileStream(Path.Combine(Path.GetTempPath(), appName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                file.Lock(0, 1);
                _lockFile = file;
                IsFirstInstance = true;
            }
            catch (IOException)
            {
                file.Dispose();
            }
        }

        public bool IsFirstInstance { get; private set; }
    }
}
