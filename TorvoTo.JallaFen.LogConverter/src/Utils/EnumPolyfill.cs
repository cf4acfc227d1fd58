namespace TorvoTo.JallaFen.LogConverter;

/// <summary>
/// The generic Enum.GetValues/IsDefined that .NET 5 added, for .NET Framework.
/// </summary>
public static class EnumPolyfill
{
    extension(Enum)
    {
        public static T[] GetValues<T>() where T : struct, Enum => (T[])Enum.GetValues(typeof(T));

        public static bool IsDefined<T>(T value) where T : struct, Enum => Enum.IsDefined(typeof(T), value);
    }
}
