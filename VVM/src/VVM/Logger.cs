using System;

namespace VVM
{
    /// <summary>
    /// Writes the program's trace, one line per call, on standard output.
    /// </summary>
    public static class Logger
    {
        public static void WriteLine(string text)
        {
            Console.WriteLine(text);
        }

        public static void WriteLine(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }
    }
}
