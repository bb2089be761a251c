using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutomaticGainController;
using NAudio.Wave;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutomaticGainController.Tests
{
    /// <summary>
    /// Writes stand-in sound cards and drives a shown Form1 as a user does.
    /// </summary>
    internal static class FormDriver
    {
        public const int Rate = 8000;
        private const BindingFlags AnyInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// A second of a sine tone, amplitude in parts of full scale.
        /// </summary>
        public static short[] Tone(double frequency, double amplitude)
        {
            return Enumerable.Range(0, Rate)
                .Select(t => (short)Math.Round(32767 * amplitude * Math.Sin(2 * Math.PI * frequency * t / Rate)))
                .ToArray();
        }

        /// <summary>
        /// Writes a card with one .wav file a channel, named "device/channel", and points SOUND_CARD at it.
        /// A channel without samples gets a file that is not a WAV.
        /// </summary>
        public static string NewCard(params (string name, short[] samples)[] channels)
        {
            string card = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            foreach (var channel in channels)
            {
                string file = Path.Combine(card, channel.name + ".wav");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                if (channel.samples == null)
                {
                    File.WriteAllText(file, "not a wav");
                    continue;
                }
                using (var writer = new WaveFileWriter(file, new WaveFormat(Rate, 16, 1)))
                {
                    writer.WriteSamples(channel.samples, 0, channel.samples.Length);
                }
            }
            Environment.SetEnvironmentVariable("SOUND_CARD", card);
            return card;
        }

        public static Form1 Open()
        {
            var form = new Form1();
            form.Show();
            Pump(100);
            return form;
        }

        public static void Pump(int milliseconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (clock.ElapsedMilliseconds < milliseconds);
        }

        public static T Get<T>(Form1 form, string field)
        {
            return (T)typeof(Form1).GetField(field, AnyInstance).GetValue(form);
        }

        public static AudioSoundRecorder.AudioSoundRecorder Recorder(Form1 form)
        {
            return Get<AudioSoundRecorder.AudioSoundRecorder>(form, "audioSoundRecorder1");
        }

        /// <summary>
        /// Moves a slider as the user's drag does: the value changes, then Scroll is raised.
        /// </summary>
        public static void Scroll(Form1 form, string trackBar, int value)
        {
            TrackBar bar = Get<TrackBar>(form, trackBar);
            bar.Value = value;
            typeof(TrackBar).GetMethod("OnScroll", AnyInstance).Invoke(bar, new object[] { EventArgs.Empty });
        }

        public static void Click(CheckBox box)
        {
            typeof(CheckBox).GetMethod("OnClick", AnyInstance).Invoke(box, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Runs the action and answers the message box it shows; returns the message.
        /// </summary>
        public static string AnswerMessageBox(Action action)
        {
            string message = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f is Form1 == false).ToList())
                    {
                        message = (string)box.GetType().GetField("msgbox_text", AnyInstance).GetValue(box);
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return message;
        }

        /// <summary>
        /// Records the chosen channel for the given time, clicking Start and the recording's Stop.
        /// </summary>
        public static short[] Record(Form1 form, int milliseconds)
        {
            form.buttonStartRecording.PerformClick();
            Pump(milliseconds);
            form.buttonStopRecording.PerformClick();
            return Recording(form);
        }

        public static short[] Recording(Form1 form)
        {
            return (short[])typeof(AudioSoundRecorder.RecordedSound).GetField("m_samples", AnyInstance).GetValue(Recorder(form).RecordedSound);
        }

        /// <summary>
        /// Asserts that the recording is the looped source, each sample multiplied by the factor.
        /// </summary>
        public static void AssertSourceTimes(short[] source, double factor, short[] recording)
        {
            Assert.Equal(recording.Select((sample, i) => (short)Math.Round(source[i % source.Length] * factor)), recording);
        }

        public static short[] ReadWav(string file)
        {
            using (var reader = new WaveFileReader(file))
            {
                byte[] bytes = new byte[reader.Length];
                short[] samples = new short[reader.Read(bytes, 0, bytes.Length) / 2];
                Buffer.BlockCopy(bytes, 0, samples, 0, samples.Length * 2);
                return samples;
            }
        }
    }
}
