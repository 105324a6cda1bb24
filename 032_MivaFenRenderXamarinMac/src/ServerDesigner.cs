/*
 * Splits rendering into tiles: DetachStub moves the reserved box to the origin, splits it, and for
 * each tile creates a tile renderer with a cloned graphic renderer, wrapped in a ConfigStream work
 * item with its own wait handle. The other members then loop over those work items, so DetachStub
 * must run first or m_renderWorkItems is still null. DeleteTemplate collects whatever errors the
 * work items hold.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ServerDesigner : PdfTileRenderer
	{
		private int m_processorCount;
		private int m_tilesCount;
		private ConfigStream[] m_renderWorkItems;
		/// <summary>
		/// Supplied by the caller; tile i uses slot i + 1, so the array needs m_tilesCount + 1
		/// entries, and slot 0 is not touched here.
		/// </summary>
		private ManualResetEventSlim[] m_waitHandles;
		internal ServerDesigner(int threadID,
								int threadCount,
								IGraphicRenderer graphicRenderer,
								ManualResetEventSlim[] waitEvents) : base(0, threadCount)
		{
			this.m_processorCount = threadID;
			this.m_tilesCount = threadCount;
			this.graphicRenderer = graphicRenderer;
			this.m_waitHandles = waitEvents;
		}

		internal override void DetachStub(PdfRenderingSurface surface,
												  BoundingBox reservedBoundingBox,
												  BoundingBox tileBoundingBox,
					 							  PdfStandardRectangle clipBox,
					 							  PdfRendererSettings renderingSettings,
					 							  int concurrentTileCount,
					 							  double tileScale)
		{
			if (graphicRenderer == null)
			{
				graphicRenderer = new StubStack(m_tilesCount, renderingSettings);
			}

			// Width and height are stored in X2 and Y2 before X1 and Y1 are zeroed: (100,
			// 50)-(300, 250) becomes (0, 0)-(200, 200).
			reservedBoundingBox.X2 = reservedBoundingBox.X2 - reservedBoundingBox.X1;
			reservedBoundingBox.Y2 = reservedBoundingBox.Y2 - reservedBoundingBox.Y1;

			reservedBoundingBox.X1 = 0;
			reservedBoundingBox.Y1 = 0;

			surface.Bounds = reservedBoundingBox;

			// A single tile skips Split and uses the whole box.
			BoundingBox[] tileBoxes = m_tilesCount > 1 ? reservedBoundingBox.Split(m_tilesCount) : new BoundingBox[1] { reservedBoundingBox };

			m_renderWorkItems = new ConfigStream[m_tilesCount];

			for (int i = 0; i < m_tilesCount; i++)
			{
				PdfTileRenderer tileRenderer = new PdfTileRenderer(i, m_tilesCount, renderingSettings.EnableRenderingCache);

				// Each tile receives its own Clone() result instead of the shared graphicRenderer.
				tileRenderer.GraphicRenderer = this.graphicRenderer.Clone();

				tileRenderer.DetachStub(surface,
										  reservedBoundingBox,
										  tileBoxes[i],
										  clipBox,
										  renderingSettings,
										  concurrentTileCount,
										  tileScale);

				m_waitHandles[i + 1] = new ManualResetEventSlim(false);

				m_renderWorkItems[i] = new ConfigStream(tileRenderer, this.m_processorCount, renderingSettings, m_waitHandles[i + 1]);
				m_renderWorkItems[i].DetachStub = TreeNodeProvider.ShowComponent(30735) + i.ToString();
				m_renderWorkItems[i].DisconnectAspect();
			}
		}

		internal override void DisconnectAspect()
		{
			for (int i = 0; i < m_tilesCount; i++)
			{
				m_renderWorkItems[i].ToggleFile.DisconnectAspect();
			}

		}

		internal void SplitMemory()
		{
			for (int i = 0; i < m_tilesCount; i++)
			{
				m_renderWorkItems[i].ToggleFile.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void ResolveActivator(PdfRenderNode root, PdfRendererSettings settings)
		{
			for (int i = 0; i < m_tilesCount; i++)
			{
				// The root must be a PageAttribute; any other node throws InvalidCastException
				// here.
				m_renderWorkItems[i].ResolveActivator((PageAttribute)root);
			}
		}

		internal List<PdfRenderingError> DeleteTemplate()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();

			// Only non-null AddDockingPane values are kept, so the list is empty when no work item
			// holds an error.
			for (int i = 0; i < m_renderWorkItems.Length; i++)
			{
				if (m_renderWorkItems[i].AddDockingPane != null)
				{
					errors.Add(m_renderWorkItems[i].AddDockingPane);
				}
			}

			return errors;
		}
	}
}
