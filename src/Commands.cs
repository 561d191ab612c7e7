/*
 * Routes a named command to its handler. init fills a list with one instance of each ICommand
 * class and must run first, since the list starts empty. do_commands finds the entry whose getName
 * equals the name and passes it the value and auth level. The st instance also sits in its own
 * field so Remains can query its channel timers.
 */
using System;
using System.Collections.Generic;
using ComDevLib;
using WebComDev.Command;

namespace WebComDev
{
    interface ICommand
    {
        String getName();
        Boolean do_command(String val, Int32 auth_level);
    }

    static class Commands
    {
        private static List<ICommand> commands = new List<ICommand>();
        private static st stat = new st();

        public static void init()
        {
            commands.Add(new sw());
            commands.Add(new clr());
            commands.Add(new bl());
            commands.Add(new vcc());
            commands.Add(new sms());
            commands.Add(stat);
            commands.Add(new help());
            commands.Add(new webptt());
            commands.Add(new thermal());
            commands.Add(new i2ctext());
            commands.Add(new mute());
        }

        public static String Remains(Int32 chan)
        {
            return stat.Remains(chan);
        }

        private static ICommand getCommand(String name)
        {
            Int32 size = commands.Count;
            for (Int32 i = 0; i < size; i++)
            {
                // The first match wins; names come from class names, so a class's name is its
                // command word.
                if (commands[i].getName() == name) return commands[i];
            }
            return null;
        }

        private static void printCommands()
        {
            Int32 size = commands.Count;
            for (Int32 i = 0; i < size; i++)
            {
                Console.WriteLine(commands[i].getName());
            }
        }

        public static Boolean do_commands(String param, String val, Int32 auth_level)
        {
            Boolean result = false;

            ICommand cm = getCommand(param);
            // An unknown name returns false and raises no error.
            if (cm != null) result = cm.do_command(val, auth_level);

            // This runs after the lookup, so "help" both returns true from its handler and prints
            // every registered name to the console.
            if (param == "help") printCommands();

            return result;
        }
    }
}
