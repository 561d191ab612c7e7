/*
 * Talks to the board over a serial line protocol: each request is written as one line, and the
 * answer line must start with an expected word, with the rest taken as the result. All exchanges
 * run under one lock. A failed exchange marks the link as down, so the next Check reopens the port
 * through init. Results are stored in static fields that other classes read.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace ComDevLib
{
    /// <summary>
    /// The ComDev board on the serial port Sett.port: one request line, one answer line.
    /// </summary>
    public static class usb
    {
        static readonly object sync = new object();
        static SerialPort serial;
        /// <summary>
        /// Holds the last link state that was logged. It is null at first, so the first state is
        /// always logged and later repeats are not.
        /// </summary>
        static bool? linkLogged;

        public static bool usbon;
        public static bool devIDread;
        public static string devID;
        public static bool PTT;
        public static bool AUX;
        // Channels 1-10 as last switched.
        public static bool[] channels = new bool[11];
        public static string[] temp_names = new string[10];
        /// <summary>
        /// NaN means there is no reading. The alerts skip such a thermometer.
        /// </summary>
        public static float[] temp_value = { float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN };

        public static void init()
        {
            lock (sync)
            {
                try
                {
                    // Any earlier port is closed first, so that the port is free when it is opened
                    // again.
                    if (serial != null) serial.Close();
                    serial = new SerialPort(Sett.getSettings.port, 9600);
                    serial.NewLine = "\n";
                    serial.Encoding = Encoding.UTF8;
                    serial.ReadTimeout = 1000;
                    serial.WriteTimeout = 1000;
                    serial.Open();
                    // An ID answer proves the link. A wrong answer or a timeout throws, and the
                    // catch sets usbon to false.
                    devID = Ask("ID", "ID ");
                    devIDread = true;
                    link(true, devID);
                }
                catch (Exception e)
                {
                    link(false, e.Message);
                }
            }
        }

        static string Ask(string request, string answer)
        {
            // Stale input is discarded, so the line that is read answers this request.
            serial.DiscardInBuffer();
            serial.WriteLine(request);
            string line = serial.ReadLine().Trim();
            if (!line.StartsWith(answer.Trim(), StringComparison.Ordinal)) throw new IOException(request + ": " + line);
            // The prefix is checked trimmed, and the result is what follows the untrimmed prefix:
            // "STATE 1 0" against "STATE " gives "1 0", while a bare "OK" against "OK" gives "".
            return line.Substring(Math.Min(answer.Length, line.Length));
        }

        // One exchange with the board; null without a link or when it fails.
        static string Exchange(string request, string answer)
        {
            lock (sync)
            {
                // No request is sent without a link. Check calls init first to restore it.
                if (!usbon) return null;
                try
                {
                    return Ask(request, answer);
                }
                catch (Exception e)
                {
                    link(false, e.Message);
                    return null;
                }
            }
        }

        static void link(bool on, string detail)
        {
            // usbon is set on every call, but a log line is written only when the state changes.
            usbon = on;
            if (linkLogged == on) return;
            linkLogged = on;
            if (on) logs.addSting("Устройство подключено: " + detail, 2);
            else logs.addSting("Нет связи с устройством: " + detail, 4);
        }

        public static void Check()
        {
            if (!usbon) init();
            string state = Exchange("STATE", "STATE ");
            if (state == null) return;
            string[] parts = state.Split(' ');
            // PTT and AUX are true only for the exact field "1". A missing second field reads as
            // AUX off.
            PTT = parts[0] == "1";
            AUX = parts.Length > 1 && parts[1] == "1";
        }

        public static void SetLED(byte n, bool on)
        {
            // channels[n] changes only once the board confirms, so a failed switch keeps the old
            // state.
            if (Exchange("LED " + n + " " + (on ? 1 : 0), "OK") != null) channels[n] = on;
        }

        public static void ToggleLED(int n)
        {
            SetLED((byte)n, !channels[n]);
        }

        public static void I2CText(string text)
        {
            Exchange("TEXT " + text, "OK");
        }

        public static void GetThermal(bool log)
        {
            string temps = Exchange("TEMP", "TEMP ");
            if (temps == null) return;
            string[] values = temps.Split(';');
            for (int i = 0; i < temp_value.Length; i++)
            {
                float value;
                // The values are ';'-separated in the invariant culture: "21.5;;-3" gives 21.5,
                // NaN and -3, and NaN for the remaining seven.
                temp_value[i] = i < values.Length && float.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : float.NaN;
                if (log && !string.IsNullOrEmpty(temp_names[i]))
                    logs.addSting("[" + temp_names[i] + "] " + temp_value[i] + " °C", 0);
            }
        }
    }
}
