/*
 * Carries the table of read parameters together with error messages, whose list starts empty
 * rather than null.
 */
using System.Collections.Generic;
using System.Data;

namespace Brarivik.EthernetIpTool
{
    internal class ReadParametersResult
    {
        public DataTable ParametersDataTable { get; set; }

        public List<string> ErrorMessages { get; set; }

        internal ReadParametersResult()
        {
            ErrorMessages = new List<string>();
        }
    }
}
