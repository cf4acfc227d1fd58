/*
 * Copies the named attribute of an XML node into the Content of a Label or Button; a missing
 * attribute throws.
 */
using System.Xml;

public static class LanguageSupporter
{
    public static void changeText(System.Windows.Controls.Label obj, XmlNode node, string value)
    {
        obj.Content = node.Attributes[value].Value.ToString();
    }

    public static void changeText(System.Windows.Controls.Button obj, XmlNode node, string value)
    {
        obj.Content = node.Attributes[value].Value.ToString();
    }
}
