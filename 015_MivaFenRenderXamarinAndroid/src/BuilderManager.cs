/*
 * Base for render-command builders: holds a working PdfRenderNode and declares one virtual hook
 * per drawing or state operation, each with an empty body here. A plain BuilderManager therefore
 * drops every call. A subclass such as StubService overrides hooks to fill the working node and
 * pass it on. The constructor makes the first node and keeps a second reference to it that the
 * setter never moves.
 */
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.Android;

internal class BuilderManager
{
	#region Fields

	/// <summary>
	/// Working node that overriding builders reuse and overwrite for each command; it starts with
	/// command None and a fresh matrix.
	/// </summary>
	protected PdfRenderNode fontHeader;
	/// <summary>
	/// Set once to the first node; assigning CopyFunction later leaves this pointing at that first
	/// node, so it and fontHeader can then differ.
	/// </summary>
	protected PdfRenderNode pathCount;

	#endregion



	#region Constructors

	internal BuilderManager()
	{
		this.fontHeader = new PdfRenderNode(PdfRenderCommand.None);
		// A matrix must exist here because most subclass builders call CTM.UpdateFrom on this node
		// instead of assigning a new matrix.
		this.fontHeader.CTM = new PdfMatrix();

		this.pathCount = this.fontHeader;
	}

	#endregion


	#region Properties


	/// <summary>
	/// Later subclass builders write into whatever node is assigned here; a null node makes their
	/// first field write throw.
	/// </summary>
	internal PdfRenderNode CopyFunction
	{
		get { return this.fontHeader; }
		set { this.fontHeader = value; }
	}


	internal PdfRenderNode ListControl
	{
		get { return this.pathCount; }
	}

	#endregion


	#region Methods

	#region Command builders

	/// <summary>
	/// Every hook in this region is a no-op in the base class and hidden from editor listings; read
	/// the matching StubService override to see how each argument is used.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void ViewServer(PdfRenderingGraphicsState handlerID)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void SearchImage(PdfRenderingGraphicsState handlerID)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void OpenImage(PdfRenderingGraphicsState handlerID)
	{
	}

	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void CheckBookmark(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle, bool previousReason)
	{
	}


	/// <summary>
	/// ExtractSelection, ClearSolution and DisposeStub share one signature; StubService overrides
	/// ExtractSelection and DisposeStub but not ClearSolution, which stays a no-op there.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void ExtractSelection(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle, PdfFillMode previousReason, bool fontHeader)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void ClearSolution(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle, PdfFillMode previousReason, bool fontHeader)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void DisposeStub(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle, PdfFillMode previousReason, bool fontHeader)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void SortCommand(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
	}


	/// <summary>
	/// BatchBuildProject, EnableSymbol and CopyOutline are also left without overrides in
	/// StubService.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void BatchBuildProject()
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void SelectCondition(GraphicShading handlerID, PdfRenderingGraphicsState wrapperHandle, bool previousReason, bool fontHeader)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void RegisterComponent(GraphicImage handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void ToggleDisk(GraphicImage handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void BatchBuildPane(GraphicPattern handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void RemoveDrive(GraphicPattern handlerID)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void GenerateDevice(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle, PdfMatrix previousReason, bool fontHeader)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void InsertStub(double[] handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void FreeDomain(PdfRenderingGraphicsState handlerID)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void RemoveFunction(PdfRenderingGraphicsState handlerID)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void EnableSymbol(double[] handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void CopyOutline(PdfRenderingGraphicsState handlerID)
	{
	}


	/// <summary>
	/// StubService stores these in DisplayItem as the group followed by the two arrays in reverse
	/// order.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void CheckForm(double[] handlerID, double[] wrapperHandle, PdfRenderingGraphicsState previousReason, PdfTransparencyGroup fontHeader)
	{
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void SplitActivator(PdfRenderingGraphicsState handlerID, PdfTransparencyGroup wrapperHandle)
	{
	}


	/// <summary>
	/// StubService uses this to send a final ParseComplete node.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal virtual void HideTextFile()
	{
	}


	#endregion


	#endregion
}
