/*
 * Holds a language's code, name and native name, which are fixed after construction, plus a
 * selection flag that callers can change.
 */
namespace RallaLin.Models
{
    internal class RallaLinLanguageModel
    {
        /// <summary>
        /// Every new instance starts unselected; IsSelected is the only property that can be set
        /// from outside the class.
        /// </summary>
        public RallaLinLanguageModel(string languageCode, string name, string nativeName)
        {
            this.LanguageCode = languageCode;
            this.Name = name;
            this.NativeName = nativeName;
            this.IsSelected = false;
        }

        public bool IsSelected
        {
            get;
            set;
        }

        public string LanguageCode
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public string NativeName
        {
            get;
            private set;
        }
    }
}
