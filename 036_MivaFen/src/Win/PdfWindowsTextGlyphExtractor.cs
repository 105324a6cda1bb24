/*
 * Parses segment headers from a byte buffer and sends each segment body to a handler picked by the
 * type bits in its flags byte. It also maps one- and two-byte character codes to text, and keeps
 * per-code replacement strings for a differences table. For text, it applies colour-space, colour,
 * matrix and line-style operators to the top graphics state, then turns that state into a brush
 * and pen for each text fragment. The operator handler reads the resources dictionary from the
 * extraction context, which also caches fonts and metrics keyed by font dictionary. ListProject
 * must run first: it fills in the flags byte that TestEmulator switches on and the number that
 * FormatBookmark matches.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using Brushes = System.Drawing.Brushes;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using Pen = System.Drawing.Pen;
using Rectangle = System.Drawing.Rectangle;
namespace MivaFen.Win
{
    /// <summary>
    /// Holds one parsed segment header. ListProject fills it, FormatBookmark finds earlier headers
    /// by number, and TestEmulator uses the flags byte to choose how the body is read.
    /// </summary>
    internal class ServerLayout
    {
        /// <summary>
        /// The segment number. FormatBookmark matches on it, and ListProject uses it to choose how
        /// many bytes each referred-segment number takes.
        /// </summary>
        internal uint versionAvailable;
        /// <summary>
        /// The flags byte. Its low six bits select the handler in TestEmulator, and bit 0x40 makes
        /// the page field four bytes instead of one.
        /// </summary>
        internal byte generator;
        internal uint parentCaption;
        internal uint handlerEnabled;
        /// <summary>
        /// How many referred segments the header lists. Zero means colorDisposed is null.
        /// </summary>
        internal int urlInitialized;
        internal uint[] colorDisposed;
        internal Object dataInitialized;

        /// <summary>
        /// Reads a header at data[offset] within length bytes and returns null if the bytes cannot
        /// hold it. On success it sets headerLength to the number of bytes used, so the caller can
        /// find the body. The context argument is not read.
        /// </summary>
        internal static ServerLayout ListProject(BookmarkToken context, byte[] data, Int32 offset, Int32 length, ref Int32 headerLength)
        {
            // Eleven bytes is the smallest header: 4 number + 1 flags + 1 count + 1 page + 4 data
            // length, with no referred segments.
            if (length < 11)
            {
                return null;
            }

            ServerLayout header = new ServerLayout();
            header.versionAvailable = (UInt32) SymbolStack.DeployAspect(data, offset);
            header.generator = data[offset + 4];

            Byte countByte = data[offset + 5];
            Int32 referredCount, position;
            if ((countByte & 0xe0) == 0xe0)
            {
                // Long form: when the top three bits of the count byte are all set, the count is
                // the low 29 bits of the four bytes starting here. The header then skips one
                // retain bit per referred segment plus one, packed into whole bytes. For example, a
                // count of 10 gives 9 + 18/8 = 11.
                referredCount = SymbolStack.DeployAspect(data, offset + 5) & 0x1fffffff;
                position = 9 + (referredCount + 8)/8;
            }
            else
            {
                // Short form: the count is the top three bits of the count byte, so at most 7, and
                // the count byte is the only byte of that field.
                referredCount = countByte >> 5;
                position = 6;
            }

            // From here, position is an absolute index into data rather than a distance from
            // offset.
            position += offset;

            header.urlInitialized = referredCount;

            // Referred numbers take 1 byte when the segment number is at most 256, 2 bytes up to
            // 65536, and 4 bytes above that. For example, segment 300 uses 2-byte references.
            Int32 referenceSize = (header.versionAvailable <= 0x100) ? 1 : ((header.versionAvailable <= 0x10000) ? 2 : 4);

            Int32 pageSize = ((header.generator & 0x40) != 0) ? 4 : 1;

            // The sum is done in 64 bits so that a large long-form count times a 4-byte reference
            // size cannot wrap around and slip past the length check.
            if ((Int64) position - offset + ((Int64) referredCount*referenceSize) + pageSize + 4 > length)
            {
                return null;
            }

            // Only the first referredCount entries are filled, each read as one, two or four bytes
            // and widened to UInt32.
            if (referredCount != 0)
            {
                UInt32[] references = new UInt32[referredCount*referenceSize];
                for (Int32 i = 0; i < referredCount; i++)
                {
                    references[i] = referenceSize == 4 ? (UInt32) SymbolStack.DeployAspect(data, position) : (referenceSize == 2 ? (UInt32) SymbolStack.SplitDockingPane(data, position) : data[position]);
                    position += referenceSize;
                }

                header.colorDisposed = references;
            }
            else
            {
                header.colorDisposed = null;
            }

            // The page field has the width fixed by bit 0x40 above, so it is read the same way the
            // length check counted it.
            if ((header.generator & 0x40) != 0)
            {
                header.parentCaption = (UInt32) SymbolStack.DeployAspect(data, position);
                position += 4;
            }
            else
            {
                header.parentCaption = data[position++];
            }

            // The last four bytes give the body's data length, which is stored as read without
            // being checked against the buffer.
            header.handlerEnabled = (UInt32) SymbolStack.DeployAspect(data, position);

            // For example, a short-form header with two 1-byte references and a 1-byte page field
            // ends at 6 + 2 + 1 + 4 = 13 bytes.
            headerLength = (position + 4) - offset;

            // The decoded body stays empty here; it is attached later, once a handler reads the
            // segment.
            header.dataInitialized = null;
            return header;
        }

        /// <summary>
        /// Finds the header whose number matches, scanning the context's first childId entries from
        /// newest to oldest, then the parent context the same way. The newest match wins, and null
        /// means neither context has one.
        /// </summary>
        internal static ServerLayout FormatBookmark(BookmarkToken context, UInt32 number)
        {
            var lastIndex = context.childId - 1;
            BookmarkToken parent = context.generator;
            for (var i = lastIndex; i >= 0; i--)
            {
                if (context.pathPosition[i].versionAvailable == number)
                {
                    return context.pathPosition[i];
                }
            }

            // A context with no parent is searched on its own, so numbers that exist only in other
            // contexts return null.
            if (parent != null)
            {
                for (var i = parent.childId - 1; i >= 0; i--)
                {
                    if (parent.pathPosition[i].versionAvailable == number)
                    {
                        return parent.pathPosition[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Copies four 4-byte integers from offsets 0, 4, 8 and 12, and one byte from offset 16,
        /// into the page. That needs 17 bytes from offset, and this method does not check the
        /// buffer length.
        /// </summary>
        internal static void SaveNode(PackageSite page, byte[] data, Int32 offset)
        {
            page.versionAvailable = SymbolStack.DeployAspect(data, offset);
            page.generator = SymbolStack.DeployAspect(data, offset + 4);
            page.parentCaption = SymbolStack.DeployAspect(data, offset + 8);
            page.handlerEnabled = SymbolStack.DeployAspect(data, offset + 12);
            page.colorDisposed = data[offset + 16];
            // Only the low three bits of the byte at offset 16 become the DatabaseProvider value.
            // For example, 0x0D gives 5.
            page.urlInitialized = (DatabaseProvider) ((Int32) page.colorDisposed & 7);
        }

        // ReSharper disable once UnusedParameter.Local
        internal static Int32 DeployAction(BookmarkToken context, ServerLayout segment, byte[] data, Int32 offset)
        {
            // Returns 0 for any input, and it is only reached through type 62 in TestEmulator.
            return 0;
        }

        /// <summary>
        /// Dispatches on the segment type and returns whatever the chosen handler returns. Types
        /// with no handler, including the listed no-op types and any unlisted value, return 0
        /// without reading data.
        /// </summary>
        internal static Int32 TestEmulator(BookmarkToken context, ServerLayout segment, byte[] data, Int32 offset)
        {
            // Masking with 0x3f drops bit 0x40 (page-field width) and the top bit, so types 0 to
            // 63 come only from the low six bits.
            var opCode = segment.generator & 0x3f;
            switch (opCode)
            {
                case 0:
                    return ProjectLoader.ListProject(context, segment, data, offset);

                case 4:
                case 6:
                case 7:
                    return ToolbarQueue.DeployAspect(context, segment, data, offset);

                case 16:
                case 20:
                case 22:
                case 23:
                    return 0;

                case 38:
                case 39:
                    return ProjectDesigner.BuildTextFile(context, segment, data, offset);

                case 40:
                case 42:
                case 43:
                    return StreamLoader.OrderStub(context, segment, data, offset);

                case 48:
                    return RegistryAttribute.TestEmulator(context, segment, data, offset);

                case 49:
                    return RegistryAttribute.BuildTextFile(context, segment, data, offset);

                case 50:
                    return RegistryAttribute.ClearEditor(context, segment, data, offset);

                case 51:
                    // Type 51 reads no bytes: it only sets a fixed value on the context before
                    // returning 0.
                    context.dataInitialized = ActivatorType.colorDisposed;
                    return 0;

                case 52:
                    return 0;

                case 36:
                    return 0;

                case 53:
                    return Client.HideIcon(context, segment, data, offset);

                case 62:
                    return DeployAction(context, segment, data, offset);

                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// Maps character codes to whole strings, and decodes byte runs with a rule where a byte of 128
    /// or more starts a two-byte code. It has no reverse mapping from text to bytes.
    /// </summary>
    internal class Partition : PageTree
    {
        /// <summary>
        /// Holds the text for each code, filled by ViewView. A later call for the same code
        /// replaces the earlier text.
        /// </summary>
        private readonly Dictionary<Int32, String> codeTexts;

        internal Partition()
            : base()
        {
            this.codeTexts = new Dictionary<Int32, String>();
        }

        internal override void ViewView(Int32 code, String text)
        {
            this.codeTexts[code] = text;
        }

        /// <summary>
        /// Always returns -1, because no character is mapped back to a code.
        /// </summary>
        internal override Int32 QuoteNode(Char character)
        {
            return -1;
        }

        /// <summary>
        /// An unmapped code gives an empty array, so it adds nothing to the decoded text instead of
        /// failing.
        /// </summary>
        internal override Char[] NavigateAspect(Int32 code)
        {
            String result = "";
            if (!this.codeTexts.TryGetValue(code, out result))
            {
                return "".ToCharArray();
            }

            return result.ToCharArray();
        }

        internal override Byte[] OrderImage(String text)
        {
            return null;
        }

        internal override Int32 OrderImage(String text, Byte[] buffer, Int32 offset)
        {
            return 0;
        }

        internal override String ShowDevice(Byte[] data, Int32 offset, Int32 length)
        {
            return null;
        }

        /// <summary>
        /// Makes one glyph per decoded code, storing the code and its mapped text, and marks
        /// two-byte codes with FormatBookmark set to 2.
        /// </summary>
        internal virtual List<PdfTextGlyph> OrderView(Byte[] data)
        {
            List<PdfTextGlyph> result = new List<PdfTextGlyph>();

            for (Int32 i = 0; i < data.Length; i++)
            {
                PdfTextGlyph glyph = new PdfTextGlyph();

                // A byte below 128 is a one-byte code. A byte of 128 or more is also read alone
                // when it is the last byte, because no second byte follows it.
                if (data[i] < 128 || i + 1 >= data.Length)
                {
                    glyph.HideBuilder = data[i];
                    glyph.Text = new String(NavigateAspect(data[i]));
                }
                else
                {
                    // The two bytes are joined high byte first. For example, 0x81 0x40 gives
                    // 129*256 + 64 = 33088, and the loop then skips the second byte.
                    glyph.HideBuilder = (data[i] * 256) + data[i + 1];
                    glyph.FormatBookmark = 2;
                    glyph.Text = new String(NavigateAspect(glyph.HideBuilder));
                    i =  i + 1;
                }

                result.Add(glyph);
            }

            return result;
        }

        /// <summary>
        /// Uses the same one- or two-byte split as OrderView but only joins the mapped text, so
        /// unmapped codes are dropped from the string.
        /// </summary>
        internal virtual String DisconnectOutline(Byte[] data)
        {
            StringBuilder result = new StringBuilder();

            for (Int32 i = 0; i < data.Length; i++)
            {
                if (data[i] < 128 || i + 1 >= data.Length)
                {
                    result.Append(NavigateAspect(data[i]));
                }
                else
                {
                    result.Append(NavigateAspect((data[i] * 256) + data[i + 1]));
                    i =  i + 1;
                }
            }

            return result.ToString();
        }
    }

    /// <summary>
    /// Represents a differences encoding
    /// </summary>
    internal class XmlFileHelper : ReferenceContext
    {
        /// <summary>
        /// Holds replacement text of more than one character, or empty text, by code. Single
        /// characters go to the base class instead.
        /// </summary>
        private readonly Dictionary<Int32, Char[]> differences;

        internal XmlFileHelper()
            : base()
        {
            this.differences = new Dictionary<Int32, Char[]>();
            this.name = PluginQueue.DeployAspect(643333);
        }

        /// <summary>
        /// Text of exactly one character is stored by the base class; anything else is kept here as
        /// a char array. A null text throws on the length check.
        /// </summary>
        internal override void ViewView(Int32 code, String text)
        {
            if (text.Length == 1)
            {
                base.ViewView(code, text);
                return;
            }

            this.differences[code] = text.ToCharArray();
        }

        /// <summary>
        /// Entries held here take priority over the base class mapping for the same code.
        /// </summary>
        internal override Char[] NavigateAspect(Int32 code)
        {
            if (this.differences.ContainsKey(code))
            {
                return this.differences[code];
            }

            return base.NavigateAspect(code);
        }
    }

    /// <summary>
    /// A content-stream processor that handles colour, matrix and line-style operators itself and
    /// passes all other operators to ResourceManager.
    /// </summary>
    internal class PackageContext : ResourceManager
    {
        public PackageContext(Byte[] content)
            : base(content)
        {

        }

        internal PackageContext(PdfContentStreamContainer container, PdfGraphicsState state, Int32 level, Byte[] content)
            : base(container, state, level, content)
        {

        }

        /// <summary>
        /// Checks the operator, then updates the graphics state on top of the stack for the
        /// operators listed here. Nothing is returned; the state changes are what later text
        /// fragments see through FindOutline.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            // Colour-space names are resolved against the resources dictionary that
            // SelectionEventArgs holds, so that context must have its resources set before these
            // operators arrive.
            SelectionEventArgs xContext = this.context as SelectionEventArgs;
            PdfGraphicsState currentState = this.graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                this.HandleSetStrokeColorSpace(currentState, xContext.ShowDevice, objectOperands[0] as PdfCosName);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(currentState, xContext.ShowDevice, objectOperands[0] as PdfCosName);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                this.HandleSetStrokeColor(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
            {
                this.HandleSetFillColor(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(currentState, doubleOperands);
                return;
            }

            // Every other operator, including text showing and state save and restore, is left to
            // the base class.
            base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
        }

        /// <summary>
        /// Gives the fragment a brush when the text rendering mode fills and a pen when it strokes.
        /// Fill-and-stroke modes get both. Other modes, such as invisible or clip-only text, get
        /// neither, and so does a mode whose colour space or colour is not set.
        /// </summary>
        protected override void FindOutline(PdfTextFragment fragment, PdfGraphicsState state)
        {
            // Pattern colour spaces give a pattern brush built from the colour cast to
            // PdfPatternColor; other colour spaces give a plain brush of the converted colour.
            if (state.TextRenderingMode == PdfTextRenderingMode.FillText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (state.FillColorSpace != null)
                {
                    if (state.FillColor != null)
                    {
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            fragment.Brush = new PdfPatternBrush((state.FillColorSpace.OrderImage(state.FillColor) as PdfPatternColor));
                        }
                        else
                        {
                            fragment.Brush = new PdfBrush(state.FillColorSpace.OrderImage(state.FillColor));
                        }
                    }
                }
            }

            // A pen takes the current line width, and right after that the current line cap and
            // join, so stroked text matches the path state in force when it is drawn.
            if (state.TextRenderingMode == PdfTextRenderingMode.StrokeText ||
                state.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (state.StrokeColorSpace != null)
                {
                    if (state.StrokeColor != null)
                    {
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            fragment.Pen = new PdfPatternPen((state.StrokeColorSpace.OrderImage(state.StrokeColor) as PdfPatternColor), state.LineWidth);
                        }
                        else
                        {
                            fragment.Pen = new PdfPen(state.StrokeColorSpace.OrderImage(state.StrokeColor), state.LineWidth);
                        }

                        fragment.Pen.LineCap = state.LineCap;
                        fragment.Pen.LineJoin = state.LineJoin;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents a text extraction operation context.
    /// </summary>
    internal class SelectionEventArgs
    {
        // resources
        private PdfCosDictionary resources;
        /// <summary>
        /// Caches objects built from font dictionaries, keyed by the dictionary, so that a font
        /// used again reuses the same entry until CheckTeltanex clears it.
        /// </summary>
        private Dictionary<PdfCosDictionary, ActivatorConverter> fonts;
        private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;
        private PdfEncodingCollection encodings;
        private PdfTextExtractionContext extractionContext;

        /// <summary>
        /// Initizlies new instance
        /// </summary>
        /// <param name="resources"></param>
        internal SelectionEventArgs(PdfCosDictionary resources)
        {
            this.resources = resources;
            this.fonts = new Dictionary<PdfCosDictionary, ActivatorConverter>();
            this.fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            // The encoding collection is not set here and stays null until DeployTeltanex is
            // assigned.
            this.extractionContext = new PdfTextExtractionContext();
        }

        internal PdfCosDictionary ShowDevice
        {
            get
            {
                return this.resources;
            }
            set
            {
                this.resources = value;
            }
        }

        internal Dictionary<PdfCosDictionary, ActivatorConverter> ViewView
        {
            get
            {
                return this.fonts;
            }
        }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> DisconnectOutline
        {
            get
            {
                return this.fontMetrics;
            }
        }

        internal PdfEncodingCollection DeployTeltanex
        {
            get
            {
                return this.encodings;
            }
            set
            {
                this.encodings = value;
            }
        }

        internal PdfTextExtractionContext SaveMenu
        {
            get
            {
                return this.extractionContext;
            }
            set
            {
                this.extractionContext = value;
            }
        }

        /// <summary>
        /// Clears both font caches and drops the resources dictionary, but keeps the encodings and
        /// the extraction context. Resources must be set again before colour-space operators are
        /// handled.
        /// </summary>
        internal void CheckTeltanex()
        {
            this.fonts.Clear();
            this.fontMetrics.Clear();
            this.resources = null;
        }
    }
}
