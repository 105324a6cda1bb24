/*
 * Declares five internal delegate types, each taking a rendering graphics state. Three of them
 * also take one more object and a flag: a form XObject stream, a pattern dictionary, or a path.
 * The file also declares the BuilderContext enum, which has 24 names numbered 0 to 23.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void DiskType(MivaFen.Rendering.PdfRenderingGraphicsState gs);

	internal delegate void ProjectList(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);

	internal delegate void ReferenceCollection(MivaFen.Core.Cos.PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke);

	internal delegate void SelectionDesigner(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);
	internal delegate void SelectionDictionary(MivaFen.Rendering.PdfRenderingGraphicsState gs);

	internal enum BuilderContext
	{
		versionAvailable,
		previousCancel,
		valuesID,
		addressAvailable,
		currentCaption,
		handlerHandle,
		queryHeader,

	    /// <summary>
	    /// The explicit values start where the implicit 0–6 end, so the numbering has no gaps.
	    /// </summary>
	    keywordsCollection = 7,
	    firstGenerator = 8,

        colorInitialized = 9,
		generatorHeader = 10,
		logInstance = 11,
		lastId = 12,
		queryDisposed = 13,
		managerMap = 14,
		parentId = 15,
		firstUserData = 16,
		containerHeader = 17,

	    containerHandle = 18,
	    rootValues = 19,
	    sessionPosition = 20,
	    categoryPosition = 21,

	    nextData = 22,
	    handlerHeader = 23
    }
}
