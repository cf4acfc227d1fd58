using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QPlus
{
    /// <summary>
    /// Flat push button of the program's own windows (run, save, cancel ...).
    /// </summary>
    public class CButton : Button, ISupportInitialize
    {
        public CButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderColor = Color.FromArgb(255, 200, 200, 200);
            BackColor = Color.White;
            ImageAlign = ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
