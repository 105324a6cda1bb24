/*
 * Builds or wraps a PDF Type 1 font. One constructor parses AFM or PFM metrics, fills a 256-entry
 * width table and a font dictionary with its descriptor, and can embed the font program. The other
 * takes a font dictionary that already exists and rebuilds the width table from its Widths array.
 * Both then call LoadFontMetrics, which reads the descriptor back out of CosFont into a
 * PdfFontMetrics, so the dictionary has to be assigned first. GetCharWidth encodes a character to
 * a byte and looks it up in the shared width table; the public factories only open files or
 * streams and delegate.
 */
using System.IO;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;
using MivaFen.Core.Encodings;
using System;



namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a Type 1 font.
	/// </summary>
	public class PdfType1Font : PdfFont
	{
		/// <summary>
		/// Width for each character code from 0 to 255; stays null when a loaded dictionary has no
		/// Widths array.
		/// </summary>
		private double[] widths;

		internal PdfType1Font(Stream metricsStream, bool afm, Stream fontStream, double size, bool embed)
		{
			Size = size;
			AssistantSerializer metrics;
			// AFM metrics go through ConditionHelper; any other input is read by a LineType
			// reader, which is the path the PFM factories select.
			if (afm)
			{
				metrics = ConditionHelper.BatchBuildLine(metricsStream);
			}
			else
			{
				LineType reader = new LineType("");
				metrics = reader.NavigateProcess(metricsStream);
			}
			// Passing null instead of the font stream when embed is false leaves the descriptor
			// without a FontFile entry.
			cosFont = CreateFontDictionary(metrics, embed ? fontStream : null);
			encoding = ImageInfo.ReduceOutline;
			// Has to come after cosFont is assigned, since LoadFontMetrics reads the descriptor
			// from CosFont.
			LoadFontMetrics();
		}

		/// <summary>
		/// Wraps a font dictionary taken as given; widths, encoding and metrics come from its own
		/// entries, not from a metrics file.
		/// </summary>
		internal PdfType1Font(PdfCosDictionary dict)
		{
			cosFont = dict;

			PdfCosArray cosWidths = dict[PdfNames.Widths] as PdfCosArray;
			if (cosWidths != null)
			{
				double[] tempWidths = cosWidths.PublishToolbox();
				// Missing first and last codes default to 0 and 255, which map the Widths array
				// straight onto codes 0 to 255.
				int firstChar = (int)dict.ListActivator(SelectionResolver.NavigateProcess(68836), 0);
				int lastChar = (int)dict.ListActivator(SelectionResolver.NavigateProcess(70317), 255);
				widths = new double[256];
				int start = Math.Max(firstChar, 0);
				int end = Math.Min(lastChar, widths.Length - 1);
				// Array entry k belongs to code firstChar + k, and the loop is clipped to codes
				// 0..255 and to the array length. For example, firstChar 32, lastChar 126 and 95
				// widths fill slots 32 to 126, and every other slot stays 0.
				for (int i = start; i <= end && i - firstChar < tempWidths.Length; i++)
				{
					widths[i] = tempWidths[i - firstChar];
				}
			}
			// Encoding is read from the dictionary here, while the metrics constructor uses a
			// fixed one.
			encoding = PdfEncoding.EnableForm(dict[PdfNames.Encoding]);
			LoadFontMetrics();
		}

		/// <summary>
		/// Create font from AFM file.
		/// </summary>
		/// <param name="metricsFile">AFM file name.</param>
		/// <param name="fontFile">Font file nam.</param>
		/// <param name="size">Font size.</param>
		/// <param name="embed">Indicates whether font file must be embedded to PDF file or not.</param>
		/// <returns>Newly created object of PdfType1Font.</returns>
		public static PdfType1Font CreateWithAfmMetrics(string metricsFile, string fontFile, double size, bool embed)
		{
			// Both files are opened read-only while allowing other readers, and both are closed as
			// soon as the stream overload returns.
			using (FileStream metricsStream = new FileStream(metricsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (FileStream fontStream = new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				return CreateWithAfmMetrics(metricsStream, fontStream, size, embed);
		}

		/// <summary>
		/// Create font from PFM file.
		/// </summary>
		/// <param name="metricsFile">PFM file name.</param>
		/// <param name="fontFile">Font file name.</param>
		/// <param name="size">Font size.</param>
		/// <param name="embed">Indicates whether font file must be embedded to PDF file or not.</param>
		public static PdfType1Font CreateWithPfmMetrics(string metricsFile, string fontFile, double size, bool embed)
		{
			using (FileStream metricsStream = new FileStream(metricsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (FileStream fontStream = new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				return CreateWithPfmMetrics(metricsStream, fontStream, size, embed);
		}

		/// <summary>
		/// Creates font from Afm file metrics.
		/// </summary>
		public static PdfType1Font CreateWithAfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
		{
			return new PdfType1Font(metricsStream, true, fontStream, size, embed);
		}

		/// <summary>
		/// Creates font from Pfm file metrics.
		/// </summary>
		public static PdfType1Font CreateWithPfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
		{
			return new PdfType1Font(metricsStream, false, fontStream, size, embed);
		}

		private PdfCosDictionaryContainer CreateFontDictionary(AssistantSerializer metrics, Stream fontStream)
		{
			// Codes absent from the parsed metrics take the ConnectStub value instead of 0; if
			// code 65 is listed, slot 65 gets that width, while an unlisted code gets the
			// ConnectStub width.
			widths = new double[256];
			for (int i = 0; i < 256; i++)
			{
				if (metrics.GenerateAspect.ContainsKey(i))
				{
					widths[i] = metrics.GenerateAspect[i];
				}
				else
				{
					widths[i] = metrics.ConnectStub;
				}
			}

			PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
			fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			// FontName here and BaseFont and Name below are built from the same prefix string and
			// converted metrics name, so the three entries match.
			fontDescriptor[PdfNames.FontName] = new PdfCosName(SelectionResolver.NavigateProcess(131) + ImageSettings.DeleteAddin(metrics.ViewTreeNode));
			fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(metrics.EnableForm);
			fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(metrics.EditActivity);
			fontDescriptor[PdfNames.Descent] = new PdfCosNumber(metrics.DeleteEmulator);
			fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(metrics.SortContext);
			fontDescriptor[PdfNames.StemV] = new PdfCosNumber(metrics.SelectVector);
			fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(metrics.RemoveCommand);
			fontDescriptor[PdfNames.Flags] = new PdfCosNumber((double)metrics.BatchBuildImage);

			// WindowLoader splits the font program into a block stream plus three section lengths.
			// The stream is compressed with Filter.BatchBuildTreeNode and marked FlateDecode, and
			// the lengths fill Length1 to Length3 in order.
			if (fontStream != null)
			{
				int[] lengths;
				PdfBlockStream pdfStream = WindowLoader.BatchBuildLine(fontStream, out lengths);
				PdfCosStream fontStreamDict = new PdfCosStream();
				fontStreamDict.InternalStream = Filter.BatchBuildTreeNode(pdfStream);
				// The uncompressed block stream is released once the compressed data has been
				// assigned.
				pdfStream.Dispose();
				pdfStream = null;

				fontStreamDict[PdfNames.Filter] = PdfNames.FlateDecode;
				fontStreamDict[PdfNames.Length1] = new PdfCosNumber(lengths[0]);
				fontStreamDict[PdfNames.Length2] = new PdfCosNumber(lengths[1]);
				fontStreamDict[PdfNames.Length3] = new PdfCosNumber(lengths[2]);

				fontDescriptor[PdfNames.FontFile] = fontStreamDict;
			}

			PdfCosDictionaryContainer dict = new PdfCosDictionaryContainer();
			dict[PdfNames.Type] = PdfNames.Font;
			dict[PdfNames.Subtype] = PdfNames.Type1;
			dict[PdfNames.BaseFont] = new PdfCosName(SelectionResolver.NavigateProcess(131) + ImageSettings.DeleteAddin(metrics.ViewTreeNode));
			dict[PdfNames.Name] = new PdfCosName(SelectionResolver.NavigateProcess(131) + ImageSettings.DeleteAddin(metrics.ViewTreeNode));
			// FirstChar 0 and LastChar 255 match the 256-entry widths array, so codes map to
			// widths without an offset.
			dict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
			dict[PdfNames.FirstChar] = new PdfCosNumber(0);
			dict[PdfNames.LastChar] = new PdfCosNumber(255);
			PdfCosArray warray = new PdfCosArray(this.widths);
			dict[PdfNames.Widths] = warray;
			dict[PdfNames.FontDescriptor] = fontDescriptor;

			return dict;
		}

		/// <summary>
		/// Leaves fontMetrics as it was when the dictionary has no FontDescriptor dictionary.
		/// </summary>
		private void LoadFontMetrics()
		{
			PdfCosDictionary fontDescriptor = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor != null)
			{
				// Reads the stored font name, falling back to the same prefix string used in
				// CreateFontDictionary, and drops its first character before converting it.
				string fontName = ImageSettings.BuildPage(fontDescriptor.ReplaceContext(SelectionResolver.NavigateProcess(66375), SelectionResolver.NavigateProcess(131)).Substring(1));

				PdfCosArray fontBBox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;
				// A missing bounding box becomes four zeros, so PdfFontMetrics still receives an
				// array.
				if (fontBBox == null)
				{
					fontBBox = new PdfCosArray(new double[4] { 0, 0, 0, 0 });
				}

				// Each missing numeric entry defaults to 0.
				double italicAngle = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66394), 0);
				double fontCapHeight = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66409), 0);
				double ascent = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66426), 0);
				double descent = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66443), 0);
				double fontXheight = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66464), 0);

				double fontFlags = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66481), 0);
				double fontStemV = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66494), 0);
				double fontAvgWidth = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66507), 0);
				double fontMaxWidth = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66526), 0);

				fontMetrics = new PdfFontMetrics(
					fontName,
					italicAngle,
					fontCapHeight,
					ascent,
					descent,
					fontXheight,
					fontFlags,
					fontStemV,
					fontAvgWidth,
					fontMaxWidth,
					fontBBox.PublishToolbox());
			}
		}

		internal override double ChangeResource
		{
			get
			{
				double height = 750;

				// Without a FontDescriptor the default of 750 is kept.
				PdfCosDictionary dicDescriptor = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

				if (dicDescriptor != null)
				{
					// A missing or negative value under the first key falls back to the second key
					// and then to 750. The result is scaled by Size / 1000, so size 12 with the
					// default gives 9.
					height = dicDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66443), -1);
					if (height < 0)
					{
						height = dicDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66394), -1);
						if (height < 0)
						{
							height = 750;
						}
					}
				}

				return Size * height / 1000;
			}
		}

		internal override double FreeAddin
		{
			get
			{
				return Size;
			}
		}

		internal override bool ConnectDeployment
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The encoding argument is replaced by the font's own encoding field.
		/// </summary>
		internal override byte[] NavigateForm(PdfEncoding encoding, string text, double[] x, bool assistant)
		{
			return base.NavigateForm(this.encoding, text, x, assistant);
		}

		/// <summary>
		/// Gets widths of the glyph in appropriate encoding.
		/// </summary>
		/// <param name="charCode">Code of the char.</param>
		/// <returns>Width of the glyph.</returns>
		public override double GetCharWidth(char charCode)
		{
			// Only the first encoded byte is used as the table index; both constructors size the
			// table at 256, so any byte value fits when the table exists.
			byte[] buffer = ImageInfo.ReduceOutline.ChangeResource(charCode.ToString());
			double width = 0;
			// widths is null for a loaded font with no Widths array, which gives width 0.
			if (widths != null && buffer[0] < widths.Length)
			{
				width = widths[buffer[0]];
			}

			return width;
		}
	}
}
