// Does the part of the game engine's runtime (GameMaker) that loads the TTS extension, which is not
// rebuilt here: it hands RegisterCallbacks its four functions (event_perform_async, ds_map_create,
// ds_map_add with a double and with a string), sets the Windows ProductName that the extension reads
// from the registry, calls the extension's functions, prints what comes back and the maps it is
// handed, and writes the spoken WAV data to files.
// Usage: TTSHost [PRODUCT_NAME] [OUTPUT_FOLDER]
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace TTSHost
{
    static unsafe class Program
    {
        delegate void EventPerformAsync(int map, int eventType);
        delegate int DsMapCreate(int n);
        delegate bool DsMapAddDouble(int map, string key, double value);
        delegate bool DsMapAddString(int map, string key, string value);

        static readonly List<Dictionary<string, object>> Maps = new List<Dictionary<string, object>>();
        static readonly ManualResetEvent Performed = new ManualResetEvent(false);
        static string Output;

        // Kept in fields so that the collector leaves them while the extension holds their pointers.
        static readonly EventPerformAsync PerformAsync = (map, eventType) =>
        {
            Dictionary<string, object> values = Maps[map];
            Console.WriteLine("event_perform_async(map " + map + ", event " + eventType + ")");
            foreach (KeyValuePair<string, object> pair in values)
            {
                string text = Convert.ToString(pair.Value);
                Console.WriteLine("  " + pair.Key + " = " + (text.Length > 40 ? text.Substring(0, 40) + "... (" + text.Length + " chars)" : text));
            }
            File.WriteAllBytes(Path.Combine(Output, "speakAsync-" + values["engine"] + ".wav"), Convert.FromBase64String((string)values["data"]));
            Performed.Set();
        };
        static readonly DsMapCreate MapCreate = n =>
        {
            lock (Maps)
            {
                Maps.Add(new Dictionary<string, object>());
                return Maps.Count - 1;
            }
        };
        static readonly DsMapAddDouble MapAddDouble = (map, key, value) => { Maps[map][key] = value; return true; };
        static readonly DsMapAddString MapAddString = (map, key, value) => { Maps[map][key] = value; return true; };

        static readonly List<Delegate> Registered = new List<Delegate>();

        /// <summary>
        /// A function pointer of the extension's own delegate type: Mono hands back the very
        /// delegate behind a pointer that it made, so that delegate must already be of that type.
        /// </summary>
        static char* Pointer(Delegate function, string extensionDelegate)
        {
            Type type = typeof(TTS.TTS).GetNestedType(extensionDelegate, BindingFlags.NonPublic);
            Delegate typed = Delegate.CreateDelegate(type, function.Target, function.Method);
            Registered.Add(typed);
            return (char*)Marshal.GetFunctionPointerForDelegate(typed);
        }

        static void Main(string[] args)
        {
            string product = args.Length > 0 ? args[0] : "Windows 10 Pro";
            Output = args.Length > 1 ? args[1] : "tts-output";
            Directory.CreateDirectory(Output);

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion"))
                key.SetValue("ProductName", product);

            TTS.TTS.RegisterCallbacks(Pointer(PerformAsync, "GmlEventPreformAsyncDelegate"), Pointer(MapCreate, "GmlDsMapCreateDelegate"),
                Pointer(MapAddDouble, "GmlDsMapAddDoubleDelegate"), Pointer(MapAddString, "GmlDsMapAddStringDelegate"));

            Console.WriteLine("setVolume(0.8) = " + TTS.TTS.setVolume(0.8) + ", getVolume() = " + TTS.TTS.getVolume());
            Console.WriteLine("setRate(1.2) = " + TTS.TTS.setRate(1.2) + ", getRate() = " + TTS.TTS.getRate());
            Console.WriteLine("setPitch(1.1) = " + TTS.TTS.setPitch(1.1) + ", getPitch() = " + TTS.TTS.getPitch());
            Console.WriteLine("setVoiceName(\"English_(America)\") = " + TTS.TTS.setVoiceName("English_(America)") + ", getVoiceName() = " + TTS.TTS.getVoiceName());

            string speak = TTS.TTS.speak("Hello from the speak function.", "");
            Console.WriteLine("speak: " + speak.Length + " base64 chars");
            File.WriteAllBytes(Path.Combine(Output, "speak.wav"), Convert.FromBase64String(speak));

            string speakUWP = TTS.TTS.speakUWP("Hello from the speak U W P function.", "").Result;
            Console.WriteLine("speakUWP: " + speakUWP.Length + " base64 chars");
            File.WriteAllBytes(Path.Combine(Output, "speakUWP.wav"), Convert.FromBase64String(speakUWP));

            string id = TTS.TTS.speakAsync("Hello from the speak async function.", "");
            Console.WriteLine("speakAsync: id " + id);
            Performed.WaitOne(TimeSpan.FromSeconds(60));
        }
    }
}
