using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Iteration settings of the first pass's recirculation and the element solver's pass count
    /// (admin version only: the Design Tool menu hides its button otherwise).
    /// </summary>
    public class frmRecirculationIterations : frmFieldDialog
    {
        protected override void addFields()
        {
            Project p = EditedProject;
            CRecirculation r = p.passList[0].RecirculationInfo;
            addNumber("Iterations", "Solver iterations", p.DesignCondition.noOfKIterations, v => p.DesignCondition.noOfKIterations = (int)v);
            addCheck("ChkRecirculation", "Iterate recirculation", r.ChkRecirculation, v => r.ChkRecirculation = v);
            addNumber("Recirculation", "Recirculation", r.Recirculation, v => r.Recirculation = v);
            addCheck("ChkConstant", "Constant", r.ChkConstant, v => r.ChkConstant = v);
            addNumber("ConstantValue", "Constant value", r.ConstantValue, v => r.ConstantValue = v);
            addCheck("ChkConstantMax", "Constant maximum", r.ChkConstantMax, v => r.ChkConstantMax = v);
            addNumber("ConstantMaxValue", "Constant maximum value", r.ConstantMaxValue, v => r.ConstantMaxValue = v);
        }
    }
}
