using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Energy recovery device of the project: its type and parameters (pressures in the project's
    /// unit), and the high-pressure pump efficiency.
    /// </summary>
    public class frm_ERD : frmFieldDialog
    {
        protected override void addFields()
        {
            Project p = EditedProject;
            CEnergyRecoveryDevice erd = p.ERD;
            PressureType u = p.nowUnit.Pressure;
            addNumber("PumpEfficiency", "Pump efficiency (%)", p.energyEfficiency.PumpEfficiency, v => p.energyEfficiency.PumpEfficiency = v);
            addChoice("ERDType", "ERD type", erd.type, v => erd.type = v);
            addNumber("HPDifferential", "Isobaric HP differential (" + u + ")", Q_Conversion.pressureChangeForPrint(erd.isobaric_HPDifferential, u), v => erd.isobaric_HPDifferential = Q_Conversion.pressureChangeForSave(v, u));
            addNumber("VolumetricMixing", "Isobaric volumetric mixing (%)", erd.isobaric_VolumetricMixing, v => erd.isobaric_VolumetricMixing = v);
            addNumber("Leakage", "Isobaric leakage (%)", erd.isobaric_Leakage, v => erd.isobaric_Leakage = v);
            addNumber("ExhaustPressure", "Turbocharger exhaust pressure (" + u + ")", Q_Conversion.pressureChangeForPrint(erd.turboCharger_ExhaustPressure, u), v => erd.turboCharger_ExhaustPressure = Q_Conversion.pressureChangeForSave(v, u));
            addNumber("TurboEfficiency", "Turbocharger efficiency (%)", erd.turboCharger_TurboEfficiency, v => erd.turboCharger_TurboEfficiency = v);
        }
    }
}
