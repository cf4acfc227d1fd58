/*
 * Describes one CAN channel for export, identified by a CANChannelId, with per-frame-type message
 * counts kept in ChannelInfoBase.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.LogConverter.Models.DataSource;

public class CANChannelInfo : ChannelInfoBase<CANFrameType>
{
    #region Fields
    private readonly CANChannelId _canChannelId;
    #endregion
    
    #region Properties
    public CANChannelId CANChannelId { get => _canChannelId; init => _canChannelId = value; }
    #endregion

    #region Methods

    #region Init
    public CANChannelInfo()
    {
        foreach (var canFrameType in Enum.GetValues<CANFrameType>())
        {
            // The default for uint? is null, so each frame type starts as a key with an unknown
            // count, which the total counts as zero.
            MessageCounts[canFrameType] = default;
        }
    }
    #endregion

    #endregion
}
