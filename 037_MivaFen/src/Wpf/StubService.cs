/*
 * Reads the widths and metrics of a composite font from an existing PDF font dictionary. The
 * constructor stores the dictionary and calls InitMetrics, which takes the first descendant font,
 * reads its default width (DW) and expands its W array into a per-code width map, then builds
 * PdfFontMetrics from that font's descriptor. GetCharWidth looks codes up in the map and falls
 * back to the default width. DetachDomain and SortBuilder read the dictionary and the text again
 * on each call instead of using the cached values.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
    internal class StubService : PdfFont
    {
        /// <summary>
        /// Keys are character codes and values are widths, filled only by InitMetrics from the W
        /// array.
        /// </summary>
        private Dictionary<int, int> charWidths;
        private int defaultWidth;

        internal StubService(PdfCosDictionary cosFont)
        {
            this.cosFont = cosFont;
            this.charWidths = new Dictionary<int, int>();
            // Stays 1000 when there is no descendant font, because only that branch of InitMetrics
            // overwrites it.
            this.defaultWidth = 1000;

            // Must run after charWidths is created, since InitMetrics writes into it.
            this.InitMetrics();
        }

        #region Methods

        private void InitMetrics()
        {
            PdfCosDictionary cosFontDescriptor = null;

            PdfCosArray cosDescendantFonts = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
            if (cosDescendantFonts != null)
            {
                // Only the first descendant font is read; any further elements are ignored.
                PdfCosDictionary cosCidFont = cosDescendantFonts[0] as PdfCosDictionary;
                if (cosCidFont != null)
                {
                    this.defaultWidth = cosCidFont.OpenPlugin(PdfNames.DW, 1000);

                    PdfCosArray w = cosCidFont[PdfNames.W] as PdfCosArray;
                    if (w != null)
                    {
                        PdfCosArray cosWidths = null;
                        int count = w.Length;
                        int index = 0;

                        // The W array mixes two forms: "start [w1 w2 ...]" gives consecutive codes
                        // their own widths and uses two elements, while "first last w" gives one
                        // width to a range and uses three. Example: [10 [500 600] 20 22 700] maps
                        // 10→500, 11→600 and 20, 21, 22→700.
                        while (index < count)
                        {
                            int s = (int)w.GetElementAsNumber(index);
                            cosWidths = w[index + 1] as PdfCosArray;
                            int i, len;
                            int width;

                            if (cosWidths != null)
                            {
                                len = cosWidths.Length;
                                for (i = 0; i < len; i++)
                                {
                                    width = (int)cosWidths.GetElementAsNumber(i);
                                    // Indexer assignment lets a later W entry overwrite an earlier
                                    // width for the same code.
                                    this.charWidths[s + i] = width;
                                }

                                index = index + 2;
                            }
                            else
                            {
                                int e = (int)w.GetElementAsNumber(index + 1);
                                width = (int)w.GetElementAsNumber(index + 2);
                                // The range is clamped to 0..65535, the range of char codes.
                                // Example: "-5 3 400" fills only codes 0 to 3.
                                int first = Math.Max(s, 0);
                                int last = Math.Min(e, (int)char.MaxValue);
                                for (i = first; i <= last; i++)
                                {
                                    this.charWidths[i] = width;
                                }

                                index = index + 3;
                            }
                        }
                    }

                    // The descriptor is read only through the descendant font, so without one
                    // fontMetrics is not set here.
                    cosFontDescriptor = cosCidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }

            if (cosFontDescriptor != null)
            {
                // The family name is a string entry of the descriptor read through ListMemory with
                // its second argument as fallback; its first character is dropped before
                // ProcessConverter.CloneXmlFile converts it.
                string fontFamily = ProcessConverter.CloneXmlFile(cosFontDescriptor.ListMemory(AssemblyDesigner.ViewDomain(69223), AssemblyDesigner.ViewDomain(202)).Substring(1));

                PdfCosArray fontBBox = cosFontDescriptor[PdfNames.FontBBox] as PdfCosArray;
                if (fontBBox == null)
                {
                    // A missing bounding box becomes four zeros.
                    fontBBox = new PdfCosArray(new double[4]);
                }

                // Nine numeric descriptor entries, each 0 when missing, are passed positionally,
                // so their order must match the PdfFontMetrics constructor.
                double c = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69242), 0);
                double d = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69257), 0);
                double e = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69274), 0);
                double f = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69291), 0);
                double g = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69312), 0);
                double h = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69329), 0);
                double i = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69342), 0);
                double j = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69355), 0);
                double k = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69374), 0);

                this.fontMetrics = new PdfFontMetrics(fontFamily, c, d, e, f, g, h, i, j, k, fontBBox.CleanStore());
            }
        }

        #endregion //Methods

        #region PdfFontInternal

        /// <summary>
        /// Needs DescendantFonts[0] to be a dictionary with a FontDescriptor, since the chained
        /// casts are not checked. A negative value, including the -1 default for a missing key,
        /// falls back to a second entry and then to 750. The result is scaled by Size / 1000: Size
        /// 12 and value 700 give 8.4.
        /// </summary>
        internal override double DetachDomain
        {
            get
            {
                double value = 750;

                PdfCosDictionary cosFontDescriptor = null;
                cosFontDescriptor = ((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
                value = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69291), -1);
                if (value < 0)
                {
                    value = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69242), -1);
                    if (value < 0)
                    {
                        value = 750;
                    }
                }

                return this.Size * value / 1000d;
            }
        }

        internal override double ExitLine
        {
            get { return this.Size; }
        }

        internal override bool ExtractPath
        {
            get { return false; }
        }

        /// <summary>
        /// The buffer holds two bytes per element of AddToolbar(text) plus one byte at each end.
        /// The text is written from offset 1, and the two end bytes are set afterwards so they
        /// frame it.
        /// </summary>
        internal override byte[] SortBuilder(PdfEncoding encoding, string text, double[] charSpaces, bool withSpaces)
        {
            // setup the required number of bytes for dest
            byte[] dest = new byte[AddToolbar(text).Length * 2 + 2];

            // add text to dest
            int num = DeviceDictionary.TestCommand.DetachDomain(text, dest, 1);

            dest[0] = 40;
            dest[dest.Length - 1] = 41;

            return dest;
        }

        /// <summary>
        /// TryGetValue sets result to 0 on a miss, so the default width has to be assigned again.
        /// Example: with DW 1000, a code absent from W returns 1000.
        /// </summary>
        public override double GetCharWidth(char charCode)
        {
            int result = this.defaultWidth;
            if (!this.charWidths.TryGetValue(charCode, out result))
            {
                result = this.defaultWidth;
            }
            return result;
        }

        #endregion PdfFontInternal
    }
}
