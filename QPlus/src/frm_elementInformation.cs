using System.Linq;
using System.Text.RegularExpressions;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// The membrane array of one stage (the diagram's "passP_stageS", both counted from 0): the
    /// number of pressure vessels, its boost and permeate back pressure (stored in psi) and, per
    /// element row, the product and elements per vessel.
    /// </summary>
    public class frm_elementInformation : frmFieldDialog
    {
        protected override void addFields()
        {
            Project p = EditedProject;
            Match m = Regex.Match(_name, @"pass(\d+)_stage(\d+)");
            int pass = m.Success ? int.Parse(m.Groups[1].Value) : 0;
            int stage = m.Success ? int.Parse(m.Groups[2].Value) : 0;
            CStage s = p.passList[pass].StageList[stage];
            addInfo("Stage", "Pass " + (pass + 1) + " stage " + (stage + 1));
            addNumber("NumberOfVessels", "Pressure vessels", s.NumberOfVessels, v => s.NumberOfVessels = (int)v);
            PressureType u = p.nowUnit.Pressure;
            addNumber("BoostPressure", "Boost pressure (" + u + ")", Q_Conversion.pressureChangeForPrint(s.boostPressurePSI, u), v => s.boostPressurePSI = Q_Conversion.pressureChangeForSave(v, u));
            addNumber("BackPressure", "Permeate back pressure (" + u + ")", Q_Conversion.pressureChangeForPrint(s.backPressurePSI, u), v => s.backPressurePSI = Q_Conversion.pressureChangeForSave(v, u));
            for (int i = 0; i < s.ElementList.Count; i++)
            {
                CProduct e = s.ElementList[i];
                addList("Product_" + i, "Product", p.editProductList.Select(x => x.productsName), e.ProductName, v => setProduct(e, p.editProductList.First(x => x.productsName == v)));
                addNumber("Length_" + i, "Elements per vessel", e.Length, v => e.Length = (int)v);
            }
        }

        /// <summary>Takes the element's data from the product list entry.</summary>
        static void setProduct(CProduct e, products product)
        {
            e.ProductName = product.productsName;
            e.ProductNumebr = product.No;
            e.ElementSize = product.elementSize;
            e.FeedSpacerThickness_mils = product.feedSpacer;
            e.Rejection_percent = product.rejection;
            e.BoronRejection_percent = product.boronRejection;
        }
    }
}
