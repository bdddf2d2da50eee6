using System;
using System.Diagnostics;
using System.IO;

namespace SolreVex.DebugReceiver
{
    /// <summary>
    /// The suite's debug log. Each line is prefixed with the current MessageHeader and goes to
    /// System.Diagnostics.Trace and to a log file in the temp folder named after the process
    /// (SolreVex.DebugReceiver.&lt;process&gt;.log).
    /// </summary>
    public static class Messenger
    {
        private static readonly object sync = new object();
        private static string header = string.Empty;
        private static StreamWriter writer;

        public static string MessageHeader
        {
            set { lock (sync) { header = value ?? string.Empty; } }
        }

        public static void WriteLine(string message)
        {
            lock (sync)
            {
                string line = "[" + header + "] " + message;
                Trace.WriteLine(line);
                try
                {
                    if (writer == null)
                    {
                        string logPath = Path.Combine(Path.GetTempPath(),
                            "SolreVex.DebugReceiver." + Process.GetCurrentProcess().ProcessName + ".log");
                        writer = new StreamWriter(new FileStream(logPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                        writer.AutoFlush = true;
                    }
                    writer.WriteLine(line);
                }
                catch (IOException)
                {
                    // The log file is not writable; the line still went to Trace.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        public static void Close()
        {
            lock (sync)
            {
                if (writer != null)
                {
                    writer.Dispose();
                    writer = null;
                }
            }
        }
    }
}
