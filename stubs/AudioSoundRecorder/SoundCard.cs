// Stand-in for the sound card, part of the replacement for the recording control that Form1 uses.
// The card is the folder named by the environment variable SOUND_CARD: each subfolder is an input
// device, each .wav file in it one of that device's input channels, both in ordinal name order.
// Playback goes to the file playback.wav at the top of that folder.
using System;
using System.IO;
using System.Linq;
using NAudio.Wave;

namespace AudioSoundRecorder
{
    internal class InputDevice
    {
        public readonly string Desc;
        public readonly string[] ChannelFiles;
        public readonly short[] Volumes;
        public short DefaultChannel;

        public InputDevice(string folder)
        {
            Desc = Path.GetFileName(folder);
            ChannelFiles = Directory.GetFiles(folder, "*.wav");
            Array.Sort(ChannelFiles, StringComparer.Ordinal);
            Volumes = Enumerable.Repeat((short)100, ChannelFiles.Length).ToArray();
            DefaultChannel = (short)(ChannelFiles.Length > 0 ? 0 : -1);
        }

        public static string CardFolder
        {
            get { return Environment.GetEnvironmentVariable("SOUND_CARD"); }
        }

        public static string[] DeviceFolders()
        {
            if (string.IsNullOrEmpty(CardFolder) || !Directory.Exists(CardFolder))
            {
                return new string[0];
            }
            string[] folders = Directory.GetDirectories(CardFolder);
            Array.Sort(folders, StringComparer.Ordinal);
            return folders;
        }

        /// <summary>
        /// Reads the samples of a channel, or returns null where its file is not a 16-bit PCM WAV.
        /// </summary>
        public short[] ReadChannel(int channel, out WaveFormat format)
        {
            format = null;
            try
            {
                using (var reader = new WaveFileReader(ChannelFiles[channel]))
                {
                    if (reader.WaveFormat.Encoding != WaveFormatEncoding.Pcm || reader.WaveFormat.BitsPerSample != 16)
                    {
                        return null;
                    }
                    byte[] bytes = new byte[reader.Length];
                    short[] samples = new short[reader.Read(bytes, 0, bytes.Length) / 2];
                    Buffer.BlockCopy(bytes, 0, samples, 0, samples.Length * 2);
                    format = reader.WaveFormat;
                    return samples;
                }
            }
            catch (Exception e) when (e is FormatException || e is IOException)
            {
                return null;
            }
        }
    }
}
