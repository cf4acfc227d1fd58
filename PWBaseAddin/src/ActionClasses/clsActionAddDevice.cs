/*
 * Adds a device to the PACTware project by creating a project node from a catalogue node under a
 * parent node, as a one-shot asynchronous action. The constructor keeps only the parent and
 * catalogue ids. DoStartAction checks the catalogue id, gets the project from the UI kernel and
 * starts BeginAddProjectNodeFromCatalogue. The callback looks up the created node by its returned
 * id, ends in DONESUCCESS or DONEERROR, and leaves the node in NewDevice.
 */
using System;
using PWID.Enumerations;
using PWID.Interfaces;
using PWBaseAddin.BaseClasses;

namespace PWBaseAddin.ActionClasses
{
    public class clsActionAddDevice : clsBaseAction
    {
        private string m_ParentId = "";
        private string m_CatalogueNodeId = "";

        private IPACTwareProjectNode m_NewDevice = null;

        private IPACTwareProject m_Project = null;
        /// <summary>
        /// Passed unchanged as the boolean argument of BeginAddProjectNodeFromCatalogue; the
        /// three-argument constructor sets it to true.
        /// </summary>
        private bool m_Triggersetdeviceaddress;

        public clsActionAddDevice(clsPWBaseAddin addin, IPACTwareProjectNode parent, IPACTwareCatalogueNode cataloguenode, bool triggersetdeviceaddress)
            : base(addin)
        {
            m_Triggersetdeviceaddress = triggersetdeviceaddress;
            // Only ids are stored. A null parent leaves the parent id empty and is passed on as
            // such, while a null catalogue node makes DoStartAction fail.
            if(parent != null) m_ParentId = parent.Id;
            if(cataloguenode != null) m_CatalogueNodeId = cataloguenode.Id;
		}

        public clsActionAddDevice(clsPWBaseAddin addin, IPACTwareProjectNode parent, IPACTwareCatalogueNode cataloguenode)
            : this(addin, parent, cataloguenode, true)
        {

        }

        protected override bool Dispose(bool disposing)
        {
            m_Project = null;
            m_NewDevice = null;
            return base.Dispose(disposing);
        }

        public IPACTwareProjectNode NewDevice
        {
            get { return m_NewDevice; }
        }

        protected override void DoStartAction()
        {
            bool blnContinue = false;
            blnContinue = true;

            if (m_CatalogueNodeId == "")
            {
                SetErrorText("No catalogue node defined");
                SetState(enumActionState.DONEERROR);
                blnContinue = false;
            }

            if(blnContinue)
            {
                if(this.Addin.UIKernel != null && this.Addin.UIKernel.PACTwareKernel != null)
                {
					m_Project = this.Addin.UIKernel.PACTwareKernel.Project;
				}
                if(m_Project == null)
                {
                    SetErrorText("PACTware Project collection not found");
                    SetState(enumActionState.DONEERROR);
                    blnContinue = false;
                }
            }

            if(blnContinue)
            {

                IAsyncResult result;
                // The two branches differ only in the boolean taken from
                // m_Triggersetdeviceaddress; each call gets a fresh braced, upper-case GUID string
                // as its first argument.
                if(m_Triggersetdeviceaddress) result = m_Project.BeginAddProjectNodeFromCatalogue("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_ParentId, m_CatalogueNodeId, true, new AsyncCallback(this.Project_AddProjectNodeFromCatalogue), null);
                else result = m_Project.BeginAddProjectNodeFromCatalogue("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_ParentId, m_CatalogueNodeId, false, new AsyncCallback(this.Project_AddProjectNodeFromCatalogue), null);
                if (result == null)
				{
                    // The error is recorded only while the action is still ACTIVE, so any other
                    // state is left as it is.
                    if (this.State == enumActionState.ACTIVE)
                    {
                        SetErrorText("AddProjectNode returned false");
                        SetState(enumActionState.DONEERROR);
                    }
                }

            }
        }


        private void Project_AddProjectNodeFromCatalogue(IAsyncResult result)
        {
            // Works on a local copy of m_Project; when that is already null the callback does
            // nothing and the state stays unchanged.
            IPACTwareProject proj = m_Project;
            if (proj != null)
            {
                string newNodeId = "";
                try
                {
                    newNodeId = proj.EndAddProjectNodeFromCatalogue(result);
                    if (newNodeId == "") SetErrorText("OnAddProjectNode returned false");
                }
                catch (Exception ex)
                {
                    SetErrorText("Exception: " + ex.Message);
                }

                // An exception or an empty id both leave newNodeId empty and end in DONEERROR,
                // with the error text already set in the try block.
                if (newNodeId != "")
                {
                    m_NewDevice = proj.GetProjectNode(newNodeId);
                    if (m_NewDevice == null)
                    {
                        SetErrorText("New device not found");
                        SetState(enumActionState.DONEERROR);
                    }
                    else
                    {
                        SetState(enumActionState.DONESUCCESS);
                    }
                }
                else
                {
                    SetState(enumActionState.DONEERROR);
                }
                m_Project = null;
            }
        }
    }
}
