using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SWMGeometry = System.Windows.Media.Geometry;
using SWMPathGeometry = System.Windows.Media.PathGeometry;
using SWMVisual = System.Windows.Media.Visual;

namespace SeldaZo
{
	/// <summary>
	/// Native WPF drawing context.
	/// </summary>
	internal class NativeDrawingContext
	{
		/// <summary>
		/// Gets visual bounds.
		/// </summary>
		internal BoundingBox visualBounds;

		/// <summary>
		/// Gets visual.
		/// </summary>
		internal IMaskRenderingSurface visual;

		/// <summary>
		/// Gets visual clip.
		/// </summary>
		internal IMaskRenderingSurface visualClip;

		/// <summary>
		/// Gets visual clip bounds.
		/// </summary>
		internal BoundingBox visualClipBounds;

		/// <summary>
		/// Gets soft clip.
		/// </summary>
		internal IMaskRenderingSurface softClip;

		/// <summary>
		/// Gets whether the last clip was united with the previous one.
		/// </summary>
		internal bool clipUnion;

		/// <summary>
		/// Constructor.
		/// </summary>
		internal NativeDrawingContext()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="drawingContext"></param>
		internal NativeDrawingContext(NativeDrawingContext drawingContext)
		{
			// Copies field by field, so the new context shares the same surface objects as the
			// source; only the references are duplicated.
			visualBounds = drawingContext.visualBounds;
			visual = drawingContext.visual;
			visualClip = drawingContext.visualClip;
			visualClipBounds = drawingContext.visualClipBounds;
			softClip = drawingContext.softClip;
			clipUnion = drawingContext.clipUnion;
		}

		/// <summary>
		/// Clip to rectangle.
		/// </summary>
		/// <param name="clip"></param>
		/// <param name="clipBounds"></param>
		/// <param name="union"></param>
		internal void ClipToRectangle(IMaskRenderingSurface clip, BoundingBox clipBounds, bool union)
		{
			bool updateVisual = true;
			// Non-short-circuit AND; a union happens only when both this clip and the previous one
			// were flagged as unions.
			if (clipUnion & union)
            {
				UnionClip(clip);
			}
			else
            {
				// An empty intersection (X2 <= X1 or Y2 <= Y1) drops the clip surface entirely.
				visualClipBounds = BoundingBox.Intersect(visualClipBounds, clipBounds);
				if (visualClipBounds.X2 > visualClipBounds.X1 && visualClipBounds.Y2 > visualClipBounds.Y1)
				{
					visualClip = clip;
				}
				else
				{
					visualClip = null;
				}

				// With no clip left, the existing visual is cut down to the clip bounds in place
				// of being rebuilt, so UpdateVisual is skipped.
				if (visualClip == null && visual != null)
				{
					visual = visual.Extract(visualClipBounds);
					visualBounds = visualClipBounds;
					updateVisual = false;
				}
			}

			// Recorded after the branch so the next call compares against this clip's union flag.
			clipUnion = union;
			if (updateVisual)
			{
				UpdateVisual();
			}
		}

		/// <summary>
		/// Soft clip.
		/// </summary>
		/// <param name="clip"></param>
		internal void SoftClip(IMaskRenderingSurface clip)
		{
			// A rebuild is needed when either the old or the new soft clip is non-null; clearing
			// an already absent mask does nothing.
			bool updateVisual = softClip != null || clip != null;
			softClip = clip;

			if (updateVisual)
			{
				UpdateVisual();
			}
		}

		internal void UnionClip(IMaskRenderingSurface clip)
		{
			// With no current clip there is nothing to unite with, so the call leaves the state
			// unchanged.
			if (visualClip != null)
			{
				visualClip = visualClip.Union(visualClip, clip);
				// The union can grow the clip, so the bounds are taken from the resulting surface.
				visualClipBounds = (visualClip as PdfRenderingSurface).Bounds;
			}
		}


		/// <summary>
		/// Update visual.
		/// </summary>
		private void UpdateVisual()
		{
			if (visualClip != null && softClip != null)
			{
				BoundingBox intersection = BoundingBox.Intersect(visualClipBounds, 
                    (softClip as PdfRenderingSurface).Bounds);
				// When the clip and soft mask do not overlap, the soft mask is ignored and the
				// hard clip alone is used.
				if (intersection.Width > 0 && intersection.Height > 0)
				{
					visual = visualClip.Merge(softClip, intersection);
				}
				else
				{
					visual = visualClip;
				}


				visualBounds = visualClipBounds;
			}
			else if (visualClip != null)
			{
				visual = visualClip;
				visualBounds = visualClipBounds;
			}
			else if (softClip != null)
			{
				// The soft mask alone is expanded to the clip bounds so the visual always covers
				// visualBounds.
				visualBounds = visualClipBounds;
				visual = softClip.Expand(visualBounds);
			}
			else
			{
				visualBounds = visualClipBounds;
				visual = null;
			}
		}
	}
}
