using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QPlusLib;
using Xunit;

namespace QPlusDialogs.Tests
{
    /// <summary>
    /// QPlus's dialogs, wizard, master data and language chooser, run through the program's own
    /// handlers on the files the build puts beside the program. The data and language files are
    /// set to the shipped ones first and put back afterwards.
    /// </summary>
    public class Scenarios : IDisposable
    {
        static readonly string sp = Application.StartupPath;
        static readonly string[] binFiles = { "product.bin", "waterSource.bin", "waterType.bin", "TestCondition.bin" };
        readonly Dictionary<string, byte[]> _saved = new Dictionary<string, byte[]>();
        readonly List<QPlus.frmMain> _mains = new List<QPlus.frmMain>();

        public Scenarios()
        {
            foreach (string f in binFiles.Concat(new[] { @"lang/default/default.txt" }))
            {
                string path = Path.Combine(sp, f);
                if (File.Exists(path)) _saved[path] = File.ReadAllBytes(path);
            }
            foreach (string f in binFiles) File.Copy(Path.Combine(sp, "DefaultDatas", f), Path.Combine(sp, f), true);
        }

        public void Dispose()
        {
            foreach (QPlus.frmMain m in _mains) m.Dispose();
            foreach (var kv in _saved) File.WriteAllBytes(kv.Key, kv.Value);
        }

