using System.Windows.Forms;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Units the project shows its values in (they are stored in fixed units: gpd, psi, Celsius).
    /// </summary>
    public class frmUnitcs : frmFieldDialog
    {
        internal Control _opener;

        internal void SetLanguageAndParent(frmMain languageParent, ucProjectBox parent, Control opener)
        {
            setLanguageParent(languageParent);
            setParent(parent);
            _opener = opener;
            updateProjectInfo();
        }

        protected override void addFields()
        {
            CUnit u = EditedProject.nowUnit;
            addChoice("Flow", "Flow", u.Flow, v => u.Flow = v);
            addChoice("Pressure", "Pressure", u.Pressure, v => u.Pressure = v);
            addChoice("Temperature", "Temperature", u.temperature, v => u.temperature = v);
            addChoice("Flux", "Flux", u.Flux, v => u.Flux = v);
        }
    }
}
