using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using log4net;
using Brarivik.Model.Common.ExtensionLib;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.License;

namespace Brarivik.Model.Ui.License;

public partial class LicenseUi : UserControl, IDisposable, IComponentConnector
{
    private static readonly ILog log = LogManager.GetLogger(typeof(LicenseUi));

    private readonly CLicInfo _licInfo;

    private string _filePath;

    private IResourceServer? _resourceServer;




























    public event EventHandler? OnLicenseChanged;

    public LicenseUi()
    {
        InitializeComponent();
        _filePath = string.Empty;
        _licInfo = new CLicInfo();
        _licInfo.OnFunctionChanged += licInfo_OnFunctionChanged;
    }

    private void licInfo_OnFunctionChanged()
    {
        if (_licInfo.licLevel == tLicTypes.Basic)
        {
            TB_CurLic!.Text = GetLicText(_licInfo.licLevel) + " / (" + _licInfo.GetSerialDriveC() + ")";
        }
        else if (_licInfo.expDate == new DateTime(2100, 1, 1))
        {
            TB_CurLic!.Text = GetLicText(_licInfo.licLevel) + " / (" + _licInfo.GetSerialDriveC() + ") - " + _licInfo.SerialNB;
        }
        else
        {
            TB_CurLic!.Text = GetLicText(_licInfo.licLevel) + " / (" + _licInfo.GetSerialDriveC() + ") - " + _licInfo.SerialNB + " - " + _licInfo.expDate.ToShortDateString();
        }

        OnLicenseChanged?.Invoke(this, new EventArgs());
    }

    public void SetResourceServer(IResourceServer res)
    {
        _resourceServer = res;
        IDS_COMPANY!.Content = _resourceServer.GetText("IDS_COMPANY");
        IDS_CITY!.Content = _resourceServer.GetText("IDS_CITY");
        IDS_CUR_LICENSE!.Header = _resourceServer.GetText("IDS_CUR_LICENSE");
        IDS_CUSTOMERID!.Content = _resourceServer.GetText("IDS_CUSTOMERID");
        IDS_LIC_STEP1!.Header = _resourceServer.GetText("IDS_LIC_STEP1");
        IDS_LIC_STEP2!.Header = _resourceServer.GetText("IDS_LIC_STEP2");
        IDS_LIC_STEP3!.Header = _resourceServer.GetText("IDS_LIC_STEP3");
        IDS_LIC_STEP4!.Header = _resourceServer.GetText("IDS_LIC_STEP4");
        IDS_LICENSE!.Content = _resourceServer.GetText("IDS_LICENSE");
        IDS_MAIL!.Content = _resourceServer.GetText("IDS_MAIL");
        IDS_NAME!.Content = _resourceServer.GetText("IDS_NAME2");
        IDS_PHONE!.Content = _resourceServer.GetText("IDS_PHONE");
        IDS_STREET!.Content = _resourceServer.GetText("IDS_STREET");
        IDS_INFO_COPY!.Text = _resourceServer.GetText("IDS_INFO_COPY");
        IDS_INFO_SEND!.Content = _resourceServer.GetText("IDS_INFO_SEND");
        ButClipBoard!.Content = _resourceServer.GetText("IDS_COPY_CLIP");
        TB_Code!.Text = _resourceServer.GetText("IDS_ENTER_LIC");
    }

