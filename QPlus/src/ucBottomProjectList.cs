/*
 * Shows a strip of project labels, one per added project, and tracks which label is selected and
 * whether close buttons show. addProject creates and selects a label, setFocusFile and
 * changeFileInfo find labels by full file path, and removeProject deletes one. After each add or
 * remove, setOneProjectCheck hides the close button when only one label remains. Every child
 * control is cast to ucProjectLabel, so no other control type may be added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Drawing;

using System.Windows.Forms;

namespace QPlus
{
    public class ucBottomProjectList : UserControl
    {
        /// <summary>
        /// Passed to each new label, so setParent should be called before any project is added.
        /// </summary>
        private frmMain _frmMain;
        private IContainer components = null;
        public ucBottomProjectList()
        {
            InitializeComponent();
            this.BackColor = Color.FromArgb(255, 236, 236, 236);
        }

        internal void setParent(frmMain p)
        {
            _frmMain = p;
        }

        internal void updateProjectList(List<ucProjectBox> _projectBoxList)
        {
            
        }
        internal void addProject(ucProjectBox projectbox)
		{
            ucProjectLabel lbl = new ucProjectLabel();
            lbl.setProjecTInfo(projectbox._Project.ProjectName, projectbox._Project.fileName);
            lbl.Dock = DockStyle.Left;
            this.Controls.Add(lbl);
            // Docking works from the back of the z-order to the front, so bringing the new label
            // to the front places it right of the earlier labels.
            lbl.BringToFront();
            lbl.setParent(_frmMain);
            selectProject(lbl);
            setOneProjectCheck();

            
        }

        private void selectProject(ucProjectLabel lbl)
        {
            // Clears every selection first, so only the new label ends up selected.
            foreach(ucProjectLabel _lbl in this.Controls)
            {
                _lbl.deselect();
            }

            lbl.select();
        }

        private void Lbl_Click(object sender, EventArgs e)
        {
            
        }

        internal void setFocusFile(string fileName)
        {
            foreach (ucProjectLabel _lbl in this.Controls)
            {
                // The paths are compared as exact strings: each label with a matching path is
                // selected and every other label is deselected.
                if(_lbl.fullFilePath == fileName)
                {
                    _lbl.select();
                }
                else
                {
                    _lbl.deselect();
                }
            }

            
        }

        internal void changeFileInfo(string oldPath, string newPath)
        {
            foreach(ucProjectLabel lbl in this.Controls)
            {
                if(lbl.fullFilePath == oldPath)
                {
                    lbl.fullFilePath = newPath;
                    lbl.changeFilePath(newPath);
                }
            }
        }

        internal void removeProject(string fullFilePath)
        {
            // With a single child the remove is refused, so at least one label always stays.
            if(this.Controls.Count == 1)
            {
                MessageBox.Show("cannot remove this");
                return;
            }


            ucProjectLabel removeLabel = new ucProjectLabel();
            // If several labels share the path, the last match in the collection is the one
            // removed.
            foreach(ucProjectLabel lb in this.Controls)
            {
                if(lb.fullFilePath == fullFilePath)
                {
                    removeLabel = lb;
                }
            }

            this.Controls.Remove(removeLabel);
            removeLabel = null;
            setOneProjectCheck();
            return;

        }

        private void setOneProjectCheck()
        {
            // With one label its close button is hidden; with two or more every label shows one,
            // and with none nothing changes.
            if(this.Controls.Count == 1)
            {
                ((ucProjectLabel)this.Controls[0]).setHideCloseButton();
            }
            else
            {
                foreach(ucProjectLabel lbl in this.Controls)
                {
                    lbl.setShowCloseButton();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucBottomProjectList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ucBottomProjectList";
            this.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.Size = new System.Drawing.Size(1120, 40);
            this.ResumeLayout(false);
            
        }

        
    }
}
