using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represent PDF content stream graphics state.
    /// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PdfGraphicsState
    {
        /// <summary>
        /// Stroke and fill state is cached here so the PublishLine methods can compare against it
        /// and write an operator only when a value differs from what the stream already holds.
        /// </summary>
        private double[] strokeColor;
        private PdfColorSpace strokeColorSpace;
        private double[] fillColor;
        private PdfColorSpace fillColorSpace;
        private double lineWidth;
        private PdfLineCap lineCap;
        private PdfLineJoin lineJoin;
        private double dashPhase;
        private double[] dashPattern;
        private PdfCosDictionary fontDictionary;

        internal PdfPathVisualObject PublishToolbox { get; set; }

        internal string TestPackage { get; set; }

        /// <summary>
        /// Initialize new instance of PdfGraphicsState class.
        /// </summary>
        public PdfGraphicsState()
        {
            // Every field gets a defined value before first use, so the change checks in
            // PublishLine start from the initial graphics state rather than from null arrays.
            Reset();
        }

        /// <summary>
        /// Stroke color.
        /// </summary>
        public virtual double[] StrokeColor
        {
            get { return strokeColor; }
            set { strokeColor = value; }
        }
        /// <summary>
        /// Shared one-component array holding 0, used by Reset for both colours; the PublishLine
        /// methods replace the reference rather than writing into it, so sharing is harmless unless
        /// other code mutates it.
        /// </summary>
        private static double[] defaultColor = new double[1];

        /// <summary>
        /// Stroke color space.
        /// </summary>
        public PdfColorSpace StrokeColorSpace
        {
            get { return strokeColorSpace; }
            set { strokeColorSpace = value; }
        }

        /// <summary>
        /// The current stroking color space when it is a Pattern color space.
        /// </summary>
        public string StrokePatternColorID { get; set; }

        /// <summary>
        /// The current stroking color space name.
        /// </summary>
        public string StrokeColorSpaceID { get; set; }

        /// <summary>
        /// Fill color.
        /// </summary>
        public virtual double[] FillColor
        {
            get { return fillColor; }
            set { fillColor = value; }
        }

        /// <summary>
        /// Fill color space.
        /// </summary>
        public PdfColorSpace FillColorSpace
        {
            get { return fillColorSpace; }
            set { fillColorSpace = value; }
        }

        /// <summary>
        /// The current nonstroking color space when it is a Pattern color space.
        /// </summary>
        public string FillPatternColorID { get; set; }

        /// <summary>
        /// The current nonstroking color space name.
        /// </summary>
        public string FillColorSpaceID { get; set; }

        /// <summary>
        /// Line width.
        /// </summary>
        public double LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        /// <summary>
        /// Miter limit.
        /// </summary>
        public double MiterLimit { get; set; }

        /// <summary>
        /// Line cap style.
        /// </summary>
        public PdfLineCap LineCap
        {
            get { return lineCap; }
            set { lineCap = value; }
        }

        /// <summary>
        /// Line join style.
        /// </summary>
        public PdfLineJoin LineJoin
        {
            get { return lineJoin; }
            set { lineJoin = value; }
        }

        /// <summary>
        /// Blend mode.
        /// </summary>
        public PdfBlendMode BlendMode { get; set; }

        /// <summary>
        /// Stroke alpha constant.
        /// </summary>
        public double StrokeAlpha { get; set; }

        /// <summary>
        /// Non-stroke alpha constant.
        /// </summary>
        public double FillAlpha { get; set; }

        /// <summary>
        /// Dash phase.
        /// </summary>
        public double DashPhase
        {
            get { return dashPhase; }
            set { dashPhase = value; }
        }

        /// <summary>
        /// Dash pattern.
        /// </summary>
        public double[] DashPattern
        {
            get { return dashPattern; }
            set { dashPattern = value; }
        }

        /// <summary>
        /// Current transformational matrix.
        /// </summary>
        public PdfMatrix CTM { get; set; }

        /// <summary>
        /// Text font dictionary.
        /// </summary>
        public PdfCosDictionary FontDictionary
        {
            get { return fontDictionary; }
            set { fontDictionary = value; }
        }

        /// <summary>
        /// Text font size.
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// Font resource identifier.
        /// </summary>
        public string FontDictionaryID { get; set; }

        /// <summary>
        /// Current text matrix.
        /// </summary>
        public PdfMatrix Tm{ get; set; }

        /// <summary>
        /// Current text line matrix.
        /// </summary>
        public PdfMatrix Tlm { get; set; }

        /// <summary>
        /// Text character spacing.
        /// </summary>
        public double CharacterSpacing { get; set; }

        /// <summary>
        /// Text word spacing.
        /// </summary>
        public double WordSpacing { get; set; }

        /// <summary>
        /// Text horizontal scaling.
        /// </summary>
        public double HorizontalScaling { get; set; }

        /// <summary>
        /// Text leading.
        /// </summary>
        public double TextLeading { get; set; }

        /// <summary>
        /// Text rendering mode.
        /// </summary>
        public PdfTextRenderingMode TextRenderingMode { get; set; }

        /// <summary>
        /// Text rise.
        /// </summary>
        public double TextRise { get; set; }

        /// <summary>
        /// Current clip depth.
        /// </summary>
        public int ClipDepth { get; set; }

        /// <summary>
        /// Indicates that when stroke color space is DeviceCMYK, all the color components not specified by the color space will be set to 0.
        /// </summary>
        public bool StrokeOverprint { get; set; }

        /// <summary>
        /// Indicates that when fill color space is DeviceCMYK, all the color components not specified by the color space will be set to 0.
        /// </summary>
        public bool FillOverprint { get; set; }

        /// <summary>
        /// The value of this parameter can affect the result of painting operations that specify original process color information.
        /// </summary>
        public int OverprintMode { get; set; }

        /// <summary>
        /// Reset graphics state to its initial values.
        /// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Reset()
        {
            StrokeColorSpace = PdfGrayColorSpace.Instance;
            // The stroke and fill space names must agree with the gray colour space set beside
            // them, because PublishLine compares space objects, not these names.
            StrokeColorSpaceID = SelectionResolver.NavigateProcess(15574);

            FillColorSpaceID = SelectionResolver.NavigateProcess(15574);
            FillColorSpace = PdfGrayColorSpace.Instance;

            StrokePatternColorID = "";
            // Both colours start as the shared default array; PublishLine assigns a new array
            // instead of copying into it, so the shared instance keeps its contents.
            strokeColor = defaultColor;

            FillPatternColorID = "";
            fillColor = defaultColor;

            StrokeAlpha = 1;
            FillAlpha = 1;

            LineWidth = 1;
            LineCap = PdfLineCap.Flat;
            LineJoin = PdfLineJoin.Miter;
            DashPhase = 0;
            // Null means a solid line with no dash array; PublishLine treats a pen with a null
            // pattern as unchanged against this.
            DashPattern = null;

            MiterLimit = 10;

            // Each reset allocates new matrices, so matrices obtained before the reset are no
            // longer the ones this state uses.
            CTM = new PdfMatrix();

            Tm = new PdfMatrix();
            Tlm = new PdfMatrix();


            CharacterSpacing = 0;
            WordSpacing = 0;
            // Horizontal scaling is kept as a factor, so 1 means unscaled text.
            HorizontalScaling = 1;
            TextLeading = 0;
            TextRenderingMode = PdfTextRenderingMode.FillText;
            TextRise = 0;

            ClipDepth = 0;

            BlendMode = PdfBlendMode.Normal;

            TestPackage = "";
            PublishToolbox = null;

            StrokeOverprint = false;
            FillOverprint = false;

            OverprintMode = 0;
        }

        /// <summary>
        /// Update graphics state from an other graphics state.
        /// </summary>
        /// <param name="source">The graphics state to read from.</param>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void UpdateFromGraphicsState(PdfGraphicsState source)
        {
            // Colour arrays, the dash pattern and the font dictionary are shared by reference with
            // the source, while the three matrices are copied into this state's own instances.
            StrokeColorSpace = source.StrokeColorSpace;
            StrokeColorSpaceID = source.StrokeColorSpaceID;

            StrokePatternColorID = source.StrokePatternColorID;
            // The backing fields are assigned directly, so an override of the virtual colour
            // setters is not called here.
            strokeColor = source.StrokeColor;

            FillColorSpace = source.FillColorSpace;
            FillColorSpaceID = source.FillColorSpaceID;

            FillPatternColorID = source.FillPatternColorID;
            fillColor = source.FillColor;

            StrokeAlpha = source.StrokeAlpha;
            FillAlpha = source.FillAlpha;

            LineWidth = source.LineWidth;
            LineCap = source.LineCap;
            LineJoin = source.LineJoin;
            DashPhase = source.DashPhase;
            DashPattern = source.DashPattern;

            MiterLimit = source.MiterLimit;

            // UpdateFrom writes into the existing matrices, so CTM, Tm and Tlm must not be null; a
            // state built by the constructor satisfies this through Reset.
            CTM.UpdateFrom(source.CTM);
            Tm.UpdateFrom(source.Tm);
            Tlm.UpdateFrom(source.Tlm);

            CharacterSpacing = source.CharacterSpacing;
            WordSpacing = source.WordSpacing;
            HorizontalScaling = source.HorizontalScaling;
            TextLeading = source.TextLeading;
            TextRenderingMode = source.TextRenderingMode;
            TextRise = source.TextRise;
            FontSize = source.FontSize;
            FontDictionaryID = source.FontDictionaryID;
            // Font dictionary, ID and size are copied here, but Reset does not clear them, so
            // after a reset they keep whatever was copied in earlier.
            FontDictionary = source.FontDictionary;

            ClipDepth = source.ClipDepth;

			BlendMode = source.BlendMode;

            TestPackage = source.TestPackage;
            PublishToolbox = source.PublishToolbox;

            StrokeOverprint = source.StrokeOverprint;
            FillOverprint = source.FillOverprint;

            OverprintMode = source.OverprintMode;
        }

        /// <summary>
        /// Create new instance of PdfGraphicsState class from an other graphics state.
        /// </summary>
        /// <param name="source">The source graphics state to read from.</param>
        /// <returns>PdfGraphicsState instance.</returns>
        public static PdfGraphicsState Create(PdfGraphicsState source)
        {
            // The constructor runs Reset first, so every matrix exists before
            // UpdateFromGraphicsState copies into it.
            var newGraphicsState = new PdfGraphicsState();
            newGraphicsState.UpdateFromGraphicsState(source);

            return newGraphicsState;
        }

        /// <summary>
        /// Update the graphics state colors and style of the specified pdf content stream with this pen's color.
        /// </summary>
        /// <param name="stream">The content stream to update.</param>
        /// <param name="pen">The pen to read colors from.</param>
        /// <param name="resources">The resource dictionary for colors.</param>
        /// <exception cref="ArgumentNullException">When stream argument is null.</exception>
        /// <exception cref="ObjectDisposedException">When stream argument has been closed.</exception>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotLiteralizeResourceStringTranslation", MessageId = "test")]
        internal void PublishLine(Stream stream, PdfPen pen, PdfContentStreamContainer resources)
        {
            // A null pen writes nothing; the style checks after the colour block also depend on
            // pen being non-null.
            if (pen == null)
                return;

            // With no pen colour only the stroke colour is skipped; width, cap, join and dash are
            // still compared and written.
            if (pen.Color != null)
            {
                var cSpaceResourceName = "";
                string patternResourceName = null;
                double[] uncoloredTilingColor = null;

                if (pen.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    var pattern = (pen.Color.ColorSpace as PdfPatternColorSpace).Pattern;
                    if (pattern != null)
                    {
                        // An uncoloured tiling pattern carries no colour of its own, so the pen
                        // must be a PdfPatternPen supplying a paint colour; any other pen type
                        // yields null here and fails on the next line.
                        if (pattern is PdfUncoloredTilingPattern)
                        {
                            var patternPen = pen as PdfPatternPen;
                            if (patternPen.UncoloredPatternPaintColor == null)
                                throw new ArgumentException(SelectionResolver.NavigateProcess(75708));

                            // Paint colour components go out with the pattern name, so the colour
                            // space entry set below must name the paint colour's space.
                            uncoloredTilingColor = patternPen.UncoloredPatternPaintColor.ViewTreeNode;

                            var uncoloredTilingResource = resources.FreeToolbar(patternPen.UncoloredPatternPaintColor.ColorSpace);
                            // The pattern colour space is registered after its base space gets a
                            // resource name; that name is then stored at index 1 of the space's
                            // array.
                            cSpaceResourceName = resources.FreeToolbar(pen.Color.ColorSpace);

                            (pen.Color.ColorSpace as PdfPatternColorSpace).RemoveCommand[1] = new PdfCosName(uncoloredTilingResource);
                        }
                        else
                            cSpaceResourceName = SelectionResolver.NavigateProcess(15641);
                        
                        // Every pattern, coloured or not, gets a pattern resource name, which
                        // sends the colour write through the pattern branch below.
                        patternResourceName = resources.SplitCommand(pattern);
                    }
                }
                else
                    cSpaceResourceName = resources.FreeToolbar(pen.Color.ColorSpace);

                // Nothing is written when the pen's colour already matches the cached stroke
                // colour, which avoids repeating colour operators.
                if (!pen.Color.CopyPartition(strokeColor))
                {
                    // The colour space is written only when the space object differs, so equal
                    // spaces reuse the one already set in the stream.
                    if (!pen.Color.ColorSpace.Equals(strokeColorSpace))
                        FileManager.DisposeServer(stream, cSpaceResourceName);

                    // The pen's component array is cached by reference, not cloned, unlike the
                    // dash pattern below.
                    strokeColor = pen.Color.ViewTreeNode;
                    strokeColorSpace = pen.Color.ColorSpace;

                    if (patternResourceName == null)
                        FileManager.SortContext(stream, strokeColorSpace, strokeColor, 0, strokeColor.Length);
                    else
                    {
                        // A coloured pattern goes out with a name only; an uncoloured one also
                        // writes its paint components.
                        if (uncoloredTilingColor == null)
                            FileManager.ReduceOutline(stream, strokeColorSpace, patternResourceName, null, 0, 0);
                        else
                            FileManager.ReduceOutline(stream, strokeColorSpace, patternResourceName, uncoloredTilingColor, 0, uncoloredTilingColor.Length);
                    }
                }
            }

            // Exact double comparison: any difference, however small, writes a new line width.
            if (pen.Width != lineWidth)
            {
                lineWidth = pen.Width;
                FileManager.UpdateGroup(stream, lineWidth);
            }

            if (pen.LineCap != lineCap)
            {
                lineCap = pen.LineCap;
                FileManager.PrintControl(stream, (int)lineCap);
            }

            if (pen.LineJoin != lineJoin)
            {
                lineJoin = pen.LineJoin;
                FileManager.OrderForm(stream, (int)lineJoin);
            }

            // Dash patterns compare by reference, so a new array with equal values still rewrites
            // the dash; the clone below means a later pen's array never matches the cached one by
            // reference.
            if (pen.DashOffset != dashPhase || pen.DashPattern != dashPattern)
            {
                dashPhase = pen.DashOffset;
                // Cloning keeps later changes to the pen's array out of the cached state.
                dashPattern = pen.DashPattern != null ? (double[])pen.DashPattern.Clone() : null;


                FileManager.ChangeResource(stream, dashPattern, dashPhase);
            }
        }

        /// <summary>
        /// Update the graphics state colors and style of this pdf content stream with the specified brush's color.
        /// </summary>
        /// <param name="stream">The content stream to update.</param>
        /// <param name="brush">The brush to read colors from.</param>
        /// <param name="resources">The resource dictionary for colors.</param>
        /// <exception cref="ArgumentException">When brush argument is PdfPatternBrush and brush.UncoloredPatternPaintColor argument is null.</exception>
        /// <exception cref="ArgumentNullException">When stream argument is null.</exception>
        /// <exception cref="ObjectDisposedException">When stream argument has been closed.</exception>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotLiteralizeResourceStringTranslation", MessageId = "test")]
        internal void PublishLine(Stream stream, PdfBrush brush, PdfContentStreamContainer resources)
        {
            // Unlike the pen overload, a brush with no colour writes nothing, since a brush has no
            // line style to update.
            if (brush == null || brush.Color == null)
                return;

            var cSpaceResourceName = "";
            string patternResourceName = null;
            double[] uncoloredTilingColor = null;

            if (brush.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                var pattern = (brush.Color.ColorSpace as PdfPatternColorSpace).Pattern;
                if (pattern != null)
                {
                    if (pattern is PdfUncoloredTilingPattern)
                    {
                        // An uncoloured tiling pattern needs a PdfPatternBrush with a paint
                        // colour; a plain brush casts to null and throws on the next line.
                        var patternBrush = brush as PdfPatternBrush;
                        if (patternBrush.UncoloredPatternPaintColor == null)
                            throw new ArgumentException(SelectionResolver.NavigateProcess(75908));

                        uncoloredTilingColor = patternBrush.UncoloredPatternPaintColor.ViewTreeNode;

                        var uncoloredTilingResource = resources.FreeToolbar(patternBrush.UncoloredPatternPaintColor.ColorSpace);
                        cSpaceResourceName = resources.FreeToolbar(brush.Color.ColorSpace);

                        (brush.Color.ColorSpace as PdfPatternColorSpace).RemoveCommand[1] = new PdfCosName(uncoloredTilingResource);
                    }
                    else
                        cSpaceResourceName = SelectionResolver.NavigateProcess(15641);

                    // Pattern colours always take the pattern path below, even when the pattern is
                    // coloured.
                    patternResourceName = resources.SplitCommand(pattern);
                }
            }
            else
                cSpaceResourceName = resources.FreeToolbar(brush.Color.ColorSpace);

            // The fill colour is written only on change; the cached array is the brush colour's
            // own component array.
            if (!brush.Color.CopyPartition(fillColor))
            {
                if (!brush.Color.ColorSpace.Equals(fillColorSpace))
                    FileManager.HideTextFile(stream, cSpaceResourceName);

                fillColor = brush.Color.ViewTreeNode;
                fillColorSpace = brush.Color.ColorSpace;

                if (patternResourceName == null)
                    FileManager.OpenPath(stream, fillColorSpace, fillColor, 0, fillColor.Length);
                else
                {
                    if (uncoloredTilingColor == null)
                        FileManager.RemoveCommand(stream, fillColorSpace, patternResourceName, null, 0, 0);
                    else
                        FileManager.RemoveCommand(stream, fillColorSpace, patternResourceName, uncoloredTilingColor, 0, uncoloredTilingColor.Length);
                }
                    
            }
        }

        /// <summary>
        /// Gets the font resource name from the font dictionary, keeping only the text after the
        /// first matched separator, else dropping one leading character when a prefix is found;
        /// with no font dictionary it returns an empty string.
        /// </summary>
        internal string JoinView()
        {
            string fontResourceName = "";

            if (fontDictionary != null)
            {
                fontResourceName = fontDictionary.ReplaceContext(SelectionResolver.NavigateProcess(68906), "");
                int index = fontResourceName.IndexOf(SelectionResolver.NavigateProcess(25528));

                // Index + 1 skips the separator itself, so the name begins just after it.
                if (index >= 0)
                    fontResourceName = fontResourceName.Substring(index + 1);
                else if (fontResourceName.StartsWith(SelectionResolver.NavigateProcess(131)))
                    fontResourceName = fontResourceName.Substring(1);
            }

            return fontResourceName;
        }
    }
}
