namespace MivaFen.Annotations
{
    /// <summary>
    /// Specifies 3D artwork activation state.
    /// </summary>
    public enum Pdf3DActivationState
    {
        /// <summary>
        /// Instantiated is 0, the default state.
        /// </summary>
        Instantiated = 0,
        Live
    }
}
