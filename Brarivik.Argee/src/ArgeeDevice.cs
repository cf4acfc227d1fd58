/*
 * Plain data holder for one device's addresses and reported state. IsLocked and IsProgramRunning
 * are nullable so a state can stay unknown, and ProjectTitle starts empty rather than null.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace Brarivik.Argee
{
    public class ArgeeDevice
    {
        #region Properties

        public PhysicalAddress MacAddress { get; set; }

        public IPAddress IpAddress { get; set; }

        public bool? IsLocked { get; set; }

        public bool? IsProgramRunning { get; set; }

        public string ProjectTitle { get; set; } = "";

        public Version KernelVersion { get; set; }

        public int ProgramVersion { get; set; }

        #endregion Properties
    }
}
