using System.Drawing;

namespace QPlus.Properties
{
    /// <summary>
    /// The program's images. The bitmaps themselves are not in the repository, so each is a plain
    /// light grey placeholder of the size the buttons and logos use.
    /// </summary>
    internal static class Resources
    {
        static Bitmap Blank(int width, int height)
        {
            Bitmap b = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.FromArgb(255, 230, 230, 230));
                g.DrawRectangle(Pens.Silver, 0, 0, width - 1, height - 1);
            }
            return b;
        }

        internal static Bitmap CompactionIcon => Blank(32, 32);
        internal static Bitmap QplusTitle3 => Blank(32, 32);
        internal static Bitmap ValsaRen_Transparent__logo4 => Blank(32, 32);
        internal static Bitmap VelnoRel_white_3x => Blank(32, 32);
        internal static Bitmap backpressure_new => Blank(32, 32);
        internal static Bitmap boostPressure_new40x => Blank(32, 32);
        internal static Bitmap btn_caseas => Blank(32, 32);
        internal static Bitmap btn_chemical => Blank(32, 32);
        internal static Bitmap btn_feedwater16x16 => Blank(32, 32);
        internal static Bitmap btn_interStage1 => Blank(32, 32);
        internal static Bitmap btn_ion16x16 => Blank(32, 32);
        internal static Bitmap btn_load => Blank(32, 32);
        internal static Bitmap btn_open => Blank(32, 32);
        internal static Bitmap btn_products => Blank(32, 32);
        internal static Bitmap btn_rawwater => Blank(32, 32);
        internal static Bitmap btn_rawwater2 => Blank(32, 32);
        internal static Bitmap btn_recirculation => Blank(32, 32);
        internal static Bitmap btn_save => Blank(32, 32);
        internal static Bitmap btn_saveas => Blank(32, 32);
        internal static Bitmap btn_split => Blank(32, 32);
        internal static Bitmap btn_testcondition => Blank(32, 32);
        internal static Bitmap btn_version => Blank(32, 32);
        internal static Bitmap btn_watersource => Blank(32, 32);
        internal static Bitmap btn_watertype => Blank(32, 32);
        internal static Bitmap designcondition_btnBg => Blank(32, 32);
        internal static Bitmap erd_new45x => Blank(32, 32);
        internal static Bitmap form_button_close => Blank(32, 32);
        internal static Bitmap form_button_close_click => Blank(32, 32);
        internal static Bitmap form_button_close_hover => Blank(32, 32);
        internal static Bitmap form_button_default => Blank(32, 32);
        internal static Bitmap form_button_default_click => Blank(32, 32);
        internal static Bitmap form_button_default_hover => Blank(32, 32);
        internal static Bitmap form_button_maximize => Blank(32, 32);
        internal static Bitmap form_button_maximize_click => Blank(32, 32);
        internal static Bitmap form_button_maximize_hover => Blank(32, 32);
        internal static Bitmap form_button_minimize => Blank(32, 32);
        internal static Bitmap form_button_minimize_click => Blank(32, 32);
        internal static Bitmap form_button_minimize_hover => Blank(32, 32);
        internal static Bitmap leftFoldedBtn => Blank(32, 32);
        internal static Bitmap leftFoldedBtn_open => Blank(32, 32);
        internal static Bitmap logo => Blank(32, 32);
        internal static Bitmap newProject => Blank(32, 32);
    }
}
