/*
 * Records each of two tone channels through a shown Form1 and reads the VU meter, waveform and
 * spectrum pictures back pixel by pixel. Each display must match the tone's amplitude or frequency
 * within a small margin. Across the two channels, the louder and higher one must give the taller
 * bar and the spectrum peak further right.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static AutomaticGainController.Tests.FormDriver;

namespace AutomaticGainController.Tests
{
    public class DisplayTests
    {
        /// <summary>
        /// The rows of each column of the picture that are drawn, that is not black.
        /// </summary>
        private static int[][] DrawnRows(PictureBox picture)
        {
            var bitmap = (Bitmap)picture.Image;
            return Enumerable.Range(0, bitmap.Width)
                .Select(x => Enumerable.Range(0, bitmap.Height).Where(y => bitmap.GetPixel(x, y).ToArgb() != Color.Black.ToArgb()).ToArray())
                .ToArray();
        }

        [Fact]
        public void WhileRecordingTheDisplaysShowTheInput()
        {
            double[] amplitudes = { 0.3, 0.9 };
            int[] frequencies = { 500, 2000 };
            NewCard(("A/Bass", Tone(frequencies[0], amplitudes[0])), ("A/Treble", Tone(frequencies[1], amplitudes[1])));
            using (Form1 form = Open())
            {
                var vuBars = new int[2];
                var spectrumPeaks = new int[2];
                for (int channel = 0; channel < 2; channel++)
                {
                    form.comboInputChannels.SelectedIndex = channel;
                    form.buttonStartRecording.PerformClick();
                    Pump(300);
                    vuBars[channel] = DrawnRows(form.Picture1)[form.Picture1.ClientSize.Width / 2].Length;
                    // At volume 100 the block's level is the amplitude in %, so the bar covers
                    // that share of the height.
                    Assert.InRange(vuBars[channel], form.Picture1.ClientSize.Height * amplitudes[channel] - 2, form.Picture1.ClientSize.Height * amplitudes[channel] + 2);

                    double middle = (form.Picture2.ClientSize.Height - 1) / 2.0;
                    double highest = DrawnRows(form.Picture2).SelectMany(rows => rows).Min();
                    // The topmost drawn row is the tone's positive peak, which sits amplitude ×
                    // middle above the middle line.
                    Assert.InRange(middle - highest, middle * amplitudes[channel] - 2, middle * amplitudes[channel] + 2);

                    int[] bars = DrawnRows(form.Picture3).Select(rows => rows.Length).ToArray();
                    spectrumPeaks[channel] = System.Array.IndexOf(bars, bars.Max());
                    // At 8000 Hz the spectrum spans 0 to 4000 Hz across the width. So 500 Hz peaks
                    // an eighth of the way across, and 2000 Hz peaks halfway.
                    Assert.InRange(spectrumPeaks[channel] / (double)bars.Length, frequencies[channel] / 4000.0 - 0.02, frequencies[channel] / 4000.0 + 0.02);
                    form.buttonStopRecording.PerformClick();
                }
                Assert.True(vuBars[1] > vuBars[0]);
                Assert.True(spectrumPeaks[1] > spectrumPeaks[0]);
            }
        }
    }
}
