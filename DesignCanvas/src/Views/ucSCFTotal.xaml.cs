/*
 * Displays the project's total specific energy consumption with a unit suffix that follows the
 * flow unit, and localizes its caption from a language file beside the executable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using System.Diagnostics;
using System.IO;
using System.Xml;

using QPlusLib;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucScfTotal.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucSCFTotal : UserControl
    {
        Project _p;
        ucWPFCanvas _canvas;
        public ucSCFTotal()
        {
            InitializeComponent();

            XmlDocument _doc = new XmlDocument();

            string _langPath = getMainPath() + "\\lang\\default\\MainPage.xml";
            // With no language file, the caption keeps its existing text.
            if(File.Exists(_langPath))
            {
                _doc.Load(_langPath);
                XmlNode _node = _doc.SelectSingleNode("lanStrings/lang");

                LanguageSupporter.changeText(lblSEC, _node, "Main_Diagram_Total_SpecificEnergyConsumption");
            }
        }

        private string getMainPath()
        {
            return System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
        }

        internal void setProject(ref Project project)
        {
            _p = project;
            // Any failure while reading the project is swallowed, leaving the label as it was.
            try
            {
                // Gallon-based flow units show the total multiplied by a fixed factor and labelled
                // kwh/Kgal; every other unit shows the raw total as kwh/m3, and both are rounded
                // to two decimals.
                if (_p.nowUnit.Flow == FlowType.gpd || _p.nowUnit.Flow == FlowType.gpm)
                {
                    label_SEC.Content = Math.Round((_p.energyEfficiency.TotalEnergy_kwh * 3.785011355034065), 2) + " kwh/Kgal";
                }
                    
                else
                    label_SEC.Content = Math.Round(_p.energyEfficiency.TotalEnergy_kwh, 2) + " kwh/m3";
            }
            catch
            {
            }
        }

        internal void setCanvas(ucWPFCanvas cv)
        {
            _canvas = cv;
        }
    }
}
