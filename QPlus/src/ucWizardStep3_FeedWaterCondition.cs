/*
 * Lets the user edit a project's feed water design conditions: the water source, temperature, pH,
 * and the aging inputs for the first and optional second pass. setLanguage should run before
 * setProject, because setProject builds the source combo and its placeholder item uses the text
 * that setLanguage reads. setParent must run before the Edit button is clicked. After setProject
 * binds the shared Project, edits reach it in three ways: the Leave handlers for temperature and
 * pH, the radio handlers for usePass, and save() for everything else. Each pass's fouling factor
 * is recomputed from that pass's other boxes whenever one of them changes.
 */
using DevExpress.XtraEditors.Controls;
using Newtonsoft.Json;
using QPlusLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web.UI.WebControls;
using System.Windows.Forms;


namespace QPlus
{
    /// <summary>
    /// Water Source 단계에서 사용하는 User Control (Form 형태의 UI)
    /// </summary>
    public partial class ucWizardStep3_FeedWaterCondition : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// 프로젝트 정의 (여기서 프로젝트 내 주요 상수들이 정의되어있다.)
        /// </summary>
        private QPlusLib.Project _refProject;
        /// <summary>
        /// Product 정보를 가지고 있는 리스트 를 bin 파일 형태로 Application.StartupPath에 저장
        /// </summary>
        private string _productListBin = Application.StartupPath + @"\product.bin";
        /// <summary>
        /// Water Source 정보를 가지고 있는 리스트 를 bin 파일 형태로 Application.StartupPath에 저장
        /// </summary>
        private string _windowWaterSourceListBin = Application.StartupPath + @"\waterSource.bin";
        /// <summary>
        /// Test Condition 정보를 가지고 있는 리스트 를 bin 파일 형태로 Application.StartupPath에 저장
        /// </summary>
        private string _TestConditionListBin = Application.StartupPath + @"\TestCondition.bin";
        /// <summary>
        /// Water Type 정보를 가지고 있는 리스트 를 bin 파일 형태로 Application.StartupPath에 저장
        /// </summary>
        private string _waterTypListBin = Application.StartupPath + @"\waterType.bin";
        
        /// <summary>
        /// Set only by setParent. It is used to open the water source editor and to decide whether
        /// btnHysteresis stays visible.
        /// </summary>
        private ucProjectBox _parent;
        /// <summary>
        /// Select Feed Water Source 글자 
        /// </summary>
        private string _SelectFeedWaterSource = string.Empty;

        /// <summary>
        /// ucWizardStep3_FeedWaterCondition UserControl 클래스 (통상 생성자)
        /// </summary>
        public ucWizardStep3_FeedWaterCondition()
        {
            // Builds the controls only. _refProject stays null until setProject runs, and most
            // handlers dereference it, so setProject has to be called before the user interacts
            // with the control.
            InitializeComponent();
        }

