namespace MivaFen.Annotations
{
    /// <summary>
    /// Specifies 3D artwork deactivation mode.
    /// </summary>
    public enum Pdf3DDeactivationMode
    {
        /// <summary>
        /// PageClose is 0, the default deactivation mode.
        /// </summary>
        PageClose = 0,
        PageInvisible,
        ExplicitDeactivation
    }
}
