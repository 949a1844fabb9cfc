using System.Windows.Forms;

namespace TouchPaint
{
    //paint surface changed event
    public delegate void PaintSurfaceChangeHandler(object sender);
}
