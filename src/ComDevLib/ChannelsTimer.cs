/*
 * Turns a board channel on for a fixed time: Start switches its LED on and arms a one-shot timer
 * whose Elapsed calls Stop, which switches it off. The timer and end time of each channel are kept
 * under one lock, and Remains reports the time left from the stored end time.
 */
using System;
using System.Collections.Generic;
using System.Timers;

namespace ComDevLib
{
    /// <summary>
    /// Switches a channel on for a given time, then off again.
    /// </summary>
    public class ChannelsTimer
    {
        readonly Dictionary<int, Timer> timers = new Dictionary<int, Timer>();
        readonly Dictionary<int, DateTime> ends = new Dictionary<int, DateTime>();

        public void Start(int chan, int ms)
        {
            var timer = new Timer(ms);
            // With AutoReset false, Elapsed fires once, so each Start leads to a single Stop.
            timer.AutoReset = false;
            timer.Elapsed += delegate { Stop(chan); };
            lock (timers)
            {
                timers[chan] = timer;
                ends[chan] = DateTime.Now.AddMilliseconds(ms);
            }
            usb.SetLED((byte)chan, true);
            timer.Start();
        }

        public void Stop(int chan)
        {
            lock (timers)
            {
                Timer timer;
                if (timers.TryGetValue(chan, out timer)) timer.Dispose();
                timers.Remove(chan);
                ends.Remove(chan);
            }
            usb.SetLED((byte)chan, false);
        }

        public string Remains(int chan)
        {
            DateTime end;
            lock (timers)
                if (!ends.TryGetValue(chan, out end)) return "";
            TimeSpan left = end - DateTime.Now;
            // The time left is clamped at zero and shown as hh:mm:ss, so 90500 ms left gives
            // 00:01:30. A channel without a timer gives an empty string.
            return (left > TimeSpan.Zero ? left : TimeSpan.Zero).ToString(@"hh\:mm\:ss");
        }
    }
}
