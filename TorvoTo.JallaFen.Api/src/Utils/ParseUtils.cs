/*
 * Formats and parses device identifiers and message data: serial numbers as eight hex digits, MAC
 * addresses as colon-separated hex, IPv4 addresses checked and split by one shared regex, and a
 * microsecond timestamp read from raw message bytes.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace TorvoTo.JallaFen.Api.Utils
{
    public static class ParseUtils
    {
        /// <summary>
        /// Each octet alternative accepts only 0–255, so "256" fails while "01" passes, and
        /// whitespace is allowed around the dots and at both ends.
        /// </summary>
        private static readonly Regex ipValidation = new Regex(
            @"(?:^\s*" + "(?<octet0>25[0-5]|2[0-4][0-9]|1?[0-9][0-9]|[0-9])" + @"\s*\.\s*" +
                       "(?<octet1>25[0-5]|2[0-4][0-9]|1?[0-9][0-9]|[0-9])" + @"\s*\.\s*" +
                       "(?<octet2>25[0-5]|2[0-4][0-9]|1?[0-9][0-9]|[0-9])" + @"\s*\.\s*" +
                       "(?<octet3>25[0-5]|2[0-4][0-9]|1?[0-9][0-9]|[0-9]))" + @"\s*$");

        /// <summary>
        /// For example, 26 gives "0000001A".
        /// </summary>
        public static string ParseSerialNumber(uint serialNumber) => serialNumber.ToString("X8");

        /// <summary>
        /// BitConverter writes uppercase hex pairs joined by '-', which become ':' here, e.g.
        /// "00:1A:2B".
        /// </summary>
        public static string ParseMACAddress(byte[] macAddressBytes) => BitConverter.ToString(macAddressBytes).Replace('-', ':');

        public static bool IsIPAddress(string ipAddressStr) => ipValidation.IsMatch(ipAddressStr);

        public static string ParseIPAddressFromBytes(byte[] ipAddressBytes) => String.Join(".", ipAddressBytes.Select(
            ipAddresByte => ipAddresByte.ToString()
            ));

        public static bool TryParseIPAddressFromString(string ipAddressStr, out byte[] ipAddress)
        {
            var match = ipValidation.Match(ipAddressStr);

            if (match.Success)
            {
                // Group 0 is the whole match, so skipping it leaves the four named octet groups in
                // order; byte.Parse cannot fail because the regex already limits each octet to
                // 0–255.
                ipAddress = match.Groups.Cast<Group>()
                    .Skip(1)
                    .Select(octetGroup => byte.Parse(octetGroup.Value))
                    .ToArray();

                return true;
            }
            else
            {
                // On failure the out value is an empty array, not null.
                ipAddress = Array.Empty<byte>();
                return false;
            }
        }

        public static TimeSpan? GetMessageTimestamp(byte[] messageRawData, int timeStampFirstByteIndex)
        {
            // Needs eight bytes starting at the index; BitConverter reads them in the machine's
            // byte order.
            if (messageRawData.Length - timeStampFirstByteIndex >= 8)
            {
                ulong message_timestamp_microseconds = BitConverter.ToUInt64(messageRawData, timeStampFirstByteIndex);
                // Microseconds are rounded to whole milliseconds, e.g. 2,400 µs gives 2 ms.
                ulong message_timestamp_ms = (ulong)Math.Round(message_timestamp_microseconds / 1000.0);
                return TimeSpan.FromMilliseconds(message_timestamp_ms);
            }
            return null;
        }
    }
}
