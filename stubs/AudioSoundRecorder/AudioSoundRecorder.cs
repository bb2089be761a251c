// Replacement for the recording control that Form1 uses. It records from an input channel of the
// stand-in sound card (SoundCard.cs) in real time, through the automatic gain controller, draws each
// block on its displays and keeps the recording as RecordedSound. It shows nothing at run time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using NAudio.Wave;

namespace AudioSoundRecorder
{
    public class AudioSoundRecorder : Control
    {
        private List<InputDevice> m_devices = new List<InputDevice>();

        private readonly Timer m_captureTimer = new Timer { Interval = 20 };
        private readonly Stopwatch m_clock = new Stopwatch();
        private short[] m_source;
        private WaveFormat m_format;
        private List<short> m_recorded;
        private short[] m_volumes;
        private short m_channel;

        private bool m_autoGainEnabled;
        private short m_target = 50;
        private short m_quiet = 10;
        private short m_rate = 50;
        private short m_gain = 100;

        public AudioSoundRecorder()
        {
            Visible = false;
            m_captureTimer.Tick += (sender, e) => CaptureBlock();
        }

        public event EventHandler RecordingStarted;
        public event EventHandler<RecordingStoppedEventArgs> RecordingStopped;

        #region settings

        public EncodeFormats EncodeFormats { get; } = new EncodeFormats();

        public enumEncodingFormats EncodeFormatForRecording
        {
            get { return EncodeFormats.ForRecording; }
            set { EncodeFormats.ForRecording = value; }
        }

        public enumEncodingFormats EncodeFormatForCdRipping { get; set; }
        public enumEncodingFormats EncodeFormatForExporting { get; set; }
        public string EncodeAacCustomString { get; set; }
        public enumAacEncodeModes EncodeAacMode { get; set; }
        public float EncodeAacQuality { get; set; }
        public bool EncodeAacWrapInMP4 { get; set; }
        public int EncodeMp3ABR { get; set; }
        public int EncodeMp3CBR { get; set; }
        public string EncodeMp3CustomString { get; set; }
        public bool EncodeMp3Downmix { get; set; }
        public enumMp3EncodeModes EncodeMp3Mode { get; set; }
        public enumMp3EncodePresets EncodeMp3Presets { get; set; }
        public int EncodeOggBitrate { get; set; }
        public string EncodeOggCustomString { get; set; }
        public bool EncodeOggDownmix { get; set; }
        public enumOggEncodeModes EncodeOggMode { get; set; }
        public float EncodeOggQuality { get; set; }
        public int EncodeOggResampleFreq { get; set; }
        public int EncodeWmaCBR { get; set; }
        public enumWmaEncodeModes EncodeWmaMode { get; set; }
        public int EncodeWmaVBRQuality { get; set; }
        public int SilenceThreshold { get; set; }

        #endregion

        public RecordedSound RecordedSound { get; } = new RecordedSound();
        public DisplayVUMeter DisplayVUMeter { get; } = new DisplayVUMeter();
        public DisplayWaveform DisplayWaveform { get; } = new DisplayWaveform();
        public DisplaySpectrum DisplaySpectrum { get; } = new DisplaySpectrum();

        #region input devices

        public int GetInputDevicesCount()
        {
            return InputDevice.DeviceFolders().Length;
        }

        public void InitRecordingSystem()
        {
            m_devices = InputDevice.DeviceFolders().Select(folder => new InputDevice(folder)).ToList();
        }

        public string GetInputDeviceDesc(short device)
        {
            return m_devices[device].Desc;
        }

        public short GetInputDeviceChannelsCount(short device)
        {
            return (short)m_devices[device].ChannelFiles.Length;
        }

        public string GetInputDeviceChannelDesc(short device, short channel)
        {
            return System.IO.Path.GetFileNameWithoutExtension(m_devices[device].ChannelFiles[channel]);
        }

        public short GetInputDeviceChannelDefault(short device)
        {
            return m_devices[device].DefaultChannel;
        }

        public enumErrorCodes VerifyDirectSoundInputDevice(short device)
        {
            if (device < 0 || device >= m_devices.Count)
            {
                return enumErrorCodes.errInvalidDevice;
            }
            for (int channel = 0; channel < m_devices[device].ChannelFiles.Length; channel++)
            {
                if (m_devices[device].ReadChannel(channel, out _) == null)
                {
                    return enumErrorCodes.errDeviceNotAccessible;
                }
            }
            return enumErrorCodes.errNoErrors;
        }

