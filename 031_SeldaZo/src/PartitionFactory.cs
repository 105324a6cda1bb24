/*
 * Derives the current mask surface and its bounds from a group surface and an opacity mask.
 * ListVector and DeployCommand update the group and DetachTeltanex updates the mask. InsertAction
 * then rebuilds source from one of four cases: the group merged with the mask over their overlap,
 * the group alone, the mask expanded to the group bounds, or null. The copying constructor copies
 * the parent's fields, so both refer to the same surfaces.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class PartitionFactory
	{
		internal BoundingBox bounds;
		internal IMaskRenderingSurface source;
		internal IMaskRenderingSurface opacityMask;
		internal BoundingBox groupBounds;
		internal IMaskRenderingSurface group;
		internal bool isKnockout;

		internal PartitionFactory()
		{
		}

		internal PartitionFactory(PartitionFactory parent)
		{
			bounds = parent.bounds;
			source = parent.source;
			opacityMask = parent.opacityMask;
			groupBounds = parent.groupBounds;
			group = parent.group;
			isKnockout = parent.isKnockout;
		}

		internal void ListVector(IMaskRenderingSurface bcsrc, BoundingBox bounds, bool isGroup)
		{
			bool render = true;
			// When the previous call also passed isGroup, the new surface is united into the
			// existing group instead of replacing it.
			if (isKnockout & isGroup)
			{
				DeployCommand(bcsrc);
			}
			else
			{
				groupBounds = BoundingBox.Intersect(groupBounds, bounds);
				// An empty intersection drops the group.
				if (groupBounds.X2 > groupBounds.X1 && groupBounds.Y2 > groupBounds.Y1)
				{
					this.group = bcsrc;
				}
				else
				{
					this.group = null;
				}

				// With no group but an earlier source, the source is cropped to the new bounds and
				// InsertAction is skipped.
				if (this.group == null && this.source != null)
				{
					this.source = source.Extract(groupBounds);
					this.bounds = groupBounds;
					render = false;
				}
			}
			isKnockout = isGroup;
			if (render)
			{
				InsertAction();
			}
		}

		internal void DetachTeltanex(IMaskRenderingSurface bcsrc)
		{
			// Rebuilding is needed only when a mask was set before or is being set now.
			bool render = this.opacityMask != null || bcsrc != null;
			this.opacityMask = bcsrc;
			if (render)
			{
				InsertAction();
			}
		}

		internal void DeployCommand(IMaskRenderingSurface bcsrc)
		{
			if (group != null)
			{
				group = group.Union(group, bcsrc);
				groupBounds = ((PdfRenderingSurface)group).Bounds;
			}
		}

		private void InsertAction()
		{
			if (group != null)
			{
				if (opacityMask != null)
				{
					var src_bbox = BoundingBox.Intersect(groupBounds, ((PdfRenderingSurface)opacityMask).Bounds);
					if (src_bbox.Width > 0 && src_bbox.Height > 0)
					{
						source = group.Merge(opacityMask, src_bbox);
					}
					else
					{
						source = group;
					}
					bounds = groupBounds;
				}
				else
				{
					source = group;
					bounds = groupBounds;
				}
			}
			else if (opacityMask != null)
			{
				bounds = groupBounds;
				source = opacityMask.Expand(bounds);
			}
			else
			{
				bounds = groupBounds;
				source = null;
			}
		}
	}
}
