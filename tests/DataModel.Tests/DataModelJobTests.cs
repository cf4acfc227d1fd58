using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Model.DataModel.Extensions;
using Brarivik.Model.DataModel.Resources;
using Xunit;

namespace DataModel.Tests
{
    [Collection("Database")]
    public class DataModelJobTests
    {
        private readonly DatabaseFixture _db;

        public DataModelJobTests(DatabaseFixture db) { _db = db; }

        private static IBase_SpecGroup Settings(CBase_Module m) => m.Spec.channels["Ch1"].groups["Settings"];

        [Fact]
        public void OpenDatabase_ListsEnabledModuleTypesOnly()
        {
            var module = new CBase_Module();
            module.SetSourcePath(_db.DevicePath);
            Assert.Equal(new[] { "TESTMOD" }, module.Types.Values);
        }

        [Fact]
        public void Recordset_CountsRowsAndEmptyResultAsZero()
        {
            CBase_Module module = _db.LoadModule();
            Assert.Equal(2, module.mDB.Execute("ModuleTypes").RecordCount);
            Assert.Equal(0, module.mDB.Execute("SELECT * FROM ModuleTypes WHERE IDX = 99").RecordCount);
            Assert.Equal("Brarivik", module.mDB.Execute("Select vendor from Versions where VERSION_IDX = 1").get_Fields("VENDOR"));
        }

        [Fact]
        public void Recordset_OpenOnAnOpenCursorRunsTheNewQuery()
        {
            CBase_Module module = _db.LoadModule();
            Recordset rs = module.mDB.Execute("ModuleTypes");
            rs.Open("Versions");
            Assert.Null(rs.ErrorText);
            Assert.Equal("Brarivik", rs.get_Fields("vendor"));
        }

        [Theory]
        [InlineData(9, "Channel 1", "Settings", "Length", "Run time")]
        [InlineData(7, "Kanal 1", "Einstellungen", "Länge", "Laufzeit")]
        public void LoadModule_BuildsTreeWithTextsOfTheLanguage(int language, string channel, string group, string length, string runTime)
        {
            CBase_Module module = _db.LoadModule(language);
            IBase_SpecChannel ch = module.Spec.channels["Ch1"];
            Assert.Equal(channel, ch.Gui.name);
            Assert.Equal(new[] { "Settings", "Info" }, ch.groups.Keys);
            Assert.Equal(group, Settings(module).Gui.name);
            Assert.Equal("Main", Settings(module).Gui.blocks.Keys.Single());
            Assert.Equal(new[] { "Main", "TREND" }, ch.Gui.blocks.Keys);
            IBase_GuiParameter p = Settings(module).parameters["Length"].Gui;
            Assert.Equal(length, p.name);
            Assert.Equal("mm", p.unit);
            Assert.Equal(runTime, Settings(module).parameters["RunTime"].Gui.name);
            Assert.Equal(new[] { "Length", "RunTime", "Factor", "Price", "Mode", "Variant", "Limit", "Extra" }, Settings(module).parameters.Keys);
        }

        [Fact]
        public void ModuleExtensions_GiveDeviceTypeImageAndParametersByBlock()
        {
            CBase_Module module = _db.LoadModule();
            Assert.Equal(4711, module.GetDeviceTypeId());
            Assert.Equal("A", module.GetSubDeviceType());
            Assert.Equal("testmod.png", module.GetModuleImagePath("1"));
            Assert.Equal("", module.GetModuleImagePath("1; DROP TABLE Texts"));
            Assert.Equal(new[] { "Length", "RunTime", "Factor", "Price", "Mode", "Variant", "Limit" }, module.Spec.GetParametersByBlock("Main").Select(p => p.id));
            Assert.Equal(new[] { "Temperature" }, module.Spec.GetTrendParameters().Select(p => p.id));
        }

