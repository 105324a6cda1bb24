/*
 * Keeps a clip as bounds plus surfaces and caches the combined result in containerEnabled and
 * currentOutput. CheckServer narrows or appends to the clip, ListMemory sets the second surface,
 * and both recompute via UpdateMask.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class SelectionConverter
	{
		#region Fields

		internal BoundingBox currentOutput;
		internal IMaskRenderingSurface containerEnabled;
		internal IMaskRenderingSurface versionHeader;
		internal BoundingBox activeKeywords;
		internal IMaskRenderingSurface outputID;
		internal Boolean lockMap;

		#endregion // Fields

		#region Constructors

		internal SelectionConverter()
		{
		}

		/// <summary>
		/// Copies field references, so surfaces are shared with other.
		/// </summary>
		internal SelectionConverter(SelectionConverter other)
		{
			this.currentOutput = other.currentOutput;
			this.containerEnabled = other.containerEnabled;
			this.versionHeader = other.versionHeader;
			this.activeKeywords = other.activeKeywords;
			this.outputID = other.outputID;
			this.lockMap = other.lockMap;
		}

		#endregion // Constructors

		#region Methods

		internal void CheckServer(IMaskRenderingSurface surface, BoundingBox bounds, Boolean append)
		{
			Boolean ignoreRender = true;

			// When the previous call also appended, the surface is unioned into the existing clip
			// instead of narrowing it.
			if (this.lockMap && append)
			{
				this.GenerateTreeNode(surface);
			}
			else
			{
				this.activeKeywords = BoundingBox.Intersect(this.activeKeywords, bounds);

				// A zero or negative width or height, e.g. X1 = X2 = 50, clears versionHeader.
				if (this.activeKeywords.X2 > this.activeKeywords.X1 && this.activeKeywords.Y2 > this.activeKeywords.Y1)
				{
					this.versionHeader = surface;
				}
				else
				{
					this.versionHeader = null;
				}

				// With no clip surface, the prior result is cut down to the new bounds directly
				// and UpdateMask is skipped.
				if (this.versionHeader == null && this.containerEnabled != null)
				{
					this.containerEnabled = this.containerEnabled.Extract(this.activeKeywords);
					this.currentOutput = this.activeKeywords;
					ignoreRender = false;
				}
			}

			this.lockMap = append;

			if (ignoreRender)
			{
				this.UpdateMask();
			}
		}

		internal void ListMemory(IMaskRenderingSurface surface)
		{
			// Recomputes unless the surface was and stays null.
			bool ignoreRender = this.outputID != null || surface != null;

			this.outputID = surface;

			if (ignoreRender)
			{
				this.UpdateMask();
			}
		}

		internal void GenerateTreeNode(IMaskRenderingSurface surface)
		{
			if (this.versionHeader != null)
			{
				this.versionHeader = this.versionHeader.Union(this.versionHeader, surface);
				// The bounds become those of the unioned surface.
				this.activeKeywords = (this.versionHeader as PdfRenderingSurface).Bounds;
			}
		}

		/// <summary>
		/// Picks the result by which surfaces exist: both are merged over their overlapping bounds
		/// (or versionHeader alone if they don't overlap), versionHeader alone is used as is,
		/// outputID alone is expanded to the bounds, and none clears it.
		/// </summary>
		void UpdateMask()
		{
			if (this.versionHeader != null && this.outputID != null)
			{
				BoundingBox mask = BoundingBox.Intersect(this.activeKeywords, (this.outputID as PdfRenderingSurface).Bounds);

				if (mask.Width > 0 && mask.Height > 0)
				{
					this.containerEnabled = this.versionHeader.Merge(this.outputID, mask);
				}
				else
				{
					this.containerEnabled = this.versionHeader;
				}
				this.currentOutput = this.activeKeywords;
			}
			else if (versionHeader != null)
			{
				this.containerEnabled = this.versionHeader;
				this.currentOutput = this.activeKeywords;
			}
			else if (this.outputID != null)
			{
				this.currentOutput = this.activeKeywords;
				this.containerEnabled = this.outputID.Expand(this.currentOutput);
			}
			else
			{
				this.currentOutput = this.activeKeywords;
				this.containerEnabled = null;
			}
		}

		#endregion // Methods
	}
}
