/*
 * Looks up display text by key. It first tries the chosen dictionary, then the English one, and if
 * both miss it returns the key with " - not implemented" added.
 */
using System.Collections.Generic;

namespace IXVATO
{
    public static class Language
    {
        /// <summary>
        /// English is the default until SetLanguage or the setter replaces it.
        /// </summary>
        private static Dictionary<string, string> _UsedLanguage = Languages.EN;

        public static Dictionary<string, string> UsedLanguage
        {
            get { return _UsedLanguage; }
            set { _UsedLanguage = value; }
        }

        /// <summary>
        /// Does the same as the UsedLanguage setter.
        /// </summary>
        public static void SetLanguage(Dictionary<string, string> UsedDictionary)
        {
            _UsedLanguage = UsedDictionary;
        }

        public static string GetString(string name)
        {
            if (_UsedLanguage.ContainsKey(name))
            {
                return _UsedLanguage[name];
            }
            else
            {
                if (Languages.EN.ContainsKey(name))
                    return Languages.EN[name];
                else
                {
                    // Example: the key "Foo", missing from both dictionaries, gives "Foo - not
                    // implemented".
                    return name + " - not implemented";
                }
            }
        }
    }
}
