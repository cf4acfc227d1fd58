/*
 * Holds one menu entry whose caption, checked and enabled flags, icon, parent, UI type and UI type
 * info are all fixed by the constructor. It exposes them only through getters. Parent is offered
 * twice: typed as clsPWMenuItem publicly, and as IPACTwareMenuItem through the interface.
 */
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.HelperClasses
{
	public class clsPWMenuItem : BaseClasses.clsPWBaseClass, IPACTwareMenuItem
	{
		private string m_Caption = "";
		private bool m_Checked;
		private bool m_Enabled;
		private System.Drawing.Icon m_Icon;
		private clsPWMenuItem m_Parent;
		private PACTwareEnumUserinterfaceType m_UITyp;
		private string m_UiTypInfo = "";

		public clsPWMenuItem(string caption, bool menuchecked, bool enabled, System.Drawing.Icon icon, clsPWMenuItem parent, PACTwareEnumUserinterfaceType uityp, 
			string uitypinfo) : base()
		{
			// create Descriptor
			SetPACTwareDescriptor("", PACTwareEnumObjectTyp.PACTwareEnumObjectNone, "");
			m_Caption = caption;
			m_Checked = menuchecked;
			m_Enabled = enabled;
			m_Icon = icon;
			m_Parent = parent;
			m_UITyp = uityp;
			m_UiTypInfo = uitypinfo;
		}

		/// <summary>
		/// Adds no cleanup of its own; the fields, icon included, are left as they are.
		/// </summary>
		protected override bool Dispose(bool disposing)
		{
			return base.Dispose(disposing);
		}

		public string Caption {
			get { return m_Caption; }
		}
		public bool Checked {
			get { return m_Checked; }
		}
		public bool Enabled {
			get { return m_Enabled; }
		}

		public System.Drawing.Icon Icon {
			get { return m_Icon; }
		}
		IPACTwareMenuItem IPACTwareMenuItem.Parent {
			get { return m_Parent; }
		}
		public PACTwareEnumUserinterfaceType UiTyp {
			get { return m_UITyp; }
		}

		public string UiTypInfo {
			get { return m_UiTypInfo; }
		}
		public string Id {
			// Id is not stored in this class; it is read through the IPACTwareDescriptor cast,
			// whose descriptor the constructor sets with SetPACTwareDescriptor. clsPWMenu compares
			// this value to keep Ids unique.
			get { return (this as IPACTwareDescriptor).Id; }
		}
		public clsPWMenuItem Parent {
			get { return m_Parent; }
		}
	}
}
