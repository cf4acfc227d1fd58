using System;
using GemBox.Spreadsheet;
using QPlusLib;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace QPlus
{
    public partial class ReportExcelSave
    {
        #region 전역변수
        private readonly bool _isAdmin = true; //PDF 다운로드 시 일반 유저라도 관리자 뷰로 다운로드 할 수 있게 하는 기능(true), stage 별 데이터 확인 시 비정상적인 값 확인을 위한 방법.
        private readonly double _pageStartRow = 0;
        private readonly double _oneCellHeight = 360;
        /// <summary>
        /// Running total used during layout; it starts at zero for each new instance.
        /// </summary>
        private double _rowSum = 0;
        #region Raw Water Blending Form
        private CellRange _passInfo_Title_Range;
        private CellRange _passInfo_Range;
        #endregion
        #region Project Composition
        private CellRange _stage_tableHeader_Range;
        private CellRange _stage_Table_whiteRow_Range;
        private CellRange _stage_Table_blueRow_Range;
        #endregion
        #region Water Analysis
        private CellRange _waterAnalysis_Title_Range;
        private CellRange _waterAnalysis_TableHeader_Range;
        private CellRange _waterAnalysis_Table_whiteRow_Range;
        private CellRange _waterAnalysis_Table_blueRow_Range;
        private CellRange _waterAnalysis_all_Range;
        #endregion
        #region Water Analysis Stage
        private readonly CellRange _waterAnalysisStage_Range;
        private CellRange _waterAnalysisStage_conc_Range;
        private CellRange _waterAnalysisStage_per_Range;
        private CellRange _waterAnalysisStage_composite_Range;
        private CellRange _waterAnalysisStage_blendedPermeate_Range;
        private CellRange _1cell_Range;
        private CellRange _2cell_Range;
        private CellRange _3cell_Range;
        private CellRange _4cell_Range;
        private CellRange _5cell_Range;
        private CellRange _6cell_Range;
        #endregion
        #region Vessels
        private CellRange _vessels_Title_Range;
        private CellRange _vessels_TableHeader_Range;
        private CellRange _vessels_stageHeader_Range;
        private CellRange _vessels_Table_whiteRow_Range;
        private CellRange _vessels_Table_blueRow_Range;
        #endregion
        #region Solubility
        private CellRange _solubility_Title_Range;
        private CellRange _solubility_TableHeader_Range;
        private CellRange _solubility_Table_whiteRow_Range;
        private CellRange _solubility_Table_blueRow_Range;
        private CellRange _solubility_allRange;
        #endregion
        #region 유량 다이어그램
        private CellRange _flowDiagram_allRange;
        #endregion
        #region 경고메시지
        private CellRange _warnings_Title_Range;
        private CellRange _designWarnings_Title_Range;
        private CellRange _designWarnings_Range;
        private CellRange _stabilityWarnings_Title_Range;
        private CellRange _stabilityWarnings_Range;
        #endregion
        #region System Performance Summary
        private CellRange _systemSummary_Title_Range;
        private CellRange _systemSummary_TableHeader_Range;
        private CellRange _systemSummary_Table_whiteRow_Range;
        private CellRange _systemSummary_Table_blueRow_Range;
        #endregion
        #region 언어별 Split일때 표기 문구
        private CellRange _blendedFlow_Range;
        private CellRange _splitPermeateAnalysis_Range;
        #endregion
        #region 언어별 Blend일때 표기 문구
        private CellRange _bypass_Range;
        #endregion
        #region 언어별 문구 
        private string _stringPass = "Pass";
        private string _stringStage = "Stage";
        private string _stringSystem = "System";
        private string _stringBlendedFlow = "Blended Flow";
        private string _stringWaterAnalysis = "Water Analysis";
        private string _stringWithinVessels = "Within Vessels";
        private string _stringSolubility = "Solubility";
        private string _stringWarnings = "Warnings";
        /// <summary>
        /// This label is readonly and is never read from the language file, so it stays in English
        /// in every language.
        /// </summary>
        private readonly string _rawWaterBlending = "Raw water inflow";
        private string _stringSplitPermeateAnalysis = "Split Permeate Analysis";
        private string _stringFeedEnd = "Feed end";
        private string _stringTailEnd = "Tail End";
        private string _stringFeedEndProductFlow = "Feed End Product Flow";
        private string _stringByPassEndProductFlow = "By-Pass End Product Flow";
        private string _stringProductFlow = "Product Flow";
        private string _stringBrineRecirculation = "Brine Recirculation:";
        private string _stringPermeateRecirculation = "Permeate Recirculation:";
        private string _lastMessage = string.Empty;
        private string _stringRawWaterBlending01 = string.Empty;
        private string _stringRawWaterBlending02 = string.Empty;
        private string _stringRawWaterBlending03 = string.Empty;
        private string _stringRawWaterBlending04 = string.Empty;
        private string _stringRawWaterBlending05 = string.Empty;
        /// <summary>
        /// Holds eleven lines, filled only from the language file; with no file, every slot stays
        /// null.
        /// </summary>
        private string[] _lastMessages = new string[11];
        #endregion
        #region FD다이어그램 - pfd 이미지에 들어가는 문구
        private string _strFDRawFeed = "Raw Feed";
        private string _strFD1PROFeed = "1P RO Feed";
        private string _strFD1PBrine = "1P Brine";
        private string _strFD1PProduct = "1P Product";
        private string _strFD1PFEProduct = "1P Feed End Product";
        private string _strFD1PTEProduct = "1P Tail End Product";
        private string _strFD2PROFeed = "2P RO Feed";
        private string _strFD2PBrine = "2P Brine";
        private string _strFD2PProduct = "2P Product";
        private string _strFDBlendedProduct = "Blended Product";
        private string _strFD1PBrineRecirc = "1P Brine Recirculation";
        private string _strFD2PBrineRecirc = "2P Brine Recirculation";
        private string _strFD1PProductRecirc = "1P Product Recirculation";
        private string _strFD2PProductRecirc = "2P Product Recirculation";
        private string _strFDFeedByPass = "Feed Bypass";
        private string _strFD1PProductByPass = "1P Product Bypass";
        private string _strFD1PProductSplit = "1P Product Split";
        #endregion
        /// <summary>
        /// Set to -1 before any pass has been processed.
        /// </summary>
        private double _pass2의rawWaterPH가없을경우를대비한이전패스의PermPH = -1;
        private string _savePdfPathName = string.Empty;


        /// <summary>
        /// These warning texts are readonly, so they can only be filled in the constructor. When
        /// the warning file is missing they stay empty strings.
        /// </summary>
        private readonly string _warning_fluxOver = string.Empty;
        private readonly string _warning_recoveryOver = string.Empty;
        private readonly string _warning_concOver = string.Empty;
        private readonly string _warning_ElementDeltaP = string.Empty;
        private readonly string _Warning_PressureDeltaP = string.Empty;
        private readonly string _warning_concMin = string.Empty;
        private readonly string _warning_FeedOver = string.Empty;
        private readonly string _warning_langFileName = string.Empty;
        private XmlDocument _warXdoc = new XmlDocument();
        


        /// <summary>
        /// Copies every report label from the language file over the English defaults set in the
        /// field initializers. It runs only when the file exists; otherwise all labels keep their
        /// defaults and nothing is reported. Every attribute read below must be present on the
        /// lanStrings/lang node, since a missing one makes the indexer return null and the Value
        /// access throws. A missing lang node fails the same way.
        /// </summary>
        private void setLanguageText()
        {
            if (File.Exists(_langFileName))
            {
                
                // _xdoc and _langFileName are declared further down, but field initializers run
                // before any constructor body, so both are ready when the constructor calls this
                // method.
                _xdoc.Load(_langFileName);

                XmlNode value = _xdoc.SelectSingleNode("lanStrings/lang");
                _stringPass = value.Attributes["Pass"].Value.ToString();
                _stringStage = value.Attributes["Stage"].Value.ToString();
                _stringSystem = value.Attributes["System"].Value.ToString();
                _stringWaterAnalysis = value.Attributes["WaterAnalysis"].Value.ToString();
                _stringWithinVessels = value.Attributes["WithinVessels"].Value.ToString();
                _stringSolubility = value.Attributes["Solubility"].Value.ToString();
                _stringWarnings = value.Attributes["Warnings"].Value.ToString();
                _stringBlendedFlow = value.Attributes["BlendedFlow"].Value.ToString();
                _stringSplitPermeateAnalysis = value.Attributes["SplitPermeateAnalysis"].Value.ToString();
                _stringFeedEnd = value.Attributes["FeedEnd"].Value.ToString();
                _stringTailEnd = value.Attributes["TailEnd"].Value.ToString();
                _stringFeedEndProductFlow = value.Attributes["FeedEndProductFlow"].Value.ToString();
                _stringByPassEndProductFlow = value.Attributes["ByPassEndProductFlow"].Value.ToString();
                _stringProductFlow = value.Attributes["ProductFlow"].Value.ToString();
                _stringBrineRecirculation = value.Attributes["BrineRecirculation"].Value.ToString();
                _stringPermeateRecirculation = value.Attributes["PermeateRecirculation"].Value.ToString();
                _lastMessage = value.Attributes["Message"].Value.ToString();

                // The array was created with exactly 11 slots, matching Message_line01 to
                // Message_line11. Adding a line means growing the array and adding its read here.
                _lastMessages[0] = value.Attributes["Message_line01"].Value.ToString();
                _lastMessages[1] = value.Attributes["Message_line02"].Value.ToString();
                _lastMessages[2] = value.Attributes["Message_line03"].Value.ToString();
                _lastMessages[3] = value.Attributes["Message_line04"].Value.ToString();
                _lastMessages[4] = value.Attributes["Message_line05"].Value.ToString();
                _lastMessages[5] = value.Attributes["Message_line06"].Value.ToString();
                _lastMessages[6] = value.Attributes["Message_line07"].Value.ToString();
                _lastMessages[7] = value.Attributes["Message_line08"].Value.ToString();
                _lastMessages[8] = value.Attributes["Message_line09"].Value.ToString();
                _lastMessages[9] = value.Attributes["Message_line10"].Value.ToString();
                _lastMessages[10] = value.Attributes["Message_line11"].Value.ToString();

                // These five default to empty strings, not English text, so they stay blank when
                // the language file is absent.
                _stringRawWaterBlending01 = value.Attributes["RawWaterBlending01"].Value.ToString();
                _stringRawWaterBlending02 = value.Attributes["RawWaterBlending02"].Value.ToString();
                _stringRawWaterBlending03 = value.Attributes["RawWaterBlending03"].Value.ToString();
                _stringRawWaterBlending04 = value.Attributes["RawWaterBlending04"].Value.ToString();
                _stringRawWaterBlending05 = value.Attributes["RawWaterBlending05"].Value.ToString();


                // These are the captions drawn into the flow diagram image, loaded from the same
                // node as the section labels.
                _strFDRawFeed = value.Attributes["FDRawFeed"].Value.ToString();
                _strFD1PROFeed = value.Attributes["FD1PROFeed"].Value.ToString();
                _strFD1PBrine = value.Attributes["FD1PBrine"].Value.ToString();
                _strFD1PProduct = value.Attributes["FD1PProduct"].Value.ToString();
                _strFD1PFEProduct = value.Attributes["FD1PFEProduct"].Value.ToString();
                _strFD1PTEProduct = value.Attributes["FD1PTEProduct"].Value.ToString();
                _strFD2PROFeed = value.Attributes["FD2PROFeed"].Value.ToString();
                _strFD2PBrine = value.Attributes["FD2PBrine"].Value.ToString();
                _strFD2PProduct = value.Attributes["FD2PProduct"].Value.ToString();
                _strFDBlendedProduct = value.Attributes["FDBlendedProduct"].Value.ToString();
                _strFD1PBrineRecirc = value.Attributes["FD1PBrineRecirc"].Value.ToString();
                _strFD2PBrineRecirc = value.Attributes["FD2PBrineRecirc"].Value.ToString();
                _strFD1PProductRecirc = value.Attributes["FD1PProductRecirc"].Value.ToString();
                _strFD2PProductRecirc = value.Attributes["FD2PProductRecirc"].Value.ToString();

                _strFDFeedByPass = value.Attributes["FDFeedByPass"].Value.ToString();
                _strFD1PProductByPass = value.Attributes["FD1PProductByPass"].Value.ToString();

                _strFD1PProductSplit = value.Attributes["FD1PProductSplit"].Value.ToString();

            }
        }
        #endregion
        private Project _project;

        /// <summary>
        /// Starts at row 0 before any page break has been placed.
        /// </summary>
        private int _lastPageCutRow = 0;
        /// <summary>
        /// Report rows are written starting from row 18.
        /// </summary>
        private int _startRow = 18;
        private XmlDocument _xdoc = new XmlDocument();
        /// <summary>
        /// Built from Application.StartupPath, not the working directory, so the lookup does not
        /// depend on how the program was started.
        /// </summary>
        private readonly string _langFileName = Application.StartupPath + "\\lang\\default\\Report.xml";

        /// <summary>
        /// Loads the warning texts first and the report labels second. The two files are
        /// independent, so a missing warning file does not stop the labels from loading.
        /// </summary>
        public ReportExcelSave()
        {
            // GemBox requires the license to be set before any workbook is created or saved.
            // Setting it here means every instance has it before it does any spreadsheet work.
            SpreadsheetInfo.SetLicense("YOUR-GEMBOX-LICENSE-KEY");

            // Assigned here rather than inline because it is readonly and is then read right away
            // in this constructor.
            _warning_langFileName = Application.StartupPath + "\\lang\\default\\WarningMessage.xml";

            // The warning attributes are read only when the file exists. Each one must be present,
            // or the Value access throws and construction fails.
            if (File.Exists(_warning_langFileName))
            {
                _warXdoc.Load(_warning_langFileName);

                XmlNode value = _warXdoc.SelectSingleNode("lanStrings/lang");
                _warning_fluxOver = value.Attributes["FluxOver"].Value.ToString();
                _warning_recoveryOver = value.Attributes["RecoveryOver"].Value.ToString();
                _warning_concOver = value.Attributes["ConcentrationPolarizationOver"].Value.ToString();
                _warning_ElementDeltaP = value.Attributes["ElementDeltaP"].Value.ToString();
                _Warning_PressureDeltaP = value.Attributes["PressureDeltaP"].Value.ToString();
                _warning_concMin = value.Attributes["ConcentrateMinimum"].Value.ToString();
                _warning_FeedOver = value.Attributes["FeedOver"].Value.ToString();
            }
            else
            {
                // Shown on every construction while the file is missing. This blocks the caller
                // until the user closes the box, and then construction continues with empty
                // warning texts.
                MessageBox.Show("file not found");
            }

            // Called after the warning block so both language files are handled during
            // construction, before any report is built.
            setLanguageText();
        }

        private string _pfdImgPath = string.Empty;

        /// <summary>
        /// Writes the summary and detail report of the project as a PDF into the folder. The
        /// report generator is not in the repository.
        /// </summary>
        public void exportSummaryDetailReportToPDF(Project project, string selectedPath)
        {
            throw new NotSupportedException("The PDF report generator is not available in this version.");
        }


    }
}
