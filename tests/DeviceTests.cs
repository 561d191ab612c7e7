/*
 * Runs commands against the board and modem programs and checks their effect in those programs'
 * key=value files. Connect gives each test fresh settings, points both serial ports into the test
 * folder and rewrites board.txt. usb.init runs only while usb.usbon is false, so later tests reuse
 * the open link. Board and SetBoard read and edit single keys of board.txt, which the board
 * program rereads at every request.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ComDevLib;
using Xunit;

namespace WebComDev.Tests
{
    // Through the board and modem stand-ins that test.sh starts on COM3 and COM4 beside the tests.
    public class DeviceTests
    {
        static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string BoardFile = Path.Combine(Here, "board.txt");
        /// <summary>
        /// This flag is static, so Usb_thread.init runs at most once however many tests poll the
        /// board.
        /// </summary>
        static bool pollingStarted;

        static void Connect()
        {
            TestEnv.Reset();
            Sett.getSettings.port = Path.Combine(Here, "COM3");
            Sett.getSettings.gsm_port = Path.Combine(Here, "COM4");
            // There are ten semicolon-separated thermometer fields: 21.5 for sensor 0, 19 for
            // sensor 1, and the rest empty.
            File.WriteAllText(BoardFile, "ptt=0\naux=0\ntemp=21.5;19;;;;;;;;\nled=0000000000\ntext=\n");
            if (!usb.usbon) usb.init();
            Assert.True(usb.usbon);
        }

        static string Board(string key)
        {
            return File.ReadAllLines(BoardFile).First(line => line.StartsWith(key + "=")).Substring(key.Length + 1);
        }

        static void SetBoard(string key, string value)
        {
            // Only an existing key is replaced; a key that is not already in the file is not
            // added.
            File.WriteAllLines(BoardFile, File.ReadAllLines(BoardFile).Select(line => line.StartsWith(key + "=") ? key + "=" + value : line));
        }

        // The board is polled as Program does it, by the USB thread.
        static void StartPolling()
        {
            if (!pollingStarted) Usb_thread.init();
            pollingStarted = true;
            Thread.Sleep(500);
        }

        [Fact]
        public void SwitchRespectsTheBlockFlag()
        {
            Connect();
            Assert.True(Commands.do_commands("sw", "2", 1));
            // Channels are numbered from 1, so channel 2 is the LED character at index 1; each sw
            // flips it.
            Assert.Equal('1', Board("led")[1]);
            Assert.True(Commands.do_commands("sw", "2", 1));
            Assert.Equal('0', Board("led")[1]);

            Commands.do_commands("bl", "2", 10);
            Assert.False(Commands.do_commands("sw", "2", 1));
            Assert.Equal('0', Board("led")[1]);
        }

        [Fact]
        public void TimedChannelRunsAndStops()
        {
            Connect();
            Assert.True(Commands.do_commands("st", "4&d=1", 1));
            Assert.Equal('1', Board("led")[3]);
            // Right after the start, Remains(4) must read 00:00:ss or 00:01:ss. A second st on the
            // running channel switches it off and clears that time.
            Assert.Matches(@"^00:0[01]:\d\d$", Commands.Remains(4));
            Assert.True(Commands.do_commands("st", "4&d=5", 1));
            Assert.Equal('0', Board("led")[3]);
            Assert.Equal("", Commands.Remains(4));

            var timer = new ChannelsTimer();
            timer.Start(5, 300);
            Assert.Equal('1', Board("led")[4]);
            Thread.Sleep(1000);
            Assert.Equal('0', Board("led")[4]);
            Assert.Equal("", timer.Remains(5));
        }

        [Fact]
        public void ThermometersAreReadAndSpoken()
        {
            Connect();
            Assert.True(Commands.do_commands("thermal", " ", 1));
            // The float is joined to the string in the current culture, so the expected text uses
            // that culture's decimal separator.
            Assert.True(TestEnv.Logged("[Улица] " + 21.5f + " °C"));
            Assert.True(TestEnv.Logged("[Комната] 19 °C"));

            SetBoard("temp", "22.5;;;;;;;;;");
            logs.clr();
            Commands.do_commands("thermal", " ", 1);
            // After the re-read, sensor 1 has no value, and it is held and spoken as NaN.
            Commands.do_commands("vcc", "температура 1", 10);
            Assert.True(float.IsNaN(usb.temp_value[1]));
            Assert.True(TestEnv.Logged("[Комната] " + float.NaN + " °C"));
        }

        [Fact]
        public void TextGoesToTheDisplay()
        {
            Connect();
            Commands.do_commands("i2ctext", "Привет, мир", 1);
            Assert.Equal("Привет, мир", Board("text"));
        }

        [Fact]
        public void BoardPttRunsTheHeardCommand()
        {
            Connect();
            // The recognised phrase is expected to come from this file while it exists.
            File.WriteAllText(Path.Combine(Here, "microphone.txt"), "время");
            StartPolling();
            SetBoard("ptt", "1");
            // Holding ptt for 700 ms must mark voice input active. After release, 1.5 s is allowed
            // for the phrase to run as the time command.
            Thread.Sleep(700);
            Assert.True(Usb_thread.VoiceActive);
            SetBoard("ptt", "0");
            Thread.Sleep(1500);
            File.Delete(Path.Combine(Here, "microphone.txt"));

            Assert.Equal("время", SpeechToText.recStr);
            Assert.True(TestEnv.Logged("Время: "));
        }

        [Fact]
        public void AuxSilencesTheSound()
        {
            Connect();
            StartPolling();
            SetBoard("aux", "1");
            Thread.Sleep(1500);
            Assert.False(Sett.getSettings.snd);
            // Only the part of the message before the first '%' is compared.
            Assert.True(TestEnv.Logged(Sett.getSettings.TTSsys[7].Split('%')[0]));

            SetBoard("aux", "0");
            Thread.Sleep(1500);
            Assert.True(Sett.getSettings.snd);
            Assert.True(TestEnv.Logged(Sett.getSettings.TTSsys[8].Split('%')[0]));
        }

        [Fact]
        public void SmsGoesThroughTheModem()
        {
            Connect();
            string modemFile = Path.Combine(Here, "modem.txt");
            File.Delete(modemFile);
            Commands.do_commands("sms", "Проверка связи", 1);
            Assert.Equal("sms=" + Sett.getSettings.phone + " Проверка связи", File.ReadAllText(modemFile).Trim());
            Assert.True(TestEnv.Logged("SMS отправлено"));
            Assert.False(Commands.do_commands("sms", "без прав", 0));
            Assert.DoesNotContain("без прав", File.ReadAllText(modemFile));

            // Nothing answers on COM9, so sending fails and a failure line is logged.
            Sett.getSettings.gsm_port = Path.Combine(Here, "COM9");
            Commands.do_commands("sms", "никуда", 1);
            Assert.True(TestEnv.Logged("SMS не отправлено"));
        }
    }
}
