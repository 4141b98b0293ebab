/*
 * Exposes text-to-speech to a host that calls these static exports and receives asynchronous
 * results through native function pointers handed over by RegisterCallbacks. speak and speaks
 * synthesize synchronously with System.Speech into an in-memory WAV and return it as base64.
 * speakAsync reads the Windows product name from the registry to choose the WinRT or System.Speech
 * engine, starts synthesis on the thread pool and returns an id at once; the worker later posts a
 * string map carrying that id and the base64 audio as a host event. Volume, rate, pitch and voice
 * live in DefaultConfig and are shared by all calls, and RegisterCallbacks must run before
 * speakAsync because the workers call its delegates.
 */
using System;
using Windows.Media.SpeechSynthesis;
using System.Speech.Synthesis;
using System.Runtime.InteropServices;
using System.IO;
using Windows.Storage.Streams;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Reflection;

namespace TTS
{
    static public class TTS
    {
        /// <summary>
        /// Event type passed with every result map posted by UWPCall and dotNetCall.
        /// </summary>
        const int EVENT_OTHER_SOCIAL = 75;

        /// <summary>
        /// Signatures of host functions; each field stays null until RegisterCallbacks binds it.
        /// </summary>
        private delegate void GmlEventPreformAsyncDelegate(int map, int event_type);
        private static GmlEventPreformAsyncDelegate GmlEventPreformAsync;

        private delegate Int32 GmlDsMapCreateDelegate(int n);
        private static GmlDsMapCreateDelegate GmlDsMapCreate;

        private delegate bool GmlDsMapAddDoubleDelegate(int map, string key, double value);
        private static GmlDsMapAddDoubleDelegate GmlDsMapAddDouble;

        private delegate bool GmlDsMapAddStringDelegate(int map, string key, string value);
        private static GmlDsMapAddStringDelegate GmlDsMapAddString;

        /// <summary>
        /// Installs the assembly resolver once, when the class is first used.
        /// </summary>
        static TTS()
        {
            EmbedDLL();
        }

        private static void EmbedDLL()
        {
            // When the runtime cannot locate an assembly, looks for a manifest resource named
            // "TTS.<simple name>.dll" in this assembly, so Newtonsoft.Json resolves to
            // "TTS.Newtonsoft.Json.dll"; returning null lets normal resolution failure proceed.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string resourceName = "TTS." + new AssemblyName(args.Name).Name + ".dll";
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                {
                    if (stream == null) return null;
                    byte[] assemblyData = new byte[stream.Length];
                    stream.Read(assemblyData, 0, assemblyData.Length);
                    return Assembly.Load(assemblyData);
                }
            };
        }

        /// <summary>
        /// Reinterprets the four pointer arguments as function pointers, in order: async event
        /// post, map create, add double, add string. Returns 0.
        /// </summary>
        unsafe static public double RegisterCallbacks(char* arg1, char* arg2, char* arg3, char* arg4)
        {
            GmlEventPreformAsync = Marshal.GetDelegateForFunctionPointer<GmlEventPreformAsyncDelegate>(new IntPtr(arg1));

            GmlDsMapCreate = Marshal.GetDelegateForFunctionPointer<GmlDsMapCreateDelegate>(new IntPtr(arg2));

            GmlDsMapAddDouble = Marshal.GetDelegateForFunctionPointer<GmlDsMapAddDoubleDelegate>(new IntPtr(arg3));

            GmlDsMapAddString = Marshal.GetDelegateForFunctionPointer<GmlDsMapAddStringDelegate>(new IntPtr(arg4));

            Console.WriteLine("DLL TTS RegisterCallbacks");
            return 0;
        }


        /// <summary>
        /// A null or empty voiceName falls back to DefaultConfig.VoiceName before synthesizing.
        /// </summary>
        static public string speak(string text, [Optional] string voiceName)
        {
            if (string.IsNullOrEmpty(voiceName))
            {
                voiceName = DefaultConfig.VoiceName;
            }
            return speaks(text, voiceName);
        }

