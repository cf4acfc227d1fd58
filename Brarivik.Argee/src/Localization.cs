/*
 * Keeps one lazily created shared instance holding an in-memory table of key, language and
 * translation rows filled at construction. Get looks up the translation matching an exact key and
 * language and returns the key unchanged when no row matches. Disposing releases the table and
 * clears the shared instance, so a later GetInstance call builds a fresh one.
 */
using System;
using System.Data;
using System.Linq;

namespace Brarivik.Argee
{
    internal class Localization : IDisposable
    {
        private static Localization _instance;
        private DataTable _translations;
        private bool _disposedValue;

        internal static Localization GetInstance()
        {
            // Creates the instance on the first call and returns that same one until Dispose
            // clears the field.
            return _instance ?? (_instance = new Localization());
        }

        private Localization()
        {
            _translations = new DataTable();
            _translations.Columns.Add("key", typeof(string));
            _translations.Columns.Add("language", typeof(string));
            _translations.Columns.Add("translation", typeof(string));
            FillTranslationDataTable();
        }

        private void FillTranslationDataTable()
        {
            _translations.Rows.Add("Gerätepasswort benötigt", "en", "Device password required");
            _translations.Rows.Add("Abbrechen", "en", "Cancel");
            _translations.Rows.Add("Das Webserver-Passwort ist nötig zum Ausführen der Aktion für IP", "en", "The webserver password is required to perform this action for the device with IP");
        }

        internal string Get(string key, string language)
        {
            string ret = key;
            // Both values go through EscapeFilterValue so a quote inside them stays part of the
            // filter's string literal.
            DataRow[] desiredRow = _translations.Select("key = '" + EscapeFilterValue(key) + "' and language='" + EscapeFilterValue(language) + "'");
            if (desiredRow.Any())
            {
                // If several rows match, the first one returned by Select is used.
                ret = desiredRow[0].Field<string>("translation");
            }

            return ret;
        }

        private static string EscapeFilterValue(string value)
        {
            // Null becomes empty, and each single quote is doubled, so it's becomes it''s.
            return (value ?? string.Empty).Replace("'", "''");
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Clearing the static field keeps GetInstance from handing out this disposed
                    // instance.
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
    }
}
