/*
 * Splits one page into tiles and drives a tile renderer and a worker per tile. UncheckPlugin must
 * run first: it builds and starts the workers that QuoteMethod, ChangeDialog, AllocateProject and
 * EditRegistry then walk. The done-event array is shared with the caller, and tile i signals slot
 * i + 1.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class ImageInvoker : PdfTileRenderer
	{
		private int workerParameter;

		private int tileCount;

		private StubInfo[] workers;

		private ManualResetEventSlim[] doneEvents;

		internal ImageInvoker(int workerParameter, int tileCount, IGraphicRenderer renderer, ManualResetEventSlim[] doneEvents)
			: base(0, tileCount)
		{
			this.workerParameter = workerParameter;
			this.tileCount = tileCount;
			this.graphicRenderer = renderer;
			this.doneEvents = doneEvents;
		}

		internal override void UncheckPlugin(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle pageRectangle, PdfRendererSettings settings, int options, double scaleFactor)
		{
			// Without a supplied graphic renderer, a default one sized by the tile count is
			// created.
			if (this.graphicRenderer == null)
			{
				this.graphicRenderer = new XmlFileSite(this.tileCount, settings);
			}
			// Moves the bounds to the origin: X1 100 and X2 600 become 0 and 500.
			bounds.X2 -= bounds.X1;
			bounds.Y2 -= bounds.Y1;
			bounds.X1 = (bounds.Y1 = 0);
			surface.Bounds = bounds;
			BoundingBox[] tiles = (this.tileCount > 1) ? bounds.Split(this.tileCount) : new BoundingBox[]
			{
				bounds
			};
			this.workers = new StubInfo[this.tileCount];
			for (int i = 0; i < this.tileCount; i++)
			{
				PdfTileRenderer tileRenderer = new PdfTileRenderer(i, this.tileCount, settings.EnableRenderingCache);
				// Each tile gets its own Clone of the graphic renderer rather than the shared
				// instance.
				tileRenderer.GraphicRenderer = this.graphicRenderer.Clone();
				tileRenderer.UncheckPlugin(surface, bounds, tiles[i], pageRectangle, settings, options, scaleFactor);
				// Slot 0 of the caller's array is not filled here, so it must hold at least
				// tileCount + 1 entries.
				this.doneEvents[i + 1] = new ManualResetEventSlim(false);
				this.workers[i] = new StubInfo(tileRenderer, this.workerParameter, settings, this.doneEvents[i + 1]);
				this.workers[i].UncheckPlugin = NodeResolver.TestPartition(31704) + i.ToString();
				this.workers[i].QuoteMethod();
			}
		}

		internal override void QuoteMethod()
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				this.workers[i].DisconnectPage.QuoteMethod();
			}
		}

		internal void ChangeDialog()
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				this.workers[i].DisconnectPage.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void AllocateProject(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				// The node must be a ControlEventArgs; any other node type makes the cast throw.
				this.workers[i].AllocateProject((ControlEventArgs)((object)node));
			}
		}

		internal List<PdfRenderingError> EditRegistry()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();
			for (int i = 0; i < this.workers.Length; i++)
			{
				if (this.workers[i].AllocateStub != null)
				{
					errors.Add(this.workers[i].AllocateStub);
				}
			}
			return errors;
		}
	}
}
