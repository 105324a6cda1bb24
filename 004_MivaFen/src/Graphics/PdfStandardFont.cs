/*
 * Represents a PDF font built on a fixed set of faces. It answers size, width, glyph and style
 * queries in one of two ways: from built-in per-face tables indexed by the face's enum value, or,
 * for faces whose value is 100 or more, by handing them to a StandardFontDescriptor. The field
 * fontFaceDesc chooses the path, with null meaning the tables. CreateCosFont sets that field and
 * then refreshes the metrics. Bold and Italic are read from the face itself, and their setters
 * switch to the matching variant face through FontFace, which rebuilds the font dictionary,
 * encoding and metrics.
 */
using System;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core;

namespace MivaFen.Graphics
{
	public class PdfStandardFont : PdfFont
	{
		/// <summary>
		/// Null for table-driven faces and non-null for faces with an enum value of 100 or more;
		/// only CreateCosFont assigns it, and every member below branches on it.
		/// </summary>
		private MivaFen.Xamarin.Android.StandardFontDescriptor fontFaceDesc;

		private PdfStandardFontFace fontFace;

		internal override double ActualSize {
			get {
				if (fontFaceDesc == null) {
					// Scales Size by the face's table entry in thousandths of a unit, so Size 12
					// with an entry of v gives 12 * v / 1000.
					return (this.Size * MivaFen.Xamarin.Android.StandardFontData.FontBBoxXMins [(int) this.fontFace] / 1000.0);
				} else {
					return this.fontFaceDesc.ActualSize;
				}
			}
		}

		internal override double EffectiveSize {
			get {
				if (this.fontFaceDesc == null) {
					return this.Size;
				}
				return this.fontFaceDesc.EffectiveSize;
			}
		}

		internal override bool IsBaseFont {
			get {
				if (this.fontFaceDesc == null) {
					return true;
				}
				return this.fontFaceDesc.IsBaseFont;
			}
		}

		internal override byte[] GetGlyphData (PdfEncoding encoding, string text, double[] x_widths, bool forceDrawTest)
		{
			byte[] data = null;
			if (this.fontFaceDesc == null) {
				// Table-driven faces use the base class's glyph encoding; descriptor faces produce
				// their own bytes and fill x_widths themselves.
				return base.GetGlyphData (encoding, text, x_widths, forceDrawTest);
			} else {
				data = this.fontFaceDesc.GetGlyphData (encoding, text, x_widths, forceDrawTest);
				return (data);
			}
		}

		// Constructors
		internal PdfStandardFont (PdfCosDictionary pdfCosFont)
		{
			// Keeps the parsed dictionary instead of building a new one, and never calls
			// CreateCosFont, so fontFaceDesc stays null and the table path is used.
			this.cosFont = pdfCosFont;
			string baseFont = pdfCosFont.GetNameValueOrDefault (PdfNames.BaseFont, (string) null);
			// A BaseFont name that is missing or not among these fourteen leaves fontFace at the
			// enum's default value.
			if (baseFont == "Helvetica") {
				this.fontFace = PdfStandardFontFace.Helvetica;
			} else if (baseFont == "Helvetica-Bold") {
				this.fontFace = PdfStandardFontFace.HelveticaBold;
			} else if (baseFont == "Helvetica-Oblique") {
				this.fontFace = PdfStandardFontFace.HelveticaItalic;
			} else if (baseFont == "Helvetica-BoldOblique") {
				this.fontFace = PdfStandardFontFace.HelveticaBoldItalic;
			} else if (baseFont == "Times-Roman") {
				this.fontFace = PdfStandardFontFace.TimesRoman;
			} else if (baseFont == "Times-Bold") {
				this.fontFace = PdfStandardFontFace.TimesRomanBold;
			} else if (baseFont == "Times-Italic") {
				this.fontFace = PdfStandardFontFace.TimesRomanItalic;
			} else if (baseFont == "Times-BoldItalic") {
				this.fontFace = PdfStandardFontFace.TimesRomanBoldItalic;
			} else if (baseFont == "Courier") {
				this.fontFace = PdfStandardFontFace.Courier;
			} else if (baseFont == "Courier-Bold") {
				this.fontFace = PdfStandardFontFace.CourierBold;
			} else if (baseFont == "Courier-Italic") {
				this.fontFace = PdfStandardFontFace.CourierItalic;
			} else if (baseFont == "Courier-BoldItalic") {
				this.fontFace = PdfStandardFontFace.CourierBoldItalic;
			} else if (baseFont == "Symbol") {
				this.fontFace = PdfStandardFontFace.Symbol;
			} else if (baseFont == "ZapfDingbats") {
				this.fontFace = PdfStandardFontFace.ZapfDingbats;
			}
			// Metrics still have to be built from the tables for the face just chosen, because
			// CreateCosFont, which normally does this, is skipped here.
			UpdateFontMetrics ();
		}

