using System.Windows.Forms;

namespace TouchPaint
{
    //tool width changed event
    public delegate void ToolWidthChangedHandler(object sender, ToolWidthEventArgs e);
    //user has given a new  tool width
    //then release the mouse button
    public delegate void ToolWidthDoneHandler(object sender);
}
