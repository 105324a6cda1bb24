/*
 * Base class for a set of rendering callbacks. Each is an empty virtual method that derived
 * classes override as needed, so calling one that is not overridden does nothing. It also holds
 * two render nodes that start as the same new None node: IncreaseVector can move to another node,
 * while SaveConfig returns the constructor's node unless a subclass reassigns the protected field.
 * All callbacks are hidden from editor completion lists by EditorBrowsable(Never).
 */
namespace MivaFen.Render.Win {
internal class SymbolSite {
	protected MivaFen.Rendering.Core.PdfRenderNode activeId;
	protected MivaFen.Rendering.Core.PdfRenderNode idCount;

	internal SymbolSite() {
		activeId = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);
		activeId.CTM = new MivaFen.Graphics.PdfMatrix();
		// Both fields share one node at first, so a change made through either is visible through
		// the other until IncreaseVector is reassigned.
		idCount = activeId;
	}

	/// <summary>
	/// Settable, unlike SaveConfig, which has only a getter.
	/// </summary>
	internal MivaFen.Rendering.Core.PdfRenderNode IncreaseVector {
		get { return activeId; }
		set { activeId = value; }
	}

	internal MivaFen.Rendering.Core.PdfRenderNode SaveConfig {
		get { return idCount; }
	}

	/// <summary>
	/// AddDomain, UpdateTreeNode, ReduceCondition, FreePartition, SaveEmulator and EnableOutline
	/// take only the graphics state and are empty in this class.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void AddDomain(MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void UpdateTreeNode(MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void ReduceCondition(MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	/// <summary>
	/// EnableDevice, AttachResource, RegisterGroup, DeployTextFile and LoadPath take a path with
	/// the graphics state; all are empty here, so a subclass must override each one whose effect it
	/// needs.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void EnableDevice(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool flag) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void AttachResource(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void RegisterGroup(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void DeployTextFile(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void LoadPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void ShowControl() {
	}

	/// <summary>
	/// Shading callback with two flags; it ignores its arguments until overridden.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void UnregisterDisk(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag) {
	}

	/// <summary>
	/// AttachEditor and JoinForm share the image-and-state signature, and the base ignores both.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void AttachEditor(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void JoinForm(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	/// <summary>
	/// UncheckResource and FindProcess receive a pattern, with or without the state; neither does
	/// anything here.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void UncheckResource(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void FindProcess(MivaFen.Rendering.Core.GraphicPattern pattern) {
	}

	/// <summary>
	/// Takes a path, the state and a matrix; it does nothing unless overridden.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void PublishVector(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool flag) {
	}

	/// <summary>
	/// ViewMemory and DisposeStore take a values array plus the state; the base ignores both.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void ViewMemory(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void FreePartition(MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void SaveEmulator(MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void DisposeStore(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state) {
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void EnableOutline(MivaFen.Rendering.PdfRenderingGraphicsState state) {

	}

	/// <summary>
	/// NavigateBuilder and RemoveAssistant receive a transparency group; the base keeps no state
	/// for either.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void NavigateBuilder(double[] firstValues, double[] secondValues, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group) {

	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void RemoveAssistant(MivaFen.Rendering.PdfRenderingGraphicsState state,
		MivaFen.Graphics.PdfTransparencyGroup group) {

	}

	/// <summary>
	/// FreeContext and ShowControl take no arguments and do nothing in this class.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal virtual void FreeContext() {
	}
}
}