		public PdfStandardFont () : this (PdfStandardFontFace.Helvetica, 10.0)
		{
		}

		public PdfStandardFont (PdfStandardFontFace fontFace, double size)
		{
			// Size must be set before CreateCosFont, because the descriptor path passes the
			// current Size to the new StandardFontDescriptor.
			this.Size = size;
			this.fontFace = fontFace;
			this.Underline = false;
			this.Strikethrough = false;
			this.cosFont = CreateCosFont ();
		}

		public PdfStandardFont (PdfStandardFont font)
		{
			this.Size = font.Size;
			// The face is copied first because the Italic and Bold setters below switch on the
			// current face; since both values come from the source's face, they normally map to
			// the same face and cause no rebuild.
			this.fontFace = font.FontFace;
			this.Italic = font.Italic;
			this.Bold = font.Bold;
			this.Underline = font.Underline;
			this.Strikethrough = font.Strikethrough;
			this.cosFont = CreateCosFont ();
		}

		/// <summary>
		/// Gets and sets current font face.
		/// </summary>
		public PdfStandardFontFace FontFace {
			get {
				return this.fontFace;
			}
			set {
				// Rebuilding only on a real change avoids creating a new dictionary, encoding and
				// descriptor when the same face is assigned again.
				if (this.fontFace != value) {
					this.fontFace = value;
					this.cosFont = CreateCosFont ();
				}
			}
		}

		/// <summary>
		/// Gets or sets text bold property.
		/// </summary>
		public override bool Bold {
			get {
				// Bold is read from the face, not from the stored base value; it starts true, so
				// the bold faces and any face not listed here report bold.
				bool bold = true;

				switch (this.fontFace) {
				case PdfStandardFontFace.Helvetica:
				case PdfStandardFontFace.HelveticaItalic:
				case PdfStandardFontFace.TimesRoman:
				case PdfStandardFontFace.TimesRomanItalic:
				case PdfStandardFontFace.Courier:
				case PdfStandardFontFace.CourierItalic:
				case PdfStandardFontFace.Symbol:
				case PdfStandardFontFace.ZapfDingbats:
					bold = false;
					break;
				}

				return bold;
			}
			set {
				// The base value is always recorded, even when the face has no bold counterpart
				// and stays the same.
				base.Bold = value;

				PdfStandardFontFace newFontFace = this.fontFace;

				// Each case swaps to the variant that differs only in weight and keeps the italic
				// state, e.g. HelveticaItalic with true becomes HelveticaBoldItalic; setting the
				// value a face already has leaves it unchanged.
				switch (this.fontFace) {
				case PdfStandardFontFace.Helvetica:
					if (value == true) {
						newFontFace = PdfStandardFontFace.HelveticaBold;
					}
					break;

				case PdfStandardFontFace.HelveticaBold:
					if (value == false) {
						newFontFace = PdfStandardFontFace.Helvetica;
					}
					break;

				case PdfStandardFontFace.HelveticaItalic:
					if (value == true) {
						newFontFace = PdfStandardFontFace.HelveticaBoldItalic;
					}
					break;

				case PdfStandardFontFace.HelveticaBoldItalic:
					if (value == false) {
						newFontFace = PdfStandardFontFace.HelveticaItalic;
					}
					break;

				case PdfStandardFontFace.Courier:
					if (value == true) {
						newFontFace = PdfStandardFontFace.CourierBold;
					}
					break;

				case PdfStandardFontFace.CourierBold:
					if (value == false) {
						newFontFace = PdfStandardFontFace.Courier;
					}
					break;

				case PdfStandardFontFace.CourierItalic:
					if (value == true) {
						newFontFace = PdfStandardFontFace.CourierBoldItalic;
					}
					break;

				case PdfStandardFontFace.CourierBoldItalic:
					if (value == false) {
						newFontFace = PdfStandardFontFace.CourierItalic;
					}
					break;

				case PdfStandardFontFace.TimesRoman:
					if (value == true) {
						newFontFace = PdfStandardFontFace.TimesRomanBold;
					}
					break;

				case PdfStandardFontFace.TimesRomanBold:
					if (value == false) {
						newFontFace = PdfStandardFontFace.TimesRoman;
					}
					break;

				case PdfStandardFontFace.TimesRomanItalic:
					if (value == true) {
						newFontFace = PdfStandardFontFace.TimesRomanBoldItalic;
					}
					break;

				case PdfStandardFontFace.TimesRomanBoldItalic:
					if (value == false) {
						newFontFace = PdfStandardFontFace.TimesRomanItalic;
					}
					break;

				case PdfStandardFontFace.Symbol:
				case PdfStandardFontFace.ZapfDingbats:
					// Symbol and ZapfDingbats have no weight variants, so they keep their face, as
					// do faces not listed in this switch.
					newFontFace = this.fontFace;
					break;
				}

				if (newFontFace != this.fontFace) {
					// Going through FontFace rather than the field rebuilds the dictionary,
					// encoding and metrics for the new face.
					this.FontFace = newFontFace;
				}
			}
		}

