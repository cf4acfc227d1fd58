/*
 * Toolbar image identifiers. SvgItemImagesHelper uses values 0 to 11 as indexes into its image
 * list and handles Empty before indexing.
 */
namespace Brarivik.Model.Ui.ConfigContainer.Helpers
{
  internal enum ItemImage
  {
    HelpDtm = 0,
    HelpDevice = 1,
    ExpertMode = 2,
    ImportParameters = 3,
    ExportParameters = 4,
    ReadValues = 5,
    WriteValues = 6,
    CompareValues = 7,
    ExcelExport = 8,
    DisplayChannelwise = 9,
    DirectMode = 10,
    ShowIdentArea = 11,

    Empty = 99
  }
}
