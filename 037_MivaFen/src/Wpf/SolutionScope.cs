/*
 * Represents one of the built-in faces as a PDF composite font. CleanPath turns a face number into
 * a Type0 font dictionary with a single CIDFontType2 descendant, filled from the
 * DockingPaneSettings tables. ListBitmap then reads that dictionary's font descriptor back to
 * build the font metrics. Glyph widths are fixed at 500 units for codes below 256 and 1000
 * otherwise, and the line-fitting, TJ-building and justification methods all measure with those
 * widths scaled by Size. Text is written as two-byte big-endian hex codes inside TJ arrays, with
 * numeric adjustments inserted between runs for explicit glyph positions or widened spaces.
 */
using System;
using System.Linq;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using System.Globalization;

namespace MivaFen.Wpf
{
    internal class SolutionScope : PdfFont
    {

        /// <summary>
        /// Face number, used both directly and divided by four as an index into the
        /// DockingPaneSettings tables.
        /// </summary>
        private XmlFileFactory generator;

        /// <summary>
        /// Face values sit 100 above the matching XmlFileFactory values, so 100 is subtracted. The
        /// dictionary must be built before ListBitmap, because ListBitmap reads it.
        /// </summary>
        internal SolutionScope(PdfStandardFontFace generator, double currentManager)
        {
            int parentAddress = (int)generator;
            this.generator = (XmlFileFactory)(parentAddress - 100);
            this.Size = currentManager;
            this.cosFont = this.CleanPath();
            this.ListBitmap();
        }

        internal SolutionScope(XmlFileFactory generator, double currentManager)
        {
            this.generator = generator;
            this.Size = currentManager;
            this.cosFont = this.CleanPath();
            this.ListBitmap();
        }

        /// <summary>
        /// Wraps an existing font dictionary. The face number keeps its default value and this
        /// constructor does not set Size, so the metrics come only from the supplied dictionary.
        /// </summary>
        internal SolutionScope(PdfCosDictionary generator)
        {
            this.cosFont = generator;
            this.ListBitmap();
        }

        internal XmlFileFactory ClearPane
        {
            get
            {
                return generator;
            }
            set
            {
                // Assigning the current face again keeps the existing dictionary object. A
                // different face rebuilds the dictionary, but this setter does not rebuild
                // fontMetrics.
                if (value != generator)
                {
                    generator = value;
                    cosFont = CleanPath();
                }
            }
        }

        public override double GetCharWidth(char charCode)
        {
            return this.EditSolution(charCode);
        }

        /// <summary>
        /// Widths are in thousandths of the font size. Codes 0 to 255 count as 500 and all others
        /// as 1000, the same values that CleanPath writes as MissingWidth and DW.
        /// </summary>
        internal double EditSolution(char generator)
        {
            if (generator < 256) {
                return 500;
            }
            return 1000;
        }

