/*
 * Drives a shown Form1 through FormDriver on a one-channel card holding one sine tone and checks
 * what the automatic gain controller does to the channel volume and to the recording. While the
 * controller is enabled, gain multiplies the samples. Each captured block whose peak level is
 * above quiet then moves the volume rate % of the way toward volume × target ÷ level.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static AutomaticGainController.Tests.FormDriver;

namespace AutomaticGainController.Tests
{
    public class AutoGainControllerTests
    {
        private static short Volume(Form1 form)
        {
            return Recorder(form).GetInputDeviceChannelVolume(0, 0);
        }

        [Fact]
        public void EnabledBoxTurnsTheControllerAndItsGainOnAndOff()
        {
            short[] source = Tone(440, 0.4);
            NewCard(("A/Tone", source));
            using (Form1 form = Open())
            {
                Scroll(form, "trackBarVolume1", 25);
                Scroll(form, "trackBarGain", 200);
                Scroll(form, "trackBarRate", 0);
                // The test expects the controller off at first, so the factor is volume 25 %
                // alone. After the click it is 25 % × gain 200 % = 0.5, then 0.25 again; rate 0
                // keeps the volume at 25.
                foreach (double factor in new[] { 0.25, 0.5, 0.25 })
                {
                    short[] recording = Record(form, 300);
                    AssertSourceTimes(source, factor, recording);
                    Assert.Equal(25, Volume(form));
                    Click(form.CheckEnabled);
                }
            }
        }

        [Fact]
        public void EachSliderSendsAllFourSettingsAndShowsItsValue()
        {
            NewCard(("A/Tone", Tone(440, 0.4)));
            using (Form1 form = Open())
            {
                var moves = new[] { ("trackBarTarget", form.LabelTarget, 70), ("trackBarQuiet", form.LabelQuiet, 20), ("trackBarRate", form.LabelRate, 30), ("trackBarGain", form.LabelGain, 250) };
                // These are the defaults. Each move changes one entry, and the other entries must
                // keep their earlier values.
                var expected = new short[] { 50, 10, 50, 100 };
                for (int i = 0; i < moves.Length; i++)
                {
                    Scroll(form, moves[i].Item1, moves[i].Item3);
                    expected[i] = (short)moves[i].Item3;
                    short target = 0, quiet = 0, rate = 0, gain = 0;
                    Recorder(form).GetAutoGainControllerSettings(ref target, ref quiet, ref rate, ref gain);
                    Assert.Equal(expected, new[] { target, quiet, rate, gain });
                    Assert.Equal(moves[i].Item3 + " %", moves[i].Item2.Text);
                }
            }
        }

        [Fact]
        public void ALoudChannelIsBroughtDownToTheTarget()
        {
            NewCard(("A/Tone", Tone(440, 0.8)));
            using (Form1 form = Open())
            {
                Click(form.CheckEnabled);
                // Here volume × target ÷ level is always 62.5, so at rate 50 each block halves the
                // gap: 100, 81, 72, 67, 65, 64, 63, then 63 stays.
                short[] recording = Record(form, 600);
                // Lets the form's message loop run after stopping, before the slider is compared
                // with the volume.
                Pump(150);
                // 0.8 of full scale at volume v peaks at 0.8 v %, which is the target of 50 % at v = 62.5
                Assert.InRange(Volume(form), 60, 65);
                Assert.Equal(Volume(form), Get<TrackBar>(form, "trackBarVolume1").Value);
                // The last 400 samples are 50 ms at 8000 Hz, and they should peak near 0.8 × 62.5
                // % = 50 % of full scale.
                Assert.InRange(recording.Skip(recording.Length - 400).Max() / 32768.0, 0.47, 0.53);
            }
        }

        [Fact]
        public void AChannelBelowQuietKeepsItsVolume()
        {
            NewCard(("A/Tone", Tone(440, 0.08)));
            using (Form1 form = Open())
            {
                Scroll(form, "trackBarVolume1", 90);
                Click(form.CheckEnabled);
                Record(form, 300);
                // The level is 0.08 × 90 % = 7.2 %, below quiet at 10 %, so no block changes the
                // volume.
                Assert.Equal(90, Volume(form));
            }
        }

        [Fact]
        public void AQuietChannelWithGainRaisedIsBroughtUp()
        {
            NewCard(("A/Tone", Tone(440, 0.2)));
            using (Form1 form = Open())
            {
                Scroll(form, "trackBarVolume1", 30);
                Scroll(form, "trackBarGain", 200);
                Click(form.CheckEnabled);
                // The first level is 0.2 × 30 % × 200 % = 12 %, and the goal is always 125. So the
                // volume goes to 30 + (125 − 30) ÷ 2 = 77.5, rounded to 78, then to 101.5, which
                // is clamped to 100.
                Record(form, 400);
                // At full volume the channel peaks at 40 %, still below the target: the volume stops at 100
                Assert.Equal(100, Volume(form));
            }
        }
    }
}
