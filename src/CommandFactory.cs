/*
 * Maps a recognised phrase to a VCommand by keyword and runs the temperature and time commands.
 * The factory returns one object per phrase, the caller invokes Do, and each command logs its text
 * and passes it to TTS.say, which stays silent unless its own sound gates are open.
 */
using System;
using ComDevLib;


namespace WebComDev
{
    interface VCommand
    {
        void Do();
    }

    /// <summary>
    /// Turns a spoken or typed phrase into a voice command; its words are matched in lower case.
    /// </summary>
    class CommandFactory
    {
        public VCommand CreateCommand(string phrase)
        {
            // Lower-casing first lets keywords match however the phrase was capitalised; splitting
            // on spaces and punctuation with empty entries dropped turns "Температура, 3!" into
            // the two words "температура" and "3".
            string[] words = phrase.ToLower().Split(new[] { ' ', ',', '.', '!', '?' }, StringSplitOptions.RemoveEmptyEntries);
            int temp = Array.IndexOf(words, "температура");
            if (temp >= 0)
            {
                int num;
                // Only a single digit directly after the keyword selects one sensor: "температура
                // 3" gives TempCommand(3), while "температура 12" or the keyword as the last word
                // gives TempAllCommand.
                if (temp + 1 < words.Length && Int32.TryParse(words[temp + 1], out num) && num >= 0 && num <= 9)
                    return new TempCommand(num);
                return new TempAllCommand();
            }
            // Temperature is tested first, so a phrase holding both that keyword and one of these
            // yields a temperature command; the remaining keywords are tried in this fixed order.
            if (Array.IndexOf(words, "время") >= 0) return new TimeCommand();
            if (Array.IndexOf(words, "погода") >= 0) return new WeatherCommand();
            if (Array.IndexOf(words, "новости") >= 0) return new NewsCommand();
            // No keyword matched; voice_functions.process catches this.
            throw new UnknownCommandException();
        }
    }

    class TempAllCommand : VCommand
    {
        static bool Empty(string value)
        {
            return String.IsNullOrEmpty(value);
        }
        public void Do()
        {
            if (Array.TrueForAll(usb.temp_names, Empty))
            {
                string say_str = random.generate(Sett.getSettings.TTSsys[3], "", "");
                logs.addSting(say_str, 3);
                TTS.say(say_str, false);
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    if (!string.IsNullOrEmpty(usb.temp_names[i]))
                    {
                        logs.addSting("[" + usb.temp_names[i] + "] " + usb.temp_value[i] + " °C", 0);
                        TTS.say(usb.temp_names[i] + ", " + usb.temp_value[i] + " °C", false);
                    }
                }
            }
        }
    }

    class TempCommand : VCommand
    {
        public TempCommand(int num)
        {
            this.DSnum = num;
        }

        public int DSnum { get; set; }

        public void Do()
        {
            if (string.IsNullOrEmpty(usb.temp_names[DSnum]))
            {

                string say_str = random.generate(Sett.getSettings.TTSsys[3], "", "");
                logs.addSting(say_str, 3);
                TTS.say(say_str, false);
            }

            else
            {
                logs.addSting("[" + usb.temp_names[DSnum] + "] " + usb.temp_value[DSnum] + " °C", 0);
                TTS.say("температура " + usb.temp_value[DSnum] + " °C", false);       
            }
        }
    }

    class TimeCommand : VCommand
    {
        public void Do()
        {          
            logs.addSting("Время: " + DateTime.Now.ToShortTimeString(), 1);
            TTS.say(DateTime.Now.ToShortTimeString(), false);
        }
    }
}
