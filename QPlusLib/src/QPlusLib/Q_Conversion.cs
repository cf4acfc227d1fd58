/*
 * Static helpers that convert values between user-selected units and a set of base units: gpd for
 * flow, psi for pressure and gfd for flux. Each ForSave method turns a value in the chosen unit
 * into the base unit, and each ForPrint method turns a base value into the chosen unit. Both
 * directions call one-line factor functions, whose results pass through twoPoint. The class also
 * sums ion fields into a TDS total, maps unit text to ValueType and parses numeric text without
 * throwing.
 */
using System;

namespace QPlusLib
{
    /// <summary>
    /// 단위 변환을 위한 클래스
    /// </summary>
    public static class Q_Conversion
    {
        /// <summary>
        /// 이온 성분의 mg/L(unitType.News) 합을 구한다 
        /// </summary>
        /// <returns></returns>
        public static double getTDS(_Ioncomposition ion)
        {
            double _TDS;

    
            // A plain sum of the listed fields, in which Fe and PO4 are not included and the TDS
            // field is not read. For example, Na 100 and Cl 150 with everything else zero give
            // 250.
            _TDS = ion.NH4 + ion.Na + ion.K + ion.Mg + ion.Ca + ion.Sr + ion.Ba +
                         ion.F + ion.Cl + ion.SO4 + ion.NO3 + ion.CO3 + ion.HCO3 +
                         ion.B + ion.Br + ion.SiO2;
      
            return _TDS;

        }

        /// <summary>
        /// AdjFeed(mg/L) TDS합을 구함
        /// </summary>
        /// <param name="ion"></param>
        /// <returns></returns>
        public static double getTDS(_AdjFeed ion)
        {
            double _TDS;
      
            // The same sum over an _AdjFeed, again without Fe and PO4.
            _TDS = ion.NH4 + ion.Na + ion.K + ion.Mg + ion.Ca + ion.Sr + ion.Ba +
                         ion.F + ion.Cl + ion.SO4 + ion.NO3 + ion.CO3 + ion.HCO3 +
                         ion.B + ion.Br + ion.SiO2;
   
            return _TDS;
        }

        public static ValueType StringToValueType(string text)
        {
            // The match is exact and case-sensitive. Null text, or text such as "GPD" or "m3/d"
            // without the superscript, reaches default and keeps this GallonsPerDay value.
            ValueType valueType = ValueType.GallonsPerDay;
            switch (text)
            {
                case "gpd":
                    valueType = ValueType.GallonsPerDay;
                    break;
                case "gpm":
                    valueType = ValueType.GallonsPerMinute;
                    break;
                case "m³/d":
                    valueType = ValueType.m3PerDay;
                    break;
                case "m³/h":
                    valueType = ValueType.m3PerHour;
                    break;
                case "mld":
                    valueType = ValueType.MegalitresPerDay;
                    break;
                case "%":
                    valueType = ValueType.percent;
                    break;
                default:
                    break;
            }
            return valueType;
        }

