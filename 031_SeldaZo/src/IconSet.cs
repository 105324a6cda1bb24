/*
 * Base for a render target that starts with a root PdfRenderNode using PdfRenderCommand.None and a
 * new PdfMatrix as its CTM, plus a current node that begins as that root. Subclasses receive
 * drawing and state events through the virtual methods. Each base body here is empty, so any event
 * a subclass does not override is dropped. The EditorBrowsable(Never) attribute only hides these
 * hooks from editor completion and does not change how they are called.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class IconSet
	{
		/// <summary>
		/// Root of the node tree; the Root setter replaces it.
		/// </summary>
		protected PdfRenderNode renderNode;

		/// <summary>
		/// Current node; it starts as the root and has no setter here.
		/// </summary>
		protected PdfRenderNode node;

		internal IconSet()
		{
			renderNode = new PdfRenderNode(PdfRenderCommand.None);
			renderNode.CTM = new PdfMatrix();
			node = renderNode;
		}

		internal PdfRenderNode Root
		{
			get
			{
				return renderNode;
			}
			// Setting Root leaves node unchanged, so it keeps referring to the previous root.
			set
			{
				renderNode = value;
			}
		}

		internal PdfRenderNode Node
		{
			get
			{
				return node;
			}
		}

		/// <summary>
		/// BatchBuildServer, JoinConfig and ProcessNetwork take only the graphics state, which the
		/// base ignores.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BatchBuildServer(PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void JoinConfig(PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ProcessNetwork(PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Receives a path and state; the base does not read legacyMode.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ResolveMemory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool legacyMode)
		{
		}

		/// <summary>
		/// ExtractPath, ChangeBuilder and OpenWindow share one signature (path, state, fill mode
		/// and a synthetic flag), and none forwards to another, so each must be overridden on its
		/// own.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ExtractPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool synthetic)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ChangeBuilder(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool synthetic)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OpenWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool synthetic)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ReplaceDirectory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Takes no arguments, so an override can act only on the node fields and its own state.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ShowMenu()
		{
		}

		/// <summary>
		/// Shading hook with flags for extending before the start and past the end.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ClearTeltanex(GraphicShading shading, PdfRenderingGraphicsState state, bool extendStart, bool extendEnd)
		{
		}

		/// <summary>
		/// DetachDevice and ExtractPlugin both take an image and the state; the base uses neither.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DetachDevice(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ExtractPlugin(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// FreeAssistant gets the pattern with the state, while FormatStub gets only the pattern.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FreeAssistant(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FormatStub(GraphicPattern pattern)
		{
		}

		/// <summary>
		/// Also takes the matrix to use alongside the path and state.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void UncheckTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrixUsed, bool synthetic)
		{
		}

		/// <summary>
		/// IncreasePlugin and AttachActivator take a double array with the state; the base neither
		/// reads nor keeps the array.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void IncreasePlugin(double[] values, PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DeployControl(PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CloneDisk(PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AttachActivator(double[] values, PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void NavigateDomain(PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Receives alpha and soft-mask arrays together with the transparency group; the base reads
		/// none of them.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RemoveActivity(double[] alpha, double[] softMask, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SaveLine(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
		}

		/// <summary>
		/// Last hook, also empty; a subclass that must react has to override it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ViewBookmark()
		{
		}
	}
}
