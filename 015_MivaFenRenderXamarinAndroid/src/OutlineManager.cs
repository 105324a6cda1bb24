/*
 * Base for classes that receive rendering calls. It owns a node chain that starts with one
 * PdfRenderNode carrying PdfRenderCommand.None and a new PdfMatrix as its CTM, and it exposes that
 * first node and the current node. Every drawing and state hook is an empty virtual marked
 * EditorBrowsableState.Never. Calling one on the base therefore has no effect, and a subclass
 * overrides only the hooks it handles. The hooks take graphics state, paths with fill modes and
 * flags, shadings, images, patterns, matrices, value arrays and transparency groups.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class OutlineManager
	{
		/// <summary>
		/// First node of the chain; this class never replaces it.
		/// </summary>
		protected PdfRenderNode rootCaption;

		/// <summary>
		/// Node the chain currently ends at. It starts as the same object as rootCaption, so
		/// CloseAddin and GeneratePackage return the same node until a subclass reassigns it.
		/// </summary>
		protected PdfRenderNode generatorLength;

		internal OutlineManager()
		{
			rootCaption = new PdfRenderNode(PdfRenderCommand.None);
			rootCaption.CTM = new PdfMatrix();
			generatorLength = rootCaption;
		}

		internal PdfRenderNode GeneratePackage => rootCaption;

		internal PdfRenderNode CloseAddin => generatorLength;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UpdateView(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BatchBuildGroup(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AttachEmulator(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void QuoteComponent(GraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
		}

		/// <summary>
		/// The three fill-mode hooks are independent: overriding only one of DisconnectBookmark,
		/// ChangeComponent and QuoteAction leaves the other two silently doing nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisconnectBookmark(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ChangeComponent(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void QuoteAction(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SplitDisk(GraphicPath path, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FreeFile()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeleteAssembly(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UncheckEmulator(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CleanTeltanex(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void QuoteBuilder(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UpdateSelection(GraphicPattern pattern)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void JoinAction(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ToggleDomain(double[] values, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CloseNode(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisposeServer(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ChangeEditor(double[] values, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RegisterImage(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AttachSymbol(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void QuoteDialog(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}
	}
}
