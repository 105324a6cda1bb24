/*
 * Tracks clip mask state. lastNames is the clip mask with bounds firstColor, rootSession is an
 * optional soft mask, and activeLock with previousOutput is the combined mask and bounds that
 * RegisterAssembly derives. ShowQueue and RebuildAddin change the inputs and then recompute; the
 * copy constructor copies references, so both objects share mask instances.
 */
using UIKit;
using CoreGraphics;
using Foundation;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Services;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DatabaseSettings
	{
		internal BoundingBox
		previousOutput;

		internal IMaskRenderingSurface
		activeLock;

		internal IMaskRenderingSurface
		lastNames;

		internal BoundingBox firstColor;

		internal IMaskRenderingSurface
		rootSession;

		internal bool nextCategory;
		
		internal DatabaseSettings()
		{}
	
		internal DatabaseSettings(DatabaseSettings source)
		{
			this.previousOutput = source.previousOutput;

			activeLock = source.activeLock;

			lastNames = source.lastNames;

			firstColor = source.firstColor;

			rootSession = source.rootSession;

			nextCategory = source.nextCategory;
		}

		/// <summary>
		/// When both the previous call and this one accumulate, the mask is unioned in. Otherwise
		/// the bounds shrink to their overlap with clipBounds, so (0,0,100,100) with
		/// (50,50,200,200) gives (50,50,100,100), and an empty result drops the clip mask. If no
		/// clip mask remains but a combined one exists, the combined mask is cut to the bounds and
		/// the recompute is skipped.
		/// </summary>
		internal void ShowQueue(IMaskRenderingSurface
			mask, BoundingBox clipBounds, bool accumulate)
		{
			bool
			update = true;
			if (nextCategory & accumulate)
			{
				RebuildTextFile(mask);
			}
			else
			{
				firstColor =
					BoundingBox.
					Intersect(firstColor, clipBounds);

				if (firstColor.X2 > firstColor.X1 && firstColor.Y2 > firstColor.Y1)
				{
					this.lastNames =
						mask;
				}
				else
				{
					this.lastNames =
						null;
				}

				if (this.lastNames == null && this.activeLock != null)
				{
					this.activeLock =
						this.
						activeLock.Extract(firstColor);

					this.previousOutput =
						firstColor;

					update =
						false;
				}
			}

			nextCategory =
				accumulate;

			if (update)
			{
				RegisterAssembly();
			}
		}

		internal void RebuildAddin(IMaskRenderingSurface softMask)
		{
			bool
			changed =
				rootSession != null || softMask != null;

			rootSession =
				softMask;

			if (changed)
			{
				RegisterAssembly();
			}
		}

		internal void RebuildTextFile(IMaskRenderingSurface
			mask)
		{
			if (lastNames !=
				null)
			{
				lastNames =
					lastNames.
					Union(lastNames, mask);

				firstColor =
					((PdfRenderingSurface)lastNames).Bounds;
			}
		}

		/// <summary>
		/// With both masks, they merge over their overlap, or the clip mask is used alone if the
		/// overlap has no area. The soft mask alone is expanded to the bounds, and with neither
		/// mask the result is null.
		/// </summary>
		private void RegisterAssembly()
		{
			if (
				lastNames != null)
			{
				if (rootSession != null)
				{
					BoundingBox
					overlap = BoundingBox.Intersect(firstColor,
						((PdfRenderingSurface)rootSession).
						Bounds);

					if (
						overlap.Width > 0)
					{
						if (overlap.Height > 0)
						{
							activeLock =
								lastNames.Merge(rootSession, overlap);
						}
						else
						{
							activeLock =
								lastNames;
						}
					}
					else
					{
						activeLock =
							lastNames;
					}

					previousOutput =
						firstColor;
				}
				else
				{
					activeLock =
						lastNames;

					previousOutput =
						firstColor;
				}
			}
			else if (rootSession != null)
			{
				previousOutput =
					firstColor;

				activeLock =
					rootSession.
					Expand(previousOutput);
			}
			else
			{
				previousOutput =
					firstColor;

				activeLock =
					null;
			}
		}
	}
}
