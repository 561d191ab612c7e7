// Stand-in for the ComDev board and the GSM modem: reads requests on standard input and answers on
// standard output (socat joins it to a pty). Its state is the key=value file named on the command line,
// read at every request: ptt, aux and temp are set by a person, led and text are written here, and the
// modem appends sms=<number> <text> lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Devices
{
    static class Program
    {
        const string BoardId = "CD10-STUB-0001";
        static string stateFile;
        static Stream output;
        static string smsNumber;
        static int smsCount;

        static void Main(string[] args)
        {
            stateFile = args[0];
            output = Console.OpenStandardOutput();
            Stream input = Console.OpenStandardInput();
            var line = new List<byte>();
            int b;
            while ((b = input.ReadByte()) >= 0)
            {
                if (b != '\n' && b != '\r' && b != 0x1A)
                {
                    line.Add((byte)b);
                    continue;
                }
                string request = Encoding.UTF8.GetString(line.ToArray()).Trim();
                line.Clear();
                if (request.Length > 0 || b == 0x1A) Answer(request, b == 0x1A);
            }
        }

        /// <summary>
        /// Any AT command besides the three handled is answered ERROR, a bare AT included, whereas
        /// a real modem answers OK to a bare AT.
        /// </summary>
        static void Answer(string request, bool endOfText)
        {
            Dictionary<string, string> state = Read();
            string[] words = request.Split(' ');
            if (endOfText && smsNumber != null)
            {
                File.AppendAllText(stateFile, "sms=" + smsNumber + " " + FromUcs2(request) + "\n");
                smsNumber = null;
                Send("\r\n+CMGS: " + ++smsCount + "\r\n\r\nOK\r\n");
            }
            else if (request == "AT+CMGF=1" || request == "AT+CSCS=\"UCS2\"") Send("\r\nOK\r\n");
            else if (request.StartsWith("AT+CMGS=\""))
            {
                // The number, and at Ctrl-Z the text, are always read as UCS2 hex here, whether or
                // not AT+CSCS="UCS2" was sent, and the message reference just counts up from 1. A
                // real modem reads them in the character set selected last.
                smsNumber = FromUcs2(request.Substring(9).TrimEnd('"'));
                Send("\r\n> ");
            }
            else if (request.StartsWith("AT")) Send("\r\nERROR\r\n");
            else if (request == "ID") Send("ID " + BoardId + "\n");
            else if (request == "STATE") Send("STATE " + Get(state, "ptt", "0") + " " + Get(state, "aux", "0") + "\n");
            else if (request == "TEMP") Send("TEMP " + Get(state, "temp", ";;;;;;;;;") + "\n");
            else if (words[0] == "LED" && words.Length == 3)
            {
                char[] leds = Get(state, "led", "0000000000").PadRight(10, '0').ToCharArray();
                leds[int.Parse(words[1]) - 1] = words[2][0];
                Set("led", new string(leds));
                Send("OK\n");
            }
            else if (words[0] == "TEXT")
            {
                Set("text", request.Length > 5 ? request.Substring(5) : "");
                Send("OK\n");
            }
            else Send("ERR " + request + "\n");
        }

        static string Get(Dictionary<string, string> state, string key, string empty)
        {
            string value;
            return state.TryGetValue(key, out value) ? value : empty;
        }

        static Dictionary<string, string> Read()
        {
            var state = new Dictionary<string, string>();
            if (!File.Exists(stateFile)) return state;
            foreach (string line in File.ReadAllLines(stateFile))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) state[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
            return state;
        }

        static void Set(string key, string value)
        {
            List<string> lines = File.Exists(stateFile) ? File.ReadAllLines(stateFile).ToList() : new List<string>();
            int index = lines.FindIndex(line => line.StartsWith(key + "="));
            if (index < 0) lines.Add(key + "=" + value);
            else lines[index] = key + "=" + value;
            File.WriteAllLines(stateFile, lines);
        }

        static string FromUcs2(string hex)
        {
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return Encoding.BigEndianUnicode.GetString(bytes);
        }

        static void Send(string answer)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
        }
    }
}
