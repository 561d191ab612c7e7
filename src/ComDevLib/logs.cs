using System;
using System.Collections.Generic;

namespace ComDevLib
{
    /// <summary>
    /// Console log; the last 100 lines are kept for the web page.
    /// Levels: 0 data, 1 info, 2 event, 3 warning, 4 error.
    /// </summary>
    public static class logs
    {
        const int Kept = 100;
        static readonly List<string> lines = new List<string>();

        public static void addSting(string text, int level)
        {
            string line = DateTime.Now.ToString("HH:mm:ss") + " " + text;
            lock (lines)
            {
                lines.Add(line);
                if (lines.Count > Kept) lines.RemoveAt(0);
                Console.WriteLine(line);
            }
        }

        public static string[] getLines()
        {
            lock (lines) return lines.ToArray();
        }

        public static void clr()
        {
            lock (lines) lines.Clear();
        }
    }
}
