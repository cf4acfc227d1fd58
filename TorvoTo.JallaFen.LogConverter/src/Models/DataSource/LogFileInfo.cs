using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.LogConverter.Models.FileWrappers;
using TorvoTo.JallaFen.LogConverter.Utils;

namespace TorvoTo.JallaFen.LogConverter.Models.DataSource;

/// <summary>
/// What a loaded log file holds: its path and, per SENT and CAN channel, how many valid messages
/// of each frame type it has, plus counts of unsupported and unreadable records.
/// </summary>
public class LogFileInfo : ModelBase
{
    public class MessageCounter
    {
        public long Count { get; private set; }
        public bool HasAddedMessages => Count > 0;
        public void Add() => Count++;
        public void Reset() => Count = 0;
        public override string ToString() => Count.ToString();
    }

    private string _filePath = string.Empty;
    public string FilePath { get => _filePath; private set => OnPropertyChanged(ref _filePath, value); }

    private long _totalValidMessagesCount;
    public long TotalValidMessagesCount { get => _totalValidMessagesCount; private set => OnPropertyChanged(ref _totalValidMessagesCount, value); }

    public MessageCounter UnsupportedMessagesCounter { get; } = new();
    public MessageCounter MessagesWithReadingErrorsCounter { get; } = new();

    public Dictionary<ChannelId, SENTChannelInfo> SENTChannelInfos { get; } =
        Enum.GetValues<ChannelId>().ToDictionary(channelId => channelId, channelId => new SENTChannelInfo { ChannelId = channelId });

    public Dictionary<CANChannelId, CANChannelInfo> CANChannelInfos { get; } =
        Enum.GetValues<CANChannelId>().ToDictionary(channelId => channelId, channelId => new CANChannelInfo { CANChannelId = channelId });

    public async Task LoadAsync(LogFileWrapper logFile)
    {
        FilePath = logFile.FilePath;
        long validMessages = 0;
        UnsupportedMessagesCounter.Reset();
        MessagesWithReadingErrorsCounter.Reset();
        SENTChannelInfos.Values.ForEach(channelInfo => channelInfo.ResetMessageCountsToZero());
        CANChannelInfos.Values.ForEach(channelInfo => channelInfo.ResetMessageCountsToZero());

        var logEntry = new LogEntry();
        await foreach (Dictionary<int, object> rawLogDataEntry in logFile.ReadRawLogData())
        {
            var result = rawLogDataEntry == null
                ? LogEntry.RawDataApplicationResult.DataError
                : logEntry.ApplyFromRaw(rawLogDataEntry, true);

            if (result == LogEntry.RawDataApplicationResult.DataError)
            {
                MessagesWithReadingErrorsCounter.Add();
                continue;
            }
            if (result == LogEntry.RawDataApplicationResult.UnsupportedMessage)
            {
                UnsupportedMessagesCounter.Add();
                continue;
            }

            validMessages++;
            if (logEntry.IsSENTFrameRelated)
            {
                var counts = SENTChannelInfos[logEntry.SENTChannelId!.Value].MessageCounts;
                counts[logEntry.SENTFrameType!.Value] = (counts[logEntry.SENTFrameType.Value] ?? 0) + 1;
            }
            else
            {
                var counts = CANChannelInfos[logEntry.CANChannelId!.Value].MessageCounts;
                counts[logEntry.CANFrameType!.Value] = (counts[logEntry.CANFrameType.Value] ?? 0) + 1;
            }
        }

        TotalValidMessagesCount = validMessages;
        SENTChannelInfos.Values.ForEach(channelInfo => channelInfo.IndicateMessageCountsChanged());
        CANChannelInfos.Values.ForEach(channelInfo => channelInfo.IndicateMessageCountsChanged());
    }
}
