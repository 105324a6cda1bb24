/*
 * Single-method factory contract producing an IGraphicRenderer, hidden from editor browsing.
 */
using System.ComponentModel;

// ReSharper disable CheckNamespace

namespace MivaFen.Rendering.Core;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface IGraphicRendererFactory
{
    IGraphicRenderer CreateRenderer();
}
