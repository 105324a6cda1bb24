/*
 * Builds a running bounding box of drawn content. The path and image methods each combine the
 * graphics state's CTM with a matrix fixed at construction, measure the item through that combined
 * matrix and union the result into one box. AllocateToolbox exposes that box and can replace it.
 */
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class DeploymentToken
	{
		#region Fields
		BoundingBox fontCache;
		PdfMatrix lastHandler;
		#endregion
		#region Constructors
		/// <summary>
		/// The argument is stored as the matrix merged into every measured item's CTM. The running
		/// box starts as a default BoundingBox and after that changes only through unions or the
		/// property setter.
		/// </summary>
		internal DeploymentToken(PdfMatrix fontCache)
		{
			lastHandler = fontCache;

			this.fontCache = new BoundingBox();
		}
		#endregion
		#region Properties
		/// <summary>
		/// Reading returns the running box; assigning replaces it, so later unions build on the
		/// assigned box.
		/// </summary>
		internal BoundingBox AllocateToolbox
		{
			get
			{
				return fontCache;
			}
			set
			{
				fontCache = value;
			}
		}
		#endregion
		#region Methods
		internal void QuoteTreeNode(GraphicPath fontCache, PdfGraphicsState lastHandler, bool pathList)
		{
			// Parameters shadow the fields of the same names, so this.lastHandler is the
			// constructor's matrix and this.fontCache is the running box. The multiply works on a
			// new matrix built from the state's CTM.
			var fillMatrix = new PdfMatrix(lastHandler.CTM);
			fillMatrix.Multiply(this.lastHandler, true);

			// The path extent takes line width and miter limit into account. This call and
			// PublishDeployment differ only in the fifth argument, which is true here and false
			// there.
			double[] bbox = OptionsDictionary.ResolveClient(fontCache.Start, fillMatrix, lastHandler.LineWidth, lastHandler.MiterLimit, true, false);
			var bb = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
			this.fontCache = BoundingBox.Union(this.fontCache, bb);
		}

		internal void PublishDeployment(GraphicPath fontCache, PdfGraphicsState lastHandler, PdfFillMode pathList, bool variable)
		{
			var fillMatrix = new PdfMatrix(lastHandler.CTM);
			fillMatrix.Multiply(this.lastHandler, true);

			double[] bbox = OptionsDictionary.ResolveClient(fontCache.Start, fillMatrix, lastHandler.LineWidth, lastHandler.MiterLimit, false, false);
			var bb = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
			this.fontCache = BoundingBox.Union(this.fontCache, bb);
		}

		internal void DeployMenuItem(GraphicPath fontCache, PdfGraphicsState lastHandler, PdfFillMode pathList, bool variable)
		{
			// Measures the path both ways, the false-flag call first, and unions each result into
			// the running box.
			PublishDeployment(fontCache, lastHandler, pathList, variable);
			QuoteTreeNode(fontCache, lastHandler, variable);
		}

		internal void RegisterResource(GraphicPath fontCache, PdfGraphicsState lastHandler, PdfFillMode pathList, bool variable)
		{
		}

		internal void ReduceSymbol()
		{
		}

		internal void RebuildView(GraphicShading fontCache, PdfGraphicsState lastHandler)
		{
		}

		internal void DisableDockingPane(GraphicImage fontCache, PdfGraphicsState lastHandler)
		{
			var strokeMatrix = new PdfMatrix(lastHandler.CTM);
			strokeMatrix.Multiply(this.lastHandler, true);

			// An image is measured as the unit square mapped through the combined matrix, so its
			// extent comes from the transform alone. CloseDisk and RemoveStore repeat these steps
			// unchanged.
			double[] bbox = strokeMatrix.TransformRectangle(0, 0, 1, 1);
			var bb = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
			this.fontCache = BoundingBox.Union(this.fontCache, bb);
		}
		internal void CloseDisk(GraphicImage fontCache, PdfGraphicsState lastHandler)
		{
			var strokeMatrix = new PdfMatrix(lastHandler.CTM);
			strokeMatrix.Multiply(this.lastHandler, true);

			double[] bbox = strokeMatrix.TransformRectangle(0, 0, 1, 1);
			var bb = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
			this.fontCache = BoundingBox.Union(this.fontCache, bb);
		}
		internal void RemoveStore(GraphicImage fontCache, PdfGraphicsState lastHandler)
		{
			var strokeMatrix = new PdfMatrix(lastHandler.CTM);
			strokeMatrix.Multiply(this.lastHandler, true);

			double[] bbox = strokeMatrix.TransformRectangle(0, 0, 1, 1);
			var bb = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
			this.fontCache = BoundingBox.Union(this.fontCache, bb);
		}
		internal void SaveRegistry(PdfCosStream fontCache, PdfGraphicsState lastHandler, bool pathList)
		{
		}
		internal void FormatDisk(PdfCosDictionary fontCache, PdfRenderingGraphicsState lastHandler, bool pathList)
		{
		}
		internal void ConnectBuilder(PdfRenderingGraphicsState fontCache)
		{
		}
		internal void QuoteDialog(PdfRenderingGraphicsState fontCache)
		{
		}
		internal void JoinTemplate(PdfRenderingGraphicsState fontCache)
		{
		}

		#endregion
	}
}