		/// <summary>
		/// Gets or sets text italic property.
		/// </summary>
		public override bool Italic {
			get {
				// Like Bold, this starts true, so the italic faces and any face not listed report
				// italic.
				bool italic = true;

				switch (this.fontFace) {
				case PdfStandardFontFace.Helvetica:
				case PdfStandardFontFace.HelveticaBold:
				case PdfStandardFontFace.TimesRoman:
				case PdfStandardFontFace.TimesRomanBold:
				case PdfStandardFontFace.Courier:
				case PdfStandardFontFace.CourierBold:
				case PdfStandardFontFace.Symbol:
				case PdfStandardFontFace.ZapfDingbats:
					italic = false;
					break;
				}

				return italic;
			}
			set {
				base.Italic = value;

				PdfStandardFontFace newFontFace = this.fontFace;

				// Mirrors the Bold setter but swaps slant and keeps weight, e.g. TimesRomanBold
				// with true becomes TimesRomanBoldItalic.
				switch (this.fontFace) {
				case PdfStandardFontFace.Helvetica:
					if (value == true) {
						newFontFace = PdfStandardFontFace.HelveticaItalic;
					}
					break;

				case PdfStandardFontFace.HelveticaBold:
					if (value == true) {
						newFontFace = PdfStandardFontFace.HelveticaBoldItalic;
					}
					break;

				case PdfStandardFontFace.HelveticaItalic:
					if (value == false) {
						newFontFace = PdfStandardFontFace.Helvetica;
					}
					break;

				case PdfStandardFontFace.HelveticaBoldItalic:
					if (value == false) {
						newFontFace = PdfStandardFontFace.HelveticaBold;
					}
					break;

				case PdfStandardFontFace.Courier:
					if (value == true) {
						newFontFace = PdfStandardFontFace.CourierItalic;
					}
					break;

				case PdfStandardFontFace.CourierBold:
					if (value == true) {
						newFontFace = PdfStandardFontFace.CourierBoldItalic;
					}
					break;

				case PdfStandardFontFace.CourierItalic:
					if (value == false) {
						newFontFace = PdfStandardFontFace.Courier;
					}
					break;

				case PdfStandardFontFace.CourierBoldItalic:
					if (value == false) {
						newFontFace = PdfStandardFontFace.CourierBold;
					}
					break;

				case PdfStandardFontFace.TimesRoman:
					if (value == true) {
						newFontFace = PdfStandardFontFace.TimesRomanItalic;
					}
					break;

				case PdfStandardFontFace.TimesRomanBold:
					if (value == true) {
						newFontFace = PdfStandardFontFace.TimesRomanBoldItalic;
					}
					break;

				case PdfStandardFontFace.TimesRomanItalic:
					if (value == false) {
						newFontFace = PdfStandardFontFace.TimesRoman;
					}
					break;

				case PdfStandardFontFace.TimesRomanBoldItalic:
					if (value == false) {
						newFontFace = PdfStandardFontFace.TimesRomanBold;
					}
					break;

				case PdfStandardFontFace.Symbol:
				case PdfStandardFontFace.ZapfDingbats:
					newFontFace = this.fontFace;
					break;
				}

				if (newFontFace != this.fontFace) {
					this.FontFace = newFontFace;
				}
			}
		}