        [Theory]
        [InlineData("Length", "10", "42", "42", "42")]
        [InlineData("RunTime", "1:02:05", "0:10:00", "0:10:00", "600")]
        [InlineData("Factor", "1.50", "2.25", "2.25", "2.25")]
        [InlineData("Price", "12.5", "99.95", "99.95", "99.95")]
        [InlineData("Mode", "Off", "On", "On", "1")]
        [InlineData("Variant", "Alpha", "Beta", "Beta", "B")]
        public void GuiValue_FormatsDefaultAndStoresNewValue(string id, string shown, string input, string shownAfter, string stored)
        {
            IBase_SpecParameter p = Settings(_db.LoadModule()).parameters[id];
            var changed = new List<string>();
            p.Gui.OnParameterValueChanged += x => changed.Add(x.id);
            Assert.Equal(shown, p.Gui.value);
            Assert.False(p.Gui.modified);

            p.Gui.value = input;

            Assert.Equal(shownAfter, p.Gui.value);
            Assert.Equal(stored, p.realvalueForStorage);
            Assert.True(p.Gui.modified);
            Assert.Equal(new[] { id }, changed);
            p.Gui.ClearModified();
            Assert.False(p.Gui.modified);
        }

        [Fact]
        public void StringValue_IsSetAndLimitedInLength()
        {
            IBase_SpecParameter name = _db.LoadModule().Spec.channels["Ch1"].groups["Info"].parameters["Name"];
            name.Gui.value = "reader1";
            Assert.Equal("reader1", name.Gui.value);
            name.Gui.value = "much-too-long";
            Assert.Equal("reader1", name.Gui.value);
        }

        [Theory]
        [InlineData("Length", "150")]
        [InlineData("Length", "-1")]
        [InlineData("Factor", "10.5")]
        [InlineData("Mode", "7")]
        [InlineData("Length", "abc")]
        [InlineData("Factor", "abc")]
        [InlineData("Price", "abc")]
        [InlineData("Mode", "abc")]
        public void GuiValue_OutsideTheLimitsOrNoNumberIsRolledBack(string id, string input)
        {
            IBase_SpecParameter p = Settings(_db.LoadModule()).parameters[id];
            string before = p.Gui.value;
            Assert.False(p.Gui.consistent(input));
            p.Gui.value = input;
            Assert.Equal(before, p.Gui.value);
            Assert.True(p.Gui.consistent());
            Assert.False(p.Gui.modified);
        }

        [Fact]
        public void UnknownFlag_IsSetAndClearedByANewValue()
        {
            IBase_GuiParameter p = Settings(_db.LoadModule()).parameters["Length"].Gui;
            p.SetUnknown();
            Assert.True(p.unknown);
            p.value = "11";
            Assert.False(p.unknown);
        }

        [Fact]
        public void ModelData_RoundTripsByChannelGroupParameterKey()
        {
            CBase_Module source = _db.LoadModule();
            Settings(source).parameters["Length"].Gui.value = "77";
            Settings(source).parameters["Variant"].Gui.value = "Beta";
            IndexedDictionary<string> data = source.GetModelData(eParameterKind.eParamKindAllKinds);
            Assert.Equal("77", data["Ch1;Settings;Length"]);
            Assert.Equal("dev", data["Ch1;Info;Name"]);

            CBase_Module target = _db.LoadModule();
            target.SetModuleData(eParameterKind.eParamKindAllKinds, data);

            Assert.Equal("77", Settings(target).parameters["Length"].Gui.value);
            Assert.Equal("77", System.Convert.ToString(target.Environment["LastLength"]));
            Assert.Equal("Beta", target.Spec.GetParameter("Ch1;Settings;Variant").Gui.value);
        }

        [Fact]
        public void StoredNotANumberFloat_IsRestored()
        {
            IBase_SpecParameter p = Settings(_db.LoadModule()).parameters["Factor"];
            p.realvalueForStorage = "QNAN";
            Assert.Equal("QNAN", p.realvalueForStorage);
        }

        [Fact]
        public void ScriptedDependency_DisablesAndReconfiguresOtherParameters()
        {
            IBase_SpecGroup g = Settings(_db.LoadModule());
            Assert.Equal(eParameterConfigState.eParameterDisabled, g.parameters["Extra"].Gui.configState);
            Assert.Equal(10, g.parameters["Limit"].Gui.Max);

            g.parameters["Mode"].Gui.value = "On";
            Assert.Equal(eParameterConfigState.eParameterValid, g.parameters["Extra"].Gui.configState);
            Assert.Equal(50, g.parameters["Limit"].Gui.Max);
            Assert.Equal(8, g.parameters["Limit"].Gui.Spec.desc("IDX"));

            g.parameters["Mode"].Gui.value = "Off";
            Assert.Equal(eParameterConfigState.eParameterDisabled, g.parameters["Extra"].Gui.configState);
            Assert.Equal(10, g.parameters["Limit"].Gui.Max);
        }

