/*
 * Makes a shallow copy of a PDF page dictionary. The page's top-level entries go into a new
 * dictionary, then its Annots and Contents arrays are replaced with new arrays, so changing the
 * copy's lists leaves the source page's lists intact. CloneDictionary does not clone entry values
 * itself.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class PageCloner
	{
		public PageCloner()
		{
		}

		/// <summary>
		/// The page must be copied first so that the Annots and Contents replacements land on the
		/// copy and not on the source page.
		/// </summary>
		internal static PdfCosDictionary ClonePage(PdfCosDictionary page)
		{
			page = CloneDictionary(page);
			CloneAnnotations(page);
			CloneContents(page);
			return page;
		}

		internal static PdfCosDictionary CloneDictionary(PdfCosDictionary dictionary)
		{
			PdfCosDictionary copy;

			// Keeps the container subtype so the copy matches the source's kind.
			if (dictionary is PdfCosDictionaryContainer)
			{
				copy = new PdfCosDictionaryContainer();
			}
			else
			{
				copy = new PdfCosDictionary();
			}

			foreach (var entry in dictionary.OrderPane)
			{
				copy[entry.Key] = entry.Value;
			}

			return copy;
		}

		internal static void CloneAnnotations(PdfCosDictionary page)
		{
			// A missing or non-array Annots entry makes this method do nothing.
			var annotations = page[PdfNames.Annots] as PdfCosArray;

			if (annotations != null)
			{
				var newAnnotations = new PdfCosArray();

				for (int i = 0; i < annotations.Length; i++)
				{
					var annotation = annotations[i] as PdfCosDictionary;

					// Inline annotation dictionaries are copied, indirect references are kept as
					// they are, and elements of any other type are dropped from the new array.
					if (annotation != null)
					{
						annotation = CloneDictionary(annotation);
						newAnnotations.Add(annotation);
					}
					else
					{
						var reference = annotations[i] as PdfCosIndirectReference;

						if (reference != null)
						{
							newAnnotations.Add(reference);
						}
					}
				}

				page[PdfNames.Annots] = newAnnotations;
			}
		}

		internal static void CloneContents(PdfCosDictionary page)
		{
			var contents = page[PdfNames.Contents] as PdfCosArray;

			// A Contents entry that is not an array is left unchanged.
			if (contents != null)
			{
				var newContents = new PdfCosArray();

				for (int i = 0; i < contents.Length; i++)
				{
					newContents.Add(contents[i]);
				}

				page[PdfNames.Contents] = newContents;
			}
		}
	}
}
