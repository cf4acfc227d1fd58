namespace Brarivik.EthernetIpTool
{
    public class EipToolHelpers
    {
        /// <summary>
        /// Static HelpersInstance is a singleton.
        /// </summary>
        private static EipToolHelpers _singleEipToolHelpersInstance;

        private EipToolHelpers()
        { }

        /// <summary>
        /// Gets the Helper's singleton. There's only one instance of this thing.
        /// </summary>
        public static EipToolHelpers HelpersInstance
        {
            get
            {
                // Lazily created on first access with no locking, so it should be called from the
                // UI thread only.
                if (_singleEipToolHelpersInstance == null) _singleEipToolHelpersInstance = new EipToolHelpers();
                return _singleEipToolHelpersInstance;
            }
        }

        public int LanguageId;

        /// <summary>
        /// Gets the exact translation to search for.
        /// </summary>
        public string GetTranslation(string ids)
        {
            var exactTranslation = ids;
            var germanTranslation = string.Empty;
            var japaneseTranslation = string.Empty;

            switch (ids)
            {
                case "":
                    germanTranslation = "";
                    break;
            }

            // 7 selects German and 9 Japanese; any other id, or an empty lookup result, keeps the
            // input text unchanged.
            if (LanguageId == 7 & germanTranslation != string.Empty) exactTranslation = germanTranslation;
            else if (LanguageId == 9 & japaneseTranslation != string.Empty) exactTranslation = japaneseTranslation;

            // A literal backslash-n in the text becomes a Windows line break, so "a\nb" becomes
            // "a", CRLF, "b".
            return exactTranslation.Replace(@"\n", "\r\n");
        }
    }
}
