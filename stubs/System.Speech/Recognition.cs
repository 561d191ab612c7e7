// Stand-in for System.Speech.Recognition (Windows SAPI, which Mono lacks). Its "microphone" is the file
// microphone.txt in the program's folder: what it holds is what is heard.
using System.IO;
using System.Threading.Tasks;

namespace System.Speech.Recognition
{
    public enum RecognizeMode { Single, Multiple }

    public class Grammar { }

    public class DictationGrammar : Grammar { }

    public class RecognitionResult
    {
        internal RecognitionResult(string text) { Text = text; }
        public string Text { get; private set; }
    }

    public class SpeechRecognizedEventArgs : EventArgs
    {
        internal SpeechRecognizedEventArgs(RecognitionResult result) { Result = result; }
        public RecognitionResult Result { get; private set; }
    }

    public class SpeechRecognitionEngine
    {
        string microphone;
        Task listening;

        public event EventHandler<SpeechRecognizedEventArgs> SpeechRecognized;

        public void SetInputToDefaultAudioDevice()
        {
            microphone = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "microphone.txt");
        }

        public void LoadGrammar(Grammar grammar) { }

        public void RecognizeAsync(RecognizeMode mode)
        {
            if (microphone == null) throw new InvalidOperationException("No audio input is set.");
            listening = Task.Run(() =>
            {
                string text = File.Exists(microphone) ? File.ReadAllText(microphone).Trim() : "";
                if (text.Length > 0) SpeechRecognized?.Invoke(this, new SpeechRecognizedEventArgs(new RecognitionResult(text)));
            });
        }

        public void RecognizeAsyncStop()
        {
            // This stub blocks until the file has been read and the event raised. The real method
            // returns at once and stops recognition in the background.
            if (listening != null) listening.Wait();
        }
    }
}
