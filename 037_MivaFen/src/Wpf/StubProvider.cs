/*
 * Builds a copy of a page dictionary that can be edited without changing the source's top-level
 * entries or its Annots and Contents arrays. PrintForm copies the dictionary with ShowStub, then
 * ConnectPath and SortImage put new Annots and Contents arrays on the copy.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class StubProvider
    {
        public StubProvider()
        { }

        internal static PdfCosDictionary PrintForm(PdfCosDictionary page)
        {
            page = ShowStub(page);
            ConnectPath(page);
            SortImage(page);

            return page;
        }
        internal static PdfCosDictionary ShowStub(PdfCosDictionary source)
        {
            // Keeps the source's kind, creating a PdfCosDictionaryContainer when the source is
            // one, then assigns each entry from FormatFunction into the new dictionary.
            PdfCosDictionary result = source is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

            foreach (var attribute in source.FormatFunction)
            {
                result[attribute.Key] = attribute.Value;
            }

            return result;
        }
        internal static void ConnectPath(PdfCosDictionary page)
        {
            // Inline annotation dictionaries are copied one level deep with ShowStub and indirect
            // references are kept as they are. Any other kind of entry is left out of the new
            // array.
            PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;
            if (annots != null)
            {
                PdfCosArray newAnnots = new PdfCosArray();
                int i = 0;

                while (i < annots.Length)
                {
                    PdfCosDictionary entry = annots[i] as PdfCosDictionary;
                    if (entry != null)
                    {
                        entry = ShowStub(entry);
                        newAnnots.Add(entry);
                    }
                    else
                    {
                        PdfCosIndirectReference reference = annots[i] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            newAnnots.Add(reference);
                        }
                    }

                    i++;
                }

                page[PdfNames.Annots] = newAnnots;
            }
        }
        internal static void SortImage(PdfCosDictionary page)
        {
            // Builds a new array holding the same elements. A Contents entry that is not an array
            // is left unchanged.
            PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                PdfCosArray newContents = new PdfCosArray();
                int i = 0;

                while (i < contents.Length)
                {
                    newContents.Add(contents[i]);
                    i++;
                }

                page[PdfNames.Contents] = newContents;
            }
        }
    }
}
