/*
 * Translates user-facing texts through a lookup table held by one shared instance. The constructor
 * builds a three-column DataTable of key, language and translation and fills it with German source
 * texts mapped to English. Get filters that table by key and language and falls back to the key
 * itself when no row matches. Dispose releases the table and clears the shared instance, so a
 * later GetInstance call builds a fresh table.
 */
using System;
using System.Data;
using System.Linq;

namespace Brarivik.EthernetIpTool
{
    internal class Localization : IDisposable
    {
        /// <summary>
        /// Shared instance returned by GetInstance; Dispose resets it to null.
        /// </summary>
        private static Localization _instance;
        private DataTable _translations;
        private bool _disposedValue;

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards, until
        /// Dispose clears it.
        /// </summary>
        internal static Localization GetInstance()
        {
            if (_instance == null) _instance = new Localization();

            return _instance;
        }

        private Localization()
        {
            _translations = new DataTable();
            _translations.Columns.Add("key", typeof(string));
            _translations.Columns.Add("language", typeof(string));
            _translations.Columns.Add("translation", typeof(string));

            FillTranslationDataTable();
        }

        /// <summary>
        /// Every row added here uses the language "en", so a lookup with any other language finds
        /// no row and Get returns the key unchanged.
        /// </summary>
        private void FillTranslationDataTable()
        {
            // connection issues
            _translations.Rows.Add("Verbindungsaufbau gescheitert. IP = ", "en", "Connection failed. IP = ");

            // error header
            _translations.Rows.Add("Die folgenden Fehler sind beim Lesen aufgetreten:", "en", "The following erros occured while reading:");

            // read quickconnect
            _translations.Rows.Add("Lesen der QuickConnect Einstellungen gescheitert. IP = ", "en", "Failed to read QuickConnect settings. IP = ");

            // read portsettings
            _translations.Rows.Add("Lesen der Port-Einstellungen gescheitert. IP = ", "en", "Failed to read port settings. IP = ");

            // error header
            _translations.Rows.Add("Die folgenden Fehler sind beim Schreiben aufgetreten:", "en", "The following errors occured while writing:");

            // write quickconnect
            _translations.Rows.Add("Schreiben der QuickConnect Einstellungen gescheitert. IP = ", "en", "Failed to write QuickConnect settings. IP = ");

            // write portsettings
            _translations.Rows.Add("Schreiben der Port-Einstellungen gescheitert. IP = ", "en", "Failed to write port settings. IP = ");

            // buildexception
            _translations.Rows.Add("Vorläufige Version", "en", "Preliminary version");

            // ReadSuccess
            _translations.Rows.Add("Die Parameter wurden erfolgreich gelesen.", "en", "The parameters have been read successfully.");

            // ReadFail
            _translations.Rows.Add("Beim Lesen der Parameter traten Fehler auf.", "en", "Reading parameters failed.");

            // WriteSuccess
            _translations.Rows.Add("Die Parameter wurden erfolgreich geschrieben.", "en", "The parameters have been written successfully.");

            // WriteFail
            _translations.Rows.Add("Beim Schreiben der Parameter traten Fehler auf.", "en", "Writing parameters failed.");

            // LabelReadOnly
            _translations.Rows.Add("Nur-Lesen Modus. Keine Änderungen möglich.", "en", "Read-only mode. No changes possible.");
        }

        internal string Get(string key, string language)
        {
            var ret = key;
            // Single quotes are doubled because the values are spliced into a DataTable filter
            // expression, where an apostrophe in a key would otherwise end the string literal
            // early.
            var rows = _translations.Select("key = '" + key?.Replace("'", "''") + "' and language='" + language?.Replace("'", "''") + "'");

            // Example: Get("Vorläufige Version", "en") matches one row and returns "Preliminary
            // version", while the same key with "de" returns the German key itself.
            if (rows.Any())
            {
                ret = rows[0].Field<string>("translation");
            }

            return ret;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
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
