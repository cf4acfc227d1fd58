/*
 * Pump panel for one pass. It shows feed flow, feed pressure and specific energy in the project's
 * current units, with captions localized at construction. The pass number comes from the control's
 * Name, and the pressure and energy values come from the exported results list.
 */
using QPlusLib;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucPump.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucPump : UserControl
    {
        Project _p;
        public ucPump()
        {
            InitializeComponent();

            XmlDocument mainDoc = new XmlDocument();
            string mainLanguagePath = getMainPath() + @"\lang\default\MainPage.xml";
            if (File.Exists(mainLanguagePath))
            {
                mainDoc.Load(mainLanguagePath);
                XmlNode mainLanguageNode = mainDoc.SelectSingleNode("lanStrings/lang");
                LanguageSupporter.changeText(lblFeed, mainLanguageNode, "Main_Diagram_1stPass_FeedFlow");
                LanguageSupporter.changeText(lblPressure, mainLanguageNode, "Main_Diagram_1stPass_Pressure");
                LanguageSupporter.changeText(lblSEC, mainLanguageNode, "Main_Diagram_1stPass_SpecificEnergyConsumption");
            }
        }
        private String getMainPath()
        {
            return Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
        }
        internal void setProject(ref Project project)
        {
            _p = project;
            // Name must contain an underscore followed by a 1-based number, so "pump_2" gives pass
            // index 1. Any other form throws here.
            int passIndex = int.Parse(this.Name.Split('_')[1])-1;
            label_FeedFlow.Content = Math.Round(Q_Conversion.flowChangeForPrint(_p.passList[passIndex].FeedFlow, _p.nowUnit.Flow, false), 2) + " " + Q_Conversion.flowConvert(_p.nowUnit.Flow);

            // For the first pass with no ERD, the flow label shows the pass's permeate flow in
            // place of its feed flow.
            if (passIndex == 0 && _p.ERD.type == ERDType.None)
            {
                label_FeedFlow.Content = Math.Round(Q_Conversion.flowChangeForPrint(_p.passList[passIndex].PermeateFlow, _p.nowUnit.Flow, false), 2) + " " + Q_Conversion.flowConvert(_p.nowUnit.Flow);
            }
  
            // Results may be missing for this pass. The empty catch then leaves the pressure label
            // with its previous content.
            try
            {
                label_Pressure.Content = Math.Round(Q_Conversion.pressureChangeForPrint(_p.passExportList[passIndex].FeedPressure_psi, _p.nowUnit.Pressure, false), 2) + " " + _p.nowUnit.Pressure.ToString();
            }
            catch 
            {
            }
            try
            {
                // With gpd or gpm units, the kWh per m3 value is multiplied by the factor and
                // shown per Kgal, e.g. 1.0 kwh/m3 → 3.79 kwh/Kgal.
                if (_p.nowUnit.Flow == FlowType.gpd || _p.nowUnit.Flow == FlowType.gpm)
                    label_SEC.Content = Math.Round(_p.passExportList[passIndex].SpecificEnergy_kwh * 3.785011355034065d, 2) + " kwh/Kgal";
                else
                    label_SEC.Content = Math.Round(_p.passExportList[passIndex].SpecificEnergy_kwh, 2) + " kwh/m3";
            }
            catch 
            {
            }
        }
    }
}
