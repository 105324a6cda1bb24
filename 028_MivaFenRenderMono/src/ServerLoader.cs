/*
 * Fills a PdfGray8RenderingSurface with one flat byte array directly, copying spans with
 * Buffer.BlockCopy. ClearNetwork exposes that surface as a mask.
 */
using System;
using System.Runtime.ExceptionServices;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Mono;

namespace MivaFen.Render.Mono
{
	internal class ServerLoader : ContextProvider
	{

		#region [.fields.]

		private PdfGray8RenderingSurface reasonCache;

		#endregion

		#region [.ctor().]

		internal ServerLoader(PdfGray8RenderingSurface parentOptions)
		{
			this.reasonCache = parentOptions;
		}

		#endregion

		#region [.internal methods.]

		internal override IMaskRenderingSurface ClearNetwork()
		{
			return this.reasonCache;
		}

		internal override void ShowActivator(SymbolOptions parentOptions)
		{
			int node = parentOptions.RemoveSymbol;
			for (int i = 1, n = parentOptions.FindStub(); i <= n; i++)
			{
				SolutionDictionary tuple = parentOptions.logAvailable[i];

				// Entries 1 through FindStub() are copied; with Width=100, X1=10, Y1=20, row 22
				// and x=15, bytes land at 2*100+5 = 205, one byte per pixel.
				System.Buffer.BlockCopy(parentOptions.currentFilter, tuple.addressCollection, this.reasonCache.Bitmap, (node - this.reasonCache.Bounds.Y1) * this.reasonCache.Width + (tuple.parentOptions - this.reasonCache.Bounds.X1), tuple.valuesPosition);
			}
		}

		#endregion

	}
}
