/*
 * Sets the shared flag Web_server.PTT for callers of level 1 or more unless bl[0] is set. Value
 * "1" raises the flag and arms a three-second timer that clears it. Value "0" clears the flag at
 * once and cancels a pending timer.
 */
using ComDevLib;
using System;
using System.Timers;

namespace WebComDev.Command
{
    class webptt : ICommand
    {
        /// <summary>
        /// Static, so one pending timer is shared. A "1" sent while PTT is already true creates no
        /// second timer.
        /// </summary>
        private static System.Timers.Timer aTimer;

        public String getName()
        {
            int index = GetType().ToString().LastIndexOf(".", StringComparison.CurrentCulture);
            return GetType().ToString().Substring(index + 1);
        }

        private static void SetTimer()
        {
            aTimer = new System.Timers.Timer(3000);
            aTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            aTimer.AutoReset = true;
            aTimer.Enabled = true;
        }

        private static void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            // The handler stops and disposes the timer, so it fires only once despite AutoReset
            // being true.
            Web_server.PTT = false;
            aTimer.Stop();
            aTimer.Dispose();
        }

        public Boolean do_command(String val, Int32 auth_level)
        {
            Boolean result = false;
            if (auth_level < 1 || Sett.getSettings.bl[0]) return false;

            switch (val)
            {
                case "0" : Web_server.PTT = false; if (aTimer != null) { aTimer.Stop(); aTimer.Dispose(); } result = true;  break;
                case "1" : if (!Web_server.PTT) { SetTimer(); Web_server.PTT = true; } result = true; break;
            }
            return result;
        }
    }
}
