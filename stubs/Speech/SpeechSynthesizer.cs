// Stand-in for System.Speech (Windows only; Mono has none): System.Speech.Synthesis's synthesizer,
// speaking through espeak-ng into the output stream as a WAV, with espeak-ng's voices.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using SpeechStandIn;

namespace System.Speech.Synthesis
{
    public enum VoiceGender
    {
        NotSet,
        Male,
        Female,
        Neutral
    }

    public class VoiceInfo
    {
        internal VoiceInfo(string name, VoiceGender gender, CultureInfo culture)
        {
            Name = name;
            Gender = gender;
            Culture = culture;
        }

        public string Name { get; private set; }
        public VoiceGender Gender { get; private set; }
        public CultureInfo Culture { get; private set; }
    }

    public class InstalledVoice
    {
        internal InstalledVoice(VoiceInfo voiceInfo)
        {
            VoiceInfo = voiceInfo;
            Enabled = true;
        }

        public VoiceInfo VoiceInfo { get; private set; }
        public bool Enabled { get; set; }
    }

    public sealed class SpeechSynthesizer : IDisposable
    {
        int _Volume = 100;
        int _Rate;
        Stream _Output;
        string _Voice;

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public int Volume
        {
            get { return _Volume; }
            set
            {
                if (value < 0 || value > 100)
                    throw new ArgumentOutOfRangeException("value");
                _Volume = value;
            }
        }

        /// <summary>
        /// -10 to 10; 0 is espeak-ng's 175 words a minute, -10 its slowest 80, 10 its fastest 450.
        /// </summary>
        public int Rate
        {
            get { return _Rate; }
            set
            {
                if (value < -10 || value > 10)
                    throw new ArgumentOutOfRangeException("value");
                _Rate = value;
            }
        }

        public void SetOutputToWaveStream(Stream audioDestination)
        {
            _Output = audioDestination;
        }

        public void Speak(string textToSpeak)
        {
            int wordsPerMinute = _Rate < 0 ? 175 + _Rate * 95 / 10 : 175 + _Rate * 275 / 10;
            byte[] wav = Espeak.Speak(textToSpeak, _Volume, wordsPerMinute, 50, _Voice);
            // With no output stream set, the speech is made and then dropped, where System.Speech
            // would play it on the default audio device.
            if (_Output != null)
                _Output.Write(wav, 0, wav.Length);
        }

        /// <summary>
        /// Speaks with the installed voice of that name; espeak-ng takes it by its language.
        /// </summary>
        public void SelectVoice(string name)
        {
            foreach (string[] voice in Espeak.Voices())
            {
                if (voice[0] == name)
                {
                    // Only the language is kept, so espeak-ng speaks its own voice for that
                    // language, which may not be the named one. System.Speech uses exactly the
                    // named voice.
                    _Voice = voice[1];
                    return;
                }
            }
            throw new ArgumentException("No matching voice is installed: " + name, "name");
        }

        public ReadOnlyCollection<InstalledVoice> GetInstalledVoices()
        {
            List<InstalledVoice> voices = new List<InstalledVoice>();
            foreach (string[] voice in Espeak.Voices())
            {
                CultureInfo culture;
                try
                {
                    culture = new CultureInfo(voice[1]);
                }
                catch (CultureNotFoundException)
                {
                    culture = CultureInfo.InvariantCulture;
                }
                voices.Add(new InstalledVoice(new VoiceInfo(voice[0], voice[2] == "F" ? VoiceGender.Female : VoiceGender.Male, culture)));
            }
            return voices.AsReadOnly();
        }

        public void Dispose()
        {
            _Output = null;
        }
    }
}
