using System;

namespace QPlusLib
{
    /// <summary>
    /// Recirculation of a pass: permeate and concentrate returned to the feed of targetPassNumber,
    /// each as percent or flow (ValueType), before or after the pump.
    /// </summary>
    [Serializable]
    public class CRecirculation
    {
        public bool UseRecirculation;
        public double Permeate;
        public ValueType PermeateValueType;
        public double Concentrate;
        public ValueType ConcentrateValueType;
        public int targetPassNumber;
        public beforeAfterPump pumpBeforeAfter;
        public FlowType FlowType;

        public bool ChkRecirculation;
        public bool ChkConstant;
        public bool ChkConstantMax;
        public double Recirculation;
        public double ConstantValue;
        public double ConstantMaxValue;
        public double BalanceFlow;
        public double Stages;
        public double IdealValue;
        public bool rdn0_design, rdn0_set, rdn1_design, rdn1_set;
    }
}
