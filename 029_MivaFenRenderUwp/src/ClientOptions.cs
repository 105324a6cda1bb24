/*
 * Keeps a current render node and the node it started with. Both begin as the same node, with
 * command None and a new PdfMatrix as its CTM. AllocatePath reads or replaces the current node,
 * while LoadForm always returns the starting one. Every other member is a virtual hook with an
 * empty body, hidden from editor browsing. A subclass overrides only the graphics operations it
 * handles, and calling any other hook does nothing.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.ComponentModel;

namespace MivaFen.Render.Uwp
{
	class ClientOptions
	{
		/// <summary>
		/// The node that AllocatePath reads and writes; subclasses can reach it directly because it
		/// is protected.
		/// </summary>
		protected PdfRenderNode state;
		/// <summary>
		/// Set once in the constructor and never reassigned here, so it keeps the first node even
		/// after AllocatePath is given another one.
		/// </summary>
		protected PdfRenderNode origState;

		internal ClientOptions()
		{
			this.state = new PdfRenderNode(PdfRenderCommand.None);
			this.state.CTM = new PdfMatrix();
			// Both fields point to one instance, so changes made to that node through AllocatePath
			// also show through LoadForm until the setter assigns a different node.
			this.origState = this.state;
		}

		internal PdfRenderNode AllocatePath
		{
			get
			{
				return this.state;
			}
			// Replaces only the current node; LoadForm is not affected.
			set
			{
				this.state = value;
			}
		}

		internal PdfRenderNode LoadForm
		{
			get
			{
				return this.origState;
			}
		}

		/// <summary>
		/// EditorBrowsable(Never) only hides the member from editor completion; it does not change
		/// access, so subclasses in this assembly can still override it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void JoinIcon(PdfRenderingGraphicsState state) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddEmulator(PdfRenderingGraphicsState state) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ToggleControl(PdfRenderingGraphicsState state) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PrintProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool update) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SelectImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool tiling) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisposeCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool tiling) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EnableConfig(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool tiling) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UnregisterMenu(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DetachTreeNode() { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AttachDeployment(GraphicShading shading, PdfRenderingGraphicsState state, bool f2, bool f3) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SelectBitmap(GraphicImage image, PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SplitTemplate(GraphicImage image, PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void LoadDeployment(GraphicPattern pattern, PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SelectConfig(GraphicPattern pattern) { }
		/// <summary>
		/// Like every hook here, this does nothing by default, so a subclass that does not override
		/// it silently skips the operation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddEditor(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix xformRegionMatrix, bool write) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void OrderToolbox(double[] info, PdfRenderingGraphicsState state) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void HideDisk(PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void HideQueue(PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisconnectNetwork(double[] box, PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisableComponent(PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CheckCommand(double[] childBox, double[] parentBox, PdfRenderingGraphicsState state, PdfTransparencyGroup groupSoft) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ClearCommand(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectPath() { }
	}
}
