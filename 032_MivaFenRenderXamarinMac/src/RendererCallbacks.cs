/*
 * Declares callback delegate types that take a rendering graphics state, some also with a path,
 * fill mode and text-path flag, or with a COS pattern dictionary and stroke flag, plus three enums
 * with explicit values.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void ComponentFactory(PdfRenderingGraphicsState gs);

	internal enum EditorEditor
	{
		versionEnabled = 0,
		colorEnabled = 1,
		firstMessage = 2,
	}

	internal delegate void EditorSerializer(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	/// <summary>
	/// Its signature matches EditorSerializer, but it is a distinct type: one method group converts
	/// to either, yet an instance of one cannot be assigned to the other.
	/// </summary>
	internal delegate void PartitionType(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	internal delegate void ProcessHelper(PdfRenderingGraphicsState gs);

	internal delegate void QueueManager(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

	internal enum TextFileEventArgs
	{
		versionEnabled = 0,
		colorEnabled = 1,
		firstMessage = 2,
		pathMap = 3,
		rootValues = 4,
		propStoreCache = 5,
		previousContainer = 6,
		nextReason = 7,
		previousTimer = 8,
		idCollection = 9,
		versionCollection = 10,
		uriMap = 11,
		previousManager = 12,
		userDataCache = 13,
		cancelMap = 14,
		outputEnabled = 15,
		variableSet = 16,
		windowCache = 17,
		urlMap = 18,
		lockList = 19,
		parentOutput = 20,
		filterList = 21,
		logPosition = 22,
		queryCount = 23,
	}

	/// <summary>
	/// Its members repeat the first five of TextFileEventArgs with equal values, but converting
	/// between the two enums needs a cast.
	/// </summary>
	internal enum TextFileTree
	{
		versionEnabled = 0,
		colorEnabled = 1,
		firstMessage = 2,
		pathMap = 3,
		rootValues = 4,
	}
}
