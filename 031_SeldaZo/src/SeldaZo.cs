/*
 * Declares enums with gap-free integer values starting at zero, and delegate types for callbacks
 * over PDF rendering state. Every delegate returns void and takes a PdfRenderingGraphicsState.
 * Several also take a path, image, shading, pattern dictionary or form stream. The enums give the
 * same member names the same values, so an integer cast between them keeps the same-named member.
 */
namespace SeldaZo
{
	/// <summary>
	/// Its four members match the first four of ConfigService and TreeNodeStack, name for name and
	/// value for value.
	/// </summary>
	enum AssemblyAttribute
	{
		generator = 0,
		currentManager = 1,
		parentAddress = 2,
		syncObjectLength = 3,
	}
	delegate void BuilderResolver(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	enum ConfigService
	{
		generator = 0,
		currentManager = 1,
		parentAddress = 2,
		syncObjectLength = 3,
		childName = 4,
	}
	/// <summary>
	/// Unlike DriveOptions and GroupContext, this path callback takes no fill mode.
	/// </summary>
	delegate void DatabaseService(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);
	enum DeploymentStream
	{
		generator = 0,
		currentManager = 1,
		parentAddress = 2,
	}
	delegate void DeviceSettings(MivaFen.Core.Cos.PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);
	delegate void DiskDictionary(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
	/// <summary>
	/// DriveOptions and GroupContext have identical signatures, but as distinct delegate types an
	/// instance of one can't be assigned to the other without wrapping.
	/// </summary>
	delegate void DriveOptions(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
	delegate void GroupContext(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
	/// <summary>
	/// MenuType, SolutionList, StreamInfo and TemplateScope share BuilderResolver's
	/// graphics-state-only signature, yet none converts to another directly.
	/// </summary>
	delegate void MenuType(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	delegate void PaneInvoker(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);
	delegate void ResourceAttribute(MivaFen.Rendering.Core.GraphicShading sh, MivaFen.Rendering.PdfRenderingGraphicsState gs);
	delegate void SolutionList(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	delegate void StreamInfo(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	delegate void TemplateScope(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	/// <summary>
	/// Values run from 0 to 23 without gaps, so any int in that range casts to a named member.
	/// </summary>
	enum TreeNodeStack
	{
		generator = 0,
		currentManager = 1,
		parentAddress = 2,
		syncObjectLength = 3,
		childName = 4,
		keywordsHandle = 5,
		rootGenerator = 6,
		nodeInstance = 7,
		syncObjectList = 8,
		wrapperCount = 9,
		reasonAvailable = 10,
		namesHeader = 11,
		versionPosition = 12,
		valuesLength = 13,
		caption = 14,
		urlList = 15,
		parentWrapper = 16,
		colorList = 17,
		fontHandle = 18,
		versionInitialized = 19,
		firstMessage = 20,
		addressList = 21,
		optionsHeader = 22,
		firstLine = 23,
	}
}
