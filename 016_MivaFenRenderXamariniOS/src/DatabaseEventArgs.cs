/*
 * Tracks the current clip for drawing: a clip region made of bounds and a mask, a separate mask,
 * and a combined options mask and bounds built from both. DeleteDisk narrows the clip, or unions
 * into it when both the old and the new clip are weak. NavigateComponent replaces the separate
 * mask. Each then rebuilds the combined options through UpdateOptionsMask unless a branch has
 * already set them.
 */
using System.Linq;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DatabaseEventArgs
	{
		////////////////////////////////////////////
		internal BoundingBox _optionsBounds;
		internal IMaskRenderingSurface _optionsMask;
		internal IMaskRenderingSurface _mask;
		internal BoundingBox _clipBounds;
		internal IMaskRenderingSurface _clipMask;
		internal bool _weakClip;

		////////////////////////////////////////////
		internal DatabaseEventArgs()
		{
		}

		////////////////////////////////////////////
		internal DatabaseEventArgs(DatabaseEventArgs args)
		{
			// Copies field by field; the mask surfaces are shared with the source rather than
			// cloned.
			_optionsBounds = args._optionsBounds;
			_optionsMask = args._optionsMask;
			_mask = args._mask;
			_clipBounds = args._clipBounds;
			_clipMask = args._clipMask;
			_weakClip = args._weakClip;
		}

		////////////////////////////////////////////
		internal void DeleteDisk(IMaskRenderingSurface mask, BoundingBox bounds, bool weakClip)
		{
			// Cleared only when the clip becomes empty and the options mask is cropped directly
			// below, which must skip the rebuild.
			bool noClipChange = true;

			// Two weak clips in a row are combined by union instead of intersected.
			if(_weakClip && weakClip)
			{
				PrintWindow(mask);
			}
			else
			{
				_clipBounds = BoundingBox.Intersect(_clipBounds, bounds);

				// An intersection without positive width and height keeps no clip mask, for
				// example clip 0..10 with bounds 20..30.
				if(_clipBounds.X2 > _clipBounds.X1 && _clipBounds.Y2 > _clipBounds.Y1)
				{
					_clipMask = mask;
				}
				else
				{
					_clipMask = null;
				}

				if(_clipMask == null && _optionsMask != null)
				{
					_optionsMask = _optionsMask.Extract(_clipBounds);
					_optionsBounds = _clipBounds;
					noClipChange = false;
				}
			}

			// Stored after the branch so that the test above compares the previous clip's weakness
			// with the new one.
			_weakClip = weakClip;

			if(noClipChange)
			{
				UpdateOptionsMask();
			}
		}

		////////////////////////////////////////////
		internal void NavigateComponent(IMaskRenderingSurface mask)
		{
			// The rebuild is skipped only when the mask was null and stays null.
			bool newClipMask = _mask != null || mask != null;
			_mask = mask;

			if(newClipMask)
			{
				UpdateOptionsMask();
			}
		}
		////////////////////////////////////////////

		internal void PrintWindow(IMaskRenderingSurface mask)
		{
			if(_clipMask != null)
			{
				_clipMask = (_clipMask as IMaskRenderingSurface).Union(_clipMask, mask);
				_clipBounds = (_clipMask as PdfRenderingSurface).Bounds;
			}
		}

		////////////////////////////////////////////
		private void UpdateOptionsMask()
		{
			// Rebuilds the combined mask from four cases; in each of them the options bounds end
			// up equal to the clip bounds.
			if(_clipMask != null && _mask != null)
			{
				BoundingBox bounds = BoundingBox.Intersect(_clipBounds, (_mask as PdfRenderingSurface).Bounds);

				if(bounds.Width > 0 && bounds.Height > 0)
				{
					_optionsMask = (_clipMask as IMaskRenderingSurface).Merge(_mask, bounds);
				}
				else
				{
					_optionsMask = _clipMask;
				}

				_optionsBounds = _clipBounds;
			}
			else if(_clipMask != null)
			{
				_optionsMask = _clipMask as IMaskRenderingSurface;
				_optionsBounds = _clipBounds;
			}
			else if(_mask != null)
			{
				_optionsBounds = _clipBounds;
				_optionsMask = (_mask as IMaskRenderingSurface).Expand(_optionsBounds);
			}
			else
			{
				_optionsBounds = _clipBounds;
				_optionsMask = null;
			}
		}
	}
}
