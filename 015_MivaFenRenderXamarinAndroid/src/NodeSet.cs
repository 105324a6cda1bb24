/*
 * Accumulates a bounding box around drawn content. Each handled path or image is mapped through
 * the graphics state's CTM combined with the matrix given at construction, and its extent is
 * unioned into bounds, which SplitAction exposes and lets callers replace. Paths are measured by
 * ActionToken.ResolveTemplate with the state's line width and miter limit, and images count as the
 * unit square. The remaining methods leave bounds unchanged.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android;
internal class NodeSet
{
	private BoundingBox bounds;
	private PdfMatrix transform;

	internal BoundingBox SplitAction
	{
		get
		{
			return bounds;
		}
		set
		{
			bounds = value;
		}
	}

	internal NodeSet(PdfMatrix transform)
	{
		this.transform = transform;
		this.bounds = new BoundingBox();
	}

	internal void CleanImage(GraphicPath path, PdfGraphicsState state)
	{
		PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
		// Combines the CTM with the constructor's matrix so that every operation's bounds land in
		// the same coordinate space before they are unioned.
		pdfMatrix.Multiply(this.transform, true);
		// The fifth argument is true here and false in ConnectToolbar, and that is the only
		// difference between the two methods.
		double[] array = ActionToken.ResolveTemplate(path.Start, pdfMatrix, state.LineWidth, state.MiterLimit, true, false);
		BoundingBox other = new BoundingBox(array[0], array[1], array[2], array[3]);
		this.bounds = BoundingBox.Union(this.bounds, other);
	}

	internal void ConnectToolbar(GraphicPath path, PdfGraphicsState state, PdfFillMode fillMode, bool flag)
	{
		PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
		pdfMatrix.Multiply(this.transform, true);
		double[] array = ActionToken.ResolveTemplate(path.Start, pdfMatrix, state.LineWidth, state.MiterLimit, false, false);
		BoundingBox other = new BoundingBox(array[0], array[1], array[2], array[3]);
		this.bounds = BoundingBox.Union(this.bounds, other);
	}

	internal void TestProcess(GraphicPath path, PdfGraphicsState state, PdfFillMode fillMode, bool flag)
	{
	}

	internal void BatchBuildQueue()
	{
	}

	internal void ChangeDomain(GraphicShading shading, PdfGraphicsState state)
	{
	}

	internal void DisposeConnection(GraphicImage image, PdfGraphicsState state)
	{
		PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
		pdfMatrix.Multiply(this.transform, true);
		// A PDF image occupies the unit square of its own space, so mapping corners (0,0) and
		// (1,1) through the matrix gives the area it covers.
		double[] array = pdfMatrix.TransformRectangle(0.0, 0.0, 1.0, 1.0);
		BoundingBox other = new BoundingBox(array[0], array[1], array[2], array[3]);
		this.bounds = BoundingBox.Union(this.bounds, other);
	}

	internal void OpenMethod(GraphicImage image, PdfGraphicsState state)
	{
		PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
		pdfMatrix.Multiply(this.transform, true);
		double[] array = pdfMatrix.TransformRectangle(0.0, 0.0, 1.0, 1.0);
		BoundingBox other = new BoundingBox(array[0], array[1], array[2], array[3]);
		this.bounds = BoundingBox.Union(this.bounds, other);
	}

	internal void IncreaseDevice(GraphicImage image, PdfGraphicsState state)
	{
		PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
		pdfMatrix.Multiply(this.transform, true);
		double[] array = pdfMatrix.TransformRectangle(0.0, 0.0, 1.0, 1.0);
		BoundingBox other = new BoundingBox(array[0], array[1], array[2], array[3]);
		this.bounds = BoundingBox.Union(this.bounds, other);
	}

	internal void InsertSolution(PdfCosStream stream, PdfGraphicsState state)
	{
	}

	internal void DisposeResource(PdfCosDictionary dictionary, PdfRenderingGraphicsState state, bool flag)
	{
	}

	internal void UnregisterDockingPane(PdfRenderingGraphicsState state)
	{
	}
}
