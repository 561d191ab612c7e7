/*
 * Sends one SMS by opening the modem port, running four AT commands in order and closing the port:
 * text mode, the UCS2 character set, the recipient, and then the message ended by Ctrl+Z. The
 * number and the text both go out as UCS2 hex. Any failure is logged, not thrown.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using ComDevLib;

namespace WebComDev
{
    /// <summary>
    /// Sends SMS to Sett.phone through the GSM modem on Sett.gsm_port (AT commands, UCS2 text).
    /// </summary>
    static class gsm
    {
        public static void sms(string text)
        {
            try
            {
                using (var modem = new SerialPort(Sett.getSettings.gsm_port, 9600))
                {
                    modem.ReadTimeout = 5000;
                    modem.WriteTimeout = 5000;
                    modem.Open();
                    Command(modem, "AT+CMGF=1\r", "OK");
                    Command(modem, "AT+CSCS=\"UCS2\"\r", "OK");
                    // After AT+CMGS the modem prompts for the text with '>' instead of OK.
                    Command(modem, "AT+CMGS=\"" + Ucs2(Sett.getSettings.phone) + "\"\r", ">");
                    // 0x1A (Ctrl+Z) ends the message, and OK arrives once it has been sent.
                    Command(modem, Ucs2(text) + "\x1A", "OK");
                }
                logs.addSting("SMS отправлено на " + Sett.getSettings.phone + ": " + text, 2);
            }
            catch (Exception e)
            {
                logs.addSting("SMS не отправлено: " + e.Message, 4);
            }
        }

        static void Command(SerialPort modem, string command, string answer)
        {
            modem.DiscardInBuffer();
            modem.Write(command);
            string got = "";
            // Reads one character at a time until the expected answer appears. ERROR at any point
            // throws, and 5 s of silence makes ReadChar throw a timeout.
            while (!got.Contains(answer))
            {
                got += (char)modem.ReadChar();
                if (got.Contains("ERROR")) throw new IOException(command.Trim() + ": ERROR");
            }
        }

        static string Ucs2(string text)
        {
            // Each UTF-16 unit becomes four big-endian hex digits, so "+7" gives 002B0037.
            return BitConverter.ToString(Encoding.BigEndianUnicode.GetBytes(text)).Replace("-", "");
        }
    }
}
