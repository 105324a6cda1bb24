/*
 * Builds font measurement objects from a PDF font dictionary. PdfFontMetrics holds the shared
 * descriptive values and exposes per-code widths and boxes through virtual members that return
 * empty defaults. Create reads the dictionary and follows one of four paths: Type3 fonts, simple
 * fonts with a FontDescriptor, simple fonts without a descriptor matched against predefined
 * tables, and composite fonts with DescendantFonts. The first three fill a TemplateProvider's
 * 256-entry width table, and the last fills LineStack's CID dictionaries from the W and W2 arrays.
 * The encoding argument is dereferenced on the simple and predefined paths, and on the composite
 * path when W2 is absent.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	public class PdfFontMetrics
	{
		private string m_name;
		private double m_ascent;
		private double m_descent;
		private double m_leading;
		private double m_capHeight;
		private double m_xHeight;
		private double m_stemV;
		private double m_stemH;
		private double m_averageWidth;
		private double m_maxWidth;
		private double m_spaceWidth;
		/// <summary>
		/// Built from the first four entries of the constructor's array, so that array must hold at
		/// least four numbers.
		/// </summary>
		private PdfStandardRectangle m_boudningBox;
		private bool m_subsetted;
		/// <summary>
		/// Upper clamp for the range forms in W and W2, so a very large end value cannot make the
		/// fill loops run past 0xFFFF entries.
		/// </summary>
		private const int MaxCid = 0xFFFF;

		internal PdfFontMetrics(string name, double ascent, double descent, double leading, double capHeight, double xHeight, double stemV, double stemH, double averageWidth, double maxWidth, double[] boudningBox)
		{
			m_name = name;
			m_ascent = ascent;
			m_descent = descent;
			m_leading = leading;
			m_capHeight = capHeight;
			m_xHeight = xHeight;
			m_stemV = stemV;
			m_stemH = stemH;
			m_averageWidth = averageWidth;
			m_maxWidth = maxWidth;
			m_boudningBox = new PdfStandardRectangle(boudningBox[0], boudningBox[1], boudningBox[2], boudningBox[3]);
		}

		/// <summary>
		/// Copies the descriptive values of another instance; SpaceWidth and SubSetted are not
		/// copied and start at their defaults.
		/// </summary>
		internal PdfFontMetrics(PdfFontMetrics fontMetrics)
		{
			m_name = fontMetrics.m_name;
			m_ascent = fontMetrics.m_ascent;
			m_descent = fontMetrics.m_descent;
			m_leading = fontMetrics.m_leading;
			m_capHeight = fontMetrics.m_capHeight;
			m_xHeight = fontMetrics.m_xHeight;
			m_stemV = fontMetrics.m_stemV;
			m_stemH = fontMetrics.m_stemH;
			m_averageWidth = fontMetrics.m_averageWidth;
			m_maxWidth = fontMetrics.m_maxWidth;
			m_boudningBox = fontMetrics.m_boudningBox;
		}

		public string Name
		{
			get { return m_name; }
		}

		public double Ascent
		{
			get { return m_ascent; }
		}

		public double Descent
		{
			get { return m_descent; }
		}

		public double Leading
		{
			get { return m_leading; }
		}

		public double CapHeight
		{
			get { return m_capHeight; }
		}

		public double XHeight
		{
			get { return m_xHeight; }
		}

		public double StemV
		{
			get { return m_stemV; }
		}

		public double StemH
		{
			get { return m_stemH; }
		}

		public double AverageWidth
		{
			get { return m_averageWidth; }
		}

		public double MaxWidth
		{
			get { return m_maxWidth; }
		}

		public double SpaceWidth
		{
			get { return m_spaceWidth; }
		}

		public PdfStandardRectangle BoundingBox
		{
			get { return m_boudningBox; }
		}

		internal bool SubSetted
		{
			get { return m_subsetted; }
			set { m_subsetted = value; }
		}

		/// <summary>
		/// Base defaults report no CID widths, width 0 and no bounding box for every code;
		/// LineStack and TemplateProvider override these.
		/// </summary>
		internal virtual bool HasCidWidths
		{
			get { return false; }
		}

		internal virtual int CidWidth(int cid)
		{
			return 0;
		}

		internal virtual double[] CidBoundingBox(int cid)
		{
			return null;
		}

		/// <summary>
		/// Returns null when a composite font's first descendant is not a dictionary, or when a
		/// font has neither DescendantFonts nor FontDescriptor and its BaseFont matches no
		/// predefined name.
		/// </summary>
		internal static PdfFontMetrics Create(PdfCosDictionary fontDictionary, PdfEncoding encoding)
		{
			PdfFontMetrics fontMetrics = null;
			var fontName = fontDictionary.GetKeyValueAsName(PdfNames.BaseFont, "");
			if (fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "") == "Type3")
			{
				// These 750 defaults apply when FontBBox is missing or does not have four entries.
				var ascent = 750.0;
				const double descent = 0;
				var stemVAndCapHeight = 750.0;
				// Defaults of 1 apply when FontMatrix is missing or does not have six elements;
				// entries 0 and 3 are its horizontal and vertical scale factors.
				double fontMatrixOffsetX = 1;
				var fontMatrixOffsetY = 1.0;
				var fontMatrix = fontDictionary[PdfNames.FontMatrix];
				if (fontMatrix is PdfCosArray && (PdfCosArray) fontMatrix != null)
				{
					var fontMatrixArray = (PdfCosArray) fontMatrix;
					if (fontMatrixArray.Length == 6)
					{
						fontMatrixOffsetX = fontMatrixArray.GetElementAsNumber(0);
						fontMatrixOffsetY = fontMatrixArray.GetElementAsNumber(3);
					}
				}
				var fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
				if (fontBBox != null && fontBBox.Length == 4)
				{
					var bBox = fontBBox.ToNumberArray();
					// For FontBBox [0 -200 800 900] and a vertical scale of 0.001: |900 - (-200)|
					// * 0.001 * 1000 = 1100, which is used as both ascent and cap height.
					ascent = (Math.Abs(bBox[3] - bBox[1])*fontMatrixOffsetY)*1000;
					stemVAndCapHeight = ascent;
				}
				var type3FontMetrics = new TemplateProvider(fontName, ascent, descent, 0, stemVAndCapHeight, 0, 0, 0, 0, 0, new[] {0,0,0,0.0});
				// Each Type3 instance gets its own 256-entry table, filled below, and is always
				// marked as subsetted.
				type3FontMetrics.Widths = new int[256];
				type3FontMetrics.SubSetted = true;
				// Fallback when Widths is absent: the predefined table at index 8, which this
				// branch only reads.
				var widths = PredefinedMetrics.s_widths[8];
				if (fontDictionary[PdfNames.Widths] is PdfCosArray && (PdfCosArray) fontDictionary[PdfNames.Widths] != null)
				{
					var widthsArray = (PdfCosArray) fontDictionary[PdfNames.Widths];
					widths = new int[widthsArray.Length];
					var widthView = widthsArray.ToNumberArray();
					for (var i = 0; i < widths.Length; i++)
					{
						// Adds 0.5 before truncating to round to the nearest unit, so a width of
						// 500 at scale 0.001 gives 500.5 and is stored as 500.
						widths[i] = (int) (widthView[i]*fontMatrixOffsetX*1000 + 0.5);
					}
				}
				var firstChar = fontDictionary.GetKeyValueAsInt32(PdfNames.FirstChar, 0);
				var lastChar = fontDictionary.GetKeyValueAsInt32(PdfNames.LastChar, 255);
				// Codes outside FirstChar..LastChar get 500. Codes inside take widths[i -
				// FirstChar], and codes past the end of the array reuse its last entry. Example:
				// FirstChar 32 with three widths gives codes 32–34 from the array and codes 35 up
				// to LastChar the third width. An empty array leaves in-range codes at 0.
				for (var i = 0; i < type3FontMetrics.Widths.Length; i++)
				{
					if (i < firstChar || i > lastChar)
					{
						type3FontMetrics.Widths[i] = 500;
					}
					else
					{
						if (widths.Length > 0)
						{
							type3FontMetrics.Widths[i] = (i - firstChar) < widths.Length ? widths[i - firstChar] : widths[widths.Length - 1];
						}
					}
				}
				fontMetrics = type3FontMetrics;
			}
			else
			{
				PdfCosDictionary fontDescriptor = null;
				// A DescendantFonts array marks a composite font; without it, the font is handled
				// by its descriptor or by the predefined tables.
				var descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
				if (descendantFonts == null)
				{
					fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
					if (fontDescriptor == null)
					{
						// Looks up BaseFont among the predefined names, then maps four further
						// names to indexes 0, 4, 8 and 9. For any other name f stays -1, which
						// leaves fontMetrics null.
						var f = Array.IndexOf(PredefinedMetrics.s_fontNames, fontName);
						if (f == -1)
						{
							if (fontName == "Symbol")
							{
								f = 0;
							}
							else
							{
								if (fontName == "Zapf Dingbats")
								{
									f = 4;
								}
								else
								{
									if (fontName == "Wingdings")
									{
										f = 8;
									}
									else
									{
										if (fontName == "Wingdings 2")
										{
											f = 9;
										}
									}
								}
							}
						}
						if (f != -1)
						{
							var templateFontMetrics = new TemplateProvider(fontName, PredefinedMetrics.s_ascent[f], PredefinedMetrics.s_descent[f], 0
								, PredefinedMetrics.s_capHeight[f], PredefinedMetrics.s_xHeight[f], 0, 0, PredefinedMetrics.s_avgWidth[f], 0, PredefinedMetrics.s_boundingBox[f]);
							templateFontMetrics.Widths = PredefinedMetrics.s_widths[f];
							// Indexes 0–7 have per-glyph-name width dictionaries. The shared table
							// is cloned so that overriding entries for this encoding never alters
							// it, and each code whose first character name is in the dictionary
							// then takes that width. Indexes 8 and 9 keep the shared array itself.
							if (f >= 0 && f < 8)
							{
								templateFontMetrics.Widths = (int[]) templateFontMetrics.Widths.Clone();
								var widthsDict = PredefinedMetrics.GetWidthsDictionaryForFont(f);
								for (var i = 0; i < 256; i++)
								{
									var charNames = encoding.GetCharNames(i);
									if (charNames != null && charNames.Length > 0)
									{
										if (widthsDict.ContainsKey(charNames[0]))
										{
											templateFontMetrics.Widths[i] = widthsDict[charNames[0]];
										}
									}
								}
							}
							fontMetrics = templateFontMetrics;
							// SpaceWidth is filled from code 32 only for WinAnsiEncoding; under
							// any other encoding it stays 0.
							if (encoding.EncodingName == "WinAnsiEncoding")
							{
								fontMetrics.m_spaceWidth = templateFontMetrics.Widths[32];
							}
						}
					}
					else
					{
						// Descriptor values fill the constructor slots in this order: MissingWidth
						// (default 750) as ascent, Descent (default -250) as descent, and StemV
						// (default 750) as cap height. MaxWidth (default 140) becomes the width
						// for codes outside FirstChar..LastChar.
						var missingWidth = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 750);
						var default_width = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, -250);
						var stemV = fontDescriptor.GetKeyValueAsNumber(PdfNames.StemV, 750);
						var outOfRangeWidth = fontDescriptor.GetKeyValueAsInt32(PdfNames.MaxWidth, 140);
						var simpleFontMetrics = new TemplateProvider(fontName, missingWidth, default_width, 0, stemV, 0, 0, 0, 0, 0, new[] {0,0,0,0.0});
						simpleFontMetrics.Widths = new int[256];
						// Without a Widths array, the predefined table at index 0 supplies the
						// widths, indexed from FirstChar.
						var widths = PredefinedMetrics.s_widths[0];
						var widthsArray = fontDictionary[PdfNames.Widths] as PdfCosArray;
						if (widthsArray != null)
						{
							widths = widthsArray.ToInt32Array();
						}
						var firstChar = fontDictionary.GetKeyValueAsInt32(PdfNames.FirstChar, 0);
						var lastChar = fontDictionary.GetKeyValueAsInt32(PdfNames.LastChar, 255);
						// Uses the same range mapping as the Type3 branch, except that
						// out-of-range codes get the MaxWidth value instead of 500.
						for (var i = 0; i < simpleFontMetrics.Widths.Length; i++)
						{
							if (i < firstChar || i > lastChar)
							{
								simpleFontMetrics.Widths[i] = outOfRangeWidth;
							}
							else
							{
								if (widths.Length > 0)
								{
									simpleFontMetrics.Widths[i] = (i - firstChar) < widths.Length ? widths[i - firstChar] : widths[widths.Length - 1];
								}
							}
						}
						fontMetrics = simpleFontMetrics;
						// Same WinAnsiEncoding-only rule for SpaceWidth as in the predefined
						// branch.
						if (encoding.EncodingName == "WinAnsiEncoding")
						{
							fontMetrics.m_spaceWidth = simpleFontMetrics.Widths[32];
						}
					}
				}
				else
				{
					// Only the first descendant font is read.
					var descendantFont = descendantFonts[0] as PdfCosDictionary;
					if (descendantFont != null)
					{
						// Used when the descendant has no FontDescriptor; they match the defaults
						// of the descriptor lookups below.
						var missingWidth = 750.0;
						var dfDesc = -250.0;
						var dfStemV = 750.0;
						fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
						if (fontDescriptor != null)
						{
							missingWidth = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 750);
							dfDesc = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, -250);
							dfStemV = fontDescriptor.GetKeyValueAsNumber(PdfNames.StemV, 750);
						}
						var lineStackFontMetrics = new LineStack(fontName, missingWidth, dfDesc, 0, dfStemV, 0, 0, 0, 0, 0, new[] {0,0,0,0.0});
						// DW defaults to 1000, and CidWidth returns it for CIDs absent from W.
						// Setting Encoding also decides whether that default is halved for
						// single-byte ranges.
						lineStackFontMetrics.DefaultWidth = descendantFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
						lineStackFontMetrics.Encoding = encoding;
						// W holds two forms. In "start [w1 w2 ...]", consecutive CIDs take the
						// widths in order from start. In "start end w", every CID in start..end,
						// clamped to 0..MaxCid, gets the same width. For [1 [500 600] 10 20 300],
						// CIDs 1 and 2 get 500 and 600, and CIDs 10–20 get 300. Elements that fit
						// neither form are skipped one at a time, and later entries overwrite
						// earlier ones.
						var w = descendantFont[PdfNames.W] as PdfCosArray;
						if (w != null)
						{
							for (var i = 0; i < w.Length; i++)
							{
								var n0 = w[i] as PdfCosNumber;
								if (n0 != null)
								{
									var start = (int) n0.Value;
									if (i + 1 < w.Length)
									{
										var wArray = w[i + 1] as PdfCosArray;
										if (wArray != null)
										{
											var widths = wArray.ToNumberArray();
											for (var j = 0; j < widths.Length; j++)
											{
												lineStackFontMetrics.WidthsDictionary[start + j] = widths[j];
											}
											// Skips the consumed array; the loop's own increment
											// then moves past it.
											i += 1;
										}
										else
										{
											var n1 = w[i + 1] as PdfCosNumber;
											if (n1 != null)
											{
												if (i + 2 < w.Length)
												{
													var n2 = w[i + 2] as PdfCosNumber;
													if (n2 != null)
													{
														var end = (int) n1.Value;
														var width = n2.Value;
														var first = Math.Max(start, 0);
														var last = Math.Min(end, MaxCid);
														for (var j = first; j <= last; j++)
														{
															lineStackFontMetrics.WidthsDictionary[j] = width;
														}
														// Skips the end and width elements that were just
														// consumed.
														i += 2;
													}
												}
											}
										}
									}
								}
							}
						}
						// W2 uses the same two forms with a triple per CID. In "start [a b c d e
						// f]", CID start gets the first triple and start+1 the second, and
						// trailing numbers that do not make a full triple are dropped. In "start
						// end a b c", every CID in the clamped range gets that triple.
						var w2 = descendantFont[PdfNames.W2] as PdfCosArray;
						if (w2 != null)
						{
							lineStackFontMetrics.CidWidthsDictionary = new Dictionary<int, double[]>();
							for (var i = 0; i < w2.Length; i++)
							{
								var n0 = w2[i] as PdfCosNumber;
								if (n0 != null)
								{
									var start = (int) n0.Value;
									if (i + 1 < w2.Length)
									{
										var wArray = w2[i + 1] as PdfCosArray;
										if (wArray != null)
										{
											var widths = wArray.ToNumberArray();
											for (var j = 0; j + 2 < widths.Length; j += 3)
											{
												lineStackFontMetrics.CidWidthsDictionary[start + j / 3] = new[] {widths[j], widths[j + 1], widths[j + 2]};
											}
											i += 1;
										}
										else
										{
											var n1 = w2[i + 1] as PdfCosNumber;
											if (n1 != null)
											{
												if (i + 4 < w2.Length)
												{
													var n2 = w2[i + 2] as PdfCosNumber;
													var n3 = w2[i + 3] as PdfCosNumber;
													var n4 = w2[i + 4] as PdfCosNumber;
													if (n2 != null && n3 != null && n4 != null)
													{
														var end = (int) n1.Value;
														var w0 = n2.Value;
														var w1 = n3.Value;
														var w12 = n4.Value;
														var first = Math.Max(start, 0);
														var last = Math.Min(end, MaxCid);
														for (var j = first; j <= last; j++)
														{
															lineStackFontMetrics.CidWidthsDictionary[j] = new[] {w0, w1, w12};
														}
													}
													// Advances past all four trailing elements even when
													// one of them is not a number, so that group is
													// skipped whole.
													i += 4;
												}
											}
										}
									}
								}
							}
						}
						else
						{
							// Without W2, an empty dictionary is still created when the encoding
							// has differences. HasCidWidths then reports true, and CidBoundingBox
							// returns the default triple for every CID.
							if (encoding.HasDifferences)
							{
								lineStackFontMetrics.CidWidthsDictionary = new Dictionary<int, double[]>();
							}
						}
						fontMetrics = lineStackFontMetrics;
					}
				}
			}
			return fontMetrics;
		}
	}
}
