/*
 * Records the stroke, fill, line and text settings already written to a PDF content stream, so
 * that pens and brushes emit operators only for values that change. A new state takes its defaults
 * from Reset, and a copy takes its values from UpdateFromGraphicsState. ApplyPen and ApplyBrush
 * compare an incoming pen or brush with the recorded stroke or fill values. They register any
 * color space and pattern resources with the page container, write the needed operators to the
 * output stream and then store the new values. GetFontName derives a plain name from the current
 * font dictionary.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.NetCore;
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Setting a property writes nothing to any stream; only ApplyPen and ApplyBrush emit
    /// operators, and they also keep the fields in step with what they wrote.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfGraphicsState
    {
        public PdfGraphicsState()
        {
            // Delegating to Reset means a new state and a reset state start from the same
            // defaults.
            Reset();
        }

        /// <summary>
        /// Puts every value back to the default a new state has.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Reset()
        {
            // Stroke and fill both start as DeviceGray with the single component 0.0, so the first
            // pen or brush whose components differ makes ApplyPen or ApplyBrush write its color
            // operators.
            _strokeColorSpace = new PdfGrayColorSpace();
            _strokeColorSpaceID = "/DeviceGray";
            _strokePatternColorID = "";
            _strokeColor = new double[] { 0.0 };
            _fillColorSpace = new PdfGrayColorSpace();
            _fillColorSpaceID = "/DeviceGray";
            _fillPatternColorID = "";
            _fillColor = new double[] { 0.0 };
            _strokeAlpha = 1.0;
            _fillAlpha = 1.0;
            _lineWidth = 1.0;
            _lineCap = PdfLineCap.Flat;
            _lineJoin = PdfLineJoin.Miter;
            _dashPhase = 0.0;
            // Arrays are created afresh on every call, so a reset state never shares color or dash
            // arrays with a state it was copied from.
            _dashPattern = new double[] { };
            _miterLimit = 10.0;
            _CTM = new PdfMatrix();
            _Tm = new PdfMatrix();
            _Tlm = new PdfMatrix();
            // Font size, font dictionary, its ID and the clip region are not assigned in Reset:
            // after construction they hold 0 and null, and a later Reset leaves their current
            // values in place.
            _characterSpacing = 0.0;
            _wordSpacing = 0.0;
            _horizontalScaling = 1.0;
            _textLeading = 0.0;
            _textRenderingMode = PdfTextRenderingMode.FillText;
            _textRise = 0.0;
            _clipDepth = 0;
            _blendMode = PdfBlendMode.Normal;
            _transparencyGroupMode = string.Empty;
        }

        /// <summary>
        /// Copies source without running Reset first, so any array that is null in source stays
        /// null here.
        /// </summary>
        public PdfGraphicsState(PdfGraphicsState source)
        {
            UpdateFromGraphicsState(source);
        }

        /// <summary>
        /// Takes every value from source, as the copy constructor does.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void UpdateFromGraphicsState(PdfGraphicsState source)
        {
            // Color spaces, the font dictionary and the clip region are shared with source by
            // reference. The color and dash arrays are cloned and each matrix is passed to a new
            // PdfMatrix rather than assigned, so editing one state's arrays does not change the
            // other's.
            _strokeColorSpace = source.StrokeColorSpace;
            _strokeColorSpaceID = source.StrokeColorSpaceID;
            _strokePatternColorID = source.StrokePatternColorID;
            // A null source array leaves this state's current array as it is rather than copying
            // the null.
            if (source.StrokeColor != null)
            {
                _strokeColor = (double[])source.StrokeColor.Clone();
            }
            _fillColorSpace = source.FillColorSpace;
            _fillColorSpaceID = source.FillColorSpaceID;
            _fillPatternColorID = source.FillPatternColorID;
            if (source.FillColor != null)
            {
                _fillColor = (double[])source.FillColor.Clone();
            }
            _strokeAlpha = source.StrokeAlpha;
            _fillAlpha = source.FillAlpha;
            _lineWidth = source.LineWidth;
            _lineCap = source.LineCap;
            _lineJoin = source.LineJoin;
            _dashPhase = source.DashPhase;
            if (source.DashPattern != null)
            {
                _dashPattern = (double[])source.DashPattern.Clone();
            }
            _miterLimit = source.MiterLimit;
            _CTM = new PdfMatrix(source.CTM);
            _Tm = new PdfMatrix(source.Tm);
            _Tlm = new PdfMatrix(source.Tlm);
            _characterSpacing = source.CharacterSpacing;
            _wordSpacing = source.WordSpacing;
            _horizontalScaling = source.HorizontalScaling;
            _textLeading = source.TextLeading;
            _textRenderingMode = source.TextRenderingMode;
            _textRise = source.TextRise;
            _fontSize = source.FontSize;
            _fontDictionaryID = source.FontDictionaryID;
            _fontDictionary = source.FontDictionary;
            _clipDepth = source.ClipDepth;
            _blendMode = source.BlendMode;
            _transparencyGroupMode = source.TransparencyGroupMode;
            _clipRegion = source._clipRegion;
        }

        internal PdfPathVisualObject ClipRegion
        {
            get
            {
                return _clipRegion;
            }
            set
            {
                _clipRegion = value;
            }
        }

        internal string TransparencyGroupMode
        {
            get
            {
                return _transparencyGroupMode;
            }
            set
            {
                _transparencyGroupMode = value;
            }
        }

        /// <summary>
        /// The getter returns the stored array itself, so a caller that edits its elements changes
        /// the recorded stroke color and the next comparison in ApplyPen.
        /// </summary>
        public virtual double[] StrokeColor
        {
            get
            {
                return _strokeColor;
            }
            set
            {
                _strokeColor = value;
            }
        }

        public PdfColorSpace StrokeColorSpace
        {
            get
            {
                return _strokeColorSpace;
            }
            set
            {
                _strokeColorSpace = value;
            }
        }

        public string StrokePatternColorID
        {
            get
            {
                return _strokePatternColorID;
            }
            set
            {
                _strokePatternColorID = value;
            }
        }

        public string StrokeColorSpaceID
        {
            get
            {
                return _strokeColorSpaceID;
            }
            set
            {
                _strokeColorSpaceID = value;
            }
        }

        public virtual double[] FillColor
        {
            get
            {
                return _fillColor;
            }
            set
            {
                _fillColor = value;
            }
        }

        public PdfColorSpace FillColorSpace
        {
            get
            {
                return _fillColorSpace;
            }
            set
            {
                _fillColorSpace = value;
            }
        }

        public string FillPatternColorID
        {
            get
            {
                return _fillPatternColorID;
            }
            set
            {
                _fillPatternColorID = value;
            }
        }

        public string FillColorSpaceID
        {
            get
            {
                return _fillColorSpaceID;
            }
            set
            {
                _fillColorSpaceID = value;
            }
        }

        public double LineWidth
        {
            get
            {
                return _lineWidth;
            }
            set
            {
                _lineWidth = value;
            }
        }

        public double MiterLimit
        {
            get
            {
                return _miterLimit;
            }
            set
            {
                _miterLimit = value;
            }
        }

        public PdfLineCap LineCap
        {
            get
            {
                return _lineCap;
            }
            set
            {
                _lineCap = value;
            }
        }

        public PdfLineJoin LineJoin
        {
            get
            {
                return _lineJoin;
            }
            set
            {
                _lineJoin = value;
            }
        }

        public PdfBlendMode BlendMode
        {
            get
            {
                return _blendMode;
            }
            set
            {
                _blendMode = value;
            }
        }

        public double StrokeAlpha
        {
            get
            {
                return _strokeAlpha;
            }
            set
            {
                _strokeAlpha = value;
            }
        }

        public double FillAlpha
        {
            get
            {
                return _fillAlpha;
            }
            set
            {
                _fillAlpha = value;
            }
        }

        public double DashPhase
        {
            get
            {
                return _dashPhase;
            }
            set
            {
                _dashPhase = value;
            }
        }

        /// <summary>
        /// The setter stores the array reference as given; only UpdateFromGraphicsState and
        /// ApplyPen store clones.
        /// </summary>
        public double[] DashPattern
        {
            get
            {
                return _dashPattern;
            }
            set
            {
                _dashPattern = value;
            }
        }

        /// <summary>
        /// Returns and stores the matrix object itself; only UpdateFromGraphicsState builds new
        /// matrices from another state's.
        /// </summary>
        public PdfMatrix CTM
        {
            get
            {
                return _CTM;
            }
            set
            {
                _CTM = value;
            }
        }

        public PdfCosDictionary FontDictionary
        {
            get
            {
                return _fontDictionary;
            }
            set
            {
                _fontDictionary = value;
            }
        }

        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
            }
        }

        public string FontDictionaryID
        {
            get
            {
                return _fontDictionaryID;
            }
            set
            {
                _fontDictionaryID = value;
            }
        }

        public PdfMatrix Tm
        {
            get
            {
                return _Tm;
            }
            set
            {
                _Tm = value;
            }
        }

        public PdfMatrix Tlm
        {
            get
            {
                return _Tlm;
            }
            set
            {
                _Tlm = value;
            }
        }

        public double CharacterSpacing
        {
            get
            {
                return _characterSpacing;
            }
            set
            {
                _characterSpacing = value;
            }
        }

        public double WordSpacing
        {
            get
            {
                return _wordSpacing;
            }
            set
            {
                _wordSpacing = value;
            }
        }

        public double HorizontalScaling
        {
            get
            {
                return _horizontalScaling;
            }
            set
            {
                _horizontalScaling = value;
            }
        }

        public double TextLeading
        {
            get
            {
                return _textLeading;
            }
            set
            {
                _textLeading = value;
            }
        }

        public PdfTextRenderingMode TextRenderingMode
        {
            get
            {
                return _textRenderingMode;
            }
            set
            {
                _textRenderingMode = value;
            }
        }

        public double TextRise
        {
            get
            {
                return _textRise;
            }
            set
            {
                _textRise = value;
            }
        }

        public int ClipDepth
        {
            get
            {
                return _clipDepth;
            }
            set
            {
                _clipDepth = value;
            }
        }

        /// <summary>
        /// Brings the recorded stroke state in line with pen, writing one operator per changed
        /// value and updating the matching field. Values that already match write nothing, and a
        /// null pen writes nothing. Color resources are registered with pageData before the
        /// comparison, so they are added even when no color operator follows.
        /// </summary>
        internal void ApplyPen(Stream outputStream, PdfPen pen, PdfContentStreamContainer pageData)
        {
            //handle change in pen
			if (pen == null)
            {
                return;
            }
            if (pen.Color != null)
            {
                string resourceName = string.Empty;
                string patternName = null;
                double[] color = null;

                // Pattern colors take one of two paths. An uncolored tiling pattern needs a
                // separate paint color and a color space that names it, while any other pattern
                // uses the name /Pattern directly.
                if (pen.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    PdfPattern pattern = ((pen.Color.ColorSpace) as PdfPatternColorSpace).Pattern;
                    PdfUncoloredTilingPattern ntPattern = pattern as PdfUncoloredTilingPattern;
                    if (ntPattern != null)
                    {
                        PdfPatternPen patternPen = pen as PdfPatternPen;
                        if (patternPen.UncoloredPatternPaintColor == null)
                        {
                            // The exception is thrown before any operator is written, so the
                            // stream is left unchanged for this pen.
                            throw new ArgumentException("The pattern pen uses an uncolored pattern but it does not specify a color for painting the pattern.");
                        }
                        color = patternPen.UncoloredPatternPaintColor.Components;
                        // The paint color's own color space is registered to get its resource
                        // name, which is then stored as element 1 of the pattern color space's
                        // array.
                        string ntColorSpaceName = pageData.AddColorSpaceResource(patternPen.UncoloredPatternPaintColor.ColorSpace);
                        resourceName = pageData.AddColorSpaceResource(pen.Color.ColorSpace);
                        ((pen.Color.ColorSpace) as PdfPatternColorSpace).CosArray[1] = new PdfCosName(ntColorSpaceName);
                    }
                    else
                    {
                        resourceName = "/Pattern";
                    }
                    // Both pattern paths register the pattern itself and keep its resource name
                    // for SetStrokeColorN below.
                    patternName = pageData.AddPatternResource(pattern);
                }
                else
                {
                    resourceName = pageData.AddColorSpaceResource(pen.Color.ColorSpace);
                }

                // All color output is skipped when CompareComponents reports the pen's components
                // equal to the recorded ones. Within a change, the color space operator is written
                // only when the space also differs, so switching between two colors in one space
                // writes just the color operator.
                if (!pen.Color.CompareComponents(_strokeColor))
                {
                    if (!pen.Color.ColorSpace.Equals(_strokeColorSpace))
                    {						
						ContentOperatorWriter.SetStrokeColorSpace(outputStream, resourceName);
                    }
                    _strokeColor = pen.Color.Components;
                    _strokeColorSpace = pen.Color.ColorSpace;
                    // There are three cases: without a pattern the plain components are written, a
                    // colored pattern writes only the pattern name, and an uncolored pattern
                    // writes the pattern name with the components of UncoloredPatternPaintColor.
                    if (patternName == null)
                    {
                        ContentOperatorWriter.SetStrokeColor(outputStream, _strokeColorSpace, _strokeColor, 0, _strokeColor.Length);
                    }
                    else if (color == null)
                    {
                        ContentOperatorWriter.SetStrokeColorN(outputStream, _strokeColorSpace, patternName, null, 0, 0);
                    }
                    else
                    {
                        ContentOperatorWriter.SetStrokeColorN(outputStream, _strokeColorSpace, patternName, color, 0, color.Length);
                    }
                }
            }
            // Width, cap and join are checked independently of color, so a pen with a null Color
            // still updates them.
            if (pen.Width != _lineWidth)
            {
                _lineWidth = pen.Width;
                ContentOperatorWriter.SetLineWidth(outputStream, _lineWidth);
            }
            if (pen.LineCap != _lineCap)
            {
                _lineCap = pen.LineCap;
                ContentOperatorWriter.SetLineCap(outputStream, (int)_lineCap);
            }
            if (pen.LineJoin != _lineJoin)
            {
                _lineJoin = pen.LineJoin;
                ContentOperatorWriter.SetLineJoin(outputStream, (int)_lineJoin);
            }
            // DashPattern is compared by reference, not element by element; the stored value is a
            // clone of the pen's array, or null when the pen has none.
            if (pen.DashOffset != _dashPhase || pen.DashPattern != _dashPattern)
            {
                _dashPhase = pen.DashOffset;
                _dashPattern = pen.DashPattern != null ? (double[])pen.DashPattern.Clone() : null;
                ContentOperatorWriter.SetDashPattern(outputStream, _dashPattern, _dashPhase);
            }
        }

        /// <summary>
        /// Fill counterpart of ApplyPen, with the same pattern handling and change test applied to
        /// the recorded fill color and fill color space and no line settings. A null brush or a
        /// brush with a null Color writes nothing.
        /// </summary>
        internal void ApplyBrush(Stream outputStream, PdfBrush brush, PdfContentStreamContainer pageData)
        {
            if (brush == null)
            {
                return;
            }
			
			if (brush.Color == null)
            {
                return;
            }
			
			string resourceName = string.Empty;
			string patternName = null;
			double[] color = null;

			if (brush.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				PdfPattern pattern = ((brush.Color.ColorSpace) as PdfPatternColorSpace).Pattern;
				PdfUncoloredTilingPattern ntPattern = pattern as PdfUncoloredTilingPattern;
				if (ntPattern != null)
				{
					PdfPatternBrush patternBrush = brush as PdfPatternBrush;
					if (patternBrush.UncoloredPatternPaintColor == null)
					{
						// Raised before any fill operator is written, with the same condition as
						// the pen check.
						throw new ArgumentException("The pattern brush uses an uncolored pattern but it does not specify a color for painting the pattern.");
					}
					color = patternBrush.UncoloredPatternPaintColor.Components;
					string ntColorSpaceName = pageData.AddColorSpaceResource(patternBrush.UncoloredPatternPaintColor.ColorSpace);
					resourceName = pageData.AddColorSpaceResource(brush.Color.ColorSpace);
					((brush.Color.ColorSpace) as PdfPatternColorSpace).CosArray[1] = new PdfCosName(ntColorSpaceName);
				}
				else
				{
					resourceName = "/Pattern";
				}
				patternName = pageData.AddPatternResource(pattern);
			}
			else
			{
				resourceName = pageData.AddColorSpaceResource(brush.Color.ColorSpace);
			}

			if (!brush.Color.CompareComponents(_fillColor))
			{
                // As for strokes, the fill color space operator is written only inside a change of
                // components, and only when the space differs from the recorded one.
                if (!brush.Color.ColorSpace.Equals(_fillColorSpace))
				{					
					ContentOperatorWriter.SetFillColorSpace(outputStream, resourceName);
				}
				_fillColor = brush.Color.Components;
				_fillColorSpace = brush.Color.ColorSpace;
				if (patternName == null)
				{
					ContentOperatorWriter.SetFillColor(outputStream, _fillColorSpace, _fillColor, 0, _fillColor.Length);
				}
				else if (color == null)
				{
					ContentOperatorWriter.SetFillColorN(outputStream, _fillColorSpace, patternName, null, 0, 0);
				}
				else
				{
					ContentOperatorWriter.SetFillColorN(outputStream, _fillColorSpace, patternName, color, 0, color.Length);
				}
			}
        }

        /// <summary>
        /// Returns the /BaseFont value of the current font dictionary without its leading slash, or
        /// the part after the first plus sign when one is present. For example, /ABCDEF+Arial has
        /// its plus at index 7 and gives Arial, and /Helvetica gives Helvetica. With no font
        /// dictionary, or no /BaseFont entry, the result is an empty string.
        /// </summary>
        internal string GetFontName()
        {
			string text = string.Empty;

			if (_fontDictionary != null)
			{
				text = _fontDictionary.GetKeyValueAsString("/BaseFont", string.Empty);
				int num = text.IndexOf("+");
				if (num >= 0)
				{
					text = text.Substring(num + 1);
				}
				else if (text.StartsWith("/"))
				{
					text = text.Substring(1);
				}
			}
			return text;			
        }

        private PdfPathVisualObject _clipRegion;
        private string _transparencyGroupMode;
        private double[] _strokeColor;
        private PdfColorSpace _strokeColorSpace;
        private string _strokeColorSpaceID;
        private string _strokePatternColorID;
        private double[] _fillColor;
        private PdfColorSpace _fillColorSpace;
        private string _fillPatternColorID;
        private string _fillColorSpaceID;
        private double _strokeAlpha;
        private double _fillAlpha;
        private double _lineWidth;
        private double _miterLimit;
        private PdfLineCap _lineCap;
        private PdfLineJoin _lineJoin;
        private PdfBlendMode _blendMode;
        private double _dashPhase;
        /// <summary>
        /// May be null after ApplyPen is given a pen without a dash pattern.
        /// </summary>
        private double[] _dashPattern;
        private PdfMatrix _CTM;
        private PdfCosDictionary _fontDictionary;
        private double _fontSize;
        private string _fontDictionaryID;
        private PdfMatrix _Tm;
        private PdfMatrix _Tlm;
        private double _characterSpacing;
        private double _wordSpacing;
        private double _horizontalScaling;
        private double _textLeading;
        private PdfTextRenderingMode _textRenderingMode;
        private double _textRise;
        private int _clipDepth;
    }
}
