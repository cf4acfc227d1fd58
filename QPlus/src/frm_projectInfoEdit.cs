using QPlusLib;

namespace QPlus
{
    /// <summary>Name, case, customer and designer of the project.</summary>
    public class frm_projectInfoEdit : frmFieldDialog
    {
        Project _project;

        internal void updateProjectInfo(ref Project project)
        {
            _project = project;
            updateProjectInfo();
        }

        // The project box hands its project in by ref on every update; until then its own one.
        protected override Project EditedProject => _project ?? _parent._Project;

        protected override bool canEdit => _project != null || _parent != null;

        protected override void addFields()
        {
            Project p = EditedProject;
            addText("ProjectName", "Project name", p.ProjectName, v => p.ProjectName = v);
            addText("ProjectCase", "Case", p.ProjectCase, v => p.ProjectCase = v);
            addText("CustomerName", "Customer", p.customerName, v => p.customerName = v);
            addText("DesignedBy", "Designed by", p.designedBy, v => p.designedBy = v);
            addInfo("Created", p.createDate.ToString("yyyy-MM-dd"));
        }
    }
}