        /// <summary>
        /// Builds the nested dictionaries from the inside out: the descriptor, then CIDSystemInfo,
        /// then the descendant CID font, then the Type0 font. The Type0 font holds the descendant
        /// in a one-item DescendantFonts array, which is the shape ListBitmap navigates.
        /// </summary>
        private PdfCosDictionaryContainer CleanPath()
        {
            int generator = (int)this.generator;
            // Row index shared by all eight-row tables. Face 9, for example, maps to row 2.
            int destinationControl = generator / 4;

            PdfCosDictionary caption = new PdfCosDictionary();
            caption[PdfNames.Panose] = new PdfCosString(DockingPaneSettings.currentManager[destinationControl][3]);

            PdfCosDictionaryContainer urlList = new PdfCosDictionaryContainer();
            urlList[PdfNames.Type] = PdfNames.FontDescriptor;
            urlList[PdfNames.FontName] = new PdfCosName(DockingPaneSettings.generator[generator]);
            urlList[PdfNames.Flags] = new PdfCosNumber(DockingPaneSettings.childName[destinationControl]);
            urlList[PdfNames.FontBBox] = new ServerInvoker(DockingPaneSettings.keywordsHandle[destinationControl]);
            urlList[PdfNames.ItalicAngle] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][0]);
            urlList[PdfNames.Ascent] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][1]);
            urlList[PdfNames.Descent] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][2]);
            urlList[PdfNames.Leading] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][3]);
            urlList[PdfNames.CapHeight] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][4]);
            urlList[PdfNames.XHeight] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][5]);
            urlList[PdfNames.StemV] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][6]);
            urlList[PdfNames.StemH] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][7]);
            urlList[PdfNames.AvgWidth] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][8]);
            urlList[PdfNames.MaxWidth] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][9]);
            urlList[PdfNames.MissingWidth] = new PdfCosNumber(DockingPaneSettings.rootGenerator[destinationControl][10]);
            urlList[PdfNames.Style] = caption;

            PdfCosDictionary parentWrapper = new PdfCosDictionary();
            parentWrapper[PdfNames.Registry] = new PdfCosString(DockingPaneSettings.currentManager[destinationControl][0]);
            parentWrapper[PdfNames.Ordering] = new PdfCosString(DockingPaneSettings.currentManager[destinationControl][1]);
            parentWrapper[PdfNames.Supplement] = new ServerInvoker(DockingPaneSettings.currentManager[destinationControl][2]);

            PdfCosDictionaryContainer colorList = new PdfCosDictionaryContainer();
            colorList[PdfNames.Type] = PdfNames.Font;
            colorList[PdfNames.Subtype] = PdfNames.CIDFontType2;
            colorList[PdfNames.BaseFont] = new PdfCosName(DockingPaneSettings.generator[generator]);
            colorList[PdfNames.CIDSystemInfo] = parentWrapper;
            colorList[PdfNames.FontDescriptor] = urlList;
            // W receives the row's raw text, and DW sets 1000 as the default width for codes not
            // covered by W.
            colorList[PdfNames.W] = new ServerInvoker(DockingPaneSettings.syncObjectLength[destinationControl]);
            colorList[PdfNames.DW] = new PdfCosNumber(1000);

            PdfCosDictionaryContainer weekToControl = new PdfCosDictionaryContainer()
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type0,
                [PdfNames.Encoding] = new PdfCosName(DockingPaneSettings.parentAddress[destinationControl]),
                [PdfNames.BaseFont] = new PdfCosName(DockingPaneSettings.generator[generator])
            };

            PdfCosArray parentAddress = new PdfCosArray();
            parentAddress.Add(colorList);
            weekToControl[PdfNames.DescendantFonts] = parentAddress;

            return weekToControl;
        }

        private void ListBitmap()
        {
            // Requires DescendantFonts[0] to be a dictionary whose FontDescriptor entry is also a
            // dictionary, as CleanPath builds it.
            PdfCosDictionary urlList = (((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary);
            // The FontName value has its first character dropped before it is passed to
            // TemplateHelper.RegisterSymbol.
            string editParent = TemplateHelper.RegisterSymbol(urlList.Change("FontName", "").Substring(1));

            // FontBBox may be a real array. It may also be a ServerInvoker holding text such as "0
            // -136 1000 880", as CleanPath writes it. That text is used only when splitting it
            // yields exactly four tokens.
            PdfCosArray schemaInstance = (urlList[PdfNames.FontBBox] as PdfCosArray);
            if (schemaInstance == null)
            {
                ServerInvoker networkFeature = (urlList[PdfNames.FontBBox] as ServerInvoker);
                if (networkFeature != null)
                {
                    string[] currentManager = networkFeature.NavigateSymbol.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    if (currentManager.Length == 4)
                    {
                        schemaInstance = new PdfCosArray();
                        double parentAddress = 0;
                        for (int syncObjectLength = 0; syncObjectLength < currentManager.Length; syncObjectLength++)
                        {
                            // A token that fails to parse contributes 0, because TryParse sets its
                            // out value to 0 on failure. Invariant culture keeps '.' as the
                            // decimal separator.
                            double.TryParse(currentManager[syncObjectLength], NumberStyles.Float, CultureInfo.InvariantCulture, out parentAddress);
                            schemaInstance.Add(new PdfCosNumber(parentAddress));
                        }
                    }
                }
            }
            // When neither form yields a box, a 0 0 1000 1000 box is used.
            if (schemaInstance == null)
            {
                schemaInstance = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
            }

            // Each metric is read by key with 0 as the fallback. Leading and MissingWidth are not
            // passed into the metrics.
            double isIndividual = urlList.CopyAssembly("Ascent", 0);
            double trayCell = urlList.CopyAssembly("Descent", 0);
            double pathStartLocation = urlList.CopyAssembly("CapHeight", 0);
            double pathEndLocation = urlList.CopyAssembly("XHeight", 0);
            double stepDistance = urlList.CopyAssembly("ItalicAngle", 0);
            double timeLength = urlList.CopyAssembly("StemV", 0);
            double stepCrepWave = urlList.CopyAssembly("StemH", 0);
            double feedbackGiven = urlList.CopyAssembly("AvgWidth", 0);
            double usedSchema = urlList.CopyAssembly("MaxWidth", 0);

            this.fontMetrics = new PdfFontMetrics(editParent, isIndividual, trayCell, pathStartLocation, pathEndLocation, stepDistance, timeLength, stepCrepWave, feedbackGiven, usedSchema, schemaInstance.SelectNetwork());
        }

        /// <summary>
        /// Cap height in text units: Size times the row's CapHeight, divided by 1000. At Size 10
        /// with CapHeight 880, this gives 8.8.
        /// </summary>
        internal override double ConnectFile
        {
            get
            {
                int emptyMethod = (int)generator / 4;
                return this.Size * DockingPaneSettings.rootGenerator[emptyMethod][4] / 1000;
            }
        }

        /// <summary>
        /// Returns the font size unchanged.
        /// </summary>
        internal override double HideWindow
        {
            get
            {
                return this.Size;
            }
        }

        internal override bool NavigateBuilder
        {
            get { return false; }
        }

        /// <summary>
        /// Walks the text, adding each character's width scaled by Size. It stops when the next
        /// character would overflow width or when a CR or LF is reached, and returns how many
        /// characters the line takes.
        /// </summary>
        protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
        {
            int io = text.Length;
            int structTree = 0;
            int pageCount = 0;
            int lastSpace = 0;
            int lastNewLine = -1;
            double textSize = 0d;
            int layoutMerits = 0;
            char[] painterUpdate = new char[] { ' ', '\r', '\n' };
            while (structTree < io)
            {
                pageCount = structTree;
                if (text[structTree] == ' ')
                {
                    lastSpace = structTree;
                }
                if (text[structTree] == '\r' || text[structTree] == '\n')
                {
                    lastNewLine = structTree;
                    break;
                }
                // The width test comes after the newline test, so a newline is consumed even when
                // the line is already full.
                double calculatedBounds = GetCharWidth(text[structTree]) * this.Size / 1000;
                if (textSize + calculatedBounds > width)
                {
                    break;
                }
                textSize = textSize + calculatedBounds;
                structTree++;
            }
            if (lastNewLine == structTree)
            {
                // Stopped on a newline, so the newline is included. For "ab\ncd", this returns 3.
                layoutMerits = lastNewLine + 1;
            }
            else if (pageCount == structTree || structTree == io)
            {
                // Reached on a width overflow, where the stop index equals the index being tested,
                // or at the end of the text. It returns the count of characters that fit. With
                // Size 10 and width 12, "abc" adds 5 and 5, then 'c' would reach 15, so 2 is
                // returned. Empty text returns 0.
                layoutMerits = structTree;
            }
            else if (pageCount == 0)
            {
                if (lastSpace == 0)
                {
                    int pageEnabled = text.IndexOfAny(painterUpdate, lastSpace);
                    if (pageEnabled == -1)
                    {
                        layoutMerits = text.Length;
                    }
                    else
                    {
                        layoutMerits = pageEnabled + 1;
                    }
                }
                else
                {
                    layoutMerits = lastSpace + 1;
                }
            }
            else
            {
                layoutMerits = pageCount + 1;
            }
            return layoutMerits;
        }

        /// <summary>
        /// With no positions, the whole string is one hex run. Otherwise parentAddress holds one x
        /// position per character. The gap between each position and the previous position plus the
        /// previous character's width becomes a TJ adjustment.
        /// </summary>
        internal override byte[] ReduceControl(PdfEncoding generator, string currentManager, double[] parentAddress, bool syncObjectLength)
        {
            if (parentAddress == null || parentAddress.Length == 0)
            {
                StringBuilder childName = new StringBuilder("[<");
                for (int keywordsHandle = 0; keywordsHandle < currentManager.Length; keywordsHandle++)
                {
                    int networkOutline = currentManager[keywordsHandle];
                    // Each char becomes four hex digits, high byte first, so 'A' is written 0041.
                    childName.AppendFormat(CultureInfo.InvariantCulture, "{0:x2}{1:x2}", (networkOutline & 0xff00) >> 8, networkOutline & 0xff);
                }
                childName.Append(">]TJ");
                // The finished operator text is turned into bytes by the encoding passed in.
                return generator.ConnectFile(childName.ToString());
            }
            else
            {
                StringBuilder rootGenerator = new StringBuilder();
                rootGenerator.Append("[<");
                double nodeInstance = parentAddress[0];
                double wrapperCount = 0;
                for (int syncObjectList = 0; syncObjectList < currentManager.Length; syncObjectList++)
                {
                    // Characters beyond the end of the positions array get no adjustment and
                    // continue the current hex run.
                    if (syncObjectList > 0 && syncObjectList < parentAddress.Length)
                    {
                        wrapperCount = Size * GetCharWidth(currentManager[syncObjectList - 1]) / 1000;
                        double num = parentAddress[syncObjectList];
                        if (double.IsNaN(num))
                        {
                            /* if glyph is missing use width of prev char */
                            num = nodeInstance + wrapperCount;
                        }
                        else
                        {
                            rootGenerator.Append(">");
                            // Converts the surplus distance to thousandths of the font size and
                            // negates it to match TJ's sign convention. At Size 10, with previous
                            // x 0, previous width 500 (5 units) and current x 6, the offset is
                            // -100.
                            double offset = -((num - nodeInstance - wrapperCount) * 1000 / Size);
                            rootGenerator.AppendFormat(CultureInfo.InvariantCulture, @"{0} <", offset);
                        }
                        // The next gap is measured from this position, whether it is real or
                        // estimated.
                        nodeInstance = num;
                    }
                    int number = currentManager[syncObjectList];
                    rootGenerator.AppendFormat(CultureInfo.InvariantCulture, "{0:x2}{1:x2}", (number & 0xff00) >> 8, number & 0xff);
                }
                rootGenerator.Append(">]TJ");
                return generator.ConnectFile(rootGenerator.ToString());
            }
        }

        /// <summary>
        /// Justifies the string to the target width currentManager. The missing width is spread
        /// evenly over the spaces as a TJ adjustment emitted just before each space glyph.
        /// </summary>
        internal override byte[] ClosePage(string generator, double currentManager, bool parentAddress)
        {
            int syncObjectLength = 0;
            for (int childName = 0; childName < generator.Length; childName++)
            {
                if (generator[childName] == ' ')
                {
                    syncObjectLength++;
                }
            }
            string keywordsHandle = "";
            if (syncObjectLength > 0)
            {
                // Example: target 100, SelectVector result 90, two spaces and Size 10 give -1000 *
                // 10 / 2 / 10 = -500 per space. With no spaces, the string is written with no
                // adjustments.
                double ctm = -1000 * (currentManager - SelectVector(generator)) / syncObjectLength / this.Size;
                keywordsHandle = string.Format(CultureInfo.InvariantCulture, ">{0}<", ctm);
            }

            StringBuilder networkOutline = new StringBuilder("[<");
            for (int rootGenerator = 0; rootGenerator < generator.Length; rootGenerator++)
            {
                if (generator[rootGenerator] == ' ')
                {
                    networkOutline.Append(keywordsHandle);
                }

                int number = generator[rootGenerator];
                networkOutline.AppendFormat(CultureInfo.InvariantCulture, "{0:x2}{1:x2}", (number & 0xff00) >> 8, number & 0xff);
            }
            networkOutline.Append(">]TJ");
            // Encodes with ViewLoader.EditSolution rather than with an encoding supplied by the
            // caller.
            return ViewLoader.EditSolution.ConnectFile(networkOutline.ToString());
        }
    }
}
