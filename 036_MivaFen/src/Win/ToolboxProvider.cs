/*
 * Produces a copy of a page dictionary that can be changed without touching the original:
 * QuotePackage shallow-copies the page, then gives the copy its own Annots and Contents arrays.
 * Copies are shallow, so every other value is still shared with the source.
 */
using MivaFen.Core;
using System.Collections.Generic;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class ToolboxProvider
    {
        public ToolboxProvider()
        {
        }

        internal static PdfCosDictionary QuotePackage(PdfCosDictionary page)
        {
            // Copying first makes the two calls below replace arrays on the copy, not on the
            // caller's page.
            page = OpenNode(page);

            LoadAspect(page);
            UpdatePage(page);

            return page;
        }

        internal static PdfCosDictionary OpenNode(PdfCosDictionary source)
        {
            // The copy keeps the source's container type; entries are copied by reference, not
            // cloned.
            PdfCosDictionary copy = ((source is PdfCosDictionaryContainer) ? new PdfCosDictionaryContainer() : new PdfCosDictionary());

            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in source.HideAspect)
            {
                copy[entry.Key] = entry.Value;
            }

            return copy;
        }

        internal static void LoadAspect(PdfCosDictionary page)
        {
            PdfCosArray annotations = page[PdfNames.Annots] as PdfCosArray;

            if (annotations != null)
            {
				PdfCosArray newAnnotations = new PdfCosArray();

				for (int i = 0; i < annotations.Length; i++)
				{
					PdfCosDictionary annotation = annotations[i] as PdfCosDictionary;

					// Direct annotation dictionaries are copied one level deep and indirect
					// references are kept as they are; any other element is dropped from the new
					// array.
					if (annotation != null)
					{
						annotation = OpenNode(annotation);
						newAnnotations.Add(annotation);
					}
					else
					{
						PdfCosIndirectReference reference = annotations[i] as PdfCosIndirectReference;
						if (reference != null)
						{
							newAnnotations.Add(reference);
						}
					}
				}

                page[PdfNames.Annots] = newAnnotations;
            }
        }

        internal static void UpdatePage(PdfCosDictionary page)
        {
            // Only an array-valued Contents is rebuilt; a single stream or a missing entry is left
            // unchanged. The new array holds the same element objects.
            PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;

            if (contents != null)
            {
                PdfCosArray newContents = new PdfCosArray();

                for (int i = 0; i < contents.Length; i++)
                {
                    newContents.Add(contents[i]);
                }

                page[PdfNames.Contents] = newContents;
            }
        }
    }
}
