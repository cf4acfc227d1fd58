using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QPlusLib;
using Xunit;


namespace QPlus.Tests
{
    /// <summary>
    /// The main window's jobs, run through its own handlers on the files the build puts beside
    /// the program (lang, DefaultDatas, ValueLog). Each runs in its own process started from the
    /// test output folder (see ScenarioRunner.cs), so that folder is the program's StartupPath.
    /// </summary>
    public class Scenarios : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "qplus-tests-" + Guid.NewGuid().ToString("N"));
        readonly frmMain _main;

        public Scenarios()
        {
            Directory.CreateDirectory(_dir);
            _main = new frmMain("");
            _main.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            _main.Dispose();
            Directory.Delete(_dir, true);
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        static void Raise(Control c, string onEvent)
        {
            typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        ucProjectBox Selected => Field<ucProjectBox>(_main, "_selectedProject");

        public void MainWindowOpensWithMenuTabsAndBottomProjectList()
        {
            ucBottomProjectList bottom = Field<ucBottomProjectList>(_main, "ucBottomProjectList1");
            Assert.Single(bottom.Controls.OfType<ucProjectLabel>());
            Assert.Equal("File", Field<LabelControl>(_main, "btnFile").Text);
            Assert.Single(Selected.Controls.Find("panel_submenuBox", true)[0].Controls.OfType<ucMenu_File>());
        }

        public void NewProjectOpensBesideTheFirstAndTheBottomListSwitchesBetweenThem()
        {
            ucProjectBox first = Selected;
            ucProjectBox second = _main.addNewProject();
            Assert.Equal("NewFile2", second._Project.fileName);
            Assert.Same(second, Selected);

            ucProjectLabel label = Field<ucBottomProjectList>(_main, "ucBottomProjectList1").Controls.OfType<ucProjectLabel>().Single(x => x.fullFilePath == "NewFile1");
            Raise(label.Controls.Find("lblName", true)[0], "OnClick");

            Assert.Same(first, Selected);
            Assert.Same(first, Field<Panel>(_main, "panelForProject").Controls[0]);
        }

        /// <summary>Permeate and recovery given on the left panel; feed and concentrate follow.</summary>
        void enterPermeateAndRecovery(ucProjectBox box, string permeate, string recovery)
        {
            Find<CheckEdit>(box, "chkPermeate").Checked = true;
            Find<CheckEdit>(box, "chkRecovery").Checked = true;
            TextEdit txtPermeate = Find<TextEdit>(box, "txt_Permeate_1");
            txtPermeate.EditValue = permeate;
            Raise(txtPermeate, "OnLeave");
            TextEdit txtRecovery = Find<TextEdit>(box, "txt_Rec_1");
            txtRecovery.EditValue = recovery;
            Raise(txtRecovery, "OnLeave");
        }

        public void DesignInputsComputeFeedAndConcentrateFromPermeateAndRecovery()
        {
            ucProjectBox box = Selected;
            enterPermeateAndRecovery(box, "100", "45");

            CPass pass = box._Project.passList[0];
            Assert.Equal(100, Q_Conversion.flowChangeForPrint(pass.PermeateFlow, box._Project.nowUnit.Flow), 2);
            Assert.Equal(45, pass.Recovery);
            Assert.Equal("222.22", Find<TextEdit>(box, "txt_Feed_1").Text);
            Assert.Equal("122.22", Find<TextEdit>(box, "txt_Conc_1").Text);
        }

        public void ClearedSystemPermeateLeavesThePermeateNotFixed()
        {
            ucProjectBox box = Selected;
            enterPermeateAndRecovery(box, "100", "45");
            Find<CheckEdit>(box, "chkSysPermeate").Checked = true;
            TextEdit txtSysPermeate = Find<TextEdit>(box, "txt_Sys_Permeate_1");
            txtSysPermeate.Text = "";
            Raise(txtSysPermeate, "OnLeave");
            Assert.False(box._Project.DesignCondition.useFixedSysPermeate);
            Assert.Equal(0, box._Project.SystemVariables.SysPermeateFlow);
        }

        public void SavedProjectOpensAgainWithItsInputsAndCaseAsSavesANumberedCopy()
        {
            ucProjectBox box = _main.addNewProject();
            enterPermeateAndRecovery(box, "100", "45");
            string path = Path.Combine(_dir, "plant.qplus");
            File.WriteAllText(path, string.Empty);
            box._Project.fileName = path;
            _main.projectSave();
            _main.closeProject(path);

            _main.loadProjectFile(path);
            ucProjectBox opened = Selected;
            Assert.NotSame(box, opened);
            Assert.Equal(45, opened._Project.passList[0].Recovery);
            Assert.Equal("100.00", Find<TextEdit>(opened, "txt_Permeate_1").Text);

            _main.CaseAs();
            Assert.True(File.Exists(Path.Combine(_dir, "plant_Case#1.qplus")));
            Assert.EndsWith("plant_Case#1.qplus", Selected._Project.fileName);
        }

        public void ScalingControlSaveWritesIntoTheProject()
        {
            ucProjectBox box = Selected;
            frm_scalingControl dialog = Field<frm_scalingControl>(box, "_windowScalingControl");
            Find<TextEdit>(dialog, "txtTargetpH").Text = "7.5";
            Find<ComboBoxEdit>(dialog, "cbChemical").Text = "HCl";
            Raise(Find<Control>(dialog, "btnSave"), "OnClick");

            Assert.Equal(7.5, box._Project.scalilngControl.pH_targetpH);
            Assert.Equal(ChemicalType.HCl, box._Project.scalilngControl.pH_Chemical);
        }

        public void SystemConfigurationShowsTheProjectAndWritesEditsBack()
        {
            ucProjectBox box = Selected;
            enterPermeateAndRecovery(box, "100", "45");
            frm__SystemConfiguration dialog = Field<frm__SystemConfiguration>(box, "_windowSystemConfiguration");
            dialog.updateProjectInfo();
            TextEdit txtRec = Find<TextEdit>(dialog, "txt_Rec_1");
            Assert.Equal("45", txtRec.Text);

            txtRec.EditValue = "50";
            Raise(Find<Control>(dialog, "btnSave"), "OnClick");
            Assert.Equal(50, box._Project.passList[0].Recovery);
        }

        public void SystemConfigurationStoresAPermeateSplitFlowInTheSaveUnit()
        {
            ucProjectBox box = Selected;
            frm__SystemConfiguration dialog = Field<frm__SystemConfiguration>(box, "_windowSystemConfiguration");
            dialog.updateProjectInfo();
            uc_permeateSplitBox split = Field<uc_permeateSplitBox>(dialog, "uc_permeateSplitBox1");
            Find<CheckEdit>(split, "L30_permeatesplit").Checked = true;
            Find<ComboBoxEdit>(split, "cbSimple").SelectedIndex = 1;
            TextEdit txtSimple = Find<TextEdit>(split, "txtSimple");
            txtSimple.Text = "10";
            Raise(txtSimple, "OnLeave");
            Assert.Equal(Q_Conversion.flowChangeForSave(10, box._Project.nowUnit.Flow), box._Project.passList[0].PermeateSplitInfo.Simple, 6);
        }

        public void ChoosingALanguageChangesTheWindowTexts()
        {
            var chooser = new frm_selectDefaultLanguage { _openFromMainFrm = true };
            try
            {
                chooser.selectLanguage("中文");
                Assert.Equal("文件", Field<LabelControl>(_main, "btnFile").Text);
                // The buttons above the diagram; Design Export shows after a run.
                Control buttons = Selected.Controls.Find("panelTopBoxForButtons", true)[0];
                Assert.Equal(new[] { "摘要", "批量计算", "运行" }, buttons.Controls.Cast<Control>().Where(b => b.Visible).Select(b => b.Text));
                Assert.Equal("设计导出", Field<CButton>(Selected, "btnDesignExport").Text);
                Assert.Equal("中文", File.ReadAllText(Path.Combine(Application.StartupPath, "lang", "default", "default.txt")));
            }
            finally
            {
                chooser.selectLanguage("English");
                chooser.Dispose();
            }
            Assert.Equal("File", Field<LabelControl>(_main, "btnFile").Text);
        }

        public void SetToOriginRestoresTheDataFilesFromDefaultDatas()
        {
            string sp = Application.StartupPath;
            string waterTypes = Path.Combine(sp, "waterType.bin");
            File.WriteAllText(waterTypes, "[]");
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(sp, "setToOrigin.exe") + "\"") { UseShellExecute = false };
            using (Process p = Process.Start(start))
            {
                // It shows "System Initialized!" after the copies and waits for OK; the copies
                // are what this checks, so the box is not answered.
                var sw = Stopwatch.StartNew();
                while (File.ReadAllText(waterTypes) == "[]" && sw.ElapsedMilliseconds < 20000) System.Threading.Thread.Sleep(200);
                if (!p.HasExited) p.Kill();
            }
            Assert.Equal(File.ReadAllText(Path.Combine(sp, "DefaultDatas", "waterType.bin")), File.ReadAllText(waterTypes));
        }

        public void SummaryDerivesThePass2FeedFromItsFixedRecovery()
        {
            ucProjectBox box = Selected;
            Project p = box._Project;
            p.DesignCondition.usePermeate = true;
            p.DesignCondition.useRecovery = true;
            p.passList[0].PermeateFlow = 1000;
            p.passList[0].Recovery = 50;
            p.passList[1].usePass = true;
            p.DesignCondition.useRecovery2 = true;
            p.passList[1].Recovery = 80;
            ucDesignConditionLeftbox left = Field<ucDesignConditionLeftbox>(box, "ucDesignConditionLeftbox1");
            left.setParentForSummary(box);
            left.updateProjectInfoForSummary();
            // Pass 2 takes all of pass 1's permeate (no split or recirculation): 1000 at 80 %.
            Assert.Equal(1000, p.passList[1].FeedFlow, 6);
        }

        public void NewFeedWaterTypeIsSavedWhenTheSavedListIsEmpty()
        {
            string waterTypes = Path.Combine(Application.StartupPath, "waterType.bin");
            File.WriteAllText(waterTypes, "[]");
            try
            {
                Selected._Project.FeedWaterSource.WaterType.Name = "Plant water";
                Selected.addWaterTypeIfNotExist();
                Assert.Contains("Plant water", File.ReadAllText(waterTypes));
            }
            finally
            {
                File.Copy(Path.Combine(Application.StartupPath, "DefaultDatas", "waterType.bin"), waterTypes, true);
            }
        }

        public void LeftPanelUpdatesAgainAfterAnEmptyPhBoxFailedOne()
        {
            ucProjectBox box = Selected;
            ucDesignConditionLeftbox left = Field<ucDesignConditionLeftbox>(box, "ucDesignConditionLeftbox1");
            TextEdit txtpH = Find<TextEdit>(box, "txtpH");
            string ph = txtpH.Text;
            txtpH.Text = "";
            Assert.Throws<FormatException>(() => left.updateProject());
            txtpH.Text = ph;
            Find<TextEdit>(box, "txt_Rec_1").EditValue = "50";
            left.updateProject();
            Assert.Equal(50, box._Project.passList[0].Recovery);
        }

        public void TickingARecoveryCheckBoxOverAnEmptyBoxDoesNotThrow()
        {
            ucProjectBox box = Selected;
            // The pass 2 boxes: their Leave handlers step aside while the pointer is on the check box.
            foreach (string[] pair in new[] { new[] { "txt_Sys_Rec_1", "chkSysRecovery" }, new[] { "txt_Rec_1", "chkRecovery" },
                new[] { "txt_Rec_2", "chkRecovery2" }, new[] { "txt_Permeate_2", "chkPermeate2" }, new[] { "txt_Conc_2", "chkConcentrate2" } })
            {
                Find<TextEdit>(box, pair[0]).EditValue = "";
                Find<CheckEdit>(box, pair[1]).Checked = true;
            }
            Assert.True(box._Project.DesignCondition.useFixedSysRecovery);
            Assert.True(box._Project.DesignCondition.useRecovery2);
        }

        /// <summary>Closes the next modal dialog that comes up, as a user cancelling it.</summary>
        void CloseNextDialog()
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != _main && f.Visible && f.Modal);
                if (dialog == null) return;
                Application.Idle -= idle;
                dialog.Close();
            };
            Application.Idle += idle;
        }

        public void CancelledSaveOfAnUntitledProjectKeepsItChanged()
        {
            Selected._Project.dataChanged = true;
            // The user cancels the save dialog.
            CloseNextDialog();
            _main.projectSave();
            Assert.Equal("NewFile1", Selected._Project.fileName);
            Assert.True(Selected._Project.dataChanged);
        }

        public void EscapeAfterTheLastProjectIsClosedDoesNotThrow()
        {
            // The bottom list keeps its last tab and says so.
            CloseNextDialog();
            _main.closeProject("NewFile1");
            Assert.Null(Selected);

            object[] key = { Message.Create(_main.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero), Keys.Escape };
            Assert.True((bool)typeof(frmMain).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_main, key));
        }

        public void NewProjectOpensWhileASavedProjectsPathHoldsNewFile()
        {
            // The first project saved under the name it was given.
            string path = Path.Combine(_dir, "NewFile1.qplus");
            File.WriteAllText(path, string.Empty);
            Selected._Project.fileName = path;
            _main.projectSave();

            ucProjectBox added = _main.addNewProject();
            Assert.Equal("NewFile2", Selected._Project.fileName);
            Assert.Same(added, Field<Panel>(_main, "panelForProject").Controls[0]);
        }

        public void ClosingAChangedUntitledProjectAsksWhereToSaveIt()
        {
            ucProjectBox added = _main.addNewProject();
            added._Project.dataChanged = true;
            // The user answers Yes to saving, then cancels the save dialog.
            var asked = new System.Collections.Generic.List<Form>();
            EventHandler idle = null;
            idle = (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != _main && f.Visible && f.Modal && !asked.Contains(f));
                if (dialog == null) return;
                asked.Add(dialog);
                Button yes = dialog.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Yes");
                if (yes != null) yes.PerformClick(); else dialog.Close();
            };
            Application.Idle += idle;
            _main.closeProject("NewFile2");
            Application.Idle -= idle;
            Assert.Equal(2, asked.Count);
            Assert.False(File.Exists("NewFile2"));
        }

        /// <summary>Passes 2 and 3 on with fixed recoveries 80 and 90; the project shows m³/h.</summary>
        static void usePasses2And3(Project p)
        {
            p.passList[1].usePass = true;
            p.DesignCondition.useRecovery2 = true;
            p.passList[1].Recovery = 80;
            p.passList[2].usePass = true;
            p.DesignCondition.useRecovery3 = true;
            p.passList[2].Recovery = 90;
        }

        public void BatchFlowBoxesShowPass2And3FromThePass1PermeateInTheProjectUnit()
        {
            Project p = Selected._Project;
            usePasses2And3(p);
            p.passList[0].Recovery = 50;
            var normal = new ucBatchCalculation_NormalCase();
            normal.setProject(ref p);
            TextEdit pass1 = Field<TextEdit>(normal, "txtFP1_1");
            pass1.EditValue = "100";
            Raise(pass1, "OnLeave");
            // The box holds pass 1 permeate: pass 2 takes all 100 at 80 %, pass 3 its 80 at 90 %.
            Assert.Equal(80, double.Parse(Field<TextEdit>(normal, "txtFP1_2").EditValue.ToString()), 6);
            Assert.Equal(72, double.Parse(Field<TextEdit>(normal, "txtFP1_3").EditValue.ToString()), 6);
            normal.saveProject();
            Assert.Equal(80, Q_Conversion.flowChangeForPrint(p.batchCalculation.StartPoint.FlowParameter_2ndPass, p.nowUnit.Flow), 6);
        }

        public void BatchFlowBoxLeftEmptyGivesAMessage()
        {
            Project p = Selected._Project;
            var normal = new ucBatchCalculation_NormalCase();
            normal.setProject(ref p);
            TextEdit pass1 = Field<TextEdit>(normal, "txtFP1_1");
            EventHandler closeBox = (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.Close(); };
            Application.Idle += closeBox;
            pass1.EditValue = "";
            Raise(pass1, "OnLeave");
            Application.Idle -= closeBox;
        }

        public void LeftPanelTakesThePermeateSplitsOffTheNextPassFeed()
        {
            ucProjectBox box = Selected;
            Project p = box._Project;
            usePasses2And3(p);
            p.passList[0].PermeateSplitInfo.Simple = 10;
            p.passList[0].PermeateSplitInfo.SimpleValueType = QPlusLib.ValueType.percent;
            p.passList[1].PermeateSplitInfo.Simple = 25;
            p.passList[1].PermeateSplitInfo.SimpleValueType = QPlusLib.ValueType.percent;
            enterPermeateAndRecovery(box, "100", "50");
            Field<ucDesignConditionLeftbox>(box, "ucDesignConditionLeftbox1").updateProject();
            // Pass 2: 100 less 10 % = 90, permeate 72 at 80 %; pass 3: 72 less 25 % = 54.
            Assert.Equal(90, Q_Conversion.flowChangeForPrint(p.passList[1].FeedFlow, p.nowUnit.Flow), 6);
            Assert.Equal(54, Q_Conversion.flowChangeForPrint(p.passList[2].FeedFlow, p.nowUnit.Flow), 6);
        }
    }
}
