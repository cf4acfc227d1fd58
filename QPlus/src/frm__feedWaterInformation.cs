using System.Linq;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Feed water of the project: the water source (from the water source list, whose SDI, flow
    /// loss and salt passage it takes), the water type, and the ion analysis it holds (ppm; the wizard's ion step edits it).
    /// </summary>
    public class frm__feedWaterInformation : frmFieldDialog
    {
        internal void updateProjectInfo(bool refresh) { updateProjectInfo(); }

        protected override void addFields()
        {
            Project p = EditedProject;
            CFeedWaterSource fw = p.FeedWaterSource;
            addList("WaterSource", "Water source", p.editWaterSourceList.Select(x => x.Name), fw.WaterSource.Name,
                v => fw.WaterSource = p.editWaterSourceList.First(x => x.Name == v));
            addText("WaterType", "Water type", fw.WaterType.Name, v => fw.WaterType.Name = v);
            addInfo("TDS (mg/l)", fw.TotalDissolvedSolid.ToString("0.##"));
            addInfo("Charge balance", fw.ChargeBalance.ToString());
            foreach (CFeedWaterIon ion in fw.WaterType.IonList)
                addInfo(ion.ionType + " (ppm / balanced)", ion.ppm.ToString("0.###") + " / " + ion.BalancedPPM.ToString("0.###"));
        }
    }
}
