/*
 * Opens a user interface of a given type on a project node, non-modally, through the UI kernel's
 * BeginDoProjectNodeAction. DoStartAction checks that a node is set and rejects modal requests
 * with an error. It then starts the request with a new braced, uppercase GUID, and a null return
 * counts as a failed start. Completion arrives in Action_ShowWindow, which sets DONESUCCESS when
 * the kernel returns a non-empty string and DONEERROR for an empty string or an exception. Every
 * failure path sets an error text before the DONEERROR state.
 */
using System;

using PWID.Interfaces;
using PWID.Enumerations;


namespace PWBaseAddin.ActionClasses
{
	/// <summary>
	/// Öffnet eine Benutzeroberfläche auf ein ProjectNode
	/// </summary>
	public class clsActionOpenProjectNodeUI : PWBaseAddin.BaseClasses.clsBaseAction
	{

		IPACTwareProjectNode m_Node = null;
		/// <summary>
		/// The UI type and the extra type info are handed unchanged to BeginDoProjectNodeAction.
		/// </summary>
		PACTwareEnumUserinterfaceType m_Typ;
		string m_TypInfo = "";
		/// <summary>
		/// When true, DoStartAction ends with an error instead of opening a window.
		/// </summary>
		bool m_Modal = false;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public clsActionOpenProjectNodeUI(PWBaseAddin.BaseClasses.clsPWBaseAddin addin,
			IPACTwareProjectNode node,
			PACTwareEnumUserinterfaceType typ,
			string typinfo,
			bool modal)
			: base(addin)
		{
			m_Node = node;
			m_Typ = typ;
			m_TypInfo = typinfo;
			m_Modal = modal;
		}


		/// <summary>
		/// Freigabe der Resourcen, die durch den Action belegt wurden
		/// </summary>
		/// <param name="disposing"></param>
		/// <returns></returns>
		protected override bool Dispose(bool disposing)
		{
			m_Node = null;
			return base.Dispose(disposing);
		}
		

		#region Startmethoden für die einzelnen Actions

		/// <summary>
		/// Startmethode für den Action (muss überschrieben werden)
		/// </summary>
		protected override void DoStartAction()
		{
			bool suc = true;
			string errtext = "";

			// Übergabeparameter prüfen
			if (m_Node == null)
			{
				SetErrorText("No project node defined");
				SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
				suc = false;
			}

			// OpenProjectNode starten
			if (suc)
			{
				// Default error text: it is what gets reported when BeginDoProjectNodeAction
				// returns null, and the modal branch overwrites it.
				errtext = "No UI-Kernel found";
				if (Addin.UIKernel != null)
				{
					if (m_Modal)
					{
						suc = false;
						errtext = "Modal windows currently not supported for Node Windows!";
					}
					else
					{
						// suc becomes true only when the kernel returns an IAsyncResult; a null
						// return means the window request was not started.
						suc = (Addin.UIKernel.Action.BeginDoProjectNodeAction("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_Node, m_Typ, m_TypInfo, true,
							new AsyncCallback(Action_ShowWindow), null) != null);
					}

					if (!suc)
					{
						SetErrorText(errtext);
						SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
						suc = false;
						// Returns right after the error state is set, so nothing else in this
						// method runs.
						return;
					}
				}
				else
				{
					SetErrorText("No UI-Kernel found");
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					suc = false;
				}
			}

		}

		private void Action_ShowModalWindow(IAsyncResult result)
		{
			// ModalWindow wurde geschlossen
			try
			{
				// An empty string from EndShowModalWindow counts as failure, and any other value
				// counts as success.
				bool resfin = (Addin.UIKernel.EndShowModalWindow(result) != "");
				if (resfin)
				{
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS);
				}
				else
				{
					SetErrorText("Window Creation failed");
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
				}
			}
			catch (Exception ex)
			{
				SetErrorText("Exception: " + ex.Message);
				SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
			}

		} // Action_ShowModalWindow

		private void Action_ShowWindow(IAsyncResult result)
		{
			// Window wurde geschlossen
			try
			{
				// For example, a return of "" leads to DONEERROR with "Window Creation failed",
				// and any other string leads to DONESUCCESS.
				bool resfin = (Addin.UIKernel.EndShowWindow(result) != "");
				if (resfin)
				{
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS);
				}
				else
				{
					SetErrorText("Window Creation failed");
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
				}
			}
			catch (Exception ex)
			{
				// Exceptions from the kernel's end call are turned into DONEERROR with their
				// message, so they do not leave the callback.
				SetErrorText("Exception: " + ex.Message);
				SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
			}

		} // Action_ShowWindow

		#endregion

	}

}
