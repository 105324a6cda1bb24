/*
 * Combines a primary surface (userDataHandle, bounded by logInitialized) with an optional
 * secondary surface (namesPosition) into a result surface valuesID with bounds keywordsInstance.
 * DisableBitmap unions or intersects incoming surfaces and AllocateTemplate replaces the secondary
 * surface, and both normally finish by rebuilding the result through UpdateMethod.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DirectorySerializer
	{
		internal BoundingBox keywordsInstance;

		internal IMaskRenderingSurface valuesID;

		internal IMaskRenderingSurface userDataHandle;

		internal BoundingBox logInitialized;

		internal IMaskRenderingSurface namesPosition;

		internal bool nodeAvailable;

		internal DirectorySerializer()
		{
		}

		/// <summary>
		/// Surface references are shared with the source, not duplicated.
		/// </summary>
		internal DirectorySerializer(DirectorySerializer source)
		{
			keywordsInstance = source.keywordsInstance;
			valuesID = source.valuesID;
			userDataHandle = source.userDataHandle;
			logInitialized = source.logInitialized;
			namesPosition = source.namesPosition;
			nodeAvailable = source.nodeAvailable;
		}

		internal void DisableBitmap(IMaskRenderingSurface surface, BoundingBox bounds, bool accumulate)
		{
			bool update = true;
			// Union happens only when the previous call also accumulated; otherwise the bounds are
			// narrowed by intersection.
			if (nodeAvailable && accumulate)
			{
				RemoveAssistant(surface);
			}
			else
			{
				logInitialized = BoundingBox.Intersect(logInitialized, bounds);
				// A non-positive width or height drops the primary surface.
				if (logInitialized.X2 > logInitialized.X1 && logInitialized.Y2 > logInitialized.Y1)
				{
					userDataHandle = surface;
				}
				else
				{
					userDataHandle = null;
				}
				// With no primary surface left, the existing result is cut to the new bounds and
				// the rebuild is skipped so that result is kept.
				if (userDataHandle == null && valuesID != null)
				{
					valuesID = valuesID.Extract(logInitialized);
					keywordsInstance = logInitialized;
					update = false;
				}
			}
			nodeAvailable = accumulate;
			if (update)
			{
				UpdateMethod();
			}
		}

		internal void AllocateTemplate(IMaskRenderingSurface surface)
		{
			// Setting null over null skips the rebuild.
			bool changed = namesPosition != null || surface != null;
			namesPosition = surface;
			if (changed)
			{
				UpdateMethod();
			}
		}

		internal void RemoveAssistant(IMaskRenderingSurface surface)
		{
			if (userDataHandle != null)
			{
				userDataHandle = userDataHandle.Union(userDataHandle, surface);
				// Bounds follow the unioned surface, so they can grow.
				logInitialized = (userDataHandle as PdfRenderingSurface).Bounds;
			}
		}

		private void UpdateMethod()
		{
			if (userDataHandle != null && namesPosition != null)
			{
				BoundingBox boundingBox = BoundingBox.Intersect(logInitialized, (namesPosition as PdfRenderingSurface).Bounds);
				// The secondary surface is merged only over a positive-area overlap; otherwise it
				// is ignored.
				if (boundingBox.Width > 0 && boundingBox.Height > 0)
				{
					valuesID = userDataHandle.Merge(namesPosition, boundingBox);
				}
				else
				{
					valuesID = userDataHandle;
				}
				keywordsInstance = logInitialized;
			}
			else if (userDataHandle != null)
			{
				valuesID = userDataHandle;
				keywordsInstance = logInitialized;
			}
			else if (namesPosition != null)
			{
				keywordsInstance = logInitialized;
				valuesID = namesPosition.Expand(keywordsInstance);
			}
			else
			{
				keywordsInstance = logInitialized;
				valuesID = null;
			}
		}
	}
}
