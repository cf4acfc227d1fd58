using System;

using PWID.Interfaces;
using PWID.Enumerations;

namespace PWBaseAddin.ActionClasses
{
	/// <summary>
	/// Action class for creating new project
	/// </summary>
	public class clsActionNewProject : BaseClasses.clsBaseAction
	{

		IPACTwareAction m_PWAction = null;
		/// <summary>
		/// NoFile is the default when no save mode is given.
		/// </summary>
		PACTwareEnumSaveMode m_SaveMode = PACTwareEnumSaveMode.NoFile;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public clsActionNewProject(BaseClasses.clsPWBaseAddin addin)
			: base(addin)
		{
		} // clsActionNewProject

		/// <summary>
		/// Konstruktor
		/// </summary>
		public clsActionNewProject(BaseClasses.clsPWBaseAddin addin, PACTwareEnumSaveMode savemode)
			: this(addin)
		{
			m_SaveMode = savemode;
		} // clsActionNewProject

		/// <summary>
		/// Freigabe der Resourcen, die durch den Action belegt wurden
		/// </summary>
		/// <param name="disposing"></param>
		/// <returns></returns>
		protected override bool Dispose(bool disposing)
		{
			m_PWAction = null;
			return base.Dispose(disposing);
		} // Dispose


		#region Startmethoden für die einzelnen Actions

		/// <summary>
		/// Startmethode für den Action (muss überschrieben werden)
		/// </summary>
		protected override void DoStartAction()
		{
			bool suc = false;

			// Übergabeparameter prüfen
			suc = true;
			
			// Action suchen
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

			// Projekt neu anlegen
			if (suc)
			{
				// An empty string is passed as the project name.
				if (m_PWAction.BeginNewProject("{" + Guid.NewGuid().ToString().ToUpper() + "}", "", 
					m_SaveMode, new AsyncCallback(Action_NewProject), null) == null)
				{
					// m_PWAction is not null here, since the earlier check returned otherwise.
					if (m_PWAction != null)
					{
						SetErrorText("NewProject returned false");
						SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					}
					suc = false;
				}
			}
		} // DoStartAction

		/// <summary>
		/// Takes and clears m_PWAction first so that the completion is processed once.
		/// </summary>
		private void Action_NewProject(IAsyncResult result)
		{
			// Projekt angelegt
			IPACTwareAction pwaction = m_PWAction;
			m_PWAction = null;
			if (pwaction != null)
			{
				try
				{
					bool otest = pwaction.EndNewProject(result);
					if (otest)
					{
						SetState(PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS);
					}
					else
					{
						SetErrorText("OnNewProject returned false");
						SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					}
				}
				catch (Exception ex)
				{
					SetErrorText("Exception: " + ex.Message);
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
				}
			}
		} // Action_NewProject

		#endregion

	} // class clsActionNewProject
} // namespace
