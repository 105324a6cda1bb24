/*
 * Supplies font metrics and a font object for fonts described by per-code width tables.
 * WindowToken extends PdfFontMetrics with a width dictionary, optional per-code vertical metrics,
 * and a default width that is halved for certain codes when the encoding is a StreamInvoker.
 * ClientTree wraps a font dictionary and reads DescendantFonts[0] once, at construction. That pass
 * fills its width table and builds a PdfFontMetrics from the font descriptor, and later width and
 * height queries are answered from that state. DeviceConverter is a base class with virtual
 * conversion hooks.
 */
namespace MivaFen.Xamarin.Android
{
    using System.Collections.Generic;
    using MivaFen.Core.Cos;
    using MivaFen.Core;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;

    internal class WindowToken : PdfFontMetrics
    {
        /// <summary>
        /// Width for each character code; codes missing here fall back to defaultWidth in
        /// EditNetwork.
        /// </summary>
        private Dictionary<int, double> widths;
        private Dictionary<int, double[]> verticalMetrics;
        /// <summary>
        /// Set only by the BatchBuildSelection setter, so it always tracks the current encoding.
        /// </summary>
        private bool useHalfWidths;
        private PdfEncoding encoding;
        private double defaultWidth;
        private double[] defaultVerticalMetrics;

        internal WindowToken(string fontName, double metric1, double metric2, double metric3, double metric4, double metric5, double metric6, double metric7, double metric8, double metric9, double[] fontBoundingBox)
        : base(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, fontBoundingBox)
        {
            widths = new Dictionary<int, double>();
            useHalfWidths = false;
            // Vertical metrics used for any code absent from verticalMetrics.
            defaultVerticalMetrics = new double[] { -1000, 500, 880 };
        }

        internal override bool ShowMenu
        {
            get
            {
                // True only once a vertical metrics table has been assigned through ResolveImage.
                return verticalMetrics != null;
            }
        }

        internal Dictionary<int, double> ConnectCommand
        {
            get
            {
                return widths;
            }
            set
            {
                widths = value;
            }
        }

        internal Dictionary<int, double[]> ResolveImage
        {
            get
            {
                return verticalMetrics;
            }
            set
            {
                verticalMetrics = value;
            }
        }

        internal PdfEncoding BatchBuildSelection
        {
            get
            {
                return encoding;
            }
            set
            {
                encoding = value;
                // Re-evaluated on every assignment; any encoding that is not a StreamInvoker turns
                // halving off.
                useHalfWidths = (encoding is StreamInvoker);
            }
        }

        internal double InsertProcess
        {
            get
            {
                return defaultWidth;
            }
            set
            {
                defaultWidth = value;
            }
        }

        internal double[] FormatDatabase
        {
            get
            {
                return defaultVerticalMetrics;
            }
            set
            {
                defaultVerticalMetrics = value;
            }
        }

        /// <summary>
        /// Explicit widths win. Otherwise the default is used and, under a StreamInvoker encoding,
        /// halved for codes below 128 or in 161–223. With a default of 1000, code 65 gives 500,
        /// code 200 gives 500 and code 300 gives 1000. The int cast truncates, so 500.7 becomes
        /// 500.
        /// </summary>
        internal override int EditNetwork(int code)
        {
            double width = 0;

            if (!widths.TryGetValue(code, out width))
            {
                width = defaultWidth;

                if (useHalfWidths)
                {
                    if (code < 128 ||
                        (code >= 161 && code <= 223))
                    {
                        width /= 2;
                    }
                }
            }

            return (int)width;
        }

        /// <summary>
        /// Reads the table assigned through ResolveImage. For unknown codes it returns the shared
        /// default array itself.
        /// </summary>
        internal override double[] ListServer(int code)
        {
            double[] metrics = null;

            if (!verticalMetrics.TryGetValue(code, out metrics))
            {
                metrics = defaultVerticalMetrics;
            }

            return metrics;
        }
    }

    /// <summary>
    /// Font backed by a COS font dictionary; its widths and metrics come from the first descendant
    /// font and its descriptor.
    /// </summary>
    internal class ClientTree : PdfFont
    {
        private Dictionary<int, int> widths;
        private int defaultWidth;

        internal ClientTree(PdfCosDictionary fontDictionary)
        {
            cosFont = fontDictionary;

            // The table and the 1000 default are set before CloseTemplate, which fills the table
            // and may replace the default.
            widths = new Dictionary<int, int>();

            defaultWidth = 1000;

            CloseTemplate();
        }

        internal override double AddAspect
        {
            get
            {
                double height = 750;

                PdfCosDictionary descriptor = null;

                PdfCosArray descendantFonts = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;

                PdfCosDictionary descendantFont = descendantFonts != null ? descendantFonts[0] as PdfCosDictionary : null;

                descriptor = descendantFont != null ? descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary : null;

                // The height comes from the descriptor key also used for metric4, then from the
                // key used for metric1, then falls back to 750. Missing keys and negative values
                // both count as absent. The result scales by Size/1000, so size 12 with 750 gives
                // 9.
                height = descriptor != null ? descriptor.ToggleDialog(TemplateToken.ListMethod(66127), -1) : -1;

                if (height < 0)
                {
                    height = descriptor != null ? descriptor.ToggleDialog(TemplateToken.ListMethod(66078), -1) : -1;

                    if (height < 0)
                    {
                        height = 750;
                    }
                }

                return (this.Size * height / 1000);
            }
        }