        public static double doubleParse(string s)
        {
            try
            {
                // Commas are removed before parsing, so "1,234.5" becomes 1234.5. Text that still
                // fails to parse, or a null string, returns 0 instead of throwing.
                return double.Parse(s.Replace(",", ""));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Flux Conversion
        ///  gfd = g/ft²/day
        ///  lmh = LMH,       L/m²/ hour
        ///  
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double fluxChangeForPrint(double value, FluxType fluxType, bool useDecimalPointLength = false)
        {
            double converted = 0;
            // GallonsPerSquareFootDay passes through unchanged. LitersPerSquareMeterHour divides
            // by 0.589, so 5.89 gfd prints as 10 lmh. Any other FluxType gives 0.
            switch (fluxType)
            {
                case FluxType.GallonsPerSquareFootDay:
                    converted = value;
                    break;
                case FluxType.LitersPerSquareMeterHour:
                    converted = gfd2lmh(value);
                    break;
                default:
                    break;
            }

            // Rounding to two decimals happens only here and in the other print methods, and only
            // when the caller asks for it.
            if (useDecimalPointLength)
                return Math.Round(converted, 2);
            else
                return converted;
        }




        public static double fluxChangeForSave(double value, FluxType fluxType)
        {
            double converted = 0;
            // The inverse of fluxChangeForPrint: 10 lmh is saved as 5.89 gfd. Any other FluxType
            // gives 0.
            switch (fluxType)
            {
                case FluxType.GallonsPerSquareFootDay:
                    converted = value;
                    break;
                case FluxType.LitersPerSquareMeterHour:
                    converted = lmh2gfd(value);
                    break;
                default:
                    break;
            }
            return converted;
        }


        /// <summary>
        /// 압력 변환 ( psi, bar, MPa)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pressureType"></param>
        /// <returns></returns>
        public static double pressureChangeForPrint(double value, PressureType pressureType, bool useDecimalPointLength = false)
        {
            double converted = 0;
            // psi passes through unchanged, bar divides by 14.504 and MPa divides by 145.038. So
            // 14.504 psi prints as 1 bar and 145.038 psi prints as 1 MPa. Any other PressureType
            // gives 0.
            switch (pressureType)
            {
                case PressureType.Psi:
                    converted = value;
                    break;
                case PressureType.bar:
                    converted = psi2Bar(value);
                    break;
                case PressureType.MPa:
                    converted = psi2MPa(value);
                    break;
                default:
                    break;
            }


            if (useDecimalPointLength)
                return Math.Round(converted, 2);
            else
                return converted;
        }



        public static double pressureChangeForSave(double value, PressureType pressureType)
        {
            double converted = 0;
            // Multiplies by the same factors that pressureChangeForPrint divides by, so an
            // unrounded print followed by a save returns the psi value up to floating-point error.
            switch (pressureType)
            {
                case PressureType.Psi:
                    converted = value;
                    break;
                case PressureType.bar:
                    converted = bar2Psi(value);
                    break;
                case PressureType.MPa:
                    converted = MPa2Psi(value);
                    break;
                default:
                    break;
            }
            return converted;
        }




        /// <summary>
        /// 유량 변환 ( gpd, gpm, m3PerDay, m3PerHour, mld)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="flowType"></param>
        /// <returns></returns>
        public static double flowChangeForPrint(double value, FlowType flowType, bool useDecimalPointLength = false)
        {
            double converted = 0;
            // gpd passes through unchanged. 1440 gpd prints as 1 gpm, 264.172 gpd as 1 m³/d,
            // 6340.149 gpd as 1 m³/h and 264200 gpd as 1 Mld. Any other FlowType gives 0.
            switch (flowType)
            {
                case FlowType.GallonsPerDay:
                    converted = value;
                    break;
                case FlowType.GallonsPerMinute:
                    converted = GPD2GPM(value);
                    break;
                case FlowType.m3PerDay:
                    converted = GPD2M3d(value);
                    break;
                case FlowType.m3PerHour:
                    converted = GPD2M3h(value);
                    break;
                case FlowType.MegalitresPerDay:
                    converted = GPD2Mld(value);
                    break;

                default:
                    break;
            }
            if (useDecimalPointLength)
                return Math.Round(converted, 2);
            else
                return converted;
        }



        public static double flowChangeForSave(double value, FlowType flowType)
        {
            double converted = 0;
            // Multiplies by the factors that flowChangeForPrint divides by. For example, 2 gpm is
            // saved as 2880 gpd. Any other FlowType gives 0.
            switch (flowType)
            {
                case FlowType.GallonsPerDay:
                    converted = value;
                    break;
                case FlowType.GallonsPerMinute:
                    converted = GPM2GPD(value);
                    break;
                case FlowType.m3PerDay:
                    converted = M3d2GPD(value);
                    break;
                case FlowType.m3PerHour:
                    converted = M3h2GPD(value);
                    break;
                case FlowType.MegalitresPerDay:
                    converted = Mld2GPD(value);
                    break;
                default:
                    break;
            }
            return converted;
        }




        public static string flowConvert(FlowType t)
        {
            // Only the two cubic-metre units get written labels. Every other FlowType is shown by
            // its enum name, for example GallonsPerDay.
            switch (t)
            {
                case FlowType.m3PerDay:
                    return "m3/d";
                case FlowType.m3PerHour:
                    return "m3/hr";
                default:
                    break;
            }

            return t.ToString();

        }

        public static double twoPoint(double value)
        {
            // Returns its argument unchanged, so none of the factor functions below round their
            // results.
            return value;
        }

        /// <summary>
        /// Fahrenheit is Celsius × 1.8 + 32, and FtoC reverses this by subtracting 32 and dividing
        /// by 1.8.
        /// </summary>
        public static double CtoF(double value) => twoPoint(value * 1.8f + 32.0);
        public static double FtoC(double value) => twoPoint((value - 32.0) / 1.8);

        public static double GPM2GPD(double value) => twoPoint(value * 1440.0);
        public static double M3d2GPD(double value) => twoPoint(value * 264.172);
        public static double M3h2GPD(double value) => twoPoint(value * 6340.149);
        public static double Mld2GPD(double value) => twoPoint(value * 264200.0);

        public static double GPD2GPM(double value) => twoPoint(value / 1440.0);
        public static double GPD2M3d(double value) => twoPoint(value / 264.172);
        public static double GPD2M3h(double value) => twoPoint(value / 6340.149);
        public static double GPD2Mld(double value) => twoPoint(value / 264200.0);

        public static double psi2Bar(double value) => twoPoint(value / 14.504);
        public static double psi2MPa(double value) => twoPoint(value / 145.038);
        public static double bar2Psi(double value) => twoPoint(value * 14.504);
        public static double MPa2Psi(double value) => twoPoint(value * 145.038);

        /// <summary>
        /// Here 1 lmh counts as 0.589 gfd, so 20 lmh gives 11.78 gfd, and gfd2lmh divides by the
        /// same factor.
        /// </summary>
        public static double lmh2gfd(double value) => twoPoint(value * 0.589);
        public static double gfd2lmh(double value) => twoPoint(value / 0.589);


        /// <summary>
        /// The two factors are not exact inverses. 1 kgal becomes 3.785 m³, and converting that
        /// back gives 0.99924.
        /// </summary>
        public static double kgal2m3(double value) => twoPoint(value * 3.785);
        public static double m32kgal(double value) => twoPoint(value * 0.264);

    }
}
