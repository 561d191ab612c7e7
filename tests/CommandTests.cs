/*
 * Drives Commands.do_commands with the caller's level as its third argument and checks both the
 * result and the effect. bl and clr are refused at low levels and leave state alone, and an
 * unknown command returns false. A line typed on standard input reaches the same path through
 * Program's private read_commands. webptt sets Web_server.PTT only for a few seconds, and mute
 * switches Sett.snd except when bl[0] is set.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using ComDevLib;
using WebComDev.locales;
using Xunit;

namespace WebComDev.Tests
{
    public class CommandTests
    {
        [Fact]
        public void TypedCommandsFollowAuthLevels()
        {
            TestEnv.Reset();

            Assert.True(Commands.do_commands("bl", "3", 10));
            Assert.True(Sett.getSettings.bl[3]);
            // Loading a new Sett from the settings file shows the block was saved to disk as well
            // as set in memory.
            Assert.True(new Sett().Load(Program.fileSettings).bl[3]);
            Assert.False(Commands.do_commands("bl", "3", 1));
            Assert.True(Sett.getSettings.bl[3]);

            logs.addSting("строка", 1);
            Assert.False(Commands.do_commands("clr", "1", 2));
            Assert.NotEmpty(logs.getLines());
            Assert.True(Commands.do_commands("clr", "1", 3));
            Assert.Empty(logs.getLines());

            Assert.False(Commands.do_commands("nosuch", "1", 10));

            // Typed at the prompt as Program reads it; the end of the input ends the reading.
            typeof(Program).GetField("stringManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, locale.ResourceManager);
            Console.SetIn(new StringReader("bl 4\n"));
            typeof(Program).GetMethod("read_commands", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Assert.True(Sett.getSettings.bl[4]);
        }

        [Fact]
        public void WebPttFallsBackAfterThreeSeconds()
        {
            TestEnv.Reset();

            Assert.True(Commands.do_commands("webptt", "1", 1));
            Assert.True(Web_server.PTT);
            Thread.Sleep(3500);
            Assert.False(Web_server.PTT);
        }

        [Fact]
        public void MuteTogglesSoundInsideTheWindow()
        {
            TestEnv.Reset();

            Assert.True(Commands.do_commands("mute", "0", 1));
            Assert.False(Sett.getSettings.snd);
            Assert.True(Commands.do_commands("mute", "1", 1));
            Assert.True(Sett.getSettings.snd);

            // With bl[0] set, the same command is refused even at level 10, and snd keeps its
            // value.
            Sett.getSettings.bl[0] = true;
            Assert.False(Commands.do_commands("mute", "0", 10));
            Assert.True(Sett.getSettings.snd);
        }
    }
}
