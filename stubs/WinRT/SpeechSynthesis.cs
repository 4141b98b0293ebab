// Stand-in for the Windows Runtime speech API (Windows 10 only): Windows.Media.SpeechSynthesis,
// Windows.Storage.Streams' buffer and System.Runtime.InteropServices.WindowsRuntime's buffer extensions.
// Speaks through espeak-ng; the asynchronous calls are Tasks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SpeechStandIn;
using Windows.Storage.Streams;

namespace Windows.Media.SpeechSynthesis
{
    public enum VoiceGender
    {
        Male,
        Female
    }

    public sealed class VoiceInformation
    {
        internal VoiceInformation(string displayName, VoiceGender gender, string language)
        {
            DisplayName = displayName;
            Gender = gender;
            Language = language;
        }

        public string DisplayName { get; private set; }
        public VoiceGender Gender { get; private set; }
        public string Language { get; private set; }
    }

    public sealed class SpeechSynthesizerOptions
    {
        /// <summary>
        /// 0 to 1.
        /// </summary>
        public double AudioVolume { get; set; } = 1.0;

        /// <summary>
        /// 0.5 to 6; 1 is espeak-ng's 175 words a minute.
        /// </summary>
        public double SpeakingRate { get; set; } = 1.0;

        /// <summary>
        /// 0 to 2; 1 is espeak-ng's normal pitch.
        /// </summary>
        public double AudioPitch { get; set; } = 1.0;
    }

    public sealed class SpeechSynthesisStream : IDisposable
    {
        readonly byte[] _Data;
        ulong _Position;

        internal SpeechSynthesisStream(byte[] data)
        {
            _Data = data;
        }

        public ulong Size
        {
            get { return (ulong)_Data.Length; }
        }

        public Task<IBuffer> ReadAsync(IBuffer buffer, uint count, InputStreamOptions options)
        {
            // Windows reads into any IBuffer, but here only a buffer made by AsBuffer works, and
            // any other kind throws InvalidCastException at this cast.
            ByteBuffer target = (ByteBuffer)buffer;
            uint length = (uint)Math.Min(Math.Min(count, target.Capacity), Size - _Position);
            Array.Copy(_Data, (long)_Position, target.Bytes, 0, length);
            _Position += length;
            target.Length = length;
            return Task.FromResult<IBuffer>(target);
        }

        public void Dispose()
        {
        }
    }

    public sealed class SpeechSynthesizer : IDisposable
    {
        public SpeechSynthesizer()
        {
            Options = new SpeechSynthesizerOptions();
            Voice = DefaultVoice;
        }

        public SpeechSynthesizerOptions Options { get; private set; }
        public VoiceInformation Voice { get; set; }

        public static IReadOnlyList<VoiceInformation> AllVoices
        {
            get
            {
                return Espeak.Voices().Select(v => new VoiceInformation(v[0], v[2] == "F" ? VoiceGender.Female : VoiceGender.Male, v[1])).ToList();
            }
        }

        /// <summary>
        /// espeak-ng's American English voice, else its first English one.
        /// </summary>
        public static VoiceInformation DefaultVoice
        {
            get { return AllVoices.OrderByDescending(v => v.Language == "en-us").ThenByDescending(v => v.Language.StartsWith("en")).First(); }
        }

        public Task<SpeechSynthesisStream> SynthesizeTextToStreamAsync(string text)
        {
            int amplitude = (int)Math.Round(Options.AudioVolume * 100);
            // Windows takes SpeakingRate 6 as six times the normal speed, but here the rate is
            // capped at 450 words a minute, so every rate from about 2.57 up sounds the same. A
            // rate of 0.5 gives 87.5, which rounds to 88.
            int wordsPerMinute = (int)Math.Round(Math.Min(450, Math.Max(80, Options.SpeakingRate * 175)));
            int pitch = (int)Math.Round(Math.Min(99, Options.AudioPitch * 50));
            string voice = Voice == null ? null : Voice.Language;
            return Task.Run(() => new SpeechSynthesisStream(Espeak.Speak(text, amplitude, wordsPerMinute, pitch, voice)));
        }

        public void Dispose()
        {
        }
    }
}

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
        uint Capacity { get; }
        uint Length { get; set; }
    }

    public enum InputStreamOptions
    {
        None,
        Partial,
        ReadAhead
    }

    /// <summary>
    /// A buffer over a byte array, as WindowsRuntimeBufferExtensions.AsBuffer gives it.
    /// </summary>
    internal sealed class ByteBuffer : IBuffer
    {
        internal ByteBuffer(byte[] bytes)
        {
            Bytes = bytes;
        }

        internal byte[] Bytes { get; private set; }

        public uint Capacity
        {
            get { return (uint)Bytes.Length; }
        }

        public uint Length { get; set; }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    public static class WindowsRuntimeBufferExtensions
    {
        public static IBuffer AsBuffer(this byte[] source)
        {
            return new ByteBuffer(source) { Length = (uint)source.Length };
        }

        public static byte[] ToArray(this IBuffer source)
        {
            ByteBuffer buffer = (ByteBuffer)source;
            byte[] bytes = new byte[buffer.Length];
            Array.Copy(buffer.Bytes, bytes, bytes.Length);
            return bytes;
        }
    }
}
