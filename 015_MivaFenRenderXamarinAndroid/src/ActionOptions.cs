/*
 * Holds one reusable render node and declares the drawing-event hooks that a derived class turns
 * into render commands. The hooks cover graphics-state save and restore, blend mode, path stroke,
 * fill and clip, shading, images, pattern tiles, soft masks, transparency groups and completion.
 * Every hook here has an empty body, so an instance of this class ignores all events. The
 * constructor builds the node with a matrix already attached and points both fields at it, so
 * derived hooks can copy into the node's CTM without allocating one first.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen;
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	internal class ActionOptions
	{
		/// <summary>
		/// The node the hooks write into; derived classes overwrite this field with whatever
		/// OpenMenuItem returns, and the ClonePage setter can swap it for any other node.
		/// </summary>
		protected PdfRenderNode lineInstance;

		/// <summary>
		/// Keeps the node created by the constructor; nothing shown reassigns it, so once
		/// lineInstance is replaced the two fields refer to different nodes.
		/// </summary>
		protected PdfRenderNode variableCollection;

		internal ActionOptions()
		{
			// The node starts with command None, and a matrix is attached at once because derived
			// hooks call CTM.UpdateFrom on this node and need an existing matrix to copy into.
			lineInstance = new PdfRenderNode(PdfRenderCommand.None);
			lineInstance.CTM = new PdfMatrix();

			variableCollection = lineInstance;
		}

		/// <summary>
		/// Setting this replaces only lineInstance; BatchBuildPartition keeps returning the node
		/// made in the constructor.
		/// </summary>
		internal PdfRenderNode ClonePage
		{
			get { return lineInstance; }
			set { lineInstance = value; }
		}

		internal PdfRenderNode BatchBuildPartition
		{
			get { return variableCollection; }
		}
		
		/// <summary>
		/// The hooks below are empty defaults: calling any of them on this class leaves the node
		/// untouched and emits nothing, and a derived class overrides the ones it handles.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ResolveDialog(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SelectImage(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void TestToolbar(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ShowForm(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool option)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void OpenTeltanex(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ClearDomain(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void GenerateSymbol(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RemoveClient(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ExtractConnection()
		{
			
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EnableActivator(GraphicShading shading, PdfRenderingGraphicsState state, bool option, bool stroke)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void NavigateDomain(GraphicImage image, PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void LoadStream(GraphicImage image, PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FreeTreeNode(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void UnregisterBitmap(GraphicPattern pattern)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SearchTreeNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SaveDisk(double[] values, PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CleanNetwork(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RegisterDisk(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ToggleControl(double[] values, PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AddMemory(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EnableDatabase(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SortAddin(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void UpdateDockingPane()
		{

		}
	}
}
