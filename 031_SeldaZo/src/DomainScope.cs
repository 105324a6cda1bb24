/*
 * Holds two references into a render-node tree and a set of empty virtual hooks that take paths,
 * graphics states, shadings, images, patterns, number arrays and transparency groups. Subclasses
 * override these hooks to act on drawing operations. The constructor builds a single root node and
 * points both references at it. After that, the DisconnectCommand setter moves only the first
 * reference, so ToggleMenu keeps returning the root. Every hook here has an empty body, so calling
 * one on a plain instance has no effect.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace SeldaZo;
internal class DomainScope
{
	/// <summary>
	/// The current node. It starts as the root and is replaced only through the DisconnectCommand
	/// setter.
	/// </summary>
	protected PdfRenderNode urlID;

	/// <summary>
	/// Set once in the constructor to the same root node and never reassigned in this class, so it
	/// still holds the starting node after urlID moves.
	/// </summary>
	protected PdfRenderNode parentOptions;

	internal PdfRenderNode DisconnectCommand
	{
		get
		{
			return urlID;
		}
		set
		{
			urlID = value;
		}
	}

	/// <summary>
	/// Read-only view of the starting node. Unlike DisconnectCommand, it is unaffected by later
	/// assignments.
	/// </summary>
	internal PdfRenderNode ToggleMenu => parentOptions;

	internal DomainScope()
	{
		// The root carries no drawing command; it exists only so that later nodes have a starting
		// point.
		urlID = new PdfRenderNode(PdfRenderCommand.None);
		// The root gets a fresh PdfMatrix as its CTM before any hook or caller can read it.
		urlID.CTM = new PdfMatrix();
		// Both fields share one object here, so changes made through either reference to the
		// root's members are seen by the other until urlID is reassigned.
		parentOptions = urlID;
	}

	/// <summary>
	/// Each hook from here down is hidden from editor browsing and does nothing unless a subclass
	/// overrides it. The parameter names do not describe their roles.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void DisconnectIcon(PdfRenderingGraphicsState lastPropStore)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void ClearDirectory(PdfRenderingGraphicsState lastPropStore)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void EnableComponent(PdfRenderingGraphicsState lastPropStore)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void DeleteCommand(ExtensibleGraphicPath lastPropStore, PdfRenderingGraphicsState userDataSet, bool nextFilter)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void CloseBitmap(ExtensibleGraphicPath lastPropStore, PdfRenderingGraphicsState userDataSet, PdfFillMode nextFilter, bool generatorID)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void ExtractStream(ExtensibleGraphicPath lastPropStore, PdfRenderingGraphicsState userDataSet, PdfFillMode nextFilter, bool generatorID)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void DeleteWindow(ExtensibleGraphicPath lastPropStore, PdfRenderingGraphicsState userDataSet, PdfFillMode nextFilter, bool generatorID)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void DisposeResource(ExtensibleGraphicPath lastPropStore, PdfRenderingGraphicsState userDataSet)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void RegisterImage()
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void SplitNode(GraphicShading lastPropStore, PdfRenderingGraphicsState userDataSet, bool nextFilter, bool generatorID)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void UncheckDisk(GraphicImage lastPropStore, PdfRenderingGraphicsState userDataSet)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void PrintTemplate(GraphicImage lastPropStore, PdfRenderingGraphicsState userDataSet)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void ViewAssistant(GraphicPattern lastPropStore, PdfRenderingGraphicsState userDataSet)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void AllocateLine(GraphicPattern lastPropStore)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void DeleteNetwork(ExtensibleGraphicPath lastPropStore, PdfRenderingGraphicsState userDataSet, PdfMatrix nextFilter, bool generatorID)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void DeployAssistant(double[] lastPropStore, PdfRenderingGraphicsState userDataSet)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void RebuildSymbol(PdfRenderingGraphicsState lastPropStore)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void BuildCondition(PdfRenderingGraphicsState lastPropStore)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void ExitConfig(double[] lastPropStore, PdfRenderingGraphicsState userDataSet)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void ReducePane(PdfRenderingGraphicsState lastPropStore)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void ReplaceTeltanex(double[] lastPropStore, double[] userDataSet, PdfRenderingGraphicsState nextFilter, PdfTransparencyGroup generatorID)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void ChangeDatabase(PdfRenderingGraphicsState lastPropStore, PdfTransparencyGroup userDataSet)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal virtual void ChangeAction()
	{
	}
}
