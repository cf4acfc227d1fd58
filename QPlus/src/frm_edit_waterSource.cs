using System.Collections.Generic;
using QPlusLib;

namespace QPlus
{
    /// <summary>Water source list (waterSource.bin): name, SDI, yearly flow loss and salt passage increase.</summary>
    public class frm_edit_waterSource : frmListDialog<waterSource>
    {
        internal void setWaterSourceData(List<waterSource> list) { _list = list; }
        protected override int getNo(waterSource item) { return item.No; }
        protected override void setNo(waterSource item, int no) { item.No = no; }
        protected override void saveList(List<waterSource> list) { _parent.saveWaterSourceListDataToBinary(list); }
    }
}
