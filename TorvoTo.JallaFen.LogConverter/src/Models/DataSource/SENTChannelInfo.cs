using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.LogConverter.Models.DataSource;

public class SENTChannelInfo : ChannelInfoBase<SENTFrameType>
{
    #region Fields
    private readonly ChannelId _channelId;
    #endregion

    #region Properties
    public ChannelId ChannelId { get => _channelId; init => _channelId = value; }
    #endregion

    #region Init
    public SENTChannelInfo()
    {
        foreach (var sentFrameType in Enum.GetValues<SENTFrameType>())
        {
            MessageCounts[sentFrameType] = default;
        }
    }
    #endregion
}