        /// <summary>
        /// Blocks until the whole text is synthesized, then returns the WAV bytes as base64. If
        /// voiceName matches no installed voice, the default "" included, the synthesizer keeps its
        /// own default voice.
        /// </summary>
        static public string speaks(string text, string voiceName = "")
        {
            using (MemoryStream memStream = new MemoryStream())
            using (System.Speech.Synthesis.SpeechSynthesizer synth = new System.Speech.Synthesis.SpeechSynthesizer())
            {
                Console.WriteLine("DLL TTS Speak " + text + " Volume: " + DefaultConfig.Volume + " Rate: " + DefaultConfig.Rate + " Voice: " + DefaultConfig.VoiceName);
                // Scales the stored 0..1 volume to System.Speech's 0..100 and floors it, so 0.755
                // becomes 75.
                synth.Volume = Convert.ToInt32(Math.Floor(DefaultConfig.Volume * 100.0));
                // Maps the stored rate from [0.5, 1.5] onto [-10, 10], clamps and rounds: 1.0
                // gives 0, 1.25 gives 5, and since setRate allows up to 6.0, anything above 1.5
                // saturates at 10.
                synth.Rate   = Convert.ToInt32(Math.Round(MathHelper.Clamp(MathHelper.NormalizeScaled(DefaultConfig.Rate, 0.5, 1.5, -10, +10), -10.0, 10.0)));
                // Requires an exact, case-sensitive match on the installed voice name.
                if (synth.GetInstalledVoices().Any(v => v.VoiceInfo.Name == voiceName)) synth.SelectVoice(voiceName);
                synth.SetOutputToWaveStream(memStream);
                synth.Speak(text);
                memStream.Position = 0;
               
                return Convert.ToBase64String(memStream.ToArray());
            }
        }

        /// <summary>
        /// WinRT synthesis: volume, rate and pitch are passed through unscaled, and this is the
        /// only path that uses Pitch. The voice is matched by DisplayName, falling back to the
        /// system default voice.
        /// </summary>
        static public async Task<string> speakUWP(string text, string voiceName = "")
        {
            Windows.Media.SpeechSynthesis.SpeechSynthesizer synthesizer = new Windows.Media.SpeechSynthesis.SpeechSynthesizer();
            synthesizer.Options.AudioVolume = DefaultConfig.Volume;
            synthesizer.Options.SpeakingRate = DefaultConfig.Rate;
            synthesizer.Options.AudioPitch = DefaultConfig.Pitch;
            var voice = Windows.Media.SpeechSynthesis.SpeechSynthesizer.AllVoices.Where(v => v.DisplayName == voiceName).FirstOrDefault() ?? Windows.Media.SpeechSynthesis.SpeechSynthesizer.DefaultVoice;
            Console.WriteLine("DLL UWP Block Volume: " + DefaultConfig.Volume + " Rate: " + DefaultConfig.Rate + " Pitch: " + DefaultConfig.Pitch + " Voice: " + voice.DisplayName);
            synthesizer.Voice = voice;
            SpeechSynthesisStream stream = await synthesizer.SynthesizeTextToStreamAsync(text);
            synthesizer.Dispose();
            // Reads the whole stream in one call into a buffer sized to stream.Size; r holds the
            // bytes actually read, and only those are encoded.
            byte[] buffer = new byte[stream.Size];
            IBuffer readBuffer = buffer.AsBuffer();
            uint bytesRead = Convert.ToUInt32(stream.Size);
            IBuffer r = await stream.ReadAsync(readBuffer, bytesRead, InputStreamOptions.None);
            stream.Dispose();
            string dataBuffered = Convert.ToBase64String(r.ToArray());
            return dataBuffered;
        }

