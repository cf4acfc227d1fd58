/*
 * Serializable row of settable properties for one test condition: number, type and name, plus TDS,
 * feed pressure, recovery, temperature, pH and boron.
 */
using System;
using System.Windows.Forms;

namespace QPlusLib
{
    [Serializable]
    public class editCondition
    {
        public int No { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public double TDS { get; set; }
        public double FeedPressure { get; set; }
        public double Recovery { get; set; }
        public double Temputure { get; set; }
        public double Ph { get; set; }
        public double Boron { get; set; }
    }
}
