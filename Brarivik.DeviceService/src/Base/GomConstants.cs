using System.Collections.Generic;

namespace Brarivik.DeviceService.Base
{
    /// <summary>
    /// GOM objects of the device web server that the Ajax calls use.
    /// </summary>
    public static class GomConstants
    {
        /// <summary>Read: 0 = no one logged in; write the password to log in, nothing to log off.</summary>
        public const uint WEBSERVER_CHECK_PASSWORD = 0x36000D;
        /// <summary>Write the new password while logged in.</summary>
        public const uint WEBSERVER_CHANGE_PASSWORD = 0x36000E;
        /// <summary>Read: 1 = the caller is logged in as administrator.</summary>
        public const uint WEBSERVER_USER_TYPE = 0x36000F;
    }

    /// <summary>
    /// Component classes of a device; a component's version is object (class &lt;&lt; 16), instance 1.
    /// </summary>
    public enum ComponentClassId : uint
    {
        argee = 0x49
    }

    public static class ByteArrayExtensions
    {
        /// <summary>
        /// The positions where pattern starts in source.
        /// </summary>
        public static IEnumerable<int> PatternAt(this byte[] source, byte[] pattern)
        {
            for (var i = 0; i + pattern.Length <= source.Length; i++)
            {
                var match = true;
                for (var j = 0; j < pattern.Length && match; j++)
                    match = source[i + j] == pattern[j];
                if (match)
                    yield return i;
            }
        }
    }
}
