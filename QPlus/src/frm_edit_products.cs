using System.Collections.Generic;
using QPlusLib;

namespace QPlus
{
    /// <summary>Product list (product.bin): membrane products with their size, area, flow and rejections.</summary>
    public class frm_edit_products : frmListDialog<products>
    {
        internal void setProductData(List<products> list) { _list = list; }
        internal List<products> getProductList() { return _list; }
        protected override int getNo(products item) { return item.No; }
        protected override void setNo(products item, int no) { item.No = no; }
        protected override void saveList(List<products> list) { _parent.saveProductDataToBinary(list); }
    }
}
