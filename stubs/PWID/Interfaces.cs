// Stand-in for the interfaces of the frame application's PWID library (not served): only the members the add-in base classes and the stand-in frame call.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using PWID.Enumerations;

namespace PWID.Interfaces
{
    public interface IPACTwareDescriptor
    {
        string Id { get; }
        PACTwareEnumObjectTyp ObjectTyp { get; }
        string Version { get; }
    }

    public interface IPACTwareInfomation
    {
        string Company { get; }
        Icon CompanyIcon { get; }
        string Description { get; }
        Icon Icon { get; }
        string Name { get; }
    }

    public interface IPACTwareMenuItem
    {
        string Caption { get; }
        bool Checked { get; }
        bool Enabled { get; }
        Icon Icon { get; }
        IPACTwareMenuItem Parent { get; }
        PACTwareEnumUserinterfaceType UiTyp { get; }
        string UiTypInfo { get; }
    }

    public interface IPACTwareMenu
    {
        long Count { get; }
        IPACTwareMenuItem Item(object key);
    }

    /// <summary>What the frame hands an add-in when it loads it, and what it reads from it.</summary>
    public interface IPACTwareAddin
    {
        void Initialize(IPACTwareUIKernel uikernel);
        IPACTwareMenu Menu { get; }
    }

    public interface IPACTwareAddinKernel
    {
        string Id { get; }
    }

    public interface IPACTwareCatalogueNode
    {
        string Id { get; }
    }

    public interface IPACTwareProjectNode
    {
        string Id { get; }
        PACTwareEnumNodeOnlineState OnlineState { get; }
    }

    public interface IPACTwareGUIThreadInvoker
    {
        IAsyncResult BeginInvoke(Delegate method);
    }

    public interface IPACTwareKernel
    {
        IPACTwareProject Project { get; }
    }

    public interface IPACTwareUIKernel
    {
        IPACTwareKernel PACTwareKernel { get; }
        IPACTwareAction Action { get; }
        ReadOnlyCollection<IPACTwareAddinKernel> AddinCollection { get; }
        IAsyncResult BeginShowWindow(string id, IPACTwareAddinKernel addin, PACTwareEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state);
        string EndShowWindow(IAsyncResult result);
        IAsyncResult BeginShowModalWindow(string id, IPACTwareAddinKernel addin, PACTwareEnumUserinterfaceType typ, string typinfo, object owner, AsyncCallback callback, object state);
        string EndShowModalWindow(IAsyncResult result);
    }

    public interface IPACTwareAction
    {
        IAsyncResult BeginNewProject(string id, string projectname, PACTwareEnumSaveMode savemode, AsyncCallback callback, object state);
        bool EndNewProject(IAsyncResult result);
        IAsyncResult BeginOpenProject(string id, string projectname, PACTwareEnumSaveMode savemode, AsyncCallback callback, object state);
        bool EndOpenProject(IAsyncResult result);
        IAsyncResult BeginDoProjectNodeAction(string id, IPACTwareProjectNode node, PACTwareEnumUserinterfaceType typ, string typinfo, bool show, AsyncCallback callback, object state);
    }

    public interface IPACTwareProject
    {
        IPACTwareProjectNode GetProjectNode(string id);
        IAsyncResult BeginAddProjectNodeFromCatalogue(string id, string parentid, string cataloguenodeid, bool triggersetdeviceaddress, AsyncCallback callback, object state);
        string EndAddProjectNodeFromCatalogue(IAsyncResult result);
        IAsyncResult BeginRemoveProjectNode(string id, string nodeid, AsyncCallback callback, object state);
        bool EndRemoveProjectNode(IAsyncResult result);
        IAsyncResult BeginConnectNode(string id, string nodeid, bool proxy, bool verbose, AsyncCallback callback, object state);
        bool EndConnectNode(IAsyncResult result);
        IAsyncResult BeginDisconnectNode(string id, string nodeid, bool verbose, AsyncCallback callback, object state);
        bool EndDisconnectNode(IAsyncResult result);
        IAsyncResult BeginDownloadNode(string id, string nodeid, bool proxy, bool verbose, AsyncCallback callback, object state);
        bool EndDownloadNode(IAsyncResult result);
        IAsyncResult BeginUploadNode(string id, string nodeid, bool proxy, bool verbose, AsyncCallback callback, object state);
        bool EndUploadNode(IAsyncResult result);
    }
}
