using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using System.Xml;
using System.Xml.Linq;
using DevExpress.XtraEditors;
using System.Web;

namespace QPlus
{
    public class frmMain : Form
    {
        bool _isMax = false;
        bool _mouseDown = false;
        bool _mouseWidthDown = false;
        bool _mouseHeightDown = false;
        bool _mouseWidthheightDown = false;

        bool _borderLeftMouseDown = false;
        bool _borderTopMouseDown = false;
        bool _leftTopConerMouseDown = false;
        bool _leftBottomConerMousedown = false;

        ucProjectBox _selectedProject;
        List<ucProjectBox> _projectBoxList = new List<ucProjectBox>();

        Color _defaultColor = Color.FromArgb(255, 97, 97, 97);
        string _strThreePassWarningMessage = "";

        XmlDocument _xdoc = new XmlDocument();
        string _langFileName = Application.StartupPath + "\\lang\\default\\MainPage.xml";
        string _fileArgs = "";

        public XmlDocument xdoc;
        Point _oldXY;
        Size _oldSize;
        Point lastLocation;
        #region ket event


        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!base.ProcessCmdKey(ref msg, keyData))
            {
                if (keyData.Equals(Keys.Escape))
                {
                    _selectedProject?.stopBlink();
                    return true; // signal that we've processed this key
                }
                else
                {
                    return false;    // run base implementation
                }

            }
            else
            {
                return true;
            }
           
        }
        #endregion
        public frmMain(string filepath = "")
        {
            // The language folders are set up and the language chosen before anything reads
            // lang\default (the bin files' update and the project box do).

            if(!File.Exists(Application.StartupPath+"\\_v3106"))
            {
                if (Directory.Exists(Application.StartupPath + "\\lang\\中文\\"))
                {
                    DirectoryInfo di = new DirectoryInfo(Application.StartupPath + "\\lang\\中文\\");
                    di.Delete(true);
                }
                if(Directory.Exists(Application.StartupPath+"\\lang\\한국어\\"))
                {
                    DirectoryInfo di = new DirectoryInfo(Application.StartupPath + "\\lang\\한국어\\");
                    di.Delete(true);
                }
                File.WriteAllText(Application.StartupPath + "\\_v3106",string.Empty);

            }
            if (!Directory.Exists(Application.StartupPath + "\\lang\\中文"))
            {
                DirectoryCopy(Application.StartupPath + "\\lang\\ch", Application.StartupPath + "\\lang\\中文", true);
            }
            else
            {
                DirectoryCopy(Application.StartupPath + "\\lang\\ch", Application.StartupPath + "\\lang\\中文", true);
            }

            if (!Directory.Exists(Application.StartupPath + "\\lang\\한국어"))
            {
                DirectoryCopy(Application.StartupPath + "\\lang\\Korean", Application.StartupPath + "\\lang\\한국어", true);
            }
            else
            {
                DirectoryCopy(Application.StartupPath+"\\lang\\Korean", Application.StartupPath + "\\lang\\한국어",true);
            }
            if(!File.Exists(Application.StartupPath+ "\\lang\\default\\default.txt"))
            {
                frm_selectDefaultLanguage frm = new frm_selectDefaultLanguage();
                frm.ShowDialog();
            }
            RemoveTmpFolderFiles();
          UpdateBinFiles();
            InitializeComponent();
            lbl_version.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            lbl_version.Visible = false;
            _selectedProject = this.ucProjectBox1;

            ucProjectBox1.changeMenuBox("File");

            ucProjectBox1._Project.fileName ="NewFile1";

          

            _projectBoxList.Add(ucProjectBox1);

            ucProjectBox1.fileDragged += UcProjectBox1_fileDragged;


            ucProjectBox1.Dock = DockStyle.Fill;

            ucBottomProjectList1.setParent(this);
            ucBottomProjectList1.addProject(ucProjectBox1);

            this._fileArgs = filepath;
            
            this.Invalidated += FrmMain_Invalidated;
        }
        private void UpdateBinFiles()
        {
            try
            {
                string checkFile = Application.StartupPath+ "\\fileUpdated";
               string strdefault = File.ReadAllText(Application.StartupPath+ "\\lang\\default\\default.txt");

                if (File.Exists(checkFile) == false)
                {
                    if(strdefault != "中文")
                    {
                        File.Copy(Application.StartupPath + "\\DefaultDatas\\product.bin", Application.StartupPath + "\\product.bin", true);
                    }
                    else
                    {
                        File.Copy(Application.StartupPath + "\\DefaultDatas\\product - Chinese.bin", Application.StartupPath + "\\product - Chinese.bin", true);
                    }
                    File.Copy(Application.StartupPath + "\\DefaultDatas\\TestCondition.bin", Application.StartupPath + "\\TestCondition.bin", true);
                    File.Copy(Application.StartupPath + "\\DefaultDatas\\waterSource.bin", Application.StartupPath + "\\waterSource.bin", true);
                    File.Copy(Application.StartupPath + "\\DefaultDatas\\waterType.bin", Application.StartupPath + "\\waterType.bin", true);
                    File.WriteAllText(Application.StartupPath + "\\fileUpdated", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                }
                else
                {
                    string strUpdateVersion = File.ReadAllText(Application.StartupPath + "\\fileUpdated");
                    string appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    if (strUpdateVersion != appVersion)
                    {
                        if (strdefault != "中文")
                        {
                            File.Copy(Application.StartupPath + "\\DefaultDatas\\product.bin", Application.StartupPath + "\\product.bin", true);
                        }
                        else
                        {
                            File.Copy(Application.StartupPath + "\\DefaultDatas\\product - Chinese.bin", Application.StartupPath + "\\product - Chinese.bin", true);
                        }
                        File.Copy(Application.StartupPath + "\\DefaultDatas\\TestCondition.bin", Application.StartupPath + "\\TestCondition.bin", true);
                        File.Copy(Application.StartupPath + "\\DefaultDatas\\waterSource.bin", Application.StartupPath + "\\waterSource.bin", true);
                        File.Copy(Application.StartupPath + "\\DefaultDatas\\waterType.bin", Application.StartupPath + "\\waterType.bin", true);
                        File.WriteAllText(Application.StartupPath + "\\fileUpdated", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    }
                }

            }
            catch
            { 
            
            }

        }

        /// <summary>
        /// 임시폴더의 파일들을 모두 삭제한다.
        /// </summary>
        private void RemoveTmpFolderFiles()
        {
            try
            {
                Directory.Delete(Application.StartupPath + "\\tmp",true);
            }
            catch (Exception)
            {

            }

            try
            {
                Directory.CreateDirectory(Application.StartupPath + "\\tmp");
            }
            catch {}
        }

        private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            DirectoryInfo[] dirs = dir.GetDirectories();
            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, true);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }


        private void FrmMain_Invalidated(object sender, InvalidateEventArgs e)
        {
            if (File.Exists(_langFileName))
            {
                _xdoc.Load(_langFileName);
                XmlNode node = _xdoc.SelectSingleNode("lanStrings/lang");
                this.btnFile.Text = node.Attributes["Main_Tab_File_Title"].Value.ToString();
                this.btnDesign.Text = node.Attributes["Main_Tab_Design_Title"].Value.ToString();
                this.btnDesignTool.Text = node.Attributes["Main_Tab_DesignTool"].Value.ToString();
                this.btnEdit.Text = node.Attributes["Main_Tab_Edit_Title"].Value.ToString();
                this.btnProperties.Text = node.Attributes["Main_Tab_Properties_Title"].Value.ToString();
                
                _strThreePassWarningMessage = node.Attributes["Three_Pass_Warning_Message"].Value.ToString();
            }
        }

    

        private void UcProjectBox1_fileDragged(string filePath)
        {
             loadProjectFile(filePath);
        }

        internal ucProjectBox addNewProject()
        {
            string currentCode = "0";
            ucProjectBox newUcprojectBox = new ucProjectBox();

            try
            {
                newUcprojectBox.setParent(this);
                newUcprojectBox.Name = DateTime.Now.Ticks.ToString();
                newUcprojectBox.changeMenuBox("File");
                newUcprojectBox.fileDragged += UcProjectBox1_fileDragged;

                currentCode = "1";

                var namedNewFiles = _projectBoxList.Where(x => x._Project.fileName.StartsWith("NewFile") && int.TryParse(x._Project.fileName.Substring(7), out _));
                currentCode = "1.1";

                int lastIndex = 1;
                foreach (var item in namedNewFiles)
                {
                    currentCode = "1.2";
                    if (int.Parse(item._Project.fileName.Substring(7)) > lastIndex)
                    {
                        currentCode = "1.3";
                        lastIndex = int.Parse(item._Project.fileName.Substring(7));
                        currentCode = "1.4";
                    }
                }
                currentCode = "2";
                lastIndex++;
                newUcprojectBox._Project.fileName= string.Format("NewFile{0}", lastIndex.ToString());
                newUcprojectBox._Project.ProjectName = newUcprojectBox._Project.fileName;
                newUcprojectBox._Project.createDate = DateTime.Now;
                currentCode = "3";

                _projectBoxList.Add(newUcprojectBox);
                newUcprojectBox.Dock = DockStyle.Fill;

                ucBottomProjectList1.addProject(newUcprojectBox);
                _selectedProject = newUcprojectBox;
                currentCode = "4";

                _selectedProject.updateProjectBoxAllControls();
                _selectedProject.updateControlsProjectInfo();
                setFocusThisProject(ref newUcprojectBox);
                currentCode = "5";


            }
            catch (Exception)
            {

            }


            return newUcprojectBox;
        }

        internal void setProjectFile(string fullName)
        {
            var box = _projectBoxList.Where(x => x._Project.fileName == fullName).First();
            setFocusThisProject(ref box);
        }

        internal void closeProject(string fullFilePath)
        {
            ucProjectBox targetBox = new ucProjectBox();
            foreach (var item in _projectBoxList)
            {
                if (item._Project.fileName == fullFilePath)
                {
                    targetBox = item;
                }
            }



            if (targetBox._Project.dataChanged )
            {
                var resultDialog = MessageBox.Show(
                    string.Format("Save changes to ?[{0}]", targetBox._Project.fileName),
                    "Confirmation window",
                    MessageBoxButtons.YesNo

                    );

                if (resultDialog == DialogResult.Yes)
                {
                    if (File.Exists(fullFilePath))
                    {
                        targetBox._Project.SaveFile(fullFilePath);
                    }
                    else
                    {
                        SaveFileDialog svDlg = new SaveFileDialog();
                        svDlg.Filter = "*.qplus|*.qplus";
                        svDlg.ShowDialog();
                        if (svDlg.FileName != "")
                        {
                            targetBox._Project.SaveFile(svDlg.FileName);
                        }
                    }
                }                
            }
            _projectBoxList.Remove(targetBox);
             targetBox = null;
            ucBottomProjectList1.removeProject(fullFilePath);
            try
            {
                _selectedProject = _projectBoxList[_projectBoxList.Count - 1];
                setFocusThisProject(ref _selectedProject);
            }
            catch
            {
                _selectedProject = null;
            }

        }

        internal void CaseAs()
        {
            if (File.Exists(_selectedProject._Project.fileName))
            {
                string dirPath = System.IO.Path.GetFileNameWithoutExtension(_selectedProject._Project.fileName);
                string fullpath = System.IO.Path.GetDirectoryName(_selectedProject._Project.fileName);
                string[] arrName = dirPath.Split('_');

                if (arrName[arrName.Length - 1].IndexOf("Case#") >= 0)
                {
                    string[] caseNum = arrName[arrName.Length - 1].Split('#');
                    int num = int.Parse(caseNum[1]);
                    num++;
                    string samplename = dirPath.Replace(arrName[arrName.Length - 1], "");


                    string fn = _selectedProject._Project.fileName;

                    string savepath = fullpath + "\\" + samplename + string.Format("Case#{0}.qplus", num++);
                    _selectedProject._Project.SaveFile(savepath);

                    alertControl1.FormLocation = DevExpress.XtraBars.Alerter.AlertFormLocation.BottomRight;
                    alertControl1.Show(this, "saved", _selectedProject._Project.fileName + " file saved.");

                    loadProjectFile(savepath);

                }
                else
                {
                    string orgPath = _selectedProject._Project.fileName;
                    string savepath = fullpath + "\\" + dirPath + "_Case#1.qplus";
                    _selectedProject._Project.SaveFile(savepath);

                    loadProjectFile(savepath);

                    alertControl1.FormLocation = DevExpress.XtraBars.Alerter.AlertFormLocation.BottomRight;
                    alertControl1.Show(this, "saved", _selectedProject._Project.fileName + " file saved.");
                }
            }
            else
            {
                projectSave();
            }

        }


        private void frmMainWithoutDevexpress_Load(object sender, EventArgs e)
        {
            try
            {

                this.MaximizedBounds = Screen.FromHandle(this.Handle).WorkingArea;

              

                this.panel_boderRight.BackColor = Color.FromArgb(255, 68, 68, 68);
                this.panel_borderBottom.BackColor = Color.FromArgb(255, 68, 68, 68);

                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Title = "Open XML Document";
                dialog.Filter = "XML Files (*.xml)|*.xml";
                dialog.FileName = Application.StartupPath + "\\lang_en.xml";

                try
                {
                    xdoc = new XmlDocument();
                    xdoc.Load(dialog.FileName);
                    XmlNodeList list = xdoc.SelectNodes("lanStrings/M05");
                }
                catch { }

                ucProjectBox1.setParent(this);

                if (this._fileArgs != "")
                {
                    this.loadProjectFile(this._fileArgs);
                }
            }
            catch (Exception)
            {
                
            }
        }

        #region project
        private List<screenArea> areaList = new List<screenArea>();

  

        internal void projectSaveAs()
        {
            SaveFileDialog svDlg = new SaveFileDialog();
            svDlg.Filter = "*.qplus|*.qplus";
            svDlg.ShowDialog();
            if (svDlg.FileName != "")
            {
                //저장이전
                string oldPath = _selectedProject._Project.fileName;
                string newPath = svDlg.FileName;
                _selectedProject._Project.SaveFile(svDlg.FileName);
                _selectedProject._Project.fileName = svDlg.FileName;
                updateBottomLabel(oldPath, newPath);
                _selectedProject._Project.dataChanged = false;

                alertControl1.FormLocation = DevExpress.XtraBars.Alerter.AlertFormLocation.BottomRight;
                alertControl1.Show(this, "Saved", _selectedProject._Project.fileName + " file saved.");
            }
        }

        internal void projectSave()
        {
            if (File.Exists(_selectedProject._Project.fileName))
            {
                _selectedProject._Project.SaveFile(_selectedProject._Project.fileName);
                _selectedProject._Project.dataChanged = false;

                alertControl1.FormLocation = DevExpress.XtraBars.Alerter.AlertFormLocation.BottomRight;
                alertControl1.Show(this, "Saved", _selectedProject._Project.fileName + " file saved.");
            }
            else
            {
                SaveFileDialog svDlg = new SaveFileDialog();
                svDlg.Filter = "*.qplus|*.qplus";
                svDlg.ShowDialog();
                if (svDlg.FileName != "")
                {
                    //저장이전
                    string oldPath = _selectedProject._Project.fileName;
                    string newPath = svDlg.FileName;
                    _selectedProject._Project.SaveFile(svDlg.FileName);
                    _selectedProject._Project.fileName = svDlg.FileName;
                    updateBottomLabel(oldPath, newPath);
                    _selectedProject._Project.dataChanged = false;

                    alertControl1.FormLocation = DevExpress.XtraBars.Alerter.AlertFormLocation.BottomRight;
                    alertControl1.Show(this, "Saved", _selectedProject._Project.fileName + " file saved.");
                }
            }
        }

        private void updateBottomLabel(string oldPath, string newPath)
        {
            ucBottomProjectList1.changeFileInfo(oldPath, newPath);
        }

        public struct screenArea
        {
            public int start;
            public int end;
        }

        #endregion

        #region form button events

        private void panel_groupTopRightFormButtons_Paint(object sender, PaintEventArgs e)
        {
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void btnMaximize_Click(object sender, EventArgs e)
        {
            List<Size> sizeList = new List<Size>();
            List<int> widthList = new List<int>();
            int index = -1;

            areaList.Clear();
            foreach (var screen in Screen.AllScreens)
            {

                sizeList.Add(new Size(screen.WorkingArea.Width, screen.WorkingArea.Height));
                int basespace = 0;
                if (index >= 0)
                {
                    basespace = widthList[index];
                }
                index++;
                widthList.Add(basespace + screen.WorkingArea.Width);
                Console.WriteLine("screenIndex:" + index.ToString()+"/"+screen.WorkingArea.Left.ToString()+","+screen.WorkingArea.Width.ToString());
                screenArea area = new screenArea();
                area.start = screen.WorkingArea.Left;
                area.end = screen.WorkingArea.Left+ screen.WorkingArea.Width;
                areaList.Add(area);
            }

            Point mousePoint = Cursor.Position;

            Console.WriteLine(mousePoint.X);

            this.ShowInTaskbar = true;
            int toIndex = -1;

            for (int i = 0; i < areaList.Count; i++)
            {
                if ((mousePoint.X >= areaList[i].start) && (mousePoint.X <= areaList[i].end))
                {
                    toIndex = i;
                }
            }

            if (_isMax)
            {
                this.Left = _oldXY.X;
                this.Top = _oldXY.Y;
                this.Width = _oldSize.Width;
                this.Height = _oldSize.Height;

                _isMax = false;
                btnMaximize.BackgroundImage = QPlus.Properties.Resources.form_button_default;
                btnMaximize2.Image = QPlus.Properties.Resources.form_button_default;
            }
            else
            {
                _oldXY = new Point(this.Left, this.Top);

                _oldSize = new Size(this.Width, this.Height);
                this.Left = Screen.AllScreens[toIndex].WorkingArea.Left;
                this.Top = Screen.AllScreens[toIndex].WorkingArea.Top;
             
                this.Width = sizeList[toIndex].Width;
                this.Height = sizeList[toIndex].Height;

                _isMax = true;
                btnMaximize.BackgroundImage = QPlus.Properties.Resources.form_button_maximize;
                btnMaximize2.Image = QPlus.Properties.Resources.form_button_maximize;

            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {

            foreach (var item in _projectBoxList)
            {
                if (item._Project.dataChanged )
                {
                    var resultDialog = MessageBox.Show(
                        string.Format("Save changes to ?[{0}]", item._Project.fileName), 
                        "Confirmation window",
                        MessageBoxButtons.YesNo
                        );

                    if (resultDialog == DialogResult.Yes)
                    {
                        if (File.Exists(item._Project.fileName))
                        {
                            item._Project.SaveFile(item._Project.fileName);
                        }
                        else 
                        {

                            SaveFileDialog svDlg = new SaveFileDialog();
                            svDlg.Filter = "*.qplus|*.qplus";
                            svDlg.ShowDialog();
                            if (svDlg.FileName != "")
                            {
                                //저장이전
                                string oldPath = item._Project.fileName;
                                string newPath = svDlg.FileName;
                                item._Project.SaveFile(svDlg.FileName);
                                item._Project.fileName = svDlg.FileName;
                            }

                        }
                    }
                }
            }
            this.Close();
        }
        #endregion


        private void setFocusThisProject(ref ucProjectBox box)
        {
            this.panelForProject.Controls.Clear();
            this.panelForProject.Controls.Add(box);
            box.Dock = DockStyle.Fill;

            _selectedProject = box;
            this.Text = _selectedProject._Project.fileName;

            this.ucBottomProjectList1.setFocusFile(box._Project.fileName);

            clearButtons();
            switch (box._selectedMenu.ToLower())
            {
                case "file":
                    this.btnFile.BackColor = Color.White;
                    this.btnFile.ForeColor = Color.Black;
                    break;
                case "design":
                    this.btnDesign.BackColor = Color.White;
                    this.btnDesign.ForeColor = Color.Black;
                    break;
                case "edit":
                    this.btnEdit.BackColor = Color.White;
                    this.btnEdit.ForeColor = Color.Black;

                    break;
                case "properties":
                    this.btnProperties.BackColor = Color.White;
                    this.btnProperties.ForeColor = Color.Black;
                    break;
            }

            
        }

        internal void loadProjectFile(string fileName)
        {
            ucProjectBox newproject = new ucProjectBox();
            newproject.loadEditDatasFromFile();
            newproject.Name = DateTime.Now.Ticks.ToString();

            newproject._Project = newproject._Project.loadFile(fileName);
            // loadFile returns null for a file it cannot read.
            if (newproject._Project == null)
            {
                MessageBox.Show("Weired file.");
                return;
            }
            newproject.clearResult();
            if (newproject._Project.passList[2].usePass == true)
            {
                MessageBox.Show(_strThreePassWarningMessage);
            }
            else 
            { 
                newproject.addWaterTypeIfNotExist();
                newproject.fileDragged += UcProjectBox1_fileDragged;


                var inputData = new List<string>();
                inputData.Add("(1)loadProjectFile > PermeateFlow:" + newproject._Project.passList[0].PermeateFlow.ToString());
                inputData.Add("(1)loadProjectFile > FeedFlow:" + newproject._Project.passList[0].FeedFlow.ToString());
                inputData.Add("(1)loadProjectFile > ConcFlow:" + newproject._Project.passList[0].ConcentrateFlow.ToString());
                inputData.Add("(1)loadProjectFile > Rec:" + newproject._Project.passList[0].Recovery.ToString());



                {
                    newproject.setParent(this);
                    FileInfo fi = new FileInfo(fileName);
                    if (this._projectBoxList.Where(x => x._Project.fileName == fi.FullName).Count() > 0)
                    {
                        var te = this._projectBoxList.Where(x => x._Project.fileName == fi.FullName).First();
                        setFocusThisProject(ref te);


                    }
                    else
                    {
                        _projectBoxList.Add(newproject);
                        ucBottomProjectList1.addProject(newproject);
                        setFocusThisProject(ref newproject);
                    }
                    newproject.changeMenuBox("File");
                    newproject.loadEditDatasFromFile();
                    newproject.updateProjectBoxAllControls();
                }

            }
        }

        #region move form by windows css event
        private void CustomMouseDown(object sender, MouseEventArgs e)
        {
            _mouseDown = true;
            
            lastLocation = e.Location;
            
        }

        private void CustomMouseMove(object sender, MouseEventArgs e)
        {
            if (this._mouseDown)
            {
                this.WindowState = FormWindowState.Normal;
                System.Drawing.Point p1 = new Point(this.Location.X - this.lastLocation.X + e.X, this.Location.Y - this.lastLocation.Y + e.Y);
                this.Location = p1;
                this.Update();
            }
        }

        private void CustomMouseUp()
        {
            _mouseDown = false;
        }
        #endregion

        #region event for moving form

        private void frmMainWithoutDevexpress_MouseDown(object sender, MouseEventArgs e)
        {
            CustomMouseDown(sender, e);
        }

        private void frmMainWithoutDevexpress_MouseMove(object sender, MouseEventArgs e)
        {
            CustomMouseMove(sender, e);
        }

        private void frmMainWithoutDevexpress_MouseUp(object sender, MouseEventArgs e)
        {
            CustomMouseUp();
        }

        private void panel_groupTop_MouseDown(object sender, MouseEventArgs e)
        {
            CustomMouseDown(sender, e);
        }

        private void panel_groupTop_MouseMove(object sender, MouseEventArgs e)
        {
            CustomMouseMove(sender, e);
        }

        private void panel_groupTop_MouseUp(object sender, MouseEventArgs e)
        {
            CustomMouseUp();
        }

        private void panel_topLeftLOGO_MouseDown(object sender, MouseEventArgs e)
        {
            CustomMouseDown(sender, e);
        }

        private void panel_topLeftLOGO_MouseMove(object sender, MouseEventArgs e)
        {
            CustomMouseMove(sender, e);
        }

        private void panel_topLeftLOGO_MouseUp(object sender, MouseEventArgs e)
        {
            CustomMouseUp();
        }
        #endregion

        #region form button hover Events


        private void btnMinimize_MouseHover(object sender, EventArgs e)
        {
            btnMinimize.BackgroundImage = QPlus.Properties.Resources.form_button_minimize_hover;
        }

        private void btnMinimize_Paint(object sender, PaintEventArgs e)
        {
        }

        private void btnMinimize_MouseLeave(object sender, EventArgs e)
        {
            btnMinimize.BackgroundImage = QPlus.Properties.Resources.form_button_minimize;
        }



        private void btnMaximize_MouseHover(object sender, EventArgs e)
        {
            if (_isMax)
            {
                btnMaximize.BackgroundImage = QPlus.Properties.Resources.form_button_maximize_hover;
            }
            else
            {
                btnMaximize.BackgroundImage = QPlus.Properties.Resources.form_button_default_hover;
            }
        }

        private void btnMaximize_MouseLeave(object sender, EventArgs e)
        {
            if (_isMax)
            {
                btnMaximize.BackgroundImage = QPlus.Properties.Resources.form_button_maximize;
            }
            else
            {
                btnMaximize.BackgroundImage = QPlus.Properties.Resources.form_button_default;
            }
        }

        private void btnClose_MouseHover(object sender, EventArgs e)
        {
            btnClose.BackgroundImage = QPlus.Properties.Resources.form_button_close_hover;
        }

        private void btnClose_MouseLeave(object sender, EventArgs e)
        {
            btnClose.BackgroundImage = QPlus.Properties.Resources.form_button_close;
        }
        #endregion



        #region MouseDowns

        private void btnMinimize_MouseDown(object sender, MouseEventArgs e)
        {
            btnMinimize.BackgroundImage = QPlus.Properties.Resources.form_button_minimize_click;
        }

        private void btnMaximize_MouseDown(object sender, MouseEventArgs e)
        {
            if (_isMax)
            {
                btnMaximize.BackgroundImage = QPlus.Properties.Resources.form_button_maximize_click;
            }
            else
            {
                btnMaximize.BackgroundImage = QPlus.Properties.Resources.form_button_default_click;
            }
        }

        private void btnClose_MouseDown(object sender, MouseEventArgs e)
        {
            btnClose.BackgroundImage = QPlus.Properties.Resources.form_button_close_click;
        }

        #endregion

        private void panel_boderRight_MouseHover(object sender, EventArgs e)
        {
        }

        private void panel_boderRight_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseWidthDown = true;
            lastLocation = e.Location;
        }

        private void panel_boderRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._mouseWidthDown)
            {
                this.Width += e.X - lastLocation.X;
                this.Update();
            }
        }

        private void panel_boderRight_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseWidthDown = false;
        }

        private void panel_borderBottom_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseHeightDown = true;
            lastLocation = e.Location;
        }

        private void panel_borderBottom_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._mouseHeightDown)
            {
                this.Height += e.Y - lastLocation.Y;
                this.Update();
            }
        }

        private void panel_borderBottom_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseHeightDown = false;
        }

        private void panelRightCorner_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseWidthheightDown = true;
            lastLocation = e.Location;
        }

        private void panelRightCorner_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._mouseWidthheightDown)
            {
                this.Width += e.X - lastLocation.X;
                this.Height += e.Y - lastLocation.Y;
                this.Update();
            }
        }

        private void panelRightCorner_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseWidthheightDown = false;
        }

        private void panel_borderLeft_MouseDown(object sender, MouseEventArgs e)
        {
            _borderLeftMouseDown = true;
            lastLocation = e.Location;
        }

        private void panel_borderLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._borderLeftMouseDown)
            {
                System.Drawing.Point p1 = new Point(this.Location.X - this.lastLocation.X + e.X, this.Location.Y);
                this.Location = p1;
                this.Width -= e.X - lastLocation.X;
                this.Update();
            }
        }

        private void panel_borderLeft_MouseUp(object sender, MouseEventArgs e)
        {
            _borderLeftMouseDown = false;
        }

        private void panel_barTop_MouseDown(object sender, MouseEventArgs e)
        {
            _borderTopMouseDown = true;
            lastLocation = e.Location;
        }

        private void panel_barTop_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._borderTopMouseDown)
            {
                this.Height -= e.Y - lastLocation.Y;
                System.Drawing.Point p1 = new Point(this.Location.X, this.Location.Y - this.lastLocation.Y + e.Y);
                this.Location = p1;

                this.Update();
            }
        }

        private void panel_barTop_MouseUp(object sender, MouseEventArgs e)
        {
            _borderTopMouseDown = false;
        }

        private void panel_logoConer_MouseDown(object sender, MouseEventArgs e)
        {
            _leftTopConerMouseDown = true;
            lastLocation = e.Location;
        }

        private void panel_logoConer_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._leftTopConerMouseDown)
            {
                this.Width -= e.X - lastLocation.X;
                this.Height -= e.Y - lastLocation.Y;
                System.Drawing.Point p1 = new Point(this.Location.X - this.lastLocation.X + e.X, this.Location.Y - this.lastLocation.Y + e.Y);
                this.Location = p1;



                this.Update();
            }
        }

        private void panel_logoConer_MouseUp(object sender, MouseEventArgs e)
        {
            _leftTopConerMouseDown = false;
        }

        private void panel_leftBottomConer_MouseDown(object sender, MouseEventArgs e)
        {
            _leftBottomConerMousedown = true;
            lastLocation = e.Location;
        }

        private void panel_leftBottomConer_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._leftBottomConerMousedown)
            {
                this.Width -= e.X - lastLocation.X;
                this.Height -= lastLocation.Y - e.Y;
                System.Drawing.Point p1 = new Point(this.Location.X - this.lastLocation.X + e.X, this.Location.Y);
                this.Location = p1;



                this.Update();
            }
        }

        private void panel_leftBottomConer_MouseUp(object sender, MouseEventArgs e)
        {
            _leftBottomConerMousedown = false;
        }

        private void frmMainWithoutDevexpress_Paint(object sender, PaintEventArgs e)
        {
          
        }

        private void ucMainMenuBox1_MouseDown(object sender, MouseEventArgs e)
        {

        }

        private void btnFile_Click(object sender, EventArgs e)
        {
            clearButtons();
            clicked(sender, e);
        }

        private void clicked(object sender, EventArgs e)
        {
            LabelControl btnFile = sender as LabelControl;
            btnFile.BackColor = Color.White;
            btnFile.ForeColor = Color.Black;
            string selectedMenu = btnFile.Name.Replace("btn", "");
            _selectedProject.changeMenuBox(selectedMenu);

            

        }

        private void clearButtons()
        {
            btnFile.BackColor = _defaultColor;
            btnEdit.BackColor = _defaultColor;
            btnDesign.BackColor = _defaultColor;
            btnDesignTool.BackColor = _defaultColor;
            btnProperties.BackColor = _defaultColor;

            btnFile.ForeColor = Color.White;
            btnEdit.ForeColor = Color.White;
            btnDesign.ForeColor = Color.White;
            btnDesignTool.ForeColor = Color.White;
            btnProperties.ForeColor = Color.White;

        }



        private void btnDesign_Click(object sender, EventArgs e)
        {
            clearButtons();
            clicked(sender, e);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            clearButtons();
            clicked(sender, e);
        }

        private void btnProperties_Click(object sender, EventArgs e)
        {
            clearButtons();
            clicked(sender, e);
        }

        private void btnMinimize_MouseEnter(object sender, EventArgs e)
        {
            btnMinimize.BackgroundImage = QPlus.Properties.Resources.form_button_minimize_hover;
        }

        private void panelMenuBox_DoubleClick(object sender, EventArgs e)
        {
            btnMaximize_Click(null, null);
        }

        private void cButton1_Click(object sender, EventArgs e)
        {
            ucProjectBox1._Project.SaveFile(Application.StartupPath + "\\sample.qplus");
            MessageBox.Show("저장완료");

        }

        private void ucProjectBox1_Load(object sender, EventArgs e)
        {

        }

        private void frmMain_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effect = DragDropEffects.All;
            }
        }

        private void frmMain_DragDrop(object sender, DragEventArgs e)
        {
            string[] curExeCmd = (string[])e.Data.GetData(DataFormats.FileDrop);

            foreach (string file in curExeCmd)
            {
                FileInfo fi = new FileInfo(file);
                if (fi.Extension == ".qplus")
                {
                    this.loadProjectFile(file);
                }
            }
        }

        private void frmMain_KeyPress(object sender, KeyPressEventArgs e)
        {
            MessageBox.Show("keypress");
        }

        private void btnDesignTool_Click(object sender, EventArgs e)
        {
            clearButtons();
            clicked(sender, e);
        }

        private void panel3_Paint(object sender, PaintEventArgs e)
        {

        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(mainSplash), true, true);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.panel_groupTop = new System.Windows.Forms.Panel();
            this.panelMenuBox = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel_scroll박스부모 = new System.Windows.Forms.Panel();
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.panel_properties = new System.Windows.Forms.Panel();
            this.btnProperties = new DevExpress.XtraEditors.LabelControl();
            this.panel_Edit = new System.Windows.Forms.Panel();
            this.btnEdit = new DevExpress.XtraEditors.LabelControl();
            this.panel_DesignTool = new System.Windows.Forms.Panel();
            this.btnDesignTool = new DevExpress.XtraEditors.LabelControl();
            this.panel_DesignInput = new System.Windows.Forms.Panel();
            this.btnDesign = new DevExpress.XtraEditors.LabelControl();
            this.panel_File = new System.Windows.Forms.Panel();
            this.btnFile = new DevExpress.XtraEditors.LabelControl();
            this.panel4 = new System.Windows.Forms.Panel();
            this.splitter_editRight = new System.Windows.Forms.Label();
            this.lbl_version = new DevExpress.XtraEditors.LabelControl();
            this.splitter_designToolRight = new System.Windows.Forms.Label();
            this.splitter_design_right = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Label();
            this.lblSplitter3 = new System.Windows.Forms.Label();
            this.panel_barTop = new System.Windows.Forms.Panel();
            this.panel_groupTopRightFormButtons = new System.Windows.Forms.Panel();
            this.panel_groupTop_buttonBox = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Panel();
            this.btnClose2 = new System.Windows.Forms.PictureBox();
            this.btnMaximize = new System.Windows.Forms.Panel();
            this.btnMaximize2 = new System.Windows.Forms.PictureBox();
            this.btnMinimize = new System.Windows.Forms.Panel();
            this.btnMinimize2 = new System.Windows.Forms.PictureBox();
            this.panel_topLeftLOGO = new System.Windows.Forms.Panel();
            this.picture_logo = new System.Windows.Forms.PictureBox();
            this.panel_logoLeft = new System.Windows.Forms.Panel();
            this.panel_logoTOP = new System.Windows.Forms.Panel();
            this.panel_logoConer = new System.Windows.Forms.Panel();
            this.panel_borderBottom = new System.Windows.Forms.Panel();
            this.panel_leftBottomConer = new System.Windows.Forms.Panel();
            this.panelRightCorner = new System.Windows.Forms.Panel();
            this.panel_borderLeft = new System.Windows.Forms.Panel();
            this.panel_boderRight = new System.Windows.Forms.Panel();
            this.panelForProject = new System.Windows.Forms.Panel();
            this.ucProjectBox1 = new ucProjectBox();
            this.ucBottomProjectList1 = new ucBottomProjectList();
            this.alertControl1 = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            this.panel_groupTop.SuspendLayout();
            this.panelMenuBox.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel_scroll박스부모.SuspendLayout();
            this.xtraScrollableControl1.SuspendLayout();
            this.panel_properties.SuspendLayout();
            this.panel_Edit.SuspendLayout();
            this.panel_DesignTool.SuspendLayout();
            this.panel_DesignInput.SuspendLayout();
            this.panel_File.SuspendLayout();
            this.panel_groupTopRightFormButtons.SuspendLayout();
            this.panel_groupTop_buttonBox.SuspendLayout();
            this.btnClose.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose2)).BeginInit();
            this.btnMaximize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnMaximize2)).BeginInit();
            this.btnMinimize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnMinimize2)).BeginInit();
            this.panel_topLeftLOGO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture_logo)).BeginInit();
            this.panel_logoTOP.SuspendLayout();
            this.panel_borderBottom.SuspendLayout();
            this.panelForProject.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_groupTop
            // 
            this.panel_groupTop.BackColor = System.Drawing.Color.Transparent;
            this.panel_groupTop.Controls.Add(this.panelMenuBox);
            this.panel_groupTop.Controls.Add(this.panel_barTop);
            this.panel_groupTop.Controls.Add(this.panel_groupTopRightFormButtons);
            this.panel_groupTop.Controls.Add(this.panel_topLeftLOGO);
            this.panel_groupTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_groupTop.Location = new System.Drawing.Point(0, 0);
            this.panel_groupTop.Margin = new System.Windows.Forms.Padding(0);
            this.panel_groupTop.Name = "panel_groupTop";
            this.panel_groupTop.Size = new System.Drawing.Size(1604, 64);
            this.panel_groupTop.TabIndex = 0;
            this.panel_groupTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseDown);
            this.panel_groupTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseMove);
            this.panel_groupTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseUp);
            // 
            // panelMenuBox
            // 
            this.panelMenuBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.panelMenuBox.Controls.Add(this.panel1);
            this.panelMenuBox.Controls.Add(this.panel2);
            this.panelMenuBox.Controls.Add(this.lblSplitter3);
            this.panelMenuBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMenuBox.Location = new System.Drawing.Point(202, 8);
            this.panelMenuBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelMenuBox.Name = "panelMenuBox";
            this.panelMenuBox.Size = new System.Drawing.Size(1297, 56);
            this.panelMenuBox.TabIndex = 3;
            this.panelMenuBox.DoubleClick += new System.EventHandler(this.panelMenuBox_DoubleClick);
            this.panelMenuBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseDown);
            this.panelMenuBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseMove);
            this.panelMenuBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseUp);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(1026, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 25, 0, 0);
            this.panel1.Size = new System.Drawing.Size(271, 56);
            this.panel1.TabIndex = 25;
            this.panel1.DoubleClick += new System.EventHandler(this.panelMenuBox_DoubleClick);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseDown);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseMove);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseUp);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox1.Image = global::QPlus.Properties.Resources.QplusTitle3;
            this.pictureBox1.Location = new System.Drawing.Point(2, 25);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(269, 31);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 22;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseMove);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseUp);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.splitter_editRight);
            this.panel2.Controls.Add(this.lbl_version);
            this.panel2.Controls.Add(this.splitter_designToolRight);
            this.panel2.Controls.Add(this.splitter_design_right);
            this.panel2.Controls.Add(this.splitter1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.panel2.Size = new System.Drawing.Size(1297, 56);
            this.panel2.TabIndex = 24;
            this.panel2.DoubleClick += new System.EventHandler(this.panelMenuBox_DoubleClick);
            this.panel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseDown);
            this.panel2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseMove);
            this.panel2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseUp);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel_scroll박스부모);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(1, 30);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1296, 26);
            this.panel3.TabIndex = 23;
            this.panel3.Paint += new System.Windows.Forms.PaintEventHandler(this.panel3_Paint);
            // 
            // panel_scroll박스부모
            // 
            this.panel_scroll박스부모.Controls.Add(this.xtraScrollableControl1);
            this.panel_scroll박스부모.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_scroll박스부모.Location = new System.Drawing.Point(0, 0);
            this.panel_scroll박스부모.Name = "panel_scroll박스부모";
            this.panel_scroll박스부모.Size = new System.Drawing.Size(1014, 26);
            this.panel_scroll박스부모.TabIndex = 23;
            // 
            // xtraScrollableControl1
            // 
            this.xtraScrollableControl1.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.xtraScrollableControl1.Appearance.Options.UseBackColor = true;
            this.xtraScrollableControl1.Controls.Add(this.panel_properties);
            this.xtraScrollableControl1.Controls.Add(this.panel_Edit);
            this.xtraScrollableControl1.Controls.Add(this.panel_DesignTool);
            this.xtraScrollableControl1.Controls.Add(this.panel_DesignInput);
            this.xtraScrollableControl1.Controls.Add(this.panel_File);
            this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            this.xtraScrollableControl1.Size = new System.Drawing.Size(1014, 26);
            this.xtraScrollableControl1.TabIndex = 21;
            this.xtraScrollableControl1.DoubleClick += new System.EventHandler(this.panelMenuBox_DoubleClick);
            this.xtraScrollableControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseDown);
            this.xtraScrollableControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseMove);
            this.xtraScrollableControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseUp);
            // 
            // panel_properties
            // 
            this.panel_properties.Controls.Add(this.btnProperties);
            this.panel_properties.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_properties.Location = new System.Drawing.Point(270, 0);
            this.panel_properties.Name = "panel_properties";
            this.panel_properties.Size = new System.Drawing.Size(85, 26);
            this.panel_properties.TabIndex = 4;
            // 
            // btnProperties
            // 
            this.btnProperties.Appearance.BackColor = System.Drawing.Color.DimGray;
            this.btnProperties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnProperties.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnProperties.Appearance.Options.UseBackColor = true;
            this.btnProperties.Appearance.Options.UseFont = true;
            this.btnProperties.Appearance.Options.UseForeColor = true;
            this.btnProperties.Appearance.Options.UseTextOptions = true;
            this.btnProperties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.btnProperties.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.btnProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnProperties.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnProperties.Location = new System.Drawing.Point(0, 0);
            this.btnProperties.Margin = new System.Windows.Forms.Padding(0);
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Size = new System.Drawing.Size(84, 26);
            this.btnProperties.TabIndex = 20;
            this.btnProperties.Text = "Properties";
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // panel_Edit
            // 
            this.panel_Edit.Controls.Add(this.btnEdit);
            this.panel_Edit.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_Edit.Location = new System.Drawing.Point(221, 0);
            this.panel_Edit.Name = "panel_Edit";
            this.panel_Edit.Size = new System.Drawing.Size(49, 26);
            this.panel_Edit.TabIndex = 3;
            // 
            // btnEdit
            // 
            this.btnEdit.Appearance.BackColor = System.Drawing.Color.DimGray;
            this.btnEdit.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnEdit.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnEdit.Appearance.Options.UseBackColor = true;
            this.btnEdit.Appearance.Options.UseFont = true;
            this.btnEdit.Appearance.Options.UseForeColor = true;
            this.btnEdit.Appearance.Options.UseTextOptions = true;
            this.btnEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.btnEdit.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.btnEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnEdit.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnEdit.Location = new System.Drawing.Point(0, 0);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(48, 26);
            this.btnEdit.TabIndex = 19;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // panel_DesignTool
            // 
            this.panel_DesignTool.Controls.Add(this.btnDesignTool);
            this.panel_DesignTool.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_DesignTool.Location = new System.Drawing.Point(135, 0);
            this.panel_DesignTool.Name = "panel_DesignTool";
            this.panel_DesignTool.Size = new System.Drawing.Size(86, 26);
            this.panel_DesignTool.TabIndex = 2;
            // 
            // btnDesignTool
            // 
            this.btnDesignTool.Appearance.BackColor = System.Drawing.Color.DimGray;
            this.btnDesignTool.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDesignTool.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnDesignTool.Appearance.Options.UseBackColor = true;
            this.btnDesignTool.Appearance.Options.UseFont = true;
            this.btnDesignTool.Appearance.Options.UseForeColor = true;
            this.btnDesignTool.Appearance.Options.UseTextOptions = true;
            this.btnDesignTool.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.btnDesignTool.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.btnDesignTool.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDesignTool.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnDesignTool.Location = new System.Drawing.Point(0, 0);
            this.btnDesignTool.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnDesignTool.Name = "btnDesignTool";
            this.btnDesignTool.Size = new System.Drawing.Size(85, 26);
            this.btnDesignTool.TabIndex = 21;
            this.btnDesignTool.Text = "Design Tool";
            this.btnDesignTool.Click += new System.EventHandler(this.btnDesignTool_Click);
            // 
            // panel_DesignInput
            // 
            this.panel_DesignInput.Controls.Add(this.btnDesign);
            this.panel_DesignInput.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_DesignInput.Location = new System.Drawing.Point(51, 0);
            this.panel_DesignInput.Name = "panel_DesignInput";
            this.panel_DesignInput.Size = new System.Drawing.Size(84, 26);
            this.panel_DesignInput.TabIndex = 1;
            // 
            // btnDesign
            // 
            this.btnDesign.Appearance.BackColor = System.Drawing.Color.DimGray;
            this.btnDesign.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDesign.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnDesign.Appearance.Options.UseBackColor = true;
            this.btnDesign.Appearance.Options.UseFont = true;
            this.btnDesign.Appearance.Options.UseForeColor = true;
            this.btnDesign.Appearance.Options.UseTextOptions = true;
            this.btnDesign.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.btnDesign.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.btnDesign.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDesign.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnDesign.Location = new System.Drawing.Point(0, 0);
            this.btnDesign.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnDesign.Name = "btnDesign";
            this.btnDesign.Size = new System.Drawing.Size(83, 26);
            this.btnDesign.TabIndex = 16;
            this.btnDesign.Text = "Design Input";
            this.btnDesign.Click += new System.EventHandler(this.btnDesign_Click);
            // 
            // panel_File
            // 
            this.panel_File.Controls.Add(this.btnFile);
            this.panel_File.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_File.Location = new System.Drawing.Point(0, 0);
            this.panel_File.Name = "panel_File";
            this.panel_File.Size = new System.Drawing.Size(51, 26);
            this.panel_File.TabIndex = 0;
            // 
            // btnFile
            // 
            this.btnFile.Appearance.BackColor = System.Drawing.Color.White;
            this.btnFile.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnFile.Appearance.Options.UseBackColor = true;
            this.btnFile.Appearance.Options.UseFont = true;
            this.btnFile.Appearance.Options.UseTextOptions = true;
            this.btnFile.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.btnFile.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.btnFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFile.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnFile.Location = new System.Drawing.Point(0, 0);
            this.btnFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnFile.Name = "btnFile";
            this.btnFile.Size = new System.Drawing.Size(50, 26);
            this.btnFile.TabIndex = 14;
            this.btnFile.Text = "File";
            this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(1014, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(282, 26);
            this.panel4.TabIndex = 22;
            // 
            // splitter_editRight
            // 
            this.splitter_editRight.Location = new System.Drawing.Point(808, 8);
            this.splitter_editRight.Name = "splitter_editRight";
            this.splitter_editRight.Size = new System.Drawing.Size(45, 38);
            this.splitter_editRight.TabIndex = 20;
            this.splitter_editRight.Text = "label3";
            this.splitter_editRight.Visible = false;
            // 
            // lbl_version
            // 
            this.lbl_version.Appearance.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_version.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.lbl_version.Appearance.Options.UseFont = true;
            this.lbl_version.Appearance.Options.UseForeColor = true;
            this.lbl_version.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lbl_version.Location = new System.Drawing.Point(256, -2);
            this.lbl_version.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lbl_version.Name = "lbl_version";
            this.lbl_version.Size = new System.Drawing.Size(118, 29);
            this.lbl_version.TabIndex = 21;
            this.lbl_version.Text = "ver.0.5.3";
            // 
            // splitter_designToolRight
            // 
            this.splitter_designToolRight.Location = new System.Drawing.Point(916, 8);
            this.splitter_designToolRight.Name = "splitter_designToolRight";
            this.splitter_designToolRight.Size = new System.Drawing.Size(45, 55);
            this.splitter_designToolRight.TabIndex = 22;
            this.splitter_designToolRight.Text = "label3";
            this.splitter_designToolRight.Visible = false;
            // 
            // splitter_design_right
            // 
            this.splitter_design_right.Location = new System.Drawing.Point(776, 8);
            this.splitter_design_right.Name = "splitter_design_right";
            this.splitter_design_right.Size = new System.Drawing.Size(26, 36);
            this.splitter_design_right.TabIndex = 17;
            this.splitter_design_right.Text = "label2";
            this.splitter_design_right.Visible = false;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitter1.Location = new System.Drawing.Point(0, 30);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(1, 26);
            this.splitter1.TabIndex = 15;
            this.splitter1.Text = "label1";
            // 
            // lblSplitter3
            // 
            this.lblSplitter3.Location = new System.Drawing.Point(874, 8);
            this.lblSplitter3.Margin = new System.Windows.Forms.Padding(0);
            this.lblSplitter3.Name = "lblSplitter3";
            this.lblSplitter3.Size = new System.Drawing.Size(18, 40);
            this.lblSplitter3.TabIndex = 19;
            // 
            // panel_barTop
            // 
            this.panel_barTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.panel_barTop.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.panel_barTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_barTop.Location = new System.Drawing.Point(202, 0);
            this.panel_barTop.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_barTop.Name = "panel_barTop";
            this.panel_barTop.Size = new System.Drawing.Size(1297, 8);
            this.panel_barTop.TabIndex = 2;
            this.panel_barTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_barTop_MouseDown);
            this.panel_barTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_barTop_MouseMove);
            this.panel_barTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_barTop_MouseUp);
            // 
            // panel_groupTopRightFormButtons
            // 
            this.panel_groupTopRightFormButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.panel_groupTopRightFormButtons.Controls.Add(this.panel_groupTop_buttonBox);
            this.panel_groupTopRightFormButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_groupTopRightFormButtons.Location = new System.Drawing.Point(1499, 0);
            this.panel_groupTopRightFormButtons.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_groupTopRightFormButtons.Name = "panel_groupTopRightFormButtons";
            this.panel_groupTopRightFormButtons.Size = new System.Drawing.Size(105, 64);
            this.panel_groupTopRightFormButtons.TabIndex = 1;
            this.panel_groupTopRightFormButtons.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_groupTopRightFormButtons_Paint);
            // 
            // panel_groupTop_buttonBox
            // 
            this.panel_groupTop_buttonBox.Controls.Add(this.btnClose);
            this.panel_groupTop_buttonBox.Controls.Add(this.btnMaximize);
            this.panel_groupTop_buttonBox.Controls.Add(this.btnMinimize);
            this.panel_groupTop_buttonBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_groupTop_buttonBox.Location = new System.Drawing.Point(0, 0);
            this.panel_groupTop_buttonBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_groupTop_buttonBox.Name = "panel_groupTop_buttonBox";
            this.panel_groupTop_buttonBox.Size = new System.Drawing.Size(105, 38);
            this.panel_groupTop_buttonBox.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = global::QPlus.Properties.Resources.form_button_close;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.Controls.Add(this.btnClose2);
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnClose.Location = new System.Drawing.Point(70, 0);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(35, 38);
            this.btnClose.TabIndex = 2;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseDown);
            this.btnClose.MouseLeave += new System.EventHandler(this.btnClose_MouseLeave);
            this.btnClose.MouseHover += new System.EventHandler(this.btnClose_MouseHover);
            // 
            // btnClose2
            // 
            this.btnClose2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnClose2.Image = global::QPlus.Properties.Resources.form_button_close;
            this.btnClose2.Location = new System.Drawing.Point(0, 0);
            this.btnClose2.Name = "btnClose2";
            this.btnClose2.Size = new System.Drawing.Size(35, 38);
            this.btnClose2.TabIndex = 1;
            this.btnClose2.TabStop = false;
            this.btnClose2.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnMaximize
            // 
            this.btnMaximize.BackgroundImage = global::QPlus.Properties.Resources.form_button_default;
            this.btnMaximize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMaximize.Controls.Add(this.btnMaximize2);
            this.btnMaximize.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnMaximize.Location = new System.Drawing.Point(35, 0);
            this.btnMaximize.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnMaximize.Name = "btnMaximize";
            this.btnMaximize.Size = new System.Drawing.Size(35, 38);
            this.btnMaximize.TabIndex = 1;
            this.btnMaximize.Click += new System.EventHandler(this.btnMaximize_Click);
            this.btnMaximize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMaximize_MouseDown);
            this.btnMaximize.MouseLeave += new System.EventHandler(this.btnMaximize_MouseLeave);
            this.btnMaximize.MouseHover += new System.EventHandler(this.btnMaximize_MouseHover);
            // 
            // btnMaximize2
            // 
            this.btnMaximize2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMaximize2.Image = global::QPlus.Properties.Resources.form_button_default;
            this.btnMaximize2.Location = new System.Drawing.Point(0, 0);
            this.btnMaximize2.Name = "btnMaximize2";
            this.btnMaximize2.Size = new System.Drawing.Size(35, 38);
            this.btnMaximize2.TabIndex = 1;
            this.btnMaximize2.TabStop = false;
            this.btnMaximize2.Click += new System.EventHandler(this.btnMaximize_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.BackgroundImage = global::QPlus.Properties.Resources.form_button_minimize;
            this.btnMinimize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMinimize.Controls.Add(this.btnMinimize2);
            this.btnMinimize.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnMinimize.Location = new System.Drawing.Point(0, 0);
            this.btnMinimize.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(35, 38);
            this.btnMinimize.TabIndex = 0;
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            this.btnMinimize.Paint += new System.Windows.Forms.PaintEventHandler(this.btnMinimize_Paint);
            this.btnMinimize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMinimize_MouseDown);
            this.btnMinimize.MouseEnter += new System.EventHandler(this.btnMinimize_MouseEnter);
            this.btnMinimize.MouseLeave += new System.EventHandler(this.btnMinimize_MouseLeave);
            this.btnMinimize.MouseHover += new System.EventHandler(this.btnMinimize_MouseHover);
            // 
            // btnMinimize2
            // 
            this.btnMinimize2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMinimize2.Image = global::QPlus.Properties.Resources.form_button_minimize;
            this.btnMinimize2.Location = new System.Drawing.Point(0, 0);
            this.btnMinimize2.Name = "btnMinimize2";
            this.btnMinimize2.Size = new System.Drawing.Size(35, 38);
            this.btnMinimize2.TabIndex = 0;
            this.btnMinimize2.TabStop = false;
            this.btnMinimize2.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // panel_topLeftLOGO
            // 
            this.panel_topLeftLOGO.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.panel_topLeftLOGO.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel_topLeftLOGO.Controls.Add(this.picture_logo);
            this.panel_topLeftLOGO.Controls.Add(this.panel_logoLeft);
            this.panel_topLeftLOGO.Controls.Add(this.panel_logoTOP);
            this.panel_topLeftLOGO.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_topLeftLOGO.Location = new System.Drawing.Point(0, 0);
            this.panel_topLeftLOGO.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_topLeftLOGO.Name = "panel_topLeftLOGO";
            this.panel_topLeftLOGO.Size = new System.Drawing.Size(202, 64);
            this.panel_topLeftLOGO.TabIndex = 0;
            this.panel_topLeftLOGO.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_topLeftLOGO_MouseDown);
            this.panel_topLeftLOGO.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_topLeftLOGO_MouseMove);
            this.panel_topLeftLOGO.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_topLeftLOGO_MouseUp);
            // 
            // picture_logo
            // 
            this.picture_logo.Dock = System.Windows.Forms.DockStyle.None;
            this.picture_logo.Image = global::QPlus.Properties.Resources.VelnoRel_white_3x;
            this.picture_logo.Location = new System.Drawing.Point(6, 8);
            this.picture_logo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picture_logo.Name = "picture_logo";
            this.picture_logo.Size = new System.Drawing.Size(175, 56);
            this.picture_logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picture_logo.TabIndex = 2;
            this.picture_logo.TabStop = false;
            // 
            // panel_logoLeft
            // 
            this.panel_logoLeft.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panel_logoLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_logoLeft.Location = new System.Drawing.Point(0, 8);
            this.panel_logoLeft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_logoLeft.Name = "panel_logoLeft";
            this.panel_logoLeft.Size = new System.Drawing.Size(6, 56);
            this.panel_logoLeft.TabIndex = 1;
            this.panel_logoLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseDown);
            this.panel_logoLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseMove);
            this.panel_logoLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseUp);
            // 
            // panel_logoTOP
            // 
            this.panel_logoTOP.Controls.Add(this.panel_logoConer);
            this.panel_logoTOP.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.panel_logoTOP.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_logoTOP.Location = new System.Drawing.Point(0, 0);
            this.panel_logoTOP.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_logoTOP.Name = "panel_logoTOP";
            this.panel_logoTOP.Size = new System.Drawing.Size(202, 8);
            this.panel_logoTOP.TabIndex = 0;
            this.panel_logoTOP.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_barTop_MouseDown);
            this.panel_logoTOP.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_barTop_MouseMove);
            this.panel_logoTOP.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_barTop_MouseUp);
            // 
            // panel_logoConer
            // 
            this.panel_logoConer.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.panel_logoConer.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_logoConer.Location = new System.Drawing.Point(0, 0);
            this.panel_logoConer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_logoConer.Name = "panel_logoConer";
            this.panel_logoConer.Size = new System.Drawing.Size(6, 8);
            this.panel_logoConer.TabIndex = 0;
            this.panel_logoConer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_logoConer_MouseDown);
            this.panel_logoConer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_logoConer_MouseMove);
            this.panel_logoConer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_logoConer_MouseUp);
            // 
            // panel_borderBottom
            // 
            this.panel_borderBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.panel_borderBottom.Controls.Add(this.panel_leftBottomConer);
            this.panel_borderBottom.Controls.Add(this.panelRightCorner);
            this.panel_borderBottom.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.panel_borderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_borderBottom.Location = new System.Drawing.Point(0, 873);
            this.panel_borderBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panel_borderBottom.Name = "panel_borderBottom";
            this.panel_borderBottom.Size = new System.Drawing.Size(1604, 8);
            this.panel_borderBottom.TabIndex = 1;
            this.panel_borderBottom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_borderBottom_MouseDown);
            this.panel_borderBottom.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_borderBottom_MouseMove);
            this.panel_borderBottom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_borderBottom_MouseUp);
            // 
            // panel_leftBottomConer
            // 
            this.panel_leftBottomConer.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.panel_leftBottomConer.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_leftBottomConer.Location = new System.Drawing.Point(0, 0);
            this.panel_leftBottomConer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_leftBottomConer.Name = "panel_leftBottomConer";
            this.panel_leftBottomConer.Size = new System.Drawing.Size(6, 8);
            this.panel_leftBottomConer.TabIndex = 2;
            this.panel_leftBottomConer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_leftBottomConer_MouseDown);
            this.panel_leftBottomConer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_leftBottomConer_MouseMove);
            this.panel_leftBottomConer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_leftBottomConer_MouseUp);
            // 
            // panelRightCorner
            // 
            this.panelRightCorner.BackColor = System.Drawing.Color.Transparent;
            this.panelRightCorner.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.panelRightCorner.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRightCorner.Location = new System.Drawing.Point(1598, 0);
            this.panelRightCorner.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelRightCorner.Name = "panelRightCorner";
            this.panelRightCorner.Size = new System.Drawing.Size(6, 8);
            this.panelRightCorner.TabIndex = 1;
            this.panelRightCorner.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelRightCorner_MouseDown);
            this.panelRightCorner.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelRightCorner_MouseMove);
            this.panelRightCorner.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelRightCorner_MouseUp);
            // 
            // panel_borderLeft
            // 
            this.panel_borderLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.panel_borderLeft.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panel_borderLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_borderLeft.Location = new System.Drawing.Point(0, 64);
            this.panel_borderLeft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_borderLeft.Name = "panel_borderLeft";
            this.panel_borderLeft.Size = new System.Drawing.Size(6, 809);
            this.panel_borderLeft.TabIndex = 2;
            this.panel_borderLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseDown);
            this.panel_borderLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseMove);
            this.panel_borderLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseUp);
            // 
            // panel_boderRight
            // 
            this.panel_boderRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.panel_boderRight.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panel_boderRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_boderRight.Location = new System.Drawing.Point(1598, 64);
            this.panel_boderRight.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_boderRight.Name = "panel_boderRight";
            this.panel_boderRight.Size = new System.Drawing.Size(6, 809);
            this.panel_boderRight.TabIndex = 3;
            this.panel_boderRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_boderRight_MouseDown);
            this.panel_boderRight.MouseHover += new System.EventHandler(this.panel_boderRight_MouseHover);
            this.panel_boderRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_boderRight_MouseMove);
            this.panel_boderRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_boderRight_MouseUp);
            // 
            // panelForProject
            // 
            this.panelForProject.Controls.Add(this.ucProjectBox1);
            this.panelForProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelForProject.Location = new System.Drawing.Point(6, 64);
            this.panelForProject.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelForProject.Name = "panelForProject";
            this.panelForProject.Size = new System.Drawing.Size(1592, 769);
            this.panelForProject.TabIndex = 7;
            // 
            // ucProjectBox1
            // 
            this.ucProjectBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucProjectBox1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ucProjectBox1.Location = new System.Drawing.Point(0, 0);
            this.ucProjectBox1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.ucProjectBox1.Name = "ucProjectBox1";
            this.ucProjectBox1.Size = new System.Drawing.Size(1592, 769);
            this.ucProjectBox1.TabIndex = 6;
            // 
            // ucBottomProjectList1
            // 
            this.ucBottomProjectList1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(236)))), ((int)(((byte)(236)))));
            this.ucBottomProjectList1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ucBottomProjectList1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ucBottomProjectList1.Location = new System.Drawing.Point(6, 833);
            this.ucBottomProjectList1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucBottomProjectList1.Name = "ucBottomProjectList1";
            this.ucBottomProjectList1.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.ucBottomProjectList1.Size = new System.Drawing.Size(1592, 40);
            this.ucBottomProjectList1.TabIndex = 5;
            // 
            // frmMain
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1604, 881);
            this.Controls.Add(this.panelForProject);
            this.Controls.Add(this.ucBottomProjectList1);
            this.Controls.Add(this.panel_boderRight);
            this.Controls.Add(this.panel_borderLeft);
            this.Controls.Add(this.panel_borderBottom);
            this.Controls.Add(this.panel_groupTop);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmMain";
            this.Text = "q+Projection Software Version 3.0";
            this.Load += new System.EventHandler(this.frmMainWithoutDevexpress_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmMain_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmMain_DragEnter);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmMainWithoutDevexpress_Paint);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmMain_KeyPress);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmMainWithoutDevexpress_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmMainWithoutDevexpress_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmMainWithoutDevexpress_MouseUp);
            this.panel_groupTop.ResumeLayout(false);
            this.panelMenuBox.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel_scroll박스부모.ResumeLayout(false);
            this.xtraScrollableControl1.ResumeLayout(false);
            this.panel_properties.ResumeLayout(false);
            this.panel_Edit.ResumeLayout(false);
            this.panel_DesignTool.ResumeLayout(false);
            this.panel_DesignInput.ResumeLayout(false);
            this.panel_File.ResumeLayout(false);
            this.panel_groupTopRightFormButtons.ResumeLayout(false);
            this.panel_groupTop_buttonBox.ResumeLayout(false);
            this.btnClose.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnClose2)).EndInit();
            this.btnMaximize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnMaximize2)).EndInit();
            this.btnMinimize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnMinimize2)).EndInit();
            this.panel_topLeftLOGO.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picture_logo)).EndInit();
            this.panel_logoTOP.ResumeLayout(false);
            this.panel_borderBottom.ResumeLayout(false);
            this.panelForProject.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_groupTop;
        private System.Windows.Forms.Panel panel_borderBottom;
        private System.Windows.Forms.Panel panel_borderLeft;
        private System.Windows.Forms.Panel panel_boderRight;
        private System.Windows.Forms.Panel panel_topLeftLOGO;
        private System.Windows.Forms.Panel panel_groupTopRightFormButtons;
        private System.Windows.Forms.Panel panel_groupTop_buttonBox;
        private System.Windows.Forms.Panel btnMinimize;
        private System.Windows.Forms.Panel btnMaximize;
        private System.Windows.Forms.Panel btnClose;
        private System.Windows.Forms.Panel panelRightCorner;
        private System.Windows.Forms.Panel panel_logoTOP;
        private System.Windows.Forms.Panel panel_logoLeft;
        private System.Windows.Forms.Panel panel_barTop;
        private System.Windows.Forms.Panel panel_logoConer;
        private System.Windows.Forms.Panel panel_leftBottomConer;
        private ucBottomProjectList ucBottomProjectList1;
        private System.Windows.Forms.Panel panelMenuBox;
        private DevExpress.XtraEditors.LabelControl btnProperties;
        private System.Windows.Forms.Label lblSplitter3;
        private DevExpress.XtraEditors.LabelControl btnDesign;
        private DevExpress.XtraEditors.LabelControl btnFile;
        private ucProjectBox ucProjectBox1;
        private System.Windows.Forms.Panel panelForProject;
        private DevExpress.XtraEditors.LabelControl lbl_version;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox picture_logo;
        private System.Windows.Forms.Label splitter1;
        private System.Windows.Forms.Label splitter_design_right;
        private DevExpress.XtraEditors.LabelControl btnEdit;
        private System.Windows.Forms.Label splitter_editRight;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.LabelControl btnDesignTool;
        private System.Windows.Forms.Label splitter_designToolRight;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
        private System.Windows.Forms.Panel panel_File;
        private System.Windows.Forms.Panel panel_properties;
        private System.Windows.Forms.Panel panel_Edit;
        private System.Windows.Forms.Panel panel_DesignTool;
        private System.Windows.Forms.Panel panel_DesignInput;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel_scroll박스부모;
        private DevExpress.XtraBars.Alerter.AlertControl alertControl1;
        private System.Windows.Forms.PictureBox btnMinimize2;
        private System.Windows.Forms.PictureBox btnClose2;
        private System.Windows.Forms.PictureBox btnMaximize2;
    }
}
