/*
 * Wraps a WaveStream so that reading never ends: when the source runs out, it rewinds to the start
 * and keeps filling the caller's buffer. Format, length and position all pass straight through to
 * the source.
 */
using NAudio.Wave;

namespace WebComDev
{
    /// <summary>
    /// Plays its source again from the start when it ends, for the background music.
    /// </summary>
    public class LoopStream : WaveStream
    {
        private readonly WaveStream source;

        public LoopStream(WaveStream source)
        {
            this.source = source;
        }

        public override WaveFormat WaveFormat
        {
            get { return source.WaveFormat; }
        }

        public override long Length
        {
            get { return source.Length; }
        }

        public override long Position
        {
            get { return source.Position; }
            set { source.Position = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int total = 0;
            // Each call fills the whole count across rewinds. With 100 bytes left and a count of
            // 300, it reads 100, rewinds, and then reads 200.
            while (total < count)
            {
                int read = source.Read(buffer, offset + total, count - total);
                if (read == 0)
                {
                    // An empty source would loop forever.
                    if (source.Position == 0) break;
                    source.Position = 0;
                }
                total += read;
            }
            return total;
        }
    }
}
