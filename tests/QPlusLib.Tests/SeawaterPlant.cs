using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using QPlusLib;
using Xunit;

// Loading a project rewrites the product and test-condition files the calculations read.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QPlusLib.Tests
{
    /// <summary>
    /// Writes the data files the library reads beside the program (product catalogue, test
    /// conditions, language marker, ValueLog folder) and builds a one-pass seawater project:
    /// 20 vessels of 7 "SW 400 R" elements (400 ft², 7500 gpd), 634000 gpd permeate at 45 %.
    /// </summary>
    static class SeawaterPlant
    {
        public static products Product = new products
        {
            No = 1, productsName = "SW 400 R", waterType = WaterType.SeaWater, elementSize = 8, ft2 = 400, gpd = 7500,
            rejection = 99.8f, boronRejection = 93, feedSpacer = 28, testCondition = "1", testConditionString = "SW",
        };
        public static editCondition Condition = new editCondition
        {
            No = 1, Type = "Seawater RO Test Conditions", Name = "SW", TDS = 32000, FeedPressure = 800, Recovery = 8, Temputure = 25, Ph = 8, Boron = 5,
        };

        static SeawaterPlant()
        {
            // The program reads these with backslash paths; written through the same expressions
            // they land where it looks, with or without MONO_IOMAP.
            string sp = Application.StartupPath;
            Directory.CreateDirectory(Path.Combine(sp, "lang", "default"));
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ValueLog"));
            File.WriteAllText(sp + "\\lang\\default\\default.txt", "English");
            File.WriteAllText(sp + "\\product.bin", JsonConvert.SerializeObject(new List<products> { Product }));
            File.WriteAllText(sp + "\\TestCondition.bin", JsonConvert.SerializeObject(new List<editCondition> { Condition }));
        }

        public static Project Create()
        {
            Project p = new Project();
            p.editWaterSourceList.Add(new waterSource { No = 1, Name = "Seawater-Open Intake (SDI<5)", SDI = 5, FlowLoss = 7, SaltPassageIncrease = 7 });
            p.editProductList.Add(Product);
            p.editConditionList.Add(Condition);
            p.defaultSetup();
            waterType wt = p.FeedWaterSource.WaterType;
            wt.Na.ppm = 10556; wt.Cl.ppm = 18980; wt.Mg.ppm = 1262; wt.Ca.ppm = 400; wt.K.ppm = 380;
            wt.SO4.ppm = 2649; wt.HCO3.ppm = 140; wt.B.ppm = 4.5; wt.Sr.ppm = 13; wt.Br.ppm = 65;
            p.DesignCondition.usePermeate = true;
            p.DesignCondition.useRecovery = true;
            CPass pass = p.passList[0];
            pass.PermeateFlow = 634000;
            pass.Recovery = 45;
            pass.StageList[0].NumberOfVessels = 20;
            pass.StageList[0].ElementList[0] = new CProduct { ProductName = "SW 400 R", ProductNumebr = 1, Length = 7, FeedSpacerThickness_mils = 34 };
            return p;
        }
    }
}
