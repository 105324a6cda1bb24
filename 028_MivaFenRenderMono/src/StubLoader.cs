/*
 * Declares a 24-member enum and eight void delegate types. Each delegate receives the rendering
 * graphics state, and some also take a path, a pattern dictionary, a shading or a form stream.
 * Nothing here runs logic itself.
 */
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Values run implicitly from 0, so rootManager is 0 and childNode is 23; reordering the
	/// members shifts every later value.
	/// </summary>
	enum StubLoader
	{
		rootManager,
		fontHeader,
		fontList,
		lastHandler,
		colorSet,
		activeTimer,
		dataCollection,
		nodeDisposed,
		cancelCollection,
		parentLog,
		previousMessage,
		filterList,
		addressInstance,
		lineDisposed,
		keywordsDisposed,
		currentUri,
		activeManager,
		containerCount,
		addressCache,
		captionLength,
		wrapperSet,
		propStoreList,
		colorID,
		childNode,
	}

	delegate void StreamManager(PdfRenderingGraphicsState gs);
	/// <summary>
	/// Same signature as ComponentManager, yet a distinct type, so converting between the two needs
	/// explicit wrapping.
	/// </summary>
	delegate void ReferenceType(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
	delegate void XmlFileOptions(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
	delegate void MemoryEditor(PdfRenderingGraphicsState gs);
	delegate void ConfigResolver(GraphicShading sh, PdfRenderingGraphicsState gs);
	delegate void DatabaseStack(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
	delegate void OutlineOptions(PdfRenderingGraphicsState gs);
	delegate void ComponentManager(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
