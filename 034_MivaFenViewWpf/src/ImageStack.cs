/*
 * Holds one page and a tag as AssistantSite does, plus a given map from visual annotations to
 * integers, stored by reference and read through OpenAssistant.
 */
using MivaFen.View.Annotations;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
	internal class ImageStack : AssistantSite
	{
		internal ImageStack(RegistryInfo registryInfo, Dictionary<PdfVisualAnnotation, int> annotationIndexes, PdfVisualPage relatedPage, int tag) : base(registryInfo, relatedPage, tag)
		{
			this.generator = annotationIndexes;
		}

		internal Dictionary<PdfVisualAnnotation, int> OpenAssistant
		{
			get
			{
				return this.generator;
			}
		}

		protected Dictionary<PdfVisualAnnotation, int> generator;
	}
}
