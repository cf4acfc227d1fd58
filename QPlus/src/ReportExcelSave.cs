/*
 * Builds a project design report as a spreadsheet on one GemBox worksheet and saves it as .xlsx or
 * PDF. The constructor loads the warning strings and the report labels from the language XML
 * files. The three export methods call buildReport, which writes each section in sheet order:
 * project header, system summary, then per used pass the stage table and, for detailed reports,
 * water analysis, vessels and solubility, then warnings. Every writer appends rows at the shared
 * cursor _startRow through addRow. All of them read _project and _ws, so buildReport must set
 * those before any writer runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>
        /// Value that writeProjectHeader resets _rowSum to at the start of every report.
        /// </summary>
        private readonly double _pageStartRow = 0;
        /// <summary>
        /// Height given to every row that addRow closes, and the amount _rowSum grows by per row.
        /// </summary>
        private readonly double _oneCellHeight = 360;
        /// <summary>
        /// Running total of row heights since the report start; after the 18 header rows it is 18 ×
        /// 360 = 6480.
        /// </summary>
        private double _rowSum = 0;
        #region Raw Water Blending Form
        /// <summary>
        /// Each CellRange below that a writer assigns is overwritten for every pass, so after a
        /// report it refers to the last used pass; white and blue fields keep the last even-indexed
        /// and odd-indexed row.
        /// </summary>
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
        /// <summary>
        /// English defaults; setLanguageText replaces them only when Report.xml exists.
        /// </summary>
        private string _stringPass = "Pass";
        private string _stringStage = "Stage";
        private string _stringSystem = "System";
        private string _stringBlendedFlow = "Blended Flow";
        private string _stringWaterAnalysis = "Water Analysis";
        private string _stringWithinVessels = "Within Vessels";
        private string _stringSolubility = "Solubility";
        private string _stringWarnings = "Warnings";
        /// <summary>
        /// Readonly and never localized; labels pass 1's raw water blending row.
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
        /// <summary>
        /// Closing bold line of the warnings section; it is written only when non-empty, so it
        /// stays out of the report without a language file.
        /// </summary>
        private string _lastMessage = string.Empty;
        private string _stringRawWaterBlending01 = string.Empty;
        private string _stringRawWaterBlending02 = string.Empty;
        private string _stringRawWaterBlending03 = string.Empty;
        private string _stringRawWaterBlending04 = string.Empty;
        private string _stringRawWaterBlending05 = string.Empty;
        /// <summary>
        /// Filled from Message_line01 to Message_line11; writeWarnings skips null entries, so none
        /// are written when Report.xml is absent.
        /// </summary>
        private string[] _lastMessages = new string[11];
        #endregion
        #region FD다이어그램 - pfd 이미지에 들어가는 문구
        /// <summary>
        /// Labels read by setLanguageText from the FD-prefixed attributes of the language node.
        /// </summary>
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
        private double _pass2의rawWaterPH가없을경우를대비한이전패스의PermPH = -1;
        /// <summary>
        /// Full path of the last PDF written by exportSummaryDetailReportToPDF.
        /// </summary>
        private string _savePdfPathName = string.Empty;


        /// <summary>
        /// Readonly warning texts, assigned only in the constructor from WarningMessage.xml; they
        /// stay empty when that file is missing.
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
        /// Reads every label from the lanStrings/lang node when Report.xml exists, and keeps the
        /// English defaults otherwise. Each attribute must be present: the XmlAttributeCollection
        /// indexer returns null for a missing name, so .Value then throws and leaves the strings
        /// assigned before it changed. SelectSingleNode returning null, or malformed XML in Load,
        /// also throws.
        /// </summary>
        private void setLanguageText()
        {
            if (File.Exists(_langFileName))
            {
                
                // _xdoc and _langFileName are declared further down, but field initializers run
                // before the constructor body, so both are ready here.
                _xdoc.Load(_langFileName);

                XmlNode langNode = _xdoc.SelectSingleNode("lanStrings/lang");
                _stringPass = langNode.Attributes["Pass"].Value.ToString();
                _stringStage = langNode.Attributes["Stage"].Value.ToString();
                _stringSystem = langNode.Attributes["System"].Value.ToString();
                _stringWaterAnalysis = langNode.Attributes["WaterAnalysis"].Value.ToString();
                _stringWithinVessels = langNode.Attributes["WithinVessels"].Value.ToString();
                _stringSolubility = langNode.Attributes["Solubility"].Value.ToString();
                _stringWarnings = langNode.Attributes["Warnings"].Value.ToString();
                _stringBlendedFlow = langNode.Attributes["BlendedFlow"].Value.ToString();
                _stringSplitPermeateAnalysis = langNode.Attributes["SplitPermeateAnalysis"].Value.ToString();
                _stringFeedEnd = langNode.Attributes["FeedEnd"].Value.ToString();
                _stringTailEnd = langNode.Attributes["TailEnd"].Value.ToString();
                _stringFeedEndProductFlow = langNode.Attributes["FeedEndProductFlow"].Value.ToString();
                _stringByPassEndProductFlow = langNode.Attributes["ByPassEndProductFlow"].Value.ToString();
                _stringProductFlow = langNode.Attributes["ProductFlow"].Value.ToString();
                _stringBrineRecirculation = langNode.Attributes["BrineRecirculation"].Value.ToString();
                _stringPermeateRecirculation = langNode.Attributes["PermeateRecirculation"].Value.ToString();
                _lastMessage = langNode.Attributes["Message"].Value.ToString();

                // Array slots 0 to 10 match attributes Message_line01 to Message_line11.
                _lastMessages[0] = langNode.Attributes["Message_line01"].Value.ToString();
                _lastMessages[1] = langNode.Attributes["Message_line02"].Value.ToString();
                _lastMessages[2] = langNode.Attributes["Message_line03"].Value.ToString();
                _lastMessages[3] = langNode.Attributes["Message_line04"].Value.ToString();
                _lastMessages[4] = langNode.Attributes["Message_line05"].Value.ToString();
                _lastMessages[5] = langNode.Attributes["Message_line06"].Value.ToString();
                _lastMessages[6] = langNode.Attributes["Message_line07"].Value.ToString();
                _lastMessages[7] = langNode.Attributes["Message_line08"].Value.ToString();
                _lastMessages[8] = langNode.Attributes["Message_line09"].Value.ToString();
                _lastMessages[9] = langNode.Attributes["Message_line10"].Value.ToString();
                _lastMessages[10] = langNode.Attributes["Message_line11"].Value.ToString();

                _stringRawWaterBlending01 = langNode.Attributes["RawWaterBlending01"].Value.ToString();
                _stringRawWaterBlending02 = langNode.Attributes["RawWaterBlending02"].Value.ToString();
                _stringRawWaterBlending03 = langNode.Attributes["RawWaterBlending03"].Value.ToString();
                _stringRawWaterBlending04 = langNode.Attributes["RawWaterBlending04"].Value.ToString();
                _stringRawWaterBlending05 = langNode.Attributes["RawWaterBlending05"].Value.ToString();


                _strFDRawFeed = langNode.Attributes["FDRawFeed"].Value.ToString();
                _strFD1PROFeed = langNode.Attributes["FD1PROFeed"].Value.ToString();
                _strFD1PBrine = langNode.Attributes["FD1PBrine"].Value.ToString();
                _strFD1PProduct = langNode.Attributes["FD1PProduct"].Value.ToString();
                _strFD1PFEProduct = langNode.Attributes["FD1PFEProduct"].Value.ToString();
                _strFD1PTEProduct = langNode.Attributes["FD1PTEProduct"].Value.ToString();
                _strFD2PROFeed = langNode.Attributes["FD2PROFeed"].Value.ToString();
                _strFD2PBrine = langNode.Attributes["FD2PBrine"].Value.ToString();
                _strFD2PProduct = langNode.Attributes["FD2PProduct"].Value.ToString();
                _strFDBlendedProduct = langNode.Attributes["FDBlendedProduct"].Value.ToString();
                _strFD1PBrineRecirc = langNode.Attributes["FD1PBrineRecirc"].Value.ToString();
                _strFD2PBrineRecirc = langNode.Attributes["FD2PBrineRecirc"].Value.ToString();
                _strFD1PProductRecirc = langNode.Attributes["FD1PProductRecirc"].Value.ToString();
                _strFD2PProductRecirc = langNode.Attributes["FD2PProductRecirc"].Value.ToString();

                _strFDFeedByPass = langNode.Attributes["FDFeedByPass"].Value.ToString();
                _strFD1PProductByPass = langNode.Attributes["FD1PProductByPass"].Value.ToString();

                _strFD1PProductSplit = langNode.Attributes["FD1PProductSplit"].Value.ToString();

            }
        }
        #endregion
        /// <summary>
        /// Project being written; buildReport sets it and every helper reads units, passes and
        /// results from it.
        /// </summary>
        private Project _project;

        private int _lastPageCutRow = 0;
        /// <summary>
        /// Row cursor: the index of the next row to write. addRow advances it and
        /// writeProjectHeader resets it to 0; the start value 18 equals the row after the header.
        /// </summary>
        private int _startRow = 18;
        private XmlDocument _xdoc = new XmlDocument();
        /// <summary>
        /// Built from the executable's folder, so the file is found the same way whatever the
        /// current directory is.
        /// </summary>
        private readonly string _langFileName = Application.StartupPath + "\\lang\\default\\Report.xml";

        /// <summary>
        /// Sets the GemBox license before any ExcelFile is created, loads the warning texts, then
        /// loads the report labels.
        /// </summary>
        public ReportExcelSave()
        {
            // GemBox requires the license call before any spreadsheet object is used.
            SpreadsheetInfo.SetLicense("YOUR-GEMBOX-LICENSE-KEY");

            // Readonly fields can be assigned here because this is the constructor.
            _warning_langFileName = Application.StartupPath + "\\lang\\default\\WarningMessage.xml";

            if (File.Exists(_warning_langFileName))
            {
                _warXdoc.Load(_warning_langFileName);

                // The same lookup rules as in setLanguageText apply: a missing node or attribute
                // throws.
                XmlNode langNode = _warXdoc.SelectSingleNode("lanStrings/lang");
                _warning_fluxOver = langNode.Attributes["FluxOver"].Value.ToString();
                _warning_recoveryOver = langNode.Attributes["RecoveryOver"].Value.ToString();
                _warning_concOver = langNode.Attributes["ConcentrationPolarizationOver"].Value.ToString();
                _warning_ElementDeltaP = langNode.Attributes["ElementDeltaP"].Value.ToString();
                _Warning_PressureDeltaP = langNode.Attributes["PressureDeltaP"].Value.ToString();
                _warning_concMin = langNode.Attributes["ConcentrateMinimum"].Value.ToString();
                _warning_FeedOver = langNode.Attributes["FeedOver"].Value.ToString();
            }
            else
            {
                // Construction continues after the message box, leaving the warning strings empty.
                MessageBox.Show("file not found");
            }

            // Runs whether or not the warning file was found, so the report labels are loaded
            // independently of it.
            setLanguageText();
        }

        private string _pfdImgPath = string.Empty;

        /// <summary>
        /// Writes the summary and detail report of the project as a PDF into the folder, named
        /// after the project.
        /// </summary>
        public void exportSummaryDetailReportToPDF(Project project, string selectedPath)
        {
            // GemBox picks the output format from the file extension, so the ".pdf" suffix
            // produces a PDF of the detailed report.
            _savePdfPathName = Path.Combine(selectedPath, reportFileName(project) + ".pdf");
            buildReport(project, true).Save(_savePdfPathName);
        }

        /// <summary>Writes the whole design report (summary and details) to an .xlsx file.</summary>
        public void exportDesignToExcel(Project project, string fileName)
        {
            // The format follows the extension of the caller's fileName.
            buildReport(project, true).Save(fileName);
        }

        /// <summary>Writes the summary part of the report to "name_Summary.xlsx" in the folder and returns its path.</summary>
        public string exportSummaryToExcel(Project project, string selectedPath)
        {
            // reportFileName replaces characters that are invalid in file names before
            // "_Summary.xlsx" is appended.
            string fileName = Path.Combine(selectedPath, reportFileName(project) + "_Summary.xlsx");
            buildReport(project, false).Save(fileName);
            return fileName;
        }

        #region 리포트 생성
        /// <summary>
        /// Only worksheet of the current report; buildReport replaces it with a new one on each
        /// call.
        /// </summary>
        private ExcelWorksheet _ws;
        /// <summary>
        /// Last column index, so merged rows span 11 columns, 0 to 10.
        /// </summary>
        private const int _lastColumn = 10;
        /// <summary>
        /// Fill colors: title rows, table headers (kind 0) and alternate blue rows (kind 2).
        /// </summary>
        private static readonly SpreadsheetColor _titleColor = SpreadsheetColor.FromArgb(189, 215, 238);
        private static readonly SpreadsheetColor _headerColor = SpreadsheetColor.FromArgb(221, 235, 247);
        private static readonly SpreadsheetColor _blueRowColor = SpreadsheetColor.FromArgb(242, 247, 252);

        /// <summary>
        /// Lays the report out on one sheet: the project header in rows 0 to 17, then the system
        /// summary, each used pass's stages, and (detailed) its water analysis, vessels and
        /// solubility, then the warnings. Results come from passExportList where a run filled it;
        /// otherwise the design values of the passes are shown.
        /// </summary>
        internal ExcelFile buildReport(Project project, bool detailed)
        {
            _project = project;
            ExcelFile file = new ExcelFile();
            _ws = file.Worksheets.Add("Report");
            // Widths are in 1/256 of a character: the label column is 26 characters wide and
            // columns 1 to 10 are 12 each.
            _ws.Columns[0].Width = 26 * 256;
            for (int c = 1; c <= _lastColumn; c++)
                _ws.Columns[c].Width = 12 * 256;

            writeProjectHeader();
            // Keeps the original list indices of used passes, so labels stay pi + 1; with pass 1
            // unused and pass 2 used, passes is [1] and the sheet shows "Pass 2".
            var passes = Enumerable.Range(0, project.passList.Count).Where(i => project.passList[i].usePass).ToList();
            // Writers append at the cursor, so this call order is the sheet order;
            // writeProjectHeader must run first because it resets the cursor.
            writeSystemSummary(passes);
            foreach (int pi in passes)
            {
                writePassInfo(pi);
                if (detailed)
                {
                    writeWaterAnalysis(pi);
                    writeVessels(pi);
                    writeSolubility(pi);
                }
            }
            writeWarnings(passes);
            return file;
        }

        /// <summary>
        /// Returns null when no result exists at that index, for example before any run; callers
        /// treat null as "show design values or blanks".
        /// </summary>
        private ProjectExportData exportData(int pi)
        {
            return pi < _project.passExportList.Count ? _project.passExportList[pi] : null;
        }

        /// <summary>
        /// Convert internal gpd, psi and gfd values into the project's display units.
        /// </summary>
        private double flow(double gpd) { return Q_Conversion.flowChangeForPrint(gpd, _project.nowUnit.Flow); }
        private double pressure(double psi) { return Q_Conversion.pressureChangeForPrint(psi, _project.nowUnit.Pressure); }
        private double flux(double gfd) { return Q_Conversion.fluxChangeForPrint(gfd, _project.nowUnit.Flux); }
        /// <summary>
        /// Unit suffixes in parentheses for column headers, matching the conversions above.
        /// </summary>
        private string flowUnit { get { return "(" + Q_Conversion.flowConvert(_project.nowUnit.Flow) + ")"; } }
        private string pressureUnit { get { return "(" + _project.nowUnit.Pressure + ")"; } }
        private string fluxUnit { get { return "(" + _project.nowUnit.Flux + ")"; } }

        /// <summary>
        /// Closes the current row: sets its height, adds it to _rowSum and moves the cursor down.
        /// Called alone, it leaves an empty spacer row.
        /// </summary>
        private void addRow()
        {
            _ws.Rows[_startRow].Height = (int)_oneCellHeight;
            _rowSum += _oneCellHeight;
            _startRow++;
        }

        /// <summary>
        /// Merges columns 0 to _lastColumn of the current row. Title rows get bold text and the
        /// title fill; plain rows keep the default style. It returns the range so callers can store
        /// it.
        /// </summary>
        private CellRange mergedRow(string text, bool title)
        {
            CellRange r = _ws.Cells.GetSubrangeAbsolute(_startRow, 0, _startRow, _lastColumn);
            r.Merged = true;
            r.Value = text;
            if (title)
            {
                r.Style.Font.Weight = ExcelFont.BoldWeight;
                r.Style.FillPattern.SetSolid(_titleColor);
            }
            addRow();
            return r;
        }

        /// <summary>kind: 0 header, 1 white row, 2 blue row. Numbers are rounded to two decimals.</summary>
        private CellRange tableRow(int kind, params object[] values)
        {
            CellRange r = _ws.Cells.GetSubrangeAbsolute(_startRow, 0, _startRow, values.Length - 1);
            for (int i = 0; i < values.Length; i++)
                _ws.Cells[_startRow, i].Value = values[i] is double d ? (object)System.Math.Round(d, 2) : values[i];
            if (kind == 0)
            {
                r.Style.Font.Weight = ExcelFont.BoldWeight;
                r.Style.FillPattern.SetSolid(_headerColor);
            }
            else if (kind == 2)
                r.Style.FillPattern.SetSolid(_blueRowColor);
            addRow();
            return r;
        }

        private void writeProjectHeader()
        {
            // Resets the cursor and height total so every report starts at row 0, even when the
            // same instance builds several.
            _startRow = 0;
            _rowSum = _pageStartRow;
            mergedRow("QPlus " + _stringSystem + " Report", true);
            CFeedWaterSource fw = _project.FeedWaterSource;
            // After a run the feed water's TDS holds the last pass's feed; the raw feed is pass 1's.
            ProjectExportData run1 = exportData(0);
            // Title row, 16 info rows and one spacer make 18 rows, 0 to 17, which is why the next
            // section starts at row 18.
            object[][] info =
            {
                new object[] { "Project", _project.ProjectName }, new object[] { "Case", _project.ProjectCase },
                new object[] { "Customer", _project.customerName }, new object[] { "Designed by", _project.designedBy },
                new object[] { "Created", _project.createDate.ToString("yyyy-MM-dd") }, new object[] { "Updated", _project.updateDate.ToString("yyyy-MM-dd") },
                new object[] { "Program version", _project.programVersion }, new object[] { "Water type", fw.WaterType.Name },
                new object[] { "Water source", fw.WaterSource.Name }, new object[] { "Feed TDS (ppm)", run1 != null && run1.FeedFlow_gpd > 0 ? run1.Feedsalinity_ppm : fw.TotalDissolvedSolid },
                new object[] { "Temperature (" + _project.nowUnit.temperature + ")", _project.DesignCondition.temperature },
                new object[] { "pH", _project.DesignCondition.ph },
                new object[] { "Flow unit", Q_Conversion.flowConvert(_project.nowUnit.Flow) },
                new object[] { "Pressure unit", _project.nowUnit.Pressure.ToString() },
                new object[] { "Flux unit", _project.nowUnit.Flux.ToString() },
                new object[] { "Pump efficiency (%)", _project.energyEfficiency.PumpEfficiency },
            };
            // i % 2 + 1 gives kind 1 (white) for even i and kind 2 (blue) for odd i.
            for (int i = 0; i < info.Length; i++)
                tableRow(i % 2 + 1, info[i]);
            addRow();
        }

        /// <summary>
        /// Writes one row per used pass. A pass counts as run when its export data has a positive
        /// feed flow: flows, recovery and flux then come from the results, otherwise from the CPass
        /// design values. Feed pressure, permeate TDS and energy exist only in results, so they
        /// stay blank without a run.
        /// </summary>
        private void writeSystemSummary(List<int> passes)
        {
            _systemSummary_Title_Range = mergedRow(_stringSystem + " Performance Summary", true);
            _systemSummary_TableHeader_Range = tableRow(0, _stringPass, "Feed " + flowUnit, _stringProductFlow + " " + flowUnit,
                "Concentrate " + flowUnit, "Recovery (%)", "Avg. flux " + fluxUnit, "Feed pressure " + pressureUnit,
                "Permeate TDS (ppm)", "Energy (kWh/m3)", "Elements");
            for (int n = 0; n < passes.Count; n++)
            {
                CPass pass = _project.passList[passes[n]];
                ProjectExportData e = exportData(passes[n]);
                bool run = e != null && e.FeedFlow_gpd > 0;
                // Elements column: over all stages, vessels times the sum of Length over the
                // stage's element list; a stage with 10 vessels and Lengths summing to 6 gives 60.
                CellRange r = tableRow(n % 2 + 1, _stringPass + " " + (passes[n] + 1),
                    flow(run ? e.FeedFlow_gpd : pass.FeedFlow), flow(run ? e.PermeateFlow_gpd : pass.PermeateFlow),
                    flow(run ? e.ConcentrateFlow_gpd : pass.ConcentrateFlow), run ? e.Recovery : pass.Recovery,
                    flux(run ? e.AverageFlux : pass.AverageFlux), run ? (object)pressure(e.FeedPressure_psi) : null,
                    run ? (object)e.PermeateTDS_ppm : null, run ? (object)e.SpecificEnergy_kwh : null,
                    pass.StageList.Sum(s => s.NumberOfVessels * s.ElementList.Sum(p => p.Length)));
                if (n % 2 == 0) _systemSummary_Table_whiteRow_Range = r; else _systemSummary_Table_blueRow_Range = r;
            }
            addRow();
        }

        /// <summary>
        /// Writes the pass's stage table and then optional rows for raw water blending,
        /// recirculation and permeate split. The design columns always come from CStage; the result
        /// columns stay blank without a matching StageTable.
        /// </summary>
        private void writePassInfo(int pi)
        {
            CPass pass = _project.passList[pi];
            ProjectExportData e = exportData(pi);
            _passInfo_Title_Range = mergedRow(_stringPass + " " + (pi + 1), true);
            _stage_tableHeader_Range = tableRow(0, _stringStage, "Vessels", "Elements/vessel", "Element", "Feed " + flowUnit,
                _stringProductFlow + " " + flowUnit, "Concentrate " + flowUnit, "Feed pressure " + pressureUnit,
                "Conc. pressure " + pressureUnit, "Avg. flux " + fluxUnit, "Permeate TDS (ppm)");
            for (int j = 0; j < pass.StageList.Count; j++)
            {
                CStage stage = pass.StageList[j];
                // Results are matched by list position j, not by stageNumber; a stage past the end
                // of stageTableList gets blank result columns.
                StageTable st = e != null && j < e.stageTableList.Count ? e.stageTableList[j] : null;
                CellRange r = tableRow(j % 2 + 1, _stringStage + " " + (j + 1), stage.NumberOfVessels, stage.ElementList.Sum(p => p.Length),
                    string.Join(", ", stage.ElementList.Select(p => p.ProductName).Distinct()),
                    st == null ? null : (object)flow(st.RoFeedFlow_gpd), st == null ? null : (object)flow(st.PermeateFlow_gpd),
                    st == null ? null : (object)flow(st.ConcentrateFlow_gpd), st == null ? null : (object)pressure(st.ROFeedPressure_psi),
                    st == null ? null : (object)pressure(st.ConcentratePressure_psi), st == null ? null : (object)flux(st.AverageFlux_gfd),
                    st == null ? null : (object)st.PermeateTDS_ppm);
                if (j % 2 == 0) _stage_Table_whiteRow_Range = r; else _stage_Table_blueRow_Range = r;
            }
            // pi == 0 is list index 0, so this row appears only when the first pass in passList is
            // used and blending is positive.
            if (pi == 0 && _project.RawWaterBlending > 0)
                _bypass_Range = tableRow(1, _rawWaterBlending, _project.RawWaterBlending, _project.RawWaterBlendingType.ToString());
            if (pass.RecirculationInfo.UseRecirculation)
            {
                // Permeate recirculation takes precedence over concentrate, so at most one
                // recirculation row is written.
                if (pass.RecirculationInfo.Permeate > 0)
                    tableRow(1, _stringPermeateRecirculation, pass.RecirculationInfo.Permeate, pass.RecirculationInfo.PermeateValueType.ToString(), _stringPass + " " + pass.RecirculationInfo.targetPassNumber);
                else if (pass.RecirculationInfo.Concentrate > 0)
                    tableRow(1, _stringBrineRecirculation, pass.RecirculationInfo.Concentrate, pass.RecirculationInfo.ConcentrateValueType.ToString(), _stringPass + " " + (pass.RecirculationInfo.targetPassNumber > 0 ? pass.RecirculationInfo.targetPassNumber : pi + 1));
            }
            if (pass.PermeateSplitInfo.UsePermeateSplit)
            {
                _splitPermeateAnalysis_Range = tableRow(0, _stringSplitPermeateAnalysis, _stringFeedEnd, _stringTailEnd);
                // A positive Partial selects the feed-end label, value and value type; otherwise
                // the Simple ones are used. The fourth cell holds the bypass label only when
                // useBypass is set.
                _blendedFlow_Range = tableRow(1, pass.PermeateSplitInfo.Partial > 0 ? _stringFeedEndProductFlow : _stringProductFlow,
                    pass.PermeateSplitInfo.Partial > 0 ? pass.PermeateSplitInfo.Partial : pass.PermeateSplitInfo.Simple,
                    (pass.PermeateSplitInfo.Partial > 0 ? pass.PermeateSplitInfo.PartialValueType : pass.PermeateSplitInfo.SimpleValueType).ToString(),
                    pass.PermeateSplitInfo.useBypass ? _stringByPassEndProductFlow : null);
            }
            addRow();
        }

        /// <summary>
        /// Reads the _Ioncomposition public field named exactly like the IonType member, by
        /// reflection; a missing field gives 0. The unboxing cast throws if the field is not a
        /// double.
        /// </summary>
        private static double ion(_Ioncomposition composition, IonType type)
        {
            var f = typeof(_Ioncomposition).GetField(type.ToString());
            return f == null ? 0 : (double)f.GetValue(composition);
        }

        /// <summary>
        /// Raw and balanced ppm come from the feed water source and are shown only for pi 0. The
        /// feed, product and concentrate columns come from e.Feed, e.TPer and e.TConc, and stay
        /// blank when there are no results.
        /// </summary>
        private void writeWaterAnalysis(int pi)
        {
            ProjectExportData e = exportData(pi);
            _waterAnalysis_Title_Range = mergedRow(_stringPass + " " + (pi + 1) + " " + _stringWaterAnalysis, true);
            _waterAnalysis_TableHeader_Range = tableRow(0, "Ion (ppm)", "Raw feed", "Balanced feed", "Feed", _stringProductFlow, "Concentrate");
            int first = _startRow;
            List<CFeedWaterIon> ions = _project.FeedWaterSource.WaterType.IonList;
            for (int k = 0; k < ions.Count; k++)
            {
                bool raw = pi == 0;
                CellRange r = tableRow(k % 2 + 1, ions[k].Name, raw ? (object)ions[k].ppm : null, raw ? (object)ions[k].BalancedPPM : null,
                    e == null ? null : (object)ion(e.Feed, ions[k].ionType), e == null ? null : (object)ion(e.TPer, ions[k].ionType),
                    e == null ? null : (object)ion(e.TConc, ions[k].ionType));
                if (k % 2 == 0) _waterAnalysis_Table_whiteRow_Range = r; else _waterAnalysis_Table_blueRow_Range = r;
            }
            if (e != null)
            {
                // Continues the row colors after the ions: with 7 ions the last ion row is kind 1,
                // TDS is 7 % 2 + 1 = 2 and osmotic pressure is 1.
                tableRow(ions.Count % 2 + 1, "TDS", null, null, e.Feed.TDS, e.TPer.TDS, e.TConc.TDS);
                tableRow(ions.Count % 2 == 0 ? 2 : 1, "Osmotic pressure " + pressureUnit, null, null, pressure(e.OsmoticPressureFeed_psi), null, pressure(e.OsmoticPressureConcentrate_psi));
            }
            // Covers the data rows from the first ion to the last row written, columns 0 to 5,
            // without the header and the spacer.
            _waterAnalysis_all_Range = _ws.Cells.GetSubrangeAbsolute(first, 0, _startRow - 1, 5);
            addRow();
        }

        /// <summary>
        /// Skipped entirely without results. For each stage it writes a plain merged subheader, a
        /// column header and one row per element position.
        /// </summary>
        private void writeVessels(int pi)
        {
            ProjectExportData e = exportData(pi);
            if (e == null || e.stageTableList.Count == 0)
                return;
            _vessels_Title_Range = mergedRow(_stringPass + " " + (pi + 1) + " " + _stringWithinVessels, true);
            foreach (StageTable st in e.stageTableList)
            {
                _vessels_stageHeader_Range = mergedRow(_stringStage + " " + st.stageNumber, false);
                _vessels_TableHeader_Range = tableRow(0, "Element", "Feed " + flowUnit, _stringProductFlow + " " + flowUnit, "Flux " + fluxUnit,
                    "Recovery (%)", "dP " + pressureUnit, "NDP " + pressureUnit, "Polarization", "Feed TDS (ppm)", "Perm. TDS (ppm)");
                // ROFeedFlowList sets the row count; shorter lists leave blanks through at().
                for (int k = 0; k < st.ROFeedFlowList.Count; k++)
                {
                    CellRange r = tableRow(k % 2 + 1, k + 1, flow(st.ROFeedFlowList[k]), at(st.PermeateFlowList, k, flow), at(st.FluxList, k, flux),
                        at(st.ElementRecoveryList, k, v => v), at(st.PressuredropList, k, pressure), at(st.NetDrivingPressureList, k, pressure),
                        at(st.PolarizationList, k, v => v), at(st.FeedSalinityList, k, v => v), at(st.PermeateSalinityList, k, v => v));
                    if (k % 2 == 0) _vessels_Table_whiteRow_Range = r; else _vessels_Table_blueRow_Range = r;
                }
            }
            addRow();
        }

        /// <summary>
        /// Returns the converted value, or null when k is past the end; with 5 values and k = 6 the
        /// cell stays empty.
        /// </summary>
        private static object at(List<double> list, int k, Func<double, double> convert)
        {
            return k < list.Count ? (object)convert(list[k]) : null;
        }

        /// <summary>
        /// Skipped without results. It writes seven fixed rows of feed and concentrate indices, and
        /// _solubility_allRange then covers those seven rows in columns 0 to 2.
        /// </summary>
        private void writeSolubility(int pi)
        {
            ProjectExportData e = exportData(pi);
            if (e == null)
                return;
            Solubility s = e.solubility;
            _solubility_Title_Range = mergedRow(_stringPass + " " + (pi + 1) + " " + _stringSolubility, true);
            _solubility_TableHeader_Range = tableRow(0, _stringSolubility, "Feed", "Concentrate");
            int first = _startRow;
            object[][] rows =
            {
                new object[] { "LSI", s.Feed_LSI, s.Concentrate_LSI }, new object[] { "Stiff & Davis index", s.Feed_StiffDavisIndex, s.Concentrate_StiffDavisIndex },
                new object[] { "CaSO4 (%)", s.Feed_CaSO4_percent, s.Concentrate_CaSO4_percent }, new object[] { "SrSO4 (%)", s.Feed_SrSO4_percent, s.Concentrate_SrSO4_percent },
                new object[] { "BaSO4 (%)", s.Feed_BaSO4_percent, s.Concentrate_BaSO4_percent }, new object[] { "CaF2 (%)", s.Feed_CaF2_percent, s.Concentrate_CaF2_percent },
                new object[] { "SiO2 (%)", s.Feed_SiO2_percent, s.Concentrate_SiO2_percent },
            };
            for (int k = 0; k < rows.Length; k++)
            {
                CellRange r = tableRow(k % 2 + 1, rows[k]);
                if (k % 2 == 0) _solubility_Table_whiteRow_Range = r; else _solubility_Table_blueRow_Range = r;
            }
            _solubility_allRange = _ws.Cells.GetSubrangeAbsolute(first, 0, _startRow - 1, 2);
            addRow();
        }

        /// <summary>
        /// After a header, writes one row per stage warning, in pass and stage order; a null
        /// warningMsgs list counts as empty. Then come a spacer, the bold closing message if
        /// non-empty, and each non-null message line as a plain merged row.
        /// </summary>
        private void writeWarnings(List<int> passes)
        {
            _warnings_Title_Range = mergedRow(_stringWarnings, true);
            _designWarnings_Title_Range = tableRow(0, _stringPass, _stringStage, _stringWarnings);
            int first = _startRow;
            foreach (int pi in passes)
                for (int j = 0; j < _project.passList[pi].StageList.Count; j++)
                    foreach (string msg in _project.passList[pi].StageList[j].warningMsgs ?? new List<string>())
                    {
                        tableRow(1, _stringPass + " " + (pi + 1), _stringStage + " " + (j + 1));
                        // tableRow has already advanced the cursor, so _startRow - 1 is the row
                        // just written; the message is merged across columns 2 to _lastColumn.
                        CellRange m = _ws.Cells.GetSubrangeAbsolute(_startRow - 1, 2, _startRow - 1, _lastColumn);
                        m.Merged = true;
                        m.Value = msg;
                    }
            // Max keeps the end row at or after first, so with no warnings the range still covers
            // the single row at first.
            _designWarnings_Range = _ws.Cells.GetSubrangeAbsolute(first, 0, System.Math.Max(first, _startRow - 1), _lastColumn);
            addRow();
            if (_lastMessage != string.Empty)
                mergedRow(_lastMessage, true);
            foreach (string line in _lastMessages.Where(x => x != null))
                mergedRow(line, false);
        }
        #endregion

        /// <summary>
        /// Uses ProjectName, or fileName when ProjectName is empty. Each character from
        /// Path.GetInvalidFileNameChars becomes '_', so on Windows "A/B:C" becomes "A_B_C".
        /// </summary>
        private static string reportFileName(Project project)
        {
            string name = string.IsNullOrEmpty(project.ProjectName) ? project.fileName : project.ProjectName;
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return name;
        }


    }
}
