/*
 * Holds a fixed table of named devices, each paired with two unsigned numbers, and hands it out
 * through one static property. The static constructor creates an empty list and then fills it in a
 * single pass, so the table is complete before any caller can read it. Every reader gets the same
 * List instance, and nothing here copies it or wraps it as read-only, so entries added or removed
 * by one caller are seen by all later readers. The class keeps no other state and offers no lookup
 * of its own.
 */
using System.Collections.Generic;

namespace Brarivik.Protocols.Mtxp.UnsupportedDevices
{
  public static class UnsupportedDevices
  {
    /// <summary>
    /// Each tuple is (name, first number, second number), read back by callers as Item1, Item2 and
    /// Item3; the list keeps the order in which SetMtxpDeviceList adds the entries.
    /// </summary>
    private static List<System.Tuple<string, uint, uint>> _deviceListForMtxpSearch;

    /// <summary>
    /// The runtime runs a static constructor once, before the first access to the class, so the
    /// property never sees a half-built or null list.
    /// </summary>
    static UnsupportedDevices()
    {
      // The list must exist before SetMtxpDeviceList runs, because that method only appends to it;
      // swapping these two lines would throw a NullReferenceException on the first Add.
      _deviceListForMtxpSearch = new List<System.Tuple<string, uint, uint>>();
      SetMtxpDeviceList();
    }

    /// <summary>
    /// Returns the live list rather than a copy, so sorting, adding or clearing through this
    /// property changes the table for the whole process.
    /// </summary>
    public static List<System.Tuple<string, uint, uint>> DeviceListForMtxpSearch
    {
      get { return _deviceListForMtxpSearch; }
    }

    /// <summary>
    /// Only the static constructor calls this, so each entry is added exactly once; calling it
    /// again would append a second copy of every row.
    /// </summary>
    private static void SetMtxpDeviceList()
    {
      // Names are distinct, but the numbers are not: the second item repeats across rows, so a
      // search on it alone can match several names, and rows 23 to 42 all carry zero as the third
      // item.
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL20-E-GW-EN", (uint)16810015, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL20-E-GW-EN-IP", (uint)17858591, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL20-E-GW-PN", (uint)18907171, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL20-GW-EN", (uint)16810000, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL20-GW-EN-IP", (uint)17858576, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL20-GW-EN-PN", (uint)18907152, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL20-PG-EN", (uint)16826384, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL20-PG-EN-DN-JA", (uint)16826400, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL20-PG-EN-IP", (uint)17874960, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-GW-EN", (uint)16777232, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-GW-EN-DN", (uint)16777248, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-GW-EN-IP", (uint)17825808, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-GW-EN-IP-DN", (uint)17825824, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-GW-EN-PN", (uint)18874389, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-GW-PN-AC", (uint)18874404, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-PG-DP", (uint)16793618, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-PG-EN", (uint)16793616, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-PG-EN-DN", (uint)16793632, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-PG-EN-IP", (uint)17842192, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("BL67-PG-EN-IP-DN", (uint)17842208, (uint)0));
      // In this family the third item takes a few nonzero values, each shared by several rows, and
      // the first number also recurs. For example, 17891609 appears with 8406864, 6313796, 8414981
      // and 8415573, so only the pair of numbers picks out one row.
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-IM16-0001-IP", (uint)17825817, (uint)8406864));
      // The "(2)" rows keep the same name and third item as the row before them and differ only in
      // the second item, 17891618 instead of 17891609.
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-IM16-0001-IP-CS30007", (uint)17891609, (uint)8406864));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-IM16-0001-IP-CS30007 (2)", (uint)17891618, (uint)8406864));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-IM16-0001-IP-DN", (uint)17825818, (uint)8406864));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-IM16-0001-IP-DN-CS30007", (uint)17891610, (uint)8406864));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-IM16-0001-MB", (uint)16777241, (uint)8406864));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-IM16-0001-PN", (uint)18874393, (uint)8406864));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-IOM88-0001-IP-CS30007", (uint)17891609, (uint)6313796));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-IOM88-0001-IP-CS30007 (2)", (uint)17891618, (uint)6313796));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-IP-DN-CS30007", (uint)17891610, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-OM16-0001-IP-CS30007", (uint)17891609, (uint)8414981));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-OM16-0001-IP-CS30007 (2)", (uint)17891618, (uint)8414981));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-XSG16-0001-IP", (uint)17825817, (uint)8415573));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-XSG16-0001-IP-CS30007", (uint)17891609, (uint)8415573));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-XSG16-0001-IP-CS30007 (2)", (uint)17891618, (uint)8415573));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-XSG16-0001-IP-DN", (uint)17825818, (uint)8415573));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-XSG16-0001-MB", (uint)16777241, (uint)8415573));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-XSG16-0001-PN", (uint)18874393, (uint)8415573));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FXEN-XSG16-0005-PN", (uint)18939929, (uint)8415573));
      // These gateway rows return to a zero third item, with second items much smaller than the
      // rows above, such as 32799 and 32784.
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("DPC-49-HSEFD", (uint)19939648, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("XNE-GWBR-2ETH-MB", (uint)32799, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("XNE-GWBR-ETH-SL", (uint)4227103, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("XN-GWBR-ETHERNET-IP", (uint)1081360, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("XN-GWBR-MODBUS-TCP", (uint)32784, (uint)0));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("XN-XC600", (uint)5570565, (uint)0));
      // Each FGEN pair below differs only in its second item (22020130 for 4001 names, 22085666
      // for 5001 names) while sharing the third item with the matching FXEN rows.
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FGEN-IM16-4001", (uint)22020130, (uint)8406864));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FGEN-IM16-5001", (uint)22085666, (uint)8406864));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FGEN-IOM88-4001", (uint)22020130, (uint)6313796));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FGEN-IOM88-5001", (uint)22085666, (uint)6313796));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FGEN-OM16-4001", (uint)22020130, (uint)8414981));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FGEN-OM16-5001", (uint)22085666, (uint)8414981));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FGEN-XSG16-4001", (uint)22020130, (uint)8415573));
      _deviceListForMtxpSearch.Add(new System.Tuple<string, uint, uint>("FGEN-XSG16-5001", (uint)22085666, (uint)8415573));
    }
  }
}
