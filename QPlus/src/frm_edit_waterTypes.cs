using System.Collections.Generic;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Water type list (waterType.bin): the named feed-water analyses. The grid edits the names;
    /// a type's ions are entered in the wizard's ion step, which saves them under its name.
    /// </summary>
    public class frm_edit_waterTypes : frmListDialog<waterType>
    {
        internal void setWaterTypeData(List<waterType> list) { _list = list; }
        internal List<waterType> getWaterTypeList() { return _list; }
        protected override int getNo(waterType item) { return item.No; }
        protected override void setNo(waterType item, int no) { item.No = no; }
        protected override void saveList(List<waterType> list) { _parent.savewaterTypeDataToBinary(list); }
    }
}
