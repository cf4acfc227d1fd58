/*
 * Builds the one-line feed water summary shown in a speech bubble. The constructor loads a
 * localized title from a language XML file beside the executable. setProject, which must be called
 * before the label shows data, ion-balances a JSON deep copy of the project and sums the balanced
 * ion concentrations. It then formats that sum together with pH and temperature in the project's
 * current unit. A left click on the label reports the display scale factor.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using QPlusLib;
using System.Windows.Media;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucFeedWater_speechBubble.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucFeedWater_speechBubble : UserControl
    {
        ucWPFCanvas _canvas;
        Project _project;
        /// <summary>
        /// Default title kept when the language file is absent; the constructor overwrites it when
        /// the file exists.
        /// </summary>
        string _feedWaterString = "Feed water:";
        public ucFeedWater_speechBubble()
        {
            InitializeComponent();
            
            XmlDocument mainDoc = new XmlDocument();
            // The path is built from the executable's folder, not the working directory, so it
            // resolves the same way however the program is launched.
            string mainLanguagePath = getMainPath() + @"\lang\default\MainPage.xml";
            if (File.Exists(mainLanguagePath))
            {
                mainDoc.Load(mainLanguagePath);
                // The lookup takes the first lanStrings/lang node. The node and the attribute are
                // read without null checks, so a file that lacks either makes the constructor
                // throw.
                XmlNode mainLanguageNode = mainDoc.SelectSingleNode("lanStrings/lang");
                _feedWaterString = mainLanguageNode.Attributes["Main_DesignCondition_FeedWaterInfo_Title"].Value.ToString();

            }
        }
        private String getMainPath()
        {
            return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
        }
        internal void setProject(ref Project project)
        {
            _project = project;

            // DesignCondition.temperature is read as Celsius and only converted when the unit is
            // °F, rounded to two decimals (25 → 77 °F).
            double temperature = 0;
            if (_project.nowUnit.temperature == TempType.C)
                temperature = Math.Round(_project.DesignCondition.temperature, 2);
            else
                temperature = Math.Round(Q_Conversion.CtoF(_project.DesignCondition.temperature), 2);

            string temperatureUnit = String.Empty;
            if (_project.nowUnit.temperature == TempType.C)
                temperatureUnit = "°C";
            else
                temperatureUnit = "°F";

            double tds = SumTDS(_project.FeedWaterSource.WaterType);

            // The ion balance receives its project by ref, so any change it makes lands on this
            // copy and not on the shared project the bubble was given.
            Project feedwaterProject = DesignCanvas.Views.ucFeedWater_speechBubble.DeepCopy(_project);
            QCalculate qCalculate = new QCalculate();
            qCalculate.startIonbanceCalculate(ref feedwaterProject, 0);

            // Salt content is the sum of the 16 balanced ion concentrations, e.g. Na 10000 + Cl
            // 20000 + the rest 5000.456 gives 35000.456.
            double saltContent = feedwaterProject.BalancedPPM.NH4 + 
                feedwaterProject.BalancedPPM.Na + 
                feedwaterProject.BalancedPPM.K + 
                feedwaterProject.BalancedPPM.Mg + 
                feedwaterProject.BalancedPPM.Ca + 
                feedwaterProject.BalancedPPM.Sr + 
                feedwaterProject.BalancedPPM.Ba + 
                feedwaterProject.BalancedPPM.F + 
                feedwaterProject.BalancedPPM.Cl + 
                feedwaterProject.BalancedPPM.SO4 + 
                feedwaterProject.BalancedPPM.NO3 + 
                feedwaterProject.BalancedPPM.CO3 + 
                feedwaterProject.BalancedPPM.HCO3 + 
                feedwaterProject.BalancedPPM.B + 
                feedwaterProject.BalancedPPM.Br + 
                feedwaterProject.BalancedPPM.SiO2;

            List<string> balancedIonLines = new List<string>();
            balancedIonLines.Add("NH4:" + feedwaterProject.BalancedPPM.NH4);
            balancedIonLines.Add("Na:" + feedwaterProject.BalancedPPM.Na);
            balancedIonLines.Add("K:" + feedwaterProject.BalancedPPM.K);
            balancedIonLines.Add("Mg:" + feedwaterProject.BalancedPPM.Mg);
            balancedIonLines.Add("Ca:" + feedwaterProject.BalancedPPM.Ca);
            balancedIonLines.Add("Sr:" + feedwaterProject.BalancedPPM.Sr);
            balancedIonLines.Add("Ba:" + feedwaterProject.BalancedPPM.Ba);
            balancedIonLines.Add("F:" + feedwaterProject.BalancedPPM.F);
            balancedIonLines.Add("Cl:" + feedwaterProject.BalancedPPM.Cl);
            balancedIonLines.Add("SO4:" + feedwaterProject.BalancedPPM.SO4);
            balancedIonLines.Add("NO3:" + feedwaterProject.BalancedPPM.NO3);
            balancedIonLines.Add("CO3:" + feedwaterProject.BalancedPPM.CO3);
            balancedIonLines.Add("HCO3:" + feedwaterProject.BalancedPPM.HCO3);
            balancedIonLines.Add("B:" + feedwaterProject.BalancedPPM.B);
            balancedIonLines.Add("Br:" + feedwaterProject.BalancedPPM.Br);
            balancedIonLines.Add("SiO2:" + feedwaterProject.BalancedPPM.SiO2);
            
            // {5} puts the title first. With the sum above, pH 7.5 and 25 °C, the text is
            // "<title>: 35000.46 mg/L, pH 7.5, 25 °C". "0.##" drops trailing zeros, and pH is
            // shown unrounded.
            label1.Content = string.Format("{5}: {0} {1}, pH {2}, {3} {4}",
               (saltContent).ToString("0.##"), "mg/L", _project.DesignCondition.ph.ToString(), temperature.ToString(), temperatureUnit, _feedWaterString);
        }
        /// <summary>
        /// The copy is a Json.NET round trip, so only members Json.NET serializes are carried over,
        /// and T must be deserializable by it.
        /// </summary>
        public static T DeepCopy<T>(T other)
        {
            using (var ms = new MemoryStream())
            {
                string json = JsonConvert.SerializeObject(other);
                return JsonConvert.DeserializeObject<T>(json);
            }
        }
        /// <summary>
        /// Sums the raw feed-water ppm of the same 16 ions used for the balanced sum and writes
        /// each value to the console first.
        /// </summary>
        private double SumTDS(QPlusLib.waterType CB2)
        {
            Console.WriteLine("NH4:" + CB2.NH4.ppm);
            Console.WriteLine("Na:" + CB2.Na.ppm);
            Console.WriteLine("K:" + CB2.K.ppm);
            Console.WriteLine("Mg:" + CB2.Mg.ppm);
            Console.WriteLine("Ca:" + CB2.Ca.ppm);
            Console.WriteLine("Sr:" + CB2.Sr.ppm);
            Console.WriteLine("Ba:" + CB2.Ba.ppm);
            Console.WriteLine("F:" + CB2.F.ppm);
            Console.WriteLine("Cl:" + CB2.Cl.ppm);
            Console.WriteLine("SO4:" + CB2.SO4.ppm);
            Console.WriteLine("NO3:" + CB2.NO3.ppm);
            Console.WriteLine("Br:" + CB2.Br.ppm);
            Console.WriteLine("CO3:" + CB2.CO3.ppm);
            Console.WriteLine("HCO3:" + CB2.HCO3.ppm);
            Console.WriteLine("B:" + CB2.B.ppm);
            Console.WriteLine("SiO2:" + CB2.SiO2.ppm);
            return CB2.NH4.ppm + CB2.Na.ppm + CB2.K.ppm + CB2.Mg.ppm + CB2.Ca.ppm + CB2.Sr.ppm + CB2.Ba.ppm + CB2.F.ppm + CB2.Cl.ppm + CB2.SO4.ppm +
                        CB2.NO3.ppm + CB2.Br.ppm + CB2.CO3.ppm + CB2.HCO3.ppm + CB2.B.ppm + CB2.SiO2.ppm;
        }

        internal void setCanvas(ucWPFCanvas cv)
        {
            _canvas = cv;
        }

        private void label1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // M11 of the device transform is the horizontal DPI scale, e.g. 1.25 at 120 DPI.
                // FromVisual returns null when the control is not in a presentation source, and
                // the resulting exception's message is shown instead.
                double scale = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice.M11; //Scale
                MessageBox.Show(scale.ToString());
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
