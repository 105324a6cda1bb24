using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.CoreGraphics
{
	/// <summary>
	/// CoreGraphics renderer factory.
	/// </summary>
	public class CoreGraphicsRendererFactory : IGraphicRendererFactory
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CoreGraphicsRendererFactory"/> class.
		/// </summary>
		public CoreGraphicsRendererFactory()
		{
			
		}

		#region IGraphicRendererFactory members

		/// <summary>
		/// Creates the renderer.
		/// </summary>
		/// <returns>The renderer.</returns>
		public IGraphicRenderer CreateRenderer ()
		{
			// Each call returns a new renderer, so callers never share one instance.
			return new CoreGraphicsRenderer();
		}

		#endregion IGraphicRendererFactory members
	}
}
