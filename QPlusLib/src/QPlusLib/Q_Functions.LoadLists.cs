/*
 * Loads two JSON lists from files in the application's startup folder, one of products and one of
 * test conditions. Each loader returns an empty list when reading or parsing its list file fails.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace QPlusLib
{
    public static partial class Q_Functions
    {
        static List<products> loadProductList()
        {
            String sel_source = Application.StartupPath + "\\product.bin";
            // This read is outside the try, so a missing language file throws to the caller. Only
            // text exactly equal to the literal below, with no trailing newline, selects the
            // Chinese product file.
            String linkversion = System.IO.File.ReadAllText(Application.StartupPath + "\\lang\\default\\default.txt");

            if (linkversion == "中文")
            {
                sel_source = Application.StartupPath + "\\product - Chinese.bin";
            }
            try
            {
                return JsonConvert.DeserializeObject<List<products>>(System.IO.File.ReadAllText(sel_source));
            }
            catch
            {
                return new List<products>();
            }
        }

        static List<editCondition> loadConditionList()
        {
            String sel_source = Application.StartupPath + "\\TestCondition.bin";

            try
            {
                return JsonConvert.DeserializeObject<List<editCondition>>(System.IO.File.ReadAllText(sel_source));
            }
            catch
            {
                return new List<editCondition>();
            }
        }
    }
}
