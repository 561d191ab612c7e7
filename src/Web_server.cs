/*
 * Serves HTTP on any host name at the configured port. One background thread takes one request at
 * a time and checks the Basic credentials against the parallel login arrays in the settings. It
 * then either runs the command in the query string or returns an HTML status page built from the
 * board state, channel timers, chart queues and kept log lines. Errors while answering are logged,
 * and the loop goes on to the next request.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using ComDevLib;
using WebComDev.locales;

namespace WebComDev
{
    /// <summary>
    /// Web commands and the status page on http://+:web_port/ with Basic authentication;
    /// each login from the settings has its own level.
    /// </summary>
    static class Web_server
    {
        public static bool PTT = false;
        private static HttpListener listener;

        public static void init()
        {
            listener = new HttpListener();
            // The + prefix matches any host name. On Windows this needs administrator rights or a
            // URL reservation; without them Start throws.
            listener.Prefixes.Add("http://+:" + Sett.getSettings.web_port + "/");
            listener.AuthenticationSchemes = AuthenticationSchemes.Basic;
            try
            {
                listener.Start();
            }
            catch (Exception e)
            {
                logs.addSting("Веб-сервер не запущен: " + e.Message, 4);
                // When Start fails, no thread is started and the program runs without the web
                // server.
                return;
            }
            // Because the thread is a background thread, the process can exit while GetContext is
            // still waiting.
            new Thread(Listen) { IsBackground = true }.Start();
            logs.addSting("Веб-сервер на порту " + Sett.getSettings.web_port, 1);
        }

        static void Listen()
        {
            while (listener.IsListening)
            {
                // GetContext blocks until a request arrives. Only exceptions from Answer are
                // caught, so an exception here ends the thread.
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    logs.addSting("Веб-сервер: " + e.Message, 4);
                }
            }
        }

        // The level of the login and password, or -1 when they are unknown.
        static int Level(HttpListenerContext context)
        {
            // With Basic authentication, HttpListener puts the decoded login and password in an
            // HttpListenerBasicIdentity. A request without credentials has no User.
            var identity = context.User == null ? null : context.User.Identity as HttpListenerBasicIdentity;
            if (identity == null) return -1;
            Sett sett = Sett.getSettings;
            for (int i = 0; i < sett.web_login.Length; i++)
                if (sett.web_login[i] == identity.Name && sett.web_pass[i] == identity.Password) return sett.web_level[i];
            return -1;
        }

        static void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            int level = Level(context);
            if (level < 0)
            {
                // A 401 with this header makes the browser ask for a login and send the request
                // again.
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"ComDev\"");
                response.Close();
                return;
            }

            // "?name=value": the name ends at the first '=', the value is the rest, decoded.
            string query = context.Request.Url.Query.TrimStart('?');
            string text;
            if (query.Length > 0)
            {
                int eq = query.IndexOf('=');
                string name = eq < 0 ? query : query.Substring(0, eq);
                // Only one pair is read: "?clr" gives name "clr" with an empty value, "?x=a%20b"
                // gives x and "a b", and "a=1&b=2" gives a and "1&b=2".
                string value = eq < 0 ? "" : HttpUtility.UrlDecode(query.Substring(eq + 1));
                // do_commands gets the caller's level. Its result chooses between the accepted and
                // the not-found text.
                text = Commands.do_commands(name, value, level) ? locale.CommandAccepted : locale.CommandNotFound;
            }
            else
            {
                text = Page();
            }

            byte[] body = Encoding.UTF8.GetBytes(text);
            response.ContentType = "text/html; charset=utf-8";
            // Setting the length before writing sends the body with Content-Length rather than
            // chunked.
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        static string Page()
        {
            var page = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>ComDev</title></head><body>");
            // Text from the board, the settings and the log is HTML-encoded before it goes into
            // the page.
            page.Append("<h1>ComDev: ").Append(usb.usbon ? HttpUtility.HtmlEncode(usb.devID) : "нет связи с устройством").Append("</h1>");

            page.Append("<h2>Каналы</h2><table border=\"1\"><tr><th>№</th><th>Состояние</th><th>Блокировка</th><th>Осталось</th></tr>");
            // Channels run from 1 to 10. Index 0 of bl is the global block, so it has no row.
            for (int i = 1; i <= 10; i++)
                page.Append("<tr><td>").Append(i).Append("</td><td>").Append(usb.channels[i] ? "вкл" : "выкл")
                    .Append("</td><td>").Append(Sett.getSettings.bl[i] ? "да" : "нет")
                    .Append("</td><td>").Append(Commands.Remains(i)).Append("</td></tr>");
            page.Append("</table>");

            page.Append("<h2>Термометры</h2><ul>");
            for (int i = 0; i < usb.temp_names.Length; i++)
                if (!string.IsNullOrEmpty(usb.temp_names[i]))
                    page.Append("<li>").Append(HttpUtility.HtmlEncode(usb.temp_names[i])).Append(": ").Append(usb.temp_value[i]).Append(" °C</li>");
            page.Append("</ul>");

            page.Append("<h2>График</h2><table border=\"1\"><tr><th>Час</th><th>Температуры</th><th>SNMP</th></tr>");
            int[] hours = chart.hours.ToArray();
            float[][] temps = chart.tempQueue.ToArray();
            int[][] snmp = chart.snmpQueue.ToArray();
            // Rows stop at the shortest of the three arrays, so differing lengths never index past
            // an end.
            for (int i = 0; i < hours.Length && i < temps.Length && i < snmp.Length; i++)
                page.Append("<tr><td>").Append(hours[i]).Append("</td><td>").Append(string.Join("; ", temps[i]))
                    .Append("</td><td>").Append(string.Join("; ", snmp[i])).Append("</td></tr>");
            page.Append("</table>");

            page.Append("<h2>Журнал</h2><pre>");
            foreach (string line in logs.getLines()) page.Append(HttpUtility.HtmlEncode(line)).Append('\n');
            page.Append("</pre></body></html>");
            return page.ToString();
        }
    }
}
