using WindowsFormsApplication1;
using System.Windows.Forms;
using System.Windows;

namespace VelneBex
{
    internal class TransPanel : DrawingArea
    {
        protected override void OnDraw()
        {
        }

        public TransPanel()
        {
        }
    }
}
