/*
 * Holds the first node of a chain of render nodes and declares a set of virtual drawing hooks for
 * paths, shadings, images, patterns, colors, clipping and transparency groups. Every hook body
 * here is empty, so calling one on this base type does nothing and a derived type must override
 * the ones it needs. The constructor creates one node with PdfRenderCommand.None and a new matrix
 * and stores it in both node fields. ExtractImage can later replace the first node, but
 * RebuildFunction keeps returning the node made at construction. Each hook is hidden from editor
 * listings by EditorBrowsable(Never).
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	/// <summary>
	/// Represents rendering operation for rasterizer.
	/// </summary>
	internal class CommandLayout
	{
		/// <summary>
		/// First node of the chain; starts as the node built in the constructor and can be replaced
		/// through ExtractImage.
		/// </summary>
		protected PdfRenderNode queryInstance;
		/// <summary>
		/// Assigned only in the constructor, so it keeps pointing at the original node even after
		/// ExtractImage swaps queryInstance.
		/// </summary>
		protected PdfRenderNode lockList;

		/// <summary>
		/// Initializes a new instance of the rendering operation.
		/// </summary>
		internal CommandLayout()
		{
			// The None command gives a starting node that stands for no drawing operation of its
			// own.
			queryInstance = new PdfRenderNode(PdfRenderCommand.None);
			// The node gets its own matrix object, so it never starts with a null CTM.
			queryInstance.CTM = new PdfMatrix();
			// Both fields refer to the same node until ExtractImage sets a different first node.
			lockList = queryInstance;
		}

		/// <summary>
		/// Gets or sets the first render of the render operation.
		/// </summary>
		internal PdfRenderNode ExtractImage
		{
			get { return queryInstance; }
			set { queryInstance = value; }
		}

		/// <summary>
		/// Read-only; there is no setter, so the value fixed in the constructor cannot be changed
		/// from outside.
		/// </summary>
		internal PdfRenderNode RebuildFunction
		{
			get { return lockList; }
		}

		/// <summary>
		/// Like every hook in this class, it has an empty body, so the graphics state passed in is
		/// ignored unless a derived type overrides it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AttachAssistant(Rendering.PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AttachFunction(Rendering.PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PrintMemory(Rendering.PdfRenderingGraphicsState graphicsState)
		{

		}

		/// <summary>
		/// The clip flag is only a parameter here; since the body is empty, neither the path nor
		/// the flag has any effect on this base type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ShowBuilder(ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState graphicsState, bool clip)
		{

		}

		/// <summary>
		/// Takes a fill mode along with the path, state and clip flag; ExitTextFile and AddProcess
		/// have the same signature.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ShowDisk(ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState graphicsState, PdfFillMode opFillType, bool clip)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExitTextFile(ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState graphicsState, PdfFillMode opFillType, bool clip)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddProcess(ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState graphicsState, PdfFillMode opFillType, bool clip)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DetachRegistry(ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AttachOptions()
		{

		}

		/// <summary>
		/// Receives the shading together with two flags; all are ignored by this empty body.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisposeTreeNode(GraphicShading shading, Rendering.PdfRenderingGraphicsState graphicsState, bool paintOperatorMode, bool fading)
        {

        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveLine(GraphicImage image, Rendering.PdfRenderingGraphicsState graphicsState)
        {

        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SearchProcess(GraphicImage image, Rendering.PdfRenderingGraphicsState graphicsState)
        {

        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CleanDirectory(GraphicPattern pattern, Rendering.PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CopyDockingPane(GraphicPattern pattern)
        {
            
        }

		/// <summary>
		/// Receives a path, a matrix and a render flag; nothing is done with them here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ExtractGroup(ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState graphicsState, PdfMatrix matrix, bool render)
		{
			
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ShowAspect(double[] color, Rendering.PdfRenderingGraphicsState graphicsState)
		{
			
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CloneLine(Rendering.PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ExitDrive(Rendering.PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ResolveNetwork(double[] componentsToClip, Rendering.PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UncheckNode(Rendering.PdfRenderingGraphicsState graphicsState)
        {

        }

		/// <summary>
		/// Takes two color arrays and a transparency group along with the state; the empty body
		/// leaves all of them untouched.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeployDeployment(double[] backdropColor, double[] replacementColor, Rendering.PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
        {

        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterBitmap(Rendering.PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
        {

        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessTextFile()
        {

        }
	}
}
