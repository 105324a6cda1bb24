/*
 * Represents one standard PDF font chosen by a PdfStandardFontFace value and keeps its face, font
 * dictionary, encoding and metrics in step. SortControl rebuilds the dictionary and encoding
 * whenever the face changes, then calls ListComponent to refresh fontMetrics. Faces whose enum
 * value is 100 or more are handed to a RegistryEventArgs instance in coupManager. Every width,
 * metric and encoding override then defers to it. The Bold and Italic setters move to the matching
 * face in the same family and assign through FontFace, which triggers the rebuild.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Win;

namespace MivaFen.Graphics
{
	/// <summary>
	/// This class is to use PDF 14 standard fonts.
	/// </summary>
	public class PdfStandardFont : PdfFont
	{
		#region Private Fields

		/// <summary>
		/// Null for faces built from the ComponentManager tables; set by SortControl for delegated
		/// faces. Each override tests it first to pick its source.
		/// </summary>
		RegistryEventArgs coupManager;
		PdfStandardFontFace fontFace;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Keeps the given dictionary and derives the face from its name by comparison with
		/// fourteen names. An unmatched name leaves fontFace at the enum's default value.
		/// SortControl is not called, so coupManager stays null and the metrics come from the
		/// tables.
		/// </summary>
		internal PdfStandardFont(PdfCosDictionary cosFont)
		{
			base.cosFont = cosFont;

			string standardFontName = cosFont.ClearEditor(ActivatorEditor.ConnectActivity(71970), null);

			if (standardFontName == ActivatorEditor.ConnectActivity(25349))
			{
				fontFace = PdfStandardFontFace.Helvetica;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(72975))
			{
				fontFace = PdfStandardFontFace.HelveticaBold;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73006))
			{
				fontFace = PdfStandardFontFace.HelveticaItalic;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73043))
			{
				fontFace = PdfStandardFontFace.HelveticaBoldItalic;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73088))
			{
				fontFace = PdfStandardFontFace.TimesRoman;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73113))
			{
				fontFace = PdfStandardFontFace.TimesRomanBold;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73136))
			{
				fontFace = PdfStandardFontFace.TimesRomanItalic;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73163))
			{
				fontFace = PdfStandardFontFace.TimesRomanBoldItalic;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(25411))
			{
				fontFace = PdfStandardFontFace.Courier;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73198))
			{
				fontFace = PdfStandardFontFace.CourierBold;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73225))
			{
				fontFace = PdfStandardFontFace.CourierItalic;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73258))
			{
				fontFace = PdfStandardFontFace.CourierBoldItalic;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73299))
			{
				fontFace = PdfStandardFontFace.Symbol;
			}
			else if (standardFontName == ActivatorEditor.ConnectActivity(73314))
			{
				fontFace = PdfStandardFontFace.ZapfDingbats;
			}

			// Brings fontMetrics in line with the face just chosen.
			ListComponent();
		}

        /// <summary>
		/// Consturctor. Creates an instance with <see cref="P:MivaFen.Graphics.PdfStandardFontFace.Helvetica" /> font and size 10.
		/// </summary>
		public PdfStandardFont() : this(PdfStandardFontFace.Helvetica, 10)
		{
		}

		/// <summary>
		/// Consturctor. Creates an instance with selected font and size..
		/// </summary>
		/// <param name="fontFace">The standard Type1 font face.</param>
		/// <param name="size">The size of the font in units.</param>
		public PdfStandardFont(PdfStandardFontFace fontFace, double size)
		{
			// Size is set before SortControl because the delegated path passes Size into the
			// helper it creates.
			Size = size;
			this.fontFace = fontFace;
			Underline = false;
			Strikethrough = false;

			cosFont = SortControl();
		}

		/// <summary>
		/// Consturctor. Creates a copy of the given standard font.
		/// </summary>
		/// <param name="font">The font to copy.</param>
		public PdfStandardFont(PdfStandardFont font)
		{
			Size = font.Size;
			fontFace = font.FontFace;
			// The Italic and Bold getters derive from the face, and fontFace already holds the
			// source face. So these setters find no face change and only update the base flags;
			// SortControl then builds a fresh dictionary.
			Italic = font.Italic;
			Bold = font.Bold;
			Underline = font.Underline;
			Strikethrough = font.Strikethrough;
			cosFont = SortControl();
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Gets or sets the <see cref="P:MivaFen.Graphics.PdfStandardFontFace" /> that represents standard PDF font face.
		/// </summary>
		public PdfStandardFontFace FontFace
		{
			get { return fontFace; }
			set
			{
				// Rebuilding only on a real change avoids replacing the dictionary, encoding and
				// metrics needlessly.
				if (fontFace != value)
				{
					fontFace = value;
					cosFont = SortControl();
				}
			}
		}

		/// <summary>
		/// Gets a value that indecates whether the text is represented in Bold style.
		/// </summary>
		public override bool Bold
		{
			get
			{
				// Starts at true, so every face missing from the non-bold list below reports bold.
				bool bold = true;
				switch (fontFace)
				{
					case PdfStandardFontFace.Helvetica:
					case PdfStandardFontFace.HelveticaItalic:
					case PdfStandardFontFace.TimesRoman:
					case PdfStandardFontFace.TimesRomanItalic:
					case PdfStandardFontFace.Courier:
					case PdfStandardFontFace.CourierItalic:
					case PdfStandardFontFace.Symbol:
					case PdfStandardFontFace.ZapfDingbats:
					{
						bold = false;
						break;
					}
				}
				return bold;
			}
			set
			{
                // The base flag is recorded even for Symbol and ZapfDingbats, which have no bold
                // counterpart and keep their face.
                base.Bold = value;

				PdfStandardFontFace newValue = fontFace;

				// Picks the counterpart within the same family: Helvetica with true becomes
				// HelveticaBold, and HelveticaBoldItalic with false becomes HelveticaItalic.
				switch (fontFace)
				{
					case PdfStandardFontFace.Helvetica: if (value) newValue = PdfStandardFontFace.HelveticaBold; break;
					case PdfStandardFontFace.HelveticaBold: if (!value) newValue = PdfStandardFontFace.Helvetica; break;
					case PdfStandardFontFace.HelveticaItalic: if (value) newValue = PdfStandardFontFace.HelveticaBoldItalic; break;
					case PdfStandardFontFace.HelveticaBoldItalic: if (!value) newValue = PdfStandardFontFace.HelveticaItalic; break;
					case PdfStandardFontFace.Courier: if (value) newValue = PdfStandardFontFace.CourierBold; break;
					case PdfStandardFontFace.CourierBold: if (!value) newValue = PdfStandardFontFace.Courier; break;
					case PdfStandardFontFace.CourierItalic: if (value) newValue = PdfStandardFontFace.CourierBoldItalic; break;
					case PdfStandardFontFace.CourierBoldItalic: if (!value) newValue = PdfStandardFontFace.CourierItalic; break;
					case PdfStandardFontFace.TimesRoman: if (value) newValue = PdfStandardFontFace.TimesRomanBold; break;
					case PdfStandardFontFace.TimesRomanBold: if (!value) newValue = PdfStandardFontFace.TimesRoman; break;
					case PdfStandardFontFace.TimesRomanItalic: if (value) newValue = PdfStandardFontFace.TimesRomanBoldItalic; break;
					case PdfStandardFontFace.TimesRomanBoldItalic: if (!value) newValue = PdfStandardFontFace.TimesRomanItalic; break;
					case PdfStandardFontFace.Symbol:
					case PdfStandardFontFace.ZapfDingbats: newValue = fontFace; break;
				}
				// Goes through the FontFace property so the dictionary and metrics are rebuilt.
				if (newValue != fontFace)
					FontFace = newValue;
			}
		}

		/// <summary>
		/// Gets a value that indecates whether the text is represented in Italic style.
		/// </summary>
		public override bool Italic
		{
			get
			{
				// Starts at true, so every face missing from the non-italic list below reports
				// italic.
				bool italic = true;
				switch (fontFace)
				{
					case PdfStandardFontFace.Helvetica:
					case PdfStandardFontFace.HelveticaBold:
					case PdfStandardFontFace.TimesRoman:
					case PdfStandardFontFace.TimesRomanBold:
					case PdfStandardFontFace.Courier:
					case PdfStandardFontFace.CourierBold:
					case PdfStandardFontFace.Symbol:
					case PdfStandardFontFace.ZapfDingbats:
					{
						italic = false;
						break;
					}
				}
				return italic;
			}
			set
			{
                base.Italic = value;

				PdfStandardFontFace newValue = fontFace;

				// Same family mapping as Bold: TimesRomanBold with true becomes
				// TimesRomanBoldItalic, and CourierItalic with false becomes Courier.
				switch (fontFace)
				{
					case PdfStandardFontFace.Helvetica: if (value) newValue = PdfStandardFontFace.HelveticaItalic; break;
					case PdfStandardFontFace.HelveticaBold: if (value) newValue = PdfStandardFontFace.HelveticaBoldItalic; break;
					case PdfStandardFontFace.HelveticaItalic: if (!value) newValue = PdfStandardFontFace.Helvetica; break;
					case PdfStandardFontFace.HelveticaBoldItalic: if (!value) newValue = PdfStandardFontFace.HelveticaBold; break;
					case PdfStandardFontFace.Courier: if (value) newValue = PdfStandardFontFace.CourierItalic; break;
					case PdfStandardFontFace.CourierBold: if (value) newValue = PdfStandardFontFace.CourierBoldItalic; break;
					case PdfStandardFontFace.CourierItalic: if (!value) newValue = PdfStandardFontFace.Courier; break;
					case PdfStandardFontFace.CourierBoldItalic: if (!value) newValue = PdfStandardFontFace.CourierBold; break;
					case PdfStandardFontFace.TimesRoman: if (value) newValue = PdfStandardFontFace.TimesRomanItalic; break;
					case PdfStandardFontFace.TimesRomanBold: if (value) newValue = PdfStandardFontFace.TimesRomanBoldItalic; break;
					case PdfStandardFontFace.TimesRomanItalic: if (!value) newValue = PdfStandardFontFace.TimesRoman; break;
					case PdfStandardFontFace.TimesRomanBoldItalic: if (!value) newValue = PdfStandardFontFace.TimesRomanBold; break;
					case PdfStandardFontFace.Symbol:
					case PdfStandardFontFace.ZapfDingbats: newValue = fontFace; break;
				}
				if (newValue != fontFace) FontFace = newValue;
			}
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Gets the width of a character in the current font.
		/// </summary>
		/// <param name="charCode">The character code.</param>
		/// <returns>The character width in 1/1000th of the font units.</returns>
		public override double GetCharWidth(char charCode)
		{
			// For table-based faces, the character is encoded through the MemoryEditor encoder,
			// and its first byte indexes the width table for this face. If the character encodes
			// to byte 65, the result is that table's entry 65.
			if (coupManager == null)
			{
				byte[] charCodes = MemoryEditor.RemoveAssistant.ChangePlugin(charCode.ToString());
				int cid = charCodes[0];
				int[] fontWidths = ComponentManager.lastManager[(int)fontFace];
				return fontWidths[cid];
			}
			else
			{
				return coupManager.AttachStream(charCode);
			}
		}

		#endregion Public Methods

		#region Internal Properties

		internal override double ConnectMemory
		{
			get
			{
				// Scales the table value, which ListComponent also uses as cap height, by the font
				// size: size 12 with a table value of 700 gives 12 × 700 / 1000 = 8.4.
				if (coupManager == null)
					return Size * ComponentManager.currentReason[(int)fontFace] / 1000;
				else
					return coupManager.ConnectMemory;
			}
		}

		internal override double ChangePlugin
		{
			get
			{
				// Table-based faces return the font size itself.
				if (coupManager == null)
					return Size;
				else
					return coupManager.ChangePlugin;
			}
		}

		internal override bool EditDatabase
		{
			get
			{
				// Table-based faces report true; delegated faces take the helper's answer.
				if (coupManager == null)
					return true;
				else
					return coupManager.EditDatabase;
			}
		}

		#endregion Internal Properties

		#region Private Methods

		PdfCosDictionaryContainer SortControl()
		{
			PdfCosDictionaryContainer cosFont = null;
			int standardFontIndex = (int)this.fontFace;

			// Enum values below 100 get a Type1 font dictionary built here. Values below 12 also
			// get WinAnsiEncoding, and BaseFont is the full ComponentManager.lastFont entry.
			if (standardFontIndex < 100)
			{
				cosFont = new PdfCosDictionaryContainer();
				cosFont[PdfNames.Type] = PdfNames.Font;
				cosFont[PdfNames.Subtype] = PdfNames.Type1;
				if (standardFontIndex < 12)
					cosFont[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;

				cosFont[PdfNames.BaseFont] = new PdfCosName(ComponentManager.lastFont[standardFontIndex]);
				encoding = new MemoryEditor();
				// Cleared so every override falls back to the table-based path.
				coupManager = null;
			}
			else
			{
				// The helper is built from the face and current Size and supplies the dictionary;
				// the as cast yields null if that dictionary is another type.
				coupManager = new RegistryEventArgs(fontFace, Size);
				cosFont = coupManager.CosFont as PdfCosDictionaryContainer;

				encoding = new BookmarkEditor(false);
			}
			// Runs after coupManager is set, because ListComponent picks its source by testing
			// coupManager.
			ListComponent();
			return cosFont;
		}

		void ListComponent()
		{
			if (coupManager == null)
			{
				int standardFontIndex = (int)this.fontFace;
				// The metrics name drops the first character of the table entry, whereas
				// SortControl puts the whole entry into BaseFont.
				string fontName = ComponentManager.lastFont[standardFontIndex].Substring(1);
				double[] fontBBox = ComponentManager.syncObject[standardFontIndex];

				double ascent = ComponentManager.sessionPosition[standardFontIndex];
				double descent = ComponentManager.fontInitialized[standardFontIndex];
				double leading = 0;
				double capHeight = ComponentManager.currentReason[standardFontIndex];
				double xHeight = ComponentManager.lineHandle[standardFontIndex];
				double stemV = 0;
				double stemH = 0;
				double averageWidth = ComponentManager.idID[standardFontIndex];
				double maxWidth = 0;

				// Leading, stem widths and maximum width are left at 0; the other values share one
				// table index.
				fontMetrics = new PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, fontBBox);
			}
			else
			{
				fontMetrics = coupManager.Metrics;
			}
		}

        #endregion Private Methods

        #region Internal Methods

        internal override byte[] DisposeSymbol(PdfEncoding encoding, string charCodes, double[] widthsArray, bool skipFirstChar)
        {
            byte[] bytes = null;
            // Byte encoding of a string goes to the helper for delegated faces and to the base
            // font otherwise.
            if (coupManager == null)
                bytes = base.DisposeSymbol(encoding, charCodes, widthsArray, skipFirstChar);
            else
                bytes = coupManager.DisposeSymbol(encoding, charCodes, widthsArray, skipFirstChar);
            return bytes;
        }

        #endregion Internal Methods
    }
}
