/*
 * Opens an existing project file through the kernel's asynchronous action interface and reports
 * the outcome through the base action's state. DoStartAction first checks that the file exists. It
 * then gets the IPACTwareAction from the UI kernel and begins the open, using a new braced,
 * uppercase GUID as the request id. Any failing step sets an error text and DONEERROR, and the
 * later steps are skipped through the suc flag. Action_OpenProject ends the call and sets
 * DONESUCCESS or DONEERROR.
 */
using System;
using System.IO;

using PWID.Interfaces;
using PWID.Enumerations;

namespace PWBaseAddin.ActionClasses
{
	public class clsActionLoadProject : PWBaseAddin.BaseClasses.clsBaseAction
	{

		/// <summary>
		/// Set in DoStartAction and cleared by the callback or by Dispose; the callback finishes
		/// the call only while this is still set.
		/// </summary>
		IPACTwareAction m_PWAction = null;
		string m_ProjectName = "";

		/// <summary>
		/// Konstruktor
		/// </summary>
		public clsActionLoadProject(PWBaseAddin.BaseClasses.clsPWBaseAddin addin, string projectname)
			: base(addin)
		{
			// The path is passed unchanged to File.Exists and to BeginOpenProject.
			m_ProjectName = projectname;
		}

		/// <summary>
		/// Freigabe der Resourcen, die durch den Action belegt wurden
		/// </summary>
		/// <param name="disposing"></param>
		/// <returns></returns>
		protected override bool Dispose(bool disposing)
		{
			m_PWAction = null;
			return base.Dispose(disposing);
		}


		#region Startmethoden für die einzelnen Actions

		/// <summary>
		/// Startmethode für den Action (muss überschrieben werden)
		/// </summary>
		protected override void DoStartAction()
		{
			bool suc = true;

			// Übergabeparameter prüfen
			if (!File.Exists(m_ProjectName))
			{
				SetErrorText("Project does not exist!");
				SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
				suc = false;
			}

			// PWAction suchen
			if (suc)
			{
				if (Addin.UIKernel != null)
				{
					m_PWAction = Addin.UIKernel.PACTwareKernel as IPACTwareAction;
				}
				if (m_PWAction == null)
				{
					SetErrorText("PACTwareAction interface not found");
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					suc = false;
				}
			}

			// Projekt öffnen
			if (suc)
			{
				// A null IAsyncResult is treated as a failed start and is reported here rather
				// than in the callback.
				if (m_PWAction.BeginOpenProject("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_ProjectName, PACTwareEnumSaveMode.Silent,
					new AsyncCallback(Action_OpenProject), null) == null)
				{
					SetErrorText("Open project failed");
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					suc = false;
				}
			}
		}

		private void Action_OpenProject(IAsyncResult result)
		{
			IPACTwareAction pwaction = m_PWAction;
			// The field is cleared before EndOpenProject, so a repeated callback, or one arriving
			// after Dispose, finds null and does nothing.
			m_PWAction = null;
			if (pwaction != null)
			{
				try
				{
					if (pwaction.EndOpenProject(result))
					{
						SetState(PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS);
					}
					else
					{
						SetErrorText("OpenProject failed");
						SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					}
				}
				catch (Exception ex)
				{
					// Exceptions from EndOpenProject become an error state instead of leaving the
					// callback.
					SetErrorText("Exception: " + ex.Message);
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
				}
			}
		} // Action_OpenProject

		#endregion
	}

}
