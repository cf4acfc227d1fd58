// Stand-in for GemBox.Spreadsheet (not served here): SpreadsheetInfo.SetLicense and the CellRange type QPlus's report fields hold.
namespace GemBox.Spreadsheet
{
    public static class SpreadsheetInfo
    {
        /// <summary>The key last handed in; nothing here checks or unlocks anything with it.</summary>
        public static string LicenseKey { get; private set; }

        public static void SetLicense(string serialKey)
        {
            LicenseKey = serialKey;
        }
    }

    /// <summary>A rectangular block of worksheet cells.</summary>
    public class CellRange
    {
        public int FirstRowIndex { get; set; }
        public int FirstColumnIndex { get; set; }
        public int LastRowIndex { get; set; }
        public int LastColumnIndex { get; set; }
    }
}
