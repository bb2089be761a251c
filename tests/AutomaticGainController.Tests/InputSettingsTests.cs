using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static AutomaticGainController.Tests.FormDriver;

namespace AutomaticGainController.Tests
{
    public class InputSettingsTests
    {
        [Fact]
        public void StartShowsTheCardAndTheControllerSettings()
        {
            NewCard(("Line In/Loud", Tone(440, 0.9)), ("Line In/Quiet", Tone(440, 0.1)), ("Microphone/Voice", Tone(880, 0.5)));
            using (Form1 form = Open())
            {
                Assert.Equal(new[] { "Line In", "Microphone" }, form.comboInputDevices.Items.Cast<string>());
                Assert.Equal(0, form.comboInputDevices.SelectedIndex);
                Assert.Equal(new[] { "Loud", "Quiet" }, form.comboInputChannels.Items.Cast<string>());
                Assert.Equal(0, form.comboInputChannels.SelectedIndex);
                Assert.Equal(100, Get<TrackBar>(form, "trackBarVolume1").Value);
                Assert.Equal(new[] { 50, 10, 50, 100 }, new[] { "trackBarTarget", "trackBarQuiet", "trackBarRate", "trackBarGain" }.Select(bar => Get<TrackBar>(form, bar).Value));
                Assert.Equal(new[] { "50 %", "10 %", "50 %", "100 %" }, new[] { form.LabelTarget, form.LabelQuiet, form.LabelRate, form.LabelGain }.Select(label => label.Text));
                Assert.True(form.Timer1.Enabled);
            }
        }

        [Fact]
        public void WithoutADeviceTheMessageIsShownAndTheFormCloses()
        {
            // An empty SOUND_CARD makes the card list no devices.
            Environment.SetEnvironmentVariable("SOUND_CARD", "");
            var form = new Form1();
            // AnswerMessageBox closes the message box from a timer while Show runs, and returns
            // the box's text.
            string message = AnswerMessageBox(() => form.Show());
            Pump(100);
            Assert.StartsWith("No input device detected", message);
            // The test never disposes the form, so IsDisposed shows that the form closed itself
            // after the message.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ChoosingADeviceListsItsChannelsOrGoesBackFromAnInaccessibleOne()
        {
            // NewCard writes text instead of a WAV for C's channel, so the test expects device C
            // to be reported not accessible.
            NewCard(("A/One", Tone(440, 0.5)), ("B/Left", Tone(440, 0.5)), ("B/Right", Tone(440, 0.5)), ("C/Broken", null));
            using (Form1 form = Open())
            {
                form.comboInputDevices.SelectedIndex = 1;
                Assert.Equal(new[] { "Left", "Right" }, form.comboInputChannels.Items.Cast<string>());
                Assert.Equal(0, form.comboInputChannels.SelectedIndex);
                Assert.Equal(100, Get<TrackBar>(form, "trackBarVolume1").Value);

                string message = AnswerMessageBox(() => form.comboInputDevices.SelectedIndex = 2);
                Assert.Equal("The selected device is not accessible", message);
                Assert.Equal(1, form.comboInputDevices.SelectedIndex);
                Assert.Equal(new[] { "Left", "Right" }, form.comboInputChannels.Items.Cast<string>());
            }
        }

        [Fact]
        public void ChoosingAChannelMakesItTheDefaultAndShowsItsVolume()
        {
            NewCard(("A/One", Tone(440, 0.5)), ("A/Two", Tone(440, 0.5)), ("B/Three", Tone(440, 0.5)));
            using (Form1 form = Open())
            {
                Scroll(form, "trackBarVolume1", 40);
                form.comboInputChannels.SelectedIndex = 1;
                // Channel Two was never changed, so the slider shows its volume 100, not the 40
                // set on One.
                Assert.Equal(100, Get<TrackBar>(form, "trackBarVolume1").Value);

                form.comboInputDevices.SelectedIndex = 1;
                form.comboInputDevices.SelectedIndex = 0;
                // Choosing Two is expected to make it A's default, so returning to A must select
                // it rather than the first channel.
                Assert.Equal(1, form.comboInputChannels.SelectedIndex);
                form.comboInputChannels.SelectedIndex = 0;
                // Volumes are kept per channel, so One still shows its 40.
                Assert.Equal(40, Get<TrackBar>(form, "trackBarVolume1").Value);
            }
        }

        [Fact]
        public void MovingTheVolumeSliderSetsTheChannelsVolume()
        {
            NewCard(("A/One", Tone(440, 0.5)), ("A/Two", Tone(440, 0.5)));
            using (Form1 form = Open())
            {
                Scroll(form, "trackBarVolume1", 30);
                // The form's timers tick while nothing is recording, and afterwards the slider
                // must still read 30.
                Pump(300);
                Assert.Equal(30, Recorder(form).GetInputDeviceChannelVolume(0, 0));
                // Only the selected channel's volume changes; Two keeps its 100.
                Assert.Equal(100, Recorder(form).GetInputDeviceChannelVolume(0, 1));
                Assert.Equal(30, Get<TrackBar>(form, "trackBarVolume1").Value);
            }
        }
    }
}
