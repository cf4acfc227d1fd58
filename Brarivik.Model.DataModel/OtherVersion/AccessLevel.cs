/*
 * Holds one access level: a name, an optional password and the integer level exposed through cv.
 * Two instances compare equal when the other object is exactly an AccessLevel and its cv matches;
 * name and password play no part in equality.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;

namespace Brarivik.Model.DataModel
{
    public class AccessLevel
    {

        private string _LevelName;
        private string _Password;
        private int _AccessLevel;

        public int cv
        {
            get
            {
                return _AccessLevel;
            }

            set
            {
                _AccessLevel = value;
            }
        }

        public string LevelName
        {
            get
            {
                return _LevelName;
            }
            set
            {
                _LevelName = value;
            }
        }

        /// <summary>
        /// True only for a non-null, non-empty password; the constructor stores an empty one, so a
        /// new level requires none until a password is set.
        /// </summary>
        public bool PasswordRequired
        {
            get
            {
                return !string.IsNullOrEmpty(Password);
            }
        }

        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password = value;
            }
        }

        public override bool Equals(object obj)
        {
            bool EqualsRet = default;

            // Null gives false; the exact-type check means a subclass instance never equals an
            // AccessLevel, even with the same cv.
            if (Information.IsNothing(RuntimeHelpers.GetObjectValue(obj)))
            {
                EqualsRet = false;
            }
            else if (ReferenceEquals(obj.GetType(), typeof(AccessLevel)) && ((AccessLevel)obj).cv == cv)
            {
                EqualsRet = true;
            }
            else
            {
                EqualsRet = false;
            }

            return EqualsRet;
        }


        public AccessLevel()
        {
            _Password = string.Empty;
            _LevelName = string.Empty;
            _AccessLevel = 0;
        }
    }
}
