namespace Brarivik.Rfid.Hf.SetupTool.My
{
    /// <summary>
    /// The part of the Visual Basic application framework's My namespace that the form uses.
    /// </summary>
    internal static class MyProject
    {
        internal static Microsoft.VisualBasic.Devices.Computer Computer { get; } = new Microsoft.VisualBasic.Devices.Computer();
    }
}
