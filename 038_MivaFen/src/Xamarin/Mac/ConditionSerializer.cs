using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

#if XAMARIN_MAC
using MivaFen.Xamarin.Mac;
#endif

namespace MivaFen.Xamarin.Mac
{
    internal class ConditionSerializer
    {
        #region Constructors and Destructors

        public ConditionSerializer()
        {
        }

        #endregion

        #region Methods

        internal static HashSet<PdfCosDictionary> SearchFunction(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            var result = new HashSet<PdfCosDictionary>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                InsertToolbox(document.Pages[i], includeEmbedded, includeNonEmbedded, result);
            }

            return result;
        }

        internal static HashSet<PdfCosDictionary> InsertToolbox(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> result)
        {
            PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;

            if (resources != null)
            {
                CollectFonts(resources, includeEmbedded, includeNonEmbedded, result);
            }

            return result;
        }

        private static void CollectFonts(PdfCosDictionary resourcesDictionary, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> result)
        {
            CollectFonts(resourcesDictionary, includeEmbedded, includeNonEmbedded, result, new HashSet<PdfCosDictionary>());
        }

        private static void CollectFonts(PdfCosDictionary resourcesDictionary, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> result, HashSet<PdfCosDictionary> visited)
        {
            if (!visited.Add(resourcesDictionary))
            {
                return;
            }

            PdfCosDictionary fonts = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;

            if (fonts != null)
            {
                foreach (string i in fonts.Keys)
                {
                    PdfCosDictionary font = fonts[i] as PdfCosDictionary;

                    if (font != null)
                    {
                        bool embedded = IsEmbedded(font);

                        if ((!embedded) && includeNonEmbedded)
                        {
                            bool unused = result.Add(font);
                        }

                        if (embedded && includeEmbedded)
                        {
                            bool unused = result.Add(font);
                        }
                    }
                }
            }

            PdfCosDictionary xObjects = resourcesDictionary[PdfNames.XObject] as PdfCosDictionary;

            if (xObjects != null)
            {
                foreach (string i in xObjects.Keys)
                {
                    PdfCosDictionary image = xObjects[i] as PdfCosDictionary;

                    if (image != null)
                    {
                        var resources = image[PdfNames.Resources] as PdfCosDictionary;

                        if (resources != null)
                        {
                            CollectFonts(resources, includeEmbedded, includeNonEmbedded, result, visited);
                        }
                    }
                }
            }
        }

        private static bool IsEmbedded(PdfCosDictionary font)
        {
            bool embedded = false;
            PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null)
            {
                PdfCosArray collection = font[PdfNames.DescendantFonts] as PdfCosArray;

                if (collection != null)
                {
                    font = collection[0] as PdfCosDictionary;

                    if (font != null)
                    {
                        fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (fontDescriptor != null)
            {
                embedded = (fontDescriptor[PdfNames.FontFile]!=null || fontDescriptor[PdfNames.FontFile2] != null || fontDescriptor[PdfNames.FontFile3] != null);
            }

            return embedded;
        }

        #endregion
    }
}
