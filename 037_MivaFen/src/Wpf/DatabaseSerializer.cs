using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Represents a PDF Type0 font with a CID descendant font.
	/// </summary>
	internal class DatabaseSerializer : PdfFont
	{
		// CID to W array mapping  
		private Dictionary<int, int> _cidWidths;

		// default W value for CIDs that are not in the W array  
		private int _defaultWidth;

		/// <summary>
		/// Initializes a new instance of <see cref="DatabaseSerializer"/> class for existing font.
		/// </summary>
		/// <param name="fontDictionary"> font object. </param>
		internal DatabaseSerializer(PdfCosDictionary fontDictionary)
		{
			// The base font dictionary is stored before FindSymbol runs, because FindSymbol reads
			// the descendant font through CosFont.
			cosFont = fontDictionary;
			_cidWidths = new Dictionary<int, int>();

			// According to specifications "Missing widths (DW) shall default to 1000."
			_defaultWidth = 1000;

			// Widths and metrics are read once here; the later lookups use only the cached
			// dictionary and default width.
			FindSymbol();
		}

		/// <summary>
		/// Gets the height of the character in units (1/1000).
		/// </summary>
		internal override double UncheckGroup
		{
			get
			{
				// 750 is the fallback ascent when both descriptor lookups below return the -1
				// sentinel.
				double ascent = 750;

				// get decendant font object for Type0 font
				var descendantFont = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
				var desc = descendantFont[0] as PdfCosDictionary;

				var fontDescriptor = desc[PdfNames.FontDescriptor] as PdfCosDictionary;
				// -1 is passed as the default so that a missing entry can be told apart from a
				// real value; the result is scaled by Size / 1000, so an ascent of 800 at size 12
				// gives 9.6.
				ascent = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69291), -1);

				// if corrupt.  
				if (ascent < 0)
				{
					ascent = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69242), -1);
					if (ascent < 0)
					{
						ascent = 750;
					}
				}

				// return font height  
				return Size * ascent / 1000;
			}
		}

		/// <summary>
		/// Gets default line space.
		/// </summary>
		internal override double CleanContext
		{
			get
			{
				return Size;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the font uses the default font encoding.
		/// </summary>
		internal override bool OrderContext
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the widths and the font descriptor of the descendant font.
		/// </summary>
		private void FindSymbol()
		{
			//get decendant font object for Type0 font  
			PdfCosArray descendantFont = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
			// Only the first descendant font is used; a Type0 font carries one.
			PdfCosDictionary desc = descendantFont != null ? descendantFont[0] as PdfCosDictionary : null;
			if (desc != null)
			{
				// DW defaults to 1000 when the descendant font has no DW entry.
				_defaultWidth = desc.GenerateIcon(PdfNames.DW, 1000);

				//PROCESS W ARRAY  
				PdfCosArray widthsArray = desc[PdfNames.W] as PdfCosArray;
				if (widthsArray != null)
				{
					PdfCosArray actualWidthsArray = null;
					int totalLen = widthsArray.Length;
					int i = 0;
					// The W array mixes two forms: "c [w1 w2 ...]" assigns consecutive widths
					// starting at c, and "cFirst cLast w" assigns one width to the whole range.
					// For example, 10 [500 600] sets CIDs 10 and 11, and 20 30 400 sets CIDs 20 to
					// 30.
					while (i < totalLen)
					{
						int cid = (int)widthsArray.GetElementAsNumber(i);
						actualWidthsArray = widthsArray[i + 1] as PdfCosArray;
						if (actualWidthsArray != null)
						{
							int len = actualWidthsArray.Length;
							for (int j = 0; j < len; j++)
							{
								int width = (int)actualWidthsArray.GetElementAsNumber(j);
								// A later entry for the same CID overwrites an earlier one.
								_cidWidths[cid + j] = width;
							}
							i = i + 2;
						}
						else
						{
							int cid2 = (int)widthsArray.GetElementAsNumber(i + 1);
							int width = (int)widthsArray.GetElementAsNumber(i + 2);
							// only character codes can be looked up, so the range is limited to them
							int first = Math.Max(cid, (int)char.MinValue);
							// Lookups take a char, so the range is clamped to 0..65535; this keeps
							// a huge range from filling the dictionary.
							int last = Math.Min(cid2, (int)char.MaxValue);
							for (int j = first; j <= last; j++)
							{
								_cidWidths[j] = width;
							}
							i = i + 3;
						}
					}
				}
				//PROCESS FONT DETAILS  
				PdfCosDictionary fontDescriptor = desc[PdfNames.FontDescriptor] as PdfCosDictionary;
				if (fontDescriptor != null)
				{
					// Substring(1) drops the leading '/' of the name value, which the default
					// value must also carry.
					string fontName = SelectionLayout.ProcessAssistant(fontDescriptor.ReduceStore(FunctionContext.SearchEditor(69223), FunctionContext.SearchEditor(202)).Substring(1));
					PdfCosArray fontBBox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;
					if (fontBBox == null)
					{
						// A missing FontBBox becomes four zeros, so the metrics always receive a
						// box.
						fontBBox = new PdfCosArray(new double[4]);
					}

					double ascender = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69242), 0);
					double capHeight = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69257), 0);
					double descender = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69274), 0);
					double flags = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69291), 0);
					double italicAngle = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69312), 0);
					double stemH = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69329), 0);
					double stemV = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69342), 0);
					double xHeight = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69355), 0);
					double maxWidth = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69374), 0);

					fontMetrics = new PdfFontMetrics(fontName,
						ascender,
						capHeight,
						descender,
						flags,
						italicAngle,
						stemH,
						stemV,
						xHeight,
						maxWidth,
						fontBBox.AllocateBuilder());
				}
			}
		}

		/// <summary>
		/// Encodes the PDF string.
		/// </summary>
		/// <param name="encoding"> The PDF encoding. </param>
		/// <param name="st"> The string to encode. </param>
		/// <param name="kerningKeys"> The kerning keys of the text.</param>
		/// <param name="fillStyle"> The fill style flag. </param>
		/// <returns> The encoded string. </returns>
		internal override byte[] CleanBuilder(PdfEncoding encoding, string st, double[] kerningKeys, bool fillStyle)
		{
			// Each character takes two bytes, plus one byte each for the opening and closing
			// parentheses; the text is written starting at offset 1.
			byte[] stringBytes = new byte[UncheckMethod(st).Length * 2 + 2];
			ComponentQueue.UncheckEditor.UncheckGroup(st, stringBytes, 1);
			stringBytes[0] = 40; //'('  
			stringBytes[stringBytes.Length - 1] = 41; //')'  
			return stringBytes;
		}

		/// <summary>
		/// Gets width of character.
		/// </summary>
		/// <param name="charCode"> The character code. </param>
		/// <returns> The character width. </returns>
		public override double GetCharWidth(char charCode)
		{
			// Lookups use the char code as the CID; a CID that is absent falls back to DW.
			int width = _defaultWidth;
			if (!_cidWidths.TryGetValue(charCode, out width))
			{
				width = _defaultWidth;
			}
			return width;
		}
	}
}
