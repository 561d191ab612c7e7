/*
 * Runs one background thread that polls the USB device every check_delay milliseconds and reacts
 * to changes. It updates the tray tooltip, turns sound off or on when AUX changes, and around
 * push-to-talk from the device or the web server it records speech, then hands the recognised text
 * to voice_functions. auxchk and vcchk keep the last seen values so each action fires once per
 * change.
 */
using System.Threading;
using ComDevLib;
using System.Speech.Synthesis;

namespace WebComDev
{
    static class Usb_thread
    {
        static bool auxchk = false;
        static bool vcchk = false;
        public static bool VoiceActive = false;


        public static void init() {
            Thread usbthread = new Thread(Usb_Thread_Process);
            usbthread.Start();
        }

        //Мультипоточный процесс взаимодействия с юсб устройством
        static void Usb_Thread_Process()
        {
            SpeechToText stt = new SpeechToText();

            while (true)
            {

                usb.Check();

                if (usb.PTT == true || Web_server.PTT == true)
                    VoiceActive = true;
                else
                    VoiceActive = false;

                //-------------------  Индикация -------------------//
                if (usb.usbon == true)
                    Program.noticon.Text = "ComDev: " + usb.devID;
                else
                    Program.noticon.Text = "ComDev: Нет связи с устройством";

                //-------------------  Аудио выход -------------------//
                //Отключаем временным микшером
                if (usb.AUX == true && auxchk != usb.AUX)
                {
                    string say = random.generate(Sett.getSettings.TTSsys[7], "", System.DateTime.Now.ToShortTimeString());
                    logs.addSting(say, 1);
                    TTS.say(say, true);
                    // The announcement is queued before snd is cleared, since say checks snd; on
                    // the way back snd is set first for the same reason.
                    Sett.getSettings.snd = false;
                    auxchk = usb.AUX;
                }
                //Включаем
                if (usb.AUX == false && auxchk != usb.AUX)
                {
                    Sett.getSettings.snd = true;
                    string say = random.generate(Sett.getSettings.TTSsys[8], "", System.DateTime.Now.ToShortTimeString());
                    logs.addSting(say, 1);
                    TTS.say(say, true);
                    auxchk = usb.AUX;
                }

                //Блокируем выход аудио для голосового вызова
                //проигрываем только бипы
                if (VoiceActive == true && vcchk != VoiceActive)
                {
                    // On press, sndStarted is called directly to light the LED and set speaking,
                    // any speech in progress is cancelled so it is not recorded, and recording
                    // starts.
                    TTS.sndStarted(null, null);
                    TTS.beep();
                    if (TTS.synth.State == SynthesizerState.Speaking) { TTS.stop(); }              
                    stt.REC();
                    vcchk = VoiceActive;
                }

                //Разблокируем выход
                if (VoiceActive == false && vcchk != VoiceActive)
                {
                    // On release VoiceActive is already false, so sndCompleted does clear the LED;
                    // recognition ends before recStr is read, spoken back and then run as a
                    // command.
                    TTS.sndCompleted(null, null);
                    stt.StopConvertSend();

                    TTS.say(SpeechToText.recStr, false);
                
                    voice_functions.process();
                    vcchk = VoiceActive;
                }

                Thread.Sleep(Sett.getSettings.check_delay);
                triggers.tick();
        
            }
        }
    }
}
