/*
 * Extends ProjectQueue with a page and a document index. Both are fixed by the constructor and
 * exposed read-only, and the index is stored exactly as given, without any range check.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	class StreamType : ProjectQueue
	{
		protected int cancelCollection;
		protected PdfVisualPage handlerCollection;

		internal StreamType(ActionManager parent, PdfVisualPage page, int documentIndex) : base(parent)
		{
			handlerCollection = page;
			cancelCollection = documentIndex;
		}

		/// <summary>
		/// Gets the index of the document.
		/// </summary>
		internal int EnableQueue
		{
			get { return cancelCollection; }
		}

		internal PdfVisualPage FormatAssistant
		{
			get { return handlerCollection; }
		}
	}
}
