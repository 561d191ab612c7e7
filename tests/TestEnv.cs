/*
 * Gives tests a fresh working folder with the shipped settings, schedule and alert files. It
 * reloads all three into their static holders and clears the log, and it lets tests search the log
 * for a text.
 */
using System;
using System.IO;
using System.Linq;
using ComDevLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebComDev.Tests
{
    // Each test starts as Program.Main does: in its own folder, with the shipped settings loaded.
    static class TestEnv
    {
        /// <summary>
        /// Commands.init runs once per test run; this static flag keeps later Reset calls from
        /// repeating it.
        /// </summary>
        static bool commandsReady;

        public static string Reset()
        {
            // Each call creates a new GUID folder, so no test sees files a previous one wrote.
            string dir = Path.Combine(Path.GetTempPath(), "webcomdev-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in new[] { Program.fileSettings, Program.fileSchedulers, Program.fileAlerts })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, file));
            Directory.SetCurrentDirectory(dir);
            AppLocation.softDIR = dir;
            Sett.getSettings = new Sett().Load(Program.fileSettings);
            Sched.getSchedule = new Sched().Load(Program.fileSchedulers);
            Alrt.getAlerts = new Alrt().Load(Program.fileAlerts);
            Sett.getSettings.getTermID();
            if (!commandsReady) Commands.init();
            commandsReady = true;
            TTS.checkTime();
            logs.clr();
            return dir;
        }

        public static bool Logged(string text)
        {
            return logs.getLines().Any(line => line.Contains(text));
        }
    }
}
