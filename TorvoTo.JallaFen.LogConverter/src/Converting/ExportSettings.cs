using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.LogConverter.Converting;

/// <summary>
/// What a conversion writes: the channels and frame types picked for SENT and CAN, and whether
/// enum values are written as their display text.
/// </summary>
public class ExportSettings
{
    public ChannelExportSettings<ChannelId, SENTFrameType> SENTExportSettings { get; set; } = new();
    public ChannelExportSettings<CANChannelId, CANFrameType> CANExportSettings { get; set; } = new();
    public bool ExportValuesAsText { get; set; }
}

public class ChannelExportSettings<TChannelId, TFrameType>
{
    public HashSet<TChannelId> ExportedChannels { get; set; } = new();
    public HashSet<TFrameType> ExportedFrameTypes { get; set; } = new();
}
