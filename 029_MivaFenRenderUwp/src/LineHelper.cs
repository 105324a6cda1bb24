/*
 * Parses a Type 1 font program from a stream into glyph outlines and encoding tables that the
 * rendering base class draws from. BatchBuildFunction drives it: the clear-text header is read up
 * to the "eexec" marker, the rest is eexec-decrypted, and then parsers pull out the font matrix,
 * bounding box, encoding, lenIV, subroutines and charstrings. Every token reader writes into one
 * shared 1024-byte scratch buffer, so each token must be consumed before the next read. Glyph
 * bytes are stored still charstring-encrypted-then-decrypted per entry, keyed by glyph name, and
 * the lookup methods map a character code to those bytes through one of two encoding arrays.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Type1Font class see http://www.adobe.com/content/dam/Adobe/en/devnet/font/pdfs/T1_SPEC.pdf
	/// Reference: "Adobe Type 1 Font Format" Version 1.1 (August 16, 1990) 
	/// </summary>
	internal class LineHelper : StreamEditor
	{
		#region fields

		/// <summary>
		/// True when the font's /Encoding token is exactly "StandardEncoding"; set by
		/// AllocateControl and exposed through FreeToolbox.
		/// </summary>
		private bool fontCache;
		/// <summary>
		/// Font matrix parsed from /FontMatrix; until one is found it keeps the default matrix made
		/// in the constructor, and BatchBuildFunction derives units per em from its M11.
		/// </summary>
		private PdfMatrix cancelInitialized;

		/// <summary>
		/// Shared scratch buffer that every token reader fills; a token longer than 1024 bytes is
		/// silently truncated.
		/// </summary>
		private byte[] activeCategory;
		/// <summary>
		/// Encoding used by DetachAssembly; it starts as a separate copy of the standard table and
		/// is overwritten entry by entry by a custom /Encoding array.
		/// </summary>
		private string[] currentLog;
		private string[] pathID;
		/// <summary>
		/// lenIV, the count of leading random bytes dropped from each decrypted charstring or
		/// subroutine; 4 unless /lenIV says otherwise, and a negative value makes UpdateAssistant
		/// copy bytes without decrypting.
		/// </summary>
		private int wrapperCount;

		/// <summary>
		/// Bad-character skip table for TestProcess, rebuilt on every search, indexed by byte
		/// value.
		/// </summary>
		private int[] handlerSet;
		/// <summary>
		/// processed subroutine index
		/// </summary>
		private Dictionary<int, byte[]> variableHeader;
		/// <summary>
		/// Decrypted charstrings keyed by glyph name without the leading slash; a repeated name
		/// overwrites the earlier entry.
		/// </summary>
		private Dictionary<string, byte[]> containerToken;

		private OtfEncodingRecordTable[] childCaption;

		#endregion

		#region constructors

		/// <summary>
		/// Both encoding arrays are built before any parsing, so the /Encoding parser can write
		/// into them by index.
		/// </summary>
		internal LineHelper()
		{
			this.cancelInitialized = new PdfMatrix();
			this.activeCategory = new byte[1024];
			this.handlerSet = new int[256];
			this.wrapperCount = 4;
			this.variableHeader = new Dictionary<int, byte[]>();
			this.containerToken = new Dictionary<string, byte[]>();

			propStoreInstance = PaneScope.nextLine;

			this.AttachEmulator();
			this.ExitMemory();
		}

		#endregion

		internal bool FreeToolbox
		{
			get { return fontCache; }
		}

		internal override string[] InsertBitmap
		{
			get { return pathID; }
		}

		internal override OtfEncodingRecordTable[] QuoteProcess
		{
			get { return this.childCaption; }
		}

		/// <summary>
		/// Checks whether a stream starts like a Type 1 font by looking for either header marker
		/// anywhere in its first 24 bytes, which also covers a segmented file whose text begins
		/// after a 6-byte segment header. The stream is left advanced by up to 24 bytes.
		/// </summary>
		internal static bool JoinPlugin(Stream activeCategory)
		{
			byte[] nextLine = new byte[24];
			long manager = activeCategory.Read(nextLine, 0, nextLine.Length);
			string idToken = Encoding.UTF8.GetString(nextLine, 0, nextLine.Length);
			if (idToken.IndexOf(@"%!FontType") == -1 && idToken.IndexOf(@"%!PS-AdobeFont") == -1) return false;
			return true;
		}

		private void AttachEmulator()
		{
			this.pathID = CreateStandardEncoding();
		}

		private void ExitMemory()
		{
			this.currentLog = CreateStandardEncoding();
		}

		/// <summary>
		/// Builds the 256-entry standard encoding: every slot starts as ".notdef" and SetNames
		/// fills runs by code, so a null in a run leaves that slot ".notdef". For example the run
		/// at 161 puts "fl" at 175 and leaves 176 as ".notdef".
		/// </summary>
		private static string[] CreateStandardEncoding()
		{
			string[] names = new string[256];
			for (int index = 0; index < names.Length; index++)
				names[index] = ".notdef";

			SetNames(names, 32, "space", "exclam", "quotedbl", "numbersign", "dollar", "percent", "ampersand", "quoteright",
				"parenleft", "parenright", "asterisk", "plus", "comma", "hyphen", "period", "slash");
			SetNames(names, 48, "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine");
			SetNames(names, 58, "colon", "semicolon", "less", "equal", "greater", "question", "at");
			// Letters are stored at their own character code, e.g. 'A' at 65, so no offset table
			// is needed.
			for (char letter = 'A'; letter <= 'Z'; letter++)
				names[letter] = letter.ToString();
			SetNames(names, 91, "bracketleft", "backslash", "bracketright", "asciicircum", "underscore", "quoteleft");
			for (char letter = 'a'; letter <= 'z'; letter++)
				names[letter] = letter.ToString();
			SetNames(names, 123, "braceleft", "bar", "braceright", "asciitilde");

			SetNames(names, 161,
				"exclamdown", "cent", "sterling", "fraction", "yen", "florin", "section", "currency1",
				"quotesingle", "quotedblleft", "guillemotleft", "guilsinglleft", "guilsinglright", "fi", "fl", null,
				"endash", "dagger", "daggerdbl", "periodcentered", null, "paragraph", "bullet", "quotesinglbase",
				"quotedblbase", "quotedblright", "guillemotright", "ellipsis", "perthousand", null, "questiondown", null,
				"grave", "acute", "circumflex", "tilde", "macron", "breve", "dotaccent", "dieresis",
				null, "ring", "cedilla", null, "hungarumlaut", "ogonek", "caron", "emdash");
			SetNames(names, 225, "AE", null, "ordfeminine");
			SetNames(names, 232, "Lslash", "Oslash", "OE", "ordmasculine");
			SetNames(names, 241, "ae");
			SetNames(names, 245, "dotlessi");
			SetNames(names, 248, "lslash", "oslash", "oe", "germandbls");

			return names;
		}

		/// <summary>
		/// Writes values into consecutive slots from start; null entries are skipped so the
		/// previous value stays.
		/// </summary>
		private static void SetNames(string[] names, int start, params string[] values)
		{
			for (int index = 0; index < values.Length; index++)
			{
				if (values[index] != null)
					names[start + index] = values[index];
			}
		}

		internal override int ClearCommand(int key)
		{
			return key;
		}

		protected override GlyphDefinition BuildConfig(int key, double offset, ExtensibleGraphicPath state)
		{
			ActivatorStream engine = new ActivatorStream(this);

			return engine.JoinToolbox(key, state);
		}

		/// <summary>
		/// Linear search of rootNames for a glyph name; an unknown name returns 0, the same as a
		/// match at index 0.
		/// </summary>
		internal override int ExtractDeployment(string key)
		{
			int nextLine = 0;
			for (int manager = 0; manager < rootNames.Length; manager++)
			{
				string idToken = rootNames[manager];
				if (idToken == key)
				{
					nextLine = manager;
					break;
				}
			}
			return nextLine;
		}

		#region Private methods

		/// <summary>
		/// Maps a character code through rootNames to the decrypted charstring; codes 256 and
		/// above, unnamed codes and names without a charstring all give null.
		/// </summary>
		internal byte[] UnregisterSolution(int key)
		{
			byte[] nextLine = null;
			if (key < 256)
			{
				string manager = rootNames[key];
				if (manager != null)
				{
					bool idToken = this.containerToken.TryGetValue(manager, out nextLine);
				}
			}
			return nextLine;
		}

		/// <summary>
		/// Same lookup as UnregisterSolution but through the font's own encoding array, so a custom
		/// /Encoding changes which glyph a code reaches.
		/// </summary>
		internal byte[] DetachAssembly(int key)
		{
			byte[] nextLine = null;
			if (key < 256)
			{
				string manager = currentLog[key];
				if (manager != null)
				{
					bool idToken = this.containerToken.TryGetValue(manager, out nextLine);
				}
			}
			return nextLine;
		}

		internal byte[] UnregisterImage(int key)
		{
			byte[] nextLine = null;
			bool manager = variableHeader.TryGetValue(key, out nextLine);

			return nextLine;
		}

		/// <summary>
		/// The call order matters: the clear text must be parsed before it is discarded, and
		/// DisconnectCommand must set lenIV before EditRegistry and OpenDevice decrypt entries with
		/// it.
		/// </summary>
		internal void BatchBuildFunction(Stream input)
		{
			byte[] nextLine = new byte[16 * 1024];
			int manager = ReplaceControl(input, nextLine);

			// 0xFA * 0x400 is 250 * 1024 = 256000 bytes; anything after that in the stream is not
			// read.
			byte[] idToken = new byte[0xFA * 0x400];
			int userDataToken = CleanStub(input, idToken);

			int dataOffset = 0;
			// A leading 0x80 followed by segment type 1 or 2 marks a 6-byte segment header
			// (marker, type, 4-byte length), which is skipped before decryption.
			if (idToken[0] == 0x80)
			{
				if (idToken[1] == 1 || idToken[1] == 2)
					dataOffset = 6;
			}

			// The eexec section is decrypted with seed 55665 and its first 4 bytes dropped, so the
			// parsers below see plain text.
			idToken = UpdateAssistant(idToken, dataOffset, userDataToken, 55665, 4);
			userDataToken = idToken.Length;
			AllocateControl(nextLine, manager);
			DisconnectCommand(idToken, userDataToken);
			EditRegistry(idToken, userDataToken);
			OpenDevice(idToken, userDataToken);

			// The glyph count is the number of charstrings stored.
			TestWindow = this.containerToken.Count;

			if (this.cancelInitialized == null)
				previousLine = 1000;
			else
				previousLine = (ushort)(1d / this.cancelInitialized.M11 + 0.5);

			// A single cmap-style record with platform 3 and encoding 1 is published, and the same
			// record is also stored in logLength.
			this.childCaption = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
			encodingRecord.PlatformID = 3;
			encodingRecord.EncodingID = 1;
			encodingRecord.Encoding = (PdfFontEncoding)2;
			this.childCaption[0] = encodingRecord;
			logLength = encodingRecord;
		}

		/// <summary>
		/// Copies bytes until the buffer fills, the stream ends, or the bytes just read end in
		/// "eexec", checked backwards from each 'c'. The returned count stops at the final 'c', so
		/// that character is not counted as clear text.
		/// </summary>
		private int ReplaceControl(Stream activeCategory, byte[] nextLine)
		{
			int addAction = 0;
			while (addAction < nextLine.Length)
			{
				int readByte = activeCategory.ReadByte();
				if (readByte == -1) break;
				nextLine[addAction] = (byte)readByte;
				if (nextLine[addAction] == 'c')
				{
					string manager = "eexec";
					int idToken = 0x4;
					int userDataToken = addAction;
					bool matched = true;
					for (; userDataToken >= 0 && idToken >= 0; userDataToken--, idToken--)
					{
						if (nextLine[userDataToken] != manager[idToken])
						{
							matched = false;
							break;
						}
					}
					if (idToken > 0) matched = false;

					if (matched) break;
				}
				++addAction;
			}

			return addAction;
		}

		/// <summary>
		/// Skips spaces, CR and LF after "eexec", steps back one byte so the first non-space byte
		/// is not lost, then reads as much of the remaining stream as fits.
		/// </summary>
		private int CleanStub(Stream activeCategory, byte[] nextLine)
		{
			int manager = activeCategory.ReadByte();

			while (manager == 32 || manager == 10 || manager == 13)
			{
				int idToken = activeCategory.ReadByte();
				manager = idToken;
			}
			activeCategory.Position = activeCategory.Position - 1;
			int userDataToken = (int)(activeCategory.Length - activeCategory.Position);
			return activeCategory.Read(nextLine, 0, Math.Min(userDataToken, nextLine.Length));
		}
		/// <summary>
		/// Eexec decrypt
		/// </summary>
		/// <r>Appendix C Adobe® Type 1 Font Format</r>
		private byte[] UpdateAssistant(byte[] activeCategory, int nextLine, int manager, int idToken, int userDataToken)
		{
			byte[] result = null;
			// The length is clamped so the loop never reads past the array: start 90, length 20,
			// array 100 gives 10 bytes.
			if (nextLine < 0 || manager < 0 || nextLine > activeCategory.Length)
				manager = 0;
			else
				manager = Math.Min(manager, activeCategory.Length - nextLine);
			if (userDataToken >= 0)
			{
				result = new byte[Math.Max(0, manager - userDataToken)];
				int addAction = 52845;
				int chunkyToken = 22719;
				long writerManager = idToken;
				for (int recordToken = nextLine; recordToken < nextLine + manager; recordToken++)
				{
					if (recordToken - nextLine >= userDataToken)
						result[recordToken - nextLine - userDataToken] = (byte)(activeCategory[recordToken] ^ (writerManager >> 8));
					writerManager = (activeCategory[recordToken] + writerManager) * addAction + chunkyToken;
				}
			}
			else
			{
				result = new byte[manager];
				Buffer.BlockCopy(activeCategory, nextLine, result, 0, manager);
			}
			return result;
		}

		/// <summary>
		/// Boyer–Moore style search for idToken. A mismatch shifts by the larger of the
		/// bad-character skip and the matched length plus one. On a full match the position has
		/// walked back to the match start, so the 0-based index of the pattern's first byte is
		/// returned, or -1.
		/// </summary>
		private int TestProcess(byte[] activeCategory, int nextLine, int manager, string idToken)
		{
			int userDataToken;
			int recordToken;
			for (userDataToken = 0; userDataToken < 256; userDataToken++)
			{
				handlerSet[userDataToken] = idToken.Length;
			}

			for (userDataToken = 1; userDataToken <= idToken.Length; userDataToken++)
			{
				// Each pattern byte's skip is its distance from the pattern end, so later
				// occurrences win and the last byte gets 0.
				handlerSet[(int)idToken[userDataToken - 1]] = idToken.Length - userDataToken;
			}

			int addAction = idToken.Length;
			int chunkyToken = activeCategory.Length;
			recordToken = addAction;
			userDataToken = recordToken;
			do
			{
				if (activeCategory[recordToken - 1] == idToken[userDataToken - 1])
				{
					recordToken--;
					userDataToken--;
				}
				else
				{
					if (addAction - userDataToken + 1 > handlerSet[(int)activeCategory[recordToken - 1]])
					{
						recordToken += (addAction - userDataToken + 1);
					}
					else
					{
						recordToken += handlerSet[(int)activeCategory[recordToken - 1]];
					}

					userDataToken = addAction;
				}
			}
			while ((userDataToken >= 1) && (recordToken <= chunkyToken));

			return (recordToken >= chunkyToken ? -1 : recordToken);
		}

		/// <summary>
		/// read until white white space is found. Ignore all leading white spaces.
		/// </summary>
		private int ListContext(byte[] activeCategory, int nextLine, int manager, byte[] idToken, out int userDataToken)
		{
			int length = 0;
			while (nextLine < manager && (activeCategory[nextLine] == ' ' || activeCategory[nextLine] == '\r' || activeCategory[nextLine] == '\n'))
				++nextLine;
			while (nextLine < manager && (activeCategory[nextLine] != ' ' && activeCategory[nextLine] != '\r' && activeCategory[nextLine] != '\n'))
			{
				if (length < idToken.Length)
				{
					idToken[length] = activeCategory[nextLine];
					++length;
				}
				++nextLine;
			}
			userDataToken = length;
			return nextLine;
		}

		/// <summary>
		/// Reads a token like ListContext and converts it to an integer digit by digit from the
		/// right: "123" gives 3*1 + 2*10 + 1*100 = 123. There is no sign or digit check, and an
		/// empty token gives 0.
		/// </summary>
		private int ViewTextFile(byte[] activeCategory, int nextLine, int manager, byte[] idToken, out int userDataToken)
		{
			int length = 0;

			while (nextLine < manager && (activeCategory[nextLine] == ' ' || activeCategory[nextLine] == '\r' || activeCategory[nextLine] == '\n'))
				++nextLine;

			while (nextLine < manager && activeCategory[nextLine] != ' ' && activeCategory[nextLine] != '\r' && activeCategory[nextLine] != '\n')
			{
				if (length < idToken.Length)
				{
					idToken[length] = activeCategory[nextLine];
					++length;
				}
				++nextLine;
			}

			userDataToken = 0;
			--length;
			for (int recordToken = 1; length >= 0; --length)
			{
				userDataToken += (idToken[length] - '0') * recordToken;
				recordToken *= 10;
			}
			return nextLine;
		}

		/// <summary>
		/// Retrieve all digit text between []. Eg. [-245 0 0 225 10 20]
		/// </summary>
		private double[] ConnectCommand(byte[] activeCategory, int nextLine, int manager, char idToken, char userDataToken)
		{
			List<double> maxRetryLimit = new List<double>();
			int addAction = 0;
			double recordToken = 0;
			bool chunkyToken = false;
			for (; nextLine < manager && (activeCategory[nextLine] == 32 || activeCategory[nextLine] == 13 || activeCategory[nextLine] == 10); ++nextLine) ;

			if (nextLine < manager)
			{
				if (activeCategory[nextLine] == '{') userDataToken = '}';
				if (activeCategory[nextLine] == idToken || activeCategory[nextLine] == '{') ++nextLine;
				do
				{
					nextLine = ListContext(activeCategory, nextLine, manager, this.activeCategory, out addAction);
					if (addAction == 0 || nextLine >= manager) break;
					if (this.activeCategory[addAction - 1] == userDataToken)
					{
						--addAction;
						if (addAction == 0) break;
						else chunkyToken = true;
					}

					double.TryParse(Encoding.UTF8.GetString(this.activeCategory, 0, addAction),
						NumberStyles.Float, CultureInfo.InvariantCulture, out recordToken);
					maxRetryLimit.Add(recordToken);
				}
				while (!chunkyToken);
			}

			return maxRetryLimit.ToArray();
		}

		/// <summary>
		/// Exact byte-for-byte match of the token in the buffer against a string of the same
		/// length.
		/// </summary>
		private bool UncheckDisk(byte[] activeCategory, int nextLine, string manager)
		{
			if (nextLine != manager.Length) return false;

			for (int chunkyToken = 0; chunkyToken < nextLine; chunkyToken++)
			{
				if (activeCategory[chunkyToken] != manager[chunkyToken])
					return false;
			}

			return true;
		}

		/// <summary>
		/// Parses the clear-text header. A custom encoding is read as a stream of "dup code /name
		/// put" tokens using a small state machine: -1 waits for "dup", 1 expects the code, 2
		/// stores the name without its slash into both encoding arrays. Other tokens are ignored
		/// until "readonly" or the end of the text.
		/// </summary>
		private void AllocateControl(byte[] activeCategory, int nextLine)
		{
			int addAction = 0;
			int manager = 0;
			int idToken = TestProcess(activeCategory, 0, nextLine, "/FontMatrix");
			if (idToken != -1)
			{
				double[] userDataToken = ConnectCommand(activeCategory, idToken + "/FontMatrix".Length, nextLine, '[', ']');
				if (userDataToken.Length >= 6) 
					cancelInitialized = new PdfMatrix(userDataToken[0], userDataToken[1], userDataToken[2], userDataToken[3], userDataToken[4], userDataToken[5]);
			}
			idToken = TestProcess(activeCategory, 0, nextLine, "/FontBBox");
			if (idToken != -1)
			{
				double[] userDataToken = ConnectCommand(activeCategory, idToken + "/FontBBox".Length, nextLine, '[', ']');
				if (userDataToken.Length >= 4) 
					captionDisposed = new BoundingBox(userDataToken[0], userDataToken[1], userDataToken[2], userDataToken[3]);
			}

			idToken = TestProcess(activeCategory, 0, nextLine, "/Encoding");
			if (idToken != -1)
			{
				manager = ListContext(activeCategory, idToken + "/Encoding".Length, nextLine, this.activeCategory, out addAction);
				int userDataToken = -1;
				int recordToken = 0;

				fontCache = UncheckDisk(this.activeCategory, addAction, "StandardEncoding");
				if (!fontCache)
				{
					int chunkyToken = 0;
					bool writerManager = int.TryParse(Encoding.UTF8.GetString(this.activeCategory, 0, addAction),
						NumberStyles.Float, CultureInfo.InvariantCulture, out chunkyToken);
					// A non-numeric encoding token leaves this 0, so no array entries are read.
					if (chunkyToken > 0)
					{
						string readerManager;
						while (true)
						{
							manager = ListContext(activeCategory, manager, nextLine, this.activeCategory, out addAction);
							if (addAction == 0 || manager >= nextLine) break;
							if (UncheckDisk(this.activeCategory, addAction, "dup")) userDataToken = 1;
							else if (userDataToken == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(this.activeCategory, 0, addAction),
								NumberStyles.Float, CultureInfo.InvariantCulture, out recordToken))
									userDataToken = 2;
							}
							else if (userDataToken == 2)
							{
								readerManager = Encoding.UTF8.GetString(this.activeCategory, 0, addAction);
								if (recordToken >= 0 && recordToken < pathID.Length && recordToken < currentLog.Length && readerManager.Length > 0)
								{
									pathID[recordToken] = readerManager.Substring(1);
									currentLog[recordToken] = readerManager.Substring(1);
								}
								userDataToken = -1;
							}
							else if (UncheckDisk(this.activeCategory, addAction, "readonly"))
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the number after /lenIV (6 characters) into wrapperCount.
		/// </summary>
		private void DisconnectCommand(byte[] activeCategory, int nextLine)
		{
			int addAction = TestProcess(activeCategory, 0, nextLine, "/lenIV");
			if (addAction == -1) return;

			addAction += 6;
			int chunkyToken = 0;
			ListContext(activeCategory, addAction, nextLine, this.activeCategory, out chunkyToken);

			if (chunkyToken > 0)
			{
				bool writerManager = int.TryParse(Encoding.UTF8.GetString(this.activeCategory, 0, chunkyToken),
					NumberStyles.Float, CultureInfo.InvariantCulture, out wrapperCount);
			}
		}

		/// <summary>
		/// Reads the subroutine count after /Subrs, scans forward to the first "dup", then parses
		/// that many entries with AddBuilder.
		/// </summary>
		private void EditRegistry(byte[] activeCategory, int nextLine)
		{
			int addAction = TestProcess(activeCategory, 0, nextLine, "/Subrs");
			if (addAction == -1) return;

			addAction += 6;
			int chunkyToken = 0;
			addAction = ViewTextFile(activeCategory, addAction, nextLine, this.activeCategory, out chunkyToken);

			int writerManager = 0;
			bool readerManager = false;
			do
			{
				addAction = ListContext(activeCategory, addAction, nextLine, this.activeCategory, out writerManager);
				if (writerManager == 0 || addAction >= nextLine) break;

				readerManager = UncheckDisk(this.activeCategory, writerManager, "dup");
			}
			while (!readerManager);

			if (readerManager)
			{
				addAction -= 3;//reset stack to the start of the entry "dup index len Binary"
				for (int maxRetryLimit = 0; maxRetryLimit < chunkyToken && addAction < nextLine; maxRetryLimit++)
				{
					AddBuilder(activeCategory, nextLine, ref addAction);
				}
			}
		}

		/// <summary>
		/// Parses one "dup index length RD &lt;binary&gt; NP" entry. It decrypts the binary with
		/// seed 4330 and lenIV into variableHeader[index], then skips to the end of the line so the
		/// next call starts at the following "dup". It returns early if the token is not "dup" or
		/// the length overruns the data.
		/// </summary>
		private void AddBuilder(byte[] activeCategory, int nextLine, ref int manager)
		{
			int idToken = 0;

			manager = ListContext(activeCategory, manager, nextLine, this.activeCategory, out idToken);

			if (idToken == 0 || manager >= nextLine) return;

			if (!UncheckDisk(this.activeCategory, idToken, "dup")) return;

			int recordToken = 0;
			manager = ViewTextFile(activeCategory, manager, nextLine, this.activeCategory, out recordToken);

			if (recordToken >= 0)
			{
				int chunkyToken = 0;
				manager = ViewTextFile(activeCategory, manager, nextLine, this.activeCategory, out chunkyToken);
				if (chunkyToken > 0)
				{
					manager = ListContext(activeCategory, manager, nextLine, this.activeCategory, out idToken);
					manager = manager + 1;//rd or -| and 1 space
					if (chunkyToken > nextLine - manager) return;
					byte[] writerManager = UpdateAssistant(activeCategory, manager, chunkyToken, 4330, wrapperCount);
					variableHeader[recordToken] = writerManager;

					manager = manager + chunkyToken;
					//move until the end of processed line.
					while (manager < nextLine && activeCategory[manager] != '\n' && activeCategory[manager] != '\r')
					{
						manager = manager + 1;
					}
				}
			}
		}

		/// <summary>
		/// Reads the glyph count after /CharStrings (12 characters), moves to the first '/', then
		/// reads that many entries with RemoveGroup.
		/// </summary>
		private void OpenDevice(byte[] activeCategory, int nextLine)
		{
			int addAction = TestProcess(activeCategory, 0, nextLine, "/CharStrings");
			if (addAction == -1) return;

			addAction += 12;
			int chunkyToken = 0;
			addAction = ViewTextFile(activeCategory, addAction, nextLine, this.activeCategory, out chunkyToken);
			for (; addAction < nextLine && activeCategory[addAction] != '/'; addAction++) ;

			for (int writerManager = 0; writerManager < chunkyToken && addAction < nextLine; writerManager++)
				RemoveGroup(activeCategory, nextLine, ref addAction);
		}

		/// <summary>
		/// Parses one "/name length RD &lt;binary&gt; ND" entry. It decrypts the binary with seed
		/// 4330 and lenIV into containerToken under the name, then consumes the trailing token and
		/// whitespace so the index rests on the next '/'. It stops without storing anything if the
		/// index is not at a '/' or the length overruns the data.
		/// </summary>
		private void RemoveGroup(byte[] activeCategory, int nextLine, ref int manager)
		{
			if (manager >= activeCategory.Length || activeCategory[manager] != '/') return;

			int idToken = 0;

			manager = ListContext(activeCategory, manager, nextLine, this.activeCategory, out idToken);
			if (idToken == 0) return;
			string userDataToken = Encoding.UTF8.GetString(this.activeCategory, 0, idToken);
			userDataToken = userDataToken.Substring(1); //exclude front slash '/'.

			int recordToken = 0;
			manager = ViewTextFile(activeCategory, manager, nextLine, this.activeCategory, out recordToken);
			manager = ListContext(activeCategory, manager, nextLine, this.activeCategory, out idToken);

			manager = manager + 1;//rd or -| and 1 space
			if (recordToken < 0 || recordToken > nextLine - manager) return;
			byte[] chunkyToken = UpdateAssistant(activeCategory, manager, recordToken, 4330, wrapperCount);
			containerToken[userDataToken] = chunkyToken;

			manager = manager + recordToken;
			//move until the end of processed line.

			manager = ListContext(activeCategory, manager, nextLine, this.activeCategory, out idToken);
			while (manager < nextLine && (activeCategory[manager] == ' ' || activeCategory[manager] == '\r' || activeCategory[manager] == '\n')) manager = manager + 1;
		}

		#endregion
	}
}
