/*
 * Uploads the data of one project node through the kernel's project interface. The constructor
 * stores the node and copies its Id. DoStartAction checks, in order, that the node is set, that
 * its online state is neither deviceNoConnection nor kernelNoConnection, and that the project can
 * be reached through UIKernel.PACTwareKernel.Project. Only then does it call BeginUploadNode with
 * a new braced, uppercase GUID. Each failing check sets an error text and DONEERROR, and suc skips
 * the later steps. Project_UploadNode ends the call and maps its result, or an exception, to the
 * final state.
 */
using System;

using PWID.Interfaces;
using PWID.Enumerations;

namespace PWBaseAddin.ActionClasses
{
	/// <summary>
	/// Action class for uploading node
	/// </summary>
	public class clsActionUploadNode : PWBaseAddin.BaseClasses.clsBaseAction
	{

		IPACTwareProjectNode m_Node = null;
		/// <summary>
		/// Copied once in the constructor, so the upload uses the Id the node had at that time; it
		/// stays "" when the node is null.
		/// </summary>
		string m_NodeId = "";
		IPACTwareProject m_Project = null;
		/// <summary>
		/// Passed as the verbose argument of BeginUploadNode; the two-argument constructor sets it
		/// to true.
		/// </summary>
		bool m_Verbose = true;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public clsActionUploadNode(PWBaseAddin.BaseClasses.clsPWBaseAddin addin, IPACTwareProjectNode node)
			:this(addin, node, true)
		{ }

		/// <summary>
		/// Konstruktor
		/// </summary>
		public clsActionUploadNode(PWBaseAddin.BaseClasses.clsPWBaseAddin addin, IPACTwareProjectNode node, bool verbose)
			: base(addin)
		{
			m_Node = node;
			if (m_Node != null)
			{
				// Guarded so a null node does not throw here; DoStartAction reports it as "No
				// project node defined" instead.
				m_NodeId = m_Node.Id;
			}
			m_Verbose = verbose;
		}

		/// <summary>
		/// Freigabe der Resourcen, die durch den Action belegt wurden
		/// </summary>
		/// <param name="disposing"></param>
		/// <returns></returns>
		protected override bool Dispose(bool disposing)
		{
			m_Project = null;
			m_Node = null;
			return base.Dispose(disposing);
		}


		#region Startmethoden für die einzelnen Actions

		/// <summary>
		/// Startmethode für den Action (muss überschrieben werden)
		/// </summary>
		protected override void DoStartAction()
		{
			bool suc = false;

			// Übergabeparameter prüfen
			suc = true;
			if (m_Node == null)
			{
				SetErrorText("No project node defined");
				SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
				suc = false;
			}

			// Onlinestatus des ausgewählten Projektnode prüfen
			if (suc)
			{
				// Only these two online states block the upload; any other state lets the action
				// go on to the project lookup.
				if ((m_Node.OnlineState == PACTwareEnumNodeOnlineState.deviceNoConnection) ||
					(m_Node.OnlineState == PACTwareEnumNodeOnlineState.kernelNoConnection))
				{
					SetErrorText("No Connection");
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					suc = false;
				}
			}

			// Projekt auswählen
			if (suc)
			{
				if ((Addin.UIKernel != null) && (Addin.UIKernel.PACTwareKernel != null))
				{
					m_Project = Addin.UIKernel.PACTwareKernel.Project;
				}
				if (m_Project == null)
				{
					SetErrorText("PACTware Project collection not found");
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					suc = false;
				}
			}

			// Upload starten
			if (suc)
			{
				// A null IAsyncResult is treated as a failed start, so the state is set here
				// because the callback will not be relied on.
				if (m_Project.BeginUploadNode("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_NodeId, false, m_Verbose,
					new AsyncCallback(Project_UploadNode), null) == null)
				{
					SetErrorText("UploadNode returned false");
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					suc = false;
				}
			}
		}

		private void Project_UploadNode(IAsyncResult result)
		{
			// Upload abgeschlossen

			IPACTwareProject prj = m_Project;
			// The field is cleared before EndUploadNode, so a repeated callback, or one arriving
			// after Dispose has cleared it, does nothing.
			m_Project = null;

			if (prj != null)
			{
				try
				{
					if (prj.EndUploadNode(result))
					{
						SetState(PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS);
					}
					else
					{
						SetErrorText("OnUploadNode returned false");
						SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
					}
				}
				catch (Exception ex)
				{
					// Exceptions from EndUploadNode become DONEERROR with their message instead of
					// leaving the callback.
					SetErrorText("Exception: " + ex.Message);
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
				}
			}
		} // Project_UploadNode

		#endregion

	}
}
