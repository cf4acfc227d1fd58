/*
 * Keeps one shared, lazily created lookup that turns German interface and status texts into
 * translations, stored in an in-memory DataTable with key, language and translation columns. The
 * private constructor builds the table and fills it with English rows once. Get filters that table
 * by key and language and falls back to the key itself. Dispose releases the table.
 */
using System;
using System.Data;
using System.Linq;

namespace Brarivik.Rfid.Hf.SetupTool
{
    internal class Localization:IDisposable
    {
        private static Localization _instance;
        private DataTable _translations;
        private bool _disposed;
        private static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(Localization));

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        internal static Localization GetInstance()
        {
            if (_instance == null)
            {
                _instance = new Localization();
            }
            return _instance;
        }
        private Localization()
        {
            _disposed = false;
            _translations = new DataTable();
            _translations.Columns.Add("key", typeof(String));
            _translations.Columns.Add("language", typeof(String));
            _translations.Columns.Add("translation", typeof(String));
            FillTranslationDataTable();
        }

        /// <summary>
        /// Only "en" rows are added, so Get with any other language returns the German key
        /// unchanged. "Adresse" and "Baudrate" are each added twice with the same translation; Get
        /// reads only the first matching row.
        /// </summary>
        void FillTranslationDataTable()
        {
            _translations.Rows.Add("Vorläufige Version", "en", "Preliminary version");
            _translations.Rows.Add("Adresse geändert in: ", "en", "Address changed to: ");
            _translations.Rows.Add("Baudrate geändert in: ", "en", "Baud rate changed to: ");
            _translations.Rows.Add("Fehler beim Ändern der Baudrate.", "en", "Failed to change baud rate.");
            _translations.Rows.Add("Fehler beim Ändern der Adresse.", "en", "Failed to change reader address.");
            _translations.Rows.Add("Ungültige Adresse.", "en", "Invalid address.");
            _translations.Rows.Add("Reader gefunden.", "en", "Reader found.");
            _translations.Rows.Add("Adresse", "en", "Address");
            _translations.Rows.Add("Baudrate", "en", "Baud rate");
            _translations.Rows.Add("Kein Reader gefunden. Bitte COM-Port prüfen.", "en", "No reader found. Please check serial port.");
            _translations.Rows.Add("Der COM-Port ist bereits geöffnet und kann nicht geschlossen werden.", "en", "Serial port is already opened and cannot be closed.");
            _translations.Rows.Add("Der COM-Port kann nicht geöffnet werden.", "en", "Serial port cannot be opened.");
            _translations.Rows.Add("Fehler beim Senden von Daten über COM-Port", "en", "Failed to send data via serial port");
            _translations.Rows.Add("Fehler beim Empfangen von Daten von COM-Port", "en", "Failed to receive data from serial port");
            _translations.Rows.Add("Der COM-Port kann nicht geschlossen werden.", "en", "Serial port cannot be closed.");
            _translations.Rows.Add("Die Adresse des Readers wurde auf den Default-Wert (68) gesetzt.", "en", "Reader address set to default value (68).");
            _translations.Rows.Add("Lesen", "en", "Read");
            _translations.Rows.Add("Ändern", "en", "Change");
            _translations.Rows.Add("Setze Default-Einstellungen", "en", "Set Default");
            _translations.Rows.Add("Abbrechen", "en", "Abort");
            _translations.Rows.Add("COM-Port", "en", "Serial port");
            _translations.Rows.Add("Baudrate", "en", "Baud rate");
            _translations.Rows.Add("Adresse", "en", "Address");
            _translations.Rows.Add("Statusmeldung", "en", "Status message");
            _translations.Rows.Add("Aktion abgebrochen.", "en", "Operation aborted.");
        }

        internal string Get(string key, string language)
        {
            // Starting from the key means a text with no row is shown in its original German
            // instead of being lost.
            string translation = key;
            // Both values are escaped before being placed into the filter expression. For example,
            // a key of it's becomes 'it''s' in the filter, so the apostrophe does not end the
            // literal early.
            var foundRows = _translations.Select(Convert.ToString("key = '" + EscapeFilterValue(key) + "' and language='" + EscapeFilterValue(language) + "'"));
            if (foundRows.Count() > 0)
            {
                // When several rows match, the first one in insertion order is used.
                translation = foundRows[0].Field<string>("translation");
            }
            return translation;
        }

        /// <summary>
        /// Doubling each single quote follows the DataTable filter syntax for quotes inside a
        /// literal. A null value passes through unchanged, and concatenation then turns it into an
        /// empty literal that matches no row.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The _disposed flag makes repeated calls harmless. The table is released only when
        /// disposing is true, meaning the call came from Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _translations.Dispose();
                }
                _disposed = true;
            }
        }
    }

}
