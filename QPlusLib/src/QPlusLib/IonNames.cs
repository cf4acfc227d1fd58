/*
 * Loads localized ion display names from an XML file into one string field per code and returns
 * them by code. LoadFile must run before either lookup, or every field stays null. It reads the
 * first lanStrings/lang element and copies 18 attributes into the fields. The two GetIonName
 * overloads map a code, given as text or as IonType, to the loaded text. They differ in which
 * codes they cover and in what they return when nothing matches.
 */
using System;
using System.Xml;

namespace QPlusLib
{
    public class IonNames
    {
        public string NH4;
        public string Na;
        public string K;
        public string Mg;
        public string Ca;
        public string Sr;
        public string Ba;
        public string F;
        public string Cl;
        public string SO4;
        public string NO3;
        public string CO3;
        public string HCO3;
        public string B;
        public string Br;
        public string SiO2;
        public string TDS;
        public string CO2;

        /// <summary>
        /// Each of the 18 attributes must be present. A missing attribute makes the indexer return
        /// null and .Value throw, and a missing lang element leaves xn null. In both cases the load
        /// stops at the first gap and leaves the fields read before it already set.
        /// </summary>
        public void LoadFile(string ionNameFile)
        {
            XmlDocument xd = new XmlDocument();

            xd.Load(ionNameFile);
            // SelectSingleNode takes only the first lang element under lanStrings, so a file
            // listing several languages yields the first one.
            XmlNode xn = xd.SelectSingleNode("lanStrings/lang");

            NH4 = xn.Attributes["NH4"].Value.ToString();
            Na = xn.Attributes["Na"].Value.ToString();
            K = xn.Attributes["K"].Value.ToString();
            Mg = xn.Attributes["Mg"].Value.ToString();
            Ca = xn.Attributes["Ca"].Value.ToString();
            Sr = xn.Attributes["Sr"].Value.ToString();
            Ba = xn.Attributes["Ba"].Value.ToString();

            F = xn.Attributes["F"].Value.ToString();
            Cl = xn.Attributes["Cl"].Value.ToString();
            SO4 = xn.Attributes["SO4"].Value.ToString();

            NO3 = xn.Attributes["NO3"].Value.ToString();
            CO3 = xn.Attributes["CO3"].Value.ToString();
            HCO3 = xn.Attributes["HCO3"].Value.ToString();
            B = xn.Attributes["B"].Value.ToString();
            Br = xn.Attributes["Br"].Value.ToString();
            SiO2 = xn.Attributes["SiO2"].Value.ToString();
            TDS = xn.Attributes["TDS"].Value.ToString();
            CO2 = xn.Attributes["CO2"].Value.ToString();
        }

        //FeedWater tankに表示するIonNameを取得する
        public string GetIonName(string Ion)
        {
            //IonNameを代入するnewString
            string newString = string.Empty;
            // Covers all 18 codes, including TDS and CO2, matched case-sensitively. An unknown
            // code such as "Add1" matches no case and returns an empty string, not the "XXXX" that
            // the IonType overload gives.
            switch (Ion)
            {
                case "NH4":
                    newString = this.NH4;
                    break;
                case "Na":
                    newString = this.Na;
                    break;
                case "K":
                    newString = this.K;
                    break;
                case "Mg":
                    newString = this.Mg;
                    break;
                case "Ca":
                    newString = this.Ca;
                    break;
                case "Sr":
                    newString = this.Sr;
                    break;
                case "Ba":
                    newString = this.Ba;
                    break;

                case "F":
                    newString = this.F;
                    break;
                case "Cl":
                    newString = this.Cl;
                    break;
                case "SO4":
                    newString = this.SO4;
                    break;

                case "NO3":
                    newString = this.NO3;
                    break;
                case "CO3":
                    newString = this.CO3;
                    break;
                case "HCO3":
                    newString = this.HCO3;
                    break;
                case "B":
                    newString = this.B;
                    break;
                case "Br":
                    newString = this.Br;
                    break;
                case "SiO2":
                    newString = this.SiO2;
                    break;
                case "TDS":
                    newString = this.TDS;
                    break;
                case "CO2":
                    newString = this.CO2;
                    break;
            }
            return newString;
        }

        //FeedWater tankに表示するIonNameを取得する
        public string GetIonName(IonType type)
        {
            //IonNameを代入するnewString
            String newString = String.Empty;
            // Has 16 cases and none for TDS or CO2, so IonType.TDS leaves newString empty and the
            // check below turns it into "XXXX". The same happens when LoadFile read an empty
            // attribute: Br="" gives "XXXX" for IonType.Br.
            switch (type)
            {
                case IonType.NH4:
                    newString = this.NH4;
                    break;
                case IonType.Na:
                    newString = this.Na;
                    break;
                case IonType.K:
                    newString = this.K;
                    break;
                case IonType.Mg:
                    newString = this.Mg;
                    break;
                case IonType.Ca:
                    newString = this.Ca;
                    break;
                case IonType.Sr:
                    newString = this.Sr;
                    break;
                case IonType.Ba:
                    newString = this.Ba;
                    break;
                case IonType.F:
                    newString = this.F;
                    break;
                case IonType.Cl:
                    newString = this.Cl;
                    break;
                case IonType.SO4:
                    newString = this.SO4;
                    break;
                case IonType.NO3:
                    newString = this.NO3;
                    break;
                case IonType.CO3:
                    newString = this.CO3;
                    break;
                case IonType.HCO3:
                    newString = this.HCO3;
                    break;
                case IonType.B:
                    newString = this.B;
                    break;
                case IonType.Br:
                    newString = this.Br;
                    break;
                case IonType.SiO2:
                    newString = this.SiO2;
                    break;
            }
            //if there is no name, add XXXX for deleteing all column later.
            if(newString == "") newString = "XXXX";

            // A null field, as when LoadFile never ran, is not equal to "" and so comes back as
            // null, not "XXXX".
            return newString;
        }    
}
}
