/*
 * Brings a project node online as an asynchronous action. DoStartAction checks that a node id was
 * given and succeeds at once if the node is already Online or ProxyConnected. Otherwise it gets
 * the project from the UI kernel and calls BeginConnectNode with the stored id and verbose flag.
 * Project_ConnectNode turns the boolean from EndConnectNode, or an exception, into DONESUCCESS or
 * DONEERROR and drops the project reference.
 */
using System;
using PWID.Enumerations;
using PWID.Interfaces;
using PWBaseAddin.BaseClasses;

namespace PWBaseAddin.ActionClasses
{
	public class clsActionConnectNode : clsBaseAction
    {
        private string m_NodeId = "";
        private bool m_Verbose = true;
        private IPACTwareProjectNode m_Node = null;
        private IPACTwareProject m_Project = null;

		public clsActionConnectNode(clsPWBaseAddin addin, IPACTwareProjectNode node, bool verbose)
			: base(addin)
		{
            m_Node = node;
            // The id is what gets passed to the project; the node object itself is kept so its
            // OnlineState can be read before connecting.
            if(node != null) m_NodeId = node.Id;
            m_Verbose = verbose;
		}

        public clsActionConnectNode(clsPWBaseAddin addin, IPACTwareProjectNode node)
            : this(addin, node, true)
        {

        }

        protected override bool Dispose(bool disposing)
        {
            m_Project = null;
            m_Node = null;
            return base.Dispose(disposing);
        }

		protected override void DoStartAction()
		{
			//Parametercheck
			bool blnContinue = false;
			blnContinue = true;

			if(m_NodeId == "")
			{
				SetErrorText("No project node defined");
				SetState(enumActionState.DONEERROR);
				blnContinue = false;
			}

            if (blnContinue)
            {
                // Example: a node already in ProxyConnected state finishes as DONESUCCESS without
                // any call to the project.
                if (m_Node.OnlineState == PACTwareEnumNodeOnlineState.Online || m_Node.OnlineState == PACTwareEnumNodeOnlineState.ProxyConnected)
                {
                    // Do nothing, Done
                    SetState(enumActionState.DONESUCCESS);
                    blnContinue = false;
                }
            }

			if(blnContinue)
			{
                if (this.Addin.UIKernel != null && this.Addin.UIKernel.PACTwareKernel != null)
                {
                    m_Project = this.Addin.UIKernel.PACTwareKernel.Project;
                }
                if (m_Project == null)
                {
					SetErrorText("PACTware Project collection not found");
					SetState(enumActionState.DONEERROR);
					blnContinue = false;
				}
			}

            if (blnContinue)
            {

                IAsyncResult result;
                result = m_Project.BeginConnectNode("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_NodeId, false, m_Verbose, new AsyncCallback(this.Project_ConnectNode), null);
                // The project reference is dropped before the failure is reported; a state that is
                // already DONEERROR keeps its existing error text.
                if (result == null)
				{
					m_Project = null;
					if (this.State != enumActionState.DONEERROR)
					{
                        SetErrorText("ConnectNode returned false");
                        SetState(enumActionState.DONEERROR);
                    }
				}

            }

			

		}

		private void Project_ConnectNode(IAsyncResult result)
		{
            // A null m_Project means there is nothing to finish, and the state is then left
            // unchanged.
            IPACTwareProject proj = m_Project;
			if(proj != null)
			{
				try
				{
					bool blnOnlineResult = proj.EndConnectNode(result);
					if(blnOnlineResult)
					{
						SetState(enumActionState.DONESUCCESS);
						
					}
					else
					{
						SetErrorText("OnConnectNode returned false");
						SetState(enumActionState.DONEERROR);
					}
				}
				catch(Exception ex)
				{
					SetErrorText("Exception: " + ex.Message);
					SetState(enumActionState.DONEERROR);
				}
			}
			m_Project = null;
		}
    }
}
