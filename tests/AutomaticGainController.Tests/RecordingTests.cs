/*
 * Tests drive the recording form end to end: each builds a card holding one tone source, opens the
 * form, records, then checks button states, recording length and what playback wrote to the card's
 * playback.wav.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;
using static AutomaticGainController.Tests.FormDriver;

namespace AutomaticGainController.Tests
{
    public class RecordingTests
    {
        private static readonly short[] Source = Tone(440, 0.8);

        [Fact]
        public void StartAndStopRecordTheChannelTimesItsVolume()
        {
            NewCard(("A/Tone", Source));
            using (Form1 form = Open())
            {
                Scroll(form, "trackBarVolume1", 50);
                Stopwatch clock = Stopwatch.StartNew();
                form.buttonStartRecording.PerformClick();
                // While recording, only the Stop Recording button may be enabled.
                Assert.Equal(new[] { false, true, false, false }, new[] { form.buttonStartRecording.Enabled, form.buttonStopRecording.Enabled, form.buttonPlay.Enabled, form.buttonStop.Enabled });

                Pump(1200);
                form.buttonStopRecording.PerformClick();
                long milliseconds = clock.ElapsedMilliseconds;
                short[] recording = Recording(form);
                Assert.Equal(new[] { true, false, true, true }, new[] { form.buttonStartRecording.Enabled, form.buttonStopRecording.Enabled, form.buttonPlay.Enabled, form.buttonStop.Enabled });
                // The clock starts before the click and is read after stopping, so the recording
                // can't exceed the elapsed time; the lower bound allows 100 ms of it to go
                // uncaptured.
                Assert.InRange(recording.Length, (milliseconds - 100) * Rate / 1000, milliseconds * Rate / 1000);
                // The volume value 50 set above is checked as a factor of 0.5 on the source.
                AssertSourceTimes(Source, 0.5, recording);
            }
        }

        [Fact]
        public void PlayWritesTheRecordingToTheCardsOutput()
        {
            string card = NewCard(("A/Tone", Source));
            using (Form1 form = Open())
            {
                short[] recording = Record(form, 400);
                form.buttonPlay.PerformClick();
                Pump(200);
                // After 200 ms of a 400 ms recording, the file holds some but not all samples, so
                // playback is written out progressively.
                Assert.InRange(ReadWav(Path.Combine(card, "playback.wav")).Length, 1, recording.Length - 1);
                Pump(500);
                // By 700 ms in total, playback has finished and the file matches the recording
                // exactly.
                Assert.Equal(recording, ReadWav(Path.Combine(card, "playback.wav")));
            }
        }

        [Fact]
        public void StopPlaybackEndsItEarly()
        {
            string card = NewCard(("A/Tone", Source));
            using (Form1 form = Open())
            {
                short[] recording = Record(form, 600);
                form.buttonPlay.PerformClick();
                Pump(200);
                form.buttonStop.PerformClick();
                Pump(300);
                short[] played = ReadWav(Path.Combine(card, "playback.wav"));
                // Stopping around 200 ms in must leave between 100 and 400 ms of samples.
                Assert.InRange(played.Length, 100 * Rate / 1000, 400 * Rate / 1000);
                // What was played must be an unaltered prefix of the recording.
                Assert.Equal(recording.Take(played.Length), played);
            }
        }
    }
}
