// Stand-in for the maker's C2WinUI.Controls.C2SeparatorHorizontal: a horizontal rule drawn
// across the control's middle.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C2WinUI.Controls
{
    public class C2SeparatorHorizontal : Control
    {
        public C2SeparatorHorizontal()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
            BrushColor = SystemColors.ControlDark;
        }

        public Color BrushColor { get; set; }

        public DashStyle PenDashStyle { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var pen = new Pen(BrushColor) { DashStyle = PenDashStyle })
                e.Graphics.DrawLine(pen, 0, Height / 2, Width, Height / 2);
        }
    }
}
