// Stand-in for System.Speech.Synthesis (Windows SAPI, which Mono lacks): "speaking" writes each phrase
// to standard output on a worker thread, in order, and takes a while like a voice would.
using System.Collections.Generic;
using System.Threading;

namespace System.Speech.Synthesis
{
    public enum SynthesizerState { Ready, Speaking, Paused }

    public class SpeakStartedEventArgs : EventArgs { }

    public class SpeakCompletedEventArgs : EventArgs
    {
        public SpeakCompletedEventArgs(bool cancelled) { Cancelled = cancelled; }
        public bool Cancelled { get; private set; }
    }

    public class SpeechSynthesizer
    {
        const int MillisecondsPerChar = 40;
        readonly Queue<string> queue = new Queue<string>();
        readonly object sync = new object();
        Thread worker;
        bool cancel;

        public SynthesizerState State { get; private set; }
        public event EventHandler<SpeakStartedEventArgs> SpeakStarted;
        public event EventHandler<SpeakCompletedEventArgs> SpeakCompleted;

        // No voices are installed here, so any name is unknown, as an uninstalled voice is on Windows.
        public void SelectVoice(string name)
        {
            throw new ArgumentException("Voice not installed: " + name);
        }

        /// <summary>
        /// This stub returns nothing, where the real SpeakAsync returns the queued Prompt. The
        /// phrase is queued, and a single worker started on first use speaks the queue in order.
        /// </summary>
        public void SpeakAsync(string textToSpeak)
        {
            lock (sync)
            {
                queue.Enqueue(textToSpeak);
                if (worker == null)
                {
                    worker = new Thread(Speak) { IsBackground = true };
                    worker.Start();
                }
                Monitor.PulseAll(sync);
            }
        }

        public void SpeakAsyncCancelAll()
        {
            lock (sync)
            {
                queue.Clear();
                cancel = true;
                Monitor.PulseAll(sync);
            }
        }

        void Speak()
        {
            while (true)
            {
                string text;
                lock (sync)
                {
                    while (queue.Count == 0) Monitor.Wait(sync);
                    text = queue.Dequeue();
                    cancel = false;
                    State = SynthesizerState.Speaking;
                }
                SpeakStarted?.Invoke(this, new SpeakStartedEventArgs());
                Console.WriteLine(text);
                bool cancelled;
                lock (sync)
                {
                    DateTime end = DateTime.Now.AddMilliseconds(MillisecondsPerChar * text.Length);
                    while (!cancel && DateTime.Now < end) Monitor.Wait(sync, end - DateTime.Now);
                    cancelled = cancel;
                    State = SynthesizerState.Ready;
                }
                SpeakCompleted?.Invoke(this, new SpeakCompletedEventArgs(cancelled));
            }
        }
    }
}
