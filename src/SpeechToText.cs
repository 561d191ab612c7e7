using System.Speech.Recognition;

namespace WebComDev
{
    /// <summary>
    /// Listens on the default audio device while PTT is held; recStr is what was heard,
    /// or a lone space when nothing was.
    /// </summary>
    class SpeechToText
    {
        public static string recStr;
        private SpeechRecognitionEngine engine;
        private string heard;

        public void REC()
        {
            heard = "";
            engine = new SpeechRecognitionEngine();
            engine.SetInputToDefaultAudioDevice();
            engine.LoadGrammar(new DictationGrammar());
            engine.SpeechRecognized += (sender, e) => heard = (heard + " " + e.Result.Text).Trim();
            engine.RecognizeAsync(RecognizeMode.Multiple);
        }

        public void StopConvertSend()
        {
            if (engine != null) engine.RecognizeAsyncStop();
            engine = null;
            recStr = string.IsNullOrEmpty(heard) ? " " : heard;
        }
    }
}
