using System.IO;
using Newtonsoft.Json;
using QPlusLib;
using Xunit;

namespace QPlusLib.Tests
{
    public class ProjectFileTests
    {
        [Fact]
        public void Saved_project_loads_back_equal()
        {
            Project p = SeawaterPlant.Create();
            p.ProjectName = "Plant A";
            p.nowUnit.Flow = FlowType.GallonsPerMinute;
            p.nowUnit.Pressure = PressureType.Psi;
            p.FeedWaterSource.ChargeBalance = ChargeBalanceType.SpecifiedIons;
            p.FeedWaterSource.SpecifiedIons_Chloride = true;
            p.passList[0].RecirculationInfo.ConcentrateValueType = ValueType.GallonsPerMinute;
            p.ERD.type = ERDType.Isobaric;
            string path = Path.Combine(Path.GetTempPath(), "qplus-roundtrip-" + System.Guid.NewGuid().ToString("N") + ".qplus");
            try
            {
                p.SaveFile(path);
                Project loaded = new Project().loadFile(path);

                Assert.NotNull(loaded);
                Assert.Equal(path, loaded.fileName);
                Assert.Equal("Plant A", loaded.ProjectName);
                Assert.Equal(JsonConvert.SerializeObject(p.passList), JsonConvert.SerializeObject(loaded.passList));
                Assert.Equal(JsonConvert.SerializeObject(p.FeedWaterSource), JsonConvert.SerializeObject(loaded.FeedWaterSource));
                Assert.Equal(JsonConvert.SerializeObject(p.DesignCondition), JsonConvert.SerializeObject(loaded.DesignCondition));
                Assert.Equal(JsonConvert.SerializeObject(p.nowUnit), JsonConvert.SerializeObject(loaded.nowUnit));
                Assert.Equal(ERDType.Isobaric, loaded.ERD.type);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Binary_project_file_loads()
        {
            Project p = SeawaterPlant.Create();
            p.ProjectName = "Plant B";
            string path = Path.Combine(Path.GetTempPath(), "qplus-binary-" + System.Guid.NewGuid().ToString("N") + ".qplus");
            try
            {
                using (FileStream f = File.Create(path))
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(f, p);
                Project loaded = new Project().loadFile(path);

                Assert.Equal("Plant B", loaded.ProjectName);
                Assert.Equal(634000, loaded.passList[0].PermeateFlow);
                Assert.Equal("SW 400 R", loaded.passList[0].StageList[0].ElementList[0].ProductName);
                Assert.Equal("Chloride", loaded.passList[0].TankInfo.nameDB["Cl"]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Xml_save_that_fails_throws()
        {
            XMLSerializerControl xml = new XMLSerializerControl();
            string path = Path.Combine(Path.GetTempPath(), "qplus-missing-" + System.Guid.NewGuid().ToString("N"), "plant.xml");

            Assert.Throws<DirectoryNotFoundException>(() => xml.SerializeObject(new CPFD(), path));
            Assert.Throws<System.InvalidOperationException>(() => xml.SerializeObject(new Project()));
        }
    }
}
