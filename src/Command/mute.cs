/*
 * Calls TTS.mute when the value is "0" or "1", the caller has level 1 or more and flag bl[0] is
 * clear; other values return false.
 */
using System;
using ComDevLib;

namespace WebComDev.Command
{
    class mute : ICommand
    {
        public String getName()
        {
            int index = GetType().ToString().LastIndexOf(".", StringComparison.CurrentCulture);
            return GetType().ToString().Substring(index + 1);
        }

        public Boolean do_command(String val, Int32 auth_level)
        {
            Boolean result = false;
            if (auth_level < 1 || Sett.getSettings.bl[0]) return false;

            switch (val)
            {
                // Both values make the same call.
                case "0": TTS.mute(); result = true; break;
                case "1": TTS.mute(); result = true; break;
            }
            return result;
        }
    }
}
