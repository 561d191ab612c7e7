/*
 * Wraps speech output and background music behind two gates: the snd setting and sndOnTime, which
 * checkTime sets from a daily time window. say, beep and soundplay do nothing unless both are on,
 * and mute flips snd and stops output. Synthesizer start and completion events set speaking and
 * switch the LED chosen by sndCTRL, and Usb_thread calls the same handlers directly around
 * push-to-talk. All members are static and shared across threads.
 */
using System;
using System.Speech.Synthesis;
using System.Speech.AudioFormat;
using System.Globalization;
using System.Threading;
using NAudio;
using NAudio.Dsp;
using System.Speech.Recognition;
using System.Media;
using NAudio.Wave;
using System.IO;
using ComDevLib;


namespace WebComDev
{
    using NAudio.Wave;

    public class TTS
    {
        public static SpeechSynthesizer synth = new SpeechSynthesizer();
        private static WaveOut waveOut = new WaveOut();
        private static Mp3FileReader mp3Reader;

        private static string chk = "";
        
        /// <summary>
        /// These initialisers read Sett.getSettings when TTS is first touched, so the settings must
        /// already be loaded, and each time must match HH:mm exactly, e.g. "07:30", or ParseExact
        /// throws during type initialisation.
        /// </summary>
        private static DateTime fromTime = DateTime.ParseExact(Sett.getSettings.fromTime, "HH:mm", CultureInfo.InvariantCulture);
        private static DateTime toTime = DateTime.ParseExact(Sett.getSettings.toTime, "HH:mm", CultureInfo.InvariantCulture);
        /// <summary>
        /// Starts false, so nothing sounds until checkTime has run once.
        /// </summary>
        public static bool sndOnTime = false;
        public static bool speaking = false;
        //Инициализация TTS
        public static void init()
        {
            synth.SpeakStarted += new EventHandler<SpeakStartedEventArgs>(sndStarted);
            synth.SpeakCompleted += new EventHandler<SpeakCompletedEventArgs>(sndCompleted);

            int InSampleRate = 48000;
            SpeechAudioFormatInfo InFormat = new SpeechAudioFormatInfo(InSampleRate, AudioBitsPerSample.Sixteen, AudioChannel.Mono);
            try
            {
                // An unknown or unavailable voice name is ignored and the current voice stays
                // selected.
                synth.SelectVoice(Sett.getSettings.Voice);
            }
            catch
            {

            }

        }

        
        public static void sndStarted(object sender, SpeakStartedEventArgs e)
        {
            speaking = true;
            // A sndCTRL of 0 means no LED is driven; any other value is converted to the byte
            // passed to usb.SetLED.
            if (Sett.getSettings.sndCTRL != 0)
            {
                usb.SetLED(Convert.ToByte(Sett.getSettings.sndCTRL), true);
            }
        }

        public static void sndCompleted(object sender, SpeakCompletedEventArgs e)
        {
            // While listening, speech cancelled by PTT leaves the LED lit; letting PTT go turns it off.
            if (Usb_thread.VoiceActive) return;
            speaking = false;
            if (Sett.getSettings.sndCTRL != 0)
            {
                usb.SetLED(Convert.ToByte(Sett.getSettings.sndCTRL), false);
            }
        }
        /// <summary>
        /// Проверяем временной промежуток
        /// </summary>
        public static void checkTime()
        {
            int fromint = TimeSpan.Compare(DateTime.Now.TimeOfDay, fromTime.TimeOfDay);
            int toint = TimeSpan.Compare(DateTime.Now.TimeOfDay, toTime.TimeOfDay);
            // Both comparisons are strict and within one day: with 08:00 to 22:00, 12:00 enables
            // sound, exactly 08:00 does not, and a from time later than the to time never enables
            // it. Outside the window, music is stopped.
            if (fromint > 0 && toint < 0)
            {
                sndOnTime = true;
            }
            else
            {
                sndOnTime = false; 
                try
                {
                    soundstop();
                }
                catch 
                {
                }
            }
        }

        public static void beep()
        {
            if (Sett.getSettings.snd && sndOnTime)
            {
                // The current directory is process-wide, so it is reset before the relative
                // intro.wav is resolved.
                System.IO.Directory.SetCurrentDirectory(AppLocation.softDIR);
                if (File.Exists(@"intro.wav"))
                {
                    SoundPlayer player = new SoundPlayer(@"intro.wav");
                    player.Play();
                    player.Dispose();
                }
            }
        }

        public static void stop()
        {
            synth.SpeakAsyncCancelAll();
        }

        public static void say(string tts, bool bell)
        {
            if (Sett.getSettings.snd && sndOnTime)
            {
                if (bell == true)
                {
                    beep();
                    // SoundPlayer.Play returns at once, so this pause holds the caller for half a
                    // second while the beep starts.
                    Thread.Sleep(500);
                }

                if (tts != null)
                {                                       
                    // SpeakAsync queues the text and returns, so calls in quick succession are
                    // spoken one after another.
                    synth.SpeakAsync(tts);
                }
            }
        }

        public static void soundstop()
        {
            
            waveOut.Stop();
            waveOut.Dispose();
            if (mp3Reader != null) mp3Reader.Dispose();
            
            
        }

        public static void soundplay(string file)
        {
            if (Sett.getSettings.snd && sndOnTime)
            {
                System.IO.Directory.SetCurrentDirectory(AppLocation.softDIR);
                // chk holds the last track started, so a request for the same file again is
                // ignored; the file is looked up as ext\<name>.mp3 under the program directory.
                if (File.Exists(@"ext\"+file + @".mp3") && (chk != file))
                {
                    try
                    {
                        soundstop();
                    }
                    catch
                    {

                    }
                    mp3Reader = new Mp3FileReader(@"ext\" + file + @".mp3");
                    var loop = new LoopStream(mp3Reader);
                    waveOut.Init(loop);

                    waveOut.Play();
                    logs.addSting("Воспроизводится трек " + file, 1);
                    chk = file;
                }
            }
        }
        //Отключаем звук полностью во всех потоках
        public static void mute()
        {
            // mute acts only inside the time window: with sound on it clears snd and stops both
            // speech and music; with sound off it sets snd first so the spoken confirmation passes
            // the gate in say.
            if (sndOnTime)
            {
                if (Sett.getSettings.snd)
                {
                    Sett.getSettings.snd = false;
                    stop();
                    soundstop();

                    logs.addSting("Звук временно выключен", 2);
                }
                else
                {
                    Sett.getSettings.snd = true;
                    string say_str = random.generate(Sett.getSettings.TTSsys[1], "", DateTime.Now.ToShortTimeString());
                    say(say_str, false);
                    logs.addSting(say_str, 2);
                }
            }
            else
            {
                logs.addSting("Звук не доступен по времени", 3);
            }
           
        }

    }
}
