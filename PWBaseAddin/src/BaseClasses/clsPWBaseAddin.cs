using PWID.Interfaces;
using PWBaseAddin.HelperClasses;

namespace PWBaseAddin.BaseClasses
{
	/// <summary>
	/// Base of an add-in that the frame application loads: the frame hands in its UI kernel, which
	/// the actions use, and reads the add-in's menu.
	/// </summary>
	public abstract class clsPWBaseAddin : clsPWBaseClass, IPACTwareAddin
	{
		private IPACTwareUIKernel m_UIKernel;
		private clsPWMenu m_Menu = new clsPWMenu();

		/// <summary>
		/// UI kernel of the frame; null until the frame has initialized the add-in.
		/// </summary>
		public IPACTwareUIKernel UIKernel
		{
			get { return m_UIKernel; }
		}

		/// <summary>
		/// Menu of the add-in; derived add-ins add their items.
		/// </summary>
		public clsPWMenu Menu
		{
			get { return m_Menu; }
		}

		IPACTwareMenu IPACTwareAddin.Menu
		{
			get { return m_Menu; }
		}

		void IPACTwareAddin.Initialize(IPACTwareUIKernel uikernel)
		{
			m_UIKernel = uikernel;
		}

		protected override bool Dispose(bool disposing)
		{
			m_UIKernel = null;
			if (disposing) m_Menu.Dispose();
			return base.Dispose(disposing);
		}
	}
}
