// Stand-in for the localization service: the language in use and the texts of each key, read from
// Resources/Localization.json beside the program ({ "language": { "key": "text" } }).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace SunCubeStudio.Localization
{
    public class LocalizationService
    {
        private static LocalizationService instance;
        private readonly Dictionary<string, Dictionary<string, string>> texts;

        private LocalizationService()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.json");
            texts = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file));
        }

        public static LocalizationService Instance
        {
            get { return instance ?? (instance = new LocalizationService()); }
        }

        public string Localization { get; set; } = "English";

        /// <summary>
        /// The key's text in the language in use; the key itself where it has none.
        /// </summary>
        public string GetTextValue(string key)
        {
            Dictionary<string, string> language;
            string text;
            return texts.TryGetValue(Localization, out language) && language.TryGetValue(key, out text) ? text : key;
        }
    }
}
