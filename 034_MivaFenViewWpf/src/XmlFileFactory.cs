/*
 * Adds to StreamType the caller's annotation-to-integer dictionary. The same dictionary object is
 * kept by reference, so later changes made by the caller are visible through RebuildStore.
 */
using System.Collections.Generic;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	class XmlFileFactory : StreamType
	{
		protected Dictionary<PdfVisualAnnotation, int> activeName;

		internal XmlFileFactory(ActionManager parent, Dictionary<PdfVisualAnnotation, int> annotationOrder, PdfVisualPage page, int documentIndex)
			: base(parent, page, documentIndex)
		{
			activeName = annotationOrder;
		}

		internal Dictionary<PdfVisualAnnotation, int> RebuildStore
		{
			get { return activeName; }
		}
	}
}
