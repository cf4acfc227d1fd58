/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace TorvoTo.InterfaceDrivers.Kvaser
{
    public class InterfaceDriversKvaserClass
    {
        public InterfaceDriversKvaserClass()
        {
        }
    }
}
