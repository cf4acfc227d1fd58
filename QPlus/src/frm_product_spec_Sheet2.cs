using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using QPlusLib;

namespace QPlus
{
    /// <summary>Spec sheet of the membrane products: the product list file, read only.</summary>
    public class frm_product_spec_Sheet2 : frmPlainDialog
    {
        private readonly DataGridView grid = new DataGridView();

        public frm_product_spec_Sheet2()
        {
            this.Controls.Clear();
            this.Size = new System.Drawing.Size(820, 460);
            grid.Name = "grid";
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            this.Controls.Add(grid);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {
                string chinese = Application.StartupPath + @"\product - Chinese.bin";
                string file = File.ReadAllText(Application.StartupPath + @"\lang\default\default.txt") == "中文" && File.Exists(chinese)
                    ? chinese : Application.StartupPath + @"\product.bin";
                grid.DataSource = JsonConvert.DeserializeObject<List<products>>(File.ReadAllText(file));
            }
            base.OnVisibleChanged(e);
        }
    }
}