        /// <summary>
        /// Returns before synthesis finishes; the id is base64 of 16 random GUID bytes (24
        /// characters) and comes back in the "id" field of the event map so the host can pair
        /// results with requests.
        /// </summary>
        static public string speakAsync(string text, [Optional]string voiceName)
        {
            var unique_id_value_for_call = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
            var productName = (string)rk.GetValue("ProductName");
            rk.Close();

            if (string.IsNullOrEmpty(voiceName))
            {
                voiceName = DefaultConfig.VoiceName;
            }       

            // A product name starting with "Windows 10" selects the WinRT engine; any other name
            // uses System.Speech.
            if (productName.StartsWith("Windows 10"))
            {
                Console.WriteLine("TTS UWP Async");
                // Both branches run on the thread pool (dotNetCall starts its own task), so this
                // method never waits for audio.
                Task.Run(() => UWPCall(text, voiceName, unique_id_value_for_call));
            }
            else
            {
                Console.WriteLine("TTS dotNet Async");
                dotNetCall(text, voiceName, unique_id_value_for_call);
            }
            return unique_id_value_for_call;

        }

        /// <summary>
        /// Blocks its pool thread on speakUWP, then posts the result map. Any exception is only
        /// written to the console, so no event is posted for that id.
        /// </summary>
        static private void UWPCall(string text, string voiceName, string unique_id_value_for_call)
        {
            try
            {
                Console.WriteLine("DLL Async UWP Speak " + text + " Volume: " + DefaultConfig.Volume + " Rate: " + DefaultConfig.Rate + " Voice: " + voiceName);
                string dataBuffered = speakUWP(text, voiceName).GetAwaiter().GetResult();
                // Every value is added as a string, and "tts_pc_status" is "0" on this path.
                int dsMapIndex = GmlDsMapCreate(0);
                GmlDsMapAddString(dsMapIndex, "type", "tts_pc");
                GmlDsMapAddString(dsMapIndex, "engine", "UWP");
                GmlDsMapAddString(dsMapIndex, "id", unique_id_value_for_call);
                GmlDsMapAddString(dsMapIndex, "data", dataBuffered);
                GmlDsMapAddString(dsMapIndex, "tts_pc_status", "0");
                GmlDsMapAddString(dsMapIndex, "tts_pc_string", text);
                // The map index returned by GmlDsMapCreate is handed to the host as the event
                // payload.
                GmlEventPreformAsync(dsMapIndex, EVENT_OTHER_SOCIAL);
                Console.WriteLine("DLL TTS Send: " + unique_id_value_for_call);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Builds the same map as UWPCall with engine "DOTNET". There is no catch here, so an
        /// exception ends the task and no event is posted.
        /// </summary>
        static private void dotNetCall(string text, string voiceName, string unique_id_value_for_call)
        {
            Task.Run(() =>
            {
                Console.WriteLine("DLL Async Speak " + text + " Volume: " + DefaultConfig.Volume + " Rate: " + DefaultConfig.Rate + " Voice: " + voiceName);
                string dataBuffered = speaks(text, voiceName);
                int dsMapIndex = GmlDsMapCreate(0);
                GmlDsMapAddString(dsMapIndex, "type", "tts_pc");
                GmlDsMapAddString(dsMapIndex, "engine", "DOTNET");
                GmlDsMapAddString(dsMapIndex, "id", unique_id_value_for_call);
                GmlDsMapAddString(dsMapIndex, "data", dataBuffered);
                GmlDsMapAddString(dsMapIndex, "tts_pc_status", "0");
                GmlDsMapAddString(dsMapIndex, "tts_pc_string", text);
                GmlEventPreformAsync(dsMapIndex, EVENT_OTHER_SOCIAL);
                Console.WriteLine("DLL TTS Send: " + unique_id_value_for_call);   
            });
        }

        /// <summary>
        /// Picks the voice source with the same product-name test as speakAsync and returns JSON
        /// shaped like {"size":n,"voices":[{"name","gender","culture","enabled"}]}.
        /// </summary>
        static private string getInstalledVoices()
        {
            Console.WriteLine("TTS DLL Get Installed Voices");
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
            var productName = (string)rk.GetValue("ProductName");
            rk.Close();
            var voicesString = "";

            if(productName.StartsWith("Windows 10"))
            {
                voicesString = getVoicesUWP();
            }
            else
            {
                voicesString = getVoicesDotNet();
            }
            return voicesString;
        }

        static private string getVoicesUWP()
        {
            List<Dictionary<string, string>> maps = new List<Dictionary<string, string>>();
            Console.WriteLine("TTS DLL Windows 10 UWP Voice List");

            var voices = Windows.Media.SpeechSynthesis.SpeechSynthesizer.AllVoices;
            foreach (VoiceInformation voice in voices)
            {
                Dictionary<string, string> map = new Dictionary<string, string>();
                map["name"] = voice.DisplayName;
                // Any gender other than Male is reported as "female".
                map["gender"] = voice.Gender == Windows.Media.SpeechSynthesis.VoiceGender.Male ? "male" : "female";
                map["culture"] = voice.Language;
                map["enabled"] = "false"; // This is not avialable in UWP
                maps.Add(map);
            }

            var json = new {
                size = maps.Count,
                voices = maps
            };

            Console.WriteLine("Voices: " + JsonConvert.SerializeObject(json));

            // Serializes a second time for the return value; the console output and the result are
            // the same JSON.
            return JsonConvert.SerializeObject(json);
        }
        static private string getVoicesDotNet()
        {
            List < Dictionary<string, string>> maps = new List<Dictionary<string, string>>();
            Console.WriteLine("TTS DLL Windows dotNet Voice List");
            System.Speech.Synthesis.SpeechSynthesizer synthesizer = new System.Speech.Synthesis.SpeechSynthesizer();
            Console.WriteLine("TTS DLL System.Speech.Synthesis Initialized");

            var voices = synthesizer.GetInstalledVoices();
            foreach (InstalledVoice voice in voices)
            {
                
                Dictionary<string, string> map = new Dictionary<string, string>();
                VoiceInfo info = voice.VoiceInfo;
                map["name"] = info.Name;
                map["gender"] = info.Gender == System.Speech.Synthesis.VoiceGender.Male ? "male" : "female";
                // Culture is converted to its string name, such as "en-US".
                map["culture"] = Convert.ToString(info.Culture);
                map["enabled"] = voice.Enabled ? "true" : "false";
                maps.Add(map);
            }
            synthesizer.Dispose();

            var json = new {
                size = maps.Count,
                voices = maps
            };

            Console.WriteLine("Voices: " + JsonConvert.SerializeObject(json));

            return JsonConvert.SerializeObject(json);
        }

        static public double getVolume()
        {
            return DefaultConfig.Volume;
        }

        static public double setVolume(double value)
        {
            // Stores and returns the clamped value, so setVolume(1.4) returns 1.0.
            DefaultConfig.Volume = MathHelper.Clamp(value, 0.0, 1.0);

            return DefaultConfig.Volume;
        }
        static public double getRate()
        {
            return DefaultConfig.Rate;
        }

        static public double setRate(double value)
        {
            // The accepted range reaches 6.0, but speaks saturates above 1.5, while speakUWP
            // passes the value straight through.
            DefaultConfig.Rate = MathHelper.Clamp(value, 0.5, 6.0);

            return DefaultConfig.Rate;
        }

        static public double getPitch()
        {
            return DefaultConfig.Pitch;
        }

        static public double setPitch(double value)
        {            
            // Only speakUWP reads Pitch.
            DefaultConfig.Pitch = MathHelper.Clamp(value, 0.0, 2.0);

            return DefaultConfig.Pitch;
        }

        static public string getVoiceName() 
        {
            return DefaultConfig.VoiceName;
        }

        static public string setVoiceName(string value)
        {
            // Stored without checks; a null or empty name makes speak and speakAsync fall through
            // to the engine's default voice, since no installed voice matches it.
            DefaultConfig.VoiceName = value;
            return DefaultConfig.VoiceName;
        }
    }
}
