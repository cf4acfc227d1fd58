// Stand-in for Microsoft.Owin: PathString, a request path or path prefix.
using System;

namespace Microsoft.Owin
{
    public struct PathString
    {
        public static readonly PathString Empty = new PathString(string.Empty);

        public PathString(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public bool HasValue => !string.IsNullOrEmpty(Value);

        /// <summary>
        /// True when this path starts with other as whole segments; remaining gets the rest.
        /// </summary>
        public bool StartsWithSegments(PathString other, out PathString remaining)
        {
            var value1 = Value ?? string.Empty;
            var value2 = other.Value ?? string.Empty;
            if (value1.StartsWith(value2, StringComparison.OrdinalIgnoreCase) &&
                (value1.Length == value2.Length || value1[value2.Length] == '/'))
            {
                remaining = new PathString(value1.Substring(value2.Length));
                return true;
            }
            remaining = Empty;
            return false;
        }

        public override string ToString() => Value ?? string.Empty;
    }
}
