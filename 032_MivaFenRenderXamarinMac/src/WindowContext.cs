using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	using Core = MivaFen.Rendering.Core;

	/// <summary>
	/// A graphics context that traverses PDF list nodes.
	/// </summary>
	class WindowContext
	{
		/// <summary>
		/// The root PDF list node.
		/// </summary>
		protected Core.PdfRenderNode parentKeywords;

		/// <summary>
		/// The current active PDF list node.
		/// </summary>
		protected Core.PdfRenderNode activeUrl;

		/// <summary>
		/// Default constructor. Initializes a graphics state context.
		/// </summary>
		internal WindowContext()
		{
			// The starting node has the None command and its own matrix, so the first UpdateFrom
			// on it has a target.
			parentKeywords = new Core.PdfRenderNode(Core.PdfRenderCommand.None);
			parentKeywords.CTM = new PdfMatrix();
			// Both fields point at the same node at first; the TestServer setter later replaces
			// both together.
			activeUrl = parentKeywords;
		}

		/// <summary>
		/// Gets or Sets the root PDF list node of a PDF list.
		/// </summary>
		internal Core.PdfRenderNode TestServer
		{
			get
			{
				return parentKeywords;
			}
			set
			{
				// Setting this replaces the node that every later step reuses, so the next
				// commands write into the given node.
				parentKeywords = value;
				activeUrl = value;
			}
		}
		
		/// <summary>
		/// Gets the current active PDF list node of a PDF list.
		/// </summary>
		internal Core.PdfRenderNode TestAspect
		{
			get
			{
				// activeUrl is set along with parentKeywords, so this returns the node last given
				// as the root.
				return activeUrl;
			}
		}

		/// <summary>
		/// Processes the PDF save graphics state node (q).
		/// </summary>
		/// <param name="state">The PDF rendering graphics state.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void ToggleDockingPane(PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Processes the PDF restore graphics state node (Q).
		/// </summary>
		/// <param name="state">The PDF rendering graphics state.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void CleanNode(PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Processes the PDF set graphics state node (gs).
		/// </summary>
		/// <param name="state">The PDF rendering graphics state.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void ProcessTemplate(PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Processes the PDF stroke path node (S).
		/// </summary>
		/// <param name="path">The PDF graphic path.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		/// <param name="ensureAliasing">true to enable shape aliasing, otherwise false.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void DisposeResource(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool ensureAliasing)
		{
		}

		/// <summary>
		/// Processes the PDF fill path node (f).
		/// </summary>
		/// <param name="path">The PDF graphic path.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		/// <param name="fillMode">The polygon fill mode.</param>
		/// <param name="ensureAliasing">true to enable shape aliasing, otherwise false.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void CloneVector(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool ensureAliasing)
		{
		}

		/// <summary>
		/// Processes the PDF An exit from form stream.
		/// </summary>
		/// <param name="path">The PDF graphics path.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		/// <param name="fillMode">The fill mode (nonzero winding rule or even-odd rule).</param>
		/// <param name="ensureAliasing">true to enable aliasing to anti-aliasing, otherwise false.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void ExitStream(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool ensureAliasing)
		{
		}
							   
		/// <summary>
		/// Processes the PDF set clip path node (W).
		/// </summary>
		/// <param name="path">The PDF graphic path.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		/// <param name="ensureAliasing">true to enable shape aliasing, otherwise false.</param>
		/// <param name="fillMode">The path fill mode.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void SelectBookmark(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool ensureAliasing)
		{
		}

		/// <summary>
		/// Begins the PDF masked clip path (W n).
		/// </summary>
		/// <param name="path">The PDF graphics path.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void LoadGroup(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Begins the PDF marked content (BMC, BDC).
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void AttachFunction()
		{
		}

		/// <summary>
		/// Processes the PDF paint shading node (sh).
		/// </summary>
		/// <param name="shading">The PDF shading pattern.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		/// <param name="bbox">true to fill shading bounds, otherwise false.</param>
		/// <param name="useStrokeParams">true to use stroke alpha value, otherwise to use fill alpha value.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void FreeComponent(Core.GraphicShading shading, PdfRenderingGraphicsState state, bool bbox, bool useStrokeParams)
		{
		}

		/// <summary>
		/// Processes the PDF draw image node (Do).
		/// </summary>
		/// <param name="image">The PDF image.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void SortBookmark(Core.GraphicImage image, PdfRenderingGraphicsState state)
		{
		}			

		/// <summary>
		/// Processes the PDF draw image mask node (ID).
		/// </summary>
		/// <param name="image">The PDF image mask.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void DeployNetwork(Core.GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Processes the PDF begin pattern cell node (P).
		/// </summary>
		/// <param name="pattern">The PDF pattern.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void SaveNetwork(Core.GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Processes the PDF end pattern cell node (P).
		/// </summary>
		/// <param name="pattern">The PDF pattern.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void RegisterControl(Core.GraphicPattern pattern)
		{
		}

		/// <summary>
		/// Processes the PDF apply pattern node (SCN, scn).
		/// </summary>
		/// <param name="path">The PDF path that is being filled with the tile pattern.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		/// <param name="pmat">The tile pattern transformation matrix.</param>
		/// <param name="strokeMode">true to use stroke pattern, otherwise false.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void ShowTreeNode(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix pmat, bool strokeMode)
		{
		}
			
		/// <summary>
		/// Processes the PDF notify soft mask bbox node (sh).
		/// </summary>
		/// <param name="rect">The soft mask rectangle.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void TestView(double[] rect, PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Processes the PDF pop soft mask node (sh).
		/// </summary>
		/// <param name="state">The PDF rendering graphics state.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void SaveTemplate(PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Processes the PDF set soft mask node (sh).
		/// </summary>
		/// <param name="state">The PDF rendering graphics state.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void SortStream(PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// The base method does nothing; a subclass that needs it must override it.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void ClearMenuItem(double[] rect, PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// The base method does nothing; a subclass that needs it must override it.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void PrintView(PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Processes the PDF begin transparency group node.
		/// </summary>
		/// <param name="bbox">The transparency group bounds.</param>
		/// <param name="matrix">The transparency group matrix.</param>
		/// <param name="state">The PDF rendering graphics state.</param>
		/// <param name="ctx">The transparency group context with supergroup context information.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void ReplaceRegistry(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup ctx)
		{
		}

		/// <summary>
		/// Processes the PDF end transparency group node.
		/// </summary>
		/// <param name="state">The PDF rendering graphics state.</param>
		/// <param name="form">The PDF transparency group form.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void BuildControl(PdfRenderingGraphicsState state, PdfTransparencyGroup form)
		{
		}

		/// <summary>
		/// Processes the PDF end text formatting node (ET).
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void InsertLine()
		{
		}
	}
}
