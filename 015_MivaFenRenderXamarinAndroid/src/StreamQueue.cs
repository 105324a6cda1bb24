/*
 * Keeps a clip state for rendering, built from a clip mask with its bounds, a second mask, and a
 * resulting combined mask with bounds. DisableQueue and UpdateStream change the inputs, then
 * ReduceAssistant recomputes the result. One case skips that step: when the clip mask becomes
 * empty, the existing result is cropped to the bounds directly.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class StreamQueue
	{
		internal BoundingBox logCount;
		internal IMaskRenderingSurface activeCaption;
		internal IMaskRenderingSurface keywordsInitialized;
		internal BoundingBox nameHandle;
		internal IMaskRenderingSurface lineID;
		internal Boolean lastSession;

		internal StreamQueue()
		{
			logCount = null;
			activeCaption = null;
			keywordsInitialized = null;
			nameHandle = null;
			lineID = null;
			lastSession = false;
		}

		/// <summary>
		/// Copies field references only, so both instances share the same mask surface objects.
		/// </summary>
		internal StreamQueue(StreamQueue source)
		{
			this.logCount = source.logCount;
			activeCaption = source.activeCaption;
			keywordsInitialized = source.keywordsInitialized;
			nameHandle = source.nameHandle;
			lineID = source.lineID;
			lastSession = source.lastSession;
		}

		internal void DisableQueue(IMaskRenderingSurface mask, BoundingBox clipBounds, Boolean combine)
		{
			Boolean refresh = true;
			// When both the previous call and this one combine, the mask is unioned into the
			// current clip mask instead of intersecting the bounds.
			if (lastSession & combine)
			{
				SaveView(mask);
			}
			else
			{
				this.nameHandle = BoundingBox.Intersect(this.nameHandle, clipBounds);
				// An empty or inverted intersection drops the clip mask; for example, X1=10 and
				// X2=10 give zero width, so the mask becomes null.
				if (this.nameHandle.X2 > this.nameHandle.X1 && this.nameHandle.Y2 > this.nameHandle.Y1)
				{
					this.keywordsInitialized = mask;
				}
				else
				{
					this.keywordsInitialized = null;
				}

				// With no clip mask, the existing result is cropped in place and the full
				// recompute is skipped.
				if (this.keywordsInitialized == null && this.activeCaption != null)
				{
					this.activeCaption = this.activeCaption.Extract(this.nameHandle);
					this.logCount = this.nameHandle;
					refresh = false;
				}
			}
			lastSession = combine;
			if (refresh)
			{
				ReduceAssistant();
			}
		}

		internal void UpdateStream(IMaskRenderingSurface mask)
		{
			// Recomputes only when either the old or the new mask is non-null, so null replacing
			// null does nothing.
			Boolean refresh = this.lineID != null || mask != null;
			this.lineID = mask;

			if (refresh)
			{
				ReduceAssistant();
			}
		}

		internal void SaveView(IMaskRenderingSurface mask)
		{
			if (keywordsInitialized != null)
			{
				keywordsInitialized = keywordsInitialized.Union(keywordsInitialized, mask);
				// The bounds are taken from the union result, which must be a PdfRenderingSurface.
				nameHandle = ((PdfRenderingSurface)keywordsInitialized).Bounds;
			}
		}

		private void ReduceAssistant()
		{
			if (keywordsInitialized != null)
			{
				if (lineID != null)
				{
					BoundingBox overlap = BoundingBox.Intersect(nameHandle, ((PdfRenderingSurface)lineID).Bounds);
					// Masks are merged only over an overlap of positive area; otherwise the clip
					// mask alone becomes the result.
					if (overlap.Width > 0 && overlap.Height > 0)
					{
						activeCaption = keywordsInitialized.Merge(lineID, overlap);
					}
					else
					{
						activeCaption = keywordsInitialized;
					}
					logCount = nameHandle;
				}
				else
				{
					activeCaption = keywordsInitialized;
					logCount = nameHandle;
				}
			}
			else
			{
				// Without a clip mask, the second mask is expanded to the bounds; with neither
				// mask, the result is null.
				if (lineID != null)
				{
					logCount = nameHandle;
					activeCaption = lineID.Expand(logCount);
				}
				else
				{
					logCount = nameHandle;
					activeCaption = null;
				}
			}
		}
	}
}
