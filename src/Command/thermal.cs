/*
 * Calls usb.GetThermal(true) and returns true for any value and level; the value is never read.
 */
using System;

namespace WebComDev.Command
{
    class thermal : ICommand
    {
        public String getName()
        {
            int index = GetType().ToString().LastIndexOf(".", StringComparison.CurrentCulture);
            return GetType().ToString().Substring(index + 1);
        }

        public Boolean do_command(String val, Int32 auth_level)
        {
            ComDevLib.usb.GetThermal(true);
            return true;
        }
    }
}
