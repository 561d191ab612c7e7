/*
 * Treats the value as recognised speech: it stops speech in progress, puts the text in
 * SpeechToText.recStr and runs voice_functions.process. Calendar's "Выполнить" entries arrive
 * here.
 */
using System;
using System.Speech.Synthesis;

namespace WebComDev.Command
{
    class vcc : ICommand
    {
        public String getName()
        {
            int index = GetType().ToString().LastIndexOf(".", StringComparison.CurrentCulture);
            return GetType().ToString().Substring(index + 1);
        }

        public Boolean do_command(String val, Int32 auth_level)
        {
            if (TTS.synth.State == SynthesizerState.Speaking) TTS.stop();

            SpeechToText.recStr = val;
            voice_functions.process();

            return true;
        }
    }
}
