/*
 * Copies a page dictionary so that its annotations and content list can be changed without
 * touching the source. OpenClient makes a new dictionary of the same kind holding the same values,
 * then gives the copy its own Annots and Contents arrays. The copy must come first, because the
 * other two methods replace entries in the dictionary they receive.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class XmlFileQueueAddinService
	{
		internal static PdfCosDictionary OpenClient(PdfCosDictionary dictionary)
		{
			dictionary = EditPlugin(dictionary);
			QuoteMenu(dictionary);
			DisconnectForm(dictionary);
			return dictionary;
		}

		internal static PdfCosDictionary EditPlugin(PdfCosDictionary dictionary)
		{
			PdfCosDictionary copy = ((dictionary is PdfCosDictionaryContainer) ? new PdfCosDictionaryContainer() : new PdfCosDictionary());
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in dictionary.ClearBuilder)
			{
				copy[item.Key] = item.Value;
			}
			return copy;
		}

		internal static void QuoteMenu(PdfCosDictionary dictionary)
		{
			// Only dictionary elements are copied, each shallowly; any other element is left out
			// of the new array.
			if (dictionary[PdfNames.Annots] is PdfCosArray annotations)
			{
				PdfCosArray annotationsCopy = new PdfCosArray();
				for (int i = 0; i < annotations.Length; i++)
				{
					if (annotations[i] is PdfCosDictionary annotation)
					{
						annotation = EditPlugin(annotation);
						annotationsCopy.Add(annotation);
					}
				}
				dictionary[PdfNames.Annots] = annotationsCopy;
			}
		}

		internal static void DisconnectForm(PdfCosDictionary dictionary)
		{
			// The new array holds the same elements in the same order, so changing it leaves the
			// source's array alone.
			if (dictionary[PdfNames.Contents] is PdfCosArray contents)
			{
				PdfCosArray contentsCopy = new PdfCosArray();
				for (int i = 0; i < contents.Length; i++)
				{
					contentsCopy.Add(contents[i]);
				}
				dictionary[PdfNames.Contents] = contentsCopy;
			}
		}
	}
}
