namespace QPlusLib
{
    /// <summary>
    /// The element number an element calculation works on.
    /// </summary>
    public class ElementContext
    {
        public double ElementNO;
    }
}
