/*
 * Toggles output channel 1–10 through usb.ToggleLED for callers of level 1 or more while usb.usbon
 * is true.
 */
using System;
using ComDevLib;

namespace WebComDev.Command
{
    class sw : ICommand
    {
        public String getName()
        {
            int index = GetType().ToString().LastIndexOf(".", StringComparison.CurrentCulture);
            return GetType().ToString().Substring(index + 1);
        }

        public Boolean do_command(String val, Int32 auth_level)
        {
            Boolean result = false;
            if (auth_level < 1 || !usb.usbon) return false;

            switch (val)
            {
                // Each channel is blocked by its own bl flag, which the bl command sets. A blocked
                // channel returns false without touching the device, and values outside "1"–"10"
                // also return false.
                case "1": if (!Sett.getSettings.bl[1]) { usb.ToggleLED(1); result = true; } else return false; break;
                case "2": if (!Sett.getSettings.bl[2]) { usb.ToggleLED(2); result = true; } else return false; break;
                case "3": if (!Sett.getSettings.bl[3]) { usb.ToggleLED(3); result = true; } else return false; break;
                case "4": if (!Sett.getSettings.bl[4]) { usb.ToggleLED(4); result = true; } else return false; break;
                case "5": if (!Sett.getSettings.bl[5]) { usb.ToggleLED(5); result = true; } else return false; break;
                case "6": if (!Sett.getSettings.bl[6]) { usb.ToggleLED(6); result = true; } else return false; ; break;
                case "7": if (!Sett.getSettings.bl[7]) { usb.ToggleLED(7); result = true; } else return false; ; break;
                case "8": if (!Sett.getSettings.bl[8]) { usb.ToggleLED(8); result = true; } else return false; ; break;
                case "9": if (!Sett.getSettings.bl[9]) { usb.ToggleLED(9); result = true; } else return false; ; break;
                case "10": if (!Sett.getSettings.bl[10]) { usb.ToggleLED(10); result = true; } else return false; ; break;
            }
            return result;
        }
    }
}
