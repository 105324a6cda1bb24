using System.ComponentModel;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Specifies tile rendering progress event handler.
    /// </summary>
    [EditorBrowsable(state: EditorBrowsableState.Never)]
    public delegate void TileRenderingProgress();
}
