/*
 * Tracks the PDF graphics and text state while a content stream is written: stroke and fill colour
 * and colour space, alpha, line style, dash, the CTM, text and text-line matrices, text
 * parameters, clip depth, blend mode and overprint flags. Reset sets the starting values, and
 * UpdateFromGraphicsState or Create copy them from another state. The two SaveMenu overloads
 * compare a pen or brush with the tracked values. They write operators through VectorLoader only
 * for what differs, then store the new values so repeated calls emit nothing. Colour spaces and
 * patterns are registered with a PdfContentStreamContainer to get the resource names those
 * operators use.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// EditorBrowsable(Never) only hides the type from IntelliSense completion; it stays public and
	/// usable.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PdfGraphicsState
	{
		public PdfGraphicsState()
		{
			// Reset is virtual, so an override runs here before any derived constructor body has
			// run.
			Reset();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void Reset()
		{
			// Stroke and fill both start in the gray colour space, with the colour-space name
			// taken from ClientSettings.CloneDirectory and empty pattern IDs.
			m_strokeColorSpace = PdfGrayColorSpace.Instance;
			m_strokeColorSpaceID = ClientSettings.CloneDirectory(15432);
			m_strokePatternColorID = "";
			// Both colours point at the one static single-element array, so writing into it in
			// place would change stroke and fill for every state still holding it.
			m_strokeColor = s_syncObject;
			m_fillColorSpace = PdfGrayColorSpace.Instance;
			m_fillColorSpaceID = ClientSettings.CloneDirectory(15432);
			m_fillPatternColorID = "";
			m_fillColor = s_syncObject;
			m_strokeAlpha = 1.0;
			m_fillAlpha = 1.0;
			m_lineWidth = 1.0;
			m_lineCap = PdfLineCap.Flat;
			m_lineJoin = PdfLineJoin.Miter;
			m_dashPhase = 0.0;
			m_dashPattern = null;
			m_miterLimit = 10.0;
			// Fresh matrix objects are allocated here; UpdateFromGraphicsState later writes into
			// these objects instead of replacing them.
			m_ctm = new PdfMatrix();
			m_tm = new PdfMatrix();
			m_tlm = new PdfMatrix();
			m_characterSpacing = 0.0;
			m_wordSpacing = 0.0;
			m_horizontalScaling = 1.0;
			m_textLeading = 0.0;
			m_textRenderingMode = PdfTextRenderingMode.FillText;
			m_textRise = 0.0;
			m_clipDepth = 0;
			m_blendMode = PdfBlendMode.Normal;
			m_transparencyGroupMode = "";
			m_firstPathTreeNode = null;
			m_strokeOverprint = false;
			m_fillOverprint = false;
			m_overprintMode = 0;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void UpdateFromGraphicsState(PdfGraphicsState source)
		{
			// Colours, colour spaces, dash pattern and font dictionary are assigned by reference,
			// so this state and source share those arrays and objects.
			m_strokeColorSpace = source.StrokeColorSpace;
			m_strokeColorSpaceID = source.StrokeColorSpaceID;
			m_strokePatternColorID = source.StrokePatternColorID;
			m_strokeColor = source.StrokeColor;
			m_fillColorSpace = source.FillColorSpace;
			m_fillColorSpaceID = source.FillColorSpaceID;
			m_fillPatternColorID = source.FillPatternColorID;
			m_fillColor = source.FillColor;
			m_strokeAlpha = source.StrokeAlpha;
			m_fillAlpha = source.FillAlpha;
			m_lineWidth = source.LineWidth;
			m_lineCap = source.LineCap;
			m_lineJoin = source.LineJoin;
			m_dashPhase = source.DashPhase;
			m_dashPattern = source.DashPattern;
			m_miterLimit = source.MiterLimit;
			// Matrices go through UpdateFrom on this state's existing objects rather than taking
			// the source's references.
			m_ctm.UpdateFrom(source.CTM);
			m_tm.UpdateFrom(source.Tm);
			m_tlm.UpdateFrom(source.Tlm);
			m_characterSpacing = source.CharacterSpacing;
			m_wordSpacing = source.WordSpacing;
			m_horizontalScaling = source.HorizontalScaling;
			m_textLeading = source.TextLeading;
			m_textRenderingMode = source.TextRenderingMode;
			m_textRise = source.TextRise;
			// Font size, font dictionary ID and font dictionary are copied here, although Reset
			// does not set them.
			m_fontSize = source.FontSize;
			m_fontDictionaryID = source.FontDictionaryID;
			m_fontDictionary = source.FontDictionary;
			m_clipDepth = source.ClipDepth;
			m_blendMode = source.BlendMode;
			m_transparencyGroupMode = source.EnableToolbox;
			// The path node and overprint values are read from source's private fields directly,
			// which the same class allows.
			m_firstPathTreeNode = source.m_firstPathTreeNode;
			m_strokeOverprint = source.m_strokeOverprint;
			m_fillOverprint = source.m_fillOverprint;
			m_overprintMode = source.m_overprintMode;
		}

		/// <summary>
		/// Builds a default state and then overwrites it from source; the result keeps its own
		/// matrix objects but shares the referenced arrays.
		/// </summary>
		public static PdfGraphicsState Create(PdfGraphicsState source)
		{
			PdfGraphicsState graphicsState = new PdfGraphicsState();
			graphicsState.UpdateFromGraphicsState(source);

			return graphicsState;
		}

		internal PdfPathVisualObject CopyTreeNode
		{
			get { return m_firstPathTreeNode; }
			set { m_firstPathTreeNode = value; }
		}

		internal string EnableToolbox
		{
			get { return m_transparencyGroupMode; }
			set { m_transparencyGroupMode = value; }
		}

		/// <summary>
		/// The setter stores the array itself, and SaveMenu later compares incoming pen colours
		/// against it.
		/// </summary>
		public virtual double[] StrokeColor
		{
			get { return m_strokeColor; }
			set { m_strokeColor = value; }
		}

		public PdfColorSpace StrokeColorSpace
		{
			get { return m_strokeColorSpace; }
			set { m_strokeColorSpace = value; }
		}

		public string StrokePatternColorID
		{
			get { return m_strokePatternColorID; }
			set { m_strokePatternColorID = value; }
		}

		public string StrokeColorSpaceID
		{
			get { return m_strokeColorSpaceID; }
			set { m_strokeColorSpaceID = value; }
		}

		public virtual double[] FillColor
		{
			get { return m_fillColor; }
			set { m_fillColor = value; }
		}

		public PdfColorSpace FillColorSpace
		{
			get { return m_fillColorSpace; }
			set { m_fillColorSpace = value; }
		}

		public string FillPatternColorID
		{
			get { return m_fillPatternColorID; }
			set { m_fillPatternColorID = value; }
		}

		public string FillColorSpaceID
		{
			get { return m_fillColorSpaceID; }
			set { m_fillColorSpaceID = value; }
		}

		public double LineWidth
		{
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}

		public double MiterLimit
		{
			get { return m_miterLimit; }
			set { m_miterLimit = value; }
		}

		public PdfLineCap LineCap
		{
			get { return m_lineCap; }
			set { m_lineCap = value; }
		}

		public PdfLineJoin LineJoin
		{
			get { return m_lineJoin; }
			set { m_lineJoin = value; }
		}

		public PdfBlendMode BlendMode
		{
			get { return m_blendMode; }
			set { m_blendMode = value; }
		}

		public double StrokeAlpha
		{
			get { return m_strokeAlpha; }
			set { m_strokeAlpha = value; }
		}

		public double FillAlpha
		{
			get { return m_fillAlpha; }
			set { m_fillAlpha = value; }
		}

		public double DashPhase
		{
			get { return m_dashPhase; }
			set { m_dashPhase = value; }
		}

		public double[] DashPattern
		{
			get { return m_dashPattern; }
			set { m_dashPattern = value; }
		}

		/// <summary>
		/// Setting CTM replaces the object that UpdateFromGraphicsState will afterwards write into.
		/// </summary>
		public PdfMatrix CTM
		{
			get { return m_ctm; }
			set { m_ctm = value; }
		}

		public PdfCosDictionary FontDictionary
		{
			get { return m_fontDictionary; }
			set { m_fontDictionary = value; }
		}

		public double FontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		public string FontDictionaryID
		{
			get { return m_fontDictionaryID; }
			set { m_fontDictionaryID = value; }
		}

		public PdfMatrix Tm
		{
			get { return m_tm; }
			set { m_tm = value; }
		}

		public PdfMatrix Tlm
		{
			get { return m_tlm; }
			set { m_tlm = value; }
		}

		public double CharacterSpacing
		{
			get { return m_characterSpacing; }
			set { m_characterSpacing = value; }
		}

		public double WordSpacing
		{
			get { return m_wordSpacing; }
			set { m_wordSpacing = value; }
		}

		public double HorizontalScaling
		{
			get { return m_horizontalScaling; }
			set { m_horizontalScaling = value; }
		}

		public double TextLeading
		{
			get { return m_textLeading; }
			set { m_textLeading = value; }
		}

		public PdfTextRenderingMode TextRenderingMode
		{
			get { return m_textRenderingMode; }
			set { m_textRenderingMode = value; }
		}

		public double TextRise
		{
			get { return m_textRise; }
			set { m_textRise = value; }
		}

		public int ClipDepth
		{
			get { return m_clipDepth; }
			set { m_clipDepth = value; }
		}

		public bool StrokeOverprint
		{
			get { return m_strokeOverprint; }
			set { m_strokeOverprint = value; }
		}

		public bool FillOverprint
		{
			get { return m_fillOverprint; }
			set { m_fillOverprint = value; }
		}

		public int OverprintMode
		{
			get { return m_overprintMode; }
			set { m_overprintMode = value; }
		}

		/// <summary>
		/// Pen overload: updates stroke colour and line settings, writing an operator only for each
		/// value that differs from the tracked one.
		/// </summary>
		internal void SaveMenu(System.IO.Stream contentStream, PdfPen newPen, PdfContentStreamContainer resourceManager)
		{
			if (newPen == null)
				return;

			// Without a colour, only width, cap, join and dash are compared.
			if (newPen.Color != null)
			{
				string colorSpaceResourceID = "";
				string patternResourceID = null;
				double[] patternPaintColor = null;

				if (newPen.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					PdfPattern pattern = (((PdfPatternColorSpace)newPen.Color.ColorSpace).Pattern);

					if (pattern != null)
					{
						// An uncoloured tiling pattern needs a PdfPatternPen carrying a paint
						// colour; otherwise an ArgumentException is thrown with a message from
						// ClientSettings.
						if (pattern is PdfUncoloredTilingPattern)
						{
							PdfPatternPen pen = (newPen as PdfPatternPen);

							if (pen.UncoloredPatternPaintColor == null)
								throw new System.ArgumentException(ClientSettings.CloneDirectory(75218));

							patternPaintColor = pen.UncoloredPatternPaintColor.ListBuilder;

							// The paint colour space is registered first; the pattern colour space
							// is registered next, and only then is its element 1 set to the paint
							// space's resource name.
							string paintColorResourceID = resourceManager.CopyTreeNode(pen.UncoloredPatternPaintColor.ColorSpace);

							colorSpaceResourceID = resourceManager.CopyTreeNode(newPen.Color.ColorSpace);

							((PdfPatternColorSpace)newPen.Color.ColorSpace).Enable[1] = new PdfCosName(paintColorResourceID);
						}
						else
						{
							// Other patterns use a fixed name from ClientSettings instead of
							// registering the colour space.
							colorSpaceResourceID = ClientSettings.CloneDirectory(15499);
						}

						// When the pattern is null, neither ID is set, so the plain-components
						// branch below runs with an empty colour-space name.
						patternResourceID = resourceManager.IncreasePackage(pattern);
					}
				}
				else
				{
					colorSpaceResourceID = resourceManager.CopyTreeNode(newPen.Color.ColorSpace);
				}

				// Nothing is written unless NavigatePage returns false against the tracked stroke
				// components; the colour-space operator is added only when the space differs by
				// Equals.
				if (!newPen.Color.NavigatePage(m_strokeColor))
				{
					if (!newPen.Color.ColorSpace.Equals(m_strokeColorSpace))
						MivaFen.Mono.VectorLoader.AttachConfig(contentStream, colorSpaceResourceID);

					m_strokeColor = newPen.Color.ListBuilder;
					m_strokeColorSpace = newPen.Color.ColorSpace;

					// Three cases: no pattern writes the components; a coloured pattern writes
					// only its name with zero operands; an uncoloured one adds the paint
					// components, e.g. three for an RGB paint colour.
					if (patternResourceID == null)
					{
						MivaFen.Mono.VectorLoader.Enable(contentStream, m_strokeColorSpace, m_strokeColor, 0, m_strokeColor.Length);
					}
					else if (patternPaintColor == null)
					{
						MivaFen.Mono.VectorLoader.ResolveAspect(contentStream, m_strokeColorSpace, patternResourceID, null, 0, 0);
					}
					else
					{
						MivaFen.Mono.VectorLoader.ResolveAspect(contentStream, m_strokeColorSpace, patternResourceID, patternPaintColor, 0, patternPaintColor.Length);
					}
				}
			}

			// Exact double comparison: width 1.0 then 1.0 writes nothing, while 1.0 then 0.5
			// writes once and stores 0.5.
			if (newPen.Width != m_lineWidth)
			{
				m_lineWidth = newPen.Width;

				MivaFen.Mono.VectorLoader.FindPlugin(contentStream, m_lineWidth);
			}

			if (newPen.LineCap != m_lineCap)
			{
				m_lineCap = newPen.LineCap;

				// Cap and join enums are cast to int and written as the numeric operand.
				MivaFen.Mono.VectorLoader.NavigateLine(contentStream, (int)m_lineCap);
			}

			if (newPen.LineJoin != m_lineJoin)
			{
				m_lineJoin = newPen.LineJoin;

				MivaFen.Mono.VectorLoader.ExitActivity(contentStream, (int)m_lineJoin);
			}

			// Array != compares references, and the stored value is a clone, so any non-null pen
			// pattern mismatches and this branch runs on every call with a dashed pen.
			if (newPen.DashOffset != m_dashPhase || newPen.DashPattern != m_dashPattern)
			{
				m_dashPhase = newPen.DashOffset;

				m_dashPattern = newPen.DashPattern != null ? (double[])newPen.DashPattern.Clone() : null;

				MivaFen.Mono.VectorLoader.CloneReference(contentStream, m_dashPattern, m_dashPhase);
			}
		}

		/// <summary>
		/// Brush overload: the same colour logic for fill, with fill operators and no line
		/// settings; a null brush or colour writes nothing.
		/// </summary>
		internal void SaveMenu(System.IO.Stream contentStream, PdfBrush newBrush, PdfContentStreamContainer resourceManager)
		{
			if (newBrush == null || newBrush.Color == null)
				return;

			string colorSpaceResourceID = "";
			string patternResourceID = null;
			double[] patternPaintColor = null;

			if (newBrush.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				PdfPattern pattern = (((PdfPatternColorSpace)newBrush.Color.ColorSpace).Pattern);

				if (pattern != null)
				{
					if (pattern is PdfUncoloredTilingPattern)
					{
						PdfPatternBrush brush = (newBrush as PdfPatternBrush);

						// As for pens, an uncoloured tiling pattern needs a PdfPatternBrush with a
						// paint colour, or an ArgumentException is thrown.
						if (brush.UncoloredPatternPaintColor == null)
							throw new System.ArgumentException(ClientSettings.CloneDirectory(75418));

						patternPaintColor = brush.UncoloredPatternPaintColor.ListBuilder;

						string paintColorResourceID = resourceManager.CopyTreeNode(brush.UncoloredPatternPaintColor.ColorSpace);

						colorSpaceResourceID = resourceManager.CopyTreeNode(newBrush.Color.ColorSpace);

						((PdfPatternColorSpace)newBrush.Color.ColorSpace).Enable[1] = new PdfCosName(paintColorResourceID);
					}
					else
					{
						colorSpaceResourceID = ClientSettings.CloneDirectory(15499);
					}

					patternResourceID = resourceManager.IncreasePackage(pattern);
				}
			}
			else
			{
				colorSpaceResourceID = resourceManager.CopyTreeNode(newBrush.Color.ColorSpace);
			}

			// Fill colour and space are stored only when NavigatePage returns false for the
			// tracked fill components.
			if (!newBrush.Color.NavigatePage(m_fillColor))
			{
				if (!newBrush.Color.ColorSpace.Equals(m_fillColorSpace))
					MivaFen.Mono.VectorLoader.ReduceResource(contentStream, colorSpaceResourceID);

				m_fillColor = newBrush.Color.ListBuilder;
				m_fillColorSpace = newBrush.Color.ColorSpace;

				if (patternResourceID == null)
				{
					MivaFen.Mono.VectorLoader.CloseDockingPane(contentStream, m_fillColorSpace, m_fillColor, 0, m_fillColor.Length);
				}
				else if (patternPaintColor == null)
				{
					MivaFen.Mono.VectorLoader.HideTeltanex(contentStream, m_fillColorSpace, patternResourceID, null, 0, 0);
				}
				else
				{
					MivaFen.Mono.VectorLoader.HideTeltanex(contentStream, m_fillColorSpace, patternResourceID, patternPaintColor, 0, patternPaintColor.Length);
				}
			}
		}

		/// <summary>
		/// Reads a string entry from the font dictionary, defaulting to "", and trims a prefix;
		/// returns "" when no font dictionary is set.
		/// </summary>
		internal string IncreasePackage()
		{
			string fontDictionaryKeyID = "";

			if (m_fontDictionary != null)
			{
				fontDictionaryKeyID = m_fontDictionary.ViewCommand(ClientSettings.CloneDirectory(68775), "");

				int index = fontDictionaryKeyID.IndexOf(ClientSettings.CloneDirectory(25386));

				if (index >= 0)
				{
					// If the separator is found at index 3 of a 10-character value, Substring(4)
					// keeps the last 6 characters.
					fontDictionaryKeyID = fontDictionaryKeyID.Substring(index + 1);
				}
				else if (fontDictionaryKeyID.StartsWith(ClientSettings.CloneDirectory(131)))
				{
					// Without a separator, one leading marker character is dropped.
					fontDictionaryKeyID = fontDictionaryKeyID.Substring(1);
				}
			}

			return fontDictionaryKeyID;
		}

		/// <summary>
		/// Shared by every instance after Reset as the initial stroke and fill colour; holds one
		/// 0.0 component.
		/// </summary>
		private static double[] s_syncObject = new double[1];

		private PdfPathVisualObject m_firstPathTreeNode;

		private string m_transparencyGroupMode;

		private string m_fontDictionaryID;

		private PdfColorSpace m_strokeColorSpace;

		private string m_strokePatternColorID;

		private string m_strokeColorSpaceID;

		private double[] m_strokeColor;

		private PdfColorSpace m_fillColorSpace;

		private string m_fillPatternColorID;

		private string m_fillColorSpaceID;

		private double[] m_fillColor;

		private double m_strokeAlpha;

		private double m_fillAlpha;

		private double m_lineWidth;

		private PdfLineCap m_lineCap;

		private PdfLineJoin m_lineJoin;

		private PdfBlendMode m_blendMode;

		private double m_dashPhase;

		/// <summary>
		/// Holds the clone made by SaveMenu, or the array assigned through DashPattern or
		/// UpdateFromGraphicsState.
		/// </summary>
		private double[] m_dashPattern;

		private double m_miterLimit;

		private PdfMatrix m_ctm;

		private PdfMatrix m_tm;

		private PdfMatrix m_tlm;

		private PdfCosDictionary m_fontDictionary;

		private double m_characterSpacing;

		private double m_wordSpacing;

		private double m_horizontalScaling;

		private double m_textLeading;

		private PdfTextRenderingMode m_textRenderingMode;

		private double m_textRise;

		private double m_fontSize;

		/// <summary>
		/// Set to 0 by Reset and copied by UpdateFromGraphicsState; nothing else in this class
		/// changes it.
		/// </summary>
		private int m_clipDepth;

		private bool m_strokeOverprint;

		private bool m_fillOverprint;

		private int m_overprintMode;
	}
}
