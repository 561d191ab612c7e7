/*
 * When usb.devID differs from AppLocation.softID, init logs a notice and starts a ten-minute
 * timer. Its tick hides the tray icon and ends the process with exit code 1. When the two are
 * equal, nothing is scheduled.
 */
using ComDevLib;
using System;
using System.Timers;

namespace WebComDev
{
    class DemoMode
    {
        static void timer()
        {
            var timer = new System.Timers.Timer();
            timer.Interval = 600000; // 10 min
            timer.Enabled = true; // Enable it
            timer.Start();

            timer.Elapsed += delegate
                {
                    logs.addSting("Демо период окончен", 3);
                    Program.noticon.Visible = false;
                    Environment.Exit(1);
                };
        }

        public static void init()
        {
            if (usb.devID != AppLocation.softID) {
                logs.addSting("Демо режим. Через 10 мин сервис будет остановлен", 3);
                timer();
            }
        }
    }
}
