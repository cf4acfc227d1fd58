namespace Brarivik.Tas.Dcp.Service
{
    /// <summary>
    /// State of the NPCat packet driver that DCP needs.
    /// </summary>
    public class NPCatDriverInfo
    {
        public bool Installed { get; set; }
        public bool Running { get; set; }
        public string Version { get; set; }
    }
}
