using System;
using System.Linq;

using PWID.Interfaces;
using PWID.Enumerations;

namespace PWBaseAddin.ActionClasses
{
	/// <summary>
	/// Action class for internal use. Connects the node, uploads all device parameters
	/// and disconnects the node again.
	/// </summary>
	public class clsActionUploadNodeWithConnect : PWBaseAddin.BaseClasses.clsBaseAction
	{

		/// <summary>
		/// statusvalues of an action class
		/// </summary>
		enum enumState
		{
			/// <summary>connect node</summary>
			Connect,
			/// <summary>upload node</summary>
			Upload,
			/// <summary>disconnect node</summary>
			Disconnect,
			/// <summary>Done with or without success</summary>
			Done,
		} // enum enumState

		enumState m_State;
		IPACTwareProjectNode m_ProjectNode = null;
		bool m_InitialConnected = false;
		bool m_MainActionSuccess = false;

		/// <summary>
		/// creates an instance of this class
		/// </summary>
		/// <param name="addin">AddIn instance</param>
		/// <param name="prjnode">project node to connect and upload</param>
		public clsActionUploadNodeWithConnect(PWBaseAddin.BaseClasses.clsPWBaseAddin addin, IPACTwareProjectNode prjnode)
			: base(addin)
		{
			this.m_ProjectNode = prjnode;
		} // clsActionUploadNodeWithConnect

		/// <summary>
		/// Freigabe der Resourcen, die durch den Action belegt wurden
		/// </summary>
		/// <param name="disposing"></param>
		/// <returns></returns>
		protected override bool Dispose(bool disposing)
		{
			m_ProjectNode = null;
			return base.Dispose(disposing);
		} // Dispose


		/// <summary>
		/// starts the action, called by baseclass's StartAction
		/// </summary>
		protected override void DoStartAction()
		{
			// The node counts as already connected in either connect state. Then no connect is
			// done, and no disconnect afterwards, so the node keeps its prior state.
			if ((m_ProjectNode.OnlineState == PACTwareEnumNodeOnlineState.kernelConnect) ||
				(m_ProjectNode.OnlineState == PACTwareEnumNodeOnlineState.DeviceConnect) 
				)
			{
				// connect not needed
				m_State = enumState.Upload;
				m_InitialConnected = true;
			}
			else
			{
				// else do connect first
				m_State = enumState.Connect;
			}
			// Reset here so that a restarted action does not reuse the result of an earlier run.
			m_MainActionSuccess = false;
			StateMachine();
		} // DoStartAction

		/// <summary>
		/// handles the sequential connecting of node
		/// uploading the node and disconnecting
		/// </summary>
		private void StateMachine()
		{
			// statemachine to handle connecting to node, automatic upload
			// and disconnecting from node

			switch (m_State)
			{
				case enumState.Connect:
					// Each step runs as a child action; its completion event moves the state
					// machine on. The Done state is never dispatched.
					clsActionConnectNode cnnode = new clsActionConnectNode(Addin, m_ProjectNode, true);
					cnnode.StateChanged += new DelgateStateChangedEvent(ConnectNode_StateChanged);
					cnnode.StartAction();
					break;

				case enumState.Upload:
					clsActionUploadNode upnode= new clsActionUploadNode(Addin, m_ProjectNode);
					upnode.StateChanged += new DelgateStateChangedEvent(UploadNode_StateChanged);
					upnode.StartAction();
					break;

				case enumState.Disconnect:
					clsActionDisconnectNode dcnode = new clsActionDisconnectNode(Addin, m_ProjectNode, true);
					dcnode.StateChanged += new DelgateStateChangedEvent(DisconnectNode_StateChanged);
					dcnode.StartAction();
					break;

			} // switch (statemachine)
		} // StateMachine

		void ConnectNode_StateChanged(object sender, PWBaseAddin.BaseClasses.enumActionState newstate)
		{
			PWBaseAddin.ActionClasses.clsActionConnectNode cnact = sender as PWBaseAddin.ActionClasses.clsActionConnectNode;
			switch (newstate)
			{
				case PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS:
					// The handler is detached before Dispose so that the child action raises no
					// further events into this one.
					cnact.StateChanged -= new DelgateStateChangedEvent(ConnectNode_StateChanged);
					cnact.Dispose();
					m_State = enumState.Upload;
					StateMachine();
					break;
				case PWBaseAddin.BaseClasses.enumActionState.DONECANCEL:
				case PWBaseAddin.BaseClasses.enumActionState.DONEERROR:
					cnact.StateChanged -= new DelgateStateChangedEvent(ConnectNode_StateChanged);
					cnact.Dispose();
					// If the connect fails, there is nothing to disconnect, so the whole action
					// ends with an error.
					this.SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					break;
			}
		} // ConnectNode_StateChanged

		void UploadNode_StateChanged(object sender, PWBaseAddin.BaseClasses.enumActionState newstate)
		{
			PWBaseAddin.ActionClasses.clsActionUploadNode upact = sender as PWBaseAddin.ActionClasses.clsActionUploadNode;
			switch (newstate)
			{
				case PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS:
					upact.StateChanged -= new DelgateStateChangedEvent(UploadNode_StateChanged);
					upact.Dispose();
					// This records the upload result, so the later disconnect step can report it
					// regardless of how the disconnect ends.
					m_MainActionSuccess = true;
					// if auto-connected before in this action, it is disconnected now
					// else success
					if (m_InitialConnected == false)
					{
						m_State = enumState.Disconnect;
						StateMachine();
					}
					else
					{
						SetState(PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS);
					}
					break;
				case PWBaseAddin.BaseClasses.enumActionState.DONECANCEL:
				case PWBaseAddin.BaseClasses.enumActionState.DONEERROR:
					upact.StateChanged -= new DelgateStateChangedEvent(UploadNode_StateChanged);
					upact.Dispose();
					// if auto-connected, disconnect
					if (m_InitialConnected == false)
					{
						m_State = enumState.Disconnect;
						StateMachine();
					}
					else
					{
						SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					}
					break;
			}
		} // UploadNode_StateChanged

		void DisconnectNode_StateChanged(object sender, PWBaseAddin.BaseClasses.enumActionState newstate)
		{
			// main action return value, if main action failed
			PWBaseAddin.ActionClasses.clsActionDisconnectNode dcact = sender as PWBaseAddin.ActionClasses.clsActionDisconnectNode;
			switch (newstate)
			{
				case PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS:
					dcact.StateChanged -= new DelgateStateChangedEvent(DisconnectNode_StateChanged);
					dcact.Dispose();
					// The final state reflects only the upload result. A failed disconnect after a
					// successful upload still reports success.
					SetState(m_MainActionSuccess ? PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS :
						PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					break;
				case PWBaseAddin.BaseClasses.enumActionState.DONECANCEL:
				case PWBaseAddin.BaseClasses.enumActionState.DONEERROR:
					dcact.StateChanged -= new DelgateStateChangedEvent(DisconnectNode_StateChanged);
					dcact.Dispose();
					SetState(m_MainActionSuccess ? PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS :
						PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					break;
			}
		} // DisconnectNode_StateChanged

	} // ClsActionUploadNodeWithConnect
} // namespace
