using System;
using System.Data;
using System.Linq;
using Brarivik.Common.Logging;

namespace Brarivik.Protocols.Ibtp
{
    /// <summary>
    /// Singleton class for localization of strings
    /// </summary>
    internal class Localization : IDisposable
    {
        private static ILog log = LogManager.GetLogger(typeof(Localization));

        private static Localization _instance;

        private DataTable _translations;

        /// <summary>
        /// Get singleton object of localization
        /// </summary>
        /// <returns>Singleton object of localization</returns>
        internal static Localization GetInstance()
        {
            return _instance ?? (_instance = new Localization());
        }

        /// <summary>
        /// Constructor for this class
        /// </summary>
        private Localization()
        {
            _translations = new DataTable();
            _translations.Columns.Add("key", typeof(string));
            _translations.Columns.Add("language", typeof(string));
            _translations.Columns.Add("translation", typeof(string));

            FillTranslationDataTable();
        }

        /// <summary>
        /// Fill in a table all existing translations for all languages
        /// </summary>
        private void FillTranslationDataTable()
        {
            // Lookup is an exact equality match, so each key must equal the German fragment
            // exactly, including spaces and trailing period.
            _translations.Rows.Add("Das Gerät mit der MAC-Adresse", "en", "The device with the MAC address");
            _translations.Rows.Add("lehnt die Änderung der IP-Konfiguration ab.", "en", "refuses to change the IP configuration.");
            _translations.Rows.Add("lehnt die Ausführung des WINK - Befehls ab.", "en", "refuses to execute the WINK command.");
        }

        /// <summary>
        /// Get a translation for a specific key and language
        /// </summary>
        /// <param name="key">key for translation (default language)</param>
        /// <param name="language">language key of requested translation</param>
        /// <returns>Translation, or the key itself if none is found</returns>
        internal string Get(string key, string language)
        {
            string translation = key;

            // Quotes are doubled so that a key or language containing an apostrophe cannot end the
            // filter's string literal early.
            DataRow[] rows = _translations.Select("key = '" + EscapeFilterValue(key) + "' and language='" + EscapeFilterValue(language) + "'");

            if (rows.Any())
            {
                // Only the first match is used, so a duplicate key and language row is ignored.
                translation = Convert.ToString(rows[0]["translation"]);
            }
            else if (language != "de")
            {
                // German is the source language and the key is already the German text, so a
                // missing "de" row is expected and not logged.
                log.Error("Translation not found for key = " + key + " and language = " + language);
            }

            return translation;
        }

        private static string EscapeFilterValue(string value)
        {
            // For example, l'x becomes l''x, the form DataTable filter expressions read as one
            // quote.
            return value == null ? null : value.Replace("'", "''");
        }

        // To detect redundant calls
        private bool _disposedValue = false; 

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // dispose all managed resources
                    _instance = null;
                    // Because _instance was cleared above, the next GetInstance call builds a
                    // fresh table rather than returning this disposed one.
                    _translations.Dispose();

                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // the using-pattern
            Dispose(true);
        }
    }
}
