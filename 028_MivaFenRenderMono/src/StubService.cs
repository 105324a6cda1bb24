using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Soft mask rendering surface.
	/// </summary>
	internal class StubService
	{
		internal BoundingBox syncObjectHandle;
		internal IMaskRenderingSurface firstNode;
		internal IMaskRenderingSurface nodeInstance;

		internal BoundingBox handlerID;
		internal IMaskRenderingSurface nodeID;

		internal bool lastCaption;

		/// <summary>
		/// Initializes a new instance of the <see cref="StubService"/> class.
		/// </summary>
		internal StubService()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StubService"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		internal StubService(StubService source)
		{
			this.syncObjectHandle = source.syncObjectHandle;
			this.firstNode = source.firstNode;
			this.nodeInstance = source.nodeInstance;
			this.handlerID = source.handlerID;
			this.nodeID = source.nodeID;
			this.lastCaption = source.lastCaption;
		}

		/// <summary>
		/// Updates the soft mask rendering surface stuff.
		/// </summary>
		/// <param name="surface">The surface.</param>
		/// <param name="bounds">The bounds.</param>
		/// <param name="join">if set to <c>true</c> the surface is joined to the current one.</param>
		internal void DisconnectFile(IMaskRenderingSurface surface, BoundingBox bounds, bool join)
		{
			bool boundingbox = true;
			if (lastCaption && join)
			{
				SelectTreeNode(surface);
			}
			else
			{
				// The active bounds only shrink here: each new mask is clipped to what is already
				// active.
				handlerID = BoundingBox.Intersect(handlerID, bounds);

				// An empty or inverted intersection drops the pending surface, since nothing
				// visible can be masked.
				if ((handlerID.X2 > handlerID.X1) && (handlerID.Y2 > handlerID.Y1))
				{
					this.nodeInstance = surface;
				}
				else
				{
					this.nodeInstance = null;
				}

				if (this.nodeInstance == null)
				{
					if (this.firstNode != null)
					{
						// With nothing left to merge, the current result is cut down to the
						// shrunken bounds in place, and the full rebuild below is skipped.
						this.firstNode = this.firstNode.Extract(handlerID);
						this.syncObjectHandle = handlerID;
						boundingbox = false;
					}
				}
			}

			// The join flag is stored after use, so only a second consecutive join unions into the
			// pending surface.
			lastCaption = join;

			if (boundingbox)
			{
				UncheckNode();
			}
		}

		/// <summary>
		/// Resets the soft mask rendering surface with content from underlying surface.
		/// </summary>
		/// <param name="surface">The surface.</param>
		internal void DisposeMethod(IMaskRenderingSurface surface)
		{
			// A rebuild is needed when the surface is set or cleared, but not when it stays null.
			bool toggle = ((nodeID != null) || (surface != null));

			nodeID = surface;

			if (toggle)
			{
				UncheckNode();
			}
		}

		/// <summary>
		/// Joins the specified source.
		/// </summary>
		/// <param name="source">The source.</param>
		internal void SelectTreeNode(IMaskRenderingSurface source)
		{
			if (nodeInstance != null)
			{
				nodeInstance = nodeInstance.Union(nodeInstance, source);
				// After a union the bounds follow the combined surface, which must be a
				// PdfRenderingSurface for the cast to succeed.
				handlerID = ((nodeInstance as PdfRenderingSurface).Bounds);
			}
		}

		/// <summary>
		/// Joins the soft mask stuff into the master soft mask stuff.
		/// </summary>
		private void UncheckNode()
		{
			if (nodeInstance != null)
			{
				if (nodeID != null)
				{
					// The pending surface is merged with the underlying surface only where their
					// bounds overlap with positive area.
					BoundingBox boundingBox = BoundingBox.Intersect(handlerID, (nodeID as PdfRenderingSurface).Bounds);

					if (boundingBox.Width > 0 && boundingBox.Height > 0)
					{
						firstNode = nodeInstance.Merge(nodeID, boundingBox);
					}
					else
					{
						firstNode = nodeInstance;
					}

					syncObjectHandle = handlerID;
				}
				else
				{
					firstNode = nodeInstance;
					syncObjectHandle = handlerID;
				}
			}
			else if (nodeID != null)
			{
				syncObjectHandle = handlerID;
				// With no pending surface, the underlying surface is expanded to the current
				// bounds.
				firstNode = nodeID.Expand(syncObjectHandle);
			}
			else
			{
				syncObjectHandle = handlerID;
				firstNode = null;
			}
		}
	}
}
