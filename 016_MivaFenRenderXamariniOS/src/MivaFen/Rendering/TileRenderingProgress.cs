/*
 * Parameterless callback type with no result, hidden from editor browsing.
 */
using System.ComponentModel;
namespace MivaFen.Rendering
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate void TileRenderingProgress();
}
