using System.Globalization;

namespace Multilanguage
{
    /// <summary>
    /// Looks texts up in Messages by key, for the current UI culture or for a given language.
    /// A key without a text is returned as it is.
    /// </summary>
    public static class Localized
    {
        public static string Message(string key, params object[] args)
        {
            return Format(Messages.ResourceManager.GetString(key, Messages.Culture ?? CultureInfo.CurrentUICulture), key, args);
        }

        public static string Message(LanguageType language, string key, params object[] args)
        {
            return Format(Messages.ResourceManager.GetString(key, GetCultureInfoFromLanguage(language)), key, args);
        }

        public static CultureInfo GetCultureInfoFromLanguage(LanguageType language)
        {
            switch (language)
            {
                case LanguageType.German:
                    return new CultureInfo("de-DE");
                default:
                    return new CultureInfo("en-US");
            }
        }

        public static LanguageType GetLanguageFromCulture(CultureInfo culture)
        {
            return culture?.TwoLetterISOLanguageName == "de" ? LanguageType.German : LanguageType.English;
        }

        private static string Format(string text, string key, object[] args)
        {
            if (text == null)
                return key;
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }
    }
}
