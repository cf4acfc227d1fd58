/*
 * Supplies the descriptor and information values that PACTware objects expose, and is the base of
 * the action classes. The protected SetPACTwareDescriptor and SetPACTwareInformation methods set
 * the values. They can be read only through the explicit implementations of IPACTwareDescriptor
 * and IPACTwareInfomation, so callers must cast to those interfaces.
 */
using System;
using System.Drawing;
using PWID.Enumerations;
using PWID.Interfaces;
namespace PWBaseAddin.BaseClasses
{
	/// <summary>
	/// Summary description for clsPWBaseClass.
	/// </summary>
	public abstract class clsPWBaseClass : clsBaseClass, IPACTwareDescriptor, IPACTwareInfomation
	{
		private string m_Id = "";
		private PACTwareEnumObjectTyp m_ObjectTyp;
		private string m_Version = "";
		private string m_Company = "";
		private Icon m_CompanyIcon;
		private string m_Description = "";
		private Icon m_Icon;
		private string m_Name = "";

		public clsPWBaseClass()
		{
		}
        public clsPWBaseClass(string id)
            : this()
        {
			m_Id = id;
		}


		#region IPACTwareDescriptor Members

		string IPACTwareDescriptor.Id
		{
			get 
			{
				// An empty id is replaced on first read with a new braced, upper-case GUID string,
				// which every later read returns.
				if (m_Id == "") m_Id = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
				return m_Id;
			}
		}

		PACTwareEnumObjectTyp IPACTwareDescriptor.ObjectTyp
		{
			get {return m_ObjectTyp;}
		}

		string IPACTwareDescriptor.Version
		{
			get {
				// An empty version is filled on first read from the version of the assembly that
				// calls this getter.
				if (m_Version == "") m_Version = System.Reflection.Assembly.GetCallingAssembly().GetName().Version.ToString();
				return m_Version;
			}
		}

		string IPACTwareInfomation.Company
		{
			get {return m_Company;}
		}

		Icon IPACTwareInfomation.CompanyIcon
		{
			get {return m_CompanyIcon;}
		}

		string IPACTwareInfomation.Description
		{
			get {return m_Description;}
		}

		Icon IPACTwareInfomation.Icon
		{
			get {return m_Icon;}
		}

		string IPACTwareInfomation.Name
		{
			get {return m_Name;}
		}

		/// <summary>
		/// The two-argument overload leaves the id as it is, so the lazy id from the Id getter can
		/// still apply.
		/// </summary>
		protected void SetPACTwareDescriptor(string id, PACTwareEnumObjectTyp objecttyp, string version)
		{
			m_Id = id;
			SetPACTwareDescriptor(objecttyp, version);
		}

		protected void SetPACTwareDescriptor( PACTwareEnumObjectTyp objecttyp, string version)
		{
			m_ObjectTyp = objecttyp;
			m_Version = version;
		}

		protected void SetPACTwareInformation(string name, string description, Icon icon, string company, Icon companyicon)
		{
			m_Name = name;
			m_Description = description;
			m_Icon = icon;
			m_Company = company;
			m_CompanyIcon = companyicon;
		}

		protected override bool Dispose(bool disposing)
		{
			bool blnReturn = false;
			blnReturn = true;

            // Every branch leaves blnReturn true, so the icon references are cleared and the base
            // Dispose runs on both the disposing and the finalizer path.
            if (disposing)
            {
                try
                {
                    blnReturn = true;
                }
                catch (Exception)
                {
                    // need to handle all third party dispose methods
                }
            }
            else
            {
                blnReturn = true; // cannot dispose in Finalizer of other members
            }



			if(blnReturn)
			{
				m_CompanyIcon= null;
				m_Icon= null;
				blnReturn = base.Dispose(disposing);
			}
			return blnReturn;
		}
		#endregion

	}
}
