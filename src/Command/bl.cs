/*
 * Toggles one of the flags Sett.getSettings.bl[0] to bl[10] and saves the settings file at once.
 * Other commands read these flags: index 0 blocks clr, mute and webptt, and indices 1–10 block the
 * matching channel in sw and st.
 */
using System;
using ComDevLib;

namespace WebComDev.Command
{
    class bl : ICommand
    {
        public String getName()
        {
            // The name is the text after the last dot of the full type name, so
            // WebComDev.Command.bl yields "bl"; Commands.getCommand matches on it. Every command
            // class uses this same method.
            int index = GetType().ToString().LastIndexOf(".", StringComparison.CurrentCulture);
            return GetType().ToString().Substring(index + 1);
        }

        public Boolean do_command(String val, Int32 auth_level)
        {
            Boolean result = false;
            // Level 2 is the minimum here, between the level 1 of sw and the level 3 of clr.
            if (auth_level < 2) return false;

            // Only the strings "0" through "10" match; any other value returns false and saves
            // nothing.
            switch (val)
            {
                // Each case inverts its flag and then saves, so sending "3" twice restores the
                // original state and writes the file twice.
                case "0": if (!Sett.getSettings.bl[0]) Sett.getSettings.bl[0] = true; else Sett.getSettings.bl[0] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
                case "1": if (!Sett.getSettings.bl[1]) Sett.getSettings.bl[1] = true; else Sett.getSettings.bl[1] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
                case "2": if (!Sett.getSettings.bl[2]) Sett.getSettings.bl[2] = true; else Sett.getSettings.bl[2] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
                case "3": if (!Sett.getSettings.bl[3]) Sett.getSettings.bl[3] = true; else Sett.getSettings.bl[3] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
                case "4": if (!Sett.getSettings.bl[4]) Sett.getSettings.bl[4] = true; else Sett.getSettings.bl[4] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
                case "5": if (!Sett.getSettings.bl[5]) Sett.getSettings.bl[5] = true; else Sett.getSettings.bl[5] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
                case "6": if (!Sett.getSettings.bl[6]) Sett.getSettings.bl[6] = true; else Sett.getSettings.bl[6] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
                case "7": if (!Sett.getSettings.bl[7]) Sett.getSettings.bl[7] = true; else Sett.getSettings.bl[7] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
                case "8": if (!Sett.getSettings.bl[8]) Sett.getSettings.bl[8] = true; else Sett.getSettings.bl[8] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
                case "9": if (!Sett.getSettings.bl[9]) Sett.getSettings.bl[9] = true; else Sett.getSettings.bl[9] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
                case "10": if (!Sett.getSettings.bl[10]) Sett.getSettings.bl[10] = true; else Sett.getSettings.bl[10] = false; Sett.getSettings.Save(Program.fileSettings); result = true; break;
            }
            return result;
        }
    }
}
