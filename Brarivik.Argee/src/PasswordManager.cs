/*
 * Maps identifier objects of any type to passwords in one dictionary. Lookups rely on the keys'
 * own equality, so an identifier must compare equal to the one used when storing.
 */
using System.Collections.Generic;

namespace Brarivik.Argee
{
    public class PasswordManager
    {
        #region Methods

        public string GetPassword(object identifier)
        {
            string password = null;
            // An unknown identifier yields null rather than throwing.
            if (_passwords != null && _passwords.ContainsKey(identifier))
                password = _passwords[identifier];
            return password;
        }

        public void AddOrUpdatePassword(object identifier, string password)
        {
            // Overwrites an existing entry, so each identifier holds at most one password.
            if (_passwords.ContainsKey(identifier))
                _passwords[identifier] = password;
            else
                _passwords.Add(identifier, password);
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers' edits change what
        /// GetPassword returns.
        /// </summary>
        public Dictionary<object, string> Passwords
        {
            get { return _passwords; }
        }

        #endregion Properties

        #region Private variables

        private Dictionary<object, string> _passwords = new Dictionary<object, string>();

        #endregion Private variables
    }
}
