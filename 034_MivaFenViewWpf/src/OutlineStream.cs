/*
 * Extends NetworkSerializer with a map from visual annotations to integers. The map is kept
 * exactly as given and exposed through CheckProcess.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class OutlineStream : NetworkSerializer
	{
		protected Dictionary<PdfVisualAnnotation, int> firstFont;

		internal OutlineStream(ReferenceTable table, Dictionary<PdfVisualAnnotation, int> annotationMap, PdfVisualPage page, int index) : base(table, page, index)
		{
			this.firstFont = annotationMap;
		}

		internal Dictionary<PdfVisualAnnotation, int> CheckProcess => this.firstFont;
	}
}
