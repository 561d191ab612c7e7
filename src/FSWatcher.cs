/*
 * Reloads the schedule or the settings whenever scheduler.xml or settings.xml changes on disk. Run
 * watches the directory of the executing assembly with one FileSystemWatcher per file. Each
 * Changed handler replaces the shared Sched.getSchedule or Sett.getSettings object with a freshly
 * loaded one, so readers such as Calendar and the commands see the new data on their next access.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using ComDevLib;

namespace WebComDev
{
    public class FSWatcher
    {
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public static void Run()
        {
            var watcher1 = new FileSystemWatcher();
            var watcher2 = new FileSystemWatcher();

            // CodeBase is a file URI; UriBuilder and UnescapeDataString turn it into a plain path,
            // so escaped characters such as spaces come back as written.
            string codeBase = Assembly.GetExecutingAssembly().CodeBase;
            UriBuilder uri = new UriBuilder(codeBase);
            string path = Uri.UnescapeDataString(uri.Path);

            watcher1.Path = Path.GetDirectoryName(path);
            watcher2.Path = Path.GetDirectoryName(path);

            watcher1.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.LastAccess;
            watcher2.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.LastAccess;

            watcher1.Filter = Path.GetFileName("scheduler.xml");
            watcher2.Filter = Path.GetFileName("settings.xml");

            watcher1.Changed += new FileSystemEventHandler(SchedOnChanged);
            watcher2.Changed += new FileSystemEventHandler(SettOnChanged);

            watcher1.EnableRaisingEvents = true;
            watcher2.EnableRaisingEvents = true;
        }

        private static void SchedOnChanged(Object source, FileSystemEventArgs e)
        {
            // Loads from Program.fileSchedulers rather than e.FullPath, and swaps the whole object
            // in one assignment.
            Sched.getSchedule = Sched.getSchedule.Load(Program.fileSchedulers);
        }

        private static void SettOnChanged(Object source, FileSystemEventArgs e)
        {
            Sett.getSettings = Sett.getSettings.Load(Program.fileSettings);
        }
    }
}
