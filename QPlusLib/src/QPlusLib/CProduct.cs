using System;

namespace QPlusLib
{
    /// <summary>
    /// One element row of a vessel: the product and how many elements of it (Length) follow each
    /// other.
    /// </summary>
    [Serializable]
    public class CProduct
    {
        public string ProductName = string.Empty;
        public int ProductNumebr;
        public int Length;
        public int ElementSize;
        public double FeedSpacerThickness_mils;
        public double Rejection_percent;
        public double BoronRejection_percent;
    }
}
