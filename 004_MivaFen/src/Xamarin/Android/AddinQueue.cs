/*
 * Gives a PDF composite font its glyph widths and metrics. The constructor reads them once from
 * the first entry of DescendantFonts. It fills the width map from DW and the W array. It builds
 * the font metrics from the FontDescriptor entries and FontBBox. Width lookups later come from
 * that map, and SelectForm turns text into an encoded byte string wrapped in parentheses. An
 * accessor reads the descriptor again and scales one of its values by the font size.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
namespace MivaFen.Xamarin.Android
{
    internal class AddinQueue : PdfFont
    {
        /// <summary>
        /// Width of each character code in 1/1000 units of the font size, filled only by
        /// LoadPackage from the W array.
        /// </summary>
        private Dictionary<int, int> charWidths;

        /// <summary>
        /// Width returned for any code that W does not list.
        /// </summary>
        private int defaultCharWidth;
        /// <summary>
        /// Sets cosFont before LoadPackage runs, because LoadPackage reads everything through
        /// CosFont.
        /// </summary>
        internal AddinQueue(PdfCosDictionary fontDictionary) : base()
        {
            cosFont = fontDictionary;
            charWidths = new Dictionary<int, int>();
            defaultCharWidth = 1000;
            LoadPackage();
        }
        internal override double ProcessXmlFile => ToggleColumn();
        internal override double ToggleDisk => Size;
        internal override bool SelectNode => false;
        /// <summary>
        /// Takes a descriptor value in 1/1000 units and scales it by the font size. It tries one
        /// entry, then a second, and uses 750 if both are missing or negative (-1 is the "absent"
        /// default). For example, with Size 12 and no descriptor, the result is 12 * 750 / 1000 =
        /// 9.
        /// </summary>
        private double ToggleColumn()
        {
            double d = 750d;
            PdfCosDictionary data = null;
            PdfCosArray array = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosDictionary dictionary = array != null ? array[0] as PdfCosDictionary : null;
            data = dictionary != null ? dictionary[PdfNames.FontDescriptor] as PdfCosDictionary : null;
            // A missing DescendantFonts array, descendant dictionary or FontDescriptor all fall
            // back to 750.
            if (data == null)
            {
                return Size * d / 1000d;
            }
            d = data.EditView(ReferenceFactory.SelectSymbol(66443), -1d);
            if (d < 0)
            {
                d = data.EditView(ReferenceFactory.SelectSymbol(66394), -1d);
                if (d < 0)
                {
                    d = 750d;
                }
            }
            return Size * d / 1000d;
        }
        /// <summary>
        /// Only the first descendant font is read. If the array or dictionary is missing, the
        /// default width stays at 1000 and fontMetrics is not set here.
        /// </summary>
        private void LoadPackage()
        {
            PdfCosDictionary data = null;
            PdfCosArray cosArray = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
            if (cosArray != null)
            {
                PdfCosDictionary dictionary = cosArray[0] as PdfCosDictionary;
                if (dictionary != null)
                {
                    defaultCharWidth = dictionary.EditDomain(PdfNames.DW, 1000);
                    PdfCosArray pdfCosArray = dictionary[PdfNames.W] as PdfCosArray;
                    if (pdfCosArray != null)
                    {
                        int length = pdfCosArray.Length;
                        int num = 0;
                        // W holds groups of two forms: "c [w1 w2 ...]" gives consecutive codes
                        // from c, and "cFirst cLast w" gives one width to a whole range. The loop
                        // needs at least two elements left to begin a group.
                        while (num + 1 < length)
                        {
                            int num2 = (int)pdfCosArray.GetElementAsNumber(num);
                            PdfCosObject value = pdfCosArray[num + 1];
                            PdfCosArray pdfCosArray2 = value as PdfCosArray;
                            int num3;
                            int num5;
                            // Array form, for example [10 [500 600]], gives code 10 a width of 500
                            // and code 11 a width of 600. The loop then moves past both elements.
                            if (pdfCosArray2 != null)
                            {
                                int length2 = pdfCosArray2.Length;
                                int num4 = 0;
                                for (; num4 < length2; num4++)
                                {
                                    num5 = (int)pdfCosArray2.GetElementAsNumber(num4);
                                    charWidths[num2 + num4] = num5;
                                }
                                num += 2;
                            }
                            else
                            {
                                // A range group with no width element ends the parse, and the
                                // partial group is ignored.
                                if (num + 2 >= length)
                                {
                                    break;
                                }
                                num3 = (int)pdfCosArray.GetElementAsNumber(num + 1);
                                num5 = (int)pdfCosArray.GetElementAsNumber(num + 2);
                                // The range is clamped to 0..char.MaxValue. For example, [20 30
                                // 250] sets codes 20 through 30 to 250, and a negative start
                                // begins at 0.
                                int first = num2 < 0 ? 0 : num2;
                                int last = num3 > (int)char.MaxValue ? (int)char.MaxValue : num3;
                                int num4;
                                for (num4 = first; num4 <= last; num4++)
                                {
                                    charWidths[num4] = num5;
                                }
                                num += 3;
                            }
                        }
                    }
                    data = dictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }
            if (data != null)
            {
                // The first character of the descriptor string is dropped before it is passed on
                // as the family name.
                string fontFamily = TeltanexLoader.ConnectStub(data.CleanAssembly(ReferenceFactory.SelectSymbol(66375), ReferenceFactory.SelectSymbol(131)).Substring(1));
                PdfCosArray pdfCosArray = data[PdfNames.FontBBox] as PdfCosArray;
                // A missing FontBBox is replaced by four zeros, so the metrics always get a box.
                if (pdfCosArray == null)
                {
                    pdfCosArray = new PdfCosArray(new double[4]);
                }
                double fontWeight = data.EditView(ReferenceFactory.SelectSymbol(66394), 0d);
                double fontLineSpacing = data.EditView(ReferenceFactory.SelectSymbol(66409), 0d);
                double descriptorValue3 = data.EditView(ReferenceFactory.SelectSymbol(66426), 0d);
                double fontDigitWidth = data.EditView(ReferenceFactory.SelectSymbol(66443), 0d);
                double descriptorValue5 = data.EditView(ReferenceFactory.SelectSymbol(66464), 0d);
                double descriptorValue6 = data.EditView(ReferenceFactory.SelectSymbol(66481), 0d);
                double fontStyle = data.EditView(ReferenceFactory.SelectSymbol(66494), 0d);
                double fontUnderlinePosition = data.EditView(ReferenceFactory.SelectSymbol(66507), 0d);
                double fontUnderlineThickness = data.EditView(ReferenceFactory.SelectSymbol(66526), 0d);
                fontMetrics = new PdfFontMetrics(fontFamily, fontWeight, fontLineSpacing, descriptorValue3, fontDigitWidth, descriptorValue5, descriptorValue6, fontStyle, fontUnderlinePosition, fontUnderlineThickness, pdfCosArray.SplitComponent());
            }
        }
        /// <summary>
        /// The buffer holds two bytes per character of the converted string, plus one byte at each
        /// end. Encoded bytes are written from offset 1. The ends are then set to ASCII '(' (40)
        /// and ')' (41), the PDF literal-string delimiters.
        /// </summary>
        internal override byte[] SelectForm(PdfEncoding encoding, string text, double[] widths, bool option)
        {
            string value = AllocateVector(text);
            var bytes = new byte[(value.Length * 2) + 2];
            var length = ProcessSettings.OpenContext.ProcessXmlFile(text, bytes, 1);
            bytes[0] = 40;
            bytes[bytes.Length - 1] = 41;
            return bytes;
        }
        /// <summary>
        /// Codes not listed in W fall back to DW, or to 1000 when DW is absent.
        /// </summary>
        public override double GetCharWidth(char charCode)
        {
            int num = defaultCharWidth;
            if (!charWidths.TryGetValue(charCode, out num))
            {
                return defaultCharWidth;
            }
            else
            {
                return num;
            }
        }
    }
}
