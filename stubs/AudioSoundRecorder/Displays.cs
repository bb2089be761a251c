// Replacement for the recording control that Form1 uses: its VU meter, waveform and spectrum displays.
// Each draws the latest recorded block into a bitmap shown as the image of the picture box it is
// attached to, on a black background.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NAudio.Dsp;

namespace AudioSoundRecorder
{
    public abstract class Display
    {
        private PictureBox m_picture;
        private bool m_shown;

        public void Create(IntPtr handle)
        {
            m_picture = (PictureBox)Control.FromHandle(handle);
        }

        public void Show(bool show)
        {
            m_shown = show;
            if (!show)
            {
                m_picture.Image = null;
            }
        }

        internal void Draw(short[] block, double level)
        {
            if (!m_shown)
            {
                return;
            }
            var bitmap = new Bitmap(m_picture.ClientSize.Width, m_picture.ClientSize.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.Black);
                Draw(graphics, bitmap.Width, bitmap.Height, block, level);
            }
            Image previous = m_picture.Image;
            m_picture.Image = bitmap;
            previous?.Dispose();
        }

        protected abstract void Draw(Graphics graphics, int width, int height, short[] block, double level);
    }

    /// <summary>
    /// A bar rising from the bottom to the block's level.
    /// </summary>
    public class DisplayVUMeter : Display
    {
        protected override void Draw(Graphics graphics, int width, int height, short[] block, double level)
        {
            int bar = (int)Math.Round(height * Math.Min(level, 100) / 100);
            graphics.FillRectangle(Brushes.Lime, 0, height - bar, width, bar);
        }
    }

    /// <summary>
    /// The block's samples as a line across the width, silence on the middle line.
    /// </summary>
    public class DisplayWaveform : Display
    {
        protected override void Draw(Graphics graphics, int width, int height, short[] block, double level)
        {
            PointF[] points = Enumerable.Range(0, width)
                .Select(x => new PointF(x, (height - 1) / 2f * (1 - block[x * block.Length / width] / 32768f)))
                .ToArray();
            graphics.DrawLines(Pens.Yellow, points);
        }
    }

    /// <summary>
    /// The magnitudes of an FFT of the latest samples as bars across the width, low frequencies on the left.
    /// </summary>
    public class DisplaySpectrum : Display
    {
        private const int FftExponent = 8;
        private readonly short[] m_latest = new short[1 << FftExponent];

        protected override void Draw(Graphics graphics, int width, int height, short[] block, double level)
        {
            int kept = Math.Max(0, m_latest.Length - block.Length);
            Array.Copy(m_latest, m_latest.Length - kept, m_latest, 0, kept);
            Array.Copy(block, block.Length - (m_latest.Length - kept), m_latest, kept, m_latest.Length - kept);

            Complex[] data = m_latest.Select(sample => new Complex { X = sample / 32768f }).ToArray();
            FastFourierTransform.FFT(true, FftExponent, data);
            int bins = data.Length / 2;
            float barWidth = (float)width / bins;
            for (int bin = 0; bin < bins; bin++)
            {
                // A full-scale sine gives a magnitude of 0.5, drawn at full height
                double magnitude = 2 * Math.Sqrt(data[bin].X * data[bin].X + data[bin].Y * data[bin].Y);
                float bar = (float)(height * Math.Min(magnitude, 1));
                graphics.FillRectangle(Brushes.Cyan, bin * barWidth, height - bar, barWidth, bar);
            }
        }
    }
}
