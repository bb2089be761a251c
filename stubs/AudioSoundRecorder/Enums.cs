// Replacement for the recording control that Form1 uses: its enums, encoding settings and event arguments.
using System;

namespace AudioSoundRecorder
{
    public enum enumErrorCodes
    {
        errNoErrors,
        errInvalidDevice,
        errInvalidChannel,
        errInvalidVolume,
        errDeviceNotAccessible
    }

    /// <summary>
    /// Only PCM is recorded.
    /// </summary>
    public enum enumEncodingFormats
    {
        e_PCM
    }

    public enum enumAacEncodeModes { }

    public enum enumMp3EncodeModes { }

    public enum enumMp3EncodePresets { }

    public enum enumOggEncodeModes { }

    public enum enumWmaEncodeModes { }

    public class EncodeFormats
    {
        public enumEncodingFormats ForRecording { get; set; }
    }

    public class RecordingStoppedEventArgs : EventArgs
    {
    }
}
