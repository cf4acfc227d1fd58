/*
 * Lists four case kinds; MembraneAge and Feed are aliases of MembrageAge and FlowParameter.
 */
using System;
using Newtonsoft.Json;

namespace QPlusLib;

[Serializable]
public enum NomalCaseType
{
    Temp,
    pH,
    MembrageAge,
    FlowParameter,
    MembraneAge = MembrageAge,
    Feed = FlowParameter,
}
