/*
 * Clears the log for value "1" or the chart history for "2", for callers of level 3 or more,
 * unless flag bl[0] is set.
 */
using ComDevLib;
using System;

namespace WebComDev.Command
{
    class clr : ICommand
    {
        public String getName()
        {
            int index = GetType().ToString().LastIndexOf(".", StringComparison.CurrentCulture);
            return GetType().ToString().Substring(index + 1);
        }

        public Boolean do_command(String val, Int32 auth_level)
        {
            Boolean result = false;
            if (auth_level < 3 || Sett.getSettings.bl[0]) return false;

            switch (val)
            {
                case "1":
                    logs.clr();
                    result = true;
                    break;
                case "2":
                    // chart.clear adds one fresh sample after clearing.
                    chart.clear();
                    result = true;
                    break;
            }
            return result;
        }
    }
}
