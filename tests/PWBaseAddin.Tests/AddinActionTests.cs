using System.IO;
using System.Linq;
using System.Threading;
using PWBaseAddin.ActionClasses;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.HelperClasses;
using PWFrameHost;
using PWID.Enumerations;
using PWID.Interfaces;
using Xunit;

namespace PWBaseAddin.Tests
{
    public class AddinActionTests : System.IDisposable
    {
        private class ExampleAddin : clsPWBaseAddin
        {
        }

        private readonly FrameHost host = new FrameHost();
        private readonly ExampleAddin addin = new ExampleAddin();

        public AddinActionTests()
        {
            host.LoadAddin("{EXAMPLE}", addin);
        }

        public void Dispose() => host.Dispose();

        private static enumActionState Run(clsBaseAction action)
        {
            var done = new ManualResetEventSlim();
            action.StateChanged += (s, state) => { if (state != enumActionState.NONE && state != enumActionState.ACTIVE) done.Set(); };
            Assert.True(action.StartAction());
            Assert.True(done.Wait(5000), "action did not finish");
            return action.State;
        }

        private IPACTwareProjectNode AddDevice(string type)
        {
            var add = new clsActionAddDevice(addin, null, host.AddCatalogueNode(type));
            Assert.Equal(enumActionState.DONESUCCESS, Run(add));
            return add.NewDevice;
        }

        [Fact]
        public void NewProjectAndLoadProject()
        {
            AddDevice("Reader");
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionNewProject(addin)));
            Assert.Empty(host.Nodes);

            var file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "{GW};Gateway;", "{R1};Reader;{GW}" });
            try
            {
                Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionLoadProject(addin, file)));
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Equal(new[] { "{GW}", "{R1}" }, host.Nodes.Select(n => n.Id).OrderBy(i => i));

            var missing = new clsActionLoadProject(addin, file);
            Assert.Equal(enumActionState.DONEERROR, Run(missing));
            Assert.Equal("Project does not exist!", missing.ErrorText);
        }

        [Fact]
        public void AddDeviceAndRemoveDevices()
        {
            var first = AddDevice("Reader");
            var second = AddDevice("Reader");
            Assert.NotNull(host.GetProjectNode(first.Id));

            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionRemoveDevices(addin, first.Id, second.Id)));
            Assert.Empty(host.Nodes);

            var none = new clsActionAddDevice(addin, null, null);
            Assert.Equal(enumActionState.DONEERROR, Run(none));
            Assert.Equal("No catalogue node defined", none.ErrorText);
        }

        [Fact]
        public void ConnectDisconnectUploadDownload()
        {
            var node = (FrameHost.Node)AddDevice("Reader");

            var offline = new clsActionDownloadNode(addin, node);
            Assert.Equal(enumActionState.DONEERROR, Run(offline));

            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionConnectNode(addin, node)));
            Assert.Equal(PACTwareEnumNodeOnlineState.Online, node.OnlineState);
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionUploadNode(addin, node)));
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionDownloadNode(addin, node)));
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionDisconnectNode(addin, node)));
            Assert.Equal(PACTwareEnumNodeOnlineState.Offline, node.OnlineState);

            // The "with connect" actions connect first and leave the node offline again.
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionDownloadNodeWithConnect(addin, node)));
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionUploadNodeWithConnect(addin, node)));
            Assert.Equal(PACTwareEnumNodeOnlineState.Offline, node.OnlineState);
            Assert.Equal(2, node.Downloads);
            Assert.Equal(2, node.Uploads);

            // On a node that is already connected, upload-with-connect leaves it connected.
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionConnectNode(addin, node)));
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionUploadNodeWithConnect(addin, node)));
            Assert.Equal(PACTwareEnumNodeOnlineState.Online, node.OnlineState);
        }

        [Fact]
        public void OpenAddinUiAndProjectNodeUi()
        {
            var node = AddDevice("Reader");
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionOpenAddinUI(addin, "{EXAMPLE}", PACTwareEnumUserinterfaceType.Parameter, "main", false)));
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionOpenAddinUI(addin, "{EXAMPLE}", PACTwareEnumUserinterfaceType.Parameter, "dialog", true)));
            Assert.Equal(enumActionState.DONESUCCESS, Run(new clsActionOpenProjectNodeUI(addin, node, PACTwareEnumUserinterfaceType.Parameter, "online", false)));
            Assert.Equal(new[] { "{EXAMPLE}:Parameter:main", "{EXAMPLE}:Parameter:dialog", node.Id + ":Parameter:online" }, host.OpenWindows);

            var unknown = new clsActionOpenAddinUI(addin, "{OTHER}", PACTwareEnumUserinterfaceType.Parameter, "", false);
            Assert.Equal(enumActionState.DONEERROR, Run(unknown));
            Assert.Equal("No addin defined", unknown.ErrorText);
        }

        [Fact]
        public void HostFailureEndsInErrorWithHostText()
        {
            var node = AddDevice("Reader");
            host.UnreachableNodes.Add(node.Id);
            var connect = new clsActionConnectNode(addin, node);
            Assert.Equal(enumActionState.DONEERROR, Run(connect));
            Assert.Equal("Exception: Device of " + node.Id + " does not answer", connect.ErrorText);

            var withConnect = new clsActionDownloadNodeWithConnect(addin, node);
            Assert.Equal(enumActionState.DONEERROR, Run(withConnect));
            Assert.False(connect.StartAction());
        }

        [Fact]
        public void MenuItemsReachTheHost()
        {
            var parent = new clsPWMenuItem("Reader", false, true, null, null, PACTwareEnumUserinterfaceType.Parameter, "root");
            var child = new clsPWMenuItem("Test tags", true, false, null, parent, PACTwareEnumUserinterfaceType.Parameter, "tags");
            Assert.True(addin.Menu.AddMenuItem(parent));
            Assert.True(addin.Menu.AddMenuItem(child));
            Assert.False(addin.Menu.AddMenuItem(child));

            var items = host.MenuOf("{EXAMPLE}");
            Assert.Equal(new[] { "Reader", "Test tags" }, items.Select(i => i.Caption));
            Assert.Same(items[0], items[1].Parent);
            Assert.Same(child, ((IPACTwareMenu)addin.Menu).Item(child.Id));
            Assert.True(addin.Menu.RemoveMenuItem(parent));
            Assert.Single(host.MenuOf("{EXAMPLE}"));
        }
    }
}
