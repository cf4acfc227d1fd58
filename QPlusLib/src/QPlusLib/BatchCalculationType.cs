/*
 * Picks a batch mode; Normal has the value 0 and Specific has 1.
 */
using Newtonsoft.Json;
using System.Windows.Forms;

namespace QPlusLib;

public enum BatchCalculationType
{
    Normal,
    Specific,
}
