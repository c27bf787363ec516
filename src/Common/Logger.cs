using System;

namespace Tools.Common
{
    /// <summary>
    /// Writes one time-stamped line per entry to standard output.
    /// </summary>
    public static class Logger
    {
        public static void Info(string message)
        {
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} INFO {1}", DateTime.Now, message);
        }
    }
}
