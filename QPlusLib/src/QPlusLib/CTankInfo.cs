/*
 * Holds the feed-water data model. CTankInfo keeps one Ion field per species plus TDS, and two
 * Hashtables keyed by the same ion codes: one maps a code to an English name, and the other marks
 * which codes have a backing field. IonCodeToName and IonValueByCode both take one of those codes.
 * The value lookup uses its table only as a gate, then reads the field of the same name by
 * reflection, so codes must match field names exactly. The other serializable classes hold test
 * conditions, unit choices, water sources and named ion lists, and CUnit supplies default units.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QPlusLib
{
    [Serializable]
    public class CTankInfo
    {
        public Ion NH4;
        public Ion Na;
        public Ion K;
        public Ion Mg;
        public Ion Ca;
        public Ion Sr;
        public Ion Ba;
        public Ion F;
        public Ion Cl;
        public Ion SO4;
        public Ion NO3;
        public Ion CO3;
        public Ion HCO3;
        public Ion B;
        public Ion Br;
        public Ion SiO2;
        public Ion TDS;

        // Current selected ion types
        public string[] selectedIonTypes = new string[3];

        /// <summary>
        /// Both tables hold the same 20 codes: the 16 species, TDS, and the placeholders Add1 to
        /// Add3, which have a display name but no field.
        /// </summary>
        public Hashtable nameDB = new Hashtable();
        /// <summary>
        /// Add1 to Add3 map to null here, and IonValueByCode takes a null entry as a code with no
        /// field to read.
        /// </summary>
        public Hashtable valueDB = new Hashtable();

        public CTankInfo()
        {
            // All three defaults are codes present as keys in both nameDB and valueDB.
            selectedIonTypes[0] = "TDS";
            selectedIonTypes[1] = "Cl";
            selectedIonTypes[2] = "B";

            //Set Ion Type for Ion Class.
            NH4.Type = IonType.NH4;
            Na.Type = IonType.Na;
            K.Type = IonType.K;
            Mg.Type = IonType.Mg;
            Ca.Type = IonType.Ca;
            Sr.Type = IonType.Sr;
            Ba.Type = IonType.Ba;
            F.Type = IonType.F;
            Cl.Type = IonType.Cl;
            SO4.Type = IonType.SO4;
            NO3.Type = IonType.NO3;
            CO3.Type = IonType.CO3;
            HCO3.Type = IonType.HCO3;
            B.Type = IonType.B;
            Br.Type = IonType.Br;
            SiO2.Type = IonType.SiO2;
            TDS.Type = IonType.TDS;

            //Ion Code(DB) to Name(English)
            nameDB.Add("NH4", "Ammonium");
            // Hashtable.Add throws ArgumentException on a repeated key, so each code can be added
            // only once per table.
            nameDB.Add("Na", "Sodium");
            nameDB.Add("K", "Potassium");
            nameDB.Add("Mg", "Magnesium");
            nameDB.Add("Ca", "Calcium");
            nameDB.Add("Sr", "Strontium");
            nameDB.Add("Ba", "Barium");
            nameDB.Add("F", "Fluoride");
            nameDB.Add("Cl", "Chloride");
            nameDB.Add("SO4", "Sulfate");
            nameDB.Add("NO3", "Nitrate");
            nameDB.Add("CO3", "Carbonate");
            nameDB.Add("HCO3", "Bicarbonate");
            nameDB.Add("B", "Boron");
            nameDB.Add("Br", "Bromide");
            nameDB.Add("SiO2", "Silica");
            nameDB.Add("Add1", "Add1");
            nameDB.Add("Add2", "Add2");
            nameDB.Add("Add3", "Add3");
            nameDB.Add("TDS", "TDS");

            //Ion Code(DB) to CTankInfo variable
            valueDB.Add("NH4", NH4);
            valueDB.Add("Na", Na);
            valueDB.Add("K", K);
            valueDB.Add("Mg", Mg);
            valueDB.Add("Ca", Ca);
            valueDB.Add("Sr", Sr);
            valueDB.Add("Ba", Ba);
            valueDB.Add("F", F);
            valueDB.Add("Cl", Cl);
            valueDB.Add("SO4", SO4);
            valueDB.Add("NO3", NO3);
            valueDB.Add("CO3", CO3);
            valueDB.Add("HCO3", HCO3);
            valueDB.Add("B", B);
            valueDB.Add("Br", Br);
            valueDB.Add("SiO2", SiO2);
            valueDB.Add("Add1", null);
            valueDB.Add("Add2", null);
            valueDB.Add("Add3", null);
            valueDB.Add("TDS", TDS);
        }

        //Ion Code(DB) to Name(English)
        public string IonCodeToName(string code)
        {
            // Gives "Sodium(Na)" for "Na". The indexer returns null for a code not in nameDB, and
            // calling ToString on that throws. Callers must therefore pass one of the 20 listed
            // codes, matched case-sensitively.
            return String.Format("{0}({1})", nameDB[code].ToString(), code);
        }

        //Ion Code(DB) to Concentration Value (mg/L)
        public double IonValueByCode(string code)
        {
            // The entry stored in valueDB is used only to test for null. The result comes from
            // GetField(code) on this instance at call time, so the field name must equal the code
            // exactly: "HCO3" reads the RawWater of the HCO3 field. A code missing from the table
            // also gives null from the indexer and takes the same branch as Add1 to Add3.
            return ((Ion)(valueDB[code] == null ? null : GetType().GetField(code).GetValue(this))).RawWater;
        }
    }

    /// <summary>
    /// Plain record of one test condition; nothing here checks units or ranges.
    /// </summary>
    [Serializable]
    public class CTestCondition
    {
        public string Name;
        public TestConditionType TestConditions;
        public double TDS;
        public double FeedPressure;
        public double Recovery;
        public double Temperature;
        public double pH;
        public double Boron;
    }

    [Serializable]
    public class CUnit
    {
        public TempType temperature;
        public FlowType Flow;
        public PressureType Pressure;
        public FluxType Flux;

        /// <summary>
        /// New instances start with temperature in Celsius, flow in gallons per day, pressure in
        /// psi and flux in liters per square meter per hour.
        /// </summary>
        public CUnit()
        {
            temperature = TempType.C;
            Flow = FlowType.GallonsPerDay;
            Pressure = PressureType.Psi;
            Flux = FluxType.LitersPerSquareMeterHour;
        }
    }

    [Serializable]
    public class CWaterSource
    {
        public string Name;
        public float SDI;
        /// <summary>
        /// The percent values carry their unit only in their names; nothing here checks range or
        /// scale.
        /// </summary>
        public float FlowLoss_percent;
        public float SaltPassageIncrease_percent;
    }

    [Serializable]
    public class CWaterType
    {
        public int No;
        public string Name;
        /// <summary>
        /// Initialized so that a new instance has an empty, non-null list ready for Add.
        /// </summary>
        public List<CFeedWaterIon> IonList = new List<CFeedWaterIon>();
    }
    [Serializable]
    public class GlobalUnits
    {
        /// <summary>
        /// All four unit fields start as empty strings rather than null.
        /// </summary>
        public string unit_temp = String.Empty;
        public string unit_flow = String.Empty;
        public string unit_pressure = String.Empty;
        public string unit_flux = String.Empty;
    }
}
