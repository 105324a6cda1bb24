/*
 * Fills a PdfGray8StripRenderingSurface directly with byte spans and exposes that surface as a
 * mask through ClearNetwork. ShowActivator copies each span with Buffer.BlockCopy, without going
 * through timer.
 */
using System;
using System.Runtime.ExceptionServices;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Mono;

namespace MivaFen.Render.Mono
{
	internal class MenuItemEventArgs : ContextProvider
	{

		#region [.fields.]

		private PdfGray8StripRenderingSurface reasonCache;

		#endregion

		#region [.ctor().]

		internal MenuItemEventArgs(PdfGray8StripRenderingSurface parentOptions)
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

				// Copies tuple.valuesPosition bytes from currentFilter at tuple.addressCollection
				// into strip row RemoveSymbol-Y1 at column x-X1, starting from entry 1; BlockCopy
				// throws ArgumentException if either range overruns.
				System.Buffer.BlockCopy(parentOptions.currentFilter, tuple.addressCollection, this.reasonCache.Bitmap[node - this.reasonCache.Bounds.Y1], ((tuple.parentOptions - this.reasonCache.Bounds.X1)), tuple.valuesPosition);
			}
		}

		#endregion

	}
}