		/// <summary>
		/// Gets width of the char with specified code.
		/// </summary>
		/// <param name="charCode">Unicode char code.</param>
		/// <returns>Glyph width.</returns>
		public override double GetCharWidth (char charCode)
		{
			if (this.fontFaceDesc == null) {
				// The character is encoded with the standard single-byte encoding, and only the
				// first resulting byte is used to index the face's width row.
				byte[] charBytes = MivaFen.Xamarin.Android.StandardFontEncoding.Default.GetBytes (charCode.ToString ());
				return (MivaFen.Xamarin.Android.StandardFontData.CharWidths [(int) this.fontFace] [charBytes [0]]);
			} else {
				return (this.fontFaceDesc.GetCharWidth (charCode));
			}
		}

		private PdfCosDictionaryContainer CreateCosFont ()
		{
			PdfCosDictionaryContainer cosFont = null;

			int fontFaceIndex = (int) this.fontFace;

			// Values below 100 describe a plain Type1 font dictionary from the tables; higher
			// values are handed entirely to a descriptor.
			if (fontFaceIndex < 100) {
				this.fontFaceDesc = null;
				cosFont = new PdfCosDictionaryContainer ();
				cosFont [PdfNames.Type] = PdfNames.Font;
				cosFont [PdfNames.Subtype] = PdfNames.Type1;
				// Only faces with values below 12 get a WinAnsiEncoding entry; without an Encoding
				// entry a PDF reader uses the font's built-in encoding.
				if (fontFaceIndex < 12) {
					cosFont [PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				}
				cosFont [PdfNames.BaseFont] = new PdfCosName (MivaFen.Xamarin.Android.StandardFontData.BaseFontNames [fontFaceIndex]);
                // The encoding field is replaced together with the dictionary, so text encoding
                // always follows the current face.
                encoding = new MivaFen.Xamarin.Android.StandardFontEncoding ();
            } else {
				// The descriptor is built with the Size at this moment, so its sizes and metrics
				// reflect that value.
				this.fontFaceDesc = new MivaFen.Xamarin.Android.StandardFontDescriptor (this.fontFace, this.Size);
				// The as cast yields null if the descriptor's CosFont is not a
				// PdfCosDictionaryContainer.
				cosFont = this.fontFaceDesc.CosFont as PdfCosDictionaryContainer;
                encoding = new MivaFen.Xamarin.Android.UnicodeFontEncoding(false);
			}

			// Runs after fontFaceDesc has been assigned, so the metrics come from the same source
			// as the new dictionary.
			UpdateFontMetrics ();

			return (cosFont);
		}

		private void UpdateFontMetrics ()
		{
			if (this.fontFaceDesc == null) {
				int fontFaceIndex = (int) this.fontFace;
				// Drops the first character of the table's base font name when forming the metrics
				// name.
				string fontName = MivaFen.Xamarin.Android.StandardFontData.BaseFontNames [fontFaceIndex].Substring (1);
				double[] charWidths = MivaFen.Xamarin.Android.StandardFontData.GlyphWidths [fontFaceIndex];
				double fontWeight = MivaFen.Xamarin.Android.StandardFontData.FontWeights [fontFaceIndex];
				double italicAngle = MivaFen.Xamarin.Android.StandardFontData.ItalicAngles [fontFaceIndex];
				// Flags, the bounding box maxima and descent are set to zero; only the minima,
				// ascent, weight, italic angle and glyph widths come from the tables.
				double fontFlags = 0;
				double fontBBoxXMin = MivaFen.Xamarin.Android.StandardFontData.FontBBoxXMins [fontFaceIndex];
				double fontBBoxYMin = MivaFen.Xamarin.Android.StandardFontData.FontBBoxYMins [fontFaceIndex];
				double fontBBoxXMax = 0.0;
				double fontBBoxYMax = 0.0;
				double ascent = MivaFen.Xamarin.Android.StandardFontData.Ascents [fontFaceIndex];
				double descent = 0.0;
				this.fontMetrics = new PdfFontMetrics (fontName, fontWeight, italicAngle, fontFlags, fontBBoxXMin, fontBBoxYMin, fontBBoxXMax,
														fontBBoxYMax, ascent, descent, charWidths);
			} else {
                // Descriptor faces take their metrics whole from the descriptor instead of the
                // tables.
                fontMetrics = this.fontFaceDesc.Metrics;
			}
		}
	}
}