        internal override double ShowMenu
        {
            get
            {
                return Size;
            }
        }

        internal override bool EditNetwork
        {
            get
            {
                return false;
            }
        }

        private void CloseTemplate()
        {
            PdfCosDictionary descriptor = null;

            // Only element 0 of DescendantFonts is read. Without it the widths stay empty and no
            // metrics are built.
            PdfCosArray descendantFonts = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts != null)
            {
                PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;

                if (descendantFont != null)
                {
                    // The default width comes from DW through SearchDatabase, with 1000 as the
                    // fallback argument.
                    defaultWidth = descendantFont.SearchDatabase(PdfNames.DW, 1000);

                    PdfCosArray widthArray = descendantFont[PdfNames.W] as PdfCosArray;

                    if (widthArray != null)
                    {
                        int firstCode;
                        int width;
                        int code;
                        int lastCode;
                        int count;
                        int rangeCount;
                        PdfCosObject entry;
                        PdfCosArray rangeWidths = null;

                        count = widthArray.Length;

                        // W mixes two entry forms. A first code followed by an array assigns
                        // consecutive codes, while first, last, width assigns one width to a
                        // range. For example, [10 [500 600] 20 25 700] maps 10→500, 11→600 and
                        // 20–25→700. The index advances by 2 or 3 to match, and later entries
                        // overwrite earlier ones for the same code.
                        for (int index = 0; index < count; )
                        {
                            firstCode = (int)widthArray.GetElementAsNumber(index);

                            entry = widthArray[index + 1];

                            if ((rangeWidths = entry as PdfCosArray) != null)
                            {
                                rangeCount = rangeWidths.Length;

                                for (code = 0; code < rangeCount; code++)
                                {
                                    // Widths are truncated to int.
                                    width = (int)rangeWidths.GetElementAsNumber(code);

                                    this.widths[firstCode + code] = width;
                                }
                                index += 2;
                            }
                            else
                            {
                                lastCode = (int)widthArray.GetElementAsNumber(index + 1);
                                width = (int)widthArray.GetElementAsNumber(index + 2);

                                for (code = firstCode; code <= lastCode; code++)
                                {
                                    this.widths[code] = width;
                                }
                                index += 3;
                            }
                        }
                    }
                    descriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }

            if (descriptor != null)
            {
                // The descriptor's string value, with its first character removed, is passed to
                // TeltanexInvoker.CheckComponent to form the font name.
                string fontName = TeltanexInvoker.CheckComponent(descriptor.FreeAction(TemplateToken.ListMethod(66059), TemplateToken.ListMethod(131)).Substring(1));

                PdfCosArray boundingBox = descriptor[PdfNames.FontBBox] as PdfCosArray;

                // A missing bounding box becomes four zeros.
                if (boundingBox == null)
                {
                    boundingBox = new PdfCosArray(new double[4]);
                }

                double metric1 = descriptor.ToggleDialog(TemplateToken.ListMethod(66078), 0);

                double metric2 = descriptor.ToggleDialog(TemplateToken.ListMethod(66093), 0);

                double metric3 = descriptor.ToggleDialog(TemplateToken.ListMethod(66110), 0);

                double metric4 = descriptor.ToggleDialog(TemplateToken.ListMethod(66127), 0);

                double metric5 = descriptor.ToggleDialog(TemplateToken.ListMethod(66148), 0);

                double metric6 = descriptor.ToggleDialog(TemplateToken.ListMethod(66165), 0);

                double metric7 = descriptor.ToggleDialog(TemplateToken.ListMethod(66178), 0);

                double metric8 = descriptor.ToggleDialog(TemplateToken.ListMethod(66191), 0);

                double metric9 = descriptor.ToggleDialog(TemplateToken.ListMethod(66210), 0);

                // Fills the inherited fontMetrics only when a descriptor was found; every missing
                // metric defaults to 0.
                fontMetrics = new PdfFontMetrics(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, boundingBox.HideFile());
            }
        }

        internal override byte[] ListServer(PdfEncoding encoding, string text, double[] glyphWidths, bool flag)
        {
            // Reserves two bytes per character plus one leading and one trailing byte. The encoder
            // writes the text from offset 1, and the end bytes are set after it.
            byte[] result = new byte[(text.Length * 2) + 2];

            OptionsEditor.ResolveImage.AddAspect(text, result, 1);

            result[0] = 0x28;

            result[result.Length - 1] = 0x29;

            return result;
        }

        public override double GetCharWidth(char charCode)
        {
            int width = defaultWidth;

            // TryGetValue resets width to 0 on a miss, so the default has to be assigned again.
            if (!widths.TryGetValue(charCode, out width))
            {
                width = defaultWidth;
            }

            return width;
        }

    }

    /// <summary>
    /// Unless overridden, PublishDevice returns null and ListMethod returns int.MaxValue.
    /// </summary>
    internal class DeviceConverter
    {
        public DeviceConverter() { }

        internal virtual byte[] PublishDevice(byte[] data)
        {
            return null;
        }

        internal virtual int ListMethod(byte[] data)
        {
            return int.MaxValue;
        }
    }
}
