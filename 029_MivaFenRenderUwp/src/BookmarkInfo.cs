/*
 * Loads a Type 1 font program from a stream and keeps its decrypted glyph and subroutine data for
 * later outline building. JoinEditor drives the load: it reads the clear-text header up to the
 * "eexec" keyword, decrypts the rest, parses the header's matrix, bounding box and encoding, then
 * pulls lenIV, the Subrs entries and the CharStrings entries out of the decrypted bytes. Every
 * token helper writes into one shared 1024-byte scratch buffer, so each token must be used before
 * the next helper call overwrites it. Lookups then go from a character code to a glyph name
 * through a 256-entry name table, and from that name to a decrypted glyph program.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core.ExtensionMethods;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Represents the typeface definition class.
	/// </summary>
	internal class BookmarkInfo : AddinConverter
	{
		#region Fields
		/// <summary>
		/// Set by FormatDialog: true only when the token after /Encoding is exactly
		/// "StandardEncoding", in which case the default name tables are left untouched.
		/// </summary>
		private bool nextFilter;
		/// <summary>
		/// Font matrix; the constructor sets a default and FormatDialog replaces it when
		/// /FontMatrix has at least six numbers. Its M11 sets the units-per-em value in JoinEditor.
		/// </summary>
		private PdfMatrix lastKeywords;
		/// <summary>
		/// Shared scratch buffer for every token read by ReplacePath, SplitServer, Disconnect and
		/// the callers that inspect it; tokens longer than 1024 bytes are cut short, and each
		/// helper call overwrites the previous token.
		/// </summary>
		private byte[] captionPosition = new byte[1024];
		/// <summary>
		/// Code-to-glyph-name table read by BatchBuildAssistant. It is filled with the same
		/// defaults as valuesHeader, and FormatDialog writes both tables together, so they hold the
		/// same names.
		/// </summary>
		private string[] nextQuery;
		private string[] valuesHeader;

		/// <summary>
		/// Number of leading bytes dropped from each decrypted subroutine and glyph program; stays
		/// 4 unless the font has a parsable /lenIV value. OrderClient must set it before
		/// PublishCondition and ToggleImage use it.
		/// </summary>
		private int parentGenerator = 4;
		/// <summary>
		/// Shift table for the byte search in InsertProject, rebuilt on each call, so that method
		/// cannot run for two patterns at once.
		/// </summary>
		private int[] parentUserData = new int[256];
		/// <summary>
		/// Decrypted subroutine bytes keyed by the index that follows "dup" in the Subrs array; a
		/// repeated index keeps the last entry.
		/// </summary>
		private Dictionary<int, byte[]> categoryInstance = new Dictionary<int, byte[]>();
		/// <summary>
		/// Decrypted glyph programs keyed by glyph name without the leading slash; a repeated name
		/// keeps the last entry, and the count becomes ClearActivator.
		/// </summary>
		private Dictionary<string, byte[]> reasonList = new Dictionary<string, byte[]>();
		/// <summary>
		/// Encoding records exposed through OpenMenu; null until JoinEditor sets a single record.
		/// </summary>
		private OtfEncodingRecordTable[] keywordsLength;
		#endregion

		#region Constructors
		/// <summary>
		/// Both name tables get their defaults here, before any font is parsed, so lookups work
		/// even when the font has no custom /Encoding.
		/// </summary>
		internal BookmarkInfo()
		{
			lastKeywords = new PdfMatrix();
			outputInstance = AspectScope.syncObject;
			UncheckIcon();
			IncreaseAssistant();
		}
		#endregion

		#region Methods

		/// <summary>
		/// True when the font declared the named standard encoding rather than its own dup/put
		/// list.
		/// </summary>
		internal bool ToggleStore => nextFilter;

		internal override string[] SaveControl => valuesHeader;

		internal override OtfEncodingRecordTable[] OpenMenu => keywordsLength;


		/// <summary>
		/// Peeks at the first 24 bytes to decide whether the stream looks like a Type 1 font. The
		/// whole buffer is decoded, so a short read leaves zero bytes that cannot match either
		/// marker. The stream stays advanced by the bytes read, so a caller must rewind it before
		/// JoinEditor.
		/// </summary>
		internal static bool CopyPartition(Stream captionPosition)
		{
			byte[] syncObject = new byte[24];
			int wrapperCache = captionPosition.Read(syncObject, 0, syncObject.Length);

			string nextTimer = System.Text.Encoding.UTF8.GetString(syncObject, 0, syncObject.Length);

			if (nextTimer.IndexOf("%!FontType") != -1)
			{
				return true;
			}
			else
			{
                return nextTimer.IndexOf("%!PS-AdobeFont") != -1;
            }
		}

		/// <summary>
		/// Fills every code with ".notdef" and then names codes 32 to 126 with printable-character
		/// glyph names and a set of codes from 161 to 251; every other code keeps ".notdef".
		/// </summary>
		private void UncheckIcon()
		{
			valuesHeader = new string[256];

			for(int syncObject = 0; syncObject < valuesHeader.Length; syncObject ++)
			{
				valuesHeader[syncObject] = ".notdef";
			}

			valuesHeader[32] = "space";
			valuesHeader[33] = "exclam";
			valuesHeader[34] = "quotedbl";
			valuesHeader[35] = "numbersign";
			valuesHeader[36] = "dollar";
			valuesHeader[37] = "percent";
			valuesHeader[38] = "ampersand";
			valuesHeader[39] = "quoteright";
			valuesHeader[40] = "parenleft";
			valuesHeader[41] = "parenright";
			valuesHeader[42] = "asterisk";
			valuesHeader[43] = "plus";
			valuesHeader[44] = "comma";
			valuesHeader[45] = "hyphen";
			valuesHeader[46] = "period";
			valuesHeader[47] = "slash";
			valuesHeader[48] = "zero";
			valuesHeader[49] = "one";
			valuesHeader[50] = "two";
			valuesHeader[51] = "three";
			valuesHeader[52] = "four";
			valuesHeader[53] = "five";
			valuesHeader[54] = "six";
			valuesHeader[55] = "seven";
			valuesHeader[56] = "eight";
			valuesHeader[57] = "nine";
			valuesHeader[58] = "colon";
			valuesHeader[59] = "semicolon";
			valuesHeader[60] = "less";
			valuesHeader[61] = "equal";
			valuesHeader[62] = "greater";
			valuesHeader[63] = "question";
			valuesHeader[64] = "at";
			valuesHeader[65] = "A";
			valuesHeader[66] = "B";
			valuesHeader[67] = "C";
			valuesHeader[68] = "D";
			valuesHeader[69] = "E";
			valuesHeader[70] = "F";
			valuesHeader[71] = "G";
			valuesHeader[72] = "H";
			valuesHeader[73] = "I";
			valuesHeader[74] = "J";
			valuesHeader[75] = "K";
			valuesHeader[76] = "L";
			valuesHeader[77] = "M";
			valuesHeader[78] = "N";
			valuesHeader[79] = "O";
			valuesHeader[80] = "P";
			valuesHeader[81] = "Q";
			valuesHeader[82] = "R";
			valuesHeader[83] = "S";
			valuesHeader[84] = "T";
			valuesHeader[85] = "U";
			valuesHeader[86] = "V";
			valuesHeader[87] = "W";
			valuesHeader[88] = "X";
			valuesHeader[89] = "Y";
			valuesHeader[90] = "Z";
			valuesHeader[91] = "bracketleft";
			valuesHeader[92] = "backslash";
			valuesHeader[93] = "bracketright";
			valuesHeader[94] = "asciicircum";
			valuesHeader[95] = "underscore";
			valuesHeader[96] = "quoteleft";
			valuesHeader[97] = "a";
			valuesHeader[98] = "b";
			valuesHeader[99] = "c";
			valuesHeader[100] = "d";
			valuesHeader[101] = "e";
			valuesHeader[102] = "f";
			valuesHeader[103] = "g";
			valuesHeader[104] = "h";
			valuesHeader[105] = "i";
			valuesHeader[106] = "j";
			valuesHeader[107] = "k";
			valuesHeader[108] = "l";
			valuesHeader[109] = "m";
			valuesHeader[110] = "n";
			valuesHeader[111] = "o";
			valuesHeader[112] = "p";
			valuesHeader[113] = "q";
			valuesHeader[114] = "r";
			valuesHeader[115] = "s";
			valuesHeader[116] = "t";
			valuesHeader[117] = "u";
			valuesHeader[118] = "v";
			valuesHeader[119] = "w";
			valuesHeader[120] = "x";
			valuesHeader[121] = "y";
			valuesHeader[122] = "z";
			valuesHeader[123] = "braceleft";
			valuesHeader[124] = "bar";
			valuesHeader[125] = "braceright";
			valuesHeader[126] = "asciitilde";
			valuesHeader[161] = "exclamdown";
			valuesHeader[162] = "cent";
			valuesHeader[163] = "sterling";
			valuesHeader[164] = "fraction";
			valuesHeader[165] = "yen";
			valuesHeader[166] = "florin";
			valuesHeader[167] = "section";
			valuesHeader[168] = "currency1";
			valuesHeader[169] = "quotesingle";
			valuesHeader[170] = "quotedblleft";
			valuesHeader[171] = "guillemotleft";
			valuesHeader[172] = "guilsinglleft";
			valuesHeader[173] = "guilsinglright";
			valuesHeader[174] = "fi";
			valuesHeader[175] = "fl";
			valuesHeader[177] = "endash";
			valuesHeader[178] = "dagger";
			valuesHeader[179] = "daggerdbl";
			valuesHeader[180] = "periodcentered";
			valuesHeader[182] = "paragraph";
			valuesHeader[183] = "bullet";
			valuesHeader[184] = "quotesinglbase";
			valuesHeader[185] = "quotedblbase";
			valuesHeader[186] = "quotedblright";
			valuesHeader[187] = "guillemotright";
			valuesHeader[188] = "ellipsis";
			valuesHeader[189] = "perthousand";
			valuesHeader[191] = "questiondown";
			valuesHeader[193] = "grave";
			valuesHeader[194] = "acute";
			valuesHeader[195] = "circumflex";
			valuesHeader[196] = "tilde";
			valuesHeader[197] = "macron";
			valuesHeader[198] = "breve";
			valuesHeader[199] = "dotaccent";
			valuesHeader[200] = "dieresis";
			valuesHeader[202] = "ring";
			valuesHeader[203] = "cedilla";
			valuesHeader[205] = "hungarumlaut";
			valuesHeader[206] = "ogonek";
			valuesHeader[207] = "caron";
			valuesHeader[208] = "emdash";
			valuesHeader[225] = "AE";
			valuesHeader[227] = "ordfeminine";
			valuesHeader[232] = "Lslash";
			valuesHeader[233] = "Oslash";
			valuesHeader[234] = "OE";
			valuesHeader[235] = "ordmasculine";
			valuesHeader[241] = "ae";
			valuesHeader[245] = "dotlessi";
			valuesHeader[248] = "lslash";
			valuesHeader[249] = "oslash";
			valuesHeader[250] = "oe";
			valuesHeader[251] = "germandbls";
		}

		/// <summary>
		/// Builds the second name table with exactly the same defaults as UncheckIcon, so both
		/// tables agree until FormatDialog writes a custom encoding into both.
		/// </summary>
		private void IncreaseAssistant()
		{
			nextQuery = new string[256];

			for (int syncObject = 0; syncObject < nextQuery.Length; syncObject++)
			{
				nextQuery[syncObject] = ".notdef";
			}

			nextQuery[32] = "space";
			nextQuery[33] = "exclam";
			nextQuery[34] = "quotedbl";
			nextQuery[35] = "numbersign";
			nextQuery[36] = "dollar";
			nextQuery[37] = "percent";
			nextQuery[38] = "ampersand";
			nextQuery[39] = "quoteright";
			nextQuery[40] = "parenleft";
			nextQuery[41] = "parenright";
			nextQuery[42] = "asterisk";
			nextQuery[43] = "plus";
			nextQuery[44] = "comma";
			nextQuery[45] = "hyphen";
			nextQuery[46] = "period";
			nextQuery[47] = "slash";
			nextQuery[48] = "zero";
			nextQuery[49] = "one";
			nextQuery[50] = "two";
			nextQuery[51] = "three";
			nextQuery[52] = "four";
			nextQuery[53] = "five";
			nextQuery[54] = "six";
			nextQuery[55] = "seven";
			nextQuery[56] = "eight";
			nextQuery[57] = "nine";
			nextQuery[58] = "colon";
			nextQuery[59] = "semicolon";
			nextQuery[60] = "less";
			nextQuery[61] = "equal";
			nextQuery[62] = "greater";
			nextQuery[63] = "question";
			nextQuery[64] = "at";
			nextQuery[65] = "A";
			nextQuery[66] = "B";
			nextQuery[67] = "C";
			nextQuery[68] = "D";
			nextQuery[69] = "E";
			nextQuery[70] = "F";
			nextQuery[71] = "G";
			nextQuery[72] = "H";
			nextQuery[73] = "I";
			nextQuery[74] = "J";
			nextQuery[75] = "K";
			nextQuery[76] = "L";
			nextQuery[77] = "M";
			nextQuery[78] = "N";
			nextQuery[79] = "O";
			nextQuery[80] = "P";
			nextQuery[81] = "Q";
			nextQuery[82] = "R";
			nextQuery[83] = "S";
			nextQuery[84] = "T";
			nextQuery[85] = "U";
			nextQuery[86] = "V";
			nextQuery[87] = "W";
			nextQuery[88] = "X";
			nextQuery[89] = "Y";
			nextQuery[90] = "Z";
			nextQuery[91] = "bracketleft";
			nextQuery[92] = "backslash";
			nextQuery[93] = "bracketright";
			nextQuery[94] = "asciicircum";
			nextQuery[95] = "underscore";
			nextQuery[96] = "quoteleft";
			nextQuery[97] = "a";
			nextQuery[98] = "b";
			nextQuery[99] = "c";
			nextQuery[100] = "d";
			nextQuery[101] = "e";
			nextQuery[102] = "f";
			nextQuery[103] = "g";
			nextQuery[104] = "h";
			nextQuery[105] = "i";
			nextQuery[106] = "j";
			nextQuery[107] = "k";
			nextQuery[108] = "l";
			nextQuery[109] = "m";
			nextQuery[110] = "n";
			nextQuery[111] = "o";
			nextQuery[112] = "p";
			nextQuery[113] = "q";
			nextQuery[114] = "r";
			nextQuery[115] = "s";
			nextQuery[116] = "t";
			nextQuery[117] = "u";
			nextQuery[118] = "v";
			nextQuery[119] = "w";
			nextQuery[120] = "x";
			nextQuery[121] = "y";
			nextQuery[122] = "z";
			nextQuery[123] = "braceleft";
			nextQuery[124] = "bar";
			nextQuery[125] = "braceright";
			nextQuery[126] = "asciitilde";
			nextQuery[161] = "exclamdown";
			nextQuery[162] = "cent";
			nextQuery[163] = "sterling";
			nextQuery[164] = "fraction";
			nextQuery[165] = "yen";
			nextQuery[166] = "florin";
			nextQuery[167] = "section";
			nextQuery[168] = "currency1";
			nextQuery[169] = "quotesingle";
			nextQuery[170] = "quotedblleft";
			nextQuery[171] = "guillemotleft";
			nextQuery[172] = "guilsinglleft";
			nextQuery[173] = "guilsinglright";
			nextQuery[174] = "fi";
			nextQuery[175] = "fl";
			nextQuery[177] = "endash";
			nextQuery[178] = "dagger";
			nextQuery[179] = "daggerdbl";
			nextQuery[180] = "periodcentered";
			nextQuery[182] = "paragraph";
			nextQuery[183] = "bullet";
			nextQuery[184] = "quotesinglbase";
			nextQuery[185] = "quotedblbase";
			nextQuery[186] = "quotedblright";
			nextQuery[187] = "guillemotright";
			nextQuery[188] = "ellipsis";
			nextQuery[189] = "perthousand";
			nextQuery[191] = "questiondown";
			nextQuery[193] = "grave";
			nextQuery[194] = "acute";
			nextQuery[195] = "circumflex";
			nextQuery[196] = "tilde";
			nextQuery[197] = "macron";
			nextQuery[198] = "breve";
			nextQuery[199] = "dotaccent";
			nextQuery[200] = "dieresis";
			nextQuery[202] = "ring";
			nextQuery[203] = "cedilla";
			nextQuery[205] = "hungarumlaut";
			nextQuery[206] = "ogonek";
			nextQuery[207] = "caron";
			nextQuery[208] = "emdash";
			nextQuery[225] = "AE";
			nextQuery[227] = "ordfeminine";
			nextQuery[232] = "Lslash";
			nextQuery[233] = "Oslash";
			nextQuery[234] = "OE";
			nextQuery[235] = "ordmasculine";
			nextQuery[241] = "ae";
			nextQuery[245] = "dotlessi";
			nextQuery[248] = "lslash";
			nextQuery[249] = "oslash";
			nextQuery[250] = "oe";
			nextQuery[251] = "germandbls";
		}

		/// <summary>
		/// Character codes are used directly as glyph indices; no remapping happens here.
		/// </summary>
		internal override int GenerateDomain(int captionPosition)
		{
			return captionPosition;
		}

		/// <summary>
		/// Glyph building is handed to a new SymbolInfo bound to this font each call; the double
		/// argument is not passed on.
		/// </summary>
		protected override GlyphDefinition OpenDrive(int captionPosition, double syncObject, ExtensibleGraphicPath nextTimer)
		{
			SymbolInfo wrapperCache = new SymbolInfo(this);
			return wrapperCache.PublishFunction(captionPosition, nextTimer);
		}

        /// <summary>
        /// Linear search of the base-class name table for an exact name match. It returns the first
        /// matching code, or 0 when nothing matches, which cannot be told apart from a match at
        /// code 0.
        /// </summary>
        internal override int CheckPartition(string captionPosition)
        {
            int syncObject = 0;

            for (int nextTimer = 0; nextTimer < queryInitialized.Length; nextTimer++)
            {
                if (queryInitialized[nextTimer] == captionPosition)
                {
                    syncObject = nextTimer;
                    break;
                }
            }

            return syncObject;
        }

        /// <summary>
        /// Maps a code in 0 to 255 through the base-class name table to a glyph program in
        /// reasonList; it returns null for an out-of-range code, a null name or a name with no
        /// entry.
        /// </summary>
        internal byte[] RegisterPackage(int captionPosition)
        {
            byte[] syncObject = null;

            if (captionPosition >= 0 && captionPosition < 256)
            {
                string nextTimer = queryInitialized[captionPosition];

                if (nextTimer != null)
                {
                    bool wrapperCache = reasonList.TryGetValue(nextTimer, out syncObject);
                }
            }

            return syncObject;
        }

        /// <summary>
        /// Same lookup as RegisterPackage, but the code is mapped through nextQuery, the table
        /// FormatDialog fills from the font's own encoding.
        /// </summary>
        internal byte[] BatchBuildAssistant(int captionPosition)
        {
            byte[] syncObject = null;

            if (captionPosition >= 0 && captionPosition < 256)
            {
                string nextTimer = nextQuery[captionPosition];

                if (nextTimer != null)
                {
                    bool wrapperCache = reasonList.TryGetValue(nextTimer, out syncObject);
                }
            }

            return syncObject;
        }

        /// <summary>
        /// Returns the decrypted subroutine stored under this index, or null when the Subrs array
        /// had no such entry.
        /// </summary>
        internal byte[] AllocateTreeNode(int captionPosition)
        {
            byte[] syncObject = null;

            bool nextTimer = categoryInstance.TryGetValue(captionPosition, out syncObject);

            return syncObject;
        }

        /// <summary>
        /// The steps run in a fixed order: header search, body read, decryption, header parse, then
        /// lenIV before Subrs and CharStrings, since both decrypt with the lenIV count.
        /// </summary>
        internal void JoinEditor(Stream captionPosition)
		{
			byte[] syncObject = new byte[16384];
			// Reads the clear-text part byte by byte until "eexec" or 16384 bytes; the returned
			// index marks the end of the part that the header searches use.
			int wrapperCache = SplitTemplate(captionPosition, syncObject);

			byte[] nextTimer = new byte[256000];
			// The rest of the stream, after the whitespace that follows "eexec", goes into a
			// 256000-byte buffer; longer bodies are cut off.
			int fieldContent = ClearPlugin(captionPosition, nextTimer);

			int filterCache = 0;

			// A body that starts with byte 128 followed by 1 or 2 carries a six-byte segment
			// header, so decryption starts at offset 6 instead of 0.
			if (nextTimer[0] == 128)
			{
				if (nextTimer[1] == 1 || nextTimer[1] == 2)
				{
					filterCache = 6;
				}
			}

			// Decrypts the body with seed 55665 and drops the first 4 plain bytes, so the length
			// shrinks by 4 to match the returned array.
			nextTimer = RegisterDisk(nextTimer, filterCache, fieldContent, 55665, 4);
			fieldContent -= 4;

			FormatDialog(syncObject, wrapperCache);
			OrderClient(nextTimer, fieldContent);
			PublishCondition(nextTimer, fieldContent);
			ToggleImage(nextTimer, fieldContent);

			ClearActivator = reasonList.Count;

			if (lastKeywords == null)
			{
				wrapperToken = 1000;
			}
			else
			{
				// Units per em is the rounded reciprocal of the matrix scale: M11 = 0.001 gives
				// 1000 + 0.5, truncated to 1000.
				wrapperToken = (ushort)((1.0 / lastKeywords.M11) + 0.5);
			}

			// The font gets one encoding record marked as Unicode, and the same record becomes the
			// active one.
			keywordsLength = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable compareValue = new OtfEncodingRecordTable();
			compareValue.PlatformID = 3;
			compareValue.EncodingID = 1;
			compareValue.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Unicode;
			keywordsLength[0] = compareValue;
			activeHandler = compareValue;
		}

		/// <summary>
		/// The loop tests for the keyword only when the byte just stored is 'c', the last letter of
		/// "eexec", then compares backwards against the five letters. A match breaks before the
		/// count moves on, so the returned count is the index of that 'c'. Reaching end of stream
		/// or a full buffer returns the number of bytes stored.
		/// </summary>
		private int SplitTemplate(Stream captionPosition, byte[] syncObject)
		{
			int wrapperCache = 0;

			while(wrapperCache < syncObject.Length)
			{
				int readValue = captionPosition.ReadByte();

				if (readValue < 0)
				{
					break;
				}

				syncObject[wrapperCache] = (byte)readValue;

				if (syncObject[wrapperCache] == 0x63)
				{
					string nextTimer = "eexec";
					int filterCache = 4;
					int boundary = wrapperCache;
					bool customView = true;

					for (; (boundary >= 0) && (filterCache >= 0); boundary--, filterCache--)
					{
						if (syncObject[boundary] != nextTimer[filterCache])
						{
							customView = false;
							break;
						}
					}

					// A match that runs into the start of the buffer before all five letters are
					// checked leaves filterCache above 0, so it is not taken as the keyword.
					if (filterCache > 0)
					{
						customView = false;
					}

					if (customView == true)
					{
						break;
					}
				}

				wrapperCache++;
			}

			return (wrapperCache);
		}

		/// <summary>
		/// Skips spaces, CR and LF, then steps back one byte so the first non-whitespace byte is
		/// read again. It reads at most what remains in the stream or fits in the buffer and
		/// returns the count read.
		/// </summary>
		private int ClearPlugin(Stream captionPosition, byte[] syncObject)
		{
			int wrapperCache = captionPosition.ReadByte();

			while(wrapperCache == 32 || (wrapperCache == 10) || (wrapperCache == 13))
			{
				wrapperCache = captionPosition.ReadByte();
			}

			captionPosition.Position = captionPosition.Position - 1;

			int filterCache = (int)(captionPosition.Length - captionPosition.Position);

			return captionPosition.Read(syncObject, 0, Math.Min(filterCache, syncObject.Length));
		}

		/// <summary>
		/// Decrypts count bytes starting at offset with a rolling key seeded by wrapperCache: each
		/// output byte is the cipher byte XOR the key's bits 8 to 15, and the key then becomes
		/// (cipher + key) * 52845 + 22719. The first filterCache plain bytes are dropped but still
		/// advance the key. A negative drop count copies the bytes without decryption.
		/// </summary>
		private byte[] RegisterDisk(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, int filterCache)
		{
			byte[] boundary = null;

			// Offset and count are clamped to the array, so a bad length from the font yields a
			// shorter or empty result instead of an index error.
			syncObject = Math.Min(Math.Max(syncObject, 0), captionPosition.Length);
			nextTimer = Math.Max(0, Math.Min(nextTimer, captionPosition.Length - syncObject));

			if (filterCache >= 0)
			{

				boundary = new byte[Math.Max(0, nextTimer - filterCache)];
				int customView = 52845;
				int fieldContent = 22719;
				// The key is not masked to 16 bits; only its low 16 bits reach the output, and
				// wrap-around of long arithmetic in the default unchecked context keeps those bits
				// exact.
				long routedEvent = wrapperCache;

				for (int dataTemplateState = syncObject; dataTemplateState < (syncObject + nextTimer); dataTemplateState++)
				{
					if ((dataTemplateState - syncObject) >= filterCache)
					{
						boundary[dataTemplateState - syncObject - filterCache] = (byte)((captionPosition[dataTemplateState] ^ (routedEvent >> 8)));
					}

					routedEvent = ((captionPosition[dataTemplateState] + routedEvent) * customView + fieldContent);
				}
			}
			else
			{
				boundary = new byte[nextTimer];
				Buffer.BlockCopy(captionPosition, syncObject, boundary, 0, nextTimer);
			}

			return (boundary);
		}

		/// <summary>
		/// Searches the whole array for the pattern, right to left inside a sliding window with a
		/// bad-character shift table, and returns the start index of the first match or -1. The
		/// second and third arguments take no part in the search.
		/// </summary>
		private int InsertProject(byte[] captionPosition, int syncObject, int nextTimer, string wrapperCache)
		{
			int filterCache;

			for (int boundary = 0; boundary < 256; boundary++)
			{
				parentUserData[boundary] = wrapperCache.Length;
			}

			// Each pattern character maps to its distance from the pattern's end, later
			// occurrences winning; for "/lenIV", 'V' gets 0, 'I' 1, '/' 5 and every other byte 6.
			for (int boundary = 1; boundary <= wrapperCache.Length; boundary++)
			{
				parentUserData[wrapperCache[boundary - 1]] = (wrapperCache.Length - boundary);
			}

			int customView = wrapperCache.Length;
			int fieldContent = captionPosition.Length;

			if (customView > fieldContent)
			{
				return -1;
			}

			filterCache = customView;
			int routedEvent = filterCache;

			do
			{
				if (captionPosition[filterCache - 1] == wrapperCache[(routedEvent - 1)])
				{
					filterCache--;
					routedEvent--;
				}
				else
				{
					// On a mismatch the window moves by the larger of the table shift and the
					// number of characters already matched plus one, so it always moves at least
					// one byte.
					if (customView - routedEvent + 1 > parentUserData[captionPosition[filterCache - 1]])
					{
						filterCache += (customView - routedEvent + 1);
					}
					else
					{
						filterCache += parentUserData[captionPosition[filterCache - 1]];
					}

					routedEvent = customView;
				}
			}
			while ((routedEvent >= 1) && (filterCache <= fieldContent));

			// A loop ending with the window past the data means no match; a full match leaves
			// filterCache at the match start, which is below the length.
			if (filterCache >= fieldContent)
			{
				filterCache = -1;
			}

			return filterCache;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then copies the next run of other bytes into the scratch
		/// buffer, truncating at its length. It returns the index just past the token and the
		/// stored length, 0 at end of data.
		/// </summary>
		private int ReplacePath(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, out int filterCache)
		{
			int boundary = 0;

			while((syncObject < nextTimer) && (captionPosition[syncObject] == 32 || captionPosition[syncObject] == 13 || captionPosition[syncObject] == 10))
			{
				syncObject++;
			}

			while((syncObject < nextTimer) && (captionPosition[syncObject] != 32 && captionPosition[syncObject] != 13 && captionPosition[syncObject] != 10))
			{
				if (boundary < wrapperCache.Length)
				{
					wrapperCache[boundary] = captionPosition[syncObject];
					boundary++;
				}
				syncObject++;
			}

			filterCache = boundary;
			return syncObject;
		}

		/// <summary>
		/// Reads one whitespace-delimited token like ReplacePath and turns it into an integer by
		/// digit values from right to left. For "123" this gives 3 + 2*10 + 1*100 = 123; an empty
		/// token gives 0. Signs and other bytes are not checked.
		/// </summary>
		private int SplitServer(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, out int filterCache)
		{
			int boundary = 0;

			while(syncObject < nextTimer && (captionPosition[syncObject] == 32 || captionPosition[syncObject] == 13 || captionPosition[syncObject] == 10))
			{
				syncObject++;
			}

			while(syncObject < nextTimer && captionPosition[syncObject] != 32 && captionPosition[syncObject] != 13 && captionPosition[syncObject] != 10)
			{
				if (boundary < wrapperCache.Length)
				{
					wrapperCache[boundary] = captionPosition[syncObject];
					boundary++;
				}
				syncObject++;
			}

			filterCache = 0;
			boundary--;
			int customView = 1;

			for (; boundary >= 0; boundary--)
			{
				filterCache += ((wrapperCache[boundary] - 0x30) * customView);
				customView *= 10;
			}

			return (syncObject);
		}

		/// <summary>
		/// Reads a list of numbers that begins with the given open character or '{' and ends at the
		/// close character, or '}' when '{' opened it. For "[0.001 0 0 0.001 0 0]" it returns six
		/// values. A closing character standing alone as a token ends the list without adding a
		/// value.
		/// </summary>
		private double[] Disconnect(byte[] captionPosition, int syncObject, int nextTimer, char wrapperCache, char filterCache)
		{
			List<double> boundary = new List<double>();
			int customView = 0;
			double fieldContent = 0;
			bool routedEvent = false;

			while((syncObject < nextTimer) && (captionPosition[syncObject] == 32 || captionPosition[syncObject] == 13 || captionPosition[syncObject] == 10))
			{
				syncObject++;
			}

			if (syncObject < nextTimer)
			{
				// The open character is skipped only when it is present; without it, tokens are
				// read until one ends with the close character.
				if (captionPosition[syncObject] == wrapperCache || captionPosition[syncObject] == '{')
				{
					filterCache = captionPosition[syncObject] == '{' ? '}' : filterCache;
					syncObject++;
				}

				do
				{
					syncObject = ReplacePath(captionPosition, syncObject, nextTimer, this.captionPosition, out customView);

					// A token that reaches the end of the data stops the loop before it is parsed,
					// so the last number of a list touching the end is not added.
					if ((customView == 0) || (syncObject >= nextTimer))
					{
						break;
					}

					if (this.captionPosition[customView - 1] == filterCache)
					{
						customView--;

						if (customView == 0)
						{
							break;
						}

						routedEvent = true;
					}

					// A token that does not parse adds 0, since TryParse sets the output to 0 on
					// failure.
					double.TryParse(Encoding.UTF8.GetString(this.captionPosition, 0, customView), NumberStyles.Float, CultureInfo.InvariantCulture, out fieldContent);
					boundary.Add(fieldContent);
				}
				while(!routedEvent);
			}

			return (boundary.ToArray());
		}

		/// <summary>
		/// Compares a token's bytes to an ASCII string; the lengths must match exactly, so "dup"
		/// does not match "duplicate".
		/// </summary>
		private bool PublishGroup(byte[] captionPosition, int syncObject, string nextTimer)
		{
			if (syncObject != nextTimer.Length)
			{
				return false;
			}

			for (int wrapperCache = 0; wrapperCache < syncObject; wrapperCache++)
			{
				if (captionPosition[wrapperCache] != nextTimer[wrapperCache])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Parses the clear-text header. Each key is found with a whole-buffer search, and its
		/// value is read from just after the key text.
		/// </summary>
		private void FormatDialog(byte[] captionPosition, int syncObject)
		{
			int wrapperCache = 0;
			int filterCache = 0;

			int boundary = InsertProject(captionPosition, 0, syncObject, "/FontMatrix");

			if (boundary != -1)
			{
				double[] customView = Disconnect(captionPosition, boundary + "/FontMatrix".Length, syncObject, '[', ']');

				if (customView.Length >= 6)
				{
					lastKeywords = new PdfMatrix(customView[0], customView[1], customView[2], customView[3], customView[4], customView[5]);
				}
			}

			boundary = InsertProject(captionPosition, 0, syncObject, "/FontBBox");

			if (boundary != -1)
			{
				double[] customView = Disconnect(captionPosition, boundary + "/FontBBox".Length, syncObject, '[', ']');

				if (customView.Length >= 4)
				{
					firstData = new BoundingBox(customView[0], customView[1], customView[2], customView[3]);
				}
			}

			// After /Encoding the next token is either the standard-encoding name or an array
			// size. For a size above 0, the tokens are read as a small state machine: "dup" moves
			// to state 1, an integer code moves to 2, and the next token is a glyph name stored
			// for that code; "readonly" ends the scan.
			boundary = InsertProject(captionPosition, 0, syncObject, "/Encoding");

			if (boundary != -1)
			{
				filterCache = ReplacePath(captionPosition, boundary + "/Encoding".Length, syncObject, this.captionPosition, out wrapperCache);

				int customView = -1;
				int fieldContent = 0;

				nextFilter = PublishGroup(this.captionPosition, wrapperCache, "StandardEncoding");

				if (!nextFilter)
				{
					string routedEvent;
					int dataTemplateState = 0;
					int.TryParse(Encoding.UTF8.GetString(this.captionPosition, 0, wrapperCache), NumberStyles.Float, CultureInfo.InvariantCulture, out dataTemplateState);

					if (dataTemplateState > 0)
					{
						while (true)
						{
							filterCache = ReplacePath(captionPosition, filterCache, syncObject, this.captionPosition, out wrapperCache);

							if ((wrapperCache == 0) || (filterCache >= syncObject))
							{
								break;
							}

							if (PublishGroup(this.captionPosition, wrapperCache, "dup"))
							{
								customView = 1;
							}
							else if (customView == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(this.captionPosition, 0, wrapperCache), NumberStyles.Float, CultureInfo.InvariantCulture, out fieldContent))
								{
									customView = 2;
								}
							}
							else if (customView == 2)
							{
								if (fieldContent >= 0 && fieldContent < valuesHeader.Length && fieldContent < nextQuery.Length)
								{
									routedEvent = Encoding.UTF8.GetString(this.captionPosition, 0, wrapperCache);
									// The glyph name token keeps its leading slash, so
									// Substring(1) removes it before both tables are updated.
									valuesHeader[fieldContent] = routedEvent.Substring(1);
									nextQuery[fieldContent] = routedEvent.Substring(1);
								}
								customView = -1;
							}
							else if (PublishGroup(this.captionPosition, wrapperCache, "readonly"))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the integer after /lenIV into parentGenerator; when the key is missing or its
		/// token does not parse, the count stays as it was, 4 by default.
		/// </summary>
		private void OrderClient(byte[] captionPosition, int syncObject)
		{
			int wrapperCache = InsertProject(captionPosition, 0, syncObject, "/lenIV");

			if (wrapperCache == -1)
			{
				return;
			}
			wrapperCache = wrapperCache + "/lenIV".Length;

			int filterCache = 0;

			int boundary = ReplacePath(captionPosition, wrapperCache, syncObject, this.captionPosition, out filterCache);

			if (filterCache > 0)
			{
				bool customView = int.TryParse(Encoding.UTF8.GetString(this.captionPosition, 0, filterCache), NumberStyles.Float, CultureInfo.InvariantCulture, out parentGenerator);
			}
		}

		/// <summary>
		/// After /Subrs reads the entry count, skips tokens until the first "dup", then reads that
		/// many entries.
		/// </summary>
		private void PublishCondition(byte[] captionPosition, int syncObject)
		{
			int wrapperCache = InsertProject(captionPosition, 0, syncObject, "/Subrs");

			if (wrapperCache == -1)
			{
				return;
			}
			wrapperCache = wrapperCache + "/Subrs".Length;

			int filterCache = 0;

			wrapperCache = SplitServer(captionPosition, wrapperCache, syncObject, this.captionPosition, out filterCache);

			int boundary = 0;
			bool customView = false;

			do
			{
				wrapperCache = ReplacePath(captionPosition, wrapperCache, syncObject, this.captionPosition, out boundary);

				if ((boundary == 0) || (wrapperCache >= syncObject))
				{
					break;
				}

				customView = PublishGroup(this.captionPosition, boundary, "dup");
			}
			while(!customView);

			if (customView)
			{
				// ReplacePath leaves the position just past "dup", so stepping back its three
				// letters lets GeneratePartition read "dup" again as the start of the first entry.
				wrapperCache = wrapperCache - 3;

				for (int fieldContent = 0; fieldContent < filterCache && wrapperCache < syncObject; fieldContent++)
				{
					GeneratePartition(captionPosition, syncObject, ref wrapperCache);
				}
			}
		}

		/// <summary>
		/// Reads one "dup index length token &lt;bytes&gt;" entry and stores the decrypted bytes
		/// under the index. It stops without storing anything when the entry does not start with
		/// "dup" or its length is not above 0.
		/// </summary>
		private void GeneratePartition(byte[] captionPosition, int syncObject, ref int nextTimer)
		{
			int wrapperCache = 0;

			nextTimer = ReplacePath(captionPosition, nextTimer, syncObject, this.captionPosition, out wrapperCache);

			if ((wrapperCache == 0) || (nextTimer >= syncObject))
			{
				return;
			}

			if (!PublishGroup(this.captionPosition, wrapperCache, "dup"))
			{
				return;
			}

			int filterCache = 0;

			nextTimer = SplitServer(captionPosition, nextTimer, syncObject, this.captionPosition, out filterCache);

			if (filterCache >= 0)
			{
				int boundary = 0;
				nextTimer = SplitServer(captionPosition, nextTimer, syncObject, this.captionPosition, out boundary);

				if (boundary > 0)
				{
					nextTimer = ReplacePath(captionPosition, nextTimer, syncObject, this.captionPosition, out wrapperCache);
					// The +1 skips the single separator byte after the token that precedes the
					// binary data.
					nextTimer = nextTimer + 1;

					// A length larger than the bytes left moves the position to the end, which
					// also ends the caller's loop.
					if (boundary > syncObject - nextTimer)
					{
						nextTimer = syncObject;
						return;
					}

					// Subroutines use seed 4330 and drop parentGenerator plain bytes, so
					// OrderClient must have run first.
					byte[] customView = RegisterDisk(captionPosition, nextTimer, boundary, 4330, parentGenerator);
					categoryInstance[filterCache] = customView;
					nextTimer = nextTimer + boundary;

					// After the binary data the rest of the line is skipped, so the next "dup" is
					// read from the following line.
					while(nextTimer < syncObject && captionPosition[nextTimer] != 0x0A && captionPosition[nextTimer] != 0x0D)
					{
						nextTimer = nextTimer + 1;
					}
				}
			}
		}

		/// <summary>
		/// After /CharStrings reads the glyph count, moves to the first '/', then reads that many
		/// name-length-data entries into reasonList.
		/// </summary>
		private void ToggleImage(byte[] captionPosition, int syncObject)
		{
			int wrapperCache = InsertProject(captionPosition, 0, syncObject, "/CharStrings");

			if (wrapperCache == -1)
			{
				return;
			}

			wrapperCache = wrapperCache + "/CharStrings".Length;
			int filterCache = 0;

			wrapperCache = SplitServer(captionPosition, wrapperCache, syncObject, this.captionPosition, out filterCache);

			while((wrapperCache < syncObject) && captionPosition[wrapperCache] != 0x2F)
			{
				wrapperCache++;
			}

			for (int boundary = 0; boundary < filterCache && wrapperCache < syncObject; boundary++)
			{
				ReplaceForm(captionPosition, syncObject, ref wrapperCache);
			}
		}

		/// <summary>
		/// Reads one "/name length token &lt;bytes&gt; token" entry. When the position is not on
		/// '/', it returns without moving, so the caller's remaining turns do nothing.
		/// </summary>
		private void ReplaceForm(byte[] captionPosition, int syncObject, ref int nextTimer)
		{
			if (nextTimer >= captionPosition.Length || captionPosition[nextTimer] != 0x2F)
			{
				return;
			}

			int wrapperCache = 0;

			nextTimer = ReplacePath(captionPosition, nextTimer, syncObject, this.captionPosition, out wrapperCache);

			string filterCache = Encoding.UTF8.GetString(this.captionPosition, 0, wrapperCache);
			filterCache = filterCache.Substring(1);

			int boundary = 0;

			nextTimer = SplitServer(captionPosition, nextTimer, syncObject, this.captionPosition, out boundary);
			nextTimer = ReplacePath(captionPosition, nextTimer, syncObject, this.captionPosition, out wrapperCache);
			// The +1 skips the single separator byte between the token before the data and the
			// binary data.
			nextTimer = nextTimer + 1;

			// A negative length or one longer than the remaining bytes moves the position to the
			// end, stopping any further entries.
			if (boundary < 0 || boundary > syncObject - nextTimer)
			{
				nextTimer = syncObject;
				return;
			}

			byte[] customView = RegisterDisk(captionPosition, nextTimer, boundary, 4330, parentGenerator);

			reasonList[filterCache] = customView;
			nextTimer = nextTimer + boundary;

			// The token that ends the entry is read and the whitespace after it skipped, leaving
			// the position on the next entry's '/'.
			nextTimer = ReplacePath(captionPosition, nextTimer, syncObject, this.captionPosition, out wrapperCache);

			while((nextTimer < syncObject) && (captionPosition[nextTimer] == 32 || captionPosition[nextTimer] == 13 || captionPosition[nextTimer] == 10))
			{
				nextTimer = nextTimer + 1;
			}
		}

		#endregion
	}
}
