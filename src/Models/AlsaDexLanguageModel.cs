/*
 * Holds one language entry as a fixed triple of code, name and native name; every setter is
 * private, so only the constructor assigns them.
 */
namespace RallaLin.Models
{
    internal class AlsaDexLanguageModel
    {
        public AlsaDexLanguageModel(string languageCode, string name, string nativeName)
        {
            LanguageCode = languageCode;
            Name = name;
            NativeName = nativeName;
        }

        public string LanguageCode { get; private set; }

        public string Name { get; private set; }

        public string NativeName { get; private set; }
    }
}
