/*
 * Holds helpers for turning PDF content into glyph text and drawing attributes, plus an int
 * enumeration. WindowLayout is one shared DeviceResolver that splits a byte string into
 * variable-length codes with its decoder and turns each code into a glyph carrying the code and,
 * when known, one Unicode character. GroupLayout extends a base code-to-text table so a code can
 * map to several characters. ProcessCollection intercepts colour, matrix and line operators to
 * update the top graphics state, then copies that state onto text fragments as a brush and a pen.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core.Cos;
using MivaFen.Content;

namespace MivaFen.Xamarin.Android
{
    internal class WindowLayout : DeviceResolver
    {
        /// <summary>
        /// Built once per instance; it reads codes from bytes and maps codes to Unicode values,
        /// with -1 meaning no mapping.
        /// </summary>
        private IconTree decoder;
        private static WindowLayout instance;

        internal WindowLayout()
        {
            this.decoder = IconTree.UnregisterDockingPane(PluginStack.ListDevice(617999));
        }

        // задаём свойство для представления класса как одиночки
        internal static WindowLayout ViewAction
        {
            get
            {
                // The instance and its decoder are created on first access and reused afterwards.
                if (WindowLayout.instance == null)
                {
                    WindowLayout.instance = new WindowLayout();
                }

                return WindowLayout.instance;
            }
        }

        /// <summary>
        /// Produces one glyph per code, not per byte, so a two-byte code yields a single glyph; an
        /// empty array returns an empty list.
        /// </summary>
        internal override List<PdfTextGlyph> RebuildActivator(byte[] data)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            PdfTextGlyph glyph;

            for (int position = 0; position < data.Length; position++)
            {
                int code, length;
                // ClearSelection reads the code that starts at position and reports through length
                // how many bytes it used.
                code = this.decoder.ClearSelection(data, position, out length);
                int unicode = this.decoder.RebuildActivator(code);
                glyph = new PdfTextGlyph();
                glyph.DisableBitmap = code;
                // A code with no Unicode value still gets a glyph, with empty text, so the glyph
                // count matches the code count.
                glyph.Text = unicode != -1 ? ((char)unicode).ToString() : "";

                glyphs.Add(glyph);

                // Together with the loop increment this advances by exactly length bytes: at
                // position 0 with length 2, position becomes 1 here and then 2.
                position += (length - 1);
            }

            return glyphs;
        }
    }

    internal class GroupLayout : OptionsType
    {
        /// <summary>
        /// Holds only codes whose text is not a single character; single characters stay in the
        /// base table.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, char[]> mappings;

        internal GroupLayout()
            : base()
        {
            mappings = new System.Collections.Generic.Dictionary<int, char[]>();
            name = PluginStack.ListDevice(621045);
        }

        internal override void EnableBuilder(int code, string text)
        {
            // Single-character text goes to the base table; any other text, including empty text,
            // is stored here, and a repeated code replaces the earlier array.
            if (text.Length == 1)
            {
                base.EnableBuilder(code, text);
                return;
            }

            mappings[code] = text.ToCharArray();
        }

        internal override char[] ProcessCommand(int code)
        {
            // Entries stored here are checked before the base table; other codes fall through to
            // it.
            if (mappings.ContainsKey(code) == true)
            {
                return mappings[code];
            }
            else
            {
                return base.ProcessCommand(code);
            }
        }
    }  

    internal class ProcessCollection : SelectionScope
    {
        public ProcessCollection(byte[] content) : base(content) { }

		internal ProcessCollection(PdfContentStreamContainer container, PdfGraphicsState state, int index, byte[] content) : base(container, state, index, content) { }
        
        /// <summary>
        /// Each handled operator changes the graphics state on top of the stack and returns at
        /// once; every other operator keeps the base behaviour.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Operators rejected by IsValidOperator are ignored without touching the state.
			if (!this.IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            // The colour space handlers get ClearSelection from this context to resolve the colour
            // space named in objectOperands[0].
            PackageTable resourceContext = this.context as PackageTable;
			// Peek rather than pop, so the handlers change the current state in place.
			PdfGraphicsState state = this.graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
                HandleSetStrokeColorSpace(state, resourceContext.ClearSelection, objectOperands[0] as PdfCosName);
                return;
			}

			if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
                this.HandleSetFillColorSpace(state, resourceContext.ClearSelection, objectOperands[0] as PdfCosName);
                return;
			}

			if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				this.HandleSetStrokeColor(state, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
			{
                this.HandleSetFillColor(state, doubleOperands);
                return;
			}

			if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				this.HandleSetRgbStroke(state, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				this.HandleSetRgbFill(state, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				this.HandleSetCmykStroke(state, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				this.HandleSetCmykFill(state, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				this.HandleSetGrayStroke(state, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				this.HandleSetGrayFill(state, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				this.HandleConcatenateMatrix(state, doubleOperands);
				return;
			}

			if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
                this.HandleSetLineWidth(state, doubleOperands);
                return;
			}

			if (op == PdfContentStreamOperatorType.SetLineCap)
			{
                this.HandleSetLineCap(state, doubleOperands);
                return;
			}

			if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
                this.HandleSetLineJoin(state, doubleOperands);
                return;
			}

			base.HandleOperator(op, doubleOperands, objectOperands);
		}
        
        /// <summary>
        /// Copies the current colours onto a text fragment by rendering mode: fill modes set Brush,
        /// stroke modes set Pen, fill-and-stroke modes set both, and other modes set neither.
        /// </summary>
        protected override void QuoteVector(PdfTextFragment fragment, PdfGraphicsState state)
		{
            if (state.TextRenderingMode == PdfTextRenderingMode.FillText || state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				// Both the colour space and the colour must be present; otherwise Brush is left as
				// it was.
				if (state.FillColorSpace != null)
				{
					if (state.FillColor != null)
					{
                        // A pattern space needs a pattern brush, so the converted colour is cast
                        // to PdfPatternColor.
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
                            fragment.Brush = new PdfPatternBrush(state.FillColorSpace.EnableBuilder(state.FillColor) as PdfPatternColor);
						}
						else
						{
							fragment.Brush = new PdfBrush(state.FillColorSpace.EnableBuilder(state.FillColor));
						}
					}
				}
			}

			if (state.TextRenderingMode == PdfTextRenderingMode.StrokeText || state.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				if (state.StrokeColorSpace != null)
				{
					if (state.StrokeColor != null)
					{
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
                            // The pen takes the line width in effect when the text is shown.
                            fragment.Pen = new PdfPatternPen(state.StrokeColorSpace.EnableBuilder(state.StrokeColor) as PdfPatternColor, state.LineWidth);
						}
						else
						{
							fragment.Pen = new PdfPen(state.StrokeColorSpace.EnableBuilder(state.StrokeColor), state.LineWidth);
						}

                        // Cap and join are set after the pen is chosen, so both pen kinds get
                        // them.
                        fragment.Pen.LineCap = state.LineCap;
                        fragment.Pen.LineJoin = state.LineJoin;
					}
				}
			}
        }
    }

    /// <summary>
    /// An int-backed enumeration whose members mostly count up from 0 in declaration order.
    /// </summary>
    internal enum MenuItemSerializer : int
    {
		keywordsInstance = 0,
		valuesID = 1,
		userDataHandle = 2,
		logInitialized = 3,
		namesPosition = 4,
		nodeAvailable = 5,
		addressInstance = 6,
		nextPropStore = 7,
		fontSet = 8,
		variableInitialized = 9,
        managerID = 10,
        keywordsList = 11,
        lineCollection = 12,
        keywordsCollection = 13,
        versionEnabled = 14,
        childWindow = 15,
        previousReason = 16,
        logCollection = 17,
        rootId = 18,
        messageDisposed = 19,
        childKeywords = 20,
        containerSet = 21,
        currentVariable = 22,
        /// <summary>
        /// The @ prefix lets the C# keyword lock serve as a member name.
        /// </summary>
        @lock = 23,
        outputSet = 24,
        urlHandle = 25,
        lastReason = 26,
        keywordsAvailable = 27,
        versionList = 28,
        dataToken = 29,
        propStore = 30,
        propStoreToken = 21,
	}
}
