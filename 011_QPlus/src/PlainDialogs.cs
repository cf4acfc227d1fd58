using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Plain window for the dialogs ucProjectBox creates whose own layout and logic are not in
    /// the repository. It keeps the project box, the language window and the element name it is
    /// handed, and shows the project's name; the dialogs' own jobs come with their own classes.
    /// </summary>
    public class frmPlainDialog : Form
    {
        protected ucProjectBox _parent;
        protected frmMain _languageParent;
        protected string _name = string.Empty;
        private Label lblInfo = new Label();

        public frmPlainDialog()
        {
            this.StartPosition = FormStartPosition.CenterParent;
            this.Size = new Size(480, 240);
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Text = GetType().Name;
            this.ShowInTaskbar = false;
            lblInfo.Dock = DockStyle.Fill;
            lblInfo.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(lblInfo);
        }

        internal void setParent(ucProjectBox p)
        {
            _parent = p;
        }

        internal void setLanguageParent(frmMain p)
        {
            _languageParent = p;
        }

        internal void setName(string name)
        {
            _name = name;
        }

        internal void updateProjectInfo()
        {
            if (_parent != null)
                lblInfo.Text = _parent._Project.ProjectName + (_name == string.Empty ? string.Empty : " / " + _name);
        }
    }

    public class frm__designCondition : frmPlainDialog { }
    public class frm__feedWaterInformation : frmPlainDialog
    {
        internal void updateProjectInfo(bool refresh) { updateProjectInfo(); }
    }
    public class frm_interstagePressureLoss : frmPlainDialog { }
    public class frm_drawPopup_chemicalInjection : frmPlainDialog { }
    public class frmRecirculationPermeate : frmPlainDialog { }
    public class frmRecirculationConcentrate : frmPlainDialog { }
    public class frmRecirculationIterations : frmPlainDialog { }
    public class frm_ERD : frmPlainDialog { }
    public class frm_elementInformation : frmPlainDialog { }
    public class frmMaxTempConfig : frmPlainDialog { }
    public class frm_product_spec_Sheet2 : frmPlainDialog { }
    public class frmCompactionCalculation : frmPlainDialog { }
    public class frmCoefficients : frmPlainDialog { }
    public class frmBatchCalculation : frmPlainDialog { }
    public class frm_wizardForm : frmPlainDialog
    {
        internal void setDefault() { }
    }
    public class frm_projectInfoEdit : frmPlainDialog
    {
        internal void updateProjectInfo(ref Project project) { updateProjectInfo(); }
    }
    public class frmSimpleSplit : frmPlainDialog
    {
        internal bool _bypass;
        internal void setBypass() { _bypass = true; }
        internal void setBypassUncheck() { _bypass = false; }
    }
    public class frmPartialSplit : frmPlainDialog
    {
        internal bool _bypass;
        internal void setBypass() { _bypass = true; }
        internal void setBypassUncheck() { _bypass = false; }
    }
    public class frmRawWaterBlending : frmPlainDialog
    {
        internal void SetLanguageAndParent(frmMain p) { setLanguageParent(p); }
    }
    public class frmUnitcs : frmPlainDialog
    {
        internal Control _opener;
        internal void SetLanguageAndParent(frmMain languageParent, ucProjectBox parent, Control opener)
        {
            setLanguageParent(languageParent);
            setParent(parent);
            _opener = opener;
            updateProjectInfo();
        }
    }
    public class frm_edit_products : frmPlainDialog
    {
        List<products> _list = new List<products>();
        internal void setProductData(List<products> list) { _list = list; }
        internal List<products> getProductList() { return _list; }
    }
    public class frm_edit_waterTypes : frmPlainDialog
    {
        List<waterType> _list = new List<waterType>();
        internal void setWaterTypeData(List<waterType> list) { _list = list; }
        internal List<waterType> getWaterTypeList() { return _list; }
    }
    public class frm_edit_waterSource : frmPlainDialog
    {
        internal List<waterSource> _list = new List<waterSource>();
        internal void setWaterSourceData(List<waterSource> list) { _list = list; }
    }
    public class frm_edit_testConditions : frmPlainDialog
    {
        internal List<editCondition> _list = new List<editCondition>();
        internal void setConditionData(List<editCondition> list) { _list = list; }
    }
    public class frm_IonSelectionForWizard : frmPlainDialog
    {
        internal ucWizardStep4_IonComposition _opener;
        internal void setOpener(ucWizardStep4_IonComposition opener) { _opener = opener; }
    }
    public class frmExcelExport : frmPlainDialog
    {
        internal Project _project;
        internal void setProjectData(Project project) { _project = project; }
    }
    public class frm_summaryExcel : frmPlainDialog { }
}
