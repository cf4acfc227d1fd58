namespace TorvoTo.JallaFen.LogConverter.Misc;

public static class Literals
{
    public const string LogFileFilter = "Log files (*.log;*.bin)|*.log;*.bin|All files (*.*)|*.*";
    public const string LoadingLogFileIndicatorMessage = "Loading log file...";
    public const string ConvertingLogFileIndicatorMessage = "Converting log file...";
    public const string LogFileIsInUse = "the file is in use by another process.";
    public const string LogFileNotExist = "the file does not exist.";
    public const string OpenLogFileErrorUnknown = "the file could not be opened.";
    public const string LogFilePathPrefix = "File \"";
    public const string FileErrorLogMiddle = "\": ";
    public const string ApplicationLogTimestampPrefix = "[";
    public const string MergedString = "] ";
}
