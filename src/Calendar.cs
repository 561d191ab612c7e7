/*
 * Polls once a second to keep time-based work running: Run starts a System.Timers.Timer whose
 * every tick stamps the shared Clock, calls TTS.checkTime and scans the schedule. The schedule is
 * held as four parallel lists (mode, time, action, obj) that share one index. An entry fires when
 * its time of day matches Clock to the second and its mode's date rule holds, and it is handed to
 * execute.
 */
using System;
using System.Globalization;
using System.Timers;
using ComDevLib;

namespace WebComDev
{
    public class Calendar
    {
        /// <summary>
        /// Set at the start of each tick, before checkSchedule reads it.
        /// </summary>
        public static DateTime Clock;

        public static void Run()
        {
            // Runs once at once, before the first tick a second later.
            TTS.checkTime();
            var timer = new System.Timers.Timer();
            timer.Interval = 1000; // 1000 ms is one second
            timer.Enabled = true; // Enable it
            timer.Start();

            timer.Elapsed += delegate
                {
                    Clock = DateTime.Now;
                    TTS.checkTime();
                    checkSchedule();
                };
        }

        static void execute(string act, string obj)
        {
            // Both recognised actions and any unrecognised one are logged; only the exact strings
            // "Выполнить" and "Сказать" do more.
            logs.addSting(act + ": " + obj, 2);
            if (act == "Выполнить") Commands.do_commands("vcc", obj, 3);
            if (act == "Сказать") TTS.say(random.generate(obj, "", ""), !TTS.speaking);
        }

        static void RemSchedule(int index)
        {
            // All four lists must lose the same index to stay aligned; the file is then saved.
            Sched.getSchedule.mode.RemoveAt(index);
            Sched.getSchedule.time.RemoveAt(index);
            Sched.getSchedule.action.RemoveAt(index);
            Sched.getSchedule.obj.RemoveAt(index);
            Sched.getSchedule.Save(Program.fileSchedulers, true);
        }

        public static string Season(DateTime dt)
        {
            Int32 month = dt.Month;

            // Example: months 12, 1 and 2 give "Зима", 4 gives "Весна", 10 gives "Осень"; every
            // month 1–12 returns before the empty string.
            if (month >= 12 || month < 3) return "Зима";
            if (month >= 3 && month < 6) return "Весна";
            if (month >= 6 && month < 9) return "Лето";
            if (month >= 9) return "Осень";

            return "";
        }

        static void checkSchedule() 
        {
            for (int i = 0; i < Sched.getSchedule.time.Count; i++) {
                // Only hour, minute and second must match the clock here; each mode then adds its
                // own date test.
                DateTime d = System.Convert.ToDateTime(Sched.getSchedule.time[i], CultureInfo.CurrentCulture);
                DateTime Now = Clock;

                if ((d.Second == Now.Second) && (d.Minute == Now.Minute) && (d.Hour == Now.Hour)) {
                    // Example: a "Еженедельно" entry stored for a Monday at 08:30:00 fires every
                    // Monday at 08:30:00, and a "Ежегодно" one fires on the same day and month
                    // each year.
                    if ((Sched.getSchedule.mode[i] == "Однократно" && d.Date == Now.Date) ||
                        (Sched.getSchedule.mode[i] == "Ежедневно") ||
                        (Sched.getSchedule.mode[i] == "Еженедельно" && d.DayOfWeek == Now.DayOfWeek) ||
                        (Sched.getSchedule.mode[i] == "Ежемесячно" && d.Day == Now.Day) ||
                        (Sched.getSchedule.mode[i] == "Ежегодно" && d.Day == Now.Day && d.Month == Now.Month)) {
                            execute(Sched.getSchedule.action[i], Sched.getSchedule.obj[i]);
                    }
                }
                
                // The next entry moves into slot i, so i steps back to check it too.
                if (Sched.getSchedule.mode[i] == "Однократно" && d < Now) RemSchedule(i--);
            }
        }
    }
}
