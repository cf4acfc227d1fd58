/*
 * A serializable class with an int No, a String Name and three double auto-properties, which
 * default to 0, null and 0.0.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace QPlusLib
{
    [Serializable]
    public class waterSource
    {
        public int No { get; set; }
        public String Name { get; set; }

        public double SDI { get; set; }
        public double FlowLoss { get; set; }

        public double SaltPassageIncrease { get; set; }
    }
}
