/*
 * Base class for render-node handling. It holds two node references that both start on the same
 * root node, which has no command and a new PdfMatrix. Every hook method is virtual, does nothing
 * and is hidden from editor browsing, so a subclass overrides only the operations it handles. A
 * call to any hook it does not override has no effect.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AddinService
	{
		protected PdfRenderNode valuesCache;
		protected PdfRenderNode messageEnabled;
		internal AddinService()
		{
			valuesCache = new PdfRenderNode(PdfRenderCommand.None);
			valuesCache.CTM = new PdfMatrix();
			// Both properties return this same node until a subclass reassigns either protected
			// field.
			messageEnabled = valuesCache;
		}

		internal PdfRenderNode EditStub
		{
			get { return valuesCache; }
		}

		internal PdfRenderNode IncreaseOutline
		{
			get { return messageEnabled; }
		}
		/// <summary>
		/// The state-only hooks, such as this one and the two after it, receive just the graphics
		/// state and do nothing here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void TestVector(PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DetachFunction(PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SelectAspect(PdfRenderingGraphicsState state)
		{
		}
		/// <summary>
		/// The path hooks receive a GraphicPath with the graphics state. Some of them also take a
		/// fill mode and a flag, which this base class ignores.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void TestOutline(GraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RebuildForm(GraphicPath path, PdfRenderingGraphicsState state,
			PdfFillMode fillMode, bool flag)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SelectResource(GraphicPath path, PdfRenderingGraphicsState state,
			PdfFillMode fillMode, bool flag)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisposePage(GraphicPath path, PdfRenderingGraphicsState state,
			PdfFillMode fillMode, bool flag)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReducePackage(GraphicPath path, PdfRenderingGraphicsState state)
		{
		}
		/// <summary>
		/// This is the only hook without parameters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void IncreaseFunction()
		{
		}
		/// <summary>
		/// Handles a shading with two flags. The base class ignores both flags.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void GenerateSelection(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
		{
		}
		/// <summary>
		/// This hook and the next take an image with the graphics state. Both are empty here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReduceActivator(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ListProcess(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}
		/// <summary>
		/// The pattern hooks: FindCommand takes a pattern with the state, and ConnectMemory takes
		/// only the pattern.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FindCommand(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectMemory(GraphicPattern pattern)
		{
		}
		/// <summary>
		/// Takes a path together with a matrix and a flag. The base class ignores all of them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FormatWindow(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
		{
		}
		/// <summary>
		/// Takes a numeric array with the state. ViewActivity has the same shape.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CheckResource(double[] values, PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FreeEditor(PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddPane(PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ViewActivity(double[] values, PdfRenderingGraphicsState state)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectMenuItem(PdfRenderingGraphicsState state)
		{
		}
		/// <summary>
		/// Takes two value arrays and a transparency group. ListProject takes only the group and
		/// the state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void LoadControl(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state,
			PdfTransparencyGroup group)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ListProject(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

	}
}
