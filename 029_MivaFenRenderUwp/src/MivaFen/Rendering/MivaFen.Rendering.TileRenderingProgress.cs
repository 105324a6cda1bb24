/*
 * Parameterless callback type with no return value for tile rendering progress, hidden from editor
 * browsing.
 */
using System.ComponentModel;

namespace MivaFen.Rendering;

[EditorBrowsable(EditorBrowsableState.Never)]
public delegate void TileRenderingProgress();
