/*
 * Serves as a base for objects that receive rendering operations. It keeps a current render node,
 * starting as a command-less node with a new PdfMatrix, and remembers that first node as the root.
 * Every operation method, covering graphics state, paths, shading, images, patterns and
 * transparency groups, is virtual and empty here, so a subclass overrides only the ones it handles
 * and the rest do nothing.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class StreamContext
	{
		/// <summary>
		/// colorHandle is the current node and can be replaced, while rootSession keeps the
		/// starting node.
		/// </summary>
		protected PdfRenderNode colorHandle;
		protected PdfRenderNode rootSession;
		internal StreamContext()
		{
			this.colorHandle = new PdfRenderNode(PdfRenderCommand.None);
			this.colorHandle.CTM = new PdfMatrix();
			this.rootSession = this.colorHandle;
		}
		/// <summary>
		/// Setting this changes only the current node, so ResolveDrive still returns the node made
		/// by the constructor.
		/// </summary>
		internal PdfRenderNode ExitTreeNode
		{
			get
			{
				return this.colorHandle;
			}
			set
			{
				this.colorHandle = value;
			}
		}
		internal PdfRenderNode ResolveDrive
		{
			get
			{
				return this.rootSession;
			}
		}
		/// <summary>
		/// The three state-only hooks that follow all take just the graphics state and ignore it in
		/// the base.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FindMenuItem(PdfRenderingGraphicsState state)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RegisterForm(PdfRenderingGraphicsState state)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DetachAction(PdfRenderingGraphicsState state)
		{
		}
		/// <summary>
		/// Path hooks receive the path, the graphics state and a flag, and the base ignores all
		/// three.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisconnectConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool option)
		{
		}
		/// <summary>
		/// Three hooks share this same signature with a fill mode, so overriding one leaves the
		/// other two empty.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DetachActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OpenActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DeployPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
		{
		}
		/// <summary>
		/// This hook takes a path and state but no flag or fill mode.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ExitOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisconnectTemplate()
		{
		}
		/// <summary>
		/// The shading hook takes two flags and does nothing unless overridden.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RegisterWindow(GraphicShading shading, PdfRenderingGraphicsState state, bool option, bool secondOption)
		{
		}
		/// <summary>
		/// The two image hooks have the same parameters and are each empty in the base.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ExitTemplate(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CopyDomain(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}
		/// <summary>
		/// Pattern hooks come with and without a graphics state.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AttachResource(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RegisterXmlFile(GraphicPattern pattern)
		{
		}
		/// <summary>
		/// Unlike the other path hooks, this one also receives a matrix.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void TestXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool option)
		{
		}
		/// <summary>
		/// Hooks taking a double array pair it with the graphics state.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CloseProject(double[] values, PdfRenderingGraphicsState state)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ReduceSelection(PdfRenderingGraphicsState state)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void UnregisterPlugin(PdfRenderingGraphicsState state)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AttachServer(double[] values, PdfRenderingGraphicsState state)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ProcessVector(PdfRenderingGraphicsState state)
		{
		}
		/// <summary>
		/// Transparency group hooks take the group, the state and, for ChangeIcon, two value
		/// arrays.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ChangeIcon(double[] values, double[] otherValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void GenerateMenu(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}
		/// <summary>
		/// This parameterless hook, like DisconnectTemplate, is empty in the base.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CloseDevice()
		{
		}
	}
}
