/*
 * Builds simple Type 1 fonts for PDF output and reads them back. One constructor parses AFM or PFM
 * metrics and builds a Font dictionary with a FontDescriptor, an optional compressed font program
 * and a 256-entry width table under WinAnsi encoding. The other constructor wraps an existing
 * dictionary, copies its Widths into the same table and resolves its encoding. Both paths finish
 * with LoadFontMetrics, which reads the descriptor, so FontDictionary must be set before it runs.
 */
using System;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfType1Font : PdfFont
	{
		/// <summary>
		/// Width for each single-byte code 0–255; stays null when a wrapped dictionary has no
		/// Widths array, and GetCharWidth then returns 0.
		/// </summary>
		double[] widths;

		internal PdfType1Font(Stream metricsStream, bool isAfm, Stream fontStream, double size, bool embed)
		{
			this.Size = size;
			MivaFen.NetCore.Type1FontMetrics metrics;

			if (isAfm)
			{
				metrics = MivaFen.NetCore.FontMetricInformationReader.Read(metricsStream);
			}
			else
			{
				MivaFen.NetCore.PfmReader parser = new MivaFen.NetCore.PfmReader("");
				metrics = parser.Read(metricsStream);
			}

			// When embed is false the font program stream is ignored and no FontFile entry is
			// written.
			this.FontDictionary = this.CreateFontDictionary(metrics, embed ? fontStream : null);
			// Fixed to WinAnsi so the bytes produced match the /Encoding that CreateFontDictionary
			// writes.
			this.encoding = MivaFen.NetCore.WinAnsiEncoding.Instance;
			this.LoadFontMetrics();
		}

		internal PdfType1Font(PdfCosDictionary fontDictionary)
		{
			this.FontDictionary = fontDictionary;

			PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

			if (widths != null)
			{
				double[] widths_values = widths.ToDoubleArray();
				// Missing FirstChar or LastChar default to 0 and 255, which covers the whole
				// table.
				int firstChar = fontDictionary.GetKeyValueAsInteger("/FirstChar", 0);
				int lastChar = fontDictionary.GetKeyValueAsInteger("/LastChar", 255);

				this.widths = new double[256];

				// Entry k of the Widths array belongs to code FirstChar+k; for example, with
				// FirstChar 32, widths_values[0] lands in this.widths[32], and codes outside the
				// range stay 0.
				for (int i = firstChar; i <= lastChar; i++)
				{
					this.widths[i] = widths_values[i - firstChar];
				}
			}

			this.encoding = MivaFen.Core.Encodings.PdfEncoding.CreateEncodingFromObject(fontDictionary[PdfNames.Encoding]);
			this.LoadFontMetrics();
		}

		public static PdfType1Font CreateWithAfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
		{
			return new PdfType1Font(metricsStream, true, fontStream, size, embed);
		}

		public static PdfType1Font CreateWithPfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
		{
			return new PdfType1Font(metricsStream, false, fontStream, size, embed);
		}

		PdfCosDictionaryContainer CreateFontDictionary(MivaFen.NetCore.Type1FontMetrics metrics, Stream fontStream)
		{
			this.widths = new double[256];
			int i = 0;
			// Codes that the metrics do not list get the space width instead of zero, so such
			// characters still advance the pen.
			for (; i < 256; i++)
			{
				if (metrics.Widths.ContainsKey(i))
				{
					this.widths[i] = metrics.Widths[i];
				}
				else
				{
					this.widths[i] = metrics.SpaceWidth;
				}
			}

			int[] lengths;
			PdfCosDictionaryContainer fontDescriptorDictionary = new PdfCosDictionaryContainer();
			fontDescriptorDictionary[PdfNames.Type] = PdfNames.FontDescriptor;
			fontDescriptorDictionary[PdfNames.FontName] = new PdfCosName("/" + MivaFen.NetCore.PdfSyntaxHelper.EncodeName(metrics.FontName));
			fontDescriptorDictionary[PdfNames.CapHeight] = new PdfCosNumber(metrics.CapHeight);
			fontDescriptorDictionary[PdfNames.Ascent] = new PdfCosNumber(metrics.Ascender);
			fontDescriptorDictionary[PdfNames.Descent] = new PdfCosNumber(metrics.Descender);
			fontDescriptorDictionary[PdfNames.ItalicAngle] = new PdfCosNumber(metrics.ItalicAngle);
			fontDescriptorDictionary[PdfNames.StemV] = new PdfCosNumber(metrics.StdVW);
			fontDescriptorDictionary[PdfNames.FontBBox] = new PdfCosArray(metrics.FontBBox);
			fontDescriptorDictionary[PdfNames.Flags] = new PdfCosNumber(metrics.Flags);

			if (fontStream != null)
			{
				lengths = new int[3];
				// Returns the font program and fills lengths with three segment lengths, which
				// become Length1, Length2 and Length3; the data is then Flate-compressed, so
				// Filter must name FlateDecode.
				PdfBlockStream charsStream = MivaFen.NetCore.PfbReader.ReadSegments(fontStream, out lengths);
				PdfCosStream fontDescriptorStream = new PdfCosStream();
				fontDescriptorStream.InternalStream = MivaFen.NetCore.StreamFilters.FlateEncode(charsStream);
				charsStream.Dispose();
				charsStream = null;
				fontDescriptorStream[PdfNames.Filter] = PdfNames.FlateDecode;
				fontDescriptorStream[PdfNames.Length1] = new PdfCosNumber(lengths[0]);
				fontDescriptorStream[PdfNames.Length2] = new PdfCosNumber(lengths[1]);
				fontDescriptorStream[PdfNames.Length3] = new PdfCosNumber(lengths[2]);

				fontDescriptorDictionary[PdfNames.FontFile] = fontDescriptorStream;
			}

			PdfCosDictionaryContainer fontDictionary = new PdfCosDictionaryContainer()
			{
				[PdfNames.Type] = PdfNames.Font,
				[PdfNames.Subtype] = PdfNames.Type1
			};

			// BaseFont and Name both carry the same name-encoded FontName with a leading slash.
			fontDictionary[PdfNames.BaseFont] = new PdfCosName("/" + MivaFen.NetCore.PdfSyntaxHelper.EncodeName(metrics.FontName));
			fontDictionary[PdfNames.Name] = new PdfCosName("/" + MivaFen.NetCore.PdfSyntaxHelper.EncodeName(metrics.FontName));
			fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
			// The 0–255 range matches the 256 entries of the widths array written below.
			fontDictionary[PdfNames.FirstChar] = new PdfCosNumber(0);
			fontDictionary[PdfNames.LastChar] = new PdfCosNumber(255);

			PdfCosArray widthsArray = new PdfCosArray(this.widths);
			fontDictionary[PdfNames.Widths] = widthsArray;
			fontDictionary[PdfNames.FontDescriptor] = fontDescriptorDictionary;
			return fontDictionary;
		}

		void LoadFontMetrics()
		{
			PdfCosDictionary fontDescriptorDictionary = this.FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptorDictionary != null)
			{
				// A missing FontName defaults to "/", so Substring(1) yields an empty name rather
				// than throwing.
				string fontName = MivaFen.NetCore.PdfSyntaxHelper.DecodeName(fontDescriptorDictionary.GetKeyValueAsString("/FontName", "/").Substring(1));
				PdfCosArray fontBBoxArray = fontDescriptorDictionary[PdfNames.FontBBox] as PdfCosArray;

				if (fontBBoxArray == null)
				{
					fontBBoxArray = new PdfCosArray(new double[4]);
				}

				double ascent = fontDescriptorDictionary.GetKeyValueAsNumber("/Ascent", 0);
				double descent = fontDescriptorDictionary.GetKeyValueAsNumber("/Descent", 0);
				double leading = fontDescriptorDictionary.GetKeyValueAsNumber("/Leading", 0);
				double capHeight = fontDescriptorDictionary.GetKeyValueAsNumber("/CapHeight", 0);
				double xHeight = fontDescriptorDictionary.GetKeyValueAsNumber("/XHeight", 0);
				double stemV = fontDescriptorDictionary.GetKeyValueAsNumber("/StemV", 0);
				double stemH = fontDescriptorDictionary.GetKeyValueAsNumber("/StemH", 0);
				double avgWidth = fontDescriptorDictionary.GetKeyValueAsNumber("/AvgWidth", 0);
				double maxWidth = fontDescriptorDictionary.GetKeyValueAsNumber("/MaxWidth", 0);

				this.fontMetrics = new PdfFontMetrics(
					fontName,
					ascent,
					descent,
					leading,
					capHeight,
					xHeight,
					stemV,
					stemH,
					avgWidth,
					maxWidth,
					fontBBoxArray.ToDoubleArray()
				);
			}
		}

		internal override double CapHeight
		{
			get
			{
				double capHeight = 750;

				PdfCosDictionary fontDescriptorDictionary = this.FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

				// Some font files (for example Microsoft Maneli Bold) does not have CapHeight parameter defined in FontDescriptor dictionary which is required.
				// By the rule - if there is no CapHeight, some people use EffectiveAscent value for it.
				capHeight = fontDescriptorDictionary.GetKeyValueAsNumber("/CapHeight", -1);

				// Falls back to Ascent and then to 750; for example, with no CapHeight, Ascent 718
				// and Size 12, the result is 12 * 718 / 1000 = 8.616.
				if (capHeight < 0)
				{
					capHeight = fontDescriptorDictionary.GetKeyValueAsNumber("/Ascent", -1);

					if (capHeight < 0)
					{
						capHeight = 750;
					}
				}

				// Descriptor values are in thousandths of the font size, hence the division by
				// 1000.
				return (this.Size * capHeight) / 1000;
			}
		}

		internal override double LineHeight
		{
			get
			{
				// Line height equals the font size, with no extra leading.
				return this.Size;
			}
		}

		internal override bool IsSimpleFont
		{
			get
			{
				return true;
			}
		}

		internal override byte[] EncodeText(string text, bool flag)
		{
			// Wraps the escaped text in parentheses as a PDF literal string before encoding; flag
			// is not used.
			text = "(" + this.EscapeText(text) + ")";
			return this.encoding.GetBytes(text);
		}

		internal override double GetCharWidth(char character)
		{
			// Only the first encoded byte is used as the index into the width table.
			byte[] bytes = this.encoding.GetBytes(character.ToString());
			double width = 0;

			if (this.widths != null && bytes[0] < this.widths.Length)
			{
				width = this.widths[(int)bytes[0]];
			}

			return width;
		}
	}
}
