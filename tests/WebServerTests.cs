/*
 * Starts the web server on port 18072 and checks over HTTP that commands run or are refused by
 * login level. It also checks that a wrong password gets 401 and that the guest page shows the
 * device, sensor names and log.
 */
using System;
using System.Net;
using System.Text;
using ComDevLib;
using Xunit;

namespace WebComDev.Tests
{
    public class WebServerTests
    {
        static string Get(string query, string login, string password)
        {
            using (var client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                // Setting the header directly sends the credentials on the first request, without
                // waiting for a 401 challenge.
                client.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
                return client.DownloadString("http://localhost:" + Sett.getSettings.web_port + "/" + query);
            }
        }

        [Fact]
        public void CommandsAnswerByLoginLevel()
        {
            TestEnv.Reset();
            Sett.getSettings.web_port = 18072;
            Web_server.init();

            Assert.Equal("ОК", Get("?vcc=%D0%B2%D1%80%D0%B5%D0%BC%D1%8F", "admin", "comdev"));
            Assert.True(TestEnv.Logged("Время: "));
            Assert.Equal("Повторить?", Get("?bl=3", "guest", "guest"));
            Assert.False(Sett.getSettings.bl[3]);

            var refused = Assert.Throws<WebException>(() => Get("", "admin", "wrong"));
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)refused.Response).StatusCode);

            string page = Get("", "guest", "guest");
            // Whether the device ID or the no-link text appears depends on usb.usbon, which an
            // earlier test in the same run may have set.
            Assert.Contains(usb.usbon ? usb.devID : "нет связи с устройством", page);
            Assert.Contains("Комната", page);
            Assert.Contains("Время: ", page);
        }
    }
}
