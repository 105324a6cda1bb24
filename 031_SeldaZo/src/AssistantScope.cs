/*
 * Tracks a clipping state that combines a clip surface and its box with an optional mask surface
 * into one effective surface and box. ReduceMemory and ListImage change the inputs and then call
 * HideResource, which rebuilds outputCount and colorAvailable from session, fontToken and
 * generatorHandle.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class AssistantScope
	{
		internal BoundingBox colorAvailable;

		internal IMaskRenderingSurface outputCount;

		internal IMaskRenderingSurface session;

		internal BoundingBox generatorHandle;

		internal IMaskRenderingSurface fontToken;

		internal bool rootFilter;

		internal AssistantScope()
		{
		}

		/// <summary>
		/// The copy keeps the same surface references, so both scopes share their surfaces.
		/// </summary>
		internal AssistantScope(AssistantScope colorAvailable)
		{
			this.colorAvailable = colorAvailable.colorAvailable;
			outputCount = colorAvailable.outputCount;
			session = colorAvailable.session;
			generatorHandle = colorAvailable.generatorHandle;
			fontToken = colorAvailable.fontToken;
			rootFilter = colorAvailable.rootFilter;
		}

		internal void ReduceMemory(IMaskRenderingSurface colorAvailable, BoundingBox outputCount, bool session)
		{
			bool flag = true;
			// Two consecutive calls with the flag set union the new surface into the current clip
			// instead of intersecting boxes.
			if (rootFilter && session)
			{
				ListDrive(colorAvailable);
			}
			else
			{
				// An empty intersection clears the clip surface; if an effective surface still
				// exists, it is cut to the new box and kept without a rebuild.
				generatorHandle = BoundingBox.Intersect(generatorHandle, outputCount);
				if (generatorHandle.X2 > generatorHandle.X1 && generatorHandle.Y2 > generatorHandle.Y1)
				{
					this.session = colorAvailable;
				}
				else
				{
					this.session = null;
				}
				if (this.session == null && this.outputCount != null)
				{
					this.outputCount = this.outputCount.Extract(generatorHandle);
					this.colorAvailable = generatorHandle;
					flag = false;
				}
			}
			rootFilter = session;
			if (flag)
			{
				HideResource();
			}
		}

		internal void ListImage(IMaskRenderingSurface colorAvailable)
		{
			// A rebuild is needed only when a mask is set or removed; null replacing null changes
			// nothing.
			bool flag = fontToken != null || colorAvailable != null;
			fontToken = colorAvailable;
			if (flag)
			{
				HideResource();
			}
		}

		internal void ListDrive(IMaskRenderingSurface colorAvailable)
		{
			if (session != null)
			{
				session = session.Union(session, colorAvailable);
				// The merged surface must be a PdfRenderingSurface, since its Bounds become the
				// new clip box.
				generatorHandle = (session as PdfRenderingSurface).Bounds;
			}
		}

		private void HideResource()
		{
			// With both clip and mask, the mask is merged only over their positive-area overlap. A
			// mask alone is expanded to the clip box, and with neither the effective surface is
			// null.
			if (session != null)
			{
				if (fontToken != null)
				{
					BoundingBox box = BoundingBox.Intersect(generatorHandle, (fontToken as PdfRenderingSurface).Bounds);
					if (box.Width > 0 && box.Height > 0)
					{
						outputCount = session.Merge(fontToken, box);
					}
					else
					{
						outputCount = session;
					}
					colorAvailable = generatorHandle;
				}
				else
				{
					outputCount = session;
					colorAvailable = generatorHandle;
				}
			}
			else if (fontToken != null)
			{
				colorAvailable = generatorHandle;
				outputCount = fontToken.Expand(colorAvailable);
			}
			else
			{
				colorAvailable = generatorHandle;
				outputCount = null;
			}
		}
	}
}
