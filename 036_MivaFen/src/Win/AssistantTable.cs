/*
 * Builds a copy of a page dictionary with new Annots and Contents arrays, so changing those arrays
 * on the copy leaves the source page's arrays as they were; InsertMethod copies first because the
 * two later steps overwrite entries of the dictionary they are given.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win;

internal class AssistantTable
{
	public AssistantTable()
	{
	}

	internal static PdfCosDictionary InsertMethod(PdfCosDictionary page)
	{
		page = ConnectActivity(page);
		RegisterClient(page);
		OrderDockingPane(page);
		return page;
	}

	internal static PdfCosDictionary ConnectActivity(PdfCosDictionary source)
	{
		// Shallow copy: values are shared by reference, and a PdfCosDictionaryContainer source
		// gives a container copy.
		var copy = source is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();
		foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in source.EnableDevice)
		{
			copy[entry.Key] = entry.Value;
		}

		return copy;
	}

	internal static void RegisterClient(PdfCosDictionary page)
	{
		if (page[PdfNames.Annots] is PdfCosArray value)
		{
			var annotations = new PdfCosArray();
			for (int i = 0; i < value.Length; i++)
			{
				// Direct annotation dictionaries are shallow-copied, indirect references are kept
				// as they are, and any other element is dropped.
				if (value[i] is PdfCosDictionary annotation)
				{
					annotation = ConnectActivity(annotation);
					annotations.Add(annotation);
				} else
				{
					if (value[i] is PdfCosIndirectReference reference)
					{
						annotations.Add(reference);
					}
				}
			}

			page[PdfNames.Annots] = annotations;
		}
	}

	internal static void OrderDockingPane(PdfCosDictionary page)
	{
		if (page[PdfNames.Contents] is PdfCosArray value)
		{
			var contents = new PdfCosArray();
			for (var line = 0; line < value.Length; line++)
			{
				contents.Add(value[line]);
			}

			page[PdfNames.Contents] = contents;
		}
	}
}
