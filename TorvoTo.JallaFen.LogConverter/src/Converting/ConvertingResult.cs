using TorvoTo.JallaFen.LogConverter.Misc;

namespace TorvoTo.JallaFen.LogConverter.Converting;

public class ConvertingResult
{
    public bool Success { get; set; }
    public ConvertingErrorType ErrorType { get; set; }
    public long NumMessagesExported { get; set; }
    public long TotalNumMessagesToExport { get; set; }
}
