namespace LormeDor
{
    //Establish an Interface for a delegate that supports a standard call back
    //from a button click that might be echoed to other buttons
    //
    public delegate void DemoButtonStateChangedHandler(object sender,DemoButtonStateEventArgs e);

    //Interface used for Screen Changes
    public delegate void DemoListStateChangedHandler(object sender, DemoListStateEventArgs e); 
}