        QPlus.frmMain startMain()
        {
            var main = new QPlus.frmMain("");
            _mains.Add(main);
            main.Show();
            Application.DoEvents();
            return main;
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        static void Click(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>Runs the action on the next modal window of type T once it shows (the user's part).</summary>
        static void OnDialog<T>(Action<T> answer) where T : Form
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                Application.Idle -= idle;
                try { answer(dialog); }
                finally { if (dialog.Visible) dialog.Close(); }
            };
            Application.Idle += idle;
        }

        static QPlus.ucProjectBox Selected(QPlus.frmMain main) => Field<QPlus.ucProjectBox>(main, "_selectedProject");

        /// <summary>Follows a path of fields, properties and list indexes ("passList.0.Chemical.TargetpH").</summary>
        static object Value(object o, string path)
        {
            foreach (string part in path.Split('.'))
            {
                int i;
                FieldInfo f = o.GetType().GetField(part);
                o = int.TryParse(part, out i) ? ((IList)o)[i] : f != null ? f.GetValue(o) : o.GetType().GetProperty(part).GetValue(o);
            }
            return o;
        }

        public void WizardWritesSourceIonsFlowsAndErdIntoTheProject()
        {
            QPlus.ucProjectBox box = Selected(startMain());
            Project project = box._Project;
            QPlus.frm_wizardForm wizard = Field<QPlus.frm_wizardForm>(box, "_windowWizardForm");
            bool finished = false;
            OnDialog<QPlus.frm_wizardForm>(w =>
            {
                Button next = Find<Button>(w, "btnNext");
                ComboBoxEdit source = Find<ComboBoxEdit>(Field<Control>(w, "step3"), "cbFeedWaterSource");
                source.SelectedIndex = source.FindStringExact("Well Water (SDI<3)");
                Find<TextEdit>(Field<Control>(w, "step3"), "txtTemp").EditValue = "30";
                Click(next);
                Assert.Equal(30, project.DesignCondition.temperature);
                Assert.Equal("Well Water (SDI<3)", project.FeedWaterSource.WaterSource.Name);
                Assert.Equal(3, project.FeedWaterSource.WaterSource.SDI);

                // Choosing the water type loads its ions and balances them.
                Find<ComboBoxEdit>(Field<Control>(w, "step4"), "cbWaterTypeList").SelectedIndex = 1;
                CFeedWaterIon na = project.FeedWaterSource.WaterType.IonList.Single(x => x.ionType == IonType.Na);
                Assert.Equal(10556, na.ppm);
                Assert.True(na.BalancedPPM > 0);
                Assert.True(project.FeedWaterSource.TotalDissolvedSolid > 34000);
                object grid = Field<object>(Field<Control>(w, "step4"), "gridFeedWater");
                var table = (System.Data.DataTable)grid.GetType().GetProperty("DataSource").GetValue(grid);
                System.Data.DataRow naRow = table.Rows.Cast<System.Data.DataRow>().Single(r => r[0].ToString().EndsWith("(Na)"));
                Assert.Equal(Math.Round(10556 * 100 / (Q_Functions.Molecular_weight().Na * 2), 2), double.Parse(naRow[2].ToString(), CultureInfo.InvariantCulture));
                Click(next);

                Find<TextEdit>(Field<Control>(w, "step5"), "txt_Permeate_1").EditValue = "100";
                Find<TextEdit>(Field<Control>(w, "step5"), "txt_Feed_1").EditValue = "250";
                Find<TextEdit>(Field<Control>(w, "step5"), "txt_Conc_1").EditValue = "150";
                Find<TextEdit>(Field<Control>(w, "step5"), "txt_Rec_1").EditValue = "40";
                Click(next);
                Assert.Equal(40, project.passList[0].Recovery);
                Assert.Equal(100, Q_Conversion.flowChangeForPrint(project.passList[0].PermeateFlow, project.nowUnit.Flow), 1);

                Find<ComboBoxEdit>(Field<Control>(w, "step7"), "cbERD").SelectedIndex = 1;
                Find<TextEdit>(Field<Control>(w, "step7"), "txtHp").EditValue = "2";
                Click(next);
                finished = !w.Visible;
            });
            Call(box, "showWizardForm");
            Assert.True(finished);
            Assert.Equal(ERDType.Isobaric, project.ERD.type);
            Assert.Equal(Q_Conversion.pressureChangeForSave(2, project.nowUnit.Pressure), project.ERD.isobaric_HPDifferential);
        }

        public void WizardStoresTheDoublePassPlantCapacityInStoredFlowUnits()
        {
            Project p = Selected(startMain())._Project;
            p.DesignCondition.usePermeate = p.DesignCondition.useRecovery = p.DesignCondition.useRecovery2 = true;
            p.passList[0].PermeateFlow = 1000;
            p.passList[0].Recovery = 50;
            p.passList[1].usePass = true;
            p.passList[1].Recovery = 80;
            var step5 = new QPlus.ucWizardStep5_Congifuration();
            Call(step5, "setProject", p);
            Call(step5, "save");
            // The final product is pass 2's permeate, 800 gpd, whatever unit is shown.
            Assert.Equal(800, p.plantCapacity.FinalProductFlowRate, 2);
        }

        public void MasterDataEditIsSavedAndReadBackAtTheNextStart(string window, string nameProperty, string file)
        {
            QPlus.ucProjectBox box = Selected(startMain());
            OnDialog<QPlus.frmPlainDialog>(dialog =>
            {
                var rows = (IList)Find<DataGridView>(dialog, "grid").DataSource;
                PropertyInfo name = rows[0].GetType().GetProperty(nameProperty);
                name.SetValue(rows[0], "Edited first");
                // Two rows added, one named: the nameless one is not saved.
                Click(Find<Button>(dialog, "btnAdd"));
                Click(Find<Button>(dialog, "btnAdd"));
                name.SetValue(rows[rows.Count - 2], "Added entry");
                Click(Find<Button>(dialog, "btnSave"));
            });
            box.openform(window);
            Assert.Contains("Added entry", File.ReadAllText(Path.Combine(sp, file)));

            // The next start reads the lists from the files.
            QPlus.ucProjectBox next = Selected(startMain());
            next.loadEditDatasFromFile();
            Project p = next._Project;
            IList list = window == "_windowProducts" ? (IList)p.editProductList : window == "_windowWaterSource" ? (IList)p.editWaterSourceList
                : window == "_windowWaterTypes" ? (IList)p.editWaterTypeList : p.editConditionList;
            PropertyInfo nameOf = list[0].GetType().GetProperty(nameProperty);
            PropertyInfo no = list[0].GetType().GetProperty("No");
            Assert.Equal("Edited first", nameOf.GetValue(list[0]));
            object last = list[list.Count - 1];
            Assert.Equal("Added entry", nameOf.GetValue(last));
            Assert.Equal(list.Cast<object>().Max(x => (int)no.GetValue(x)), (int)no.GetValue(last));
            Assert.Equal(list.Count, list.Cast<object>().Select(x => no.GetValue(x)).Distinct().Count());
        }

        public void SetElementAfterSwitchingToChineseShowsTheChineseProducts()
        {
            // The first start is in English; the language is switched later.
            startMain();
            chooseLanguage("中文");
            try
            {
                QPlus.ucProjectBox box = Selected(startMain());
                int shown = -1;
                OnDialog<QPlus.frm_edit_products>(dialog => shown = Find<DataGridView>(dialog, "grid").Rows.Count);
                box.openform("_windowProducts");
                Assert.True(shown > 0);
            }
            finally
            {
                chooseLanguage("English");
            }
        }

        static void chooseLanguage(string language)
        {
            using (var chooser = new QPlus.frm_selectDefaultLanguage())
            {
                Find<ListBox>(chooser, "lstLanguage").SelectedItem = language;
                Click(Find<Control>(chooser, "btnOk"));
            }
        }

        public void BatchSpecificCaseLeftUnfilledGivesAMessage()
        {
            QPlus.ucProjectBox box = Selected(startMain());
            box._Project.fileName = Path.Combine(Path.GetTempPath(), "qplus-batch-" + Guid.NewGuid().ToString("N") + ".qplus");
            File.WriteAllText(box._Project.fileName, string.Empty);
            DataGridView grid = null;
            OnDialog<QPlus.frmBatchCalculation>(form =>
            {
                Find<RadioButton>(form, "rdoSpecific").Checked = true;
                Click(Find<Button>(form, "btnCalculate"));
                grid = Find<DataGridView>(form, "gridResult");
            });
            Call(box, "btnBatchCalculation_Click", null, EventArgs.Empty);
            File.Delete(box._Project.fileName);
            Assert.Equal("Case 1: enter the feed temperature and pH.", grid.Rows[0].Cells[9].Value);
        }

        /// <summary>A batch window's first fill from the project, as Batch Calculation fills it.</summary>
        static QPlus.frmBatchCalculation openBatch(QPlus.ucProjectBox box)
        {
            var form = new QPlus.frmBatchCalculation();
            Call(form, "setParent", box);
            Call(form, "updateProjectInfo");
            return form;
        }

        public void BatchSpecificCaseShowsItsFeedWaterTypeOnFirstOpen()
        {
            QPlus.ucProjectBox box = Selected(startMain());
            box.loadEditDatasFromFile();
            string name = box._Project.editWaterTypeList.Last().Name;
            box._Project.batchCalculation.SpecificCase[0].FeedTDS = name;
            Control specific = Field<Control>(openBatch(box), "ucSpecificCase");
            Assert.Equal(name, Find<ComboBoxEdit>(specific, "cb_TDS1").Text);
        }

        public void BatchFlowLabelRefusedWithoutPermeateKeepsTheMode()
        {
            QPlus.ucProjectBox box = Selected(startMain());
            box._Project.DesignCondition.usePermeate = false;
            box._Project.batchCalculation.nomalCaseType = NomalCaseType.pH;
            Control normal = Field<Control>(openBatch(box), "ucNormalCase");
            EventHandler closeBox = (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.Close(); };
            Application.Idle += closeBox;
            Click(Find<Control>(normal, "L06_flowparameter"));
            Application.Idle -= closeBox;
            Call(normal, "saveProject");
            Assert.Equal(NomalCaseType.pH, box._Project.batchCalculation.nomalCaseType);
        }

        public void DialogWritesItsValueBackIntoTheProject(string open, string name, string boxName, string value, string path, string expected)
        {
            QPlus.ucProjectBox box = Selected(startMain());
            box.loadEditDatasFromFile();
            box._Project.passList[1].usePass = true;
            OnDialog<QPlus.frmPlainDialog>(dialog =>
            {
                Control c = Find<Control>(dialog, boxName);
                if (c is CheckBox) ((CheckBox)c).Checked = bool.Parse(value);
                else if (c is ComboBox) { ComboBox cb = (ComboBox)c; cb.SelectedItem = cb.Items.Cast<object>().Single(x => x is Enum ? x.Equals(Enum.Parse(x.GetType(), value)) : x.ToString() == value); }
                else c.Text = value;
                Click(Find<Button>(dialog, "btnSave"));
            });
            if (open.StartsWith("_window")) box.openform(open);
            else if (open.StartsWith("show")) Call(box, open);
            else Call(box, "_ucWPFCanvas_onElementClicked", open, name);

            object result = Value(box._Project, path);
            if (expected == "") expected = box._Project.editWaterSourceList.Single(x => x.Name == value).SDI.ToString(CultureInfo.InvariantCulture);
            if (result is Enum) result = Enum.Parse(result.GetType(), expected).Equals(result) ? expected : result;
            Assert.Equal(expected, result is double ? Math.Round((double)result, 2).ToString(CultureInfo.InvariantCulture) : result.ToString());
        }

        public void DesignToolMenuMarksTheElementsAndTheirDoubleClickOpensTheDialog()
        {
            QPlus.ucProjectBox box = Selected(startMain());
            box._Project.passList[1].usePass = true;
            box.updateControlsProjectInfo();
            Call(box, "changeMenuBox", "DesignTool");
            QPlus.ucMenu_DesignTool menu = Field<QPlus.ucMenu_DesignTool>(box, "_menuDesignTool");
            Click(Find<Control>(menu, "btnRecirculation"));
            ListBox elements = Find<ListBox>(box, "lstElements");
            Assert.Equal(new[] { "Pass 1: permeate recirculation", "Pass 1: concentrate recirculation", "Pass 2: permeate recirculation", "Pass 2: concentrate recirculation" },
                elements.SelectedItems.Cast<object>().Select(x => x.ToString()));

            OnDialog<QPlus.frmRecirculationConcentrate>(dialog =>
            {
                Find<TextBox>(dialog, "txtConcentrate").Text = "5";
                Click(Find<Button>(dialog, "btnSave"));
            });
            elements.ClearSelected();
            elements.SelectedIndex = elements.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf("Pass 2: concentrate recirculation");
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(elements, new object[] { EventArgs.Empty });
            CRecirculation r = box._Project.passList[1].RecirculationInfo;
            Assert.Equal(r.ConcentrateValueType == QPlusLib.ValueType.percent ? 5 : Q_Conversion.flowChangeForSave(5, box._Project.nowUnit.Flow), r.Concentrate);
        }

        public void AdminOnlyDesignToolsStayHidden()
        {
            QPlus.ucProjectBox box = Selected(startMain());
            Call(box, "changeMenuBox", "DesignTool");
            QPlus.ucMenu_DesignTool menu = Field<QPlus.ucMenu_DesignTool>(box, "_menuDesignTool");
            Assert.False(Find<Control>(menu, "btnIterations").Visible);
            Assert.False(Find<Control>(menu, "btnCoefficient").Visible);
            Assert.True(Find<Control>(menu, "btnCompaction").Visible);
        }

        public void FirstStartWithoutDefaultLanguageAsksForOneAndKeepsIt()
        {
            string defaultFile = Path.Combine(sp, "lang", "default", "default.txt");
            File.Delete(defaultFile);
            string[] offered = null;
            OnDialog<QPlus.frm_selectDefaultLanguage>(chooser =>
            {
                ListBox list = Find<ListBox>(chooser, "lstLanguage");
                offered = list.Items.Cast<string>().ToArray();
                list.SelectedItem = "English";
                Click(Find<Control>(chooser, "btnOk"));
            });
            QPlus.frmMain main = startMain();
            Assert.Contains("中文", offered);
            Assert.Equal("English", File.ReadAllText(defaultFile));
            Assert.Equal("File", Field<LabelControl>(main, "btnFile").Text);

            // The next start asks no more.
            OnDialog<QPlus.frm_selectDefaultLanguage>(chooser => throw new Exception("asked again"));
            startMain();
            Application.DoEvents();
        }

        public void WizardFlowsStepKeepsTheFirstStagesVesselCounts()
        {
            Project p = Selected(startMain())._Project;
            p.passList[0].StageList[0].NumberOfVessels = 5;
            p.passList[1].usePass = true;
            p.passList[1].StageList[0].NumberOfVessels = 4;
            var step5 = new QPlus.ucWizardStep5_Congifuration();
            Call(step5, "setProject", p);
            Call(step5, "save");
            Assert.Equal(new[] { 5, 4 }, new[] { p.passList[0].StageList[0].NumberOfVessels, p.passList[1].StageList[0].NumberOfVessels });
        }

        public void WizardIonStepSaveThatFailsTellsTheWizard()
        {
            Project p = Selected(startMain())._Project;
            var step4 = new QPlus.ucWizardStep4_IonComposition();
            // Given the project alone, the step has no project box to keep the water type list.
            Call(step4, "setProject", p);
            var e = Assert.Throws<TargetInvocationException>(() => Call(step4, "save"));
            Assert.IsType<FormatException>(e.InnerException);
        }

        public void WizardIonStepPpmCellWithTextGivesAMessage()
        {
            Project p = Selected(startMain())._Project;
            var step4 = new QPlus.ucWizardStep4_IonComposition();
            Call(step4, "setProject", p);
            var host = new Form();
            host.Controls.Add(step4);
            host.Show();
            // Edit gives the ion rows with editable ppm cells.
            Call(step4, "Gbtn_edit_Click", null, EventArgs.Empty);
            var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(step4, "gridView2");
            EventHandler closeBox = (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.Close(); };
            Application.Idle += closeBox;
            view.SetRowCellValue(1, Field<DevExpress.XtraGrid.Columns.GridColumn>(step4, "L10_ppm"), "abc");
            view.SetRowCellValue(1, Field<DevExpress.XtraGrid.Columns.GridColumn>(step4, "L11_ppmascaco3"), "5");
            Application.Idle -= closeBox;
            // Row 1 is Na: the CaCO3 entry gives its ppm over the text left there.
            Assert.Equal(5.0 / 100 * Q_Functions.Molecular_weight().Na * 2, double.Parse(view.GetRowCellValue(1, "ppm").ToString()), 6);
            host.Dispose();
        }
    }
}
