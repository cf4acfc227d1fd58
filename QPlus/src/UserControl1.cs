/*
 * An otherwise empty user control that carries a public Project reference.
 */
using System.Windows.Forms;
using QPlusLib;

namespace QPlus
{
    public partial class UserControl1 : UserControl
    {
        public Project _Project;

        public UserControl1()
        {
            InitializeComponent();
        }
    }
}