        /// <summary>
        /// Assigns localized captions. Note that the membrane age argument becomes the caption of
        /// btnHysteresis. The placeholder item already in the combo is not updated, so a later call
        /// only affects combos rebuilt afterwards.
        /// </summary>
        internal void setLanguage(
            string fwc_title, string fwc_sub, string fwc_watersource, string fwc_temp, string fwc_ph, string fwc_membraneage
            , string fwc_1stpass_title, string fwc_1stpass_flowloss, string fwc_1stpass_salt, string fwc_1stpass_membraneage, string fwc_1stpass_fouling, string fwc_1stpass_safety
            , string fwc_2stpass_title, string fwc_2stpass_flowloss, string fwc_2stpass_salt, string fwc_2stpass_membraneage, string fwc_2stpass_fouling, string fwc_2stpass_safety
            )
        {
            L01_FeedWaterCondition.Text = fwc_title;
            L01_frmDesignCondition.Text = fwc_sub;
            L02_feedwatersource.Text = fwc_watersource;
            lblTemp.Text = fwc_temp;
            lblpH.Text = fwc_ph;
            btnHysteresis.Text = fwc_membraneage;

            Radio_1stpass.Text = fwc_1stpass_title;
            L07_flowlossperyear.Text = fwc_1stpass_flowloss;
            L08_saltpassageincreaseperyear.Text = fwc_1stpass_salt;
            L09_membraneage.Text = fwc_1stpass_membraneage;
            L10_foulingfactor.Text = fwc_1stpass_fouling;
            L11_safetyfactor.Text = fwc_1stpass_safety;

            Radio_2ndpass.Text = fwc_2stpass_title;
            second_flowlossperyear.Text = fwc_2stpass_flowloss;
            second_saltpassageincreaseperyear.Text = fwc_2stpass_salt;
            second_membraneage.Text = fwc_2stpass_membraneage;
            second_foulingfactor.Text = fwc_2stpass_fouling;
            second_safetyfactor.Text = fwc_2stpass_safety;

            // If this file is absent, _SelectFeedWaterSource stays an empty string, and the
            // combo's first item shows no text.
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\" + "lang" + "\\" + "default" + "\\" + "ComboboxTitles" + ".xml";
            if (System.IO.File.Exists(path))
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.Load(path);

                System.Xml.XmlNode rootNode = xmlDoc.SelectSingleNode("lanStrings/lang");
                // Takes the SelectFeedWaterSource attribute of the first lanStrings/lang node.
                _SelectFeedWaterSource = rootNode.Attributes["SelectFeedWaterSource"].Value.ToString();
            }
        }

        #region utils
        /// <summary>
        /// 1st Pass 계산
        /// </summary>
        private void calculate()
        {
            try
            {
                double membane, FlowLossPerYear, SaltPassageIncreasePerYear, SafetyFactor;
                membane = double.Parse(txt1stMembraneAge.Text);
                FlowLossPerYear = double.Parse(txt1stFlowLoss.Text);
                SaltPassageIncreasePerYear = double.Parse(txt1stSaltPassage.Text);
                SafetyFactor = double.Parse(txt1stSafetyfactor.Text);


                // The fouling factor is the result of Q_Math.MathPow, called with one minus the
                // flow loss fraction and the membrane age. For example, a flow loss of 7 gives a
                // base of 0.93. If any box holds text that double.Parse rejects, the catch leaves
                // the previous fouling factor shown.
                txt1stFoulingfactor.EditValue = Q_Math.MathPow(1.0d - (FlowLossPerYear / 100.0d), membane);
                double tmp2 = Q_Math.MathPow(1.0d + (SaltPassageIncreasePerYear / 100.0d), membane) * SafetyFactor;
            }
            catch { }
        }
        /// <summary>
        /// 2ns Pass 계산
        /// </summary>
        private void calculate2()
        {
            try
            {
                double membane, FlowLossPerYear, SaltPassageIncreasePerYear, SafetyFactor;
                membane = double.Parse(txt2ndMembraneAge.Text);
                FlowLossPerYear = double.Parse(txt2ndFlowLoss.Text);
                SaltPassageIncreasePerYear = double.Parse(txt2ndSaltPassage.Text);
                SafetyFactor = double.Parse(txt2ndSafetyfactor.Text);


                // Same formula as the first pass, but driven by the 2nd pass boxes.
                txt2ndFoulingfactor.EditValue = Q_Math.MathPow(1.0d - (FlowLossPerYear / 100.0d), membane);
                double tmp2 = Q_Math.MathPow(1.0d + (SaltPassageIncreasePerYear / 100.0d), membane) * SafetyFactor;
            }
            catch { }
        }
        #endregion

        #region Internal

        /// <summary>
        /// UserControl의 _refProject에 현 정의된 _refProject를 연결한다
        /// </summary>
        /// <param name="newProject">새로 연결할 프로젝트</param>
        internal void setProject(ref QPlusLib.Project newProject)
        {
            _refProject = newProject;
            // The source list comes first: choosing the project's source fills the flow loss and
            // salt passage boxes, which the project's own values below then overwrite.
            loadWaterSourceListToCombobox();

            // The project keeps temperature in Celsius. When the unit is not C, the value is
            // converted for display here and converted back on Leave and in save().
            if (_refProject.nowUnit.temperature == TempType.C)
            {
                txtTemp.EditValue = _refProject.DesignCondition.temperature;
                lbl_unitTemp.Text = "℃";//unicode:2103
            }
            else
            {
                txtTemp.EditValue = Q_Conversion.CtoF(_refProject.DesignCondition.temperature);
                lbl_unitTemp.Text = "℉";//unicode:2109
            }

            txtpH.EditValue = _refProject.DesignCondition.ph;

            // Setting Checked fires the radio handlers, which write usePass back. Because both
            // radios share RadioGroupIndex 0, checking one unchecks the other.
            if (_refProject.passList[1].usePass)
            {

                Radio_1stpass.Checked = false;
                Radio_2ndpass.Checked = true;
                panel9.Enabled = true;
                panel1.Enabled = true;
            }
            else
            {
                Radio_1stpass.Checked = true;
                Radio_2ndpass.Checked = false;
                panel9.Enabled = true;
                panel1.Enabled = false;
            }
            
            // Each of these assignments fires EditValueChanged, so calculate runs repeatedly while
            // the boxes are filled in.
            txt1stFlowLoss.EditValue = _refProject.passList[0].FlowLossPerYear;
            txt1stSaltPassage.EditValue = _refProject.passList[0].SaltPassageIncreasePerYear;
            txt1stMembraneAge.EditValue = _refProject.passList[0].MembraneAge;
            // The stored fouling factor is shown only briefly. Unless parsing fails, the calculate
            // calls below replace it with a value computed from the four input boxes.
            txt1stFoulingfactor.EditValue = _refProject.passList[0].FoulingFactor;
            txt1stSafetyfactor.EditValue = _refProject.passList[0].SafetyFactor;

            txt2ndFlowLoss.EditValue = _refProject.passList[1].FlowLossPerYear;
            txt2ndSaltPassage.EditValue = _refProject.passList[1].SaltPassageIncreasePerYear;
            txt2ndMembraneAge.EditValue = _refProject.passList[1].MembraneAge;
            txt2ndFoulingfactor.EditValue = _refProject.passList[1].FoulingFactor;
            txt2ndSafetyfactor.EditValue = _refProject.passList[1].SafetyFactor;
            // Recomputes both fouling factors from the values just loaded. What is displayed, and
            // later saved, is therefore the computed factor.
            calculate();
            calculate2();
        }
        private void btn_edit_Click(object sender, EventArgs e)
        {
            // Depends on setParent having been called earlier.
            _parent.openform("_windowWaterSource");
        }
        /// <summary>
        /// UserControl의 _parent에 _parent를 연결한다
        /// </summary>
        /// <param name="p">새로 연결할 ucProjectBox</param>
        internal void setParent(ucProjectBox p)
        {
            _parent = p;

            // Unless the parent reports an admin version, btnHysteresis is hidden.
            if (!_parent.isAdminVersion)
                btnHysteresis.Visible = false;
        }
        /// <summary>
        /// waterSource 데이터 리스트 가져오기
        /// </summary>
        /// <returns>파일을 읽어서 Data List 만들어서 반환</returns>
        public List<waterSource> loadWaterSourceList()
        {
            // The stream is opened outside the try block. If the file is missing, the exception
            // goes to the caller. Only read or format failures fall back to JSON.
            FileStream fs = new FileStream(this._windowWaterSourceListBin, FileMode.Open);
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder rejects types outside QPlusLib. A rejected type throws, and the catch
                // below then tries the same file as JSON.
                formatter.Binder = new WaterSourceBinder();
                List<waterSource> tmp = (List<waterSource>)formatter.Deserialize(fs);

                fs.Close();
                fs = null;
                return tmp;
            }
            catch
            {
                // The handle is released here so the file can be read again as text.
                fs.Close();
                fs = null;

                try
                {
                    string text = File.ReadAllText(this._windowWaterSourceListBin);
                    List<waterSource> tmp = JsonConvert.DeserializeObject<List<waterSource>>(text);

                    // A JSON text of null deserializes to null, which is replaced with an empty
                    // list. Any other failure also yields an empty list.
                    return tmp ?? new List<waterSource>();
                }
                catch
                {
                    return new List<waterSource>();
                }
            }
        }
        public void loadWaterSourceListToCombobox()
        {
            // Replaces the project's shared source list. cbFeedWaterSource_SelectedIndexChanged
            // and save() look sources up in this list.
            _refProject.editWaterSourceList = loadWaterSourceList();
            this.cbFeedWaterSource.Properties.Items.Clear();
            // Index 0 is the placeholder and has an empty value. Selecting it makes int.Parse fail
            // in the selection handler, which sets both boxes to 0.
            this.cbFeedWaterSource.Properties.Items.Add(new ListItem( this._SelectFeedWaterSource , string.Empty));
            bool isFindItem = false;
            foreach (var item in _refProject.editWaterSourceList)
            {
                this.cbFeedWaterSource.Properties.Items.Add(new ListItem(item.Name, item.No.ToString()));

                // Sources are matched by No. If several entries share the project's No, the last
                // one stays selected.
                if(_refProject.FeedWaterSource.WaterSource.No == item.No)
                {
                    isFindItem = true;
                    // Count minus one is the item just added. Changing the index fires
                    // SelectedIndexChanged, which copies that source's flow loss and salt passage
                    // into the 1st pass boxes.
                    this.cbFeedWaterSource.SelectedIndex = this.cbFeedWaterSource.Properties.Items.Count - 1;
                }
            }
            
            if (!isFindItem)
            {
                // When the index changes, selecting the placeholder sends the handler into its
                // catch branch, which zeroes both boxes.
                this.cbFeedWaterSource.SelectedIndex = 0;//초기값
            }
        }
        #endregion


        /// <summary>
        /// Acts only when this radio becomes checked. The other radio's handler covers the opposite
        /// case.
        /// </summary>
        private void Radio_2ndpass_CheckedChanged(object sender, EventArgs e)
        {
            if (Radio_2ndpass.Checked)
            {
                panel9.Enabled = true;
                panel1.Enabled = true;
                // usePass is written immediately, so the project reflects the choice even before
                // save() runs.
                _refProject.passList[1].usePass = true;
            }
        }

        private void Radio_1stpass_CheckedChanged(object sender, EventArgs e)
        {
            if (Radio_1stpass.Checked)
            {
                panel9.Enabled = true;
                panel1.Enabled = false;
                _refProject.passList[1].usePass = false;

            }
        }

        private void cbFeedWaterSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var item = (ListItem)cbFeedWaterSource.SelectedItem;
                // First throws when no source has this No, and int.Parse throws on the
                // placeholder's empty value. Both cases end in the catch block.
                waterSource ws = _refProject.editWaterSourceList.Where(x => x.No == int.Parse(item.Value)).First();
                txt1stFlowLoss.Text = ws.FlowLoss.ToString();
                txt1stSaltPassage.Text = ws.SaltPassageIncrease.ToString();
            }
            catch
            {
                txt1stFlowLoss.Text = "0";
                txt1stSaltPassage.Text = "0";
            }

        }

        /// <summary>
        /// Writes the whole step back to the project. It has no catch, so text that Double.Parse
        /// rejects throws here, and the fields assigned before that point keep their new values.
        /// </summary>
        internal void save()
        {
            //Water Source 화면에서 받아온 값 저장. A listed source is stored whole, so its No (which
            // the list selects it by) and SDI go with its name.
            waterSource chosen = _refProject.editWaterSourceList.FirstOrDefault(x => x.Name == cbFeedWaterSource.Text);
            // The source is matched by display text. Without a match, the current WaterSource
            // object only gets its Name changed, for example to the placeholder text.
            if (chosen != null)
                _refProject.FeedWaterSource.WaterSource = chosen;
            else
                _refProject.FeedWaterSource.WaterSource.Name = cbFeedWaterSource.Text;
            // The placeholder's empty value fails TryParse, which leaves No unchanged.
            var selectedSource = cbFeedWaterSource.SelectedItem as ListItem;
            int selectedNo;
            if (selectedSource != null && int.TryParse(selectedSource.Value, out selectedNo))
                _refProject.FeedWaterSource.WaterSource.No = selectedNo;

            if (_refProject.nowUnit.temperature == TempType.C)
                _refProject.DesignCondition.temperature = Double.Parse(txtTemp.EditValue.ToString());
            else
                _refProject.DesignCondition.temperature = Q_Conversion.FtoC(Double.Parse(txtTemp.EditValue.ToString()));

            _refProject.DesignCondition.ph = Double.Parse(txtpH.Text);


            _refProject.passList[0].FlowLossPerYear = Double.Parse(txt1stFlowLoss.Text);
            _refProject.passList[0].SaltPassageIncreasePerYear = Double.Parse(txt1stSaltPassage.Text);
            _refProject.passList[0].MembraneAge = Double.Parse(txt1stMembraneAge.Text);
            _refProject.passList[0].FoulingFactor = Double.Parse(txt1stFoulingfactor.Text);
            _refProject.passList[0].SafetyFactor = Double.Parse(txt1stSafetyfactor.Text);
            // With only the 1st pass chosen, the 2nd pass values are left as they were. The radio
            // handler has already set usePass to false.
            if (!Radio_2ndpass.Checked)
                return;

            _refProject.passList[1].usePass = true;
            _refProject.passList[1].FlowLossPerYear = Double.Parse(txt2ndFlowLoss.Text);
            _refProject.passList[1].SaltPassageIncreasePerYear = Double.Parse(txt2ndSaltPassage.Text);
            _refProject.passList[1].MembraneAge = Double.Parse(txt2ndMembraneAge.Text);
            _refProject.passList[1].FoulingFactor = Double.Parse(txt2ndFoulingfactor.Text);
            _refProject.passList[1].SafetyFactor = Double.Parse(txt2ndSafetyfactor.Text);


        }

        /// <summary>
        /// Shared by every numeric box, so clicking into a box selects its whole text for
        /// overwriting.
        /// </summary>
        private void txtTemp_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }

        /// <summary>
        /// Empty or unparsable text is ignored, and the project keeps its previous temperature.
        /// </summary>
        private void txtTemp_Leave(object sender, EventArgs e)
        {
            double temp;
            if (txtTemp.EditValue == null || !Double.TryParse(txtTemp.EditValue.ToString(), out temp))
                return;
            if (_refProject.nowUnit.temperature == TempType.C)
                _refProject.DesignCondition.temperature = temp;
            else
                _refProject.DesignCondition.temperature = Q_Conversion.FtoC(temp);

        }

        private void txtpH_Leave(object sender, EventArgs e)
        {
            double ph;
            if (txtpH.EditValue != null && Double.TryParse(txtpH.EditValue.ToString(), out ph))
                _refProject.DesignCondition.ph = ph;
        }
        #region Event

        /// <summary>
        /// Wired to the 1st pass flow loss, salt passage, membrane age and safety factor boxes, so
        /// a change in any of them recomputes the fouling factor.
        /// </summary>
        private void txt1stFlowLoss_EditValueChanged(object sender, EventArgs e)
        {

            calculate();
        }
        /// <summary>
        /// Wired to the matching four 2nd pass boxes.
        /// </summary>
        private void txt2ndFlowLoss_EditValueChanged(object sender, EventArgs e)
        {
            calculate2();
        }


        #endregion

        #region UI
        /// <summary>
        /// Water Source 목록 파일에서 허용된 형식만 역직렬화하도록 제한
        /// </summary>
        private sealed class WaterSourceBinder : SerializationBinder
        {
            /// <summary>
            /// Allows types from assemblies whose name starts with QPlusLib, and generic Lists of
            /// QPlusLib types. Anything else throws a SerializationException, which
            /// loadWaterSourceList turns into the JSON fallback. Passing true to Type.GetType makes
            /// an unresolvable name throw rather than return null.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (assemblyName.StartsWith("QPlusLib") || typeName.StartsWith("System.Collections.Generic.List`1[[QPlusLib."))
                    return Type.GetType(typeName + ", " + assemblyName, true);
                throw new SerializationException(typeName);
            }
        }
        #endregion

    }
}
