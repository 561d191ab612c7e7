/*
 * Passes the value unchanged to usb.I2CText and returns true, checking neither the auth level nor
 * any block flag.
 */
using System;
using ComDevLib;

namespace WebComDev.Command
{
    class i2ctext : ICommand
    {
        public String getName()
        {
            int index = GetType().ToString().LastIndexOf(".", StringComparison.CurrentCulture);
            return GetType().ToString().Substring(index + 1);
        }

        public Boolean do_command(String val, Int32 auth_level)
        {
            usb.I2CText(val);
            return true;
        }
    }
}
