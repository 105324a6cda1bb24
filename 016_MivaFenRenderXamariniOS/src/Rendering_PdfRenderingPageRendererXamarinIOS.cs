/*
 * Declares internal enum and delegate types for the iOS page renderer. Each delegate is a callback
 * shape that takes a PdfRenderingGraphicsState, some alongside a pattern dictionary, image,
 * shading or path. No shared state or call order is defined here.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Members take the default values 0, 1 and 2. The larger enums below begin with the same names
	/// in the same order, so a name has the same number in every enum.
	/// </summary>
	internal enum GroupContext
	{
		parentReason,
		sessionEnabled,
		activeAddress
	}

	internal delegate void BitmapToken(PdfRenderingGraphicsState gs);

	internal delegate void AssemblyContext(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

	internal delegate void PaneProvider(PdfRenderingGraphicsState gs);

	internal delegate void RegistryInfo(PdfRenderingGraphicsState gs);

	internal delegate void GroupSerializer(GraphicImage img, PdfRenderingGraphicsState gs);

	internal delegate void CommandService(GraphicShading sh, PdfRenderingGraphicsState gs);

	internal delegate void ConditionStack(PdfRenderingGraphicsState gs);

	/// <summary>
	/// This is the only delegate here that carries a fill mode and a text-path flag along with the
	/// path.
	/// </summary>
	internal delegate void EditorCollection(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	internal enum IconCollection
	{
		parentReason,
		sessionEnabled,
		activeAddress,
		childCaption
	}

	internal delegate void RegistryProvider(PdfRenderingGraphicsState gs);

	internal enum IconType
	{
		parentReason,
		sessionEnabled,
		activeAddress,
		childCaption,
		lineInitialized
	}

	/// <summary>
	/// Holds twenty-four members numbered 0 to 23, and its first five names and values repeat
	/// IconType.
	/// </summary>
	internal enum ActionCollection
	{
		parentReason,
		sessionEnabled,
		activeAddress,
		childCaption,
		lineInitialized,
		queryAvailable,
		nextWindow,
		filterCollection,
		containerCollection,
		session,
		optionsMap,
		rootMessage,
		wrapper,
		versionHeader,
		categorySet,
		variableEnabled,
		versionInstance,
		valuesSet,
		activeContainer,
		childId,
		cancelCache,
		windowSet,
		dataSet,
		variableToken
	}
}
