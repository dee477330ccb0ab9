using System;
using System.Diagnostics;

namespace Matrox.PowerDesk
{
    /// <summary>
    /// Writes errors to System.Diagnostics.Trace, which the program sends to its log file.
    /// </summary>
    public class Log
    {
        public static void WriteException(Exception e)
        {
            Trace.WriteLine(DateTime.Now.ToString("s") + " " + e);
        }
    }
}
