/*
 * Runs a download as a chain of child actions: it connects the node first and disconnects it
 * afterwards when the node was not already online. DoStartAction picks the first step from the
 * node's OnlineState and calls StateMachine. StateMachine creates the child action for m_State,
 * subscribes to its StateChanged and starts it. Each handler reacts only to the DONE states: it
 * unsubscribes, disposes the child, then either moves m_State on and calls StateMachine again or
 * sets this action's final state. The download step decides the end result, not the disconnect
 * step.
 */
using PWBaseAddin.BaseClasses;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.ActionClasses
{
	public class clsActionDownloadNodeWithConnect : clsBaseAction
	{
        public clsActionDownloadNodeWithConnect(clsPWBaseAddin addin, IPACTwareProjectNode prjnode)
            : base(addin)
		{
            m_ProjectNode = prjnode;
		}

        protected override bool Dispose(bool disposing)
        {
            m_ProjectNode = null;
            return base.Dispose(disposing);
        }

        protected override void DoStartAction()
        {
            if (m_ProjectNode.OnlineState == PACTwareEnumNodeOnlineState.Online || m_ProjectNode.OnlineState == PACTwareEnumNodeOnlineState.ProxyConnected)
            {
                m_State = enumState.Download;
                // Recording that the node was online before this action keeps the final disconnect
                // step from running, so the node is left connected as it was found.
                m_InitialConnected = true;
            }
            else
            {
                m_State = enumState.Connect;
            }
            // Reset before the chain starts; only a successful download sets it, and the
            // disconnect handlers read it to decide the final state.
            m_MainActionSuccess = false;
            StateMachine();
        }

        private enum enumState { Connect, Download, Disconnect, Done };
		private enumState m_State;
        private IPACTwareProjectNode m_ProjectNode = null;
        private bool m_InitialConnected = false;
        private bool m_MainActionSuccess = false;


        /// <summary>
        /// Each call starts exactly one child action, and the next one is started only from a
        /// handler after a DONE state; the Done state starts nothing.
        /// </summary>
        private void StateMachine()
        {
            switch (m_State)
            {
                case enumState.Connect:
                    {
                        clsActionConnectNode connect = new clsActionConnectNode(this.Addin, m_ProjectNode, true);
                        connect.StateChanged += this.ConnectNode_StateChanged;
                        connect.StartAction();
                    } break;
                case enumState.Download:
                    {
                        clsActionDownloadNode download = new clsActionDownloadNode(this.Addin, m_ProjectNode);
                        download.StateChanged += this.DownloadNode_StateChanged;
                        download.StartAction();
                    } break;
                case enumState.Disconnect:
                    {
                        clsActionDisconnectNode disconnect = new clsActionDisconnectNode(this.Addin, m_ProjectNode, true);
                        disconnect.StateChanged += this.DisconnectNode_StateChanged;
                        disconnect.StartAction();
                    } break;
                default:
                    break;
            }
        }


        /// <summary>
        /// A failed or cancelled connect ends this action with DONEERROR right away, without a
        /// disconnect step.
        /// </summary>
        private void ConnectNode_StateChanged(object sender, enumActionState newstate)
        {
            clsActionConnectNode connect = sender as clsActionConnectNode;
            switch (newstate)
            {
                case enumActionState.DONESUCCESS:
                    // The child is unsubscribed and disposed before the next step starts, so each
                    // child action is used once.
                    connect.StateChanged -= this.ConnectNode_StateChanged;
                    connect.Dispose();
                    m_State = enumState.Download;
                    StateMachine();
                    break;
                case enumActionState.DONECANCEL:
                case enumActionState.DONEERROR:
                    connect.StateChanged -= this.ConnectNode_StateChanged;
                    connect.Dispose();
                    SetState(enumActionState.DONEERROR);

                    break;
                default:
                    break;
            }
        }

        private void DownloadNode_StateChanged(object sender, enumActionState newstate)
        {
            clsActionDownloadNode download = sender as clsActionDownloadNode;
            switch (newstate)
            {
                case enumActionState.DONESUCCESS:
                    download.StateChanged -= this.DownloadNode_StateChanged;
                    download.Dispose();
                    // Example: when the node is offline at start and the download succeeds, the
                    // steps run Connect, Download, Disconnect. The final state is DONESUCCESS even
                    // if the disconnect then fails.
                    m_MainActionSuccess = true;
                    if (!m_InitialConnected)
                    {
                        m_State = enumState.Disconnect;
                        StateMachine();
                    }
                    else
                    {
                        SetState(enumActionState.DONESUCCESS);
                    }
                    break;
                case enumActionState.DONECANCEL:
                case enumActionState.DONEERROR:
                    download.StateChanged -= this.DownloadNode_StateChanged;
                    download.Dispose();
                    // After a failed download, a node that this action connected is still
                    // disconnected; the final state is then DONEERROR because m_MainActionSuccess
                    // stays false.
                    if (!m_InitialConnected)
                    {
                        m_State = enumState.Disconnect;
                        StateMachine();
                    }
                    else
                    {
                        SetState(enumActionState.DONEERROR);
                    }
                    break;
                default:
                    break;
            }
        }

        private void DisconnectNode_StateChanged(object sender, enumActionState newstate)
        {
            clsActionDisconnectNode disconnect = sender as clsActionDisconnectNode;
            switch (newstate)
            {
                case enumActionState.DONESUCCESS:
                    disconnect.StateChanged -= this.DisconnectNode_StateChanged;
                    disconnect.Dispose();
                    // Success and failure of the disconnect lead to the same outcome: the stored
                    // download result alone decides between DONESUCCESS and DONEERROR.
                    if (m_MainActionSuccess)
                    {
                        SetState(enumActionState.DONESUCCESS);
                    }
                    else
                    {
                        SetState(enumActionState.DONEERROR);
                    }
                    break;
                case enumActionState.DONECANCEL:
                case enumActionState.DONEERROR:
                    disconnect.StateChanged -= this.DisconnectNode_StateChanged;
                    disconnect.Dispose();
                    if (m_MainActionSuccess)
                    {
                        SetState(enumActionState.DONESUCCESS);
                    }
                    else
                    {
                        SetState(enumActionState.DONEERROR);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
