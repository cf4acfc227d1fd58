using System.Resources;
using Multilanguage;

namespace Brarivik.Tas.Dcp.Resource
{
    /// <summary>
    /// The texts of the DCP plugin (Messages.resx, Messages.de.resx); keys it does not hold are looked up
    /// in the tray server's Multilanguage texts.
    /// </summary>
    public static class LanguageSupport
    {
        private static ResourceManager _resourceManager;

        public static void UseLanguageSupport()
        {
            if (_resourceManager == null)
                _resourceManager = new ResourceManager("Brarivik.Tas.Dcp.Resource.Messages", typeof(LanguageSupport).Assembly);
        }

        public static string Message(LanguageType language, string key, params object[] args)
        {
            UseLanguageSupport();
            string text = _resourceManager.GetString(key, Localized.GetCultureInfoFromLanguage(language));
            if (text == null)
                return Localized.Message(language, key, args);
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }
    }
}
