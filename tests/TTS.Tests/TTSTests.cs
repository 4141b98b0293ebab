/*
 * Calls the TTS extension's static functions the way the game engine would, after the static
 * constructor has registered four callbacks that stand in for the host's event and map functions.
 * The callbacks store each created map in Maps, where the list index is the map id, and each event
 * type in Events. They also set Performed, so a test can wait for an asynchronous result. Test
 * parallelization is turned off for the whole assembly because these lists, the extension's
 * volume, rate and pitch, and the registry value are shared. WavSeconds checks the WAV header of
 * each result and works out its length.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TTS.Tests
{
    /// <summary>
    /// The extension's functions as the game engine's runtime calls them.
    /// </summary>
    public class TTSTests
    {
        /// <summary>
        /// These delegate signatures match the host functions the extension calls. Pointer turns
        /// each one into the extension's own nested delegate type.
        /// </summary>
        delegate void EventPerformAsync(int map, int eventType);
        delegate int DsMapCreate(int n);
        delegate bool DsMapAddDouble(int map, string key, double value);
        delegate bool DsMapAddString(int map, string key, string value);

        /// <summary>
        /// A map's position in this list is the id handed back to the extension, so maps are only
        /// added, never removed.
        /// </summary>
        static readonly List<Dictionary<string, object>> Maps = new List<Dictionary<string, object>>();
        static readonly List<int> Events = new List<int>();
        /// <summary>
        /// An AutoResetEvent resets after one successful wait, so each WaitOne needs a new event
        /// callback.
        /// </summary>
        static readonly AutoResetEvent Performed = new AutoResetEvent(false);
        /// <summary>
        /// These references keep the delegates alive; a function pointer made from a delegate is
        /// valid only while the delegate has not been collected.
        /// </summary>
        static readonly List<Delegate> Registered = new List<Delegate>();

        static unsafe TTSTests()
        {
            EventPerformAsync perform = (map, eventType) => { Events.Add(eventType); Performed.Set(); };
            // The lock guards adding a map and reading its index, since the extension may call
            // this from another thread. Count - 1 is the index of the map just added.
            DsMapCreate create = n => { lock (Maps) { Maps.Add(new Dictionary<string, object>()); return Maps.Count - 1; } };
            DsMapAddDouble addDouble = (map, key, value) => { Maps[map][key] = value; return true; };
            DsMapAddString addString = (map, key, value) => { Maps[map][key] = value; return true; };
            global::TTS.TTS.RegisterCallbacks(Pointer(perform, "GmlEventPreformAsyncDelegate"), Pointer(create, "GmlDsMapCreateDelegate"),
                Pointer(addDouble, "GmlDsMapAddDoubleDelegate"), Pointer(addString, "GmlDsMapAddStringDelegate"));
        }

        /// <summary>
        /// Mono gives back the delegate behind a pointer that it made, so it is made of the
        /// extension's own delegate type.
        /// </summary>
        static unsafe char* Pointer(Delegate function, string extensionDelegate)
        {
            // The nested type is looked up by name among the non-public members. If the name is
            // not found the type is null, and CreateDelegate throws.
            Type type = typeof(global::TTS.TTS).GetNestedType(extensionDelegate, BindingFlags.NonPublic);
            Delegate typed = Delegate.CreateDelegate(type, function.Target, function.Method);
            Registered.Add(typed);
            // RegisterCallbacks takes each pointer as a char*, so the IntPtr is cast to that type.
            return (char*)Marshal.GetFunctionPointerForDelegate(typed);
        }

        /// <summary>
        /// The length in seconds of a PCM WAV, read from its header.
        /// </summary>
        static double WavSeconds(string base64)
        {
            byte[] wav = Convert.FromBase64String(base64);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(wav, 0, 4));
            Assert.Equal("WAVE", Encoding.ASCII.GetString(wav, 8, 4));
            // A RIFF file's size field at offset 4 counts every byte after the first eight, so it
            // must equal the length minus 8.
            Assert.Equal(wav.Length - 8, BitConverter.ToInt32(wav, 4));
            int byteRate = BitConverter.ToInt32(wav, 28);
            // This assumes a 44-byte header with the byte rate at offset 28. For example, a byte
            // rate of 32,000 and a length of 32,044 bytes give 1.0 second.
            return (wav.Length - 44) / (double)byteRate;
        }

        [Fact]
        public void SpeakGivesTheWavOfTheText()
        {
            double shortText = WavSeconds(global::TTS.TTS.speak("Hello.", ""));
            double longText = WavSeconds(global::TTS.TTS.speak("Hello, this sentence is a good deal longer than the first one.", ""));

            Assert.True(shortText > 0.2);
            Assert.True(longText > 2 * shortText);
            // Passing "German" as the second argument must give different audio bytes than passing
            // the empty string.
            Assert.NotEqual(global::TTS.TTS.speak("Hello.", ""), global::TTS.TTS.speak("Hello.", "German"));
        }

        [Fact]
        public void AnAssemblyThatIsNotEmbeddedIsLeftToTheRuntime()
        {
            // Calling the extension once first sets up whatever it needs when its class is first
            // used. After that, a missing assembly must still fail with FileNotFoundException.
            global::TTS.TTS.getVolume();

            Assert.Throws<System.IO.FileNotFoundException>(() => Assembly.Load("No.Such.Assembly"));
        }

        [Fact]
        public async System.Threading.Tasks.Task SpeakUWPGivesTheWavOfTheText()
        {
            double shortText = WavSeconds(await global::TTS.TTS.speakUWP("Hello.", ""));
            double longText = WavSeconds(await global::TTS.TTS.speakUWP("Hello, this sentence is a good deal longer than the first one.", ""));

            Assert.True(shortText > 0.2);
            Assert.True(longText > 2 * shortText);
        }

        [Theory]
        [InlineData("Windows 10 Pro", "UWP")]
        [InlineData("Windows 7 Professional", "DOTNET")]
        public void SpeakAsyncHandsTheHostAMapOfTheResult(string productName, string engine)
        {
            // The ProductName value under HKLM decides the engine, as the inline data show:
            // "Windows 10 Pro" gives UWP and "Windows 7 Professional" gives DOTNET. Writing it
            // needs rights to HKLM.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion"))
                key.SetValue("ProductName", productName);
            // The count is taken before the call, so the first map the call creates is found at
            // this index.
            int maps = Maps.Count;

            string id = global::TTS.TTS.speakAsync("Good morning.", "");

            // Waits up to 60 seconds for the event callback that speakAsync's background work
            // makes.
            Assert.True(Performed.WaitOne(TimeSpan.FromSeconds(60)));
            Assert.Equal(75, Events[Events.Count - 1]);
            Dictionary<string, object> map = Maps[maps];
            Assert.Equal("tts_pc", map["type"]);
            Assert.Equal(engine, map["engine"]);
            Assert.Equal(id, map["id"]);
            // The extension adds the status through the string callback, so it arrives as "0", not
            // 0.0.
            Assert.Equal("0", map["tts_pc_status"]);
            Assert.Equal("Good morning.", map["tts_pc_string"]);
            Assert.True(WavSeconds((string)map["data"]) > 0.2);
        }

        [Fact]
        public void SettersClampToTheirRanges()
        {
            // Each setter returns the value after clamping: volume to 0–1, rate to 0.5–6, and
            // pitch to 0–2.
            Assert.Equal(1.0, global::TTS.TTS.setVolume(2.5));
            Assert.Equal(0.0, global::TTS.TTS.setVolume(-1));
            Assert.Equal(6.0, global::TTS.TTS.setRate(9));
            Assert.Equal(0.5, global::TTS.TTS.setRate(0.1));
            Assert.Equal(2.0, global::TTS.TTS.setPitch(3));
            Assert.Equal(0.0, global::TTS.TTS.setPitch(-2));
            // A value inside the range is kept as given and read back unchanged.
            Assert.Equal(0.7, global::TTS.TTS.setVolume(0.7));
            Assert.Equal(0.7, global::TTS.TTS.getVolume());
            // The settings persist between calls, so they are set back to 1.0 for the tests that
            // run later.
            global::TTS.TTS.setVolume(1.0);
            global::TTS.TTS.setRate(1.0);
            global::TTS.TTS.setPitch(1.0);
        }
    }
}
