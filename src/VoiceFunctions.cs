/*
 * Runs the text last recognised by SpeechToText as a voice command, and defines the weather and
 * news commands, which read the RSS feeds named in the settings.
 */
using System;
using NAudio;
using System.Web;
using ComDevLib;
namespace WebComDev
{
    class UnknownCommandException : Exception
    {
        public UnknownCommandException() : base()
        {
        }
    }
    
    public class voice_functions
    {

        static CommandFactory factory = new CommandFactory();

        public static void process()
        {
            string cmd = SpeechToText.recStr;
            if (cmd != null)
                try
                {
                    VCommand cmd_obj = factory.CreateCommand(cmd);
                    cmd_obj.Do();
                }
                catch (UnknownCommandException)
                {
                    // Only UnknownCommandException is caught here; a single-space result stays
                    // silent, and any other unmatched text is spoken back in parentheses within
                    // the configured reply.
                    if (cmd != " ") {
                        string say_str = random.generate(Sett.getSettings.TTSsys[6], "("+cmd+")", ""); 
                        TTS.say(say_str, false);
                        logs.addSting(say_str, 3);
                    }
                }

        }
    
    }

    class WeatherCommand : VCommand
    {
        public void Do()
        {
            RSSparser.Read(Sett.getSettings.weather_rss);
        }
    }
    class NewsCommand : VCommand
    {
        public void Do()
        {
            RSSparser.Read(Sett.getSettings.news_rss);
        }
    }
}
