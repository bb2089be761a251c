// Replacement for the recording control that Form1 uses: the last recording, played in real time to the
// stand-in sound card's output, the file playback.wav at the top of the SOUND_CARD folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using NAudio.Wave;

namespace AudioSoundRecorder
{
    public class RecordedSound
    {
        private readonly Timer m_timer = new Timer { Interval = 20 };
        private readonly Stopwatch m_clock = new Stopwatch();
        private WaveFormat m_format;
        private short[] m_samples;
        private WaveFileWriter m_writer;
        private int m_played;

        public RecordedSound()
        {
            m_timer.Tick += (sender, e) => Output(false);
        }

        internal void Load(WaveFormat format, short[] samples)
        {
            m_format = format;
            m_samples = samples;
        }

        /// <summary>
        /// Plays the recording from its beginning; playback ends by itself at its end.
        /// </summary>
        public void Play()
        {
            Stop();
            m_writer = new WaveFileWriter(Path.Combine(InputDevice.CardFolder, "playback.wav"), m_format);
            m_played = 0;
            m_clock.Restart();
            m_timer.Start();
        }

        public void Stop()
        {
            if (m_writer != null)
            {
                Output(true);
            }
        }

        /// <summary>
        /// Writes what is due by now; the file is closed at the end of the recording or when stopping.
        /// </summary>
        private void Output(bool stopping)
        {
            long due = (long)(m_clock.Elapsed.TotalSeconds * m_format.SampleRate) * m_format.Channels;
            int count = (int)Math.Min(m_samples.Length, due) - m_played;
            m_writer.WriteSamples(m_samples, m_played, count);
            m_played += count;
            m_writer.Flush();
            if (stopping || m_played == m_samples.Length)
            {
                m_timer.Stop();
                m_writer.Dispose();
                m_writer = null;
            }
        }
    }
}
