/*
 * Holds export options: whether values are exported as text, plus an on/off flag per SENT and CAN
 * frame type, with everything enabled by default.
 */
namespace TorvoTo.JallaFen.LogConverter.Models;

using Api.Misc;

public class ExportSettingsViewModel : ModelBase
{
    private bool _ExportValuesAsText;
    public bool ExportValuesAsText
    {
        get => _ExportValuesAsText;
        set => OnPropertyChanged(ref _ExportValuesAsText, value);
    }

    private readonly Dictionary<SENTFrameType, bool> _SENTFrameTypesForExport;
    /// <summary>
    /// The dictionary itself is exposed, so callers toggle flags by editing entries in place.
    /// </summary>
    public Dictionary<SENTFrameType, bool> SENTFrameTypesForExport => _SENTFrameTypesForExport;

    private readonly Dictionary<CANFrameType, bool> _CANFrameTypesForExport;
    public Dictionary<CANFrameType, bool> CANFrameTypesForExport => _CANFrameTypesForExport;


    public ExportSettingsViewModel()
    {
        _ExportValuesAsText = true;

        _SENTFrameTypesForExport = new Dictionary<SENTFrameType, bool>();
        _CANFrameTypesForExport = new Dictionary<CANFrameType, bool>();
        // Each defined enum member gets a true entry, so lookups for any frame type find a key.
        foreach (SENTFrameType F in Enum.GetValues<SENTFrameType>()) _SENTFrameTypesForExport[F] = true;
        foreach (CANFrameType F in Enum.GetValues<CANFrameType>()) _CANFrameTypesForExport[F] = true;
    }
}
