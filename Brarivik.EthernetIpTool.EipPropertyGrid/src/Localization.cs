/*
 * Keeps one shared table that maps German interface strings to translations per language code. The
 * table has key, language and translation columns and is filled once when the instance is built.
 * Get builds a DataTable filter from the key and language, with single quotes doubled, and returns
 * the first matching translation. When no row matches, Get returns the key itself. Dispose clears
 * the shared instance, so the next GetInstance call builds and fills a new table.
 */
using System;
using System.Data;
using System.Linq;
using Brarivik.Common.Logging;

namespace Brarivik.EthernetIpTool.EipPropertyGrid
{
    internal class Localization : IDisposable
    {
        private static ILog log = LogManager.GetLogger(typeof(Localization));

        private static Localization _instance;

        private readonly DataTable _translations;

        internal static Localization GetInstance()
        {
            // Builds the instance on the first call; later calls get the same object until Dispose
            // sets the field back to null.
            return _instance ?? (_instance = new Localization());
        }
        
        private Localization()
        {
            _translations = new DataTable();
            _translations.Columns.Add("key",typeof(string));
            _translations.Columns.Add("language", typeof(string));
            _translations.Columns.Add("translation", typeof(string));

            FillTranslationDataTable();
        }

        private void FillTranslationDataTable()
        {
            //Text labels
            _translations.Rows.Add("Klasse", "en", "class");
            // Some keys contain "\n", so callers must pass the text with the same line break for a
            // match.
            _translations.Rows.Add("Geräte-\nAdressen", "en", "Device\naddresses");
            _translations.Rows.Add("Lese\nAuswahl", "en", "Read\nselected");
            _translations.Rows.Add("Lese\nAlle", "en", "Read\nall");
            _translations.Rows.Add("Schreibe\nAuswahl","en", "Write\nselected");
            _translations.Rows.Add("Schreibe\nAlle", "en", "Write\nAll");

            _translations.Rows.Add("IP Adresse", "en", "IP address");
            _translations.Rows.Add("IP Adressen", "en", "IP addresses");

            //Tooltips
            _translations.Rows.Add("Sprache", "en", "Language");
            _translations.Rows.Add("Deutsch", "en", "German");
            _translations.Rows.Add("Englisch", "en", "English");

            _translations.Rows.Add("Für die Kommunikation genutzte IP Adressen", "en", "IP addresses which are used for communication");

            //Buttons
            _translations.Rows.Add("Schreibe ausgewählten Parameter", "en", "Write selected parameter");
            _translations.Rows.Add("Schreibe alle Parameter", "en", "Write all parameters");
            _translations.Rows.Add("Lese ausgewählten Parameter", "en", "Read selected parameter");
            _translations.Rows.Add("Lese alle Parameter", "en", "Read all parameters");

            //MessageBoxes
            _translations.Rows.Add("Ausgewählte IPs:", "en", "Selected IPs:");
            _translations.Rows.Add("Schließen", "en", "Close");
        }

        internal string Get(string key, string language)
        {
            // The key is the fallback, so Get("Klasse", "de") returns "Klasse", because every row
            // is for "en".
            var returnValue = key;
            // Quotes are doubled before the values go into the filter, so a key such as it's
            // becomes 'it''s' and stays a single string literal.
            var results = _translations.Select("key = '" + EscapeFilterValue(key) + "' and language='" + EscapeFilterValue(language) + "'");
            if (results.Any())
            {
                // If several rows share a key and language, the one added first wins.
                returnValue = results[0].Field<string>("translation");
            }
            return returnValue;
        }

        private static string EscapeFilterValue(string value)
        {
            // A null value stays null, and concatenating null gives an empty string in the filter.
            return value == null ? null : value.Replace("'", "''");
        }

        #region IDisposable Support
        
        private bool _disposedValue = false;
        
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // The shared field is cleared first, so GetInstance no longer hands out the
                    // object whose table is being disposed.
                    _instance = null;
                    _translations.Dispose();
                }
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
        
    }
}
