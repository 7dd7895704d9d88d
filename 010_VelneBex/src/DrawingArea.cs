using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// A see-through surface laid over the video panel: the picture below shows through, while
    /// the mouse and the context menu reach this control. The derived class paints in OnDraw.
    /// </summary>
    public abstract class DrawingArea : Panel
    {
        protected abstract void OnDraw();

        /// <summary>
        /// WS_EX_TRANSPARENT (0x20): the windows below are painted first, so the video stays visible.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20;
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            OnDraw();
        }
    }
}
