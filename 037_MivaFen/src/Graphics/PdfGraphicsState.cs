using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Media;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Graphics.Text;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>Represents the PDF graphcis state</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfGraphicsState
	{
		private PdfPathVisualObject pathVisualObject;
		private string joinForm;

		private double[] strokeColor;
		private PdfColorSpace strokeColorSpace;
		private string strokePatternColorID;
		private string strokeColorSpaceID;

		private double[] fillColor;
		private PdfColorSpace fillColorSpace;
		private string fillPatternColorID;
		private string fillColorSpaceID;

		private double lineWidth;

		private double miterLimit;

		private PdfLineCap lineCap;
		private PdfLineJoin lineJoin;

		private PdfBlendMode blendMode;

		private double strokeAlpha;
		private double fillAlpha;
		private double dashPhase;
		private double[] dashPattern;
		private PdfMatrix ctm;
		private PdfCosDictionary fontDictionary;
		private double fontSize;
		private string fontDictionaryID;

		private PdfMatrix tm;
		private PdfMatrix tlm;
		private double characterSpacing;
		private double wordSpacing;
		private double horizontalScaling;
		private double textLeading;
		private PdfTextRenderingMode textRenderingMode;
		private double textRise;

		private int clipDepth;

		private bool strokeOverprint;
		private bool fillOverprint;

		private int overprintMode;

		/// <summary>Creates new instance of PdfGraphicsState.</summary>
		public PdfGraphicsState()
		{
			// Every field starts at the value that Reset assigns, so a fresh state matches the
			// defaults a content stream begins with.
			Reset();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Reset()
		{
			// Stroke and fill both start as gray with a single zero component, which is why
			// defaultColor has length 1.
			this.strokeColorSpace = PdfGrayColorSpace.Instance;
			this.strokeColorSpaceID = "DeviceGray";
			this.strokePatternColorID = "";
			// defaultColor is one shared static array, so it must never be written into in place;
			// LoadGroup replaces the reference instead.
			this.strokeColor = defaultColor;

			this.fillColorSpace = PdfGrayColorSpace.Instance;
			this.fillColorSpaceID = "DeviceGray";
			this.fillPatternColorID = "";
			this.fillColor = defaultColor;

			this.strokeAlpha = 1.0d;
			this.fillAlpha = 1.0d;
			this.lineWidth = 1.0d;
			this.lineCap = PdfLineCap.Flat;
			this.lineJoin = PdfLineJoin.Miter;
			this.dashPhase = 0.0d;
			this.dashPattern = null;
			this.miterLimit = 10d;
			// New matrix objects are created here because UpdateFromGraphicsState copies into
			// these instances rather than replacing them.
			this.ctm = new PdfMatrix();
			this.tm = new PdfMatrix();
			this.tlm = new PdfMatrix();
			this.characterSpacing = 0.0d;
			this.wordSpacing = 0.0d;
			this.horizontalScaling = 1.0d;
			this.textLeading = 0.0d;
			this.textRenderingMode = PdfTextRenderingMode.FillText;
			this.textRise = 0.0d;
			this.clipDepth = 0;
			this.blendMode = PdfBlendMode.Normal;
			this.joinForm = "";
			this.pathVisualObject = null;
			this.strokeOverprint = false;
			this.fillOverprint = false;
			this.overprintMode = 0;
		}

		/// <summary>
		/// One component, zero by default, matching the one-component gray space set in Reset.
		/// </summary>
		private static double[] defaultColor = new double[1];

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateFromGraphicsState(PdfGraphicsState source)
		{
			// Colour arrays, dash arrays, colour spaces and the font dictionary are copied by
			// reference, so source and copy share them.
			this.strokeColorSpace = source.StrokeColorSpace;
			this.strokeColorSpaceID = source.StrokeColorSpaceID;
			this.strokePatternColorID = source.StrokePatternColorID;
			this.strokeColor = source.StrokeColor;

			this.fillColorSpace = source.FillColorSpace;
			this.fillColorSpaceID = source.FillColorSpaceID;
			this.fillPatternColorID = source.FillPatternColorID;
			this.fillColor = source.FillColor;

			this.strokeAlpha = source.StrokeAlpha;
			this.fillAlpha = source.FillAlpha;
			this.lineWidth = source.LineWidth;
			this.lineCap = source.LineCap;
			this.lineJoin = source.LineJoin;
			this.dashPhase = source.DashPhase;
			this.dashPattern = source.DashPattern;
			this.miterLimit = source.MiterLimit;
			// The three matrices are copied by value through UpdateFrom, so later changes to the
			// source matrices do not reach this state.
			this.ctm.UpdateFrom(source.CTM);
			this.tm.UpdateFrom(source.Tm);
			this.tlm.UpdateFrom(source.Tlm);
			this.characterSpacing = source.CharacterSpacing;
			this.wordSpacing = source.WordSpacing;
			this.horizontalScaling = source.HorizontalScaling;
			this.textLeading = source.TextLeading;
			this.textRenderingMode = source.TextRenderingMode;
			this.textRise = source.TextRise;
			this.fontSize = source.FontSize;

			this.fontDictionaryID = source.FontDictionaryID;
			this.fontDictionary = source.FontDictionary;
			this.clipDepth = source.ClipDepth;
			this.blendMode = source.BlendMode;
			this.joinForm = source.JoinForm;
			// The path object, join form and overprint settings are read from the source's fields
			// directly rather than through properties.
			this.pathVisualObject = source.pathVisualObject;
			this.strokeOverprint = source.strokeOverprint;
			this.fillOverprint = source.fillOverprint;
			this.overprintMode = source.overprintMode;
		}

		/// <summary>Creates new instance of PdfGraphicsState and update it by copying properties from specified instance of PdfGraphicsState.</summary>
		/// <param name="source">The instance of PdfGraphicsState</param>
		/// <returns>New instance of PdfGraphicsState</returns>
		public static PdfGraphicsState Create(PdfGraphicsState source)
		{
			// Create is the way to take a snapshot, for example before a save, that can later be
			// restored through UpdateFromGraphicsState.
			PdfGraphicsState graphicsState = new PdfGraphicsState();
			graphicsState.UpdateFromGraphicsState(source);

			return graphicsState;
		}

		internal PdfPathVisualObject CloneView
		{
			get { return pathVisualObject; }
			set { pathVisualObject = value; }
		}

		internal string JoinForm
		{
			get { return joinForm; }
			set { joinForm = value; }
		}

		/// <summary>Gets or sets the global stroking color last used in path painting operators.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual double[] StrokeColor
		{
			get { return strokeColor; }
			set { strokeColor = value; }
		}

		/// <summary>Gets or sets the global stroking color space last used in path painting operators.</summary>
		public PdfColorSpace StrokeColorSpace
		{
			get { return strokeColorSpace; }
			set { strokeColorSpace = value; }
		}

		/// <summary>Gets or sets the global stroking pattern color ID last used in path painting operators.</summary>
		public string StrokePatternColorID
		{
			get { return strokePatternColorID; }
			set { strokePatternColorID = value; }
		}

		/// <summary>Gets or sets the global stroking color space ID last used in path painting operators.</summary>
		public string StrokeColorSpaceID
		{
			get { return strokeColorSpaceID; }
			set { strokeColorSpaceID = value; }
		}

		/// <summary>Gets or sets the global non stroking color last used in path painting operators.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual double[] FillColor
		{
			get { return fillColor; }
			set { fillColor = value; }
		}

		/// <summary>Gets or sets the last non stroking color space last used in path painting operators.</summary>
		public PdfColorSpace FillColorSpace
		{
			get { return fillColorSpace; }
			set { fillColorSpace = value; }
		}

		/// <summary>Gets or sets the global non stroking color ID last used in path painting operators.</summary>
		public string FillPatternColorID
		{
			get { return fillPatternColorID; }
			set { fillPatternColorID = value; }
		}

		/// <summary>Gets or sets the global non stroking color space ID last used in path painting operators.</summary>
		public string FillColorSpaceID
		{
			get { return fillColorSpaceID; }
			set { fillColorSpaceID = value; }
		}

		/// <summary>Gets or sets pen line width.</summary>
		public double LineWidth
		{
			get { return lineWidth; }
			set { lineWidth = value; }
		}

		/// <summary>Gets or sets the miter limit.</summary>
		public double MiterLimit
		{
			get { return miterLimit; }
			set { miterLimit = value; }
		}
		
		/// <summary>Gets or sets the pen line cap style.</summary>
		public PdfLineCap LineCap
		{
			get { return lineCap; }
			set { lineCap = value; }
		}
		
		/// <summary>Gets or sets the pen line join style.</summary>
		public PdfLineJoin LineJoin
		{
			get { return lineJoin; }
			set { lineJoin = value; }
		}

		/// <summary>Gets or sets the blend mode.</summary>
		public PdfBlendMode BlendMode
		{
			get { return blendMode; }
			set { blendMode = value; }
		}

		/// <summary>Gets or sets the alpha constant for stroking operations.</summary>
		public double StrokeAlpha
		{
			get { return strokeAlpha; }
			set { strokeAlpha = value; }
		}
		
		/// <summary>Gets or sets the alpha constant for non stroking operations.</summary>
		public double FillAlpha
		{
			get { return fillAlpha; }
			set { fillAlpha = value; }
		}

		/// <summary>Gets or sets the phase for dash pattern.</summary>
		public double DashPhase
		{
			get { return dashPhase; }
			set { dashPhase = value; }
		}

		/// <summary>Gets or sets the dash array.</summary>
		public double[] DashPattern
		{
			get { return dashPattern; }
			set { dashPattern = value; }
		}

		/// <summary>Gets or sets the current transformation matrix.</summary>
		public PdfMatrix CTM
		{
			get { return ctm; }
			set { ctm = value; }
		}

		/// <summary>Gets or sets the current text font.</summary>
		public PdfCosDictionary FontDictionary
		{
			get { return fontDictionary; }
			set { fontDictionary = value; }
		}

		/// <summary>Gets or sets the font size.</summary>
		public double FontSize
		{
			get { return fontSize; }
			set { fontSize = value; }
		}

		/// <summary>Gets or sets the ID of current text font.</summary>
		public string FontDictionaryID
		{
			get { return fontDictionaryID; }
			set { fontDictionaryID = value; }
		}

		/// <summary>Gets or sets the text matrix.</summary>
		public PdfMatrix Tm
		{
			get { return tm; }
			set { tm = value; }
		}
		
		/// <summary>Gets or sets the text line matrix.</summary>
		public PdfMatrix Tlm
		{
			get { return tlm; }
			set { tlm = value; }
		}

		/// <summary>Gets or sets the character spacing.</summary>
		public double CharacterSpacing
		{
			get { return characterSpacing; }
			set { characterSpacing = value; }
		}
		
		/// <summary>Gets or sets the word spacing.</summary>
		public double WordSpacing
		{
			get { return wordSpacing; }
			set { wordSpacing = value; }
		}

		/// <summary>Gets or sets the horizontal scaling.</summary>
		public double HorizontalScaling
		{
			get { return horizontalScaling; }
			set { horizontalScaling = value; }
		}

		/// <summary>Gets or sets the text leading.</summary>
		public double TextLeading
		{
			get { return textLeading; }
			set { textLeading = value; }
		}

		/// <summary>Gets or sets the text rendering mode.</summary>
		public PdfTextRenderingMode TextRenderingMode
		{
			get { return textRenderingMode; }
			set { textRenderingMode = value; }
		}

		/// <summary>Gets or sets the text rise.</summary>
		public double TextRise
		{
			get { return textRise; }
			set { textRise = value; }
		}

		/// <summary>Gets or sets the clip depth.</summary>
		public int ClipDepth
		{
			get { return clipDepth; }
			set { clipDepth = value; }
		}
		
		/// <summary>Specifies whether to use overprinting for stroking operations with a blend mode other than Normal.</summary>
		public bool StrokeOverprint
		{
			get { return strokeOverprint; }
			set { strokeOverprint = value; }
		}

		/// <summary>Specifies whether to use overprinting for non stroking operations with a blend mode other than Normal.</summary>
		public bool FillOverprint
		{
			get { return fillOverprint; }
			set { fillOverprint = value; }
		}

		/// <summary>Specifies the overprint mode.</summary>
		public int OverprintMode
		{
			get { return overprintMode; }
			set { overprintMode = value; }
		}

		/// <summary>
		/// Writes only the pen settings that differ from the tracked state and then records the new
		/// values, so repeated pens add nothing to the stream.
		/// </summary>
		internal void LoadGroup(Stream stream, PdfPen pen, PdfContentStreamContainer container)
		{
			// A null pen writes nothing and leaves the state unchanged.
			if (pen == null)
			{
				return;
			}

			if (pen.Color != null)
			{
				string colorSpaceOperator = "";
				string patternID = null;
				double[] paintColor = null;
				// For a pattern colour, colorSpaceOperator and patternID are filled in; for any
				// other colour only the colour space operator is resolved.
				if (pen.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					PdfPattern pattern = (pen.Color.ColorSpace as PdfPatternColorSpace).Pattern;
					// A pattern colour space with no pattern leaves patternID null, so the colour
					// is then written as a plain colour.
					if (pattern != null)
					{
						if (pattern is PdfUncoloredTilingPattern)
						{
							// An uncolored tiling pattern needs a separate paint colour, so the
							// pen is expected to be a PdfPatternPen here.
							PdfPatternPen patternPen = pen as PdfPatternPen;
							if (patternPen.UncoloredPatternPaintColor == null)
							{
								throw new ArgumentException("Invalid pattern pen - UncoloredPatternPaintColor can not be null.");
							}

							// The paint colour's space is registered in the container, and its
							// resource name is put into the pattern colour space's second entry so
							// the space refers to it.
							paintColor = patternPen.UncoloredPatternPaintColor.HideDialog;
							string paintColorSpaceID = container.TestDisk(patternPen.UncoloredPatternPaintColor.ColorSpace);
							colorSpaceOperator = container.TestDisk(pen.Color.ColorSpace);
							(pen.Color.ColorSpace as PdfPatternColorSpace).UncheckDirectory[1] = new MivaFen.Core.Cos.PdfCosName(paintColorSpaceID);
						}
						else
						{
							// Colored patterns carry their own colours and use the plain Pattern
							// space with no underlying space.
							colorSpaceOperator = "/Pattern cs";
						}
						patternID = container.BatchBuildDomain(pattern);
					}
				}
				else
				{
					colorSpaceOperator = container.TestDisk(pen.Color.ColorSpace);
				}

				// Nothing is written when the new colour equals the current stroke colour.
				if (!pen.Color.CopyDevice(strokeColor))
				{
					// The colour space operator is written only when the space changes; a new
					// colour in the same space needs only the colour operator.
					if (!pen.Color.ColorSpace.Equals(this.strokeColorSpace))
					{
						PathManager.ChangeEditor(stream, colorSpaceOperator);
					}

					// The colour array is stored by reference, so later changes to it would affect
					// the state's record of the current colour.
					this.strokeColor = pen.Color.HideDialog;
					this.strokeColorSpace = pen.Color.ColorSpace;

					if (patternID == null)
					{
						PathManager.ReduceDisk(stream, this.strokeColorSpace, this.strokeColor, 0, this.strokeColor.Length);
					}
					else
					{
						if (paintColor == null)
						{
							PathManager.ResolveSolution(stream, this.strokeColorSpace, patternID, null, 0, 0);
						}
						else
						{
							PathManager.ResolveSolution(stream, this.strokeColorSpace, patternID, paintColor, 0, paintColor.Length);
						}
					}
				}
			}

			// Width, cap, join and dash are each compared and written on their own, so changing
			// one setting writes only its own operator.
			if (pen.Width != this.lineWidth)
			{
				this.lineWidth = pen.Width;
				PathManager.OpenDevice(stream, this.lineWidth);
			}

			if (pen.LineCap != this.lineCap)
			{
				this.lineCap = pen.LineCap;
				PathManager.SaveQueue(stream, (int)this.lineCap);
			}

			if (pen.LineJoin != this.lineJoin)
			{
				this.lineJoin = pen.LineJoin;
				PathManager.ToggleAspect(stream, (int)this.lineJoin);
			}

			// The dash pattern is compared by reference, so a new array with the same values is
			// still written out.
			if ((pen.DashOffset != this.dashPhase) || (pen.DashPattern != this.dashPattern))
			{
				this.dashPhase = pen.DashOffset;
				// A copy is kept so that later edits to the pen's array cannot change the recorded
				// state unnoticed.
				this.dashPattern = pen.DashPattern != null ? (double[])pen.DashPattern.Clone() : null;
				PathManager.HideDialog(stream, this.dashPattern, this.dashPhase);
			}
		}

		/// <summary>
		/// Fill counterpart of the pen overload; it writes only the brush colour and reads and
		/// updates only the fill fields.
		/// </summary>
		internal void LoadGroup(Stream stream, PdfBrush brush, PdfContentStreamContainer container)
		{
			// A null brush or a brush without a colour writes nothing.
			if ((brush == null) || (brush.Color == null))
			{
				return;
			}

			string colorSpaceOperator = "";
			string patternID = null;
			double[] paintColor = null;
			if (brush.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				PdfPattern pattern = (brush.Color.ColorSpace as PdfPatternColorSpace).Pattern;
				if (pattern != null)
				{
					if (pattern is PdfUncoloredTilingPattern)
					{
						// The brush is expected to be a PdfPatternBrush whenever its pattern is an
						// uncolored tiling pattern.
						PdfPatternBrush patternBrush = brush as PdfPatternBrush;
						if (patternBrush.UncoloredPatternPaintColor == null)
						{
							throw new ArgumentException("Invalid pattern pen - UncoloredPatternPaintColor can not be null.");
						}

						paintColor = patternBrush.UncoloredPatternPaintColor.HideDialog;
						string paintColorSpaceID = container.TestDisk(patternBrush.UncoloredPatternPaintColor.ColorSpace);
						colorSpaceOperator = container.TestDisk(brush.Color.ColorSpace);
						(brush.Color.ColorSpace as PdfPatternColorSpace).UncheckDirectory[1] = new MivaFen.Core.Cos.PdfCosName(paintColorSpaceID);
					}
					else
					{
						colorSpaceOperator = "/Pattern cs";
					}
					patternID = container.BatchBuildDomain(pattern);
				}
			}
			else
			{
				colorSpaceOperator = container.TestDisk(brush.Color.ColorSpace);
			}

			// Nothing is written when the new colour equals the current fill colour.
			if (!brush.Color.CopyDevice(this.fillColor))
			{
				if (!brush.Color.ColorSpace.Equals(this.fillColorSpace))
				{
					PathManager.ToggleSelection(stream, colorSpaceOperator);
				}

				this.fillColor = brush.Color.HideDialog;
				this.fillColorSpace = brush.Color.ColorSpace;

				if (patternID == null)
				{
					PathManager.UnregisterTreeNode(stream, this.fillColorSpace, this.fillColor, 0, this.fillColor.Length);
				}
				else
				{
					if (paintColor == null)
					{
						PathManager.SelectFunction(stream, this.fillColorSpace, patternID, null, 0, 0);
					}
					else
					{
						PathManager.SelectFunction(stream, this.fillColorSpace, patternID, paintColor, 0, paintColor.Length);
					}
				}
			}
		}

		/// <summary>
		/// Returns the font's /Encoding value as a bare name, keeping only the part after the first
		/// dot if there is one, otherwise dropping a leading slash; for example "/WinAnsiEncoding"
		/// becomes "WinAnsiEncoding". Without a font it returns an empty string.
		/// </summary>
		internal string QuoteSymbol()
		{
			string encoding = "";
			if (this.fontDictionary != null)
			{
				encoding = fontDictionary.DetachIcon("/Encoding", "");
				int dotIndex = encoding.IndexOf('.');
				if (dotIndex >= 0)
				{
					encoding = encoding.Substring(dotIndex + 1);
				}
				else
				{
					if (encoding.StartsWith("/"))
					{
						encoding = encoding.Substring(1);
					}
				}
			}
			return encoding;
		}
	}
}
