/*
 * Downloads a connected project node as an asynchronous action. DoStartAction requires a node that
 * is neither Offline nor NotApplicable, so an offline node is an error here, not a finished step.
 * It then gets the project from the UI kernel and calls BeginDownloadNode. Project_DownloadNode
 * maps the boolean from EndDownloadNode, or an exception, to DONESUCCESS or DONEERROR with a
 * matching error text.
 */
using System;
using PWID.Enumerations;
using PWID.Interfaces;
using PWBaseAddin.BaseClasses;

namespace PWBaseAddin.ActionClasses
{
	public class clsActionDownloadNode : clsBaseAction
    {
        /// <summary>
        /// Defaults to true, so the two-argument constructor downloads with the verbose flag set.
        /// </summary>
        private bool m_Verbose = true;
        private IPACTwareProjectNode m_Node;
        private IPACTwareProject m_Project = null;

        public clsActionDownloadNode(clsPWBaseAddin addin, IPACTwareProjectNode node)
			: base(addin)
		{
            m_Node = node;
        }

        public clsActionDownloadNode(clsPWBaseAddin addin, IPACTwareProjectNode node, bool verbose)
            : base(addin)
        {
            m_Node = node;
            m_Verbose = verbose;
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
                // Example: a node in Offline state fails with "No Connection" before the project
                // is looked up; connecting first is left to the caller, such as
                // clsActionDownloadNodeWithConnect.
                if (m_Node.OnlineState == PACTwareEnumNodeOnlineState.Offline || m_Node.OnlineState == PACTwareEnumNodeOnlineState.NotApplicable)
                {
                    SetErrorText("No Connection");
                    SetState(enumActionState.DONEERROR);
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
                // Passes the node id, the stored verbose flag and this class's callback; a null
                // result is reported as a failure at once.
                result = m_Project.BeginDownloadNode(Guid.Empty.ToString(), m_Node.Id, false, m_Verbose, new AsyncCallback(this.Project_DownloadNode), null);
                if (result == null)
				{
                    SetErrorText("DownloadNode returned false");
                    SetState(enumActionState.DONEERROR);
                }

            }

			

		}

		private void Project_DownloadNode(IAsyncResult result)
		{
			// Starts false so that an exception from EndDownloadNode falls through to the error
			// branch, with the exception message as ErrorText.
			bool blnOnlineResult = false;
			string errorstr = "";
			try
			{
				blnOnlineResult = m_Project.EndDownloadNode(result);
				if(!blnOnlineResult) errorstr = "DownloadNode returned false";
			}
			catch(Exception ex)
			{
				errorstr = "DownloadNode Exception: " + ex.Message;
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
