using System;

namespace QPlusLib
{
    /// <summary>
    /// One membrane product of the catalogue (product.bin). testCondition holds the No of its
    /// test condition as text.
    /// </summary>
    [Serializable]
    public class products
    {
        public int No { get; set; }
        public string productsName { get; set; }
        public WaterType waterType { get; set; }
        public int elementSize { get; set; }
        public float ft2 { get; set; }
        public float gpd { get; set; }
        public float rejection { get; set; }
        public float boronRejection { get; set; }
        public float feedSpacer { get; set; }
        public string testCondition { get; set; }
        public string testConditionString { get; set; }
    }
}
