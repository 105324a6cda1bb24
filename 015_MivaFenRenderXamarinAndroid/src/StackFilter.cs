/*
 * Declares small internal enums whose members are numbered consecutively from zero, and delegate
 * types for operations on a graphic path, graphics state and fill mode, on the graphics state
 * alone, or on an image with the state.
 */
using MivaFen.Graphics;
using MivaFen.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Shaders;

namespace MivaFen.Render.Xamarin.Android
{
	internal enum AssemblyQueue
	{
		lastNode = 0,
		nextReason = 1,
		captionPosition = 2
	}

	/// <summary>
	/// DockingPaneLayout, OutlineInvoker and PathTable share one signature, but as distinct
	/// delegate types, an instance of one cannot be assigned to another without wrapping it.
	/// </summary>
	internal delegate void DockingPaneLayout ( ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath );


	internal delegate void FunctionLoader ( ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath );

	internal enum EmulatorSite
	{
		lastNode = 0,
		nextReason = 1,
		captionPosition = 2,
		lineInstance = 3
	}

	internal delegate void OutlineInvoker ( ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath );

	internal delegate void PathTable ( ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath );

	internal delegate void VectorCollection ( PdfRenderingGraphicsState gs );

	internal delegate void OptionsAttribute ( GraphicImage img, PdfRenderingGraphicsState gs );

	internal enum TreeNodeConverter
	{
		lastNode = 0,
		nextReason = 1,
		captionPosition = 2,
		lineInstance = 3,
		variableCollection = 4
	}

	/// <summary>
	/// The 24 members run without gaps from 0 to 23.
	/// </summary>
	internal enum AspectAttribute
	{
		lastNode = 0,
		nextReason = 1,
		captionPosition = 2,
		lineInstance = 3,
		variableCollection = 4,
		previousReason = 5,
		childReason = 6,
		containerCount = 7,
		keywordsLength = 8,
		valuesToken = 9,
		colorCount = 10,
		rootOptions = 11,
		urlLength = 12,
		parentMessage = 13,
		keywordsAvailable = 14,
		nextLine = 15,
		lastManager = 16,
		categoryCache = 17,
		windowCollection = 18,
		versionInstance = 19,
		rootId = 20,
		valuesMap = 21,
		filterPosition = 22,
		timerInitialized = 23
	}
}
