// Stand-in for the frame application that loads PWID add-ins: keeps a project of nodes, a device catalogue, loaded add-ins and open windows, and runs add-in work on its own GUI thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWFrameHost
{
    public class FrameHost : IPACTwareUIKernel, IPACTwareKernel, IPACTwareAction, IPACTwareProject, IPACTwareGUIThreadInvoker, IDisposable
    {
        private readonly BlockingCollection<Action> guiQueue = new BlockingCollection<Action>();
        private readonly Dictionary<string, Node> nodes = new Dictionary<string, Node>();
        private readonly List<AddinKernel> addins = new List<AddinKernel>();
        private readonly Dictionary<string, IPACTwareAddin> addinObjects = new Dictionary<string, IPACTwareAddin>();

        public FrameHost()
        {
            var gui = new Thread(() => { foreach (var work in guiQueue.GetConsumingEnumerable()) work(); }) { IsBackground = true, Name = "GUI" };
            gui.Start();
        }

        private readonly HashSet<string> catalogue = new HashSet<string>();

        /// <summary>Offers a device type in the catalogue.</summary>
        public IPACTwareCatalogueNode AddCatalogueNode(string id)
        {
            catalogue.Add(id);
            return new CatalogueNode(id);
        }

        /// <summary>Nodes whose device does not answer: connecting them fails.</summary>
        public HashSet<string> UnreachableNodes { get; } = new HashSet<string>();

        public string ProjectName { get; private set; } = "";

        public List<string> OpenWindows { get; } = new List<string>();

        public IEnumerable<IPACTwareProjectNode> Nodes => nodes.Values.ToList();

        /// <summary>Loads an add-in: hands it the UI kernel and lists it in the add-in collection.</summary>
        public void LoadAddin(string id, IPACTwareAddin addin)
        {
            addin.Initialize(this);
            addins.Add(new AddinKernel(id));
            addinObjects[id] = addin;
        }

        /// <summary>The menu items an add-in shows in the frame, in order.</summary>
        public List<IPACTwareMenuItem> MenuOf(string addinId)
        {
            var menu = addinObjects[addinId].Menu;
            var items = new List<IPACTwareMenuItem>();
            for (var i = 1; i <= menu.Count; i++) items.Add(menu.Item(i));
            return items;
        }

        public IPACTwareKernel PACTwareKernel => this;
        public IPACTwareAction Action => this;
        public IPACTwareProject Project => this;
        public ReadOnlyCollection<IPACTwareAddinKernel> AddinCollection => new ReadOnlyCollection<IPACTwareAddinKernel>(addins.Cast<IPACTwareAddinKernel>().ToList());

        public IAsyncResult BeginInvoke(Delegate method)
        {
            var result = new HostResult(null);
            guiQueue.Add(() => { method.DynamicInvoke(); result.Complete(null, null); });
            return result;
        }

        // Each Begin call does its work on the GUI thread and then calls back, as the frame does.
        private IAsyncResult Run(Func<object> work, AsyncCallback callback, object state)
        {
            var result = new HostResult(state);
            guiQueue.Add(() =>
            {
                object value = null;
                Exception error = null;
                try { lock (nodes) value = work(); }
                catch (Exception ex) { error = ex; }
                result.Complete(value, error);
                callback?.Invoke(result);
            });
            return result;
        }

        private static T End<T>(IAsyncResult result)
        {
            var host = (HostResult)result;
            host.AsyncWaitHandle.WaitOne();
            if (host.Error != null) throw host.Error;
            return (T)host.Value;
        }

        private Node NodeOf(string nodeid)
        {
            if (!nodes.TryGetValue(nodeid, out var node)) throw new InvalidOperationException("Node " + nodeid + " not in project");
            return node;
        }

        public IAsyncResult BeginNewProject(string id, string projectname, PACTwareEnumSaveMode savemode, AsyncCallback callback, object state)
        {
            return Run(() => { nodes.Clear(); ProjectName = projectname; return true; }, callback, state);
        }

        public bool EndNewProject(IAsyncResult result) => End<bool>(result);

        /// <summary>A project file holds one node a line: id;catalogue id;parent id.</summary>
        public IAsyncResult BeginOpenProject(string id, string projectname, PACTwareEnumSaveMode savemode, AsyncCallback callback, object state)
        {
            return Run(() =>
            {
                var lines = File.ReadAllLines(projectname);
                nodes.Clear();
                foreach (var fields in lines.Where(l => l.Trim() != "").Select(l => l.Split(';')))
                {
                    nodes[fields[0]] = new Node(fields[0], fields[1], fields.Length > 2 ? fields[2] : "");
                }
                ProjectName = projectname;
                return true;
            }, callback, state);
        }

        public bool EndOpenProject(IAsyncResult result) => End<bool>(result);

        public IAsyncResult BeginDoProjectNodeAction(string id, IPACTwareProjectNode node, PACTwareEnumUserinterfaceType typ, string typinfo, bool show, AsyncCallback callback, object state)
        {
            return Run(() => OpenWindow(NodeOf(node.Id).Id, typ, typinfo), callback, state);
        }

        public IAsyncResult BeginShowWindow(string id, IPACTwareAddinKernel addin, PACTwareEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
        {
            return Run(() => OpenWindow(addin.Id, typ, typinfo), callback, state);
        }

        public string EndShowWindow(IAsyncResult result) => End<string>(result);

        public IAsyncResult BeginShowModalWindow(string id, IPACTwareAddinKernel addin, PACTwareEnumUserinterfaceType typ, string typinfo, object owner, AsyncCallback callback, object state)
        {
            return Run(() => OpenWindow(addin.Id, typ, typinfo), callback, state);
        }

        public string EndShowModalWindow(IAsyncResult result) => End<string>(result);

        private string OpenWindow(string owner, PACTwareEnumUserinterfaceType typ, string typinfo)
        {
            if (!addins.Any(a => a.Id == owner) && !nodes.ContainsKey(owner)) throw new InvalidOperationException("Unknown window owner " + owner);
            var window = owner + ":" + typ + ":" + typinfo;
            OpenWindows.Add(window);
            return window;
        }

        public IPACTwareProjectNode GetProjectNode(string id)
        {
            lock (nodes) return nodes.TryGetValue(id, out var node) ? node : null;
        }

        public IAsyncResult BeginAddProjectNodeFromCatalogue(string id, string parentid, string cataloguenodeid, bool triggersetdeviceaddress, AsyncCallback callback, object state)
        {
            return Run(() =>
            {
                if (!catalogue.Contains(cataloguenodeid)) throw new InvalidOperationException("Catalogue node " + cataloguenodeid + " unknown");
                if (parentid != "") NodeOf(parentid);
                nodes[id] = new Node(id, cataloguenodeid, parentid);
                return id;
            }, callback, state);
        }

        public string EndAddProjectNodeFromCatalogue(IAsyncResult result) => End<string>(result);

        /// <summary>Removes a node and every node below it.</summary>
        public IAsyncResult BeginRemoveProjectNode(string id, string nodeid, AsyncCallback callback, object state)
        {
            return Run(() =>
            {
                var gone = new List<string> { NodeOf(nodeid).Id };
                for (var i = 0; i < gone.Count; i++) gone.AddRange(nodes.Values.Where(n => n.ParentId == gone[i]).Select(n => n.Id));
                gone.ForEach(n => nodes.Remove(n));
                return true;
            }, callback, state);
        }

        public bool EndRemoveProjectNode(IAsyncResult result) => End<bool>(result);

        public IAsyncResult BeginConnectNode(string id, string nodeid, bool proxy, bool verbose, AsyncCallback callback, object state)
        {
            return Run(() =>
            {
                var node = NodeOf(nodeid);
                if (UnreachableNodes.Contains(nodeid)) throw new IOException("Device of " + nodeid + " does not answer");
                node.OnlineState = PACTwareEnumNodeOnlineState.Online;
                return true;
            }, callback, state);
        }

        public bool EndConnectNode(IAsyncResult result) => End<bool>(result);

        public IAsyncResult BeginDisconnectNode(string id, string nodeid, bool verbose, AsyncCallback callback, object state)
        {
            return Run(() => { NodeOf(nodeid).OnlineState = PACTwareEnumNodeOnlineState.Offline; return true; }, callback, state);
        }

        public bool EndDisconnectNode(IAsyncResult result) => End<bool>(result);

        public IAsyncResult BeginDownloadNode(string id, string nodeid, bool proxy, bool verbose, AsyncCallback callback, object state)
        {
            return Run(() => Transfer(nodeid, n => n.Downloads++), callback, state);
        }

        public bool EndDownloadNode(IAsyncResult result) => End<bool>(result);

        public IAsyncResult BeginUploadNode(string id, string nodeid, bool proxy, bool verbose, AsyncCallback callback, object state)
        {
            return Run(() => Transfer(nodeid, n => n.Uploads++), callback, state);
        }

        public bool EndUploadNode(IAsyncResult result) => End<bool>(result);

        private object Transfer(string nodeid, Action<Node> count)
        {
            var node = NodeOf(nodeid);
            if (node.OnlineState != PACTwareEnumNodeOnlineState.Online) throw new InvalidOperationException("Node " + nodeid + " is not connected");
            count(node);
            return true;
        }

        public void Dispose() => guiQueue.CompleteAdding();

        public class Node : IPACTwareProjectNode
        {
            public Node(string id, string catalogueId, string parentId)
            {
                Id = id;
                CatalogueId = catalogueId;
                ParentId = parentId;
            }

            public string Id { get; }
            public string CatalogueId { get; }
            public string ParentId { get; }
            public PACTwareEnumNodeOnlineState OnlineState { get; set; } = PACTwareEnumNodeOnlineState.Offline;
            public int Downloads { get; set; }
            public int Uploads { get; set; }
        }

        private class AddinKernel : IPACTwareAddinKernel
        {
            public AddinKernel(string id) => Id = id;
            public string Id { get; }
        }

        private class CatalogueNode : IPACTwareCatalogueNode
        {
            public CatalogueNode(string id) => Id = id;
            public string Id { get; }
        }

        private class HostResult : IAsyncResult
        {
            private readonly ManualResetEvent done = new ManualResetEvent(false);

            public HostResult(object state) => AsyncState = state;

            public object Value { get; private set; }
            public Exception Error { get; private set; }
            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle => done;
            public bool CompletedSynchronously => false;
            public bool IsCompleted => done.WaitOne(0);

            public void Complete(object value, Exception error)
            {
                Value = value;
                Error = error;
                done.Set();
            }
        }
    }
}
