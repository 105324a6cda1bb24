/*
 * Keeps one combined mask surface in coreSurface and its bounds in scaleFactor. Draw narrows the
 * clip in surfaceList and chooses the text surface, Engage sets the final surface, and Plot
 * rebuilds the result from the two. notNowPainter records whether the previous draw was text, so
 * that back-to-back text draws are unioned instead of clipped again.
 */
namespace SeldaZo
{
	using System.Linq;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

	internal class BuilderConverter
	{
		internal BoundingBox scaleFactor;
		internal IMaskRenderingSurface coreSurface;
		internal IMaskRenderingSurface textSurface;
		internal BoundingBox surfaceList;
		internal IMaskRenderingSurface surfaceFinal;
		internal bool notNowPainter;

		internal BuilderConverter()
		{
		}

		/// <summary>
		/// This is a shallow copy, so both instances point at the same surface objects.
		/// </summary>
		internal BuilderConverter(
			BuilderConverter source)
		{
			this.scaleFactor = source.scaleFactor;
			this.coreSurface = source.coreSurface;
			this.textSurface = source.textSurface;
			this.surfaceList = source.surfaceList;
			this.surfaceFinal = source.surfaceFinal;
			this.notNowPainter = source.notNowPainter;
		}

		internal void Draw(
			IMaskRenderingSurface idSurface,
			BoundingBox bounds,
			bool lastIsText)
		{
			bool unionText = true;

			if (notNowPainter && lastIsText)
			{
				this.Union(idSurface);
			}
			else
			{
				// Example: a surfaceList of (0,0,10,10) with bounds (5,5,20,20) gives (5,5,10,10),
				// which has positive area, so idSurface becomes the text surface.
				surfaceList = BoundingBox.Intersect(surfaceList, bounds);

				if (surfaceList.X2 > surfaceList.X1 &&
					surfaceList.Y2 > surfaceList.Y1)
				{
					this.textSurface = idSurface;
				}
				else
				{
					this.textSurface = null;
				}
				
				// When nothing is visible, the old result is cropped to the new clip and Plot is
				// skipped.
				if (this.textSurface == null &&
					this.coreSurface != null)
				{
					this.coreSurface = this.coreSurface.Extract(surfaceList);
					this.scaleFactor = surfaceList;
					unionText = false;
				}
			}

			notNowPainter = lastIsText;

			if (unionText)
			{
				this.Plot();
			}
		}

		internal void Engage(
			IMaskRenderingSurface idSurface)
		{
			// Plot is skipped only when the final surface was null and stays null.
			bool headerIRI = surfaceFinal != null || idSurface != null;

			surfaceFinal = idSurface;

			if (headerIRI)
			{
				this.Plot();
			}
		}

		internal void Union(
			IMaskRenderingSurface idSurface)
		{
			if (textSurface != null)
			{
				textSurface = textSurface.Union(textSurface, idSurface);

				// The cast requires the union to be a PdfRenderingSurface, and surfaceList grows
				// to the union's bounds.
				surfaceList = ((PdfRenderingSurface)textSurface).Bounds;
			}
		}

		private void Plot()
		{
			if (this.textSurface != null &&
				this.surfaceFinal != null)
			{
				BoundingBox intersect;
				intersect = BoundingBox.Intersect(
					this.surfaceList,
					((PdfRenderingSurface)this.surfaceFinal).Bounds);

				// Merge only on a positive-area overlap; otherwise the text surface alone is used.
				if (intersect.Width > 0 &&
					intersect.Height > 0)
				{
					this.coreSurface = this.textSurface.Merge(
						this.surfaceFinal,
						intersect);
				}
				else
				{
					this.coreSurface = this.textSurface;
				}

				this.scaleFactor = this.surfaceList;
			}
			else if (this.textSurface != null)
			{
				this.coreSurface = this.textSurface;
				this.scaleFactor = this.surfaceList;
			}
			else if (this.surfaceFinal != null)
			{
				this.scaleFactor = this.surfaceList;
				this.coreSurface = this.surfaceFinal.Expand(this.scaleFactor);
			}
			else
			{
				this.scaleFactor = this.surfaceList;
				this.coreSurface = null;
			}
		}
	}
}
