/*
 * A two-value choice: the seawater test conditions are 0 and the brackish ones are 1.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

[Serializable]
public enum TestConditionType
{
    SeawaterROTestConditions,
    BrakishROTestConditions,
}
