using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarivik.Model.DataModel;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.ConfigContainer.Plugin;
using Brarivik.Model.Ui.Grid;
using Brarivik.Model.Ui.Grid.Models;
using Brarivik.Model.Ui.Grid.ViewModels;
using Xunit;

namespace DtmUi.Tests
{
    [Collection("Module")]
    public class GridTests
    {
        private readonly ModuleFixture _db;

        public GridTests(ModuleFixture db) { _db = db; }

        private ViewModelTreeList Build(CBase_Module module, int accessLevel = 0, string block = "Main")
        {
            var vm = new ViewModelTreeList(null, null, new[] { "FORCE", "TRACE" }, null, EDisplayModeNavigation.Recommended)
            {
                Module = module.Spec,
                ParameterAccessLevel = accessLevel
            };
            vm.BuildParameterTree(EGridMode.Module, block, eParameterKind.eParamKindAllKinds, false);
            return vm;
        }

        [Theory]
        [InlineData(0, "Main", "Ch1|Ch1;Settings|Length,RunTime,Factor,Price,Mode,Variant,Limit")]
        [InlineData(1, "Main", "Ch1|Ch1;Settings|Length,RunTime,Factor,Price,Mode,Variant,Limit,Extra")]
        [InlineData(0, "TREND", "Ch1|Ch1;Info|Name,Temperature")]
        public void BuildParameterTree_ShowsBlockParametersOfTheAccessLevelUnderChannelAndGroup(int level, string block, string expected)
        {
            var vm = Build(_db.LoadModule(), level, block);
            var channel = vm.Nodes.Single(n => n.NodeType == ENodeType.Channel);
            var group = vm.Nodes.Single(n => n.NodeType == ENodeType.Collection);
            var parameters = vm.Nodes.Where(n => n.NodeType == ENodeType.Parameter).ToList();
            Assert.Equal(expected, channel.Id + "|" + group.Id + "|" + string.Join(",", parameters.Select(p => ((IBase_SpecParameter)p.DataItem).id)));
            Assert.Equal(channel.Id, group.ParentId);
            foreach (var p in parameters)
                Assert.Equal(group.Id, p.ParentId);
            // navigation skips the channel and group rows
            Assert.Same(parameters[0], vm.GetParameterOfNode(channel, ViewModelTreeList.EDeviceNodeFirstLast.First));
            Assert.Same(parameters.Last(), vm.GetParameterOfNode(group, ViewModelTreeList.EDeviceNodeFirstLast.Last));
            Assert.Same(parameters[0], vm.GetNeighbourNode(parameters[1], ViewModelTreeList.EDeviceNodeMode.Previous));
        }

        [Fact]
        public void EditingANodeValue_WritesTheModelAndReportsTheParameter()
        {
            var vm = Build(_db.LoadModule());
            var changed = new List<string>();
            vm.DeviceNodeValueChanged += (s, e) => changed.Add(e.Parameter.id);
            var length = vm.Nodes.Single(n => n.Id == "Ch1;Settings;Length");
            length.Value = "42";
            Assert.Equal("42", ((IBase_SpecParameter)length.DataItem).Gui.value);
            Assert.Equal(new[] { "Length" }, changed);
        }

        [Fact]
        public void CompareToModule_MarksDifferingParametersAndShowsTheOtherValue()
        {
            var vm = Build(_db.LoadModule());
            var other = _db.LoadModule();
            Assert.True(vm.CompareToModule(other.Spec, "Device", true));

            other.Spec.channels["Ch1"].groups["Settings"].parameters["Length"].Gui.value = "77";
            Assert.False(vm.CompareToModule(other.Spec, "Device", true));
            var length = vm.Nodes.Single(n => n.Id == "Ch1;Settings;Length");
            Assert.Equal(GridImages.NotEqual, length.ImageId);
            Assert.Equal("77", length.CompareValue);
            Assert.Equal(GridImages.Equal, vm.Nodes.Single(n => n.Id == "Ch1;Settings;RunTime").ImageId);
            Assert.Equal("Device", vm.CompareHeader);
        }

        [Fact]
        public void ExportToCsv_WritesOneLinePerRowWithValueAndUnit()
        {
            var vm = Build(_db.LoadModule());
            string file = Path.Combine(_db.Folder, "grid.csv");
            vm.ExportToCsv(file);
            var lines = File.ReadAllLines(file);
            Assert.Equal("Path;Name;Value;Unit", lines[0]);
            Assert.Equal(vm.Nodes.Count + 1, lines.Length);
            Assert.Contains("Ch1;Settings;Length;Length;10;mm", lines.Select(l => l.Replace("\"", "")));
        }

        [Fact]
        public void GetArguments_ParsesPluginArgumentsOfTheParameter()
        {
            IBase_GuiParameter length = _db.LoadModule().Spec.channels["Ch1"].groups["Settings"].parameters["Length"].Gui;
            string plugin = length.GetArguments(out Dictionary<string, string> args);
            Assert.Equal("SLIDER", plugin);
            Assert.Equal(new Dictionary<string, string> { { "min", "1" }, { "max", "10" }, { "color", "0000ff" } }, args);
            Assert.Equal("10", length.GetArgumentValue(args["max"]));
        }

        [Theory]
        [InlineData("Length", typeof(ushort))]
        [InlineData("Limit", typeof(ushort))]
        [InlineData("Mode", typeof(byte))]
        [InlineData("Factor", typeof(double))]
        public void ConvertToCtsType_MapsTypeAndBitLengthOfTheParameter(string id, System.Type type)
        {
            IBase_GuiParameter p = _db.LoadModule().Spec.channels["Ch1"].groups["Settings"].parameters[id].Gui;
            Assert.Equal(type, p.ConvertToCtsType());
        }

        [Theory]
        [InlineData("P.item(\"Mode\")", true)]
        [InlineData("ENV.item(\"FDT20\")", true)]
        [InlineData("10", false)]
        [InlineData("", false)]
        public void VerifyContainsScript_TellsScriptsFromPlainValues(string text, bool script)
        {
            Assert.Equal(script, ArgumentParser.VerifyContainsScript(text));
        }
    }
}
