/*
 * Holds a parsed ARGEE program: its records, plus kernel version and order numbers taken from
 * them.
 */
using System;
using System.Collections.Generic;

namespace Brarivik.Argee.Parser
{
    public class ArgeeProgram
    {
        public int OrderNumber { get; set; }
        public String OrderNumberString { get; set; }
        
        public Version KernelVersion { get; set; }
        
        public List<GomObject> GomObjects { get; set; }

        /// <summary>
        /// These defaults remain when parsing fails before any record is read.
        /// </summary>
        public ArgeeProgram()
        {
            OrderNumber = 0;
            OrderNumberString = "";
            GomObjects = new List<GomObject>();
            KernelVersion = Version.Parse("0.0.0.0");
        }
    }
}
