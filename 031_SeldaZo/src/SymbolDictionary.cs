/*
 * Keeps a clip mask with its bounds and an optional soft mask, and derives a combined mask and its
 * bounds from them. SelectOptions and BuildToolbar change the clip or soft mask, then call
 * LoadSolution to rebuild userDataSet and lastPropStore. Two uniting calls in a row union masks
 * instead of narrowing the bounds. The copy constructor copies every field.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class SymbolDictionary
	{
		internal BoundingBox lastPropStore;
		internal IMaskRenderingSurface userDataSet;

		internal IMaskRenderingSurface nextFilter;

		internal BoundingBox generatorID;
		internal IMaskRenderingSurface variableLength;

		internal bool previousLog;

		internal SymbolDictionary()
		{

		}

		internal SymbolDictionary(SymbolDictionary other)
		{
			this.lastPropStore = other.lastPropStore;
			this.userDataSet = other.userDataSet;
			this.nextFilter = other.nextFilter;
			this.generatorID = other.generatorID;
			this.variableLength = other.variableLength;
			this.previousLog = other.previousLog;
		}

		internal void SelectOptions(IMaskRenderingSurface clipMask, BoundingBox clipBounds, bool unite)
		{

			bool needsUpdate = true;

			if (this.previousLog == true & unite == true)
			{
				this.IncreaseConfig(clipMask);
			}
			else
			{


				// Narrowing bounds (0,0,10,10) by (5,5,20,20) gives (5,5,10,10), which is
				// non-empty, so the mask is kept. A result with X2 <= X1 or Y2 <= Y1 drops the
				// mask.
				this.generatorID = BoundingBox.Intersect(this.generatorID, clipBounds);


				if (this.generatorID.X2 > this.generatorID.X1 && this.generatorID.Y2 > this.generatorID.Y1)
				{
					this.nextFilter = clipMask;
				}
				else
				{
					this.nextFilter = null;
				}

				// With no clip mask left but a prior combined mask, that result is cut to the new
				// bounds instead of being rebuilt.
				if (this.nextFilter == null && this.userDataSet != null)
				{
					this.userDataSet = this.userDataSet.Extract(this.generatorID);
					this.lastPropStore = this.generatorID;
					needsUpdate = false;
				}
			}

			this.previousLog = unite;

			if (needsUpdate)
			{
				this.LoadSolution();
			}
		}


		internal void BuildToolbar(IMaskRenderingSurface softMask)
		{
			// A rebuild is skipped only when the soft mask was null and stays null.
			bool needsUpdate = this.variableLength != null || softMask != null;
			this.variableLength = softMask;

			if (needsUpdate)
			{
				this.LoadSolution();
			}
		}

		internal void IncreaseConfig(IMaskRenderingSurface clipMask)
		{
			// With no current clip mask there is nothing to unite, so the bounds stay as they
			// were.
			if (this.nextFilter != null)
			{
				this.nextFilter = this.nextFilter.Union(this.nextFilter, clipMask);
				this.generatorID = (this.nextFilter as PdfRenderingSurface).Bounds;
			}
		}


		private void LoadSolution()
		{
			// Every branch sets lastPropStore to generatorID; only userDataSet depends on which
			// masks exist.
			if (this.nextFilter != null)
			{

				if (this.variableLength != null)
				{
					BoundingBox intersection = BoundingBox.Intersect(this.generatorID, (this.variableLength as PdfRenderingSurface).Bounds);

					// A soft mask that does not overlap the clip bounds is ignored here.
					if (intersection.Width > 0 && intersection.Height > 0)
					{
						this.userDataSet = this.nextFilter.Merge(this.variableLength, intersection);
					}
					else
					{
						this.userDataSet = this.nextFilter;
					}

					this.lastPropStore = this.generatorID;
					
				}
				else
				{
					this.userDataSet = this.nextFilter;
					this.lastPropStore = this.generatorID;
				}
			}
			else if (this.variableLength != null)
			{
				this.lastPropStore = this.generatorID;
				this.userDataSet = this.variableLength.Expand(this.lastPropStore);
			}
			else
			{
				this.lastPropStore = this.generatorID;
				this.userDataSet = null;
			}
		}
	}
}
