/*
 * Declares callback delegate types that take paths with a fill mode, images, form XObjects or only
 * a graphics state, plus three internal enums whose shared member names carry the same explicit
 * values.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	delegate void AssemblyProvider(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);
	/// <summary>
	/// BookmarkTree and DriveSet share a signature but stay distinct types, so an instance of one
	/// cannot be assigned to the other without wrapping.
	/// </summary>
	delegate void BookmarkTree(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
	internal enum ContextProvider
	{
		nodePosition = 0,
		childLog = 1,
		childMessage = 2
	}
	delegate void ControlInvoker(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
	delegate void DialogTree(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	delegate void DriveSet(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
	/// <summary>
	/// The first three members match ContextProvider and the first five match QueueDesigner by name
	/// and value, so an int cast between these enums keeps same-named members paired.
	/// </summary>
	internal enum FormResolver
	{
		nodePosition = 0,
		childLog = 1,
		childMessage = 2,
		versionDisposed = 3,
		urlCount = 4,
		currentSyncObject = 5,
		handlerDisposed = 6,
		timerCache = 7,
		sessionAvailable = 8,
		timerMap = 9,
		rootQuery = 10,
		activeTimer = 11,
		managerList = 12,
		dataCache = 13,
		captionCount = 14,
		containerHandle = 15,
		cancelSet = 16,
		nodeHeader = 17,
		nodeID = 18,
		nameInstance = 19,
		activeValues = 20,
		reasonCache = 21,
		rootKeywords = 22,
		cancelToken = 23,
	}
	/// <summary>
	/// MenuSettings, PluginCollection and DialogTree all take only the graphics state.
	/// </summary>
	delegate void MenuSettings(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	delegate void PluginCollection(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	internal enum QueueDesigner
	{
		nodePosition = 0,
		childLog = 1,
		childMessage = 2,
		versionDisposed = 3,
		urlCount = 4
	}
}