        [Fact]
        public void Environment_RaisesChangedAndIsSeenByScripts()
        {
            CBase_Module module = _db.LoadModule();
            var seen = new List<string>();
            module.OnEnvironmentChanged += (m, key, value) => seen.Add(key + "=" + value);
            module.Environment["Site"] = "Hall 2";
            Assert.Equal(new[] { "Site=Hall 2" }, seen);
            Assert.Equal("Hall 2", Settings(module).EvaluateScript("ENV.S(\"Site\")"));
            Assert.Equal("", Settings(module).EvaluateScript("ENV.S(\"NoSuchKey\")"));
        }

        [Fact]
        public void ScriptSel_WithNoMatchGivesTheDefault()
        {
            Assert.Equal("0", System.Convert.ToString(Settings(_db.LoadModule()).EvaluateScript("CONFG.SEL(\"GroupId\", \"Info\", 1, 0)")));
        }

        [Fact]
        public void Clone_CopiesValuesAndCompareSeesADifference()
        {
            CBase_Module module = _db.LoadModule();
            Settings(module).parameters["Length"].Gui.value = "33";
            module.Environment["Site"] = "A";
            IBase_SpecModule clone = module.Clone();

            Assert.Equal("33", clone.channels["Ch1"].groups["Settings"].parameters["Length"].Gui.value);
            Assert.False(clone.channels["Ch1"].groups["Settings"].parameters["Length"].Gui.modified);
            Assert.Equal("A", clone.Environment["Site"]);
            Assert.True(module.Compare(clone));

            clone.channels["Ch1"].groups["Settings"].parameters["Length"].Gui.value = "34";
            Assert.False(module.Compare(clone));
        }

        [Fact]
        public void DisposingAClone_LeavesTheOriginalsScriptsWorking()
        {
            CBase_Module module = _db.LoadModule();
            ((CBase_Module)module.Clone()).Dispose();
            module.Environment["Site"] = "B";
            Assert.Equal("B", Settings(module).EvaluateScript("ENV.S(\"Site\")"));
        }

        [Theory]
        [InlineData("de-DE", "BTN_CANCEL", "Abbrechen", "hilfe.html", 255)]
        [InlineData("en-US", "btn_cancel", "Cancel", "help.html", 0)]
        public void Resources_GiveTextImageAndFileOfTheLanguage(string culture, string key, string text, string file, int red)
        {
            using (var server = new ResourceServer(_db.ResourcePath, new CultureInfo(culture)))
            {
                Assert.Equal(text, server.GetText(key));
                Assert.Equal(System.IO.Path.Combine(_db.Folder, file), server.GetFile("HELP_MAIN"));
                Assert.Equal(red, ((System.Drawing.Bitmap)server.GetImage("IMG_LOGO")).GetPixel(0, 0).R);
            }
        }

        [Fact]
        public void Resources_MissingTextFallsBackAndIsReported()
        {
            using (var server = new ResourceServer(_db.ResourcePath, new CultureInfo("en-US")))
            {
                var missing = new List<string>();
                server.OnResourceIsMissing += (s, e) => missing.Add(e.ID);
                Assert.Equal("Nur Deutsch", server.GetText("LBL_ONLYDE"));
                Assert.Equal("NOPE", server.GetText("NOPE"));
                Assert.Equal(new[] { "NOPE" }, missing);
            }
        }

        [Fact]
        public void Resources_SetTextIsReadBackUnderACultureNeitherEnglishNorGerman()
        {
            using (var server = new ResourceServer(_db.ResourcePath, new CultureInfo("fr-FR")))
            {
                Assert.True(server.SetText("BTN_OK", "D'accord"));
                string shown = server.GetText("BTN_OK");
                server.SetText("BTN_OK", "OK");
                Assert.Equal("D'accord", shown);
            }
        }

        [Fact]
        public void UserAccessLevels_ComeWithNamesAndPasswords()
        {
            var levels = _db.LoadModule().GetUserAccessLevels().ToList();
            Assert.Equal(new[] { 0, 1, 2 }, levels.Select(l => l.cv));
            Assert.Equal(new[] { "Operator", "Service", "Expert" }, levels.Select(l => l.LevelName));
            Assert.False(levels[0].PasswordRequired);
            Assert.Equal("service", levels[1].Password);
        }
    }
}
