using System;
using System.Collections.Generic;
using System.Linq;

using PWID.Interfaces;
using PWID.Enumerations;

namespace PWBaseAddin.ActionClasses
{
	/// <summary>
	/// Action zum Löschen mehrerer Geräte
	/// </summary>
	public class clsActionRemoveDevices : PWBaseAddin.BaseClasses.clsBaseAction
	{

		IPACTwareProject m_Project = null;
		int m_CurrentDeviceIndex = 0;
		List<string> m_DeviceList = null;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public clsActionRemoveDevices(PWBaseAddin.BaseClasses.clsPWBaseAddin addin, params string[] projectnodeids)
			:base(addin)
		{
			// Ids are copied, so later changes to the caller's array do not affect the removal.
			m_DeviceList = new List<string>(projectnodeids);
		}

		/// <summary>
		/// Freigabe der Resourcen, die durch den Action belegt wurden
		/// </summary>
		/// <param name="disposing"></param>
		/// <returns></returns>
		protected override bool Dispose(bool disposing)
		{
			m_Project = null;
			m_DeviceList = null;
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
			// An empty id list is reported as an error rather than as a success with nothing done.
			if ((m_DeviceList == null) || (m_DeviceList.Count == 0))
			{
				SetErrorText("No device list defined");
				SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);
				suc = false;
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

			// Delete Action starten
			if (suc)
			{

				this.m_CurrentDeviceIndex = 0;

				// Removal is sequential: each completion callback advances the index and starts
				// the next node, so only one remove is in flight.
				DeleteNextNode();

			}
		}


		private void Project_RemoveProjectNode(IAsyncResult result)
		{
			// Bestätigung nach Löschen eines Projektknoten erhalten

			bool errfin = false;
			string errkey = "";

			// Ende Aufruf starten
			try
			{
				// If m_Project is null, the exception is caught here and reported as a failure.
				errfin = m_Project.EndRemoveProjectNode(result);
				if (!errfin)
				{
					errkey = "RemoveProjectNode returned false";
				}
			}
			catch (Exception ex)
			{
				errkey = "RemoveProjectNode Exception: " + ex.Message;
			}

			// The first failure stops the chain; nodes already removed stay removed. For example,
			// with 3 ids and a failure on the second, one node is gone.
			if (errfin)
			{

				m_CurrentDeviceIndex += 1;

				DeleteNextNode();
			}
			else
			{
				SetErrorText(errkey);
				SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);

				m_Project = null;
			}

		} // Project_RemoveProjectNode

		/// <summary>
		/// Löschen des nächsten Knoten starten
		/// </summary>
		private void DeleteNextNode()
		{

			// Alle Geräte gelöscht?
			if (m_CurrentDeviceIndex >= m_DeviceList.Count)
			{
				SetState(PWBaseAddin.BaseClasses.enumActionState.DONESUCCESS);

				m_Project = null;
			}
			else
			{

				// Nächstes Gerät löschen
				if (m_Project.BeginRemoveProjectNode("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_DeviceList[m_CurrentDeviceIndex].ToString(),
					new AsyncCallback(Project_RemoveProjectNode), null) == null)
				{
					SetErrorText("RemoveProjectNode start failed");
					SetState(PWBaseAddin.BaseClasses.enumActionState.DONEERROR);

					m_Project = null;
				}

			}
		} // DeleteNextNode

		#endregion
	}
}
