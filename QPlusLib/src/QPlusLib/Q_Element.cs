/*
 * Computes per-element membrane coefficients for one product from two JSON catalogues: a product
 * list and a list of test conditions. The constructor loads both from files under
 * Application.StartupPath, and the two setters can replace either list later. Element takes a
 * product number and looks up that product and the test condition it names. It then picks leaf
 * geometry, pressure-drop factors and temperature-correction coefficients from the product's area,
 * spacer, size, water type and space-separated name tokens. From these it runs a
 * concentration-polarization and mass-balance calculation and returns water, salt and boron
 * coefficients through its ref parameters. The lists must hold the product and its condition
 * before Element is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using static System.Console;
using static System.Math;

namespace QPlusLib
{
    public class Q_Element
    {
        /// <summary>
        /// Starts empty and is replaced in the constructor; Element searches it by product number.
        /// </summary>
        private List<products> _productList = new List<products>();
        /// <summary>
        /// Starts empty and is replaced in the constructor; Element finds the entry whose number
        /// matches the product's testCondition.
        /// </summary>
        private List<editCondition> _testConditionList = new List<editCondition>();

        /// <summary>
        /// Default product catalogue path; loadProductList redirects it to the language-specific
        /// file when defaultLang matches its marker string.
        /// </summary>
        string _productListBin = Application.StartupPath + @"\product.bin";
        /// <summary>
        /// Read by a field initializer, which runs before the constructor body, so a missing
        /// default.txt makes the constructor throw rather than fall back to an empty list.
        /// </summary>
        string defaultLang = File.ReadAllText(Application.StartupPath + @"\lang\default\default.txt");
        string _testConditionBin = Application.StartupPath + @"\TestCondition.bin";

        /// <summary>
        /// Loads both catalogues once; a missing or malformed file leaves the matching list empty,
        /// and Element then fails at its First() lookup.
        /// </summary>
        public Q_Element()
        {
            _productList = loadProductList();
            _testConditionList = loadConditionList();
        }

        List<products> loadProductList()
        {
            try
            {
                // An exact match on the whole file content is needed; any trailing newline or
                // extra text in default.txt keeps the default path.
                if (defaultLang == "中文")
                {
                    _productListBin = Application.StartupPath + @"\product - Chinese.bin";
                }

                // Expects the file to hold a JSON array of products; the .bin extension is only a
                // file name.
                return JsonConvert.DeserializeObject<List<products>>(File.ReadAllText(_productListBin));
            }
            catch
            {
                // Any failure, such as a missing file, a read error or JSON that does not fit,
                // gives an empty list instead of an exception.
                return new List<products>();
            }
        }


        List<editCondition> loadConditionList()
        {
            try
            {
                // Like the product catalogue, the file must hold a JSON array, here of
                // editCondition.
                var _testConditionList = JsonConvert.DeserializeObject<List<editCondition>>(File.ReadAllText(_testConditionBin));

                return _testConditionList;
            }
            catch
            {
                return new List<editCondition>();
            }

        }

        /// <summary>
        /// 设定参数值
        /// </summary>
        public void setProductList(List<products> value)
        {
            // Replaces the whole list by reference; Element's later lookups use the new list
            // directly.
            _productList = value;
        }

        /// <summary>
        /// 设定参数值
        /// </summary>
        public void setTestConditionList(List<editCondition> value)
        {
            // Element only reads these objects; its per-product pressure overrides stay local.
            _testConditionList = value;
        }

        /// <summary>
        /// 核心运算
        /// </summary>
        public void Element(ref double Area,
                            ref double Spacer,
                            ref double Leaf_Length,
                            ref double No_leaves,
                            ref double hd,
                            ref double A,
                            ref double B,
                            ref double B_boricacid,
                            ref double Pre_factor_psid,
                            ref double Power_factor_psid,
                            ref double SC,
                            ref double B_Fe,
                            ref double B_PO4,
                            ref double B_SiO2,
                            ref double ElementNoReturn,
                            double T, double FF, double PF, double ElementNO)
        {
            // Rej and Perm gather the rejection and permeate values used inside this call; only
            // values copied into ref parameters reach the caller.
            RejectStream Rej = default(RejectStream);
            _Perm Perm = default(_Perm);
            // TCF1 starts at 1.0 for both coefficients (set below), so any branch that does not
            // assign it leaves no temperature correction.
            TcfCoefficients TCF1 = new TcfCoefficients();
            TcfSecondCoefficients TCF2 = new TcfSecondCoefficients();
            ConcentrateResult Con = new ConcentrateResult();

            double Mbp;

            double Pdeff;

            // Echoes the requested number back to the caller before any lookup can throw.
            ElementNoReturn = ElementNO;

            // ElementNO must be a whole number, because its string form is parsed as int: 12.0
            // becomes "12" and matches product 12, but 12.5 gives "12.5" and throws
            // FormatException. First() throws InvalidOperationException when no product has that
            // number.
            var product = _productList.Where(x => x.No == int.Parse(ElementNO.ToString())).First();
            // The product stores its test-condition number as a string; it must parse as int and
            // match an existing condition, or this line throws.
            var productCondition = _testConditionList.Where(x => x.No == int.Parse(product.testCondition)).First();

            // Area1 holds the condition's feed TDS, not an area; all the concentration terms below
            // use it.
            double Area1 = productCondition.TDS;

            // These pressure overrides hold for this product only. They go into a local copy of
            // the test pressure, so the condition held in _testConditionList keeps its own.
            double FeedPressure = productCondition.FeedPressure;
            // These name checks can only lower-case nothing: they match exact substrings, so the
            // spacing and case of product names matter for every override below.
            if (product.productsName.Contains("BW 400 ES L"))
            {
                FeedPressure = 148.64;
            }
            else if (product.productsName.Contains("BW 440 ES L"))
            {
                FeedPressure = 148.62;
            }

            if (product.productsName.Contains("BW 400 ES G2"))
            {
                FeedPressure = 148.64;
            }
            else if (product.productsName.Contains("BW 440 ES G2"))
            {
                FeedPressure = 148.62;
            }

            var LtdPerElement = 13700d;

            LtdPerElement = product.gpd;

            // Checked after the pressure overrides above, so for these names the flow is 94.5% of
            // gpd and FeedPressure becomes 85 whatever was set before; for example gpd 8000 gives
            // 7560.
            if (product.productsName == "NF 9" || product.productsName.Contains("NF 9"))
            {
                LtdPerElement = product.gpd * 0.945;
                FeedPressure = 85;
            }

            Rej.feed = 99.8;

            // Rej.feed is reset from the product again further down, just before the permeate TDS
            // is derived, with the same NF 9 exception.
            Rej.feed = product.rejection;

            if (product.productsName == "NF 9" || product.productsName.Contains("NF 9"))
            {
                Rej.feed = 96.72;
            }

            Area = 400;

            // Area is a ref output; it drives the leaf-geometry brackets below and the flux
            // LtdPerElement / Area used in every coefficient.
            Area = product.ft2;


            TCF1.CoefficientA = 1.0;
            TCF1.CoefficientB = 1.0;
            TCF2.CoefficientA = 1.0;
            TCF2.CoefficientB = 1.0;

            var Recovery = 8d;
            // Recovery is a percentage from the test condition; the formulas below give finite
            // results only for values strictly between 0 and 100 (0 divides by zero in Flow1, and
            // 100 divides by zero in the concentrate terms).
            Recovery = productCondition.Recovery;

            Spacer = 28d;

            Spacer = product.feedSpacer;

            Leaf_Length = 30d;
            No_leaves = 26d;
            // The brackets are checked in turn and do not overlap: above 400 gives 31.75 and 27;
            // above 100 up to 400 gives 30 and 26 when Spacer is at most 28, otherwise 31 and 25;
            // above 80 up to 100 gives 33 and 5; 80 or less gives 36.6 and 4.
            if (Area > 400)
            {
                Leaf_Length = 31.75;
                No_leaves = 27;
            }

            if (Area > 100 && Area <= 400)
            {
                if (Spacer <= 28)
                {
                    Leaf_Length = 30d;
                    No_leaves = 26d;
                }
                if (Spacer > 28)
                {
                    Leaf_Length = 31d;
                    No_leaves = 25d;
                }
            }

            if (Area <= 100 && Area > 80)
            {
                Leaf_Length = 33;
                No_leaves = 5;
            }

            if (Area <= 80)
            {
                Leaf_Length = 36.6;
                No_leaves = 4;
            }

            // Example: 26 leaves of 30 give 26 × 30 × 37 / 144 × 2 ≈ 400.8.
            Mbp = No_leaves * Leaf_Length * 37 / 144 * 2;

            Rej.B = 89;

            Rej.B = product.boronRejection;

            // The default factors are linear in spacer thickness: Spacer 28 gives Pre ≈ 0.013923
            // and Power ≈ 1.561885. The later name, token, size and water-type rules may overwrite
            // them, and the last write wins.
            Pre_factor_psid = -0.0009810654 * Spacer + 0.0413928275;

            Power_factor_psid = 0.0156503 * Spacer + 1.1236761;

            if (product.productsName.Contains("SW 440 R G2 L"))
            {
                Pre_factor_psid = 0.0104416468;

                Power_factor_psid = 1.4884754528;
            }

            // Substring tests, so any name containing one of these fragments, including longer
            // variants, takes the same pair of factors.
            if (product.productsName.Contains("SW 440 R") ||
                product.productsName.Contains("SW 440 GR") ||
                product.productsName.Contains("SW 440 SR") ||
                product.productsName.Contains("SW 440 R G2") ||
                product.productsName.Contains("SW 440 GR G2") ||
                product.productsName.Contains("SW 440 SR G2") ||
                product.productsName.Contains("SW 440 ES") ||
                product.productsName.Contains("SW 440 ES G2") ||
                product.productsName.Contains("BW 440 R G2") ||
                product.productsName.Contains("BW 440 R Dura"))
            {
                Pre_factor_psid = 0.0104416468;
                Power_factor_psid = 1.4884754528;
            }

            var range = product.productsName.Split(Convert.ToChar(" "));
            if (range.Length == 2 && product.productsName.Contains("NF"))
            {
                range = "BW 400 UES".Split(Convert.ToChar(" "));
            }
            else if (product.productsName.Contains("NF"))
            {
                range = "BW 400 UES".Split(Convert.ToChar(" "));
            }
            else if (range.Length == 2 && product.productsName.Contains("MOST"))
            {
                range = "BW 400 UES".Split(Convert.ToChar(" "));
            }
            else if (product.productsName.Contains("MOST"))
            {
                range = "BW 400 UES".Split(Convert.ToChar(" "));
            }
            else if (range.Length == 2 && product.productsName.Contains("MaxRO"))
            {
                range = "BW 400 R G2".Split(Convert.ToChar(" "));
            }
            else if (product.productsName.Contains("MaxRO"))
            {
                range = "BW 400 R G2".Split(Convert.ToChar(" "));
            }
            else if (product.productsName.Contains("BW 400 R G2"))
            {
                range = "BW 400 R G2".Split(Convert.ToChar(" "));
            }
            else if (product.productsName.Contains("UHP RO"))
            {
                range = "BW 400 R G2".Split(Convert.ToChar(" "));
            }

            // Only names with four or more tokens reach the fourth-token switch. For "L" the
            // listed ES L names get one pair and every other "L" name gets the other; for "G2"
            // names that match neither listed name keep their earlier factors.
            if (range.Length > 3)
            {
                switch (range[3])
                {
                    case "L":
                        if (product.productsName == "BW 440 ES L")
                        {
                            Pre_factor_psid = 0.0104416468;
                            Power_factor_psid = 1.4884754528;
                        }
                        else if (product.productsName.Contains("BW 440 ES L"))
                        {
                            Pre_factor_psid = 0.0104416468;
                            Power_factor_psid = 1.4884754528;
                        }
                        else
                        {
                            Pre_factor_psid = 0.0050154739;
                            Power_factor_psid = 1.6340373911;
                        }
                        break;
                    case "G2":
                        if (product.productsName == "BW 440 ES G2")
                        {
                            Pre_factor_psid = 0.0104416468;
                            Power_factor_psid = 1.4884754528;
                        }
                        else if (product.productsName.Contains("BW 440 ES G2"))
                        {
                            Pre_factor_psid = 0.0104416468;
                            Power_factor_psid = 1.4884754528;
                        }
                        else if (product.productsName.Contains("BW 400 ES G2"))
                        {
                            Pre_factor_psid = 0.0050154739;
                            Power_factor_psid = 1.6340373911;
                        }
                        break;
                }
            }

            // Elements of size 4 or less override every factor chosen above, split on feed spacer
            // 31. The water-type branches below can still overwrite them.
            if (product.elementSize <= 4)
            {
                if (product.feedSpacer <= 31)
                {
                    Pre_factor_psid = 0.1741;
                    Power_factor_psid = 1.5022;
                }
                else
                {
                    Pre_factor_psid = 0.0807;
                    Power_factor_psid = 1.711;
                }
            }


            #region 计算

            // Seawater names are split as they are, with no token swap, so the NF, MOST and MaxRO
            // rules do not apply here. The A coefficient uses 3070 in every case except the XX
            // family.
            if (product.waterType == WaterType.SeaWater)
            {
                var nameTokens = product.productsName.Split(Convert.ToChar(" "));
                string gasket = string.Empty;

                if (nameTokens.Length <= 3)
                {
                    if (nameTokens.Length == 3)
                    {
                        gasket = nameTokens[2].ToUpper();

                        switch (gasket)
                        {
                            case "ES":
                                // Each coefficient has the form Exp(E × (1/298.15 − 1/(T +
                                // 273.15))), so it equals 1 at T = 25 and grows with T. Example: T
                                // = 35 and E = 3070 give Exp(3070 × 0.00010885) ≈ 1.397.
                                TCF1.CoefficientA = Exp(3070d * (1d / 298.15d - 1d / (T + 273.15d)));
                                TCF1.CoefficientB = Exp(6000d * (1d / 298.15d - 1d / (T + 273.15d)));
                                WriteLine("[ES]:" + product.productsName);
                                break;
                            case "GR":
                                TCF1.CoefficientA = Exp(3070d * (1d / 298.15d - 1d / (T + 273.15d)));
                                TCF1.CoefficientB = Exp(6200d * (1d / 298.15d - 1d / (T + 273.15d)));
                                break;
                            case "SR":
                                TCF1.CoefficientA = Exp(3070d * (1d / 298.15d - 1d / (T + 273.15d)));
                                TCF1.CoefficientB = Exp(6200d * (1d / 298.15d - 1d / (T + 273.15d)));
                                break;
                            case "R":
                                TCF1.CoefficientA = Exp(3070d * (1d / 298.15d - 1d / (T + 273.15d)));
                                TCF1.CoefficientB = Exp(6600d * (1d / 298.15d - 1d / (T + 273.15d)));
                                break;
                            default:
                                TCF1.CoefficientA = Exp(3070d * (1d / 298.15d - 1d / (T + 273.15d)));
                                TCF1.CoefficientB = Exp(5030d * (1d / 298.15d - 1d / (T + 273.15d)));
                                break;
                        }
                    }
                    else
                    {
                        // With fewer than three tokens there is no third token to switch on, so
                        // the default pair 3070 and 5030 is used.
                        WriteLine("@@TCF INFO: ELSE(" + product.productsName + ")");

                        TCF1.CoefficientA = Exp(3070d * (1d / 298.15d - 1d / (T + 273.15d)));
                        TCF1.CoefficientB = Exp(5030d * (1d / 298.15d - 1d / (T + 273.15d)));
                    }
                }
                else
                {
                    // With four or more tokens the fourth token is upper-cased into gasket and the
                    // third into family. The family test comes first, and gasket is only consulted
                    // when no family matches.
                    gasket = nameTokens[3].ToUpper();
                    string family = nameTokens[2].ToUpper();
                    if (family == "XX")
                    {
                        // For the XX family the fourth token is itself the A exponent. It must
                        // parse as a number in the current culture, or double.Parse throws.
                        var waterPermeabilityE = double.Parse(gasket);
                        TCF1.CoefficientA = Exp(waterPermeabilityE * (1 / 298.15 - 1 / (T + 273.15)));
                        TCF1.CoefficientB = Exp(5030 * (1 / 298.15 - 1 / (T + 273.15)));
                    }
                    else
                    {
                        if (family == "ES")
                        {
                            TCF1.CoefficientA = Exp(3070 * (1 / 298.15 - 1 / (T + 273.15)));
                            TCF1.CoefficientB = Exp(6000 * (1 / 298.15 - 1 / (T + 273.15)));
                            WriteLine("[ES2]:" + product.productsName);
                        }
                        else if (family == "GR")
                        {
                            TCF1.CoefficientA = Exp(3070 * (1 / 298.15 - 1 / (T + 273.15)));
                            TCF1.CoefficientB = Exp(6200 * (1 / 298.15 - 1 / (T + 273.15)));
                            WriteLine("[ES2]:" + product.productsName);
                        }
                        else if (family == "SR")
                        {
                            TCF1.CoefficientA = Exp(3070 * (1 / 298.15 - 1 / (T + 273.15)));
                            TCF1.CoefficientB = Exp(6200 * (1 / 298.15 - 1 / (T + 273.15)));
                            WriteLine("[ES2]:" + product.productsName);
                        }
                        else if (family == "R")
                        {
                            TCF1.CoefficientA = Exp(3070 * (1 / 298.15 - 1 / (T + 273.15)));
                            TCF1.CoefficientB = Exp(6600 * (1 / 298.15 - 1 / (T + 273.15)));
                            WriteLine("[ES2]:" + product.productsName);
                        }
                        else
                        {
                            switch (gasket)
                            {
                                case "G2":
                                    TCF1.CoefficientA = Exp(3070 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(6200 * (1 / 298.15 - 1 / (T + 273.15)));
                                    break;
                                default:
                                    TCF1.CoefficientA = Exp(3070 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(5030 * (1 / 298.15 - 1 / (T + 273.15)));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                WriteLine("@@TCF INFO: ELSE(" + product.productsName + ")");
                var nameTokens = product.productsName.Split(Convert.ToChar(" "));
                if (nameTokens.Length == 2 && product.productsName.Contains("NF"))
                {
                    nameTokens = "BW 400 UES".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("NF"))
                {
                    nameTokens = "BW 400 UES".Split(Convert.ToChar(" "));
                }
                else if (nameTokens.Length == 2 && product.productsName.Contains("MOST"))
                {
                    nameTokens = "BW 400 UES".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("MOST"))
                {
                    nameTokens = "BW 400 UES".Split(Convert.ToChar(" "));
                }
                else if (nameTokens.Length == 2 && product.productsName.Contains("MaxRO"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("MaxRO"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("UHP RO"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }

                var gasket = string.Empty;

                // When there are fewer than three tokens, the index throws, the exception is
                // swallowed, and gasket stays empty to mark that case.
                try
                {
                    gasket = nameTokens[2].ToUpper();
                }
                catch { }

                if (nameTokens.Length <= 3)
                {
                    // An empty gasket means two or fewer tokens. Only a two-token name can change
                    // the pressure factors here, and TCF1 stays at 1.0 for both coefficients.
                    if (string.IsNullOrEmpty(gasket))
                    {
                        if (nameTokens.Length == 2)
                        {
                            gasket = nameTokens[1].ToUpper();
                            if (gasket == "MOST")
                            {
                                Pre_factor_psid = 0.0050154739;
                                Power_factor_psid = 1.6340373911;
                            }
                            else if (gasket == "MOST+")
                            {
                                Pre_factor_psid = 0.0104416468;
                                Power_factor_psid = 1.4884754528;
                            }
                            else if ((gasket == "R") && (nameTokens[0].ToUpper() == "MAXRO"))
                            {
                                Pre_factor_psid = 0.0039341279;
                                Power_factor_psid = 1.5943929309;
                            }
                        }
                    }
                    else
                    {
                        switch (gasket)
                        {
                            case "UES":
                                if (product.productsName == "NF 9")
                                {
                                    TCF1.CoefficientA = Exp(2900 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(3250 * (1 / 298.15 - 1 / (T + 273.15)));
                                }
                                else if (product.productsName.Contains("NF 9"))
                                {
                                    TCF1.CoefficientA = Exp(2900 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(3250 * (1 / 298.15 - 1 / (T + 273.15)));
                                }
                                else
                                {
                                    TCF1.CoefficientA = Exp(2636 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(4527 * (1 / 298.15 - 1 / (T + 273.15)));
                                }

                                // An Area of exactly 400 takes the standard pair. Other areas
                                // change the factors only for names containing MOST or MOST+, and
                                // MOST+ is tested first because a MOST+ name also contains MOST.
                                if (Area == 400)
                                {
                                    Pre_factor_psid = 0.0050154739;
                                    Power_factor_psid = 1.6340373911;
                                }
                                else
                                {
                                    if (product.productsName.ToUpper() == "BW MOST")
                                    {
                                        Pre_factor_psid = 0.0050154739;
                                        Power_factor_psid = 1.6340373911;
                                    }
                                    else if (product.productsName.ToUpper() == "BW MOST+")
                                    {
                                        Pre_factor_psid = 0.0104416468;
                                        Power_factor_psid = 1.4884754528;
                                    }
                                    else if (product.productsName.ToUpper().Contains("MOST+"))
                                    {
                                        Pre_factor_psid = 0.0104416468;
                                        Power_factor_psid = 1.4884754528;
                                    }
                                    else if (product.productsName.ToUpper().Contains("MOST"))
                                    {
                                        Pre_factor_psid = 0.0050154739;
                                        Power_factor_psid = 1.6340373911;
                                    }
                                }
                                break;
                            default:
                                TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                                TCF1.CoefficientB = Exp(4300 * (1 / 298.15 - 1 / (T + 273.15)));
                                break;
                        }
                    }
                }
                else
                {
                    // Four or more tokens: the third token picks the family and the fourth the
                    // variant. Unknown families and variants take exponents 3400 and 4300.
                    var family = nameTokens[2].ToUpper();
                    var variant = nameTokens[3].ToUpper();
                    switch (family)
                    {
                        case "R":
                            switch (variant)
                            {
                                case "DURA":
                                    TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(3800 * (1 / 298.15 - 1 / (T + 273.15)));

                                    if (Area == 400)
                                    {
                                        Pre_factor_psid = 0.0050154739;
                                        Power_factor_psid = 1.6340373911;
                                    }
                                    break;
                                case "G2":

                                    TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(3800 * (1 / 298.15 - 1 / (T + 273.15)));

                                    // range here is the swapped token set from before the size
                                    // rules. Exactly four tokens give the MaxRO R pair or the
                                    // standard pair, and a fifth token of ULD gives its own pair;
                                    // areas above 400 keep their earlier factors.
                                    if (Area <= 400)
                                    {
                                        if (range.Length == 4)
                                        {
                                            if (product.productsName.ToUpper() == "MAXRO R")
                                            {
                                                Pre_factor_psid = 0.0039341279;
                                                Power_factor_psid = 1.5943929309;
                                            }
                                            else if (product.productsName.ToUpper().Contains("MAXRO R"))
                                            {
                                                Pre_factor_psid = 0.0039341279;
                                                Power_factor_psid = 1.5943929309;
                                            }
                                            else
                                            {
                                                Pre_factor_psid = 0.0050154739;
                                                Power_factor_psid = 1.6340373911;
                                            }

                                        }
                                        else if (range.Length > 4 && range[4] == "ULD")
                                        {
                                            Pre_factor_psid = 0.0072546157;
                                            Power_factor_psid = 1.5000000000;
                                        }
                                    }
                                    break;
                                default:
                                    TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(4300 * (1 / 298.15 - 1 / (T + 273.15)));
                                    break;
                            }
                            break;
                        case "ES":
                            switch (variant)
                            {
                                case "L":
                                    TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(4300 * (1 / 298.15 - 1 / (T + 273.15)));
                                    break;
                                default:
                                    TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(4300 * (1 / 298.15 - 1 / (T + 273.15)));
                                    break;
                            }
                            break;
                        case "AFR":
                            switch (variant)
                            {
                                case "G2":
                                    TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(3800 * (1 / 298.15 - 1 / (T + 273.15)));

                                    if (Area <= 400)
                                    {
                                        Pre_factor_psid = 0.0050154739;
                                        Power_factor_psid = 1.6340373911;
                                    }
                                    break;
                                case "C":
                                    TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(3800 * (1 / 298.15 - 1 / (T + 273.15)));

                                    Pre_factor_psid = 0.0050154739;
                                    Power_factor_psid = 1.6340373911;
                                    break;
                                default:
                                    TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                                    TCF1.CoefficientB = Exp(4300 * (1 / 298.15 - 1 / (T + 273.15)));
                                    break;
                            }
                            break;
                        case "G2":

                            // In this case gasket and family both come from the third token, so
                            // the test reduces to whether the upper-cased name contains MAXRO.
                            // When it does not, neither the factors nor TCF1 change, and both
                            // coefficients stay at 1.0.
                            bool rbool = (gasket == "G2") && product.productsName.ToUpper().Contains("MAXRO");

                            if (rbool)
                            {
                                Pre_factor_psid = 0.0039341279;
                                Power_factor_psid = 1.5943929309;
                                TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                                TCF1.CoefficientB = Exp(3800 * (1 / 298.15 - 1 / (T + 273.15)));
                            }
                            break;
                        default:
                            TCF1.CoefficientA = Exp(3400 * (1 / 298.15 - 1 / (T + 273.15)));
                            TCF1.CoefficientB = Exp(4300 * (1 / 298.15 - 1 / (T + 273.15)));
                            break;

                    }
                }
            }
            // Derived from boron rejection in steps of 0.8: Rej.B 89 gives NH3 71.2 and CO2 56.96.
            Rej.NH3 = Rej.B * 0.8;
            Rej.CO2 = Rej.NH3 * 0.8;
            double Ph = productCondition.Ph;
            // The flux is LtdPerElement / Area scaled by fixed factors. Example: 10500 over 400
            // gives 26.25 × 3.785 / 1000 × 10.76 / 86400 ≈ 1.237e-5. K1 must use the same units,
            // because Cb_Cw takes the exponent of their ratio.
            double FluxL = ((LtdPerElement / Area) * 3.785 / 1000) * 10.76 / 24 / 60 / 60;
            // The flow per channel cross-section divides the feed flow, times (1 − r/2) with r the
            // fractional recovery, by spacer thickness × leaf length × leaves × 0.0254². Example:
            // 10500, Recovery 15, Spacer 28, 30 × 26 leaves gives ≈ 0.00284 / 0.01409 ≈ 0.201.
            double Flow1 = LtdPerElement / (Recovery / 100) / 24 / 60 / 60 * 3.785 / 1000 * (1 - (Recovery / 100 / 2)) / ((((Spacer / 1000) * Leaf_Length) * No_leaves * 0.0254) * 0.0254);
            // Uses the average of the feed and concentrate TDS, TDS / (1 − r/2). Example: TDS 2000
            // at 15% recovery gives 2000 / 0.925 ≈ 2162, so rhop ≈ 1002.16.
            double rhop = 1000 + ((Area1 / (1 - (Recovery / 100 / 2)))) / 1000;
            // Uses the test condition's Temputure, not the T argument, so the mass-transfer terms
            // follow the test temperature while TCF1 follows T.
            double Estar = 99.5 / (2.1482 * (productCondition.Temputure - 8.435 + Q_Math.MathPow((8078.4 + Q_Math.MathPow(productCondition.Temputure - 8.435, 2)), 0.5)) - 120) * 0.001005;
            double Ep = Estar * (1 + (0.001625 * rhop * (((Area1 / (1 - (Recovery / 100 / 2)))) / 10000)) / 100);
            double Mu = Ep;
            // A hydraulic diameter from spacer thickness and leaf length in the same units, then
            // scaled by 2.54/100. Example: Leaf_Length 30 and Spacer 28 give 2 × 30 × 0.028 /
            // 30.028 × 0.0254 ≈ 0.001421.
            hd = 2.0 * Leaf_Length * Spacer / 1000 / (Spacer / 1000 + Leaf_Length) * 2.54 / 100;


            double Red = Flow1 * rhop * hd / Mu;
            double Sc = Mu / rhop / 0.000000001;
            // The default correlation uses exponents 0.875 and 0.25. The name checks below switch
            // to 0.866 and 0.233, so every listed substring, including UHP RO, must match exactly.
            double SherwoodNo = 0.12 * Q_Math.MathPow(Red, 0.875) * Q_Math.MathPow(Sc, 0.25);

            if (product.productsName.Contains("SW 440 R G2 L") || product.productsName.Contains("UHP RO"))
            {

                SherwoodNo = 0.12 * Q_Math.MathPow(Red, 0.866) * Q_Math.MathPow(Sc, 0.233);
            }

            if (product.productsName.Contains("SW 440 R") ||
                product.productsName.Contains("SW 440 GR") ||
                product.productsName.Contains("SW 440 SR") ||
                product.productsName.Contains("SW 440 R G2") ||
                product.productsName.Contains("SW 440 GR G2") ||
                product.productsName.Contains("SW 440 SR G2") ||
                product.productsName.Contains("SW 440 ES") ||
                product.productsName.Contains("SW 440 ES G2"))
            {
                SherwoodNo = 0.12 * Q_Math.MathPow(Red, 0.866) * Q_Math.MathPow(Sc, 0.233);
            }

            // K1 puts the Sherwood number back over hd with the same 1e-9 used in Sc. Cb_Cw =
            // Exp(FluxL / K1) is therefore at least 1 for a positive flux, and it multiplies every
            // concentration below.
            double K1 = SherwoodNo * 0.000000001 / hd;
            double Cb_Cw = Math.Exp(FluxL / K1);
            // The feed TDS is scaled by polarization and by −log(1 − r) / r from Q_Math.log; this
            // log term exists only for 0 < r < 1.
            double DeltaC = Area1 * Cb_Cw * -Q_Math.log(1 - Recovery / 100) / (Recovery / 100);
            // The channel pressure term grows with the flow per element raised to 1.4. Half of it
            // is taken from FeedPressure in Pi.
            double Mf = 0.026 * Q_Math.MathPow(((LtdPerElement / 24d / 60d) / (Recovery / 100d)) * (1 - (Recovery / 100d) / 2d), 1.4d);
            // Re-derived here because permeate TDS must use the product's rejection with the NF 9
            // exception, whatever the earlier lines set.
            Rej.feed = product.rejection;
            if (product.productsName == "NF 9" || product.productsName.Contains("NF 9"))
            {
                Rej.feed = 96.72;
            }

            // Example: rejection 99.5 and TDS 2000 give 0.005 × 2000 = 10. Seawater keeps this
            // value, while brackish and NF products recompute it below.
            Perm.ppm = (1 - Rej.feed / 100d) * Area1;

            // Uses 273 here rather than the 273.15 used in TCF1. Deltapi2 grows with the
            // wall-to-permeate concentration difference DeltaC − Perm.ppm.
            double Deltapi2 = 1.80 * ((DeltaC - Perm.ppm) / 55850d) * 0.0821 * ((273d + productCondition.Temputure) * 14.7);

            // Pi is the net driving pressure that Pdeff divides by. It must stay positive: zero
            // gives an infinite A and a negative value flips its sign.
            double Pi = FeedPressure - Deltapi2 - Mf / 2;


            // Example: Boron 5 and Rej.B 89 give 5 × 0.11 = 0.55.
            Perm.B = productCondition.Boron * (1 - Rej.B / 100);

            if (product.waterType == WaterType.BrackishWater)
            {
                WriteLine("@@TCF INFO: ELSE(" + product.productsName + ")");
                var nameTokens = product.productsName.Split(Convert.ToChar(" "));
                if (nameTokens.Length == 2 && product.productsName.Contains("NF"))
                {
                    nameTokens = "BW 400 UES".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("NF"))
                {
                    nameTokens = "BW 400 UES".Split(Convert.ToChar(" "));
                }
                else if (nameTokens.Length == 2 && product.productsName.Contains("MOST"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("MOST"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }
                else if (nameTokens.Length == 2 && product.productsName.Contains("MaxRO"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("MaxRO"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("UHP RO"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }

                var gasket = string.Empty;
                try
                {
                    gasket = nameTokens[2].ToUpper();
                }
                catch { }

                if (nameTokens.Length <= 3)
                {
                    switch (gasket)
                    {
                        case "UES":
                            Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                            break;
                        default:
                            Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                            break;
                    }
                }
                else
                {
                    var family = nameTokens[2].ToUpper();
                    var variant = nameTokens[3].ToUpper();
                    switch (family)
                    {
                        case "R":
                            switch (variant)
                            {
                                case "DURA":
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;

                                    // This Area == 400 check comes after the size rules and the
                                    // TCF branch, so for these names it is the last word on the
                                    // pressure factors.
                                    if (Area == 400)
                                    {
                                        Pre_factor_psid = 0.0050154739;
                                        Power_factor_psid = 1.6340373911;
                                    }
                                    break;
                                case "G2":
                                    // Uses the mean of feed and concentrate TDS. Example: TDS 2000
                                    // at 15% gives (2000 + 2352.94) / 2 ≈ 2176.47, and at 99.5%
                                    // rejection Perm.ppm ≈ 10.88.
                                    Perm.ppm = (1 - Rej.feed / 100d) * (Area1 + Area1 / (1 - Recovery / 100)) / 2;
                                    break;
                                default:
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    break;
                            }
                            break;
                        case "ES":
                            switch (variant)
                            {
                                case "L":
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    break;
                                default:
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    break;
                            }
                            break;
                        case "AFR":
                            switch (variant)
                            {
                                case "G2":
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    break;
                                default:
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    break;
                            }
                            break;

                        default:
                            Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                            break;

                    }
                }
            }
            else if (product.waterType == WaterType.NFWater)
            {
                // Same swap as the TCF branch, so NF and MOST names come through as UES. Only NF 9
                // names take the averaged-TDS permeate there.
                WriteLine("@@TCF INFO: ELSE(" + product.productsName + ")");

                var nameTokens = product.productsName.Split(Convert.ToChar(" "));
                if (nameTokens.Length == 2 && product.productsName.Contains("NF"))
                {
                    nameTokens = "BW 400 UES".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("NF"))
                {
                    nameTokens = "BW 400 UES".Split(Convert.ToChar(" "));
                }
                else if (nameTokens.Length == 2 && product.productsName.Contains("MOST"))
                {
                    nameTokens = "BW 400 UES".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("MOST"))
                {
                    nameTokens = "BW 400 UES".Split(Convert.ToChar(" "));
                }
                else if (nameTokens.Length == 2 && product.productsName.Contains("MaxRO"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("MaxRO"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }
                else if (product.productsName.Contains("UHP RO"))
                {
                    nameTokens = "BW 400 R G2".Split(Convert.ToChar(" "));
                }

                var gasket = string.Empty;
                try
                {
                    gasket = nameTokens[2].ToUpper();
                }
                catch { }
                if (nameTokens.Length <= 3)
                {
                    switch (gasket)
                    {
                        case "UES":
                            if (product.productsName == "NF 9")
                            {
                                Perm.ppm = (1 - Rej.feed / 100d) * (Area1 + Area1 / (1 - Recovery / 100)) / 2;
                            }
                            else if (product.productsName.Contains("NF 9"))
                            {
                                Perm.ppm = (1 - Rej.feed / 100d) * (Area1 + Area1 / (1 - Recovery / 100)) / 2;
                            }
                            else
                            {
                                Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                            }
                            break;
                        default:
                            Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                            break;
                    }
                }
                else
                {
                    var family = nameTokens[2].ToUpper();
                    var variant = nameTokens[3].ToUpper();
                    switch (family)
                    {
                        case "R":
                            switch (variant)
                            {
                                case "DURA":
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    if (Area == 400)
                                    {
                                        Pre_factor_psid = 0.0050154739;
                                        Power_factor_psid = 1.6340373911;
                                    }
                                    break;
                                case "G2":
                                    Perm.ppm = (1 - Rej.feed / 100d) * (Area1 + Area1 / (1 - Recovery / 100)) / 2;
                                    break;
                                default:
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    break;
                            }
                            break;
                        case "ES":
                            switch (variant)
                            {
                                case "L":
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    break;
                                default:
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    break;
                            }
                            break;
                        case "AFR":
                            switch (variant)
                            {
                                case "G2":
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    break;
                                default:
                                    Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                                    break;
                            }
                            break;

                        default:
                            Perm.ppm = (1 - Rej.feed / 100d) * Area1;
                            break;
                    }
                }
            }


            // A boron mass balance over the element gives the concentrate boron. Example: Boron 5,
            // Perm.B 0.55 and r 0.15 give (5 − 0.0825) / 0.85 ≈ 5.785.
            Con.B = (productCondition.Boron - (Perm.B) * (Recovery / 100d)) / (1 - Recovery / 100d);
            // Raises the feed–concentrate average boron, minus its permeate share, by the
            // polarization factor Cb_Cw; Cb on the next line is the boron at the membrane wall.
            double B_permeate_fraction = Cb_Cw * (1 - (Perm.B) / ((productCondition.Boron + Con.B) / 2)) + (Perm.B) / ((productCondition.Boron + Con.B) / 2);
            double Cb = ((productCondition.Boron + Con.B) / 2) * B_permeate_fraction;
            // Splits Cb by the weight 10^(Ph − 9.055) / (1 + 10^(Ph − 9.055)); at Ph 9.055 half
            // goes to borate and half stays as boric acid.
            double B_borate_ion = Cb * Q_Math.MathPow(10, Ph - 9.055) / (1 + Q_Math.MathPow(10, Ph - 9.055));
            double B_boric_acid = Cb - B_borate_ion;
            // The boric-acid permeability is taken relative to the wall boric acid and scaled by
            // flux, the B temperature coefficient and PF. It is finite only while B_boric_acid
            // exceeds Perm.B.
            B_boricacid = Perm.B / (B_boric_acid - Perm.B) * (LtdPerElement / Area) * TCF1.CoefficientB * PF;
            // SC is fixed at 2 before the test, so Pdeff always takes the second form, without the
            // 0.000505 × Deltapi2 term. Callers also receive SC as 2.
            SC = 2;
            if (SC == 1)
                Pdeff = (LtdPerElement / Area) / Pi * TCF1.CoefficientA * FF / (1 - 0.000505 * Deltapi2);
            else
                Pdeff = (LtdPerElement / Area) / Pi * TCF1.CoefficientA * FF;
            // The water coefficient is flux per net driving pressure, times the A temperature
            // coefficient and FF.
            A = Pdeff;

            // The salt coefficient is the permeate-to-wall concentration ratio times flux, the B
            // temperature coefficient and PF. Perm.ppm here is the value left by the water-type
            // branches.
            B = Perm.ppm / DeltaC * (LtdPerElement / Area) * TCF1.CoefficientB * PF;


            // These three ref outputs get fixed values and do not depend on the product or the
            // condition.
            B_Fe = 0.014;
            B_PO4 = 0.014;
            B_SiO2 = 0.0145;


            #endregion
        }
    }
}
