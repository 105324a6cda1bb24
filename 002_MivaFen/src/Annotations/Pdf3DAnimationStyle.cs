namespace MivaFen.Annotations
{
    /// <summary>
    /// Specifies 3D animation style.
    /// </summary>
    public enum Pdf3DAnimationStyle
    {
        /// <summary>
        /// None is 0, so animation is off by default.
        /// </summary>
        None = 0,
        Linear,
        Oscillating
    }
}
