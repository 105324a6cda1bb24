/*
 * Builds PDF Type1 font objects in two ways. One path reads AFM or PFM metrics, plus an optional
 * PFB font program, and produces a new font dictionary. The other path adopts a dictionary already
 * present in a document. Both paths leave a 256-entry charWidths table indexed by byte code, set
 * this.encoding, and then call LoadFontMetrics. That last call must come after cosFont exists,
 * because it reads the dictionary's /FontDescriptor. Width lookups encode a character with the
 * font's own encoding and use the first resulting byte as the index into the table.
 */
using System;
using System.IO;
using System.Text;

using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
	/// <summary>
	///     Represents a Type1 font.
	/// </summary>
	public class PdfType1Font : PdfFont
	{
		/// <summary>
		/// Widths per byte code, 0 to 255, in 1/1000 text-space units. It stays null when an
		/// adopted dictionary has no /Widths.
		/// </summary>
		private double[] charWidths;

		/// <summary>
		/// The metrics source depends on isAfmMetrics: true uses the AFM text reader, false uses
		/// the DiskLayout reader for PFM. The font program is embedded only when embed is true.
		/// Otherwise CreateCosFont receives null and writes no /FontFile.
		/// </summary>
		internal PdfType1Font(Stream metricsStream, bool isAfmMetrics, Stream fontStream, double size, bool embed)
		{
			this.Size = size;

			AfmInformation metrics;

			if (isAfmMetrics == true)
			{
				metrics = FontMetricInformationReader.Read(metricsStream);
			}
			else
			{
				DiskLayout reader = new DiskLayout("");

				metrics = reader.UnregisterClient(metricsStream);
			}

			this.cosFont = this.CreateCosFont(metrics, embed == true ? fontStream : null);

			this.encoding = StreamTree.CloneProcess;

            this.LoadFontMetrics();
        }

        /// <summary>
        /// Copies /Widths into a 256-slot table using the /FirstChar offset. /FirstChar defaults to
        /// 0 and /LastChar to 255 when they are missing. Slots not covered by the array stay 0.
        /// </summary>
        internal PdfType1Font(PdfCosDictionary fontDictionary)
        {
            this.cosFont = fontDictionary;

            PdfCosArray cosWidths = (this.cosFont[Core.PdfNames.Widths] as PdfCosArray);

            if (cosWidths != null)
            {
                double[] wValues = cosWidths.DisableDeployment();

                int firstChar = this.cosFont.HideIcon("/FirstChar", 0);
                int lastChar = this.cosFont.HideIcon("/LastChar", 255);

                this.charWidths = new double[256];

                // Stops at whichever runs out first: /LastChar, the 256 slots, or the widths
                // array. A negative /FirstChar starts the loop at 0 but keeps the offset. The long
                // cast keeps the subtraction from overflowing. Example: FirstChar 32, LastChar 126
                // and 95 widths fill slots 32 to 126 from wValues[0] to wValues[94].
                for (int i = Math.Max(firstChar, 0); i <= lastChar && i < this.charWidths.Length && (long)i - firstChar < wValues.Length; i++)
                {
                    this.charWidths[i] = wValues[i - firstChar];
                }
            }

            this.encoding = PdfEncoding.ShowContext(this.cosFont[Core.PdfNames.Encoding]);

            this.LoadFontMetrics();
        }

		/// <summary>
		///     Creates a new instance of PdfType1Font class from AFM (Adobe Font Metrics) and PFB (Printer Font Binary) files.
		/// </summary>
		public static PdfType1Font CreateWithAfmMetrics(string metricsFile, string fontFile, double size, bool embed)
		{
			// Both files are opened read-only with shared read access and closed when the
			// stream-based factory returns. The font has therefore consumed everything it needs
			// from them by that point.
			using (FileStream metricsStream = new FileStream(metricsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				using (FileStream fontStream = new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					return PdfType1Font.CreateWithAfmMetrics(metricsStream, fontStream, size, embed);
				}
			}
		}

		/// <summary>
		///     Creates a new instance of PdfType1Font class from PFM (Printer Font Metrics) and PFB (Printer Font Binary) files.
		/// </summary>
		public static PdfType1Font CreateWithPfmMetrics(string metricsFile, string fontFile, double size, bool embed)
		{
			using (FileStream metricsStream = new FileStream(metricsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				using (FileStream fontStream = new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					return PdfType1Font.CreateWithPfmMetrics(metricsStream, fontStream, size, embed);
				}
			}
		}

		/// <summary>
		///     Creates a new instance of PdfType1Font class from AFM (Adobe Font Metrics) and PFB (Printer Font Binary) streams.
		/// </summary>
		public static PdfType1Font CreateWithAfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
		{
			return new PdfType1Font(metricsStream, true, fontStream, size, embed);
		}

		/// <summary>
		///     Creates a new instance of PdfType1Font class from PFM (Printer Font Metrics) and PFB (Printer Font Binary) streams.
		/// </summary>
		public static PdfType1Font CreateWithPfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
		{
			return new PdfType1Font(metricsStream, false, fontStream, size, embed);
		}

		/// <summary>
		/// Builds the /FontDescriptor and /Font dictionaries from the parsed metrics. As a side
		/// effect it fills charWidths, so the table exists before the /Widths array is made from
		/// it.
		/// </summary>
		private PdfCosDictionaryContainer CreateCosFont(AfmInformation metrics, Stream fontStream)
		{
			this.charWidths = new double[256];

            for (int i = 0; i < 256; i++)
            {
                // Codes that have no AFM width get the space width, so every one of the 256 slots
                // holds a value.
                if (metrics.CharWidths.ContainsKey(i))
                {
                    this.charWidths[i] = metrics.CharWidths[i];
                }
                else
                {
                    this.charWidths[i] = metrics.SpaceWidth;
                }
            }

            PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer();
            descriptor[Core.PdfNames.Type] = PdfNames.FontDescriptor;
            // /FontName and /BaseFont are both formed the same way from metrics.FontName, so the
            // descriptor and the font dictionary carry the same name.
            descriptor[Core.PdfNames.FontName] = new PdfCosName("/" + TeltanexQueue.HideRegistry(metrics.FontName));
            descriptor[Core.PdfNames.CapHeight] = new PdfCosNumber(metrics.CapHeight);
            descriptor[Core.PdfNames.Ascent] = new PdfCosNumber(metrics.Ascender);
            descriptor[Core.PdfNames.Descent] = new PdfCosNumber(metrics.Descender);
            descriptor[Core.PdfNames.ItalicAngle] = new PdfCosNumber(metrics.ItalicAngle);
            descriptor[Core.PdfNames.StemV] = new PdfCosNumber(metrics.StdVW);
            descriptor[Core.PdfNames.FontBBox] = new PdfCosArray(metrics.FontBBox);
            // The flag bits come from AfmInformation.Flags, which derives them from pitch,
            // encoding scheme, italic angle, name and weight.
            descriptor[Core.PdfNames.Flags] = new PdfCosNumber(metrics.Flags);

            if (fontStream != null)
            {
                // The lengths variable is replaced by the out parameter, and its three entries are
                // the PFB segment lengths read from the segment headers.
                int[] lengths = new int[3];

                PdfBlockStream newStream = SegmentHelper.ReadSegments(fontStream, out lengths);

                PdfCosStream fontFile = new PdfCosStream();
                // Filter.Allocate receives the concatenated segments. The temporary block stream
                // is disposed right after that call.
                fontFile.InternalStream = Filter.Allocate(newStream);

                newStream.Dispose();
                newStream = null;

                // /Length1 to /Length3 record the three segment sizes from the PFB headers, in
                // segment order.
                fontFile[Core.PdfNames.Filter] = PdfNames.FlateDecode;
                fontFile[Core.PdfNames.Length1] = new PdfCosNumber(lengths[0]);
                fontFile[Core.PdfNames.Length2] = new PdfCosNumber(lengths[1]);
                fontFile[Core.PdfNames.Length3] = new PdfCosNumber(lengths[2]);

                descriptor[Core.PdfNames.FontFile] = fontFile;
            }

            PdfCosDictionaryContainer CosFont = new PdfCosDictionaryContainer()
            {
                [Core.PdfNames.Type] = PdfNames.Font,
                [Core.PdfNames.Subtype] = PdfNames.Type1,

                [Core.PdfNames.BaseFont] = new PdfCosName("/" + TeltanexQueue.HideRegistry(metrics.FontName)),
                [Core.PdfNames.Name] = new PdfCosName("/" + TeltanexQueue.HideRegistry(metrics.FontName)),

                [Core.PdfNames.Encoding] = PdfNames.WinAnsiEncoding,

                [Core.PdfNames.FirstChar] = new PdfCosNumber(0),
                [Core.PdfNames.LastChar] = new PdfCosNumber(255),

            };

            PdfCosArray widths = new PdfCosArray(this.charWidths);

            CosFont[Core.PdfNames.Widths] = widths;

            CosFont[Core.PdfNames.FontDescriptor] = descriptor;

            return CosFont;
        }

        /// <summary>
        /// Does nothing when there is no /FontDescriptor, which leaves fontMetrics unset. Every
        /// numeric entry that is missing defaults to 0.
        /// </summary>
        private void LoadFontMetrics()
        {
            PdfCosDictionary cosFontDescriptor = (this.CosFont[Core.PdfNames.FontDescriptor] as PdfCosDictionary);

            if (cosFontDescriptor != null)
            {
                // The default "/" makes Substring(1) yield an empty string instead of throwing. A
                // present name has its leading slash removed.
                string fontName = TeltanexQueue.RebuildActivity(cosFontDescriptor.JoinForm("/FontName", "/").Substring(1));

                PdfCosArray fontBox = (cosFontDescriptor[Core.PdfNames.FontBBox] as PdfCosArray);

                if (fontBox == null)
                {
                    // A missing /FontBBox is replaced by an all-zero box, so PdfFontMetrics always
                    // receives four values.
                    fontBox = new PdfCosArray(new double[4] { 0, 0, 0, 0 });
                }

                double ascent = cosFontDescriptor.CleanContext("/Ascent", 0);
                double descent = cosFontDescriptor.CleanContext("/Descent", 0);
                double leading = cosFontDescriptor.CleanContext("/Leading", 0);
                double capHeight = cosFontDescriptor.CleanContext("/CapHeight", 0);
                double xHeight = cosFontDescriptor.CleanContext("/XHeight", 0);
                double stemV = cosFontDescriptor.CleanContext("/StemV", 0);
                double stemH = cosFontDescriptor.CleanContext("/StemH", 0);
                double avgWidth = cosFontDescriptor.CleanContext("/AvgWidth", 0);
                double maxWidth = cosFontDescriptor.CleanContext("/MaxWidth", 0);

                this.fontMetrics = new PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBox.DisableDeployment());
            }
        }

        internal override double UncheckAssembly
        {
            get
            {
                double capHeight = 750;//Default value

                PdfCosDictionary cosFontDescriptor = (this.CosFont[Core.PdfNames.FontDescriptor] as PdfCosDictionary);

                if (cosFontDescriptor != null)
                {
                    // Same fallback chain as in the TrueType font: /CapHeight, then /Ascent, then
                    // 750, with -1 marking an entry as missing. Example: Size 12 and /CapHeight
                    // 700 give 8.4.
                    capHeight = cosFontDescriptor.CleanContext("/CapHeight", -1);

                    if (capHeight < 0)
                    {
                        capHeight = cosFontDescriptor.CleanContext("/Ascent", -1);

                        if (capHeight < 0)
					    {
						    capHeight = 750;
					    }
				    }
                }

				return this.Size * capHeight / 1000;
			}
		}

		internal override double RebuildAssembly
		{
			get
			{
				return this.Size;
			}
		}

		internal override bool ShowPlugin
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Ignores the encoding passed by the caller and always encodes with this font's own
		/// encoding, so the bytes match the indices into /Widths.
		/// </summary>
		internal override byte[] CleanServer(PdfEncoding textEncoding, string text, double[] widths, bool option)
		{
			return base.CleanServer(this.encoding, text, widths, option);
		}

		/// <summary>
		/// Only the first encoded byte is used. The result is 0 when there is no widths table. Both
		/// constructors size the table at 256, so any byte index fits.
		/// </summary>
		public override double GetCharWidth(char charCode)
		{
			byte[] charCodes = this.encoding.UncheckAssembly(charCode.ToString());

			double valueWidths = 0;

			if (this.charWidths != null && charCodes[0] < this.charWidths.Length)
			{
				valueWidths = this.charWidths[charCodes[0]];
			}

            return valueWidths;
        }
	}
}
