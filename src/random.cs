/*
 * Returns a random line from the file ext\\path under AppLocation.softDIR, or the path text itself
 * when no such file exists. In both cases %n and %t are replaced by replN and replT, so callers
 * may pass either a file name or a literal phrase.
 */
using ComDevLib;
using System;
using System.IO;
using System.Linq;

namespace WebComDev
{
    public static class random
    {
        public static String generate(String path, String replN, String replT)
        {
            // Changes the process-wide current directory so the relative path below resolves
            // against the program folder.
            Directory.SetCurrentDirectory(AppLocation.softDIR);
            String line;

            String file = String.Format(@"ext\\{0}", path);

            if (File.Exists(file)) 
            {
                var rnd = new Random();
                // The file is read twice, once to count lines and once to reach the chosen one. An
                // empty file gives index 0, and First then throws.
                Int32 ind = rnd.Next(File.ReadLines(file).Count());
                line = File.ReadLines(file).Skip(ind).First();
                return line.Replace("%n", replN).Replace("%t", replT);
            }
            else 
            {
                return path.Replace("%n", replN).Replace("%t", replT);
            }
        }
    }
}
