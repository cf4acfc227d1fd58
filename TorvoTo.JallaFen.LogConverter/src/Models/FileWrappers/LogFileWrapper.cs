/*
 * Reads a MessagePack log file as an async stream of records, each decoded into a dictionary keyed
 * by integer. Each call starts reading from the beginning of the file. A failure to create the
 * reader or to read a record ends the stream quietly, while a record that fails to decode is
 * yielded as null.
 */
using System.Buffers;
using TorvoTo.JallaFen.LogConverter.Misc;

namespace TorvoTo.JallaFen.LogConverter.Models.FileWrappers;

using MessagePack;
using MessagePack.Resolvers;

public class LogFileWrapper : FileWrapper
{
    #region Fields
    /// <summary>
    /// Types are tried with the custom formatter first, and the standard resolver handles whatever
    /// it does not.
    /// </summary>
    private static readonly MessagePackSerializerOptions _messagePackDeserializerOptions = MessagePackSerializerOptions.Standard
        .WithResolver(CompositeResolver.Create(new[] { CustomMessagePackObjectFormatter.Instance }, new[] { StandardResolver.Instance }));
    #endregion

    #region Methods

    #region Init
    public LogFileWrapper(string logFilePath) : base(logFilePath, FileMode.Open) { }
    #endregion
    
    #region Reading
    public async IAsyncEnumerable<Dictionary<int, object>> ReadRawLogData()
    {
        if(!FileCanBeUsed)
        {
            yield break;
        }

        // Rewinds so that a second enumeration reads the whole file again.
        FileStream!.Position = 0;
        MessagePackStreamReader? reader = default;
        try
        {
            reader = new(FileStream);
        }
        catch (Exception)
        {
            reader = default;
        }

        if (reader == default)
        {
            yield break;
        }

        CancellationTokenSource cts = new();
        do
        {
            ReadOnlySequence<byte>? sequenceNullable;
            try
            {
                sequenceNullable = await reader.ReadAsync(cts.Token);
            }
            catch (Exception)
            {
                break;
            }

            // A null sequence means the reader found no further record.
            if (sequenceNullable == null)
            {
                break;
            }

            Dictionary<int, object>? currentRecord;
            try
            {
                var sequence = sequenceNullable.Value;
                currentRecord = MessagePackSerializer.Deserialize<Dictionary<int, object>>(ref sequence, _messagePackDeserializerOptions, cts.Token);
            }
            catch
            {
                currentRecord = default;
            }

            yield return currentRecord!;
        }
        while (true);

        cts = default!;
        reader.Dispose();
    }
    #endregion
    
    #endregion
}