    public void Init(string filePath, string applicationId, tLicTypes mask)
    {
        _licInfo.Init(filePath, applicationId, mask);
        _filePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        _filePath = _filePath + "\\" + filePath;
        iniFile iniFile = new iniFile(_filePath.Replace(".lic", ".ini"));
        TB_City!.Text = iniFile.ReadValue("LicenseData", "City");
        TB_Company!.Text = iniFile.ReadValue("LicenseData", "Company");
        TB_Customer!.Text = iniFile.ReadValue("LicenseData", "Customer");
        TB_Name!.Text = iniFile.ReadValue("LicenseData", "Name");
        TB_Mail!.Text = iniFile.ReadValue("LicenseData", "Mail");
        TB_Phone!.Text = iniFile.ReadValue("LicenseData", "Phone");
        TB_Street!.Text = iniFile.ReadValue("LicenseData", "Street");
        if (_licInfo.licLevel <= tLicTypes.Light && ((uint)_licInfo.licTypesMask & 1u) != 0)
        {
            CB_License!.Items.Add(GetLicText(tLicTypes.Light));
        }

        if (_licInfo.licLevel <= tLicTypes.Prof && ((uint)_licInfo.licTypesMask & 2u) != 0)
        {
            CB_License!.Items.Add(GetLicText(tLicTypes.Prof));
        }

        CB_License!.SelectedIndex = 0;
    }

    public string Save()
    {
        iniFile iniFile = new iniFile(_filePath.Replace(".lic", ".ini"));
        iniFile.WriteValue("LicenseData", "City", TB_City!.Text);
        iniFile.WriteValue("LicenseData", "Company", TB_Company!.Text);
        iniFile.WriteValue("LicenseData", "Customer", TB_Customer!.Text);
        iniFile.WriteValue("LicenseData", "Name", TB_Name!.Text);
        iniFile.WriteValue("LicenseData", "Mail", TB_Mail!.Text);
        iniFile.WriteValue("LicenseData", "Phone", TB_Phone!.Text);
        iniFile.WriteValue("LicenseData", "Street", TB_Street!.Text);
        iniFile.WriteValue("LicenseData", "License", CB_License!.SelectedIndex.ToString());
        TB_Code!.Text = TB_Code.Text.Trim();
        if (TB_Code.Text != "" && TB_Code.Text != _resourceServer!.GetText("IDS_ENTER_LIC"))
        {
            if (_licInfo.CheckLicense(TB_Code.Text))
            {
                StreamWriter streamWriter = new StreamWriter(_filePath);
                streamWriter.WriteLine(TB_Code.Text);
                streamWriter.Close();
                _licInfo.ReInit("");
                return "OK";
            }

            return "ERR";
        }

        return "";
    }

    public tLicTypes GetLicenceLevel()
    {
        return _licInfo.licLevel;
    }

    private void ButClipBoard_Click(object sender, RoutedEventArgs e)
    {
        Clipboard.SetText(_resourceServer!.GetText("IDS_COMPANY") + ":\t" + TB_Company!.Text + "\n" + _resourceServer.GetText("IDS_NAME2") + ":\t" + TB_Name!.Text + "\n" + _resourceServer.GetText("IDS_CUSTOMERID") + ":\t" + TB_Customer!.Text + "\n" + _resourceServer.GetText("IDS_CITY") + ":\t" + TB_City!.Text + "\n" + _resourceServer.GetText("IDS_STREET") + ":\t" + TB_Street!.Text + "\n" + _resourceServer.GetText("IDS_MAIL") + ":\t" + TB_Mail!.Text + "\n" + _resourceServer.GetText("IDS_PHONE") + ":\t" + TB_Phone!.Text + "\n" + _resourceServer.GetText("IDS_LICENSE") + ":\t" + CB_License!.Text + "\n" + _resourceServer.GetText("IDS_PRV_KEY") + ":\t" + _licInfo.GetSerialDriveC() + "\n");
    }

    public void Dispose()
    {
        _licInfo.OnFunctionChanged -= licInfo_OnFunctionChanged;
    }

    private string GetLicText(tLicTypes lt)
    {
        switch (lt)
        {
            case tLicTypes.Basic:
                return _resourceServer!.GetText("IDS_LIC_BASIC");
            case tLicTypes.Light:
                return _resourceServer!.GetText("IDS_LIC_LIGHT");
            case tLicTypes.Prof:
                return _resourceServer!.GetText("IDS_LIC_PROF");
            default:
                return lt.ToString();
        }
    }

    private void TB_Code_GotFocus(object sender, RoutedEventArgs e)
    {
        TB_Code!.SelectAll();
    }
}
