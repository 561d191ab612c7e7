/*
 * Sends spoken phrases through the vcc command at level 10 and checks what is logged. The phrases
 * cover the time, temperatures by sensor number, a sensor without a name, and unknown and blank
 * input. Weather and news are read from RSS feeds served by an HttpListener inside the test.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using ComDevLib;
using Xunit;

namespace WebComDev.Tests
{
    public class VoiceTests
    {
        [Fact]
        public void VoiceCommandsRunThroughTheFactory()
        {
            TestEnv.Reset();

            // Extra words and punctuation around the keyword still select the time command.
            Commands.do_commands("vcc", "Который час, время?", 10);
            Assert.True(TestEnv.Logged("Время: "));

            // Names come from settings.xml: 0 Улица, 1 Комната, 2 has none.
            usb.temp_value[0] = 3.5f;
            usb.temp_value[1] = 21.5f;
            Commands.do_commands("vcc", "температура 1", 10);
            Assert.True(TestEnv.Logged("[Комната] " + 21.5f + " °C"));
            // A number after the keyword speaks only that sensor; without a number, sensor 0 is
            // spoken.
            Assert.False(TestEnv.Logged("[Улица]"));
            Commands.do_commands("vcc", "Температура", 10);
            Assert.True(TestEnv.Logged("[Улица] " + 3.5f + " °C"));
            Commands.do_commands("vcc", "температура 2", 10);
            // Sensor 2 has no name, so TTSsys[3] is logged instead of a reading.
            Assert.True(TestEnv.Logged(Sett.getSettings.TTSsys[3]));

            Commands.do_commands("vcc", "абракадабра", 10);
            Assert.True(TestEnv.Logged("Неизвестная команда (абракадабра)"));

            logs.clr();
            Commands.do_commands("vcc", " ", 10);
            // Input of only a space logs nothing at all.
            Assert.Empty(logs.getLines());
        }

        [Fact]
        public void WeatherIsReadFromTheFeed()
        {
            TestEnv.Reset();
            const string feed = "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>Погода в городе</title>" +
                "<item><title>Сегодня солнечно</title><description>До +20</description></item>" +
                "<item><title>Завтра дождь</title></item></channel></rss>";
            // The listener serves until Stop below makes GetContext throw, and the empty catch
            // then ends the thread. IsBackground keeps the thread from holding the process open.
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:18071/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        string path = context.Request.Url.AbsolutePath;
                        // Any path other than the feed and the broken XML gets an HTML page, which
                        // is well-formed XML but not RSS.
                        byte[] body = Encoding.UTF8.GetBytes(path == "/weather.xml" ? feed : path == "/broken.xml" ? "<rss><<x</rss>" : "<html><body>Не лента</body></html>");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch { }
            }) { IsBackground = true }.Start();

            Sett.getSettings.weather_rss = "http://localhost:18071/weather.xml";
            Commands.do_commands("vcc", "погода", 10);

            Assert.True(TestEnv.Logged("Погода в городе"));
            // Items are numbered from 1 in feed order, each logged with its title.
            Assert.True(TestEnv.Logged("1.Сегодня солнечно"));
            Assert.True(TestEnv.Logged("2.Завтра дождь"));

            // A document that is no feed fails like a missing one, and no earlier feed is read again.
            logs.clr();
            Sett.getSettings.weather_rss = "http://localhost:18071/page.html";
            Commands.do_commands("vcc", "погода", 10);
            // A failed feed logs TTSsys[5] followed by the URL in parentheses.
            Assert.True(TestEnv.Logged(Sett.getSettings.TTSsys[5] + " (http://localhost:18071/page.html)"));
            Assert.False(TestEnv.Logged("Погода в городе"));

            // Broken feeds leave no response open: the two connections to the host are free again.
            Sett.getSettings.weather_rss = "http://localhost:18071/broken.xml";
            Commands.do_commands("vcc", "погода", 10);
            Commands.do_commands("vcc", "погода", 10);
            Sett.getSettings.weather_rss = "http://localhost:18071/weather.xml";
            Commands.do_commands("vcc", "погода", 10);
            Assert.True(TestEnv.Logged("Погода в городе"));
            listener.Stop();

            // The listener is gone now: the feed fails and TTSsys[5] is said.
            Sett.getSettings.news_rss = "http://localhost:18071/news.xml";
            Commands.do_commands("vcc", "новости", 10);
            Assert.True(TestEnv.Logged(Sett.getSettings.TTSsys[5] + " (http://localhost:18071/news.xml)"));
        }
    }
}
