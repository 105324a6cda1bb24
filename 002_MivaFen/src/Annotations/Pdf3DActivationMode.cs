namespace MivaFen.Annotations
{
    /// <summary>
    /// Specifies 3D artwork activation mode.
    /// </summary>
    public enum Pdf3DActivationMode
    {
        /// <summary>
        /// PageOpen is 0, the default activation mode.
        /// </summary>
        PageOpen = 0,
        PageVisible,
        ExplicitActivation
    }
}
