/*
 * Backs the left-side design-condition panel of a project view, with editors for temperature, pH,
 * membrane age, flows and system values, plus a water-type combo box. A ucProjectBox hands in its
 * project through setParent, which logs the first pass's flows to the console and then calls
 * updateProjectInfo; setParentForSummary only stores the references. When the temperature, pH or
 * either membrane-age box loses focus, updateProject is called, unless _isUpdatingNow is set.
 * loadWaterTypesToCombobox first reloads localized strings from an XML file through setLanguage.
 * It then rebuilds the combo box from the project's editable water types and selects the entry
 * that matches the feed water type.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using QPlusLib;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.Xml;
using System.Web.UI.WebControls;
using System.Web.Security;
using DevExpress.Utils;
using DevExpress.LookAndFeel;

namespace QPlus
{
    public partial class ucDesignConditionLeftbox : System.Windows.Forms.UserControl
    {
        #region Constructor

        /// <summary>
        /// Event wiring comes after InitializeComponent because the text-edit fields are only
        /// assigned there, and subscribing earlier would dereference null fields.
        /// </summary>
        public ucDesignConditionLeftbox()
        {
            //dpi의 경우 연산과 관련된 DPI인지 아닌지에 따라 안해도되는 경우는 Dpi로 설정해서 글씨만 커짐.
            //연산과 관련된 경우가 아니라면 굳이 px로 고정 할 필요 없음.
            //연산과 관련된 경우는 Default로 dpi 100%에서 작업 후 다른 모니터도 100지원 하는지 확인 후 적용
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            // Set before InitializeComponent so the control already carries this base font while
            // the designer code builds the child controls. The size is given in pixels rather than
            // points.
            this.Font = new System.Drawing.Font("SegoUI", 9F, GraphicsUnit.Pixel);
            InitializeComponent();
            //크기 변경시 해상도 및 비율에 따른 이미지 짤림 방지
            this.BackgroundImage = null;

            // Only these four inputs push changes on focus loss. The flow, recovery and system
            // text boxes are not hooked here.
            txtTemp.LostFocus += new EventHandler(AllLostFocus);
            txtpH.LostFocus += new EventHandler(AllLostFocus);
            txtMembraneAge1.LostFocus += new EventHandler(AllLostFocus);
            txtMembraneAge2.LostFocus += new EventHandler(AllLostFocus);
        }

        #endregion
        #region Member variables

        /// <summary>
        /// _parent and _project are null until setParent or setParentForSummary runs, and every
        /// method that reads _project depends on one of them having been called first.
        /// </summary>
        ucProjectBox _parent;
        QPlusLib.Project _project;
        frmMain _languageParent;

        /// <summary>
        /// One XmlDocument is reused: each setLanguage call reloads it, replacing whatever the
        /// previous load held.
        /// </summary>
        XmlDocument _xdoc = new XmlDocument();
        /// <summary>
        /// Resolved against the executable's startup folder, so it does not depend on the current
        /// working directory.
        /// </summary>
        string _langFileName = System.Windows.Forms.Application.StartupPath + @"\lang\default\ComboboxTitles.xml";
        /// <summary>
        /// These strings stay empty until setLanguage finds the file. If the file is absent, the
        /// combo box's placeholder item then has empty text.
        /// </summary>
        string _selectWaterType = string.Empty;

        string _sysPermErrorMsg1 = string.Empty;
        string _sysPermErrorMsg2 = string.Empty;
        string _sysPermErrorMsg3 = string.Empty;
        string _sysPermErrorMsg4 = string.Empty;

        bool _isWriting = false;
        double _split_gpd_pass1 = 0.0;
        double _split_gpd_pass2 = 0.0;

        /// <summary>
        /// Set while the combo box is being rebuilt, so AllLostFocus skips updateProject and
        /// nothing writes back to the project during repopulation.
        /// </summary>
        bool _isUpdatingNow = false;
        bool _chkFeed = false;
        bool _chkPer = false;
        bool _chkConc = false;
        bool _chkRec = false;

        bool _useFeed = false;
        bool _usePer = false;
        bool _useConc = false;
        bool _useRec = false;


        bool _chkFeed1_hover = false;
        bool _chkPer1_hover = false;
        bool _chkPer2_hover = false;
        bool _chkPer3_hover = false;
        bool _chkConc1_hover = false;
        bool _chkConc2_hover = false;
        bool _chkConc3_hover = false;
        bool _chkRec1_hover = false;
        bool _chkRec2_hover = false;
        bool _chkRec3_hover = false;

        bool _chkSysRec1_hover = false;
        bool _chkSysPer1_hover = false;
        #endregion
        #region Controls

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl right1pxBorder;
        private DevExpress.XtraEditors.LabelControl right2pxBorder;
        private DevExpress.XtraEditors.LabelControl left2pxBorder;
        private System.Windows.Forms.Panel panelHiddenTop;
        private System.Windows.Forms.Panel panelFoldedBox;
        private DevExpress.XtraEditors.LabelControl lblDesignCondition;
        private System.Windows.Forms.PictureBox btnFolded;
        private System.Windows.Forms.Panel panel_ALL;
        private System.Windows.Forms.Panel panel_space;
        private System.Windows.Forms.Panel panelFwwdWaterInput;
        private DevExpress.XtraEditors.LabelControl lbl_unitTemp;
        private DevExpress.XtraEditors.TextEdit txtpH;
        private DevExpress.XtraEditors.TextEdit txtTemp;
        private DevExpress.XtraEditors.LabelControl lblpH;
        private DevExpress.XtraEditors.LabelControl lblTemp;
        private System.Windows.Forms.Panel panelFeedWaterTypeBox;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.TextEdit txtMembraneAge2;
        private DevExpress.XtraEditors.TextEdit txtMembraneAge1;
        private DevExpress.XtraEditors.LabelControl lbl_2ndPass;
        private DevExpress.XtraEditors.LabelControl lbl_1stPass;
        private DevExpress.XtraEditors.LabelControl lblMembraneage;
        private System.Windows.Forms.Panel panel_space_3;
        private DevExpress.XtraEditors.LabelControl btnUnit;
        private DevExpress.XtraEditors.LabelControl btnUpdate;
        private System.Windows.Forms.Panel panel_space2;
        private DevExpress.XtraEditors.LabelControl btnHysteresis;
        private DevExpress.XtraEditors.ComboBoxEdit cbWaterTypeList;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
        private DevExpress.XtraEditors.LabelControl lblFeedWatertitle;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraEditors.SimpleButton btnWaterSource;
        private DevExpress.XtraEditors.SimpleButton btnWaterType;
        private System.Windows.Forms.Panel panel_buttonBox;
        private DevExpress.XtraEditors.SimpleButton btnLanguage;
        private DevExpress.XtraEditors.SimpleButton btn_unit;
        private System.Windows.Forms.Panel panel_2ndPassBox;
        private DevExpress.XtraEditors.CheckEdit chkRecovery2;
        private DevExpress.XtraEditors.CheckEdit chkConcentrate2;
        private DevExpress.XtraEditors.CheckEdit chkPermeate2;
        private DevExpress.XtraEditors.LabelControl lbl_unit_flow_8;
        private DevExpress.XtraEditors.TextEdit txt_Feed_2;
        private DevExpress.XtraEditors.LabelControl lbl_feed2;
        private DevExpress.XtraEditors.LabelControl lbl_unitflow_5;
        private DevExpress.XtraEditors.TextEdit txt_Conc_2;
        private DevExpress.XtraEditors.LabelControl lbl_conc2;
        private DevExpress.XtraEditors.LabelControl lbl_unit_flux2;
        private DevExpress.XtraEditors.TextEdit txtAverageFlux2;
        private DevExpress.XtraEditors.LabelControl lbl_flux2;
        private DevExpress.XtraEditors.LabelControl lbl_Percent_2;
        private DevExpress.XtraEditors.LabelControl lbl_unitFlow4;
        private DevExpress.XtraEditors.TextEdit txt_Rec_2;
        private DevExpress.XtraEditors.TextEdit txt_Permeate_2;
        private DevExpress.XtraEditors.LabelControl lbl_rec2;
        private DevExpress.XtraEditors.LabelControl lbl_permeate2;
        private DevExpress.XtraEditors.LabelControl lbl_2ndPass_2;
        private DevExpress.XtraEditors.LabelControl lbl_2ndPassTop1pxMargin;
        private System.Windows.Forms.Panel panel_flowRateBox;
        private DevExpress.XtraEditors.CheckEdit chkRecovery;
        private DevExpress.XtraEditors.CheckEdit chkConcentrate;
        private DevExpress.XtraEditors.CheckEdit chkPermeate;
        private DevExpress.XtraEditors.LabelControl lbl_unit_flux1;
        private DevExpress.XtraEditors.TextEdit txtAverageFlux1;
        private DevExpress.XtraEditors.LabelControl lbl_flux;
        private DevExpress.XtraEditors.LabelControl lbl_Percent_1;
        private DevExpress.XtraEditors.LabelControl lbl_unitFlow3;
        private DevExpress.XtraEditors.LabelControl lbl_unitFlow2;
        private DevExpress.XtraEditors.LabelControl lbl_unitFlow1;
        private DevExpress.XtraEditors.TextEdit txt_Rec_1;
        private DevExpress.XtraEditors.TextEdit txt_Conc_1;
        private DevExpress.XtraEditors.LabelControl lbl_rec;
        private DevExpress.XtraEditors.LabelControl lbl_conc;
        private DevExpress.XtraEditors.TextEdit txt_Permeate_1;
        private DevExpress.XtraEditors.TextEdit txt_Feed_1;
        private DevExpress.XtraEditors.LabelControl lbl_permeate;
        private DevExpress.XtraEditors.LabelControl lbl_1stPass_2;
        private DevExpress.XtraEditors.LabelControl lbl_feed;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraEditors.CheckEdit chkSysRecovery;
        private DevExpress.XtraEditors.CheckEdit chkSysPermeate;
        private DevExpress.XtraEditors.LabelControl lbl_SysPercent_1;
        private DevExpress.XtraEditors.LabelControl lbl_unitSysFlow3;
        private DevExpress.XtraEditors.LabelControl lbl_unitSysFlow2;
        private DevExpress.XtraEditors.LabelControl lbl_unitSysFlow1;
        private DevExpress.XtraEditors.TextEdit txt_Sys_Rec_1;
        private DevExpress.XtraEditors.TextEdit txt_Sys_Conc_1;
        private DevExpress.XtraEditors.LabelControl lbl_sysrec;
        private DevExpress.XtraEditors.LabelControl lbl_sysconc;
        private DevExpress.XtraEditors.TextEdit txt_Sys_Permeate_1;
        private DevExpress.XtraEditors.TextEdit txt_Sys_Feed_1;
        private DevExpress.XtraEditors.LabelControl lbl_syspermeate;
        private DevExpress.XtraEditors.LabelControl lbl_sysfeed;
        private DevExpress.XtraEditors.CheckEdit chkFeed;
        private DevExpress.XtraEditors.LabelControl lblSystem;
        private DevExpress.XtraEditors.LabelControl lblFlowRate;
        #endregion
        #region Methods
        private void setLanguage()
        {
            if (File.Exists(_langFileName))
            {
                // Each of the attributes read below must exist on the lanStrings/lang node. A
                // missing node or attribute throws a NullReferenceException out of this method,
                // and so out of loadWaterTypesToCombobox.
                _xdoc.Load(_langFileName);

                XmlNode node = _xdoc.SelectSingleNode("lanStrings/lang");
                _selectWaterType = node.Attributes["SelectWaterType"].Value.ToString();

                _sysPermErrorMsg1 = node.Attributes["SystemPermErrorMessage1"].Value.ToString();
                _sysPermErrorMsg2 = node.Attributes["SystemPermErrorMessage2"].Value.ToString();
                _sysPermErrorMsg3 = node.Attributes["SystemPermErrorMessage3"].Value.ToString();
                _sysPermErrorMsg4 = node.Attributes["SystemPermErrorMessage4"].Value.ToString();

            }
        }

        /// <summary>
        /// Shared LostFocus handler for the four inputs hooked in the constructor. It defers all
        /// work to updateProject.
        /// </summary>
        private void AllLostFocus(object sender, EventArgs e)
        {
            if (_isUpdatingNow) return;
            updateProject();
        }

        private void loadWaterTypesToCombobox()
        {
            // The strings are refreshed before the placeholder item is built, so the first entry
            // always uses the current _selectWaterType text.
            setLanguage();

            _isUpdatingNow = true;
            List<string> wt = new List<string>();
            // Items are cleared and rebuilt from scratch on every call, so calling this repeatedly
            // does not duplicate entries.
            cbWaterTypeList.Properties.Items.Clear();
            // Index 0 is a placeholder whose value is an empty string. Water-type entries carry
            // their No as the value and their Name as the text.
            cbWaterTypeList.Properties.Items.Add(new System.Web.UI.WebControls.ListItem(_selectWaterType, string.Empty));
            bool isChecked = false;
            foreach (waterType item in _project.editWaterTypeList)
            {
                wt.Add(item.Name + "/" + item.No.ToString());
                try
                {
                    // Example: water types A (No 1) and B (No 2), with the feed water type named
                    // B, give the items [placeholder, A, B]. B is added third, so Count - 1 = 2
                    // and SelectedIndex becomes 2.
                    cbWaterTypeList.Properties.Items.Add(new System.Web.UI.WebControls.ListItem(item.Name, item.No.ToString()));

                    // Matching is by Name only. If several entries share the feed water type's
                    // name, the last one wins, because each match overwrites SelectedIndex.
                    if (_project.FeedWaterSource.WaterType.Name == item.Name)
                    {
                        cbWaterTypeList.SelectedIndex = cbWaterTypeList.Properties.Items.Count - 1;
                        isChecked = true;
                    }
                }
                catch (Exception)
                { }
            }
            // With no name match, including an empty list, selection falls back to the placeholder
            // at index 0.
            if (!isChecked)
            {
                cbWaterTypeList.SelectedIndex = 0;
            }
            _isUpdatingNow = false;
        }
        #endregion

        private void ucDesignConditionLeftbox_Load(object sender, EventArgs e)
        {
            // A recovery that renders as the text "NaN" is shown as "0.00" when the control loads.
            // EditValue must be non-null here, or ToString throws.
            if (txt_Sys_Rec_1.EditValue.ToString() == "NaN") txt_Sys_Rec_1.EditValue = "0.00";
        }
        #region public methods

        internal void setParent(ucProjectBox p)
        {
            // Both references are stored before the try block, so they stay set even if the
            // logging or updateProjectInfo below fails.
            _parent = p;
            _project = p._Project;
            try
            {
                List<string> strArr = new List<string>();
                strArr.Add("left panel setParent");
                // passList must hold at least one pass. An empty list throws here, skips
                // updateProjectInfo, and ends in the message box below.
                strArr.Add("this.passList[0].FeedFlow.ToString():" + _project.passList[0].FeedFlow.ToString());
                strArr.Add("this.passList[0].PermeateFlow.ToString():" + _project.passList[0].PermeateFlow.ToString());
                strArr.Add("this.passList[0].Recovery.ToString():" + _project.passList[0].Recovery.ToString());
                strArr.Add("this.passList[0].ConcentrateFlow.ToString():" + _project.passList[0].ConcentrateFlow.ToString());
                System.Console.WriteLine(String.Join(Environment.NewLine, strArr));

                // Runs only after the diagnostic lines have been written, so a failure in the
                // logging prevents the refresh.
                updateProjectInfo();
                if (!_parent.isAdminVersion)
                {
                    btnHysteresis.Visible = false;
                }
                // On a successful path the hysteresis button ends hidden, whether or not the
                // parent reports an admin version.
                btnHysteresis.Visible = false;
            }
            catch (Exception ee)
            {

                // Errors are reported with a "setParent:" prefix and not rethrown, so the caller
                // continues with the control possibly not refreshed.
                System.Windows.Forms.MessageBox.Show("setParent:" + ee.Message);

            }

        }

        /// <summary>
        /// Unlike setParent, this does no logging and does not call updateProjectInfo or touch the
        /// hysteresis button. The editors keep their current values until something else refreshes
        /// them.
        /// </summary>
        internal void setParentForSummary(ucProjectBox p)
        {
            _parent = p;
            _project = p._Project;
        }
        #endregion
    }
}
