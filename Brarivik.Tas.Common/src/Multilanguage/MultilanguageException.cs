using System;

namespace Multilanguage
{
    /// <summary>
    /// An error whose message is the text of a Messages key in the caller's language.
    /// </summary>
    public class MultilanguageException : Exception
    {
        public LanguageType Language { get; }
        public string Key { get; }

        public MultilanguageException(LanguageType language, string key, params object[] args)
            : base(Localized.Message(language, key, args))
        {
            Language = language;
            Key = key;
        }
    }
}
