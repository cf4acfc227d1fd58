/*
 * Runs a horizontal file menu of picture buttons, each with a caption. It sets captions and
 * tooltips from a language XML node, tints a caption while the pointer is over its button, and
 * passes the open, save, save-as, new-project and case-as commands to the main form. Its largest
 * job is importing an older nhpx project. For that it asks the main form for a new project box,
 * then fills that box's project from the XML: project info, feed water ions, aging factors, energy
 * recovery settings, passes with their stages and elements, units and charge balance. The handlers
 * share two references: _frmMain, set through setLanguageParent, and _parent, set through
 * setParent and replaced during an import. Both must be set before the buttons are used, because
 * the handlers call through them directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QPlusLib;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using DevExpress.XtraEditors;

namespace QPlus
{
    public partial class ucMenu_File :
        UserControl
    {
        /// <summary>
        /// Its signature matches setLanguageNode, so a call can be sent to the UI thread through
        /// Control.Invoke.
        /// </summary>
        public delegate void setLanguageNodeDelegate(System.Xml.XmlNode node);

        /// <summary>
        /// The project box that getNewNo reads and the import writes into. setParent sets it, and
        /// btnLoadOldFile_Click replaces it with the box returned by addNewProject.
        /// </summary>
        private ucProjectBox _parent ;
        /// <summary>
        /// The main form that receives every menu command. It stays null until setLanguageParent
        /// runs.
        /// </summary>
        private frmMain _frmMain ;

        /// <summary>
        /// Applies localized captions from node to the seven labels, then copies each caption into
        /// its button's tooltip.
        /// </summary>
        public void setLanguageNode(XmlNode node)
        {
            // When called from a worker thread, the method runs itself again on the UI thread with
            // Invoke, which waits for that run to finish. The caller therefore sees the labels
            // updated when the call returns.
            if (this.InvokeRequired)
            {
                setLanguageNodeDelegate d = new setLanguageNodeDelegate (setLanguageNode);
                this.Invoke(d, new object[] { node });
            }
            else
            {

                // LanguageSupporter looks up each key under node and replaces the label's text
                // with what it finds.
                LanguageSupporter.changeText(lblOpen, node, "Main_Tab_File_Open");
                LanguageSupporter.changeText(lblSave, node, "Main_Tab_File_Save");
                LanguageSupporter.changeText(lblSaveAs, node, "Main_Tab_File_Saveas");
                LanguageSupporter.changeText(lblNewProject, node, "Main_Tab_File_NewProject");
                LanguageSupporter.changeText(lblLoadOldVersionFile, node, "Main_Tab_File_LoadOldVersion");

                // The case-as caption takes its text from a design-tab key, while the other
                // captions use file-tab keys.
                LanguageSupporter.changeText(lblCaseAs, node, "Main_Tab_Design_SaveCaseAs");


                LanguageSupporter.changeText(lblReset, node, "Main_Tab_File_Reset");

                // Tooltips are set after all labels so that each one picks up the translated
                // caption. If these calls moved above the changeText calls, the tooltips would
                // keep the previous language until the next call.
                toolTip1.SetToolTip(btnOpen, lblOpen.Text);
                toolTip2.SetToolTip(btnSave, lblSave.Text);
                toolTip3.SetToolTip(btnSaveAs, lblSaveAs.Text);
                toolTip4.SetToolTip(btnLoadOldFile, lblLoadOldVersionFile.Text);
                toolTip5.SetToolTip(btnNewProject, lblNewProject.Text);

                toolTip6.SetToolTip(btnCaseAs, lblCaseAs.Text);

                // picReset is a DevExpress PictureEdit, not a PictureBox, but ToolTip.SetToolTip
                // accepts any Control.
                toolTip7.SetToolTip(picReset, lblReset.Text);


            }

        }



        /// <summary>
        /// Builds the controls from the designer part. No references are set here, so setParent and
        /// setLanguageParent still have to be called before the buttons work.
        /// </summary>
        public ucMenu_File()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The highlight color given to a caption while the pointer is over its button. Alpha 255
        /// makes it fully opaque.
        /// </summary>
        private void mouseEnter(LabelControl sender)
        {
            sender.ForeColor = Color.FromArgb(255, 165, 0, 52);
        }

        /// <summary>
        /// Restores the gray 68,68,68 that the designer gives every caption, so an enter followed
        /// by a leave returns the label to its starting color.
        /// </summary>
        private void mouseLeave(LabelControl sender)
        {
            sender.ForeColor = Color.FromArgb(255, 68, 68, 68);
        }

        /// <summary>
        /// Each button's enter and leave handlers pass that button's own caption, so only the label
        /// under the hovered button changes color.
        /// </summary>
        private void btnOpen_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblOpen);
        }

        private void btnOpen_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblOpen);
        }


        private void btnSave_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblSave);
        }

        private void btnSave_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblSave);
        }

        private void btnSaveAs_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblSaveAs);
        }

        private void btnSaveAs_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblSaveAs);
        }

        /// <summary>
        /// Stores the project box used by getNewNo and by the import. The import replaces it.
        /// </summary>
        internal void setParent(ucProjectBox p)
        {
            _parent = p;
        }

        private void btnLoadOldFile_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblLoadOldVersionFile);
        }

        private void btnLoadOldFile_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblLoadOldVersionFile);
        }

        /// <summary>
        /// Lets the user pick a .qplus project and hands the path to the main form to load.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog d = new System.Windows.Forms.OpenFileDialog();
                d.Filter = "*.qplus|*.qplus";
                // The dialog result is not read. On cancel, FileName stays empty and the next line
                // returns.
                d.ShowDialog();
                if (d.FileName == "") return;
                // Any exception thrown while the main form loads the file is caught below, and
                // only its message text is shown.
                _frmMain.loadProjectFile(d.FileName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Save, save-as, new-project and case-as all pass straight to the main form. If _frmMain
        /// is unset, they throw NullReferenceException.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            _frmMain.projectSave();
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            _frmMain.projectSaveAs();
        }

        /// <summary>
        /// Records the main form that all menu commands and the import call into.
        /// </summary>
        internal void setLanguageParent(frmMain p)
        {
            _frmMain = p;
            var node = p.xdoc.SelectNodes("lanStrings/M01");

        }

        /// <summary>
        /// Returns the number a water type with this name should use. That is the number of the
        /// first existing entry with the same name, or else one more than the highest number in
        /// use.
        /// </summary>
        private int getNewNo(string name)
        {
            int returnvalue;

            try
            {
                // Example: if the entries are numbered 1 and 3 and neither has this name, count is
                // 0 and the result is 3 + 1 = 4. If the entry numbered 3 has this name, the result
                // is 3.
                var count = _parent.getWaterTypeList().Where(x => x.Name == name).Count();

                if (count <= 0)
                {
                    // On an empty list Max throws InvalidOperationException, and a null _parent
                    // also throws. Both reach the catch, and the result is 1.
                    var max = _parent.getWaterTypeList().Max(x => x.No);
                    returnvalue = max + 1;
                }
                else
                {
                    var wt = _parent.getWaterTypeList().Where(x => x.Name == name).First();
                    returnvalue = wt.No;
                }

            }
            catch
            {
                returnvalue = 1;
            }

            return returnvalue;

        }


        /// <summary>
        /// Maps an ion symbol read from the file to IonType. Matching is exact and case-sensitive,
        /// and any symbol not listed, including an empty one, gives IonType.None.
        /// </summary>
        private IonType getIonType(string str)
        {

            IonType returnvalue= IonType.None;

            switch (str)
            {

                case "NH4":
                    returnvalue = IonType.NH4;
                    break;

                case "Na":
                    returnvalue = IonType.Na;
                    break;

                case "K":
                    returnvalue = IonType.K;
                    break;

                case "Mg":
                    returnvalue = IonType.Mg;
                    break;

                case "Ca":
                    returnvalue = IonType.Ca;
                    break;

                case "Sr":
                    returnvalue = IonType.Sr;
                    break;

                case "Ba":
                    returnvalue = IonType.Ba;
                    break;

                case "F":
                    returnvalue = IonType.F;
                    break;

                case "Fe":
                    returnvalue = IonType.Fe;
                    break;

                case "Cl":
                    returnvalue = IonType.Cl;
                    break;

                case "SO4":
                    returnvalue = IonType.SO4;
                    break;

                case "NO3":
                    returnvalue = IonType.NO3;
                    break;

                case "CO3":
                    returnvalue = IonType.CO3;
                    break;

                case "HCO3":
                    returnvalue = IonType.HCO3;
                    break;

                case "B":
                    returnvalue = IonType.B;
                    break;

                case "Br":
                    returnvalue = IonType.Br;
                    break;

                case "SiO2":
                    returnvalue = IonType.SiO2;
                    break;

                case "TDS":
                    returnvalue = IonType.TDS;
                    break;



                case "PO4":
                    returnvalue = IonType.PO4;
                    break;

                // Gives the same result as an unmatched symbol, but maps the literal text None
                // explicitly.
                case "None":
                    returnvalue = IonType.None;
                    break;



            }
            return returnvalue;
        }


        /// <summary>
        /// Imports an old nhpx project file into a freshly created project box. Sections wrapped in
        /// try blocks either fail silently or show a message box, and the import continues. The
        /// water-type, pass, stage, unit and charge-balance sections are not wrapped, so an error
        /// there leaves the handler with the project only partly filled.
        /// </summary>
        private void btnLoadOldFile_Click(object sender, EventArgs e)
        {
           

            OpenFileDialog fd = new OpenFileDialog();
            fd.Title = "Q+ Project File";
            fd.Filter = "nhpx Files (*.nhpx)|*.nhpx";
            fd.ShowDialog();
            // Cancelling the dialog leaves FileName empty, so no project box is created.
            if (fd.FileName == "" || fd.FileName == string.Empty) return;

            // The new box becomes _parent. Every later write, and getNewNo, then work on this box,
            // not on the box set through setParent.
            _parent = _frmMain.addNewProject() ;

            // Defaults go in first, so any value the file lacks, or whose try block fails, keeps
            // its default.
            _parent._Project.defaultSetup();

            // Runs before any product or test condition is added, and runs again after each one is
            // added below.
            _parent.loadEditDatasFromFile() ;

        

            XmlDocument xdoc = new XmlDocument();
            // With no resolver set, Load does not fetch external DTDs or entities that the file
            // refers to.
            xdoc.XmlResolver = null;
            xdoc.Load(fd.FileName);
            List<string> items = new List<string>();
            // waterFeedNodes only decides how many times the design-condition loop below runs.
            var waterFeedNodes = xdoc.SelectNodes("velnorel-project/water-feed");
            var wt1 = xdoc.SelectNodes("velnorel-project/water-feed/water-profile");



            try
            {


                //project-name
                XmlNode pjinfo= xdoc.SelectSingleNode("velnorel-project/project-info");
                // Each lookup takes the first match. A missing element throws, the empty catch
                // swallows it, and the fields after it keep their defaults, so a file without
                // company-name also leaves designedBy unset.
                _parent._Project.ProjectName= pjinfo.SelectNodes("name")[0].InnerText;
                _parent._Project.customerName = pjinfo.SelectNodes("company-name")[0].InnerText;
                _parent._Project.designedBy = pjinfo.SelectNodes("approved-by")[0].InnerText;


            }
            catch(Exception)
               { }

            //Design Condition

            try
            {
                // Each iteration reads the document's first temperature and pH elements, so every
                // iteration stores the same values. With no water-feed node, both keep their
                // defaults.
                foreach (XmlElement item in waterFeedNodes)
                {
                    _parent._Project.DesignCondition.temperature = Q_Math.doubleParse(xdoc.GetElementsByTagName("temperature")[0].InnerText);
                    _parent._Project.DesignCondition.ph = Q_Math.doubleParse(xdoc.GetElementsByTagName("pH")[0].InnerText);
                    
                }
            }
            catch (Exception) {  }

            //water type
            //contains

            XmlNodeList containsNodes = xdoc.GetElementsByTagName("contains");


            // Builds the feed water profile that becomes the project's water type once all ions
            // are read.
            waterType wt = new waterType();
            wt.Name = xdoc.GetElementsByTagName("water-profile")[0].InnerText;
            // The name kept is the water-profile element's source attribute, which overwrites the
            // text taken on the line above. A missing water-profile element throws out of the
            // handler.
            wt.Name= xdoc.SelectSingleNode("velnorel-project/water-feed/water-profile").Attributes["source"].InnerText;
            // Reuses the number of an existing water type with this name, or else takes the next
            // free number.
            wt.No = getNewNo(wt.Name) ;


            // In each contains node, the first child's first attribute holds the ion symbol and
            // the second child's text holds the ppm.
            for (int i = 0; i < containsNodes.Count; i++)
            {
                CFeedWaterIon feedWaterIon = new CFeedWaterIon();
                string ionName = containsNodes[i].ChildNodes.Item(0).Attributes[0].InnerText;
                // An unknown symbol still produces an ion, with IonType.None and an empty full
                // name. It is added to IonList but matches no case in the switch below, so it gets
                // no typed slot and no ppm as CaCO3.
                feedWaterIon.ionType = getIonType(ionName);
                feedWaterIon.Name = getIonFullName(ionName);
                feedWaterIon.ppm = Q_Conversion.doubleParse(containsNodes[i].ChildNodes.Item(1).InnerText);
                // Both values start at zero. The switch below replaces ppmAsCACo3 for known ions,
                // while BalancedPPM stays zero for every ion.
                feedWaterIon.ppmAsCACo3 = 0;
                feedWaterIon.BalancedPPM = 0;
                wt.IonList.Add(feedWaterIon);

                string msg = string.Format("{0}:{1}", containsNodes[i].ChildNodes.Item(0).Attributes[0].InnerText,  containsNodes[i].ChildNodes.Item(1).InnerText);

                // The weights are fetched from Q_Functions again on every pass of the loop.
                FormulaWeights funs = Q_Functions.Molecular_weight();
                double ppmAsCaCO3 = 0;

                // Each case does four things: it writes ppm and ppm as CaCO3 to the project's
                // current water type, stores the converted value on the new ion, and puts the ion
                // in the matching slot of wt.
                switch (ionName)
                {
                    case "NH4":
                        _parent._Project.FeedWaterSource.WaterType.NH4.ppm = feedWaterIon.ppm;
                        // NH4, Na, K, F, Cl, NO3, HCO3, B, Br and SiO2 divide ppm × 100 by twice
                        // the weight. For example, ppm 10 with weight 25 gives 1000 / 50 = 20.
                        ppmAsCaCO3 = feedWaterIon.ppm * 100 / (funs.NH4 * 2);
                        _parent._Project.FeedWaterSource.WaterType.NH4.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.NH4 = feedWaterIon;

                        break;

                    case "Na":
                        _parent._Project.FeedWaterSource.WaterType.Na.ppm = feedWaterIon.ppm;
                        ppmAsCaCO3 = feedWaterIon.ppm * 100 / (funs.Na * 2);
                        _parent._Project.FeedWaterSource.WaterType.Na.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.Na = feedWaterIon;

                        break;

                    case "K":
                        _parent._Project.FeedWaterSource.WaterType.K.ppm = feedWaterIon.ppm;
                        ppmAsCaCO3 = feedWaterIon.ppm * 100 / (funs.K * 2);
                        _parent._Project.FeedWaterSource.WaterType.K.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.K= feedWaterIon;

                        break;

                    case "Mg":
                        _parent._Project.FeedWaterSource.WaterType.Mg.ppm = feedWaterIon.ppm;
                        // Mg, Ca, Sr, Ba, SO4 and CO3 divide by the weight alone. With the same
                        // ppm 10 and weight 25 they give 40, twice the value the other cases would
                        // give.
                        ppmAsCaCO3 = feedWaterIon.ppm *100/ funs.Mg;
                        _parent._Project.FeedWaterSource.WaterType.Mg.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.Mg = feedWaterIon;

                        break;

                    case "Ca":
                        _parent._Project.FeedWaterSource.WaterType.Ca.ppm = feedWaterIon.ppm;
                        ppmAsCaCO3 = feedWaterIon.ppm * 100 / funs.Ca;
                        _parent._Project.FeedWaterSource.WaterType.Ca.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.Ca = feedWaterIon;
                        break;

                    case "Sr":
                        _parent._Project.FeedWaterSource.WaterType.Sr.ppm = feedWaterIon.ppm;
                        ppmAsCaCO3 = feedWaterIon.ppm * 100 / funs.Sr;
                        _parent._Project.FeedWaterSource.WaterType.Sr.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.Sr = feedWaterIon;
                        break;

                    case "Ba":
                        _parent._Project.FeedWaterSource.WaterType.Ba.ppm = feedWaterIon.ppm;
                        ppmAsCaCO3 = feedWaterIon.ppm * 100 / funs.Ba;
                        _parent._Project.FeedWaterSource.WaterType.Ba.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.Ba = feedWaterIon;
                        break;

                    case "F":
                        _parent._Project.FeedWaterSource.WaterType.F.ppm = feedWaterIon.ppm;
                        ppmAsCaCO3 = feedWaterIon.ppm * 100 / (funs.F * 2);
                        _parent._Project.FeedWaterSource.WaterType.F.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.F= feedWaterIon;
                        break;



                    case "Cl":
                        _parent._Project.FeedWaterSource.WaterType.Cl.ppm = feedWaterIon.ppm;
                        ppmAsCaCO3 = feedWaterIon.ppm * 100 / (funs.Cl * 2);
                        _parent._Project.FeedWaterSource.WaterType.Cl.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.Cl = feedWaterIon;
                        break;

                    case "SO4":
                        _parent._Project.FeedWaterSource.WaterType.SO4.ppm = feedWaterIon.ppm;
                        ppmAsCaCO3 = feedWaterIon.ppm * 100 /(funs.SO4);
                        _parent._Project.FeedWaterSource.WaterType.SO4.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.SO4 = feedWaterIon;
                        break;

                    case "NO3":
                        _parent._Project.FeedWaterSource.WaterType.NO3.ppm = feedWaterIon.ppm;
                         ppmAsCaCO3 = feedWaterIon.ppm * 100 / (funs.NO3 * 2);
                        _parent._Project.FeedWaterSource.WaterType.NO3.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.NO3 = feedWaterIon;
                        break;

                    case "CO3":
                        _parent._Project.FeedWaterSource.WaterType.CO3.ppm = feedWaterIon.ppm;
                        ppmAsCaCO3 = feedWaterIon.ppm * 100 /(funs.CO3);
                        _parent._Project.FeedWaterSource.WaterType.CO3.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.CO3 = feedWaterIon;
                        break;

                    case "HCO3":
                        _parent._Project.FeedWaterSource.WaterType.HCO3.ppm = feedWaterIon.ppm;
                         ppmAsCaCO3 = feedWaterIon.ppm * 100 / (funs.HCO3 * 2);
                        _parent._Project.FeedWaterSource.WaterType.HCO3.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.HCO3 = feedWaterIon;
                        break;



                    case "B":
                        _parent._Project.FeedWaterSource.WaterType.B.ppm = feedWaterIon.ppm;
                         ppmAsCaCO3 = feedWaterIon.ppm * 100 / (funs.B * 2);
                        _parent._Project.FeedWaterSource.WaterType.B.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.B = feedWaterIon;
                        break;

                    case "Br":
                        _parent._Project.FeedWaterSource.WaterType.Br.ppm = feedWaterIon.ppm;

                        ppmAsCaCO3 = feedWaterIon.ppm * 100 / (funs.Br * 2);
                        _parent._Project.FeedWaterSource.WaterType.Br.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.Br = feedWaterIon;
                        break;

                    case "SiO2":
                        _parent._Project.FeedWaterSource.WaterType.SiO2.ppm = feedWaterIon.ppm;

                        ppmAsCaCO3 = feedWaterIon.ppm * 100 / (funs.SiO2 * 2);
                        _parent._Project.FeedWaterSource.WaterType.SiO2.ppmAsCACo3 = ppmAsCaCO3;
                        feedWaterIon.ppmAsCACo3 = ppmAsCaCO3;
                        wt.SiO2 = feedWaterIon;
                        break;


                }


            }

            //Fe, PO4, TDS
            //鉄
            CFeedWaterIon feFeedWaterIon = new CFeedWaterIon();
            // Fe, PO4 and TDS are not read from the contains list. Each is added with zero ppm,
            // whatever the file holds, after the ions from the file.
            string feName = "Fe";
            feFeedWaterIon.ionType = getIonType(feName);
            feFeedWaterIon.Name = getIonFullName(feName);
            feFeedWaterIon.ppm = 0;
            feFeedWaterIon.ppmAsCACo3 = 0;
            feFeedWaterIon.BalancedPPM = 0;
            wt.IonList.Add(feFeedWaterIon);
            // Only ppm is copied into the current project water type for these three ions. Their
            // ppm as CaCO3 is set only on the new ion objects in wt.
            _parent._Project.FeedWaterSource.WaterType.Fe.ppm = feFeedWaterIon.ppm;
            wt.Fe=  feFeedWaterIon;


           // PO4
            CFeedWaterIon poFeedWaterIon = new CFeedWaterIon();
            string poName = "PO4";
            poFeedWaterIon.ionType = getIonType(poName);
            poFeedWaterIon.Name = getIonFullName(poName);
            poFeedWaterIon.ppm = 0;
            poFeedWaterIon.ppmAsCACo3 = 0;
            poFeedWaterIon.BalancedPPM = 0;
            wt.IonList.Add(poFeedWaterIon);
            _parent._Project.FeedWaterSource.WaterType.PO4.ppm= poFeedWaterIon.ppm;
            wt.PO4 = poFeedWaterIon;

            //TDS
            CFeedWaterIon tdsFeedWaterIon = new CFeedWaterIon();
            string tdsName = "TDS";
            tdsFeedWaterIon.ionType = getIonType(tdsName);
            tdsFeedWaterIon.Name = getIonFullName(tdsName);
            tdsFeedWaterIon.ppm = 0;
            tdsFeedWaterIon.ppmAsCACo3 = 0;
            tdsFeedWaterIon.BalancedPPM = 0;
            wt.IonList.Add(tdsFeedWaterIon);
            _parent._Project.FeedWaterSource.WaterType.TDS.ppm= tdsFeedWaterIon.ppm;
            wt.TDS = tdsFeedWaterIon;

            // From here on, the project's water type is wt itself, so later changes to wt show
            // through the project.
            _parent._Project.FeedWaterSource.WaterType = wt;

            // Sets the TDS ion's ppm to zero again through wt, which is now also the project's
            // water type.
            wt.TDS.ppm = 0;

            _parent._Project.FeedWaterSource.WaterType = wt;
            _parent._Project.FeedWaterSource.WaterType.Name = wt.Name;




            //Source name
            try
            {
                // The source name, and for each pass the flow loss, passage increase, safety
                // factor and year of operation, come from tags with a suffix: the plain tag for
                // pass 0, then the tags ending in 1 and 2.
                _parent._Project.FeedWaterSource.WaterSource.Name = xdoc.GetElementsByTagName("WaterSource")[0].InnerText;
                // Flow loss and passage increase are fractions in the file and are stored as
                // percents: 0.07 becomes 7. Safety factor and year of operation are stored as
                // written.
                _parent._Project.passList[0].FlowLossPerYear = Q_Math.doubleParse(xdoc.GetElementsByTagName("flow-loss")[0].InnerText)*100;
                _parent._Project.passList[1].FlowLossPerYear = Q_Math.doubleParse(xdoc.GetElementsByTagName("flow-loss1")[0].InnerText) * 100;
                // An absent tag, or a passList with fewer than three entries, throws and skips the
                // rest of this block. The catch then shows the full exception text.
                _parent._Project.passList[2].FlowLossPerYear = Q_Math.doubleParse(xdoc.GetElementsByTagName("flow-loss2")[0].InnerText) * 100;

                _parent._Project.passList[0].SaltPassageIncreasePerYear = Q_Math.doubleParse(xdoc.GetElementsByTagName("passage-increase")[0].InnerText) * 100;
                _parent._Project.passList[1].SaltPassageIncreasePerYear = Q_Math.doubleParse(xdoc.GetElementsByTagName("passage-increase1")[0].InnerText) * 100;
                _parent._Project.passList[2].SaltPassageIncreasePerYear = Q_Math.doubleParse(xdoc.GetElementsByTagName("passage-increase2")[0].InnerText) * 100;

                _parent._Project.passList[0].SafetyFactor = Q_Math.doubleParse(xdoc.GetElementsByTagName("safty-factor")[0].InnerText);
                _parent._Project.passList[1].SafetyFactor = Q_Math.doubleParse(xdoc.GetElementsByTagName("safty-factor1")[0].InnerText);
                _parent._Project.passList[2].SafetyFactor = Q_Math.doubleParse(xdoc.GetElementsByTagName("safty-factor2")[0].InnerText);
                
                _parent._Project.passList[0].MembraneAge = Q_Math.doubleParse(xdoc.GetElementsByTagName("year-of-operation")[0].InnerText);
                _parent._Project.passList[1].MembraneAge = Q_Math.doubleParse(xdoc.GetElementsByTagName("year-of-operation1")[0].InnerText);
                _parent._Project.passList[2].MembraneAge = Q_Math.doubleParse(xdoc.GetElementsByTagName("year-of-operation2")[0].InnerText);

                // The local source copies the name and the pass 0 flow loss and passage increase.
                waterSource source = new waterSource();
                source.Name = _parent._Project.FeedWaterSource.WaterSource.Name;
                //FlowLoss, SaltPassageIncrease
                source.FlowLoss = _parent._Project.passList[0].FlowLossPerYear ;
                // passage-increase
                source.SaltPassageIncrease = _parent._Project.passList[0].SaltPassageIncreasePerYear ;
            }
            catch (Exception ex) { MessageBox.Show("//"+ex.ToString()); }

            // erd-device in old nhpx vs IsobaricExchanger/Turbo.
            try
            {
                // Two separate checks read the first erd-device class attribute. A class that
                // matches neither check, or a missing erd-device element, leaves the ERD type set
                // by defaultSetup.
                if (xdoc.GetElementsByTagName("erd-device")[0].Attributes["class"].InnerText == "entity.input.energy::IsobaricExchangerParams")
                {
                    _parent._Project.ERD.type = ERDType.Isobaric;
                }
            }
            catch  {}



            try
            {
                if (xdoc.GetElementsByTagName("erd-device")[0].Attributes["class"].InnerText == "entity.input.energy::TurboParams")
                {
                    _parent._Project.ERD.type = ERDType.TurboCher;
                }
            }
            catch  {}

            //Energy Efficiency
            //pump - efficiency
            try
            {
                // Pump and turbo efficiency, volumetric mixing and leakage are fractions in the
                // file and are stored as percents: 0.85 becomes 85. Exhaust pressure and HP
                // differential are copied without scaling.
                _parent._Project.energyEfficiency.PumpEfficiency = Q_Math.doubleParse(xdoc.GetElementsByTagName("pump-efficiency")[0].InnerText) * 100 ;
            }
            catch (Exception) { }


            //Turbo  
            //ERD
            //turbo-efficiency
            //exhaust-pressure

            try
            {
                // Each ERD value has its own try block, so a missing tag skips only that one
                // value.
                _parent._Project.ERD.turboCharger_TurboEfficiency = Q_Math.doubleParse(xdoc.GetElementsByTagName("turbo-efficiency")[0].InnerText) * 100;
            }
            catch (Exception) { }

            try
            {
                _parent._Project.ERD.turboCharger_ExhaustPressure = Q_Math.doubleParse(xdoc.GetElementsByTagName("exhaust-pressure")[0].InnerText);
            }
            catch (Exception) { }

            //Isobaric
            //hp-differential
            //volumetric-mixing
            //leakage

            try
            {
                _parent._Project.ERD.isobaric_HPDifferential = Q_Math.doubleParse(xdoc.GetElementsByTagName("hp-differential")[0].InnerText);
            }
            catch (Exception) {}
            try
            {
                _parent._Project.ERD.isobaric_VolumetricMixing = Q_Math.doubleParse(xdoc.GetElementsByTagName("volumetric-mixing")[0].InnerText) * 100;
            }
            catch (Exception) { }


            try
            {
                _parent._Project.ERD.isobaric_Leakage = Q_Math.doubleParse(xdoc.GetElementsByTagName("leakage")[0].InnerText) * 100;
            }
            catch (Exception) { }


            try
            {

            }
            catch (Exception) { }


            //ここからPass

            XmlNodeList pass = xdoc.GetElementsByTagName("pass");
            // Passes 2 and 3 start disabled, and only those present in the file are switched on in
            // the loop. Pass 1 keeps its default.
            _parent._Project.passList[1].usePass = false;
            _parent._Project.passList[2].usePass = false;

            // File passes map to passList by position: the first pass element goes to index 0, the
            // next to index 1, and so on.
            for (int i = 0; i < pass.Count; i++)
            {

                _parent._Project.passList[i].usePass = true;


                // A missing flow-rate element, or a missing child of it, throws
                // NullReferenceException here, outside any try block, which ends the import.
                XmlNode flows =  pass[i].SelectSingleNode("flow-rate"); 

                _parent._Project.passList[i].PermeateFlow = Q_Math.doubleParse(flows["permeate-flowrate"].InnerText);
                _parent._Project.passList[i].FeedFlow = Q_Math.doubleParse(flows["feed-flowrate"].InnerText);

                // Recovery is a fraction in the file and is stored as a percent: 0.45 becomes 45.
                _parent._Project.passList[i].Recovery = Q_Math.doubleParse(flows["recovery"].InnerText) * 100;
                _parent._Project.passList[i].ConcentrateFlow = Q_Math.doubleParse(flows["concentrate-flowrate"].InnerText);

                //concentrate-selected
                
                if (flows["concentrate-selected"].InnerText.ToLower() == "true")
                {
                    // These flags are only ever set to true, never cleared, so defaults that are
                    // already true stay true. Each pass index has its own flag, and indexes above
                    // 2 set none.
                    switch (i)
                    {
                        case 0:
                            _parent._Project.DesignCondition.useConcentrate = true;
                            break;

                        case 1:
                            _parent._Project.DesignCondition.useConcentrate2 = true;
                            break;

                        case 2:
                            _parent._Project.DesignCondition.useConcentrate3 = true;
                            break;

                    }


                }

                //recovery-selected
                if (flows["recovery-selected"].InnerText.ToLower() == "true")
                {
                    switch (i)
                    {
                        case 0:
                            _parent._Project.DesignCondition.useRecovery = true;
                            break;

                        case 1:
                            _parent._Project.DesignCondition.useRecovery2 = true;
                            break;

                        case 2:
                            _parent._Project.DesignCondition.useRecovery3 = true;
                            break;

                    }



                }

                //feed-selected
                if (flows["feed-selected"].InnerText.ToLower() == "true")
                {
                    // Only the first pass has a feed flag, so feed-selected is ignored on later
                    // passes.
                    if (i == 0)
                    {
                        _parent._Project.DesignCondition.useFeed = true ;
                    }
                }

                //permeate-selected
                if (flows["permeate-selected"].InnerText.ToLower() == "true")
                {
                    switch (i)
                    {
                        case 0:
                            _parent._Project.DesignCondition.usePermeate = true ;
                            break;

                        case 1:
                            _parent._Project.DesignCondition.usePermeate2 = true;
                            break;

                        case 2:
                            _parent._Project.DesignCondition.usePermeate3= true;
                            break;

                    }


                }




                // Recirculation
                try
                {
                    // from-pass-at gives the zero-based index of the pass that receives the
                    // recirculation, and -1 means there is none.
                    XmlNode reNode = pass[i].SelectSingleNode("recirculation");

                    //from-pass-at

                    if (reNode.Attributes["from-pass-at"].InnerText != "-1")
                    {

                        // Example: on the second pass (i = 1) with from-pass-at 0, passList[0] is
                        // marked for recirculation with targetPassNumber 2, the one-based number
                        // of the current pass.
                        int target = int.Parse(reNode.Attributes["from-pass-at"].InnerText);
                        _parent._Project.passList[target].RecirculationInfo.UseRecirculation = true;
                        _parent._Project.passList[target].RecirculationInfo.targetPassNumber = i + 1;
                        // Imported recirculation is always placed before the pump.
                        _parent._Project.passList[target].RecirculationInfo.pumpBeforeAfter = QPlusLib.beforeAfterPump.beforepump;

                        // A ratio is stored as a percent (0.25 becomes 25), and a flow value is
                        // stored as read.
                        if (reNode.Attributes["is-ratio"].InnerText == "true")  //  true (ratio)
                        {
                            _parent._Project.passList[target].RecirculationInfo.ConcentrateValueType = QPlusLib.ValueType.Ratio;
                            _parent._Project.passList[target].RecirculationInfo.Concentrate= Q_Math.doubleParse(reNode.Attributes["value"].InnerText) * 100 ;

                        }
                        else                        //  false                       (Flow)
                        {
                            _parent._Project.passList[target].RecirculationInfo.ConcentrateValueType = QPlusLib.ValueType.Flow;
                            _parent._Project.passList[target].RecirculationInfo.Concentrate =Q_Math.doubleParse(reNode.Attributes["value"].InnerText) ;
                        }

                    }




                }
                catch  {}










                // split
                XmlNode splits = pass[i].SelectSingleNode("split");
                try
                {

                    // A split is applied only when three conditions hold: its value is positive,
                    // its type is not NO Split, and a later pass exists. With two passes, i = 1
                    // gives 2 > 2, which is false, so the last pass never splits.
                    if (Q_Math.doubleParse(splits.Attributes["value"].InnerText) > 0 && splits.Attributes["split-type"].InnerText != "NO Split" && pass.Count > i + 1)
                    {
                        _parent._Project.passList[i].PermeateSplitInfo.UsePermeateSplit = true;

                        // Only the exact text Simple Split fills the simple fields. Every other
                        // split type fills the partial fields.
                        if (splits.Attributes["split-type"].InnerText == "Simple Split")
                        {

                            if (splits.Attributes["is-ratio"].InnerText == "true")
                            {
                                _parent._Project.passList[i].PermeateSplitInfo.SimpleValueType = QPlusLib.ValueType.Ratio ;
                                _parent._Project.passList[i].PermeateSplitInfo.Simple = Q_Math.doubleParse(splits.Attributes["value"].InnerText) *100;
                            }
                            else
                            {
                                _parent._Project.passList[i].PermeateSplitInfo.SimpleValueType = QPlusLib.ValueType.Flow;
                                _parent._Project.passList[i].PermeateSplitInfo.Simple = Q_Math.doubleParse(splits.Attributes["value"].InnerText);
                            }
                        }
                        else
                            {
                            if (splits.Attributes["is-ratio"].InnerText == "true")
                            {
                                _parent._Project.passList[i].PermeateSplitInfo.PartialValueType = QPlusLib.ValueType.Ratio;
                                _parent._Project.passList[i].PermeateSplitInfo.Partial = Q_Math.doubleParse(splits.Attributes["value"].InnerText) * 100;
                            }
                            else
                            {
                                _parent._Project.passList[i].PermeateSplitInfo.PartialValueType = QPlusLib.ValueType.Flow;
                                _parent._Project.passList[i].PermeateSplitInfo.Partial = Q_Math.doubleParse(splits.Attributes["value"].InnerText);
                            }
                        }

                    }
                
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }




               // pH-Adjuster

                try
                {
                    // A target of NaN means no pH adjustment. A missing node throws, and the
                    // silent catch leaves the pass without a chemical.
                    XmlNode ph = pass[i].SelectSingleNode("pH-Adjuster");
                    if (ph["target"].InnerText != "NaN")
                    {
                        XmlNode chemical = ph.SelectSingleNode("chemical");

                        //H₂SO₄, HCl, NaOH
                        switch (chemical.Attributes["symbol"].InnerText)
                        {
                            // The symbol is matched with the subscript characters exactly as
                            // written in the file. An unlisted symbol leaves Chemical unchanged,
                            // but the target pH and useChemical are still set.
                            case "H₂SO₄":
                                _parent._Project.passList[i].Chemical.Chemical = ChemicalType.H2SO4;
                                break;
                            case "HCl":
                                _parent._Project.passList[i].Chemical.Chemical = ChemicalType.HCl;
                                break;
                            case "NaOH":
                                _parent._Project.passList[i].Chemical.Chemical = ChemicalType.NaOH;
                                break;

                        }

                        _parent._Project.passList[i].Chemical.TargetpH = Q_Math.doubleParse(ph["target"].InnerText);
                        _parent._Project.passList[i].Chemical.useChemical = true;

                    }
                
                }
                catch  {}




                // A pass without a stages element throws on the next line, outside any try block.
                XmlNode stages = pass[i].SelectSingleNode("stages");

                XmlNodeList stageList =stages.SelectNodes("stage");


                // Removes the stages left by defaultSetup, so the pass holds only the stages read
                // from the file.
                _parent._Project.passList[i].StageList.Clear ();


                
                foreach(XmlNode stage in  stageList)
                {
                    //stage
                    QPlusLib.CStage st = new CStage();
                    // int.Parse throws on a missing or non-integer vessel count, and nothing here
                    // catches the exception.
                    int noV = int.Parse(stage.Attributes["no-of-vessles"].InnerText );
                    st.NumberOfVessels= noV;
                    
                    XmlNodeList internalStages = stage.SelectNodes("internal-stage");
                    
                    // Each internal stage adds one element to this stage. It also registers one
                    // product and one test condition on the parent box.
                    foreach (XmlNode internalNode in internalStages)
                    {
                            
                        // The element node supplies the product's name, size, rejection, flow,
                        // area, spacer and test condition.
                        XmlNode elm=internalNode.SelectSingleNode("element");

                        //名前
                        products p = new products();

                        p.productsName = elm.Attributes["name"].InnerText;

                        // MembraneSize
                        p.elementSize =int.Parse (elm["MembraneSize" ].InnerText .Replace ("-inch",""));

                        // Rejection rates are fractions in the file and are stored as percents:
                        // 0.997 becomes 99.7. float.Parse and double.Parse in this block follow
                        // the current culture's number format.
                        p.rejection =float.Parse (elm["rejection"].InnerText)*100;
                        p.gpd = float.Parse(elm["gpd"].InnerText);

                        //area
                        p.ft2= float.Parse(elm["area"].InnerText);

                        //boron-rejection
                        p.boronRejection =float.Parse(elm["boron-rejection"].InnerText)*100;



                        //feed-spacer
                        p.feedSpacer= float.Parse(elm["spacer"].InnerText);

                        XmlNode testCon = elm.SelectSingleNode("test-condition");
                        //test-condition
                        //   category
                        //ph
                        //temprature
                        //pressure
                        //recovery
                        //salinity
                        editCondition ec = new editCondition();

                        // Only the exact category Seawater RO counts as seawater. Any other text
                        // gives the brackish water base and the brackish test-condition type.
                        if (testCon["category"].InnerText == "Seawater RO")
                        {
                            p.waterType = WaterType.WaterBaseSeawater;
                            ec.Type = "Seawater RO Test Conditions";
                        }
                        else
                        {
                            p.waterType = WaterType.WaterBaseBrackish;
                            ec.Type = "Brackish RO Test Conditions";
                        }
                        ec.Ph = double.Parse(testCon["pH"].InnerText);
                        ec.Temputure =  double.Parse(testCon["temprature"].InnerText);
                        ec.FeedPressure = double.Parse(testCon["pressure"].InnerText);
                        // Recovery is stored as a percent. Boron is not read from the file, so
                        // every imported condition gets 5.
                        ec.Recovery =  double.Parse(testCon["recovery"].InnerText)*100;
                        ec.TDS = double.Parse(testCon["salinity"].InnerText);
                        ec.Boron = 5;

                        // The condition is added and the edit data reloaded before
                        // getTestConditionNumber runs, so the lookup happens after the reload.
                        _parent.AddTestCondition(ec);

                        _parent.loadEditDatasFromFile();




                        // Builds the condition's display text from the parsed values in a fixed
                        // order: TDS, pressure, recovery, temperature, pH and then boron. For TDS
                        // 2000, 225 psi, recovery 15, 25 °C and pH 8, the text carries those
                        // numbers followed by Boron: 5 ppm.
                        p.testConditionString = string.Format("{0} ppm of NaCl, {1} psi ,Recovery: {2}% , {3} °C-Celsius , pH:{4}, Boron: {5} ppm"  ,
                            ec.TDS,
                             ec.FeedPressure,
                              ec.Recovery,
                               ec.Temputure,
                              ec.Ph,
                              ec.Boron
                            
                            );

                        // The product keeps the number the parent assigns to this condition.
                        p.testCondition = _parent.getTestConditionNumber(ec);

                        //Adding new product Start ======================
                        _parent.AddProduct(p);

                        // Reloads again after the product is added, so the next internal stage
                        // starts from refreshed edit data.
                        _parent.loadEditDatasFromFile();

                        //Adding new product End ======================



                        QPlusLib.CProduct prod = new CProduct();



                        // The stage element refers to the product by name and takes its length
                        // from the internal-stage attribute.
                        int length = int.Parse(internalNode.Attributes["length"].InnerText);
                        prod.Length = length;

                        prod.ProductName = elm.Attributes["name"].InnerText;
                        st.ElementList.Add(prod);


                    }
                    // The stage's pressure-drop value goes to boostPressurePSI, and its
                    // permeate-back-pressure value goes to backPressurePSI.
                    st.boostPressurePSI =  Q_Math.doubleParse(stage["pressure-drop"].InnerText);
                    st.backPressurePSI = Q_Math.doubleParse(stage["permeate-back-pressure"].InnerText);
                    
                    _parent._Project.passList[i].StageList.Add(st);

                }


            }


            // Unit elements are read by absolute path. A missing flow, temperature, pressure or
            // flux element throws out of the handler when its switch reads InnerText.
            XmlNode flow = xdoc.SelectSingleNode("velnorel-project/units/flow");
            XmlNode temprature = xdoc.SelectSingleNode("velnorel-project/units/temprature");
            XmlNode flux = xdoc.SelectSingleNode("velnorel-project/units/flux");
            XmlNode presure = xdoc.SelectSingleNode("velnorel-project/units/pressure");
            XmlNode area = xdoc.SelectSingleNode("velnorel-project/units/area");



            // Unit text must match exactly, including case and symbols. Unmatched text keeps the
            // unit set by defaultSetup.
            switch (flow.InnerText)
            {
                case "m³/h":
                    _parent._Project.nowUnit.Flow = FlowType.CMH;
                    break;
                case "m³/d":
                    _parent._Project.nowUnit.Flow = FlowType.CMD;
                    break;
                case "gpm":
                    _parent._Project.nowUnit.Flow = FlowType.GPM;
                    break;
                case "gpd":
                    _parent._Project.nowUnit.Flow = FlowType.GPD;
                    break;
                case "mld":
                    _parent._Project.nowUnit.Flow = FlowType.MLD;
                    break;



            }

            switch (temprature.InnerText )
            {
                case "°C":
                    _parent._Project.nowUnit.temperature = TempType.CELSIUS;
                    break;
                case "°F":
                    _parent._Project.nowUnit.temperature = TempType.FARANHEIT;
                    break;
            }

            switch (presure.InnerText)
            {
                case "bar":
                    _parent._Project.nowUnit.Pressure= PressureType.Bar;
                    break;
                case "psi":
                    _parent._Project.nowUnit.Pressure= PressureType.PSI;
                    break;
                case "mpa":
                    _parent._Project.nowUnit.Pressure = PressureType.MPa;
                    break;


            }
            switch (flux.InnerText)
            {
                case "gfd":
                    _parent._Project.nowUnit.Flux= FluxType.GFD;
                    break;
                case "lmh":
                    _parent._Project.nowUnit.Flux= FluxType.LMH;
                    break;
            }


          //  chargeBalance
          //All Ions = 0,
          //  All Cations = 1,
          // All Anions = 2,
          // Specified Ions = 3

            switch (xdoc.GetElementsByTagName("IonBalMethod")[0].InnerText)
            {
                // Method text that matches no case leaves the charge balance set by defaultSetup,
                // and a missing IonBalMethod element throws.
                case "All Ions":
                    _parent._Project.FeedWaterSource.ChargeBalance = ChargeBalanceType.AllIons;
                    break;
                case "All Anions" :
                    _parent._Project.FeedWaterSource.ChargeBalance = ChargeBalanceType.AllAnions;
                    break;
                case "All Cations":
                    _parent._Project.FeedWaterSource.ChargeBalance= ChargeBalanceType.AllCations;
                    break;
                case "Specified Ions":
                    _parent._Project.FeedWaterSource.ChargeBalance= ChargeBalanceType.SpecifiedIons;


                    // With specified ions, each ionsToBalance element's symbol attribute sets one
                    // flag. Only Na, Mg, Ca, Cl and SO4 have flags, and they are only ever set to
                    // true.
                    XmlNodeList customCharge = xdoc.GetElementsByTagName("ionsToBalance");

                    foreach (XmlNode sty in customCharge)
                    {

                        // Na, Ca, Mg, Cl, SO4
                        switch (sty.Attributes["symbol"].Value.ToString())
                        {
                            case "Na":
                                _parent._Project.FeedWaterSource.SpecifiedIons_Sodium = true;
                                break;

                            case "Mg":
                                _parent._Project.FeedWaterSource.SpecifiedIons_Magnesium = true;
                                break;

                            case "Ca":
                                _parent._Project.FeedWaterSource.SpecifiedIons_Calcium = true;
                                break;

                            case "Cl":
                                _parent._Project.FeedWaterSource.SpecifiedIons_Chloride = true;
                                break;

                            case "SO4":
                                _parent._Project.FeedWaterSource.SpecifiedIons_Sulfate = true;
                                break;

                        }


                    }

                    break;

            }

            // Runs last, once the water type has its name, number and full ion list.
            _parent.addWaterTypeIfNotExist();

        }


        /// <summary>
        /// Maps an ion symbol to a display name that ends with the symbol in parentheses. Unlisted
        /// symbols give an empty string.
        /// </summary>
        private string getIonFullName(string ionName)
        {

            string returnvalue = string.Empty;

            //NH4, Na, K, Mg, Ca, Sr, Ba, F, Cl, SO4, NO3, CO3, HCO3, B, Br, SiO2, Fe, PO4, TDS

            switch (ionName)
            {

                case "NH4":
                    returnvalue = "Ammonium(NH4)"; ;
                    break;

                case "Na":
                    returnvalue = "Sodium(Na)" ;
                    break;

                case "K":
                    returnvalue = "Potassium(K)" ;
                    break;

                case "Mg":
                    returnvalue = "Magnesium(Mg)" ;
                    break;

                case "Ca":
                    returnvalue = "Calcium(Ca)" ;
                    break;

                case "Sr":
                    returnvalue= "Strontium(Sr)" ;
                    break;

                case "Ba":
                    returnvalue= "Barium(Ba)";
                    break;

                case "F":
                    returnvalue = "Fluoride(F)";
                    break;

                case "Cl":
                    returnvalue = "Chloride(Cl)";
                    break;

                case "SO4":
                    returnvalue = "Sulfate(SO4)";
                    break;


                case "NO3":
                    returnvalue = "Nitrate(NO3)";
                    break;

                case "CO3":
                    returnvalue = "Carbonate(CO3)";
                    break;

                case "HCO3":
                    returnvalue = "Bicarbonate(HCO3)";
                    break;

                case "B":
                    returnvalue = "Boron(B)";
                    break;

                case "Br":
                    returnvalue = "Bromide(Br)";
                    break;

                case "SiO2":
                    returnvalue = "Silica(SiO2)";
                    break;


                case "Fe":
                    returnvalue = "Ferrous(Fe)";
                    break;

                case "PO4":
                    returnvalue = "Phosphate(PO4)";
                    break;


                case "TDS":
                    returnvalue = "TDS(TDS)";
                    break;

            }
            return returnvalue;

        }




        private void ucMenu_File_Load(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// The project box returned here is not stored, whereas the import keeps it in _parent.
        /// </summary>
        private void btnNewProject_Click(object sender, EventArgs e)
        {
            _frmMain.addNewProject();
            
        }

        private void lblOpen_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clicking either the case-as picture or its caption runs the same main-form command.
        /// </summary>
        private void btnCaseAs_Click(object sender, EventArgs e)
        {
            _frmMain.CaseAs();
        }

        private void btnCaseAs_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblCaseAs);
        }

        private void btnCaseAs_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblCaseAs);
        }

        private void btnNewProject_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblNewProject);
        }

        private void btnNewProject_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblNewProject);
        }

        private void lblCaseAs_Click(object sender, EventArgs e)
        {
            _frmMain.CaseAs();
        }

        private void lblLoadOldVersionFile_Click(object sender, EventArgs e)
        {

        }

        private void lblNewProject_Click(object sender, EventArgs e)
        {

        }

        private void pictureEdit1_EditValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clicking the Reset caption starts the helper executable from the startup folder at once,
        /// with no prompt, and the application keeps running. A failure to start it is not caught
        /// here.
        /// </summary>
        private void label1_Click(object sender, EventArgs e)
        {
            string exePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "setToOrigin.exe");
            System.Diagnostics.Process.Start(exePath);
        }

        /// <summary>
        /// Clicking the Reset picture asks for confirmation first. On Yes it starts the same helper
        /// and then exits the application; on No nothing happens.
        /// </summary>
        private void pictureEdit1_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Do you want to initialize the system?\nThis will clear out all the stored settings.", "Warning", MessageBoxButtons.YesNo);

            if (result == DialogResult.Yes)
            {
                string exePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "setToOrigin.exe");
                try
                {
                    System.Diagnostics.Process.Start(exePath);
                    // Exit runs only if Start returned normally, so if the helper cannot be
                    // started the error is shown and the application stays open.
                    System.Windows.Forms.Application.Exit();
                }
                catch (Exception ex) { System.Windows.Forms.MessageBox.Show(ex.Message); }

            }
            else
            {

            }



        }

        /// <summary>
        /// The Reset picture's hover handling matches the picture buttons, tinting lblReset.
        /// </summary>
        private void pictureEdit1_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblReset);

        }

        private void pictureEdit1_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblReset);
        }
    }
}
