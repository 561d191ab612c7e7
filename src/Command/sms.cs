/*
 * For callers of level 1 or more, passes the value to gsm.sms and returns true; level 0 gets false
 * and nothing is sent.
 */
using System;

namespace WebComDev.Command
{
    class sms : ICommand
    {
        public String getName()
        {
            int index = GetType().ToString().LastIndexOf(".", StringComparison.CurrentCulture);
            return GetType().ToString().Substring(index + 1);
        }

        public Boolean do_command(String val, Int32 auth_level)
        {
            if (auth_level < 1) return false;
            gsm.sms(val);
            return true;
        }
    }
}
