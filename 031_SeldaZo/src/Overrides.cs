/*
 * Declares internal callbacks that receive the rendering graphics state, one also taking a graphic
 * path and flag, plus two enums.
 */
namespace SeldaZo
{
	#region requiredFormat

	internal delegate void ActionTree(MivaFen.Rendering.PdfRenderingGraphicsState gs);

	internal delegate void FunctionScope(MivaFen.Rendering.PdfRenderingGraphicsState gs);

	internal enum PaneHelper
	{
		previousName,
		nextLog,
		versionList,
		lockAvailable,
		lockInstance,
	}

	internal delegate void PageStack(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);

	/// <summary>
	/// The members share PaneHelper's first three names and default values 0 to 2.
	/// </summary>
	internal enum RegistryInfo
	{
		previousName,
		nextLog,
		versionList,
	}

	#endregion requiredFormat

	#region completeFormat

	internal delegate void PartitionInfo(MivaFen.Rendering.PdfRenderingGraphicsState gs);

	#endregion completeFormat

}
