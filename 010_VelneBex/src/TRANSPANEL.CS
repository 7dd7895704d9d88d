using WindowsFormsApplication1;
using VelneBex;
using System.Windows.Forms;
using System.Windows;

internal class TransPanel : DrawingArea
{
    protected override void OnDraw()
    {
    }

    public TransPanel()
    {
    }
}
