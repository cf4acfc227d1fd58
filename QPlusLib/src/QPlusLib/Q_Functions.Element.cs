/*
 * Provides a clamp that turns negative doubles into zero, and an element routine that creates an
 * ElementContext and records the given element number on it.
 */
namespace QPlusLib
{
    public static partial class Q_Functions
    {
        //Set values that would go under zero to zero
        public static double SetMinusToZero(double value)
        {
            // NaN and negative zero both fail this test, so they are returned unchanged.
            if(value < 0) { return 0; }
            return value;
        }
        public static void Element(ref double Area, ref double Spacer, ref double Leaf_Length,
    ref double No_leaves, ref double hd, ref double A, ref double B, ref double B_boricacid, ref double Pre_factor_psid,
     ref double Power_factor_psid, ref double SC, ref double B_Fe, ref double B_PO4, ref double B_SiO2, ref double ElementNoReturn, double T, double FF, double PF, double ElementNO)
        {
            ElementContext context = new ElementContext();
            context.ElementNO = ElementNO;
        }




    }

}
