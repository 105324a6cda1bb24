/*
 * Declares three callback signatures that take a PDF rendering graphics state, one of which also
 * takes a path, a fill mode and a text-path flag, plus an enum of named constants.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void StubSettings(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
	internal delegate void VectorManager(PdfRenderingGraphicsState gs);
	internal delegate void XmlFileLoader(PdfRenderingGraphicsState gs);

	/// <summary>
	/// The members have no explicit values, so they are numbered from 0 in declaration order:
	/// managerCache is 0 and cancelDisposed is 23.
	/// </summary>
	internal enum ProcessConverter
	{
		managerCache,
		uriCache,
		handlerInitialized,
		cancelPosition,
		idCache,
		timerMap,
		handlerCache,
		containerCount,
		firstMessage,
		previousCancel,
		rootKeywords,
		nodeList,
		dataPosition,
		lastValues,
		pathInitialized,
		dataLength,
		childLog,
		parentData,
		childData,
		reasonAvailable,
		url,
		logAvailable,
		activeCancel,
		cancelDisposed,
	}
}
