/*
 * Renders a region as a set of tiles, each with its own tile renderer and worker. SplitStore must
 * run first, because it builds the worker array that every other method walks. Each worker gets a
 * cloned graphic renderer and its own event, and CloneContext later gathers the errors they
 * reported.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class BitmapStack : PdfTileRenderer
	{
		private int captionID;
		private int idInstance;
		private ConfigConverter[] syncObject;
		private ManualResetEventSlim[] valuesInitialized;

		internal BitmapStack(int outputToken, int idInstance, Rendering.Core.IGraphicRenderer valuesEnabled,
			ManualResetEventSlim[] rootUrl)
			: base(0, idInstance)
		{
			this.captionID = outputToken;
			this.idInstance = idInstance;
			this.graphicRenderer = valuesEnabled;
			this.valuesInitialized = rootUrl;
		}

		internal override void SplitStore(PdfRenderingSurface outputToken, BoundingBox idInstance, BoundingBox valuesEnabled, 
			PdfStandardRectangle rootUrl, PdfStandardRectangle firstPath, PdfRendererSettings variableCount, int idSet, double captionID)
		{
			if (this.graphicRenderer == null)
			{
				// The renderer is created lazily, only when none was supplied to the constructor.
				graphicRenderer = new TreeNodeManager(this.idInstance, variableCount);
			}

			// Moves the box to the origin while keeping its size: X1=100, X2=700 becomes X1=0,
			// X2=600.
			idInstance.X2 = idInstance.X2 - idInstance.X1;
			idInstance.Y2 = idInstance.Y2 - idInstance.Y1;
			idInstance.X1 = idInstance.Y1 = 0;

			outputToken.Bounds = idInstance;

			// With one tile the whole box is used as it is, without splitting.
			Rendering.Core.BoundingBox[] box = this.idInstance > 1 ? idInstance.Split(this.idInstance) : new BoundingBox[] { idInstance };

			this.syncObject = new ConfigConverter[this.idInstance];

			for (int l = 0; l < this.idInstance; l++)
			{
				Rendering.PdfTileRenderer r = new Rendering.PdfTileRenderer(l, this.idInstance, variableCount.EnableRenderingCache);
				// Each tile gets its own clone so that workers do not share renderer state.
				r.GraphicRenderer = graphicRenderer.Clone();
				r.SplitStore(outputToken, idInstance, box[l], rootUrl, firstPath, variableCount, idSet, captionID);

				// Events fill slots 1 to tile count, so the array needs at least tile count + 1
				// entries, and slot 0 is left to the caller.
				this.valuesInitialized[l + 1] = new ManualResetEventSlim(false);

				syncObject[l] = new ConfigConverter(r, this.captionID, 
					variableCount, this.valuesInitialized[l + 1]);
				// Here captionID is the double parameter, not the int field of the same name.
				syncObject[l].SavePane = "im_" + captionID + "_tiled_" + l;

				syncObject[l].SortCondition();
			}
		}

		internal override void AllocateImage()
		{
			for (int l = 0; l < this.idInstance; l++)
			{
				syncObject[l].RebuildTextFile.AllocateImage();
			}
		}

		internal void SplitDomain()
		{
			for (int l = 0; l < this.idInstance; l++)
			{
				syncObject[l].RebuildTextFile.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void SortCondition(PdfRenderNode outputToken, PdfRendererSettings idInstance)
		{
			for (int l = 0; l < this.idInstance; l++)
			{
				// The node must be a ContextTree, or the cast throws.
				syncObject[l].SplitStore((ContextTree)outputToken);
			}
		}

		internal List<PdfRenderingError> CloneContext()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();

			for (int l = 0; l < syncObject.Length; l++)
			{
				if (syncObject[l].LoadVector != null)
					errors.Add(syncObject[l].LoadVector);
			}

			return errors;
		}
	}
}
