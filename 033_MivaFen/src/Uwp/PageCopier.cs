/*
 * Makes a shallow copy of a page dictionary whose Annots and Contents arrays are replaced by new
 * arrays. The copy can then change those arrays without altering the source page, while most
 * nested objects are still shared.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Creates shallow copies of page dictionaries, including their annotation and content arrays.
	/// </summary>
	class PageCopier
	{
		#region .ctor
		public PageCopier()
		{

		}
		#endregion

		#region internal methods
		internal static PdfCosDictionary CopyPage(PdfCosDictionary cosPage)
		{
			cosPage = CopyDictionary(cosPage);

			// The page is copied first so the new Annots and Contents arrays are written to the
			// copy and not to the source.
			CopyAnnotations(cosPage);

			CopyContents(cosPage);

			return cosPage;
		}
		#endregion

		#region private methods
		internal static PdfCosDictionary CopyDictionary(PdfCosDictionary source)
		{
			// The copy keeps the source's kind, container or plain dictionary.
			PdfCosDictionary copy = source is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in source.JoinResource)
			{
				// Values are shared by reference, so nested objects still belong to both
				// dictionaries.
				copy[item.Key] = item.Value;
			}

			return copy;
		}

		internal static void CopyAnnotations(PdfCosDictionary cosPage)
		{
			PdfCosArray cosAnnotations = cosPage[PdfNames.Annots] as PdfCosArray;

			if (cosAnnotations != null)
			{
				PdfCosArray annotations = new PdfCosArray();

				for (int i = 0; i < cosAnnotations.Length; i++)
				{
					PdfCosDictionary annotation = cosAnnotations[i] as PdfCosDictionary;

					if (annotation != null)
					{
						// Direct annotation dictionaries get their own shallow copy, indirect
						// references are kept as they are, and any other element is dropped.
						annotation = CopyDictionary(annotation);

						annotations.Add(annotation);
					}
					else
					{
						PdfCosIndirectReference annotationReference = cosAnnotations[i] as PdfCosIndirectReference;

						if (annotationReference != null)
						{
							annotations.Add(annotationReference);
						}
					}
				}

				cosPage[PdfNames.Annots] = annotations;
			}
		}

		internal static void CopyContents(PdfCosDictionary cosPage)
		{
			PdfCosArray cosContents = cosPage[PdfNames.Contents] as PdfCosArray;

			// Contents given as a single stream rather than an array stays shared with the source.
			if (cosContents != null)
			{
				PdfCosArray contents = new PdfCosArray();

				for (int i = 0; i < cosContents.Length; i++)
				{
					contents.Add(cosContents[i]);
				}

				cosPage[PdfNames.Contents] = contents;
			}
		}
		#endregion
	}
}
