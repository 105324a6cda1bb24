/*
 * Tracks two gray-level coverage surfaces and their combination: childUserData with bounds
 * outputEnabled, set through QuoteVector, and generatorInstance, set through BuildRegistry. After
 * either changes, BatchBuildFunction recomputes the effective bounds keywordsEnabled and the
 * effective surface colorAvailable. When accumulate is passed twice in a row, the new surface is
 * merged into the current one instead of replacing it.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class SolutionTable
	{
		internal SolutionTable()
		{
		}

		/// <summary>
		/// Surface fields are shared by reference with the source, not duplicated.
		/// </summary>
		internal SolutionTable(SolutionTable other)
		{
			this.keywordsEnabled = other.keywordsEnabled;
			this.colorAvailable = other.colorAvailable;
			this.childUserData = other.childUserData;
			this.outputEnabled = other.outputEnabled;
			this.generatorInstance = other.generatorInstance;
			this.childManager = other.childManager;
		}

		internal void QuoteVector(PdfGray8RenderingSurface surface, BoundingBox bounds, bool accumulate)
		{
			// Merging needs the previous call to have accumulated too; otherwise the bounds shrink
			// to their intersection with bounds, and an empty result drops the surface.
			if (this.childManager && accumulate)
			{
				this.ResolveXmlFile(surface);
			}
			else
			{
				this.outputEnabled = BoundingBox.Intersect(this.outputEnabled, bounds);
				if (this.outputEnabled.X2 > this.outputEnabled.X1 && this.outputEnabled.Y2 > this.outputEnabled.Y1)
				{
					this.childUserData = surface;
				}
				else
				{
					this.childUserData = null;
				}
			}
			this.childManager = accumulate;
			this.BatchBuildFunction();
		}

		internal void BuildRegistry(PdfGray8RenderingSurface surface)
		{
			// Setting null over null skips the recompute.
			bool changed = this.generatorInstance != null || surface != null;
			this.generatorInstance = surface;
			if (changed)
			{
				this.BatchBuildFunction();
			}
		}

		internal void ResolveXmlFile(PdfGray8RenderingSurface surface)
		{
			// Builds a surface over the union of both areas and copies the incoming surface into
			// it row by row, offsetting each row by its position in the union.
			BoundingBox union = BoundingBox.Union(this.outputEnabled, surface.Bounds);
			PdfGray8RenderingSurface merged = new PdfGray8RenderingSurface(union.X1, union.Y1, union.Width, union.Height);
			int row = 0;
			while (row < surface.Bounds.Height)
			{
				Buffer.BlockCopy(surface.Bitmap, row * surface.Bounds.Width, merged.Bitmap, (row + surface.Bounds.Y1 - merged.Bounds.Y1) * merged.Bounds.Width + (surface.Bounds.X1 - merged.Bounds.X1), surface.Bounds.Width);
				row++;
			}
			// Areas that share no pixel are copied as they are; equal edge coordinates count as
			// overlap and take the blending path.
			if (this.outputEnabled.X1 > surface.Bounds.X2 || this.outputEnabled.X2 < surface.Bounds.X1 || this.outputEnabled.Y1 > surface.Bounds.Y2 || this.outputEnabled.Y2 < surface.Bounds.Y1)
			{
				for (int line = 0; line < this.outputEnabled.Height; line++)
				{
					Buffer.BlockCopy(this.childUserData.Bitmap, line * this.outputEnabled.Width, merged.Bitmap, (line + this.outputEnabled.Y1 - merged.Bounds.Y1) * merged.Bounds.Width + (this.outputEnabled.X1 - merged.Bounds.X1), this.outputEnabled.Width);
				}
			}
			else
			{
				int targetIndex = (this.outputEnabled.Y1 - merged.Bounds.Y1) * merged.Bounds.Width + (this.outputEnabled.X1 - merged.Bounds.X1);
				int sourceIndex = 0;
				int line = 0;
				while (line < this.outputEnabled.Height)
				{
					int column = 0;
					while (column < this.outputEnabled.Width)
					{
						// Overlapping pixels become 255 if either is 255, and otherwise the
						// average, so 100 and 50 give 75.
						if (merged.Bitmap[targetIndex + column] == 255 || this.childUserData.Bitmap[sourceIndex + column] == 255)
						{
							merged.Bitmap[targetIndex + column] = byte.MaxValue;
						}
						else
						{
							merged.Bitmap[targetIndex + column] = (byte)((int)(merged.Bitmap[targetIndex + column] + this.childUserData.Bitmap[sourceIndex + column]) / 2);
						}
						column++;
					}
					targetIndex += merged.Bounds.Width;
					sourceIndex += this.outputEnabled.Width;
					line++;
				}
			}
			this.outputEnabled = union;
			this.childUserData = merged;
		}

		/// <summary>
		/// With both surfaces, the result covers only their intersection via ExtractEmulator and is
		/// null when that intersection is empty. With one surface, that surface is used directly or
		/// through HideXmlFile. With none, only the bounds are set.
		/// </summary>
		private void BatchBuildFunction()
		{
			if (this.childUserData != null)
			{
				if (this.generatorInstance != null)
				{
					this.keywordsEnabled = MivaFen.Rendering.Core.BoundingBox.Intersect(this.outputEnabled, this.generatorInstance.Bounds);
					if (this.keywordsEnabled.Width > 0 && this.keywordsEnabled.Height > 0)
					{
						this.colorAvailable = this.childUserData.ExtractEmulator(this.generatorInstance, this.keywordsEnabled);
					}
					else
					{
						this.colorAvailable = null;
					}
				}
				else
				{
					this.colorAvailable = this.childUserData;
					this.keywordsEnabled = this.outputEnabled;
				}
			}
			else if (this.generatorInstance != null)
			{
				this.keywordsEnabled = MivaFen.Rendering.Core.BoundingBox.Intersect(this.outputEnabled, this.generatorInstance.Bounds);
				this.colorAvailable = this.generatorInstance.HideXmlFile(this.keywordsEnabled);
			}
			else
			{
				this.keywordsEnabled = this.outputEnabled;
			}
		}

		internal BoundingBox keywordsEnabled;

		internal PdfGray8RenderingSurface colorAvailable;

		internal PdfGray8RenderingSurface childUserData;

		internal BoundingBox outputEnabled;

		internal PdfGray8RenderingSurface generatorInstance;

		internal bool childManager;
	}
}
