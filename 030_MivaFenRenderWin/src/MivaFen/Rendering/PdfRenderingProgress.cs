using System.ComponentModel;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Rendering progres.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate void TileRenderingProgress();
}
