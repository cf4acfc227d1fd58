/*
 * Keeps a lock-guarded list of menu items whose Ids are kept unique, and serves lookups by Id
 * string or by 1-based position through the menu interface. Add and remove both find an item by Id
 * first, so a duplicate Id is refused and an unknown Id is not removed. Disposing drops the list,
 * and after that Count reports zero.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace PWBaseAddin.HelperClasses
{
	// Menu collection class
	public class clsPWMenu : BaseClasses.clsPWBaseClass, PWID.Interfaces.IPACTwareMenu
	{
		private Collection<clsPWMenuItem> m_Col;
		/// <summary>
		/// Scans in order and returns the first position whose Id matches, or -1 if none does;
		/// callers hold the lock while it runs.
		/// </summary>
		private int GetIndex(string id)
		{
			int indx = -1;
			for (int i = 0; i <= m_Col.Count - 1; i++) {
				if (m_Col[i].Id == id) {
					indx = i;
					break;
				}
			}
			return indx;
		}

		private object m_LockObject = new object();
		public clsPWMenu() : base()
		{
			// create the Descriptor
			SetPACTwareDescriptor("", PWID.Enumerations.PACTwareEnumObjectTyp.PACTwareEnumObjectNone, "");
			m_Col = new Collection<clsPWMenuItem>();
		}

		protected override bool Dispose(bool disposing)
		{
			bool retv = base.Dispose(disposing);
			m_Col = null;
			return retv;
		}

		public long Count {
			get {
				long retv = 0;
				if (!IsDisposed) {
					retv = m_Col.Count;
				}
				return retv;
			}
		}

		/// <summary>
		/// A string key is matched against Id; any other key is converted to int and read as
		/// 1-based, so key 1 gives m_Col[0]. Out-of-range or unconvertible keys are caught and give
		/// null.
		/// </summary>
		PWID.Interfaces.IPACTwareMenuItem PWID.Interfaces.IPACTwareMenu.Item(object key)
		{
			PWID.Interfaces.IPACTwareMenuItem retv = null;
			Monitor.Enter(m_LockObject);
			try {
				if (key is string) {
					int indx = GetIndex((string)key);
					if (indx >= 0) {
						retv = m_Col[indx];
					}
				} else {
					try {
						retv = m_Col[Convert.ToInt32(key) - 1];
					} catch {
					}
				}
			} finally {
				Monitor.Exit(m_LockObject);
			}
			return retv;
		}
		public bool AddMenuItem(clsPWMenuItem item)
		{
			bool retv = false;
			if (item != null) {
				Monitor.Enter(m_LockObject);
				try {
					// An item whose Id is already listed is refused and false is returned.
					if (GetIndex(item.Id) < 0) {
						m_Col.Add(item);
						retv = true;
					}
				} finally {
					Monitor.Exit(m_LockObject);
				}
			}
			return retv;
		}

		public bool RemoveMenuItem(clsPWMenuItem item)
		{
			bool retv = false;
			if (item != null) {
				Monitor.Enter(m_LockObject);
				try {
					// Returns false when no listed item has this Id.
					if (GetIndex(item.Id) >= 0) {
						m_Col.Remove(item);
						retv = true;
					}
				} finally {
					Monitor.Exit(m_LockObject);
				}
			}
			return retv;
		}
	}
}
