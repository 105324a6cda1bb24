/*
 * Builds read-only font metrics for a font read from a PDF font dictionary, through
 * CreateFontMetrics. That method takes one of four paths: Type3 fonts scaled by their FontMatrix;
 * simple fonts with no descriptor, matched against the built-in StandardFontMetrics tables; simple
 * fonts with a descriptor and a /Widths array; and composite fonts, whose first descendant
 * supplies /DW and /W. Each path returns a PdfFontMetricsType3 or PdfFontMetricsType2 that carries
 * a width table. The base class holds the shared vertical and horizontal measurements, which are
 * fixed at construction and exposed only through getters.
 */
using System;

using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a font metrics.
	/// </summary>
	public class PdfFontMetrics
	{
		private string name;
		private double ascent;
		private double descent;
		private double leading;
		private double capHeight;
		private double xHeight;
		private double stemV;
		private double stemH;
		private double averageWidth;
		private double maxWidth;
		private PdfStandardRectangle boundingBox;

		/// <summary>
		/// Only the first four values of boundingBox are passed, in order, to PdfStandardRectangle,
		/// so an array shorter than four throws IndexOutOfRangeException.
		/// </summary>
		internal PdfFontMetrics(string name, double ascent, double descent, double leading, double capHeight, double xHeight,
			double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
		{
			this.name = name;
			this.ascent = ascent;
			this.descent = descent;
			this.leading = leading;
			this.capHeight = capHeight;
			this.xHeight = xHeight;
			this.stemV = stemV;
			this.stemH = stemH;
			this.averageWidth = averageWidth;
			this.maxWidth = maxWidth;
			this.boundingBox = new PdfStandardRectangle(boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3]);
		}

		/// <summary>
		/// Copies every field of the given metrics into the new instance.
		/// </summary>
		internal PdfFontMetrics(PdfFontMetrics metrics)
		{
			name = metrics.name;
			ascent = metrics.ascent;
			descent = metrics.descent;
			leading = metrics.leading;
			capHeight = metrics.capHeight;
			xHeight = metrics.xHeight;
			stemV = metrics.stemV;
			stemH = metrics.stemH;
			averageWidth = metrics.averageWidth;
			maxWidth = metrics.maxWidth;
			boundingBox = metrics.boundingBox;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// Gets the ascent.
		/// </summary>
		public double Ascent
		{
			get
			{
				return ascent;
			}
		}

		/// <summary>
		/// Gets the descent.
		/// </summary>
		public double Descent
		{
			get
			{
				return descent;
			}
		}

		/// <summary>
		/// Gets the leading.
		/// </summary>
		public double Leading
		{
			get
			{
				return leading;
			}
		}

		/// <summary>
		/// Gets the cap height.
		/// </summary>
		public double CapHeight
		{
			get
			{
				return capHeight;
			}
		}

		/// <summary>
		/// Gets the X height.
		/// </summary>
		public double XHeight
		{
			get
			{
				return xHeight;
			}
		}

		/// <summary>
		/// Gets the stem v.
		/// </summary>
		public double StemV
		{
			get
			{
				return stemV;
			}
		}

		/// <summary>
		/// Gets the stem h.
		/// </summary>
		public double StemH
		{
			get
			{
				return stemH;
			}
		}

		/// <summary>
		/// Gets average width.
		/// </summary>
		public double AverageWidth
		{
			get
			{
				return averageWidth;
			}
		}

		/// <summary>
		/// Gets max width.
		/// </summary>
		public double MaxWidth
		{
			get
			{
				return maxWidth;
			}
		}

		/// <summary>
		/// Gets bounding box.
		/// </summary>
		public PdfStandardRectangle BoundingBox
		{
			get
			{
				return boundingBox;
			}
		}

		/// <summary>
		/// The base class answers 0 for every code; the instances CreateFontMetrics returns carry
		/// their own width tables.
		/// </summary>
		internal virtual int GetCharWidth(int code)
		{
			return 0;
		}

		/// <summary>
		/// Returns null when no path applies: a non-composite font with neither descriptor nor a
		/// BaseFont found in the standard table or the alias list, or a first descendant that is
		/// not a dictionary. The encoding is only read in the standard-table path and only stored
		/// on composite entries.
		/// </summary>
		internal static PdfFontMetrics CreateFontMetrics(Core.Cos.PdfCosDictionary fontDictionary, Core.Encodings.PdfEncoding encoding)
		{
			PdfFontMetrics metrics = null;

			string baseFont = fontDictionary.GetKeyValueAsString("/BaseFont", "");
			if (fontDictionary.GetKeyValueAsString(Core.PdfNames.Subtype, "") == "/Type3")
			{
				// These defaults apply when there is no usable four-element FontBBox; descent is
				// never read from the font and stays 0.
				double ascent = 750;
				double descent = 0;
				double capHeight = 750;

				double scaleX = 1;
				double scaleY = 1;

				// Only a six-element matrix is read: elements 0 and 3 are the horizontal and
				// vertical scale factors, and the rest are ignored.
				Core.Cos.PdfCosArray fontMatrix = fontDictionary[Core.PdfNames.FontMatrix] as Core.Cos.PdfCosArray;
				if (fontMatrix != null)
				{
					if (fontMatrix.Length == 6)
					{
						scaleX = fontMatrix.GetElementAsNumber(0);
						scaleY = fontMatrix.GetElementAsNumber(3);
					}
				}

				Core.Cos.PdfCosArray fontBBox = fontDictionary[Core.PdfNames.FontBBox] as Core.Cos.PdfCosArray;
				if (fontBBox != null)
				{
					if (fontBBox.Length == 4)
					{
						double[] bbox = fontBBox.ToDoubleArray();
						// Glyph-space height is converted to thousandths of an em, for example
						// bbox [0 -200 1000 800] with scaleY 0.001 gives |800 - (-200)| * 0.001 *
						// 1000 = 1000.
						ascent = Math.Abs(bbox[3] - bbox[1]) * scaleY * 1000;
						capHeight = ascent;
					}
				}

				// The bounding box passed is four zeros, so Type3 metrics report an empty
				// rectangle.
				PdfFontMetricsType3 type3Metrics = new PdfFontMetricsType3(baseFont, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
				type3Metrics.Widths = new int[256];

				// With no /Widths array the codes fall back to StandardFontMetrics width table 8.
				int[] widths = StandardFontMetrics.Widths[8];
				Core.Cos.PdfCosArray widthsArray = fontDictionary[Core.PdfNames.Widths] as Core.Cos.PdfCosArray;
				if (widthsArray != null)
				{
					widths = new int[widthsArray.Length];
					double[] widthValues = widthsArray.ToDoubleArray();
					for (int i = 0; i < widths.Length && i < widthValues.Length; i++)
					{
						// Widths are scaled by the matrix and rounded half up, for example 500 *
						// 0.001 * 1000 + 0.5 = 500.5, stored as 500.
						widths[i] = (int)(widthValues[i] * scaleX * 1000 + 0.5);
					}
				}

				int firstChar = fontDictionary.GetKeyValueAsInteger("/FirstChar", 0);
				int lastChar = fontDictionary.GetKeyValueAsInteger("/LastChar", 255);

				// Codes outside FirstChar..LastChar get 500; with an empty width list, codes
				// inside the range keep the array's default of 0.
				for (int code = 0; code < type3Metrics.Widths.Length; code++)
				{
					if (code < firstChar || code > lastChar)
					{
						type3Metrics.Widths[code] = 500;
					}
					else if (widths.Length > 0)
					{
						long offset = (long)code - firstChar;
						// Codes past the end of the list reuse its last width, for example
						// FirstChar 32 and widths [250 333] give code 32 = 250, 33 = 333 and 34 =
						// 333.
						type3Metrics.Widths[code] = (offset >= 0 && offset < widths.Length) ? widths[offset] : widths[widths.Length - 1];
					}
				}

				metrics = type3Metrics;
			}
			else
			{
				Core.Cos.PdfCosDictionary fontDescriptor = null;

				// A /DescendantFonts array marks a composite font; without one the font is treated
				// as simple.
				Core.Cos.PdfCosArray descendantFonts = fontDictionary[Core.PdfNames.DescendantFonts] as Core.Cos.PdfCosArray;
				if (descendantFonts == null)
				{
					fontDescriptor = fontDictionary[Core.PdfNames.FontDescriptor] as Core.Cos.PdfCosDictionary;
					if (fontDescriptor == null)
					{
						// The name is looked up in the standard table first, then in a short alias
						// list that maps four names to fixed table indices.
						int faceIndex = System.Array.IndexOf<string>(StandardFontMetrics.BaseFontNames, baseFont);
						if (faceIndex == -1)
						{
							switch (baseFont)
							{
								case "/Arial":
									faceIndex = 0;
									break;
								case "/TimesNewRoman":
									faceIndex = 4;
									break;
								case "/CourierNew":
									faceIndex = 8;
									break;
								case "/CourierNew,Bold":
									faceIndex = 9;
									break;
							}
						}
						if (faceIndex != -1)
						{
							PdfFontMetricsType3 fontEntry = new PdfFontMetricsType3(baseFont, StandardFontMetrics.Ascent[faceIndex], StandardFontMetrics.Descent[faceIndex], 0,
								StandardFontMetrics.CapHeight[faceIndex], StandardFontMetrics.XHeight[faceIndex], 0, 0, StandardFontMetrics.AverageWidth[faceIndex], 0, StandardFontMetrics.FontBBox[faceIndex]);
							// Cloning gives this entry its own array, so the per-code overrides
							// below stay out of the shared StandardFontMetrics table.
							fontEntry.Widths = (int[])StandardFontMetrics.Widths[faceIndex].Clone();
							// Only faces 0 to 7 are re-mapped through the encoding; other faces
							// keep the code-indexed table unchanged.
							if ((faceIndex >= 0) && (faceIndex < 8))
							{
								var charWidths = StandardFontMetrics.GetCharacterWidths(faceIndex);
								for (int code = 0; code < 256; code++)
								{
									// Only the first character decoded for a code is used; codes
									// that decode to nothing, or to a character with no width
									// entry, keep the cloned value.
									char[] chars = encoding.GetCharacters(code);
									if ((chars != null) && (chars.Length > 0))
									{
										if (charWidths.ContainsKey(chars[0]))
										{
											fontEntry.Widths[code] = charWidths[chars[0]];
										}
									}
								}
							}
							metrics = fontEntry;
						}
					}
					else
					{
						// Missing descriptor entries default to 750, -250 and 750.
						double ascent = fontDescriptor.GetKeyValueAsNumber("/Ascent", 750);
						double descent = fontDescriptor.GetKeyValueAsNumber("/Descent", -250);
						double capHeight = fontDescriptor.GetKeyValueAsNumber("/CapHeight", 750);


						PdfFontMetricsType3 fontEntry = new PdfFontMetricsType3(baseFont, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
						fontEntry.Widths = new int[256];

						// With no /Widths array the codes fall back to StandardFontMetrics width
						// table 0.
						int[] widths = StandardFontMetrics.Widths[0];

						Core.Cos.PdfCosArray widthsArray = fontDictionary[Core.PdfNames.Widths] as Core.Cos.PdfCosArray;
						if (widthsArray != null)
						{
							// Here widths are read as integers, with no FontMatrix scaling as in
							// the Type3 path.
							widths = widthsArray.ToIntArray();
						}

						int firstChar = fontDictionary.GetKeyValueAsInteger("/FirstChar", 0);
						int lastChar = fontDictionary.GetKeyValueAsInteger("/LastChar", 255);
						// Codes are mapped with the same rule as the Type3 path: 500 outside
						// FirstChar..LastChar, and the last width past the end of the list.
						for (int code = 0; code < fontEntry.Widths.Length; code++)
						{
							if (code < firstChar || code > lastChar)
							{
								fontEntry.Widths[code] = 500;
							}
							else if (widths.Length > 0)
							{
								long offset = (long)code - firstChar;
								fontEntry.Widths[code] = (offset >= 0 && offset < widths.Length) ? widths[offset] : widths[widths.Length - 1];
							}
						}

						metrics = fontEntry;
					}
				}
				else
				{
					// The descendant replaces fontDictionary so that /FontDescriptor, /DW and /W
					// are read from it, while baseFont was already taken from the outer
					// dictionary.
					fontDictionary = descendantFonts[0] as Core.Cos.PdfCosDictionary;
					if (fontDictionary != null)
					{
						fontDescriptor = fontDictionary[Core.PdfNames.FontDescriptor] as Core.Cos.PdfCosDictionary;

						double ascent = fontDescriptor.GetKeyValueAsNumber("/Ascent", 750);
						double descent = fontDescriptor.GetKeyValueAsNumber("/Descent", -250);
						double capHeight = fontDescriptor.GetKeyValueAsNumber("/CapHeight", 750);

						PdfFontMetricsType2 fontEntry = new PdfFontMetricsType2(baseFont, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
						// /DW defaults to 1000 when the descendant omits it.
						fontEntry.DefaultWidth = fontDictionary.GetKeyValueAsNumber("/DW", 1000);
						fontEntry.Encoding = encoding;

						Core.Cos.PdfCosArray widthsArray = fontDictionary[Core.PdfNames.W] as Core.Cos.PdfCosArray;
						if (widthsArray != null)
						{
							// /W mixes two forms: "c [w1 w2 ...]" gives consecutive codes from c,
							// and "cfirst clast w" gives one width to a whole range. For example,
							// [1 [500 600] 10 20 700] sets 1 = 500, 2 = 600 and 10 through 20 =
							// 700.
							int index = 0;
							while (index < widthsArray.Length)
							{
								Core.Cos.PdfCosNumber firstCode = widthsArray[index] as Core.Cos.PdfCosNumber;
								if (firstCode != null)
								{
									int startCode = (int)firstCode.Value;
									if ((index + 1) < widthsArray.Length)
									{
										Core.Cos.PdfCosArray widthList = widthsArray[index + 1] as Core.Cos.PdfCosArray;
										if (widthList != null)
										{
											double[] widthValues = widthList.ToDoubleArray();
											for (int j = 0; j < widthValues.Length; j++)
											{
												fontEntry.Widths[startCode + j] = widthValues[j];
											}
											// Together with the increment at the end of the loop,
											// this skips the start code and its list.
											index++;
										}
										else
										{
											Core.Cos.PdfCosNumber lastCode = widthsArray[index + 1] as Core.Cos.PdfCosNumber;
											if ((lastCode != null) && ((index + 2) < widthsArray.Length))
											{
												Core.Cos.PdfCosNumber widthNumber = widthsArray[index + 2] as Core.Cos.PdfCosNumber;
												if (widthNumber != null)
												{
													int endCode = (int)lastCode.Value;
													double width = widthNumber.Value;
													for (int cid = startCode; cid <= endCode; cid++)
													{
														fontEntry.Widths[cid] = width;
													}
													// Together with the increment at the end of the
													// loop, this skips all three numbers of the range
													// form.
													index += 2;
												}
											}
										}
									}
								}
								// A malformed entry advances by one, so the scan always
								// terminates.
								index++;
							}
						}

						metrics = fontEntry;
					}
				}
			}

			return metrics;
		}
	}
}
