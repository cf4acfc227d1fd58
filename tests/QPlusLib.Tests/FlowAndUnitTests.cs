using System;
using QPlusLib;
using Xunit;

namespace QPlusLib.Tests
{
    public class FlowAndUnitTests
    {
        [Theory]
        [InlineData(75, 75, 0, 0)]     // permeate + recovery
        [InlineData(75, 0, 100, 0)]    // permeate + feed
        [InlineData(75, 0, 0, 25)]     // permeate + concentrate
        [InlineData(0, 75, 100, 0)]    // recovery + feed
        [InlineData(0, 75, 0, 25)]     // recovery + concentrate
        [InlineData(0, 0, 100, 25)]    // feed + concentrate
        public void Flowrate_any_two_give_the_rest(double p, double r, double f, double c)
        {
            Q_Functions.Flowrate(ref p, ref r, ref f, ref c);

            Assert.Equal(75, p, 6);
            Assert.Equal(75, r, 6);
            Assert.Equal(100, f, 6);
            Assert.Equal(25, c, 6);
        }

        [Fact]
        public void Flowrate_with_one_value_changes_nothing()
        {
            double p = 75, r = 0, f = 0, c = 0;
            Q_Functions.Flowrate(ref p, ref r, ref f, ref c);
            Assert.Equal(new double[] { 75, 0, 0, 0 }, new[] { p, r, f, c });
        }

        [Theory]
        [InlineData(false, 450)]   // one pass: pass-1 permeate + blending - recirculation
        [InlineData(true, 350)]    // two passes: pass-2 permeate + pass-1 split + blending - recirculation
        public void SystemFlowRate_sums_the_passes(bool twoPass, double permeate)
        {
            double f = 0, p = 0, c = 0, rec = 0;
            Q_Functions.SystemFlowRate(twoPass, false, 1000, 0, 500, 300, 100, 50, 50, ref f, ref p, ref c, ref rec);

            Assert.Equal(1000, f);
            Assert.Equal(permeate, p);
            Assert.Equal(1000 - permeate, c);
            Assert.Equal(permeate / 10, rec, 9);
        }

        // Flows are stored in gpd, pressures in psi and fluxes in gfd; each entered unit is
        // converted for storage and printed back.
        [Theory]
        [InlineData("flow", (int)FlowType.GallonsPerDay, 10)]
        [InlineData("flow", (int)FlowType.GallonsPerMinute, 14400)]
        [InlineData("flow", (int)FlowType.m3PerDay, 2641.72)]
        [InlineData("flow", (int)FlowType.m3PerHour, 63401.49)]
        [InlineData("flow", (int)FlowType.MegalitresPerDay, 2642000)]
        [InlineData("pressure", (int)PressureType.Psi, 10)]
        [InlineData("pressure", (int)PressureType.bar, 145.04)]
        [InlineData("pressure", (int)PressureType.MPa, 1450.38)]
        [InlineData("flux", (int)FluxType.GallonsPerSquareFootDay, 10)]
        [InlineData("flux", (int)FluxType.LitersPerSquareMeterHour, 5.89)]
        public void Ten_units_are_stored_and_printed_back(string kind, int unit, double stored)
        {
            Func<double, double> save, print;
            switch (kind)
            {
                case "flow":
                    save = v => Q_Conversion.flowChangeForSave(v, (FlowType)unit);
                    print = v => Q_Conversion.flowChangeForPrint(v, (FlowType)unit);
                    break;
                case "pressure":
                    save = v => Q_Conversion.pressureChangeForSave(v, (PressureType)unit);
                    print = v => Q_Conversion.pressureChangeForPrint(v, (PressureType)unit);
                    break;
                default:
                    save = v => Q_Conversion.fluxChangeForSave(v, (FluxType)unit);
                    print = v => Q_Conversion.fluxChangeForPrint(v, (FluxType)unit);
                    break;
            }

            Assert.Equal(stored, save(10), 6);
            Assert.Equal(10, print(save(10)), 9);
        }

        [Fact]
        public void Temperature_converts_both_ways()
        {
            Assert.Equal(77, Q_Conversion.CtoF(25), 4);
            Assert.Equal(25, Q_Conversion.FtoC(77), 9);
        }
    }
}
