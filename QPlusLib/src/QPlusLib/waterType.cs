/*
 * Keeps a water analysis both as a list of CFeedWaterIon entries and as one named field per ion.
 * setIons fills those fields from the list by ionType. The named fields start as new default
 * objects and change only when setIons runs, so entries replaced in the list later, for example by
 * updateIon, are not reflected in them until setIons runs again. getIonType turns a label that has
 * the ion name in parentheses into an IonType. Problems are reported in Windows Forms message
 * boxes rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace QPlusLib
{
    [Serializable]
    public class waterType
    {
        public int No { get; set; }
        public String Name { get; set; }
        /// <summary>
        /// Source for setIons. Duplicate types are allowed, and the first entry of a type is the
        /// one used.
        /// </summary>
        public List<CFeedWaterIon> IonList = new List<CFeedWaterIon>();

        public enumWaterType Type;

        /// <summary>
        /// setIons replaces these fields except Fe, PO4, TDS and None, which it never touches.
        /// </summary>
        public CFeedWaterIon NH4 = new CFeedWaterIon();
        public CFeedWaterIon Na = new CFeedWaterIon();
        public CFeedWaterIon K = new CFeedWaterIon();
        public CFeedWaterIon Mg = new CFeedWaterIon();
        public CFeedWaterIon Ca = new CFeedWaterIon();
        public CFeedWaterIon Sr = new CFeedWaterIon();
        public CFeedWaterIon Ba = new CFeedWaterIon();
        public CFeedWaterIon Fe = new CFeedWaterIon();
        public CFeedWaterIon F = new CFeedWaterIon();
        public CFeedWaterIon Cl = new CFeedWaterIon();
        public CFeedWaterIon SO4 = new CFeedWaterIon();
        public CFeedWaterIon NO3 = new CFeedWaterIon();
        public CFeedWaterIon CO3 = new CFeedWaterIon();
        public CFeedWaterIon HCO3 = new CFeedWaterIon();
        public CFeedWaterIon B = new CFeedWaterIon();
        public CFeedWaterIon Br = new CFeedWaterIon();
        public CFeedWaterIon SiO2 = new CFeedWaterIon();
        public CFeedWaterIon PO4 = new CFeedWaterIon();

        public CFeedWaterIon CO2 = new CFeedWaterIon();
        public CFeedWaterIon TDS = new CFeedWaterIon();
        public CFeedWaterIon None = new CFeedWaterIon();



        public int updateToList()
        {
            return 0;
        }
        /// <summary>
        /// Replaces every IonList entry whose ionType equals type with ion, showing ion's two
        /// values in a box for each match. With no match, nothing changes and no box appears.
        /// </summary>
        private void updateIon(IonType type, CFeedWaterIon ion)
        {

            for (int i = 0; i < IonList.Count; i++)
            {
                if (IonList[i].ionType == type)
                {
                    IonList[i] = ion;

                    MessageBox.Show(ion.ppmAsCACo3.ToString() + "," + ion.BalancedPPM.ToString());
                }
            }
        }

        /// <summary>
        /// Returns 101 when every lookup succeeds. When a type is missing, First() throws; the box
        /// shows the code reached so far and that code is returned, with earlier fields updated and
        /// later ones not. Example: a list lacking NO3 fails just after SO4 set err to 8, so ERR:8
        /// is shown and 8 is returned. The codes are not unique: a missing Na or a missing K both
        /// leave 1, and a missing NH4 leaves 0.
        /// </summary>
        public int setIons()
        {
            int err = 0;
            try
            {

                NH4 = IonList.Where(x => x.ionType == IonType.NH4).First();
                err = 1;
                Na = IonList.Where(x => x.ionType == IonType.Na).First();
                err = 1;
                K = IonList.Where(x => x.ionType == IonType.K).First();
                err = 1;
                Mg = IonList.Where(x => x.ionType == IonType.Mg).First();
                err = 2;
                Ca = IonList.Where(x => x.ionType == IonType.Ca).First();
                err = 3;
                Sr = IonList.Where(x => x.ionType == IonType.Sr).First();
                err = 4;
                Ba = IonList.Where(x => x.ionType == IonType.Ba).First();
                err = 5;
                F = IonList.Where(x => x.ionType == IonType.F).First();
                err = 6;
                Cl = IonList.Where(x => x.ionType == IonType.Cl).First();
                err = 7;
                SO4 = IonList.Where(x => x.ionType == IonType.SO4).First();
                err = 8;
                NO3 = IonList.Where(x => x.ionType == IonType.NO3).First();
                err = 9;
                CO3 = IonList.Where(x => x.ionType == IonType.CO3).First();
                err = 10;
                HCO3 = IonList.Where(x => x.ionType == IonType.HCO3).First();
                err = 11;
                B = IonList.Where(x => x.ionType == IonType.B).First();
                err = 12;
                Br = IonList.Where(x => x.ionType == IonType.Br).First();
                err = 88;
                SiO2 = IonList.Where(x => x.ionType == IonType.SiO2).First();
                err = 89;
                // FirstOrDefault lets a list without CO2 succeed, leaving CO2 at
                // default(CFeedWaterIon) instead of throwing.
                CO2 = IonList.Where(x => x.ionType == IonType.CO2).FirstOrDefault();
                err = 90;

                err = 100;

                err = 101;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "ERR:" + err.ToString());
            }

            return err;
        }
        

        /// <summary>
        /// Example: "Calcium (Ca)" splits at '(' into "Calcium " and "Ca)"; removing the ')' leaves
        /// "Ca", which yields IonType.Ca.
        /// </summary>
        private IonType getIonType(String str)
        {
            // The match below is exact and case-sensitive, so spaces inside the parentheses
            // prevent a match. Text without '(' gives Split a single element, and indexing [1]
            // then throws IndexOutOfRangeException.
            String ionString = str.Split('(')[1].Replace(")", "");
            IonType type = IonType.None;

            switch (ionString)
            {
                case "NH4":
                    type = IonType.NH4;
                    break;
                case "Na":
                    type = IonType.Na;
                    break;
                case "K":
                    type = IonType.K;
                    break;
                case "Mg":
                    type = IonType.Mg;
                    break;
                case "Ca":
                    type = IonType.Ca;
                    break;
                case "Sr":
                    type = IonType.Sr;
                    break;
                case "Ba":
                    type = IonType.Ba;
                    break;
                case "F":
                    type = IonType.F;
                    break;
                case "Cl":
                    type = IonType.Cl;
                    break;
                case "SO4":
                    type = IonType.SO4;
                    break;
                case "NO3":
                    type = IonType.NO3;
                    break;
                case "CO3":
                    type = IonType.CO3;
                    break;
                case "HCO3":
                    type = IonType.HCO3;
                    break;
                case "B":
                    type = IonType.B;
                    break;
                case "Br":
                    type = IonType.Br;
                    break;
                case "SiO2":
                    type = IonType.SiO2;
                    break;
                case "CO2":
                    type = IonType.CO2;
                    break;
                case "TDS":
                    type = IonType.TDS;
                    break;
                case "None":
                    type = IonType.None;
                    break;
                // Unknown names stay IonType.None, including Fe and PO4, which have no case here.
                default:
                    break;

            }
            return type;
        }
    }
}
