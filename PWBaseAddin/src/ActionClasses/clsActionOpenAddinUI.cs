/*
 * Opens a window of a given addin through the PACTware UI kernel as an asynchronous action. The
 * addin is either passed in directly or looked up by id among the kernel's addins in the
 * constructor. DoStartAction checks the addin and the UI kernel, then starts BeginShowModalWindow
 * or BeginShowWindow according to the modal flag, each with its own callback. Both callbacks count
 * a non-empty window id as success and an empty id or an exception as DONEERROR.
 */
using System;
using PWID.Enumerations;
using PWID.Interfaces;
using PWBaseAddin.BaseClasses;

namespace PWBaseAddin.ActionClasses
{
    public class clsActionOpenAddinUI : clsBaseAction
    {
        private IPACTwareAddinKernel m_UiAddin;
        private PACTwareEnumUserinterfaceType m_Typ;
        private string m_TypInfo = "";
        private bool m_Modal;

		public clsActionOpenAddinUI(clsPWBaseAddin addin, IPACTwareAddinKernel uiaddin, PACTwareEnumUserinterfaceType typ, string typinfo, bool modal)
			: base(addin)
		{
            m_UiAddin = uiaddin;
			m_Typ = typ;
			m_TypInfo = typinfo;
			m_Modal = modal;
		}

        public clsActionOpenAddinUI(clsPWBaseAddin addin, string addinid, PACTwareEnumUserinterfaceType typ, string typinfo, bool modal)
            : base(addin)
        {
            // get currrently running addin
            System.Collections.ObjectModel.ReadOnlyCollection<IPACTwareAddinKernel> addinlist = this.Addin.UIKernel.AddinCollection;
            // The first addin whose Id equals addinid is taken. When none matches, or the
            // collection is null, m_UiAddin stays null and DoStartAction fails with "No addin
            // defined".
            if (addinlist != null)
            {
                foreach (IPACTwareAddinKernel addinkernel in addinlist)
                {
                    if (addinkernel.Id == addinid)
                    {
                        m_UiAddin = addinkernel;
                        break;
                    }
                }
            }
            m_Typ = typ;
            m_TypInfo = typinfo;
            m_Modal = modal;
        }

        protected override bool Dispose(bool disposing)
        {
            m_UiAddin = null;
            return base.Dispose(disposing);
        }

		protected override void DoStartAction()
		{
			//Parametercheck
			bool blnContinue = false;
			blnContinue = true;

            if (m_UiAddin == null)
			{
				SetErrorText("No addin defined");
				SetState(enumActionState.DONEERROR);
				blnContinue = false;
            }
            else if (this.Addin.UIKernel == null)
			{
				SetErrorText("No UI-Kernel found");
				SetState(enumActionState.DONEERROR);
				blnContinue = false;
			}

            if(blnContinue)
            {
				IAsyncResult result;
				if(m_Modal)
				{
                    // The modal call takes one more argument, passed as null here; both calls get
                    // a fresh braced, upper-case GUID string as their first argument.
                    result = this.Addin.UIKernel.BeginShowModalWindow("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_UiAddin, m_Typ, m_TypInfo, null, new AsyncCallback(this.Action_ShowModalWindow), null);
				}
                else 
				{
                    result = this.Addin.UIKernel.BeginShowWindow("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_UiAddin, m_Typ, m_TypInfo, new AsyncCallback(this.Action_ShowWindow), null);
                }
				// A null result is reported as DONEERROR here, with the same text the callbacks
				// use for an empty window id.
				if(result == null)
				{
					SetErrorText("Window Creation failed");
					SetState(enumActionState.DONEERROR);
                    blnContinue = false;
				}

            }

		}

		private void Action_ShowModalWindow(IAsyncResult result)
		{
			try
			{
                string windowid = this.Addin.UIKernel.EndShowModalWindow(result);
                // Example: an empty string from EndShowModalWindow gives "Window Creation failed";
                // any other id ends the action as DONESUCCESS.
                bool blnOk = (windowid != "");
				if(blnOk)
				{
					SetState(enumActionState.DONESUCCESS);
				}
				else
				{
					SetErrorText("Window Creation failed");
					SetState(enumActionState.DONEERROR);
				}
			}
			catch(Exception ex)
			{
				SetErrorText("Exception: " + ex.Message);
				SetState(enumActionState.DONEERROR);
			}

        }

		private void Action_ShowWindow(IAsyncResult result)
		{
			try
			{
				string windowid = this.Addin.UIKernel.EndShowWindow(result);
                bool blnOk = (windowid != "");
				if(blnOk)
				{
					SetState(enumActionState.DONESUCCESS);
				}
				else
				{
					SetErrorText("Window Creation failed");
					SetState(enumActionState.DONEERROR);
				}
			}
			catch(Exception ex)
			{
				SetErrorText("Exception: " + ex.Message);
				SetState(enumActionState.DONEERROR);
			}

		}

    }
}
