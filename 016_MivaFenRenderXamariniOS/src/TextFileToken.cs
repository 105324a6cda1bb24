/*
 * Splits one surface into strides parts and renders them in parallel. PrintCondition moves the
 * bounds to the origin and splits them. Each part then gets its own PdfTileRenderer, a clone of
 * the graphic renderer, a completion event and an OutlineStream worker. FindView starts the
 * workers' SortQueue, and UncheckPlugin passes every command to all workers. AddDatabase and
 * EditMethod post-process the parts and gather their errors.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Threading;
using System.Drawing;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TextFileToken : PdfTileRenderer
	{
		#region Private fields

		private OutlineStream[] pipeline;
		private int width;
		private int strides;
		/// <summary>
		/// Slot i + 1 receives part i's completion event. Slot 0 is not set here, so the array
		/// needs at least strides + 1 entries.
		/// </summary>
		private ManualResetEventSlim[] parallelOptions;

		#endregion

		#region Constructor

		internal TextFileToken(int parentWidth, int chunkSize, IGraphicRenderer graphicRenderer, ManualResetEventSlim[] queue)
			: base(0, chunkSize)
		{
			width = parentWidth;
			strides = chunkSize;
			this.graphicRenderer = graphicRenderer;
			parallelOptions = queue;
		}

		#endregion

		#region Internal methods

		internal override void PrintCondition(PdfRenderingSurface surface, BoundingBox surfaceBounds, BoundingBox drawingBounds, Graphics.PdfStandardRectangle sourceRectangle, PdfRendererSettings settings, int pageRotation, double dpi)
		{
			if (graphicRenderer == null)
			{
				// Created on first use when no renderer was supplied.
				graphicRenderer = new Database(strides, settings);
			}

			// Example: bounds (100, 50)-(400, 250) become (0, 0)-(300, 200).
			surfaceBounds.X2 = surfaceBounds.X2 - surfaceBounds.X1;
			surfaceBounds.Y2 = surfaceBounds.Y2 - surfaceBounds.Y1;
			surfaceBounds.X1 = 0;
			surfaceBounds.Y1 = 0;

			surface.Bounds = surfaceBounds;

			//split surface bounds into appropriate parts
			BoundingBox[] boundsParts = strides > 1 ? surfaceBounds.Split(strides) : new BoundingBox[] { surfaceBounds };

			pipeline = new OutlineStream[strides];

			for (int i = 0; i < strides; i++)
			{
				//split the surface into strips, each strip width is the width of the corresponding surface part width

				PdfTileRenderer partitionRenderer = new PdfTileRenderer(i, strides, settings.EnableRenderingCache);

				// Each part gets its own clone, so the parts don't share one graphic renderer.
				partitionRenderer.GraphicRenderer = graphicRenderer.Clone();

				//setting up surface for single partition
				partitionRenderer.PrintCondition(surface, surfaceBounds, boundsParts[i], sourceRectangle, settings, pageRotation, dpi);

				//setting child rendering complete event, we want to deque signal when the child rendering completes
				parallelOptions[i + 1] = new ManualResetEventSlim(false);

				//create async child worker
				pipeline[i] = new OutlineStream(partitionRenderer, width, settings, parallelOptions[i + 1]);

				pipeline[i].PrintCondition = CommandResolver.ShowVector(30735) + i.ToString();

				pipeline[i].FindView();
			}
		}

		internal override void FindView()
		{
			for (int i = 0; i < strides; i++)
			{
				pipeline[i].SortQueue.FindView();
			}
		}

		internal void AddDatabase()
		{
			for (int i = 0; i < strides; i++)
			{
				//modifyng partial results
				pipeline[i].SortQueue.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void UncheckPlugin(PdfRenderNode command, PdfRendererSettings settings)
		{
			for (int i = 0; i < strides; i++)
			{
				// The same node instance goes to every worker, and the cast requires it to be an
				// AddinInfo.
				pipeline[i].UncheckPlugin((AddinInfo)command);
			}
		}

		internal List<PdfRenderingError> EditMethod()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();

			// Only workers that recorded an error add to the list, so the list is empty when all
			// of them succeeded.
			for (int i = 0; i < pipeline.Length; i++)
			{
				if (pipeline[i].AddConnection != null)
				{
					errors.Add(pipeline[i].AddConnection);
				}
			}

			return errors;
		}

		#endregion
	}
}