        public enumErrorCodes SetInputDeviceChannelDefault(short device, short channel)
        {
            enumErrorCodes error = CheckChannel(device, channel);
            if (error == enumErrorCodes.errNoErrors)
            {
                m_devices[device].DefaultChannel = channel;
            }
            return error;
        }

        public short GetInputDeviceChannelVolume(short device, short channel)
        {
            return CheckChannel(device, channel) == enumErrorCodes.errNoErrors ? m_devices[device].Volumes[channel] : (short)-1;
        }

        public enumErrorCodes SetInputDeviceChannelVolume(short device, short channel, short volume)
        {
            enumErrorCodes error = CheckChannel(device, channel);
            if (error == enumErrorCodes.errNoErrors && (volume < 0 || volume > 100))
            {
                error = enumErrorCodes.errInvalidVolume;
            }
            if (error == enumErrorCodes.errNoErrors)
            {
                m_devices[device].Volumes[channel] = volume;
            }
            return error;
        }

        private enumErrorCodes CheckChannel(short device, short channel)
        {
            if (device < 0 || device >= m_devices.Count)
            {
                return enumErrorCodes.errInvalidDevice;
            }
            if (channel < 0 || channel >= m_devices[device].ChannelFiles.Length)
            {
                return enumErrorCodes.errInvalidChannel;
            }
            return enumErrorCodes.errNoErrors;
        }

        #endregion

        #region automatic gain controller

        public void GetAutoGainControllerSettings(ref short target, ref short quiet, ref short rate, ref short gain)
        {
            target = m_target;
            quiet = m_quiet;
            rate = m_rate;
            gain = m_gain;
        }

        public void SetAutoGainControllerSettings(short target, short quiet, short rate, short gain)
        {
            m_target = target;
            m_quiet = quiet;
            m_rate = rate;
            m_gain = gain;
        }

        public void EnableAutoGainController(bool enable)
        {
            m_autoGainEnabled = enable;
        }

        #endregion

        #region recording

        /// <summary>
        /// Records the channel into memory; the stand-in card delivers the samples of the channel's file
        /// at its own rate, from its start again at its end.
        /// </summary>
        public enumErrorCodes StartFromDirectSoundDevice(short device, short channel, string fileName)
        {
            enumErrorCodes error = CheckChannel(device, channel);
            if (error != enumErrorCodes.errNoErrors)
            {
                return error;
            }
            m_source = m_devices[device].ReadChannel(channel, out m_format);
            if (m_source == null)
            {
                return enumErrorCodes.errDeviceNotAccessible;
            }
            m_volumes = m_devices[device].Volumes;
            m_channel = channel;
            m_recorded = new List<short>();
            m_clock.Restart();
            m_captureTimer.Start();
            RecordingStarted?.Invoke(this, EventArgs.Empty);
            return enumErrorCodes.errNoErrors;
        }

        public void Stop()
        {
            if (!m_captureTimer.Enabled)
            {
                return;
            }
            CaptureBlock();
            m_captureTimer.Stop();
            RecordedSound.Load(m_format, m_recorded.ToArray());
            RecordingStopped?.Invoke(this, new RecordingStoppedEventArgs());
        }

        /// <summary>
        /// Takes the block of samples that the card delivered since the last call, applies the volume and
        /// the automatic gain controller, and draws the block on the displays.
        /// </summary>
        private void CaptureBlock()
        {
            long due = (long)(m_clock.Elapsed.TotalSeconds * m_format.SampleRate) * m_format.Channels;
            int count = (int)(due - m_recorded.Count);
            if (count <= 0)
            {
                return;
            }
            short volume = m_volumes[m_channel];
            double factor = volume / 100.0 * (m_autoGainEnabled ? m_gain / 100.0 : 1);
            short[] block = new short[count];
            int peak = 0;
            for (int i = 0; i < count; i++)
            {
                double sample = Math.Round(m_source[(m_recorded.Count + i) % m_source.Length] * factor);
                block[i] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, sample));
                peak = Math.Max(peak, Math.Abs((int)block[i]));
            }
            m_recorded.AddRange(block);

            // The block's level is its peak in % of full scale
            double level = peak * 100.0 / 32768;
            if (m_autoGainEnabled && level > m_quiet)
            {
                double wanted = volume + (volume * m_target / level - volume) * m_rate / 100;
                m_volumes[m_channel] = (short)Math.Max(0, Math.Min(100, Math.Round(wanted)));
            }
            DisplayVUMeter.Draw(block, level);
            DisplayWaveform.Draw(block, level);
            DisplaySpectrum.Draw(block, level);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_captureTimer.Dispose();
                RecordedSound.Stop();
            }
            base.Dispose(disposing);
        }
    }
}
