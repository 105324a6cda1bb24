/*
 * Base for rendering targets: it owns a render node built with the None command and a fresh
 * matrix, and exposes many virtual hooks for paths, shading, images, patterns and transparency
 * groups. Every hook has an empty body, so a subclass only reacts to the calls it overrides and
 * the rest do nothing. The root node and the current node start out as one object; subclasses may
 * move the current one through the protected fields.
 */
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PartitionToken
	{
		internal PartitionToken()
		{
		// Both fields point at this one node, so BatchBuild and OrderDomain return the same object
		// until a subclass reassigns idID.
		this.generatorCount = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);
		this.generatorCount.CTM = new MivaFen.Graphics.PdfMatrix();
		this.idID = this.generatorCount;
		}

		internal MivaFen.Rendering.Core.PdfRenderNode BatchBuild
		{
			get { return this.generatorCount; } 
		}

		/// <summary>
		/// Reassigning idID moves this accessor while BatchBuild keeps returning the root.
		/// </summary>
		internal MivaFen.Rendering.Core.PdfRenderNode OrderDomain
		{
			get { return this.idID; } 
		}

		/// <summary>
		/// EditorBrowsable Never only hides the hook from editor completion; internal code can
		/// still call and override it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void GenerateCommand(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SplitPath(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void IncreaseAssembly(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// The empty body ignores path, state and flag alike.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CheckStub(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool flag)
		{
		}

		/// <summary>
		/// This fill hook and the next two share one parameter list, so an override must match it
		/// exactly to replace the no-op.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UncheckAspect(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplaceConnection(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ShowDockingPane(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void InsertDisk(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// The only hook here that takes no arguments.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AllocateClient()
		{
		}

		/// <summary>
		/// Both bools reach an override unchanged; the base does nothing with them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectNode(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BuildSelection(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CleanSelection(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisconnectLine(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ResolvePlugin(MivaFen.Rendering.Core.GraphicPattern pattern)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ViewDomain(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool flag)
		{
		}

		/// <summary>
		/// The double arrays passed here and to ListTemplate are neither copied nor checked by the
		/// base.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RemoveBookmark(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeployProject(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ToggleDirectory(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ListTemplate(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ChangeTextFile(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Takes two value arrays plus a transparency group; like EnableClient below, the base
		/// leaves the group untouched.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EditTeltanex(double[] firstValues, double[] secondValues, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EnableClient(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
		}

		/// <summary>
		/// Protected so subclasses can swap the root or current node directly.
		/// </summary>
		protected MivaFen.Rendering.Core.PdfRenderNode generatorCount;
		protected MivaFen.Rendering.Core.PdfRenderNode idID;
	}
}
