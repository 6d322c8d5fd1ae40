namespace LanreVio
{
    /// <summary>
    /// Control schemes; the value is the options dropdown index saved as "ControlScheme".
    /// </summary>
    public enum Controls
    {
        /// <summary>
        /// The dash goes the way the pointer moved.
        /// </summary>
        Flick = 0,
        /// <summary>
        /// Pull back: the dash goes the other way.
        /// </summary>
        Slingshot = 1
    }
}
