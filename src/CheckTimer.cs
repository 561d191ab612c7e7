/*
 * Starts three recurring jobs: polling SNMP values and reading the thermometers every minute, and
 * calling chart.add every hour. Each job first runs once on the calling thread and only then gets
 * its timer, so data exists before the first interval passes.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using ComDevLib;

namespace WebComDev
{
    /// <summary>
    /// Runs the periodic checks: each one at once, then on its timer.
    /// </summary>
    class CheckTimer
    {
        private static readonly List<Timer> timers = new List<Timer>();

        private static void every(double ms, Action check)
        {
            // If this first run throws, the exception reaches the caller before any timer is
            // created, and the job never repeats.
            check();
            var timer = new Timer(ms);
            timer.Elapsed += delegate { check(); };
            timer.Start();
            lock (timers) timers.Add(timer);
        }

        public void snmpChecker()
        {
            every(60000, SNMP.Check);
        }

        public void termChecker()
        {
            every(60000, () => usb.GetThermal(false));
        }

        public void chartAdder()
        {
            every(3600000, chart.add);
        }
    }
}
