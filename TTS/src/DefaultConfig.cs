/*
 * Holds process-wide speech settings that the TTS setters clamp and synthesis calls read on each
 * call.
 */
namespace TTS
{
    public static class DefaultConfig
    {
        public static double Volume { get; set; } = 1.0;
        public static double Rate { get; set; } = 1.0;
        public static double Pitch { get; set; } = 1.0;
        public static string VoiceName { get; set; } = "Microsoft David Desktop";
    }
}
