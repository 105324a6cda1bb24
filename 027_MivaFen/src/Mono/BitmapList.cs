/*
 * Builds a copy of a page dictionary whose Annots and Contents arrays are new arrays, so they can
 * be replaced or changed without touching the source page's arrays. The copies are shallow: entry
 * values are assigned, not cloned.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	internal class BitmapList
	{
		internal static PdfCosDictionary CloseConnection(PdfCosDictionary pageDictionary)
		{
			// The copy must be made first, because the next two calls write their new arrays into
			// whatever dictionary they are given.
			pageDictionary = FindBuilder(pageDictionary);
			FindCommand(pageDictionary);
			ProcessDrive(pageDictionary);
			return pageDictionary;
		}
		internal static PdfCosDictionary FindBuilder(PdfCosDictionary dictionary)
		{
			// Keeps the container subtype when the source is one, and every key and value is
			// carried over by assignment.
			PdfCosDictionary info = dictionary is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();
			foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in dictionary.RegisterDevice)
			{
				info[pair.Key] = pair.Value;
			}
			return info;
		}
		internal static void FindCommand(PdfCosDictionary pageDictionary)
		{
			PdfCosArray arrAnnotation = pageDictionary[PdfNames.Annots] as PdfCosArray;
			if (arrAnnotation != null)
			{
				PdfCosArray arrAnnotationNew = new PdfCosArray();
				for (int i = 0; i < arrAnnotation.Length; i++)
				{
					// Direct annotation dictionaries get their own shallow copy and indirect
					// references are kept as they are. Any other kind of entry is dropped from the
					// new array.
					PdfCosDictionary dictAnnotation = arrAnnotation[i] as PdfCosDictionary;
					if (dictAnnotation != null)
					{
						dictAnnotation = FindBuilder(dictAnnotation);
						arrAnnotationNew.Add(dictAnnotation);
					}
					else
					{
						PdfCosIndirectReference refAnnotation = arrAnnotation[i] as PdfCosIndirectReference;
						if (refAnnotation != null)
						{
							arrAnnotationNew.Add(refAnnotation);
						}
					}
				}
				pageDictionary[PdfNames.Annots] = arrAnnotationNew;
			}
		}
		internal static void ProcessDrive(PdfCosDictionary pageDictionary)
		{
			PdfCosArray arrContent = pageDictionary[PdfNames.Contents] as PdfCosArray;
			if (arrContent != null)
			{
				PdfCosArray arrContentNew = new PdfCosArray();
				for (int i = 0; i < arrContent.Length; i++)
				{
					arrContentNew.Add(arrContent[i]);
				}
				pageDictionary[PdfNames.Contents] = arrContentNew;
			}
		}
	}
}
