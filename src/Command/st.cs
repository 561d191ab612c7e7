/*
 * Starts or stops a countdown for one of channels 1–10, held in a ChannelsTimer owned by this
 * instance. The value has the form "channel&key=minutes". An empty Remains for the channel means
 * it is idle, so the call starts it; otherwise the call stops it. Commands keeps one shared st so
 * Remains can still reach the running timers.
 */
using ComDevLib;
using System;

namespace WebComDev.Command
{
    class st : ICommand
    {
        /// <summary>
        /// Held per instance, so the running timers are visible only through the instance that
        /// started them.
        /// </summary>
        private ChannelsTimer timers;

        public String getName()
        {
            int index = GetType().ToString().LastIndexOf(".", StringComparison.CurrentCulture);
            return GetType().ToString().Substring(index + 1);
        }

        public st()
        {
            timers = new ChannelsTimer();
        }

        public String Remains(Int32 chan)
        {
            return timers.Remains(chan);
        }

        public Boolean do_command(String val, Int32 auth_level)
        {
            Boolean result = false;
            // Level 0 is rejected, and nothing runs while usb.usbon is false.
            if (auth_level < 1 || !usb.usbon) return false;

            // Example: "3&t=5" gives channel "3" and minutes 5. Without an '&', or with no integer
            // after '=', the lines below throw.
            String[] param = val.Split('&');

            val = param[0];
            int d = Convert.ToInt32(param[1].Split('=')[1]);
            // Minutes become milliseconds: 5 becomes 300000.
            d = d * 1000 * 60;

            switch (val)
            {
                // A set bl flag for the channel returns false at once. Otherwise the same value
                // toggles between start and stop, and the duration matters only when starting.
                case "1": if (!Sett.getSettings.bl[1]) { if (String.IsNullOrEmpty(Remains(1))) timers.Start(1, d); else timers.Stop(1); result = true; } else return false; break;
                case "2": if (!Sett.getSettings.bl[2]) { if (String.IsNullOrEmpty(Remains(2))) timers.Start(2, d); else timers.Stop(2); result = true; } else return false; break;
                case "3": if (!Sett.getSettings.bl[3]) { if (String.IsNullOrEmpty(Remains(3))) timers.Start(3, d); else timers.Stop(3); result = true; } else return false; break;
                case "4": if (!Sett.getSettings.bl[4]) { if (String.IsNullOrEmpty(Remains(4))) timers.Start(4, d); else timers.Stop(4); result = true; } else return false; break;
                case "5": if (!Sett.getSettings.bl[5]) { if (String.IsNullOrEmpty(Remains(5))) timers.Start(5, d); else timers.Stop(5); result = true; } else return false; break;
                case "6": if (!Sett.getSettings.bl[6]) { if (String.IsNullOrEmpty(Remains(6))) timers.Start(6, d); else timers.Stop(6); result = true; } else return false; break;
                case "7": if (!Sett.getSettings.bl[7]) { if (String.IsNullOrEmpty(Remains(7))) timers.Start(7, d); else timers.Stop(7); result = true; } else return false; break;
                case "8": if (!Sett.getSettings.bl[8]) { if (String.IsNullOrEmpty(Remains(8))) timers.Start(8, d); else timers.Stop(8); result = true; } else return false; break;
                case "9": if (!Sett.getSettings.bl[9]) { if (String.IsNullOrEmpty(Remains(9))) timers.Start(9, d); else timers.Stop(9); result = true; } else return false; break;
                case "10": if (!Sett.getSettings.bl[10]) { if (String.IsNullOrEmpty(Remains(10))) timers.Start(10, d); else timers.Stop(10); result = true; } else return false; break;
            }
            return result;
        }
    }
}
