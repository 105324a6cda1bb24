using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Rendering;
using System.Threading;

namespace MivaFen.Render.Mono
{
	internal class OutlineInfo : MivaFen.Rendering.PdfTileRenderer
	{
		private int containerCount;
		private int valuesPosition;

		private FunctionDictionary[] nextData;
		private System.Threading.ManualResetEventSlim[] optionsAvailable;

		internal OutlineInfo(int parentOptions, int valuesPosition, IGraphicRenderer addressCollection, ManualResetEventSlim[] fontMap) : base(0, valuesPosition)
		{
			this.containerCount = parentOptions;
			this.valuesPosition = valuesPosition;

			this.graphicRenderer = addressCollection;
			this.optionsAvailable = fontMap;
		}

		internal override void NavigateControl(PdfRenderingSurface parentOptions, BoundingBox valuesPosition, BoundingBox addressCollection, PdfStandardRectangle fontMap, PdfRendererSettings reasonCache, int timer, double containerCount)
		{
			if (graphicRenderer == null)
			{
				graphicRenderer = new TreeNodeScope(this.valuesPosition, reasonCache);
			}

			valuesPosition.X2 = valuesPosition.X2 - valuesPosition.X1;
			valuesPosition.Y2 = valuesPosition.Y2 - valuesPosition.Y1;
			valuesPosition.X1 = 0;
			valuesPosition.Y1 = 0;

			parentOptions.Bounds = valuesPosition;

			BoundingBox[] boundingBoxes = (this.valuesPosition > 1) ? valuesPosition.Split(this.valuesPosition) : new BoundingBox[] { valuesPosition };

			this.nextData = new FunctionDictionary[this.valuesPosition];

			for (int x = 0; x < this.valuesPosition; x++)
			{
				PdfTileRenderer settings = new PdfTileRenderer(x, this.valuesPosition, reasonCache.EnableRenderingCache);

				settings.GraphicRenderer = graphicRenderer.Clone();

				settings.NavigateControl(parentOptions, valuesPosition, boundingBoxes[x], fontMap, reasonCache, timer, containerCount);

				this.optionsAvailable[x + 1] = new System.Threading.ManualResetEventSlim(false);

				this.nextData[x] = new FunctionDictionary(settings, this.containerCount, reasonCache, optionsAvailable[x + 1]);
#if !ANDROID
				this.nextData[x].NavigateControl = StubType.CleanVector(28913) + x; //MASTER THREAD
#endif
				this.nextData[x].ClearNetwork();
			}
		}

		internal override void ClearNetwork()
		{
			for (int i = 0; i < valuesPosition; i++)
			{
				this.nextData[i].CheckSymbol.ClearNetwork();
			}
		}

		internal void ShowEmulator()
		{
			for (int i = 0; i < valuesPosition; i++)
			{
				this.nextData[i].CheckSymbol.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void DeployToolbox(PdfRenderNode parentOptions, PdfRendererSettings valuesPosition)
		{
			for (int i = 0; i < this.valuesPosition; i++)
			{
				this.nextData[i].DeployToolbox((NetworkType)parentOptions);
			}
		}

		internal List<PdfRenderingError> RegisterQueue()
		{
			List<PdfRenderingError> e = new List<PdfRenderingError>();

			for (int i = 0; i < this.nextData.Length; i++)
			{
				if (this.nextData[i].SelectClient != null)
				{
					e.Add(this.nextData[i].SelectClient);
				}
			}

			return e;
		}
	}
}
