/*
 * Describes one BEEP configuration object by its text, its numeric UID, its instance count and its
 * length. The constructor stores the BeepConstants value as its unsigned number.
 */
namespace Brarivik.DeviceService.Beep.Model
{
    public class BeepKonfigDescription
    {
        public string Description { get; set; }
        public uint UID { get; set; }
        public ushort Instances { get; set; }
        public int Length { get; set; }

        public BeepKonfigDescription(string aDescription, BeepConstants aUID, ushort aInstances, int aLength)
        {
            Description = aDescription;
            UID = (uint)aUID;
            Instances = aInstances;
            Length = aLength;
        }
    }
}
