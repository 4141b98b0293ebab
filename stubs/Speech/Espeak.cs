// Shared by the speech stand-ins (stubs/Speech and stubs/WinRT): speaks through Debian's espeak-ng, which
// writes a WAV of the text, and lists espeak-ng's voices.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace SpeechStandIn
{
    internal static class Espeak
    {
        /// <summary>
        /// A WAV of the text; amplitude 0..200 (100 normal), words a minute, pitch 0..99 (50 normal).
        /// </summary>
        public static byte[] Speak(string text, int amplitude, int wordsPerMinute, int pitch, string voice)
        {
            // Written to a file, not to stdout, so that the WAV header holds the real lengths.
            string path = Path.GetTempFileName();
            string arguments = string.Format(CultureInfo.InvariantCulture, "--stdin -w \"{0}\" -a {1} -s {2} -p {3}", path, amplitude, wordsPerMinute, pitch);
            if (!string.IsNullOrEmpty(voice))
                arguments += " -v \"" + voice.Replace("\"", string.Empty) + "\"";
            try
            {
                using (Process espeak = Start(arguments, true))
                {
                    espeak.StandardInput.Write(text);
                    espeak.StandardInput.Close();
                    espeak.StandardOutput.ReadToEnd();
                    espeak.WaitForExit();
                }
                return File.ReadAllBytes(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// espeak-ng's voices: name, language, and M or F.
        /// </summary>
        public static List<string[]> Voices()
        {
            List<string[]> voices = new List<string[]>();
            using (Process espeak = Start("--voices", false))
            {
                string line = espeak.StandardOutput.ReadLine();
                while ((line = espeak.StandardOutput.ReadLine()) != null)
                {
                    // Pty Language Age/Gender VoiceName File Other Languages
                    string[] columns = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (columns.Length < 4)
                        continue;
                    string gender = columns[2].EndsWith("F") ? "F" : "M";
                    voices.Add(new[] { columns[3], columns[1], gender });
                }
                espeak.WaitForExit();
            }
            return voices;
        }

        static Process Start(string arguments, bool input)
        {
            return Process.Start(new ProcessStartInfo("espeak-ng", arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = input,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            });
        }
    }
}
