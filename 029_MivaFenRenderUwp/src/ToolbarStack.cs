/*
 * Keeps a small pool of mask rendering surfaces for reuse: OrderTextFile takes out the
 * smallest-area surface at least as large as the requested width and height, and ExitEditor puts
 * one back.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	#region Class Toolbar stack

	internal class ToolbarStack
	{
		#region Private Fields

		private HashSet<IMaskRenderingSurface> lineSet;

		#endregion Private Fields

		#region Internal Constructors

		internal ToolbarStack()
		{
			lineSet = new HashSet<IMaskRenderingSurface>();
		}

		#endregion Internal Constructors

		#region Internal Methods

		/// <summary>
		/// For a 10x10 request with pooled 20x20 and 12x15 surfaces, 12x15 wins (180 &lt; 400).
		/// </summary>
		internal IMaskRenderingSurface OrderTextFile(int lineSet, int colorInitialized)
		{
			if (this.lineSet.Count == 0)
			{
				return null;
			}

			int num = int.MaxValue;

			IMaskRenderingSurface result = null;

			foreach (var mask in this.lineSet)
			{
				int w = mask.MaskBounds.Width;
				int h = mask.MaskBounds.Height;

				// Strict "<" keeps the first of equal-area surfaces in HashSet enumeration order.
				if (w >= lineSet && h >= colorInitialized && (w * h) < num)
				{
					result = mask;

					num = (w * h);
				}
			}

			if (result != null)
			{
				// Removing the match ensures it cannot be handed out twice until returned.
				this.lineSet.Remove(result);
			}

			return result;
		}

		internal void ExitEditor(IMaskRenderingSurface lineSet)
		{
			// Beyond eight pooled surfaces, returned ones are silently not kept.
			if (this.lineSet.Count < 8)
			{
				this.lineSet.Add(lineSet);
			}
		}

		#endregion Internal Methods
	}

	#endregion Class Toolbar stack
}
