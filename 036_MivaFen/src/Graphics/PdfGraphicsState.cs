/*
 * Caches the current stroke, fill, line, transform and text settings used while writing a content
 * stream. Reset sets the starting values, and the constructor calls it. UpdateFromGraphicsState
 * and Create copy another state: matrices are copied into this state's own instances, while arrays
 * and other objects are shared by reference. The two AllocateEmulator overloads compare a pen or
 * brush with the cached values and pass the stream to a PluginFactory writer only for settings
 * that differ, then cache the new values. The cache therefore has to stay in step with what was
 * written to that stream. GenerateDialog derives a string from the font dictionary.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics.Text;
using MivaFen.Win;
namespace MivaFen.Graphics
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfGraphicsState
	{
		/// <summary>
		/// Set to null by Reset and carried over by UpdateFromGraphicsState; it is read and written
		/// through ExtractCommand.
		/// </summary>
		private PdfPathVisualObject pathVisualObject;

		private string domain;

		/// <summary>
		/// Holds components in strokeColorSpace. After Reset it is the shared defaultColor array,
		/// and AllocateEmulator replaces the reference rather than writing into the array.
		/// </summary>
		private double[] strokeColor;

		private PdfColorSpace strokeColorSpace;

		/// <summary>
		/// Empty after Reset. It is only stored and copied here; AllocateEmulator leaves it
		/// unchanged.
		/// </summary>
		private string strokePatternColorID;

		private string strokeColorSpaceID;

		private double[] fillColor;

		private PdfColorSpace fillColorSpace;

		private string fillPatternColorID;

		private string fillColorSpaceID;

		/// <summary>
		/// AllocateEmulator compares this to a pen's width with exact inequality, so any
		/// difference, however small, leads to a new PluginFactory.OrderEditor call.
		/// </summary>
		private double lineWidth;

		private double miterLimit;

		private PdfLineCap lineCap;

		private PdfLineJoin lineJoin;

		private PdfBlendMode blendMode;

		private double strokeAlpha;

		private double fillAlpha;

		private double dashPhase;

		/// <summary>
		/// Null means no dash pattern. AllocateEmulator stores its own clone of the pen's array
		/// here.
		/// </summary>
		private double[] dashPattern;

		/// <summary>
		/// Reset allocates ctm, tm and tlm, and UpdateFromGraphicsState copies values into them, so
		/// they are set after construction; the public setters can still replace them or set them
		/// to null.
		/// </summary>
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

		/// <summary>
		/// An integer counter that is reset to zero and copied between states; nothing else in this
		/// class changes it.
		/// </summary>
		private int clipDepth;

		private bool strokeOverprint;

		private bool fillOverprint;

		private int overprintMode;

		public PdfGraphicsState()
		{
			// Reset is virtual, so an override in a derived class runs here before the derived
			// constructor body.
			Reset();
		}

		/// <summary>
		/// A single zero component, sized for the gray color space that Reset selects. The array is
		/// static and shared, so writing into an array returned by StrokeColor or FillColor after
		/// Reset would change the default for every instance.
		/// </summary>
		private static double[] defaultColor = new double[1];

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Reset()
		{
			strokeColorSpace = PdfGrayColorSpace.Instance;
			// Stroke and fill both start with the same ID string from ConnectActivity(14906).
			strokeColorSpaceID = ActivatorEditor.ConnectActivity(14906);
			strokePatternColorID = "";
			strokeColor = defaultColor;
			fillColorSpace = PdfGrayColorSpace.Instance;
			fillColorSpaceID = ActivatorEditor.ConnectActivity(14906);
			fillPatternColorID = "";
			fillColor = defaultColor;
			strokeAlpha = 1.0;
			fillAlpha = 1.0;
			lineWidth = 1.0;
			lineCap = PdfLineCap.Flat;
			lineJoin = PdfLineJoin.Miter;
			dashPhase = 0.0;
			dashPattern = null;
			miterLimit = 10.0;
			// Reset creates new identity matrices instead of resetting the old ones, so any object
			// still holding the previous matrices keeps their values.
			ctm = new PdfMatrix();
			tm = new PdfMatrix();
			tlm = new PdfMatrix();
			characterSpacing = 0.0;
			wordSpacing = 0.0;
			horizontalScaling = 1.0;
			textLeading = 0.0;
			textRenderingMode = PdfTextRenderingMode.FillText;
			textRise = 0.0;
			fontSize = 0.0;
			fontDictionary = null;
			fontDictionaryID = null;
			clipDepth = 0;
			blendMode = PdfBlendMode.Normal;
			domain = "";
			pathVisualObject = null;
			strokeOverprint = false;
			fillOverprint = false;
			overprintMode = 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateFromGraphicsState(PdfGraphicsState source)
		{
			// Colors, color spaces, the dash pattern, the font dictionary and the path object are
			// assigned by reference, so both states share them afterwards.
			strokeColorSpace = source.StrokeColorSpace;
			strokeColorSpaceID = source.StrokeColorSpaceID;
			strokePatternColorID = source.StrokePatternColorID;
			strokeColor = source.StrokeColor;
			fillColorSpace = source.FillColorSpace;
			fillColorSpaceID = source.FillColorSpaceID;
			fillPatternColorID = source.FillPatternColorID;
			fillColor = source.FillColor;
			strokeAlpha = source.StrokeAlpha;
			fillAlpha = source.FillAlpha;
			lineWidth = source.LineWidth;
			lineCap = source.LineCap;
			lineJoin = source.LineJoin;
			dashPhase = source.DashPhase;
			dashPattern = source.DashPattern;
			miterLimit = source.MiterLimit;
			// The matrices are copied into this state's own instances, so later edits to the
			// source matrices do not reach this state. A null source matrix becomes identity
			// through UpdateFrom.
			ctm.UpdateFrom(source.CTM);
			tm.UpdateFrom(source.Tm);
			tlm.UpdateFrom(source.Tlm);
			characterSpacing = source.CharacterSpacing;
			wordSpacing = source.WordSpacing;
			horizontalScaling = source.HorizontalScaling;
			textLeading = source.TextLeading;
			textRenderingMode = source.TextRenderingMode;
			textRise = source.TextRise;
			fontSize = source.FontSize;
			fontDictionaryID = source.FontDictionaryID;
			fontDictionary = source.FontDictionary;
			clipDepth = source.ClipDepth;
			blendMode = source.BlendMode;
			domain = source.UnregisterDomain;
			// The private fields of source are read directly, which the language allows between
			// instances of the same class.
			pathVisualObject = source.pathVisualObject;
			strokeOverprint = source.strokeOverprint;
			fillOverprint = source.fillOverprint;
			overprintMode = source.overprintMode;
		}

		public static PdfGraphicsState Create(PdfGraphicsState source)
		{
			// The copy overwrites every value set by the constructor's Reset, so the result
			// matches source except that it owns separate matrix objects.
			PdfGraphicsState pdfGraphicsState = new PdfGraphicsState();
			pdfGraphicsState.UpdateFromGraphicsState(source);
			return pdfGraphicsState;
		}

		internal PdfPathVisualObject ExtractCommand
		{
			get
			{
				return pathVisualObject;
			}
			set
			{
				pathVisualObject = value;
			}
		}

		internal string UnregisterDomain
		{
			get
			{
				return domain;
			}
			set
			{
				domain = value;
			}
		}

		public virtual double[] StrokeColor
		{
			get
			{
				return strokeColor;
			}
			set
			{
				strokeColor = value;
			}
		}

		public PdfColorSpace StrokeColorSpace
		{
			get
			{
				return strokeColorSpace;
			}
			set
			{
				strokeColorSpace = value;
			}
		}

		public string StrokePatternColorID
		{
			get
			{
				return strokePatternColorID;
			}
			set
			{
				strokePatternColorID = value;
			}
		}

		public string StrokeColorSpaceID
		{
			get
			{
				return strokeColorSpaceID;
			}
			set
			{
				strokeColorSpaceID = value;
			}
		}

		public virtual double[] FillColor
		{
			get
			{
				return fillColor;
			}
			set
			{
				fillColor = value;
			}
		}

		public PdfColorSpace FillColorSpace
		{
			get
			{
				return fillColorSpace;
			}
			set
			{
				fillColorSpace = value;
			}
		}

		public string FillPatternColorID
		{
			get
			{
				return fillPatternColorID;
			}
			set
			{
				fillPatternColorID = value;
			}
		}

		public string FillColorSpaceID
		{
			get
			{
				return fillColorSpaceID;
			}
			set
			{
				fillColorSpaceID = value;
			}
		}

		public double LineWidth
		{
			get
			{
				return lineWidth;
			}
			set
			{
				lineWidth = value;
			}
		}

		public double MiterLimit
		{
			get
			{
				return miterLimit;
			}
			set
			{
				miterLimit = value;
			}
		}

		public PdfLineCap LineCap
		{
			get
			{
				return lineCap;
			}
			set
			{
				lineCap = value;
			}
		}

		public PdfLineJoin LineJoin
		{
			get
			{
				return lineJoin;
			}
			set
			{
				lineJoin = value;
			}
		}

		public PdfBlendMode BlendMode
		{
			get
			{
				return blendMode;
			}
			set
			{
				blendMode = value;
			}
		}

		public double StrokeAlpha
		{
			get
			{
				return strokeAlpha;
			}
			set
			{
				strokeAlpha = value;
			}
		}

		public double FillAlpha
		{
			get
			{
				return fillAlpha;
			}
			set
			{
				fillAlpha = value;
			}
		}

		public double DashPhase
		{
			get
			{
				return dashPhase;
			}
			set
			{
				dashPhase = value;
			}
		}

		public double[] DashPattern
		{
			get
			{
				return dashPattern;
			}
			set
			{
				dashPattern = value;
			}
		}

		public PdfMatrix CTM
		{
			get
			{
				return ctm;
			}
			set
			{
				ctm = value;
			}
		}

		public PdfCosDictionary FontDictionary
		{
			get
			{
				return fontDictionary;
			}
			set
			{
				fontDictionary = value;
			}
		}

		public double FontSize
		{
			get
			{
				return fontSize;
			}
			set
			{
				fontSize = value;
			}
		}

		public string FontDictionaryID
		{
			get
			{
				return fontDictionaryID;
			}
			set
			{
				fontDictionaryID = value;
			}
		}

		public PdfMatrix Tm
		{
			get
			{
				return tm;
			}
			set
			{
				tm = value;
			}
		}

		public PdfMatrix Tlm
		{
			get
			{
				return tlm;
			}
			set
			{
				tlm = value;
			}
		}

		public double CharacterSpacing
		{
			get
			{
				return characterSpacing;
			}
			set
			{
				characterSpacing = value;
			}
		}

		public double WordSpacing
		{
			get
			{
				return wordSpacing;
			}
			set
			{
				wordSpacing = value;
			}
		}

		public double HorizontalScaling
		{
			get
			{
				return horizontalScaling;
			}
			set
			{
				horizontalScaling = value;
			}
		}

		public double TextLeading
		{
			get
			{
				return textLeading;
			}
			set
			{
				textLeading = value;
			}
		}

		public PdfTextRenderingMode TextRenderingMode
		{
			get
			{
				return textRenderingMode;
			}
			set
			{
				textRenderingMode = value;
			}
		}

		public double TextRise
		{
			get
			{
				return textRise;
			}
			set
			{
				textRise = value;
			}
		}

		public int ClipDepth
		{
			get
			{
				return clipDepth;
			}
			set
			{
				clipDepth = value;
			}
		}

		public bool StrokeOverprint
		{
			get
			{
				return strokeOverprint;
			}
			set
			{
				strokeOverprint = value;
			}
		}

		public bool FillOverprint
		{
			get
			{
				return fillOverprint;
			}
			set
			{
				fillOverprint = value;
			}
		}

		public int OverprintMode
		{
			get
			{
				return overprintMode;
			}
			set
			{
				overprintMode = value;
			}
		}

		/// <summary>
		/// This is the stroke-side writer. Color space resources and patterns are registered with
		/// the container to obtain their resource names before anything is written.
		/// </summary>
		internal void AllocateEmulator(Stream stream, PdfPen pen, PdfContentStreamContainer container)
		{
			// With no pen, nothing is written and the state is left unchanged.
			if (pen == null)
			{
				return;
			}
			// A pen without a color skips the color step but still updates width, cap, join and
			// dash.
			if (pen.Color != null)
			{
				string resourceName = "";
				string patternName = null;
				double[] paintColor = null;
				if (pen.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					PdfPattern pattern = ((PdfPatternColorSpace)pen.Color.ColorSpace).Pattern;
					// A pattern color space with no pattern leaves resourceName empty and
					// patternName null, so the plain component branch below is taken.
					if (pattern != null)
					{
						if (pattern is PdfUncoloredTilingPattern)
						{
							PdfPatternPen patternPen = pen as PdfPatternPen;
							// An uncolored tiling pattern requires a paint color; without one,
							// ArgumentException is thrown before anything is written.
							if (patternPen.UncoloredPatternPaintColor == null)
							{
								throw new ArgumentException(ActivatorEditor.ConnectActivity(78844));
							}
							paintColor = patternPen.UncoloredPatternPaintColor.ChangePlugin;
							// The paint color's space is registered first. After the pattern color
							// space itself is registered, the paint space's resource name is
							// stored as a PdfCosName at index 1 of the pattern space's
							// EnableTemplate.
							string lastPatternColorSpaceResourceName = container.DisableSelection(patternPen.UncoloredPatternPaintColor.ColorSpace);
							resourceName = container.DisableSelection(pen.Color.ColorSpace);
							((PdfPatternColorSpace)pen.Color.ColorSpace).EnableTemplate[1] = new PdfCosName(lastPatternColorSpaceResourceName);
						}
						else
						{
							// Patterns other than uncolored tiling use a fixed resource name from
							// ConnectActivity(14973) and do not register a color space with the
							// container.
							resourceName = ActivatorEditor.ConnectActivity(14973);
						}
						patternName = container.QuoteDeployment(pattern);
					}
				}
				else
				{
					resourceName = container.DisableSelection(pen.Color.ColorSpace);
				}
				// If EditDatabase returns true for the cached strokeColor, no color or color space
				// is written and the cache is left as it is.
				if (!pen.Color.EditDatabase(strokeColor))
				{
					// The color space is written only when it differs from the cached one by
					// Equals, so consecutive colors in the same space reuse the earlier setting.
					if (!pen.Color.ColorSpace.Equals(strokeColorSpace))
					{
						PluginFactory.SortSolution(stream, resourceName);
					}
					// The cache is updated before writing, so the calls below read the new space
					// and components.
					strokeColor = pen.Color.ChangePlugin;
					strokeColorSpace = pen.Color.ColorSpace;
					// There are three cases. With no pattern, the color components are written;
					// with a pattern but no paint color, null is passed with count 0; with an
					// uncolored tiling pattern, its paint components are passed.
					if (patternName == null)
					{
						PluginFactory.SortControl(stream, strokeColorSpace, strokeColor, 0, strokeColor.Length);
					}
					else if (paintColor == null)
					{
						PluginFactory.ListComponent(stream, strokeColorSpace, patternName, null, 0, 0);
					}
					else
					{
						PluginFactory.ListComponent(stream, strokeColorSpace, patternName, paintColor, 0, paintColor.Length);
					}
				}
			}
			if (pen.Width != lineWidth)
			{
				lineWidth = pen.Width;
				// Example: with a cached width of 1.0 and a pen width of 2.5, 2.5 is written once,
				// and a second pen of width 2.5 writes nothing.
				PluginFactory.OrderEditor(stream, lineWidth);
			}
			// Cap and join are passed as the integer values of their enums.
			if (pen.LineCap != lineCap)
			{
				lineCap = pen.LineCap;
				PluginFactory.ConnectMemory(stream, (int)lineCap);
			}
			if (pen.LineJoin != lineJoin)
			{
				lineJoin = pen.LineJoin;
				PluginFactory.ChangePlugin(stream, (int)lineJoin);
			}
			if (pen.DashOffset != dashPhase || pen.DashPattern != dashPattern)
			{
				dashPhase = pen.DashOffset;
				// A clone is kept so that later edits to the pen's array cannot change the cached
				// pattern; a null pen pattern is cached as null.
				dashPattern = ((pen.DashPattern != null) ? ((double[])pen.DashPattern.Clone()) : null);
				PluginFactory.EditDatabase(stream, dashPattern, dashPhase);
			}
		}

		/// <summary>
		/// This is the fill-side counterpart of the pen overload. It runs the same color, pattern
		/// and caching steps against fillColor and fillColorSpace, using the AttachStream,
		/// AttachSolution and ReplaceStream writers, and it has no line settings.
		/// </summary>
		internal void AllocateEmulator(Stream stream, PdfBrush brush, PdfContentStreamContainer container)
		{
			// A null brush or a null brush color writes nothing.
			if (brush == null || brush.Color == null)
			{
				return;
			}
			string resourceName = "";
			string patternName = null;
			double[] paintColor = null;
			if (brush.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				PdfPattern pattern = ((PdfPatternColorSpace)brush.Color.ColorSpace).Pattern;
				if (pattern != null)
				{
					if (pattern is PdfUncoloredTilingPattern)
					{
						PdfPatternBrush patternBrush = brush as PdfPatternBrush;
						if (patternBrush.UncoloredPatternPaintColor == null)
						{
							throw new ArgumentException(ActivatorEditor.ConnectActivity(79044));
						}
						paintColor = patternBrush.UncoloredPatternPaintColor.ChangePlugin;
						string lastPatternColorSpaceResourceName = container.DisableSelection(patternBrush.UncoloredPatternPaintColor.ColorSpace);
						resourceName = container.DisableSelection(brush.Color.ColorSpace);
						((PdfPatternColorSpace)brush.Color.ColorSpace).EnableTemplate[1] = new PdfCosName(lastPatternColorSpaceResourceName);
					}
					else
					{
						resourceName = ActivatorEditor.ConnectActivity(14973);
					}
					patternName = container.QuoteDeployment(pattern);
				}
			}
			else
			{
				resourceName = container.DisableSelection(brush.Color.ColorSpace);
			}
			if (!brush.Color.EditDatabase(fillColor))
			{
				if (!brush.Color.ColorSpace.Equals(fillColorSpace))
				{
					PluginFactory.AttachStream(stream, resourceName);
				}
				fillColor = brush.Color.ChangePlugin;
				fillColorSpace = brush.Color.ColorSpace;
				if (patternName == null)
				{
					PluginFactory.AttachSolution(stream, fillColorSpace, fillColor, 0, fillColor.Length);
				}
				else if (paintColor == null)
				{
					PluginFactory.ReplaceStream(stream, fillColorSpace, patternName, null, 0, 0);
				}
				else
				{
					PluginFactory.ReplaceStream(stream, fillColorSpace, patternName, paintColor, 0, paintColor.Length);
				}
			}
		}

		/// <summary>
		/// Reads the string stored under the ConnectActivity(71970) key, with an empty default,
		/// then trims a leading part. It returns an empty string when no font dictionary is set.
		/// </summary>
		internal string GenerateDialog()
		{
			string text = "";
			if (fontDictionary != null)
			{
				text = fontDictionary.ClearEditor(ActivatorEditor.ConnectActivity(71970), "");
				int index = text.IndexOf(ActivatorEditor.ConnectActivity(26366));
				// When the ConnectActivity(26366) marker is found, everything up to and including
				// the character at its index is dropped: if it is found at index 6, the result
				// starts at index 7.
				if (index >= 0)
				{
					text = text.Substring(index + 1);
				}
				else if (text.StartsWith(ActivatorEditor.ConnectActivity(525)))
				{
					// Otherwise, when the text starts with ConnectActivity(525), only its first
					// character is removed.
					text = text.Substring(1);
				}
			}
			return text;
		}
	}
}
