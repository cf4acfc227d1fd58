using MessagePack;
using MessagePack.Formatters;

namespace TorvoTo.JallaFen.LogConverter.Models.FileWrappers;

/// <summary>
/// Reads each record value at its MessagePack wire type (fixint and uint8 as byte, uint32 as uint,
/// arrays as object[] of such values, bin as byte[]), which is how LogEntry unboxes them.
/// </summary>
public sealed class CustomMessagePackObjectFormatter : IMessagePackFormatter<object>
{
    public static readonly CustomMessagePackObjectFormatter Instance = new();

    private CustomMessagePackObjectFormatter() { }

    public void Serialize(ref MessagePackWriter writer, object value, MessagePackSerializerOptions options)
        => PrimitiveObjectFormatter.Instance.Serialize(ref writer, value, options);

    public object Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        => PrimitiveObjectFormatter.Instance.Deserialize(ref reader, options);
}
