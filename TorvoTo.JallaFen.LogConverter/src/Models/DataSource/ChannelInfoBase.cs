using TorvoTo.JallaFen.LogConverter.Utils;

namespace TorvoTo.JallaFen.LogConverter.Models.DataSource;

public class ChannelInfoBase<TFrameType>
    : ModelBase where TFrameType : Enum
{
    #region Fields
    private bool _shouldBeExported;
    private readonly Dictionary<TFrameType, uint?> _messageCounts;
    #endregion

    #region Properties
    public bool ShouldBeExported
    {
        get => _shouldBeExported;
        set
        {
            OnPropertyChanged(ref _shouldBeExported, value);
        }
    }
    
    public Dictionary<TFrameType, uint?> MessageCounts => _messageCounts;
    
    /// <summary>
    /// Null counts count as zero; summing as long avoids uint overflow, e.g. two counts of
    /// 4,000,000,000 give 8,000,000,000.
    /// </summary>
    public long TotalConvertibleMessagesCount => MessageCounts.Values.Sum(messageCount => (long)(messageCount ?? 0));
    public bool HasConvertibleMessages => TotalConvertibleMessagesCount > 0;
    #endregion

    #region Methods
    
    public void ResetMessageCountsToZero()
    {
        // Only existing keys are reset, so frame types must already be seeded, as the CAN
        // constructor does.
        // The keys are copied first: .NET Framework refuses a value change while the keys are
        // enumerated.
        MessageCounts.Keys.ToList().ForEach(channelFrameType => MessageCounts[channelFrameType] = 0);
        // Mutating the dictionary raises no notification by itself, so bindings are told
        // explicitly.
        IndicateMessageCountsChanged();
    }
    public void IndicateMessageCountsChanged() => IndicatePropertyChanged(nameof(MessageCounts));
    #endregion

    #region Init
    public ChannelInfoBase()
    {
        // Channels are exported by default until deselected.
        _shouldBeExported = true;
        _messageCounts = new();
    }
    #endregion
}
