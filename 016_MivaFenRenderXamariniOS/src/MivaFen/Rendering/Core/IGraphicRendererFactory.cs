/*
 * Factory contract with one method that returns an IGraphicRenderer. It is hidden from editor
 * browsing.
 */
using System.ComponentModel;
namespace MivaFen.Rendering.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IGraphicRendererFactory
	{
		IGraphicRenderer CreateRenderer();
	}
}
