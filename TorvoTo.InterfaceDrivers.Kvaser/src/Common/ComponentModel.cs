namespace TorvoTo.InterfaceDrivers.Common.ComponentModel
{
    /// <summary>
    /// How a model setter treats a value its validation rejects.
    /// </summary>
    public class PropertyChangeOptions
    {
        public bool RevertOnError { get; set; } = true;
    }
}
