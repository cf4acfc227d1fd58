using System.Windows.Forms;
using System.Xml;
using QPlus;

/// <summary>
/// Puts the text a language node holds under a key on a WinForms control. The node must carry
/// an attribute named by value, or this throws.
/// </summary>
public static class LanguageSupporter
{
    public static void changeText(Control obj, XmlNode node, string value)
    {
        obj.Text = node.Attributes[value].Value.ToString();
    }

    public static void changeText(DevExpress.XtraEditors.CheckEdit obj, XmlNode node, string value)
    {
        obj.Properties.Caption = node.Attributes[value].Value.ToString();
    }

    /// <summary>
    /// The box holds four captions; the key's last word names the one to change.
    /// </summary>
    public static void changeText(ucRecirculationBox obj, XmlNode node, string value)
    {
        string text = node.Attributes[value].Value.ToString();
        if (value.EndsWith("RecirculationPermeate")) obj.setRecirculationPermeate(text);
        else if (value.EndsWith("RecirculationConcentrate")) obj.setRecirculationConcentrate(text);
        else if (value.EndsWith("RecirculationTargetstate")) obj.setRecirculationTargetstate(text);
        else obj.setRecirculationText(text);
    }

    public static void changeText(uc_permeateSplitBox obj, XmlNode node, string value)
    {
        string text = node.Attributes[value].Value.ToString();
        if (value.EndsWith("PermeateSplitSimple")) obj.setPermeateSplitBoxSimple(text);
        else if (value.EndsWith("PermeateSplitPartial")) obj.setPermeateSplitBoxPartial(text);
        else if (value.EndsWith("PermeateSplitUsebypass")) obj.setPermeateSplitBoxUsebypass(text);
        else obj.setPermeateSplitBox(text);
    }
}
