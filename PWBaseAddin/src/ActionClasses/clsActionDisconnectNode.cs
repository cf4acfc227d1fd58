/*
 * Takes a project node offline as an asynchronous action, following the same steps as the connect
 * action. DoStartAction fails on a null node and succeeds at once when the node is Offline or
 * NotApplicable. Otherwise it gets the project from the UI kernel and calls BeginDisconnectNode
 * with the node id and verbose flag. Project_DisconnectNode collects any failure in a local
 * message and sets DONESUCCESS or DONEERROR once, at the end.
 */
using System;
using PWID.Enumerations;
using PWID.Interfaces;
using PWBaseAddin.BaseClasses;

namespace PWBaseAddin.ActionClasses
{
	public class clsActionDisconnectNode : clsBaseAction
    {
        private bool m_Verbose = true;
        private IPACTwareProjectNode m_Node = null;
        private IPACTwareProject m_Project = null;

        public clsActionDisconnectNode(clsPWBaseAddin addin, IPACTwareProjectNode node, bool verbose)
			: base(addin)
		{
            // The node object is kept rather than just its id, so its OnlineState and Id are read
            // when the action starts.
            m_Node = node;
            m_Verbose = verbose;
		}

        public clsActionDisconnectNode(clsPWBaseAddin addin, IPACTwareProjectNode node)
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

            if (m_Node == null)
			{
				SetErrorText("No project node defined");
				SetState(enumActionState.DONEERROR);
				blnContinue = false;
			}

            if (blnContinue)
            {
                // Example: a node that is already Offline ends as DONESUCCESS without contacting
                // the project.
                if (m_Node.OnlineState == PACTwareEnumNodeOnlineState.Offline || m_Node.OnlineState == PACTwareEnumNodeOnlineState.NotApplicable)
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
                // Unlike the add and connect actions, the GUID string passed first is neither
                // wrapped in braces nor upper-cased.
                result = m_Project.BeginDisconnectNode(Guid.NewGuid().ToString(), m_Node.Id, m_Verbose, new AsyncCallback(this.Project_DisconnectNode), null);
                if (result == null)
				{
					m_Project = null;
					if (this.State != enumActionState.DONEERROR)
					{
                        SetErrorText("DisconnectNode returned false");
                        SetState(enumActionState.DONEERROR);
                    }
				}

            }

			

		}

		private void Project_DisconnectNode(IAsyncResult result)
		{
			// Both a false result and an exception end in the else branch with DONEERROR; errorstr
			// tells them apart in ErrorText.
			bool blnOnlineResult = false;
			string errorstr = "";
			try
			{
				blnOnlineResult = m_Project.EndDisconnectNode(result);
				if(!blnOnlineResult) errorstr = "DisconnectNode returned false";
			}
			catch(Exception ex)
			{
				errorstr = "DisconnecNode Exception: " + ex.Message;
			}
			if(blnOnlineResult)
			{
				SetState(enumActionState.DONESUCCESS);
			}
			else
			{
				SetErrorText(errorstr);
				SetState(enumActionState.DONEERROR);
			}
			m_Project = null;

        }
    }
}
