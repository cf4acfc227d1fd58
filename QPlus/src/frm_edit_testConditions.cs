using System.Collections.Generic;
using QPlusLib;

namespace QPlus
{
    /// <summary>Test condition list (TestCondition.bin): the conditions product data are given at.</summary>
    public class frm_edit_testConditions : frmListDialog<editCondition>
    {
        internal void setConditionData(List<editCondition> list) { _list = list; }
        protected override int getNo(editCondition item) { return item.No; }
        protected override void setNo(editCondition item, int no) { item.No = no; }
        protected override void saveList(List<editCondition> list) { _parent.saveTestConditionDataToBinary(list); }
    }
}
