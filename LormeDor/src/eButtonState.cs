namespace LormeDor
{
    //
    /// <summary>
    /// Button State Enums used by DemoButtons to control update and echo behavior
    /// </summary>
    /// 
    public enum eButtonState {Normal, Disabled, Over, Pressed, Held};
}
