/*
 * Presents a composite PDF font as a PdfFont, taking its widths and descriptor from the first
 * entry of the font dictionary's /DescendantFonts. The constructor stores the dictionary and then
 * runs LoadMetrics. LoadMetrics fills a code-to-width table from /DW and /W and builds fontMetrics
 * from the font descriptor. GetCharWidth and AttachNode answer later from that state. FindBuilder
 * packs text into a byte buffer and does not use its encoding, widths or kerning arguments.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    internal class AspectLoader:PdfFont
    {
        /// <summary>
        /// Widths keyed by character code and filled only by LoadMetrics. Codes missing here fall
        /// back to defaultCharWidth.
        /// </summary>
        private Dictionary<int, int> charWidths;
        /// <summary>
        /// Width for codes not in the table. It is 1000 until LoadMetrics replaces it with the
        /// descendant font's /DW, which also defaults to 1000.
        /// </summary>
        private int defaultCharWidth;

        internal AspectLoader(PdfCosDictionary fontDictionary)
            :base()
        {
            cosFont = fontDictionary;
            charWidths = new Dictionary<int,int>();
            defaultCharWidth = 1000;
            // Must run after cosFont is assigned, because LoadMetrics reads everything through
            // CosFont.
            LoadMetrics();
        }

        internal override double AttachNode
        {
            get
            {
                // Tries /CapHeight, then /Ascent, then 750, treating a negative result as absent.
                // The chosen height is in thousandths and is scaled by Size, so a CapHeight of 700
                // at size 12 gives 12 * 700 / 1000 = 8.4.
                double height = 750.0;
                PdfCosDictionary descriptor = null;
                // Expects /DescendantFonts to hold a dictionary whose /FontDescriptor is a
                // dictionary; each cast result is used directly.
                descriptor = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
                height = descriptor.UnregisterTeltanex("/CapHeight", -1.0);
                if (height < 0.0)
                {
                    height = descriptor.UnregisterTeltanex("/Ascent", -1.0);
                    if (height < 0.0)
                    {
                        height = 750.0;
                    }
                }
                return Size * height / 1000.0;
            }
        }

        internal override double CheckIcon
        {
            get
            {
                return Size;
            }
        }

        internal override bool OpenResource
        {
            get
            {
                return false;
            }
        }

        private void LoadMetrics()
        {
            PdfCosDictionary descriptor = null;
            PdfCosArray descendantFonts = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts != null)
            {
                PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
                if (descendantFont != null)
                {
                    defaultCharWidth = descendantFont.BatchBuildProcess(PdfNames.DW,1000);
                    PdfCosArray widthsArray = descendantFont[PdfNames.W] as PdfCosArray;
                    if (widthsArray != null)
                    {
                        int firstCode, lastCode, width, code, count, rangeCount;
                        PdfCosArray rangeWidths = null;
                        count = widthsArray.Length;
                        // The /W array mixes two forms, and position advances by 2 or 3 depending
                        // on the form found there. One form is a code followed by an array of
                        // widths for consecutive codes; the other is a first code, a last code and
                        // one shared width.
                        for (int position = 0; position < count; )
                        {
                            firstCode = (int)widthsArray.GetElementAsNumber(position);
                            rangeWidths = widthsArray[position + 1] as PdfCosArray;
                            // Array form: [10 [500 600]] sets code 10 to 500 and code 11 to 600.
                            // Codes in this form are not clamped.
                            if (rangeWidths != null)
                            {
                                rangeCount = rangeWidths.Length;
                                for (code = 0; code < rangeCount; code++)
                                {
                                    width = (int)rangeWidths.GetElementAsNumber(code);
                                    // Assigning through the indexer lets a later entry overwrite
                                    // an earlier width for the same code.
                                    charWidths[firstCode + code] = width;
                                }
                                position += 2;
                            }
                            else
                            {
                                lastCode = (int)widthsArray.GetElementAsNumber(position + 1);
                                width = (int)widthsArray.GetElementAsNumber(position + 2);
                                // Range form: [20 25 300] gives codes 20 through 25 the width 300.
                                // The range is clipped to 0..char.MaxValue, so an inverted or
                                // fully out-of-range pair sets nothing.
                                int startCode = System.Math.Max(firstCode, 0);
                                int endCode = System.Math.Min(lastCode, (int)char.MaxValue);
                                for (code = startCode; code <= endCode; code++)
                                {
                                    charWidths[code] = width;
                                }
                                position += 3;
                            }
                        }
                    }
                    // fontMetrics is built only when the first descendant font carries a
                    // /FontDescriptor dictionary; otherwise it keeps its earlier value.
                    descriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }
            if (descriptor != null)
            {
                // The /FontName value, or "/" when the key is missing, loses its first character
                // before it is passed to VectorDictionary.AllocateTreeNode.
                string fontName = VectorDictionary.AllocateTreeNode(descriptor.ReplaceEmulator("/FontName", "/").Substring(1));
                PdfCosArray boundingBox = descriptor[PdfNames.FontBBox] as PdfCosArray;
                if (boundingBox == null)
                {
                    // A missing /FontBBox becomes four zeros, so the metrics always receive a
                    // four-element box.
                    boundingBox = new PdfCosArray(new double[4]);
                }
                // Any metric missing from the descriptor is passed on as 0.
                double ascent = descriptor.UnregisterTeltanex("/Ascent", 0.0);
                double descent = descriptor.UnregisterTeltanex("/Descent", 0.0);
                double leading = descriptor.UnregisterTeltanex("/Leading", 0.0);
                double capHeight = descriptor.UnregisterTeltanex("/CapHeight", 0.0);
                double xHeight = descriptor.UnregisterTeltanex("/XHeight", 0.0);
                double stemV = descriptor.UnregisterTeltanex("/StemV", 0.0);
                double stemH = descriptor.UnregisterTeltanex("/StemH", 0.0);
                double averageWidth = descriptor.UnregisterTeltanex("/AvgWidth", 0.0);
                double maxWidth = descriptor.UnregisterTeltanex("/MaxWidth", 0.0);
                fontMetrics = new PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boundingBox.CloneStub());
            }
        }

        internal override byte[] FindBuilder(PdfEncoding encoding, string text, double[] widths, bool useKerning)
        {
            // The buffer has room for two bytes per element of DetachProcess(text), plus one byte
            // at each end. ProcessSelection writes from index 1, which leaves the end bytes free
            // for 40 and 41.
            byte[] encoded = new byte[DetachProcess(text).Length * 2 + 2];
            TextFileToken.OpenResource.ProcessSelection(text, encoded, 1);
            encoded[0] = 40;
            encoded[encoded.Length - 1] = 41;
            return encoded;
        }

        public override double GetCharWidth(char charCode)
        {
            int width = defaultCharWidth;
            // TryGetValue sets width to 0 when the code is missing, so the default is assigned
            // again below. The char is looked up by its int value.
            if (!charWidths.TryGetValue(charCode, out width))
            {
                width = defaultCharWidth;
            }
            return width;
        }

    }
}
