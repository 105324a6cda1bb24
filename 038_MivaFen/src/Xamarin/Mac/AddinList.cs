/*
 * Makes a copy of a page dictionary whose own entries, Annots array and Contents array are new
 * objects, so changing them leaves the input page as it was. ReplaceSelection copies the page
 * first, then rewrites the copy's arrays in place.
 */
namespace MivaFen.Xamarin.Mac
{
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	internal class AddinList
	{
		internal static PdfCosDictionary ReplaceSelection(PdfCosDictionary page)
		{
			// Copying first makes the two in-place rewrites below change the copy, not the
			// caller's page.
			page = RegisterOutline(page);
			PrintTextFile(page);
			OpenDrive(page);

			return page;
		}

		internal static PdfCosDictionary RegisterOutline(PdfCosDictionary page)
		{
			// Shallow copy: the container subtype is kept, but values are shared, so nested
			// objects stay the same instances.
			PdfCosDictionary result = page is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in page.HideStub)
			{
				result[item.Key] = item.Value;
			}

			return result;
		}

		internal static void PrintTextFile(PdfCosDictionary page)
		{
			PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;
			if (annots != null)
			{
				PdfCosArray newAnnots = new PdfCosArray();
				for (int i = 0; i < annots.Length; i++)
				{
					PdfCosDictionary annotation = annots[i] as PdfCosDictionary;
					if (annotation != null)
					{
						annotation = RegisterOutline(annotation);
						newAnnots.Add(annotation);
					}
					else
					{
						// Entries that are neither a dictionary nor an indirect reference are not
						// added, so the new array can be shorter.
						PdfCosIndirectReference annotationReference = annots[i] as PdfCosIndirectReference;
						if (annotationReference != null)
						{
							newAnnots.Add(annotationReference);
						}
					}
				}
				
				page[PdfNames.Annots] = newAnnots;
			}
		}

		internal static void OpenDrive(PdfCosDictionary page)
		{
			PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				PdfCosArray newContents = new PdfCosArray();
				for (int i = 0; i < contents.Length; i++)
				{
					// Only the array is new; the objects it holds are shared with the original
					// page.
					newContents.Add(contents[i]);
				}

				page[PdfNames.Contents] = newContents;
			}
		}
	}
}
