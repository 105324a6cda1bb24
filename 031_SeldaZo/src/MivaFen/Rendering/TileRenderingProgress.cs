namespace MivaFen.Rendering
{
    using System.ComponentModel;

    /// <summary>
    /// Notifies progress of tile rendering.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate void TileRenderingProgress();
}
