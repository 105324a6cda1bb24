/*
 * Keeps a mask with its bounds (nameInitialized, dataEnabled), an optional second mask
 * (urlPosition) and the combined result with its bounds (previousUserData, uriList). UpdateDomain
 * and PrintComponent change the inputs and then call UpdateCombined to rebuild the result.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using MivaFen.Content.Annotations;
using MivaFen.Content;
using MivaFen.Core.Encoding;
using MivaFen.Core;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text.CMap;
using MivaFen.Graphics.Text.Fonts.TrueType;
using MivaFen.Graphics.Text.Fonts;
using MivaFen.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Xamarin.Android
{
	internal class MemorySettings
	{
		internal BoundingBox uriList;
		internal IMaskRenderingSurface previousUserData;
		internal IMaskRenderingSurface nameInitialized;
		internal BoundingBox dataEnabled;
		internal IMaskRenderingSurface urlPosition;
		internal bool versionCount;

		internal MemorySettings()
		{
		}

		/// <summary>
		/// Copies each field; mask surfaces are shared by reference, not cloned.
		/// </summary>
		internal MemorySettings(MemorySettings combine)
		{
			this.uriList = combine.uriList;
			this.previousUserData = combine.previousUserData;
			this.nameInitialized = combine.nameInitialized;
			this.dataEnabled = combine.dataEnabled;
			this.urlPosition = combine.urlPosition;
			this.versionCount = combine.versionCount;
		}

		/// <summary>
		/// If this call and the previous one are both isolated, color is unioned into the current
		/// mask. Otherwise the bounds shrink to their intersection with bound, and color is kept
		/// only if that area has positive width and height. With no mask left, an existing result
		/// is cut to the new bounds and the rebuild is skipped.
		/// </summary>
		internal void UpdateDomain(IMaskRenderingSurface color, BoundingBox bound, bool isolated)
		{
			bool update = true;
			if(isolated && versionCount)
			{
				RebuildAddin(color);
			}
			else
			{
				this.dataEnabled = BoundingBox.Intersect(this.dataEnabled, bound);

				if((this.dataEnabled.X2 > this.dataEnabled.X1) && (this.dataEnabled.Y2 > this.dataEnabled.Y1))
				{
					this.nameInitialized = color;
				}
				else
				{
					this.nameInitialized = null;
				}

				if(this.nameInitialized == null && this.previousUserData != null)
				{
					this.previousUserData = this.previousUserData.Extract(this.dataEnabled);
					this.uriList = this.dataEnabled;
					update = false;
				}
			}
			this.versionCount = isolated;
			if(update)
			{
				UpdateCombined();
			}
		}

		internal void PrintComponent(IMaskRenderingSurface mask)
		{
			// A rebuild is needed only if the old or new mask is non-null; null to null changes
			// nothing.
			bool move = this.urlPosition != null || mask != null;
			this.urlPosition = mask;

			if(move)
			{
				UpdateCombined();
			}
		}

		internal void RebuildAddin(IMaskRenderingSurface color)
		{
			// With no current mask, color is dropped.
			if(this.nameInitialized != null)
			{
				this.nameInitialized = nameInitialized.Union(this.nameInitialized, color);
				this.dataEnabled = ((nameInitialized as PdfRenderingSurface)).Bounds;
			}
		}

		/// <summary>
		/// Both masks give their merge over the shared bounds, or the first alone when those bounds
		/// are empty. One mask gives that mask, with the second expanded to dataEnabled. None gives
		/// null. uriList is always set to dataEnabled.
		/// </summary>
		void UpdateCombined()
		{
			if(this.nameInitialized != null)
			{
				if(this.urlPosition != null)
				{
					var u = BoundingBox.Intersect(this.dataEnabled, ((urlPosition as PdfRenderingSurface)).Bounds);
					if(u.Width > 0 && u.Height > 0)
						this.previousUserData = this.nameInitialized.Merge(this.urlPosition, u);
					else
						this.previousUserData = this.nameInitialized;
					this.uriList = this.dataEnabled;

					return;
				}
			}

			if(this.nameInitialized != null)
			{
				this.previousUserData = this.nameInitialized;
				this.uriList = this.dataEnabled;
				return;
			}

			if(this.urlPosition != null)
			{
				this.uriList = this.dataEnabled;
				this.previousUserData = this.urlPosition.Expand(this.uriList);
				return;
			}

			this.uriList = this.dataEnabled;
			this.previousUserData = null;
		}
	}
}
