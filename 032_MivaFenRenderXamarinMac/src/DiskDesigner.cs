/*
 * Base receiver for drawing callbacks covering paths, shadings, images, patterns, dash arrays and
 * transparency groups, most of them passed with the current graphics state. Every callback here is
 * an empty virtual method hidden from editor browsing, so a derived class overrides the ones it
 * handles and calls to the rest have no effect. The constructor creates a root render node with
 * command None and a new PdfMatrix as its CTM, and the current node exposed as Action starts at
 * that root.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DiskDesigner
	{
		protected PdfRenderNode m_root;
		/// <summary>
		/// Current node, exposed read-only through Action; only this class or a subclass can move
		/// it.
		/// </summary>
		protected PdfRenderNode m_action;
		internal DiskDesigner()
		{
			this.m_root = new PdfRenderNode(PdfRenderCommand.None);
			this.m_root.CTM = new PdfMatrix();
			this.m_action = this.m_root;
		}

		internal PdfRenderNode Root
		{
			get
			{
				return this.m_root;
			}
			set
			{
				// Replacing the root leaves m_action untouched, so Action can still point into the
				// previous tree until a subclass resets it.
				this.m_root = value;
			}
		}

		internal PdfRenderNode Action
		{
			get
			{
				return this.m_action;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectFunction(PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EnablePage(PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ToggleFile(PdfRenderingGraphicsState graphicsState)
		{

		}

		/// <summary>
		/// The path callbacks take the path and graphics state; this one adds a viewport flag,
		/// while the next three add a fill mode and a stroke flag.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddDockingPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool viewport)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DetachStub(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool stroke)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void IncreaseForm(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool stroke)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisconnectAspect(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool stroke)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ResolveActivator(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState)
		{

		}

		/// <summary>
		/// Takes no arguments, like DetachTemplate; an override is the only way either call does
		/// anything.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PublishTreeNode()
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SplitMemory(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool sMask, bool nonSmask)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeleteTemplate(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void GenerateProcess(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ExtractToolbox(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void TestWindow(GraphicPattern pattern)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ViewBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix matrix, bool invert)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FindNetwork(double[] pattern, PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UncheckNetwork(PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void TestOutline(PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CopyXmlFile(double[] pattern, PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SortContext(PdfRenderingGraphicsState graphicsState)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UnregisterDrive(double[] dashArray, double[] dashPhaseShiftArray, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void NavigateSelection(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DetachTemplate()
		{

		}
	}
}
