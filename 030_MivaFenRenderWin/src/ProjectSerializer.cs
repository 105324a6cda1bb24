/*
 * Parses a stream made of a clear-text header and an encrypted body into lookup tables.
 * ProcessReference reads the header byte by byte up to an end marker, reads the rest of the stream
 * and decrypts it with QuoteConfig's rolling-key XOR. It then passes both buffers to the parsing
 * steps: EditForm takes a matrix, a bounding box and code-to-name overrides from the header,
 * UncheckOptions sets the per-entry skip count, and ReplaceBuilder and SavePane decrypt numbered
 * and named entries into currentLog and lastFilter. All tokenizing goes through CopyProject and
 * UncheckSelection into one shared 1024-byte buffer, and markers are found with the skip-table
 * search in UncheckAssembly. ClearPane, SplitFunction and EditTreeNode return data only after
 * ProcessReference has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Builds on TemplateTree and fills its inherited members from the parsed stream: lastLog is
	/// read, while manager, nextKeywords, AttachMenuItem, queryCollection and rootLine are set.
	/// </summary>
	internal class ProjectSerializer : TemplateTree
	{
		/// <summary>
		/// Set by EditForm: true when the token after the third header marker equals one fixed
		/// string, in which case the name list scan is skipped.
		/// </summary>
		private bool nextOptions;
		/// <summary>
		/// Six-number matrix read from the header. The constructor gives it a default PdfMatrix,
		/// and ProcessReference derives nextKeywords from its M11 only when matrixFound is set.
		/// </summary>
		private PdfMatrix addressLength;
		/// <summary>
		/// Becomes true only when EditForm reads at least six numbers for the matrix. Without it
		/// ProcessReference falls back to 1000.
		/// </summary>
		private bool matrixFound;
		/// <summary>
		/// Scratch buffer of 1024 bytes shared by every tokenizer call. Each token read overwrites
		/// it, so a token must be turned into a string or number before the next read, and tokens
		/// longer than 1024 bytes are truncated here.
		/// </summary>
		private byte[] windowInstance;
		/// <summary>
		/// Second 256-entry code-to-name table, read by SplitFunction. It starts with the same
		/// contents as lastValues and receives the same header overrides.
		/// </summary>
		private string[] sessionInitialized;
		/// <summary>
		/// Code-to-name table exposed through AddConfig. GenerateCommand fills it with defaults and
		/// EditForm overrides it per index.
		/// </summary>
		private string[] lastValues;
		/// <summary>
		/// Number of leading bytes QuoteConfig drops from each decrypted entry. It defaults to 4
		/// and is replaced by UncheckOptions, which must run before ReplaceBuilder and SavePane use
		/// it.
		/// </summary>
		private int colorHandle;
		/// <summary>
		/// Shift table for UncheckAssembly, with one slot per byte value, rebuilt on every search.
		/// </summary>
		private int[] activeQuery;
		/// <summary>
		/// Decrypted entries from ResolveTextFile, keyed by their number; a repeated number keeps
		/// the last one read.
		/// </summary>
		private Dictionary<int, byte[]> currentLog;
		/// <summary>
		/// Decrypted entries from ConnectNetwork, keyed by name without its first character. A
		/// repeated name keeps the last one read, and Count becomes AttachMenuItem.
		/// </summary>
		private Dictionary<string, byte[]> lastFilter;
		/// <summary>
		/// Holds the single encoding record built at the end of ProcessReference; it is null until
		/// then.
		/// </summary>
		private OtfEncodingRecordTable[] valuesInitialized;

		/// <summary>
		/// Only meaningful after ProcessReference. It is true when the header gave the fixed token
		/// rather than a numbered name list.
		/// </summary>
		internal bool GenerateAssistant
		{
			get { return nextOptions; }
		}

		internal override string[] AddConfig
		{
			get { return lastValues; }
		}

		/// <summary>
		/// Returns null before ProcessReference has run.
		/// </summary>
		internal override OtfEncodingRecordTable[] ClearCondition
		{
			get { return valuesInitialized; }
		}

		/// <summary>
		/// Reads up to 24 bytes and decodes all 24 as UTF-8, so slots past a short read stay zero,
		/// then reports whether either of two marker strings appears. The stream is left up to 24
		/// bytes further on and is not rewound, so a caller that goes on to parse it must
		/// reposition it first.
		/// </summary>
		internal static bool IncreaseActivity(Stream windowInstance)
		{
			byte[] caption = new byte[24];
			int previousKeywords = windowInstance.Read(caption, 0, caption.Length);
			string sessionInstance = System.Text.Encoding.UTF8.GetString(caption, 0, caption.Length);
			return ((sessionInstance.IndexOf(PageResolver.EnableEmulator( 0xad2f)) != -1) || (sessionInstance.IndexOf(PageResolver.EnableEmulator( 0xad44)) != -1));
		}


		/// <summary>
		/// Identity mapping: the code passed in is returned unchanged.
		/// </summary>
		internal override int QuoteComponent(int windowInstance)
		{
			return windowInstance;
		}

		/// <summary>
		/// Creates a new BuilderLoader over this instance for each call, which produces the
		/// definition from the index and the path.
		/// </summary>
		override protected GlyphDefinition RebuildDirectory(int windowInstance, double caption, ExtensibleGraphicPath previousKeywords)
		{
			BuilderLoader loader = new BuilderLoader(this);
			return loader.CheckTemplate(windowInstance, previousKeywords);
		}

		/// <summary>
		/// Linear search of the inherited lastLog table for an exact string match, returning the
		/// first matching index. When nothing matches the result is 0, the same value as a match at
		/// index 0, so callers cannot tell the two apart by the result alone.
		/// </summary>
		internal override int UncheckServer(string windowInstance)
		{
			int caption = 0;


			for (int previousKeywords = 0; previousKeywords < lastLog.Length; previousKeywords++)
			{
				if (lastLog[previousKeywords] == windowInstance)
				{
					caption = previousKeywords;
					break;
				}
			}

			return caption;
		}

		/// <summary>
		/// Maps a code from 0 to 255 through lastLog to a name, then that name to its decrypted
		/// bytes in lastFilter. Returns null when the code is out of range, the name is null, or no
		/// entry of that name was parsed.
		/// </summary>
		internal byte[] ClearPane(int windowInstance)
		{
			byte[] caption = null;

			if ((windowInstance >= 0x00) && (windowInstance < 0x100))
			{
				string previousKeywords=lastLog[windowInstance];

				if (previousKeywords != null)
				{
					bool collection = lastFilter.TryGetValue(previousKeywords, out caption);
				}
			}

			return caption;
		}

		/// <summary>
		/// Same two-step lookup as ClearPane, but through sessionInitialized, so EditForm's
		/// overrides take effect. For example, if EditForm stored "A" at index 65,
		/// SplitFunction(65) returns the entry ConnectNetwork parsed under "A".
		/// </summary>
		internal byte[] SplitFunction(int windowInstance)
		{
			byte[] caption = null;

			if ((windowInstance >= 0x00) && (windowInstance < 0x100))
			{
				string previousKeywords=sessionInitialized[windowInstance];

				if (previousKeywords != null)
				{
					bool collection = lastFilter.TryGetValue(previousKeywords, out caption);
				}
			}

			return caption;
		}

		/// <summary>
		/// Returns the numbered entry stored by ResolveTextFile, or null when that number was never
		/// parsed.
		/// </summary>
		internal byte[] EditTreeNode(int windowInstance)
		{
			byte[] caption = null;
			bool previousKeywords = currentLog.TryGetValue(windowInstance, out caption);

			return caption;
		}

		/// <summary>
		/// Parsing entry point, where step order matters. The header is parsed only after the body
		/// is decrypted, and UncheckOptions runs before ReplaceBuilder and SavePane because both
		/// read colorHandle through QuoteConfig.
		/// </summary>
		internal void ProcessReference(Stream windowInstance)
		{
			// Clear header: up to 16 KB read byte by byte until the end marker, leaving the stream
			// just after it.
			byte[] caption = new byte[0x4000];
			int collection = SortBuilder(windowInstance, caption);

			// Body: the rest of the stream after leading whitespace, up to 256000 bytes.
			byte[] sessionInstance = new byte[0x3E800];
			int previousKeywords = UnregisterForm(windowInstance, sessionInstance);
			int serverRequest = 0;

			// A body that starts with byte 0x80 followed by 0x01 or 0x02 carries a six-byte
			// prefix, which is left out by starting decryption at offset 6.
			if ((sessionInstance[0x0000] == 0x80) && ((sessionInstance[0x01] == 0x01) || (sessionInstance[0x01] == 0x02)))
				serverRequest = 6;

			// Decrypts with starting key 0xD971 and drops the first 4 decrypted bytes, so the
			// result is 4 bytes shorter than the span. previousKeywords is then reset to that
			// decrypted length for all later steps.
			sessionInstance = QuoteConfig(sessionInstance, serverRequest, previousKeywords, 0xD971, 4);
			previousKeywords = sessionInstance.Length;

			EditForm(caption, collection);
			UncheckOptions(sessionInstance, previousKeywords);
			ReplaceBuilder(sessionInstance, previousKeywords);
			SavePane(sessionInstance, previousKeywords);

			// AttachMenuItem reports how many named entries SavePane stored.
			AttachMenuItem = lastFilter.Count;

			// nextKeywords is the rounded reciprocal of M11. For example, M11 = 0.001 gives 1000 +
			// 0.5, which the ushort cast cuts to 1000, and M11 = 0.0005 gives 2000. Without a
			// parsed matrix the value is 1000.
			if (!matrixFound || object.ReferenceEquals(addressLength, null))
				nextKeywords = 1000;
			else
				nextKeywords = (ushort)((1.0 / addressLength.M11) + 0.5);

			// Exactly one encoding record is built, with platform 3, encoding 1 and Unicode,
			// whatever the header declared, and it is also stored as rootLine.
			valuesInitialized = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable encoding = new OtfEncodingRecordTable();
			encoding.PlatformID = 0x0003;
			encoding.EncodingID = 0x0001;
			encoding.Encoding = PdfFontEncoding.Unicode;
			valuesInitialized[0x00] = encoding;
			rootLine = encoding;
		}

		/// <summary>
		/// Copies stream bytes into caption until end of stream, a full buffer, or the end marker.
		/// On a match the loop stops without counting the final 0x63, so the result is that byte's
		/// index; otherwise it is the number of bytes stored.
		/// </summary>
		private int SortBuilder(Stream windowInstance, byte[] caption)
		{
			int previousKeywords = 0x0000;

			while (previousKeywords < caption.Length)
			{
				int nextByte = windowInstance.ReadByte();

				if (nextByte == -1)
					break;

				caption[previousKeywords] = (byte)nextByte;

				// Each 0x63 byte starts a backward comparison of the five bytes ending here with
				// characters 4 down to 0 of the marker string.
				if (caption[previousKeywords] == 0x63)//"c"
				{
					string collection = PageResolver.EnableEmulator( 0xad74);
					int sessionInstance = 0x0004;

					bool serverRequest = true;

					// Walks backwards in step through the buffer and the marker. If the buffer
					// start is reached first, sessionInstance still holds the next marker index to
					// compare.
					for (int valuesInitialized = previousKeywords; (valuesInitialized >= 0) && (sessionInstance >= 0); valuesInitialized--, sessionInstance--)
					{
						if (caption[valuesInitialized] != collection[sessionInstance])
						{
							serverRequest = false;
							break;
						}
					}

					// A comparison cut short by the buffer start while marker characters above
					// index 0 remain unchecked is rejected.
					if (sessionInstance > 0)
						serverRequest = false;

					if (serverRequest)
						break;
				}

				previousKeywords++;
			}

			return previousKeywords;
		}

		/// <summary>
		/// Skips spaces, LF and CR, backs up one byte so the first other byte is included, then
		/// reads the rest with a single Read call capped at the buffer size. Returns what that call
		/// delivered, which can be less than requested.
		/// </summary>
		private int UnregisterForm(Stream windowInstance, byte[] caption)
		{
			int previousKeywords = windowInstance.ReadByte();

			while ((previousKeywords == 0x20) || (previousKeywords == 0x0A) || (previousKeywords == 0x0D))
				previousKeywords = windowInstance.ReadByte();

			// Undoes the ReadByte that found the first non-whitespace byte, which needs a seekable
			// stream.
			windowInstance.Position = windowInstance.Position - 1;

			int collection = (int)(windowInstance.Length - windowInstance.Position);
			int sessionInstance = windowInstance.Read(caption, 0x00, Math.Min(collection, caption.Length));
			return sessionInstance;
		}

		/// <summary>
		/// Decrypts previousKeywords bytes of windowInstance from offset caption, starting with key
		/// collection and dropping the first sessionInstance plain bytes. A negative skip copies
		/// the span unchanged instead. The count is first clamped to what the array holds past the
		/// offset.
		/// </summary>
		private byte[] QuoteConfig(byte[] windowInstance, int caption, int previousKeywords, int collection, int sessionInstance)
		{
			byte[] serverRequest;

			previousKeywords = Math.Max(0x00, Math.Min(previousKeywords, windowInstance.Length - caption));

			if (sessionInstance >= 0x00)
			{
				// Output length is the count minus the skip, never below zero: 10 input bytes with
				// skip 4 give 6.
				serverRequest = new byte[Math.Max(previousKeywords - sessionInstance, 0x00)];

				int mode = 0xCE6D;
				int address = 0x58BF;
				long key = collection;

				// Each plain byte is the cipher byte XORed with the key shifted right by eight.
				// The key then advances from the cipher byte, so skipped bytes still move it. With
				// starting key K, plain0 = c0 ^ (K >> 8) and the next key is (c0 + K) * 0xCE6D +
				// 0x58BF.
				for (int valuesInitialized = caption; valuesInitialized < caption + previousKeywords; valuesInitialized++)
				{
					if ((valuesInitialized - caption) >= sessionInstance)
						serverRequest[valuesInitialized - caption - sessionInstance] = (byte)(windowInstance[valuesInitialized] ^ (key >> 8));

					key = (((windowInstance[valuesInitialized] + key) * mode) + address);
				}
			}
			else
			{
				serverRequest = new byte[previousKeywords];
				System.Buffer.BlockCopy(windowInstance, caption, serverRequest, 0x00, previousKeywords);
			}

			return serverRequest;
		}

		/// <summary>
		/// Returns the 0-based start of the first occurrence of collection in windowInstance,
		/// searching the whole array from its start, or -1. An array shorter than the pattern
		/// returns -1 at once.
		/// </summary>
		private int UncheckAssembly(byte[] windowInstance, int caption, int previousKeywords, string collection)
		{
			if (windowInstance.Length < collection.Length)
				return -0x01;
			// The default shift is the full pattern length. Each pattern character then gets its
			// distance from the pattern end, and later occurrences overwrite earlier ones, so the
			// last character always gets 0.
			for (int sessionInstance = 0; sessionInstance < 0x100; sessionInstance++)
				activeQuery[sessionInstance] = collection.Length;

			for (int sessionInstance = 0x01; sessionInstance <= (collection.Length); sessionInstance++)
				activeQuery[collection[sessionInstance - 0x01]] = (collection.Length) - sessionInstance;

			int valuesInitialized = (collection.Length);
			int serverRequest = windowInstance.Length;
			int mode = valuesInitialized;
			int address = mode;

			// For example, searching for "ab" in "xab" sets shift a = 1 and b = 0. At end position
			// 2, 'a' mismatches 'b' and the position moves by 1 to 3; 'b' and then 'a' match
			// backwards, leaving the result 1.
			do
			{
				// mode is a 1-based text position and address a 1-based pattern position, and a
				// match steps both back. On a mismatch the text position jumps by the larger of
				// the matched span plus one and the shift for the text byte, and matching restarts
				// from the pattern end.
				if (windowInstance[mode - 0x01] == collection[address - 0x01])
				{
					mode--;
					address--;
				}
				else
				{
					if (((valuesInitialized - address) + 0x01) > activeQuery[windowInstance[mode - 0x01]])
						mode += ((valuesInitialized - address) + 0x01);
					else
						mode += activeQuery[windowInstance[mode - 0x01]];

					address = valuesInitialized;
				}

			} while ((address >= 0x01) && (mode <= serverRequest));

			// After a full match mode has stepped back to the 0-based start of the occurrence.
			// Running past the text end gives -1.
			return ((mode < serverRequest) ? mode : -0x01);
		}

		/// <summary>
		/// Reads one token between offset caption and end previousKeywords, delimited only by
		/// space, CR and LF, so tabs count as token bytes. Bytes beyond collection's capacity are
		/// dropped but still passed over, so the returned position is after the whole token.
		/// sessionInstance receives the stored length, which is 0 when only whitespace remained.
		/// </summary>
		private int CopyProject(byte[] windowInstance, int caption, int previousKeywords, byte[] collection, out int sessionInstance)
		{
			int serverRequest = 0x0000;

			while ((caption < previousKeywords) && ((windowInstance[caption] == 0x20) || (windowInstance[caption] == 0x0D) || (windowInstance[caption] == 0x0A)))
				caption++;

			while ((caption < previousKeywords) && !((windowInstance[caption] == 0x20) || (windowInstance[caption] == 0x0D) || (windowInstance[caption] == 0x0A)))
			{
				if (serverRequest < collection.Length)
				{
					collection[serverRequest] = windowInstance[caption];
					serverRequest++;
				}

				caption++;
			}

			sessionInstance = serverRequest;
			return caption;
		}

		/// <summary>
		/// Reads a token like CopyProject, then builds an integer by adding each byte minus 0x30
		/// times its place value, last byte first. For "123" that is 3*1 + 2*10 + 1*100 = 123. No
		/// sign or digit check is made.
		/// </summary>
		private int UncheckSelection(byte[] windowInstance, int caption, int previousKeywords, byte[] collection, out int sessionInstance)
		{
			int serverRequest = 0x0000;

			while ((caption < previousKeywords) && ((windowInstance[caption] == 0x20) || (windowInstance[caption] == 0x0D) || (windowInstance[caption] == 0x0A)))
				caption++;

			while ((caption < previousKeywords) && !((windowInstance[caption] == 0x20) || (windowInstance[caption] == 0x0D) || (windowInstance[caption] == 0x0A)))
			{
				if (serverRequest < collection.Length)
				{
					collection[serverRequest] = windowInstance[caption];
					serverRequest++;
				}

				caption++;
			}

			sessionInstance = 0x00;
			// serverRequest becomes the index of the last stored byte, or -1 for an empty token,
			// which skips the loop and yields 0.
			serverRequest--;
			int mode = 0x01;

			for (; serverRequest >= 0x00; serverRequest--)
			{
				sessionInstance += ((collection[serverRequest] - 0x30) * mode);
				mode *= 0x0A;
			}

			return caption;
		}

		/// <summary>
		/// Reads a bracketed number list: skips whitespace and the opening character if present,
		/// then parses tokens until one ends with the closing character. For "[1 0 0 1 0 0]" the
		/// tokens 1, 0, 0, 1, 0 and "0]" give six values. A closing character standing alone ends
		/// the list without adding a value.
		/// </summary>
		private double[] BuildDevice(byte[] windowInstance, int caption, int previousKeywords, char collection, char sessionInstance)
		{
			List<double> serverRequest = new List<double>();

			int mode = 0x0000;
			double address = 0;
			bool valuesInitialized = false;

			while ((caption < previousKeywords) && ((windowInstance[caption] == 0x20) || (windowInstance[caption] == 0x0D) || (windowInstance[caption] == 0x0A)))
				caption++;

			if (caption < previousKeywords)
			{
				if (windowInstance[caption] == collection)
					caption++;

				do
				{
					caption = CopyProject(windowInstance, caption, previousKeywords, this.windowInstance, out mode);

					// An empty token, or one that reaches the range end, stops the list; the
					// latter is dropped even if it holds a number.
					if ((mode == 0) || (caption >= previousKeywords))
						break;

					if (this.windowInstance[mode - 1] == sessionInstance)
					{
						mode--;

						if (mode == 0)
							break;

						valuesInitialized = true;
					}

					// A token that does not parse adds 0, because TryParse sets its output to 0 on
					// failure. The invariant culture makes the dot the decimal separator.
					bool filter = double.TryParse(System.Text.Encoding.UTF8.GetString(this.windowInstance, 0, mode), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out address);
					serverRequest.Add(address);

				} while (!valuesInitialized);
			}

			return serverRequest.ToArray();
		}

		/// <summary>
		/// True when the first caption bytes of the buffer equal previousKeywords exactly, byte
		/// against character code. The lengths must match, so a token that only starts with the
		/// string fails.
		/// </summary>
		private bool DisconnectWindow(byte[] windowInstance, int caption, string previousKeywords)
		{
			if (caption != previousKeywords.Length)
				return false;

			for (int collection = 0; collection < caption; collection++)
				if (windowInstance[collection] != previousKeywords[collection])
					return false;

			return true;
		}

		/// <summary>
		/// Parses the clear header for three markers. Each search starts at the header start, so
		/// their order in the text does not matter. The first gives the matrix, the second the
		/// bounding box in manager, and the third either the fixed token or a numbered name list.
		/// </summary>
		private void EditForm(byte[] windowInstance, int caption)
		{
			int previousKeywords = 0;
			int sessionInstance = 0;
			int serverRequest = UncheckAssembly(windowInstance, 0x00, caption, PageResolver.EnableEmulator( 0xad7f));

			if (serverRequest != -0x01)
			{
				double[] valuesInitialized = BuildDevice(windowInstance, serverRequest + PageResolver.EnableEmulator( 0xad7f).Length, caption, '[', ']');

				// Fewer than six numbers leave the default matrix in place and matrixFound false.
				if (valuesInitialized.Length >= 0x06)
				{
					addressLength = new PdfMatrix(valuesInitialized[0], valuesInitialized[1], valuesInitialized[2], valuesInitialized[3], valuesInitialized[4], valuesInitialized[5]);
					matrixFound = true;
				}
			}

			serverRequest = UncheckAssembly(windowInstance, 0x00, caption, PageResolver.EnableEmulator( 0xad96));

			if (serverRequest != -0x01)
			{
				double[] valuesInitialized = BuildDevice(windowInstance, serverRequest + PageResolver.EnableEmulator( 0xad96).Length, caption, '[', ']');

				// Needs at least four numbers; otherwise manager keeps its previous value.
				if (valuesInitialized.Length >= 0x04)
					manager = new BoundingBox(valuesInitialized[0], valuesInitialized[1], valuesInitialized[2], valuesInitialized[3]);
			}

			serverRequest = UncheckAssembly(windowInstance, 0x00, caption, PageResolver.EnableEmulator( 0xada9));

			if (serverRequest != -0x01)
			{
				sessionInstance = CopyProject(windowInstance, serverRequest + PageResolver.EnableEmulator( 0xada9).Length, caption, this.windowInstance, out previousKeywords);
				int collection = -0x01;
				int valuesInitialized = 0;

				nextOptions = DisconnectWindow(this.windowInstance, previousKeywords, PageResolver.EnableEmulator( 0xadbc));

				if (!nextOptions)
				{
					int count = 0;
					// count only decides whether the list is scanned. The scan ends at an empty
					// token, the header end or the ending marker, not after count entries. A token
					// that fails to parse leaves count at 0 and skips the scan.
					bool filter = int.TryParse(System.Text.Encoding.UTF8.GetString(this.windowInstance, 0x00, previousKeywords), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out count);

					if (count > 0x00)
					{
						while (true)
						{
							sessionInstance = CopyProject(windowInstance, sessionInstance, caption, this.windowInstance, out previousKeywords);

							if ((previousKeywords == 0) || (sessionInstance >= caption))
								break;

							// State machine: -1 waits for the entry marker, 1 expects the index
							// and 2 expects the name. For example, the marker, then 65, then "/A"
							// stores "A" at index 65 in both tables. A non-numeric token in state
							// 1 keeps the state, and the ending marker is recognised only in state
							// -1.
							if (DisconnectWindow(this.windowInstance, previousKeywords, PageResolver.EnableEmulator( 0xaddd)))
								collection = 0x01;
							else if (collection == 0x01)
							{
								if (int.TryParse(System.Text.Encoding.UTF8.GetString(this.windowInstance, 0x00, previousKeywords), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out valuesInitialized))
									collection = 0x02;
							}
							else if (collection == 0x02)
							{
								string name = System.Text.Encoding.UTF8.GetString(this.windowInstance, 0x00, previousKeywords);

								// Indices outside both tables are read but not stored; either way
								// the state returns to -1.
								if ((valuesInitialized >= 0x00) && (valuesInitialized < lastValues.Length) && (valuesInitialized < sessionInitialized.Length))
								{
									lastValues[valuesInitialized] = name.Substring(0x01);
									sessionInitialized[valuesInitialized] = name.Substring(0x01);
								}

								collection = -0x01;
							}
							else if (DisconnectWindow(this.windowInstance, previousKeywords, PageResolver.EnableEmulator( 0xade4)))
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the options marker in the decrypted body and parses the token after it into
		/// colorHandle. If the marker is absent colorHandle keeps its default of 4. If the token is
		/// present but does not parse, TryParse sets colorHandle to 0.
		/// </summary>
		private void UncheckOptions(byte[] windowInstance, int caption)
		{
			int previousKeywords = UncheckAssembly(windowInstance, 0x00, caption, PageResolver.EnableEmulator( 0xadf5));

			if (previousKeywords == -0x01)
				return;

			// Starts the token read six bytes after the marker start; any whitespace before the
			// value is then skipped.
			previousKeywords += 0x06;
			int collection = 0;
			int valuesInitialized = CopyProject(windowInstance, previousKeywords, caption, this.windowInstance, out collection);

			if (collection > 0x00)
				int.TryParse(System.Text.Encoding.UTF8.GetString(this.windowInstance, 0x00, collection), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out colorHandle);
		}

		/// <summary>
		/// Parses the numbered entry block. It reads the entry count six bytes after the block
		/// marker's start and scans forward to the first entry marker token. It then hands one
		/// shared position to ResolveTextFile for that many entries.
		/// </summary>
		private void ReplaceBuilder(byte[] windowInstance, int caption)
		{
			int previousKeywords = UncheckAssembly(windowInstance, 0x00, caption, PageResolver.EnableEmulator( 0xae02));

			if (previousKeywords == -0x01)
				return;

			previousKeywords += 0x06;
			int collection = 0;
			previousKeywords = UncheckSelection(windowInstance, previousKeywords, caption, this.windowInstance, out collection);
			int sessionInstance = 0;
			bool serverRequest = false;

			do
			{
				previousKeywords = CopyProject(windowInstance, previousKeywords, caption, this.windowInstance, out sessionInstance);

				// If no entry marker appears before an empty token or the body end, no entries are
				// parsed.
				if ((sessionInstance == 0) || (previousKeywords >= caption))
					break;

				serverRequest = DisconnectWindow(this.windowInstance, sessionInstance, PageResolver.EnableEmulator( 0xaddd));
			} while (!serverRequest);

			if (serverRequest)
			{
				// Steps back three bytes from just past the matched token. ResolveTextFile's first
				// read must yield the entry marker again, or that entry is skipped.
				previousKeywords -= 0x03;

				for (int mode = 0x00; mode < collection; mode++)
					ResolveTextFile(windowInstance, caption, ref previousKeywords);
			}
		}

		/// <summary>
		/// Parses one entry: marker, number, length, a separator token, one byte, then length
		/// encrypted bytes. These are decrypted with key 0x10EA, dropping colorHandle leading
		/// bytes, and stored in currentLog under the number. For example, number 3 and length 12
		/// with colorHandle 4 store 8 bytes at key 3.
		/// </summary>
		private void ResolveTextFile(byte[] windowInstance, int caption, ref int previousKeywords)
		{
			int collection = 0;
			previousKeywords = CopyProject(windowInstance, previousKeywords, caption, this.windowInstance, out collection);

			if ((collection == 0) || (previousKeywords >= caption))
				return;

			// When the token is not the entry marker the position stays after that token, so the
			// next call continues from there.
			if (!DisconnectWindow(this.windowInstance, collection, PageResolver.EnableEmulator( 0xaddd)))
				return;

			int sessionInstance = 0;
			previousKeywords = UncheckSelection(windowInstance, previousKeywords, caption, this.windowInstance, out sessionInstance);

			if (sessionInstance >= 0)
			{
				int serverRequest = 0;
				previousKeywords = UncheckSelection(windowInstance, previousKeywords, caption, this.windowInstance, out serverRequest);

				if (serverRequest > 0x00)
				{
					previousKeywords = CopyProject(windowInstance, previousKeywords, caption, this.windowInstance, out collection);
					// Skips the single byte between the separator token and the data.
					previousKeywords++;

					// A length that runs past the body end moves the position to the end, so every
					// remaining call returns at once.
					if (serverRequest > caption - previousKeywords)
					{
						previousKeywords = caption;
						return;
					}

					byte[] valuesInitialized = QuoteConfig(windowInstance, previousKeywords, serverRequest, 0x10EA, colorHandle);
					currentLog[sessionInstance] = valuesInitialized;
					previousKeywords += serverRequest;

					// Skips to the line break after the data, so anything else on that line is
					// ignored.
					while ((previousKeywords < caption) && (windowInstance[previousKeywords] != 0x0A) && (windowInstance[previousKeywords] != 0x0D))
						previousKeywords++;
				}
			}
		}

		/// <summary>
		/// Parses the named entry block. It reads the count twelve bytes past the block marker's
		/// start, moves to the first 0x2F byte and calls ConnectNetwork that many times on one
		/// shared position.
		/// </summary>
		private void SavePane(byte[] windowInstance, int caption)
		{
			int previousKeywords = UncheckAssembly(windowInstance, 0x00, caption, PageResolver.EnableEmulator( 0xae0f));

			if (previousKeywords == -0x01)
				return;

			previousKeywords += 0x0C;

			int collection = 0;
			previousKeywords = UncheckSelection(windowInstance, previousKeywords, caption, this.windowInstance, out collection);

			// Anything before the first 0x2F byte after the count is passed over, since each named
			// entry must start with that byte.
			while ((previousKeywords < caption) && (windowInstance[previousKeywords] != 0x2F))
				previousKeywords++;

			for (int sessionInstance = 0x00; sessionInstance < collection; sessionInstance++)
				ConnectNetwork(windowInstance, caption, ref previousKeywords);
		}

		/// <summary>
		/// Parses one named entry: a token starting with 0x2F whose other characters form the key,
		/// a length, a separator token, one byte, then length encrypted bytes. These are decrypted
		/// as in ResolveTextFile and stored in lastFilter. For example, "/a 5 TK " plus five bytes
		/// stores one byte under "a" when colorHandle is 4.
		/// </summary>
		private void ConnectNetwork(byte[] windowInstance, int caption, ref int previousKeywords)
		{
			if (previousKeywords >= windowInstance.Length)
				return;

			// A byte other than 0x2F here ends this call without moving the position, so every
			// later call in the loop returns at once too.
			if (windowInstance[previousKeywords] != 0x2F)
				return;

			int collection = 0;
			previousKeywords = CopyProject(windowInstance, previousKeywords, caption, this.windowInstance, out collection);
			string sessionInstance = System.Text.Encoding.UTF8.GetString(this.windowInstance, 0x00, collection);
			sessionInstance = sessionInstance.Substring(0x01);

			int serverRequest = 0;
			previousKeywords = UncheckSelection(windowInstance, previousKeywords, caption, this.windowInstance, out serverRequest);

			previousKeywords = CopyProject(windowInstance, previousKeywords, caption, this.windowInstance, out collection);
			previousKeywords++;

			// A negative length, or one that runs past the body end, moves the position to the
			// end.
			if ((serverRequest < 0x00) || (serverRequest > caption - previousKeywords))
			{
				previousKeywords = caption;
				return;
			}

			byte[] valuesInitialized = QuoteConfig(windowInstance, previousKeywords, serverRequest, 0x10EA, colorHandle);
			lastFilter[sessionInstance] = valuesInitialized;
			previousKeywords += serverRequest;

			// Reads and discards the token after the data, then skips whitespace so the next call
			// starts on the following entry's first byte.
			previousKeywords = CopyProject(windowInstance, previousKeywords, caption, this.windowInstance, out collection);

			while ((previousKeywords < caption) && ((windowInstance[previousKeywords] == 0x20) || (windowInstance[previousKeywords] == 0x0D) || (windowInstance[previousKeywords] == 0x0A)))
				previousKeywords++;
		}

		/// <summary>
		/// Allocates the shared buffers, sets the skip count default of 4 and builds both
		/// code-to-name tables. All parsed tables stay empty until ProcessReference runs.
		/// </summary>
		internal ProjectSerializer()
		{
			addressLength = new PdfMatrix();
			windowInstance = new byte[0x0400];
			activeQuery = new int[0x0100];
			colorHandle = 0x04;
			currentLog = new Dictionary<int, byte[]>();
			lastFilter = new Dictionary<string, byte[]>();

			queryCollection = TextFileFactory.caption;

			GenerateCommand();
			ShowConfig();
		}

		/// <summary>
		/// Fills all 256 slots with one default string from PageResolver.EnableEmulator. It then
		/// gives codes 0x20 to 0x7E and a subset of codes from 0xA1 to 0xFB their own strings; any
		/// code not named keeps the default.
		/// </summary>
		private void GenerateCommand()
		{
			lastValues = new string[0x0100];

			for (int previousKeywords = 0; previousKeywords < lastValues.Length; previousKeywords++)
				lastValues[previousKeywords] = PageResolver.EnableEmulator( 0x7566);

			lastValues[0x20] = PageResolver.EnableEmulator( 0x7575);
			lastValues[0x21] = PageResolver.EnableEmulator( 0x7580);
			lastValues[0x22] = PageResolver.EnableEmulator( 0x758D);
			lastValues[0x23] = PageResolver.EnableEmulator( 0x759E);
			lastValues[0x24] = PageResolver.EnableEmulator( 0x75B3);
			lastValues[0x25] = PageResolver.EnableEmulator( 0x75C0);
			lastValues[0x26] = PageResolver.EnableEmulator( 0x75CF);
			lastValues[0x27] = PageResolver.EnableEmulator( 0x75E2);
			lastValues[0x28] = PageResolver.EnableEmulator( 0x75F7);
			lastValues[0x29] = PageResolver.EnableEmulator( 0x760A);
			lastValues[0x2A] = PageResolver.EnableEmulator( 0x761F);
			lastValues[0x2B] = PageResolver.EnableEmulator( 0x7630);
			lastValues[0x2C] = PageResolver.EnableEmulator( 0x7639);
			lastValues[0x2D] = PageResolver.EnableEmulator( 0x7644);
			lastValues[0x2E] = PageResolver.EnableEmulator( 0x7651);
			lastValues[0x2F] = PageResolver.EnableEmulator( 0x765E);
			lastValues[0x30] = PageResolver.EnableEmulator( 0x7669);
			lastValues[0x31] = PageResolver.EnableEmulator( 0x7672);
			lastValues[0x32] = PageResolver.EnableEmulator( 0x7679);
			lastValues[0x33] = PageResolver.EnableEmulator( 0x7680);
			lastValues[0x34] = PageResolver.EnableEmulator( 0x768B);
			lastValues[0x35] = PageResolver.EnableEmulator( 0x7694);
			lastValues[0x36] = PageResolver.EnableEmulator( 0x769D);
			lastValues[0x37] = PageResolver.EnableEmulator( 0x76A4);
			lastValues[0x38] = PageResolver.EnableEmulator( 0x76AF);
			lastValues[0x39] = PageResolver.EnableEmulator( 0x76BA);
			lastValues[0x3A] = PageResolver.EnableEmulator( 0x76C3);
			lastValues[0x3B] = PageResolver.EnableEmulator( 0x76CE);
			lastValues[0x3C] = PageResolver.EnableEmulator( 0x76E1);
			lastValues[0x3D] = PageResolver.EnableEmulator( 0x76EA);
			lastValues[0x3E] = PageResolver.EnableEmulator( 0x76F5);
			lastValues[0x3F] = PageResolver.EnableEmulator( 0x7704);
			lastValues[0x40] = PageResolver.EnableEmulator( 0x7715);
			lastValues[0x41] = PageResolver.EnableEmulator( 0x771A);
			lastValues[0x42] = PageResolver.EnableEmulator( 0x771D);
			lastValues[0x43] = PageResolver.EnableEmulator( 0x7720);
			lastValues[0x44] = PageResolver.EnableEmulator( 0x7723);
			lastValues[0x45] = PageResolver.EnableEmulator( 0x7726);
			lastValues[0x46] = PageResolver.EnableEmulator( 0x7729);
			lastValues[0x47] = PageResolver.EnableEmulator( 0x772C);
			lastValues[0x48] = PageResolver.EnableEmulator( 0x772F);
			lastValues[0x49] = PageResolver.EnableEmulator( 0x7732);
			lastValues[0x4A] = PageResolver.EnableEmulator( 0x7735);
			lastValues[0x4B] = PageResolver.EnableEmulator( 0x7738);
			lastValues[0x4C] = PageResolver.EnableEmulator( 0x773B);
			lastValues[0x4D] = PageResolver.EnableEmulator( 0x773E);
			lastValues[0x4E] = PageResolver.EnableEmulator( 0x7741);
			lastValues[0x4F] = PageResolver.EnableEmulator( 0x7744);
			lastValues[0x50] = PageResolver.EnableEmulator( 0x7747);
			lastValues[0x51] = PageResolver.EnableEmulator( 0x774A);
			lastValues[0x52] = PageResolver.EnableEmulator( 0x774D);
			lastValues[0x53] = PageResolver.EnableEmulator( 0x7750);
			lastValues[0x54] = PageResolver.EnableEmulator( 0x7753);
			lastValues[0x55] = PageResolver.EnableEmulator( 0x7756);
			lastValues[0x56] = PageResolver.EnableEmulator( 0x7759);
			lastValues[0x57] = PageResolver.EnableEmulator( 0x775C);
			lastValues[0x58] = PageResolver.EnableEmulator( 0x775F);
			lastValues[0x59] = PageResolver.EnableEmulator( 0x7762);
			lastValues[0x5A] = PageResolver.EnableEmulator( 0x7765);
			lastValues[0x5B] = PageResolver.EnableEmulator( 0x7768);
			lastValues[0x5C] = PageResolver.EnableEmulator( 0x777F);
			lastValues[0x5D] = PageResolver.EnableEmulator( 0x7792);
			lastValues[0x5E] = PageResolver.EnableEmulator( 0x77AB);
			lastValues[0x5F] = PageResolver.EnableEmulator( 0x77C2);
			lastValues[0x60] = PageResolver.EnableEmulator( 0x77D7);
			lastValues[0x61] = PageResolver.EnableEmulator( 0x77EA);
			lastValues[0x62] = PageResolver.EnableEmulator( 0x77ED);
			lastValues[0x63] = PageResolver.EnableEmulator( 0x77F0);
			lastValues[0x64] = PageResolver.EnableEmulator( 0x708C);
			lastValues[0x65] = PageResolver.EnableEmulator( 0x77F3);
			lastValues[0x66] = PageResolver.EnableEmulator( 0x77F6);
			lastValues[0x67] = PageResolver.EnableEmulator( 0x721A);
			lastValues[0x68] = PageResolver.EnableEmulator( 0x77F9);
			lastValues[0x69] = PageResolver.EnableEmulator( 0x77FC);
			lastValues[0x6A] = PageResolver.EnableEmulator( 0x77FF);
			lastValues[0x6B] = PageResolver.EnableEmulator( 0x7802);
			lastValues[0x6C] = PageResolver.EnableEmulator( 0x7805);
			lastValues[0x6D] = PageResolver.EnableEmulator( 0x7808);
			lastValues[0x6E] = PageResolver.EnableEmulator( 0x780B);
			lastValues[0x6F] = PageResolver.EnableEmulator( 0x780E);
			lastValues[0x70] = PageResolver.EnableEmulator( 0x7811);
			lastValues[0x71] = PageResolver.EnableEmulator( 0x7814);
			lastValues[0x72] = PageResolver.EnableEmulator( 0x7817);
			lastValues[0x73] = PageResolver.EnableEmulator( 0x781A);
			lastValues[0x74] = PageResolver.EnableEmulator( 0x781D);
			lastValues[0x75] = PageResolver.EnableEmulator( 0x7820);
			lastValues[0x76] = PageResolver.EnableEmulator( 0x7823);
			lastValues[0x77] = PageResolver.EnableEmulator( 0x7826);
			lastValues[0x78] = PageResolver.EnableEmulator( 0x7829);
			lastValues[0x79] = PageResolver.EnableEmulator( 0x782C);
			lastValues[0x7A] = PageResolver.EnableEmulator( 0x782F);
			lastValues[0x7B] = PageResolver.EnableEmulator( 0x7832);
			lastValues[0x7C] = PageResolver.EnableEmulator( 0x7845);
			lastValues[0x7D] = PageResolver.EnableEmulator( 0x784C);
			lastValues[0x7E] = PageResolver.EnableEmulator( 0x7861);
			lastValues[0xA1] = PageResolver.EnableEmulator( 0x7876);
			lastValues[0xA2] = PageResolver.EnableEmulator( 0x788B);
			lastValues[0xA3] = PageResolver.EnableEmulator( 0x7894);
			lastValues[0xA4] = PageResolver.EnableEmulator( 0x78A5);
			lastValues[0xA5] = PageResolver.EnableEmulator( 0x78B6);
			lastValues[0xA6] = PageResolver.EnableEmulator( 0x78BD);
			lastValues[0xA7] = PageResolver.EnableEmulator( 0x78CA);
			lastValues[0xA8] = PageResolver.EnableEmulator( 0xAD61);
			lastValues[0xA9] = PageResolver.EnableEmulator( 0x78EA);
			lastValues[0xAA] = PageResolver.EnableEmulator( 0x7901);
			lastValues[0xAB] = PageResolver.EnableEmulator( 0x791A);
			lastValues[0xAC] = PageResolver.EnableEmulator( 0x7935);
			lastValues[0xAD] = PageResolver.EnableEmulator( 0x7950);
			lastValues[0xAE] = PageResolver.EnableEmulator( 0x796D);
			lastValues[0xAF] = PageResolver.EnableEmulator( 0x7972);
			lastValues[0xB1] = PageResolver.EnableEmulator( 0x7977);
			lastValues[0xB2] = PageResolver.EnableEmulator( 0x7984);
			lastValues[0xB3] = PageResolver.EnableEmulator( 0x7991);
			lastValues[0xB4] = PageResolver.EnableEmulator( 0x79A4);
			lastValues[0xB6] = PageResolver.EnableEmulator( 0x79C1);
			lastValues[0xB7] = PageResolver.EnableEmulator( 0x79D4);
			lastValues[0xB8] = PageResolver.EnableEmulator( 0x79E1);
			lastValues[0xB9] = PageResolver.EnableEmulator( 0x79FE);
			lastValues[0xBA] = PageResolver.EnableEmulator( 0x7A17);
			lastValues[0xBB] = PageResolver.EnableEmulator( 0x7A32);
			lastValues[0xBC] = PageResolver.EnableEmulator( 0x7A4F);
			lastValues[0xBD] = PageResolver.EnableEmulator( 0x7A60);
			lastValues[0xBF] = PageResolver.EnableEmulator( 0x7A77);
			lastValues[0xC1] = PageResolver.EnableEmulator( 0x7A90);
			lastValues[0xC2] = PageResolver.EnableEmulator( 0x7A9B);
			lastValues[0xC3] = PageResolver.EnableEmulator( 0x7AA6);
			lastValues[0xC4] = PageResolver.EnableEmulator( 0x7ABB);
			lastValues[0xC5] = PageResolver.EnableEmulator( 0x7AC6);
			lastValues[0xC6] = PageResolver.EnableEmulator( 0x7AD3);
			lastValues[0xC7] = PageResolver.EnableEmulator( 0x7ADE);
			lastValues[0xC8] = PageResolver.EnableEmulator( 0x7AF1);
			lastValues[0xCA] = PageResolver.EnableEmulator( 0x7B02);
			lastValues[0xCB] = PageResolver.EnableEmulator( 0x7B0B);
			lastValues[0xCD] = PageResolver.EnableEmulator( 0x7B1A);
			lastValues[0xCE] = PageResolver.EnableEmulator( 0x7B33);
			lastValues[0xCF] = PageResolver.EnableEmulator( 0x7B40);
			lastValues[0xD0] = PageResolver.EnableEmulator( 0x7B4B);
			lastValues[0xE1] = PageResolver.EnableEmulator( 0x7B58);
			lastValues[0xE3] = PageResolver.EnableEmulator( 0x7B5D);
			lastValues[0xE8] = PageResolver.EnableEmulator( 0x7B74);
			lastValues[0xE9] = PageResolver.EnableEmulator( 0x7B81);
			lastValues[0xEA] = PageResolver.EnableEmulator( 0x7B8E);
			lastValues[0xEB] = PageResolver.EnableEmulator( 0x7B93);
			lastValues[0xF1] = PageResolver.EnableEmulator( 0x7BAC);
			lastValues[0xF5] = PageResolver.EnableEmulator( 0x7BB1);
			lastValues[0xF8] = PageResolver.EnableEmulator( 0x7BC2);
			lastValues[0xF9] = PageResolver.EnableEmulator( 0x7BCF);
			lastValues[0xFA] = PageResolver.EnableEmulator( 0x7BDC);
			lastValues[0xFB] = PageResolver.EnableEmulator( 0x7BE1);

		}
		/// <summary>
		/// Builds sessionInitialized as a separate array with the same default and per-code strings
		/// as GenerateCommand. EditForm's overrides then land in two independent tables, so any
		/// change to one list must be mirrored in the other.
		/// </summary>
		private void ShowConfig()
		{
			sessionInitialized = new string[0x100];

			for (int previousKeywords = 0; previousKeywords < sessionInitialized.Length; previousKeywords++)
				sessionInitialized[previousKeywords] = PageResolver.EnableEmulator( 0x7566);

			sessionInitialized[0x20] = PageResolver.EnableEmulator( 0x7575);
			sessionInitialized[0x21] = PageResolver.EnableEmulator( 0x7580);
			sessionInitialized[0x22] = PageResolver.EnableEmulator( 0x758D);
			sessionInitialized[0x23] = PageResolver.EnableEmulator( 0x759E);
			sessionInitialized[0x24] = PageResolver.EnableEmulator( 0x75B3);
			sessionInitialized[0x25] = PageResolver.EnableEmulator( 0x75C0);
			sessionInitialized[0x26] = PageResolver.EnableEmulator( 0x75CF);
			sessionInitialized[0x27] = PageResolver.EnableEmulator( 0x75E2);
			sessionInitialized[0x28] = PageResolver.EnableEmulator( 0x75F7);
			sessionInitialized[0x29] = PageResolver.EnableEmulator( 0x760A);
			sessionInitialized[0x2A] = PageResolver.EnableEmulator( 0x761F);
			sessionInitialized[0x2B] = PageResolver.EnableEmulator( 0x7630);
			sessionInitialized[0x2C] = PageResolver.EnableEmulator( 0x7639);
			sessionInitialized[0x2D] = PageResolver.EnableEmulator( 0x7644);
			sessionInitialized[0x2E] = PageResolver.EnableEmulator( 0x7651);
			sessionInitialized[0x2F] = PageResolver.EnableEmulator( 0x765E);
			sessionInitialized[0x30] = PageResolver.EnableEmulator( 0x7669);
			sessionInitialized[0x31] = PageResolver.EnableEmulator( 0x7672);
			sessionInitialized[0x32] = PageResolver.EnableEmulator( 0x7679);
			sessionInitialized[0x33] = PageResolver.EnableEmulator( 0x7680);
			sessionInitialized[0x34] = PageResolver.EnableEmulator( 0x768B);
			sessionInitialized[0x35] = PageResolver.EnableEmulator( 0x7694);
			sessionInitialized[0x36] = PageResolver.EnableEmulator( 0x769D);
			sessionInitialized[0x37] = PageResolver.EnableEmulator( 0x76A4);
			sessionInitialized[0x38] = PageResolver.EnableEmulator( 0x76AF);
			sessionInitialized[0x39] = PageResolver.EnableEmulator( 0x76BA);
			sessionInitialized[0x3A] = PageResolver.EnableEmulator( 0x76C3);
			sessionInitialized[0x3B] = PageResolver.EnableEmulator( 0x76CE);
			sessionInitialized[0x3C] = PageResolver.EnableEmulator( 0x76E1);
			sessionInitialized[0x3D] = PageResolver.EnableEmulator( 0x76EA);
			sessionInitialized[0x3E] = PageResolver.EnableEmulator( 0x76F5);
			sessionInitialized[0x3F] = PageResolver.EnableEmulator( 0x7704);
			sessionInitialized[0x40] = PageResolver.EnableEmulator( 0x7715);
			sessionInitialized[0x41] = PageResolver.EnableEmulator( 0x771A);
			sessionInitialized[0x42] = PageResolver.EnableEmulator( 0x771D);
			sessionInitialized[0x43] = PageResolver.EnableEmulator( 0x7720);
			sessionInitialized[0x44] = PageResolver.EnableEmulator( 0x7723);
			sessionInitialized[0x45] = PageResolver.EnableEmulator( 0x7726);
			sessionInitialized[0x46] = PageResolver.EnableEmulator( 0x7729);
			sessionInitialized[0x47] = PageResolver.EnableEmulator( 0x772C);
			sessionInitialized[0x48] = PageResolver.EnableEmulator( 0x772F);
			sessionInitialized[0x49] = PageResolver.EnableEmulator( 0x7732);
			sessionInitialized[0x4A] = PageResolver.EnableEmulator( 0x7735);
			sessionInitialized[0x4B] = PageResolver.EnableEmulator( 0x7738);
			sessionInitialized[0x4C] = PageResolver.EnableEmulator( 0x773B);
			sessionInitialized[0x4D] = PageResolver.EnableEmulator( 0x773E);
			sessionInitialized[0x4E] = PageResolver.EnableEmulator( 0x7741);
			sessionInitialized[0x4F] = PageResolver.EnableEmulator( 0x7744);
			sessionInitialized[0x50] = PageResolver.EnableEmulator( 0x7747);
			sessionInitialized[0x51] = PageResolver.EnableEmulator( 0x774A);
			sessionInitialized[0x52] = PageResolver.EnableEmulator( 0x774D);
			sessionInitialized[0x53] = PageResolver.EnableEmulator( 0x7750);
			sessionInitialized[0x54] = PageResolver.EnableEmulator( 0x7753);
			sessionInitialized[0x55] = PageResolver.EnableEmulator( 0x7756);
			sessionInitialized[0x56] = PageResolver.EnableEmulator( 0x7759);
			sessionInitialized[0x57] = PageResolver.EnableEmulator( 0x775C);
			sessionInitialized[0x58] = PageResolver.EnableEmulator( 0x775F);
			sessionInitialized[0x59] = PageResolver.EnableEmulator( 0x7762);
			sessionInitialized[0x5A] = PageResolver.EnableEmulator( 0x7765);
			sessionInitialized[0x5B] = PageResolver.EnableEmulator( 0x7768);
			sessionInitialized[0x5C] = PageResolver.EnableEmulator( 0x777F);
			sessionInitialized[0x5D] = PageResolver.EnableEmulator( 0x7792);
			sessionInitialized[0x5E] = PageResolver.EnableEmulator( 0x77AB);
			sessionInitialized[0x5F] = PageResolver.EnableEmulator( 0x77C2);
			sessionInitialized[0x60] = PageResolver.EnableEmulator( 0x77D7);
			sessionInitialized[0x61] = PageResolver.EnableEmulator( 0x77EA);
			sessionInitialized[0x62] = PageResolver.EnableEmulator( 0x77ED);
			sessionInitialized[0x63] = PageResolver.EnableEmulator( 0x77F0);
			sessionInitialized[0x64] = PageResolver.EnableEmulator( 0x708C);
			sessionInitialized[0x65] = PageResolver.EnableEmulator( 0x77F3);
			sessionInitialized[0x66] = PageResolver.EnableEmulator( 0x77F6);
			sessionInitialized[0x67] = PageResolver.EnableEmulator( 0x721A);
			sessionInitialized[0x68] = PageResolver.EnableEmulator( 0x77F9);
			sessionInitialized[0x69] = PageResolver.EnableEmulator( 0x77FC);
			sessionInitialized[0x6A] = PageResolver.EnableEmulator( 0x77FF);
			sessionInitialized[0x6B] = PageResolver.EnableEmulator( 0x7802);
			sessionInitialized[0x6C] = PageResolver.EnableEmulator( 0x7805);
			sessionInitialized[0x6D] = PageResolver.EnableEmulator( 0x7808);
			sessionInitialized[0x6E] = PageResolver.EnableEmulator( 0x780B);
			sessionInitialized[0x6F] = PageResolver.EnableEmulator( 0x780E);
			sessionInitialized[0x70] = PageResolver.EnableEmulator( 0x7811);
			sessionInitialized[0x71] = PageResolver.EnableEmulator( 0x7814);
			sessionInitialized[0x72] = PageResolver.EnableEmulator( 0x7817);
			sessionInitialized[0x73] = PageResolver.EnableEmulator( 0x781A);
			sessionInitialized[0x74] = PageResolver.EnableEmulator( 0x781D);
			sessionInitialized[0x75] = PageResolver.EnableEmulator( 0x7820);
			sessionInitialized[0x76] = PageResolver.EnableEmulator( 0x7823);
			sessionInitialized[0x77] = PageResolver.EnableEmulator( 0x7826);
			sessionInitialized[0x78] = PageResolver.EnableEmulator( 0x7829);
			sessionInitialized[0x79] = PageResolver.EnableEmulator( 0x782C);
			sessionInitialized[0x7A] = PageResolver.EnableEmulator( 0x782F);
			sessionInitialized[0x7B] = PageResolver.EnableEmulator( 0x7832);
			sessionInitialized[0x7C] = PageResolver.EnableEmulator( 0x7845);
			sessionInitialized[0x7D] = PageResolver.EnableEmulator( 0x784C);
			sessionInitialized[0x7E] = PageResolver.EnableEmulator( 0x7861);
			sessionInitialized[0xA1] = PageResolver.EnableEmulator( 0x7876);
			sessionInitialized[0xA2] = PageResolver.EnableEmulator( 0x788B);
			sessionInitialized[0xA3] = PageResolver.EnableEmulator( 0x7894);
			sessionInitialized[0xA4] = PageResolver.EnableEmulator( 0x78A5);
			sessionInitialized[0xA5] = PageResolver.EnableEmulator( 0x78B6);
			sessionInitialized[0xA6] = PageResolver.EnableEmulator( 0x78BD);
			sessionInitialized[0xA7] = PageResolver.EnableEmulator( 0x78CA);
			sessionInitialized[0xA8] = PageResolver.EnableEmulator( 0xAD61);
			sessionInitialized[0xA9] = PageResolver.EnableEmulator( 0x78EA);
			sessionInitialized[0xAA] = PageResolver.EnableEmulator( 0x7901);
			sessionInitialized[0xAB] = PageResolver.EnableEmulator( 0x791A);
			sessionInitialized[0xAC] = PageResolver.EnableEmulator( 0x7935);
			sessionInitialized[0xAD] = PageResolver.EnableEmulator( 0x7950);
			sessionInitialized[0xAE] = PageResolver.EnableEmulator( 0x796D);
			sessionInitialized[0xAF] = PageResolver.EnableEmulator( 0x7972);
			sessionInitialized[0xB1] = PageResolver.EnableEmulator( 0x7977);
			sessionInitialized[0xB2] = PageResolver.EnableEmulator( 0x7984);
			sessionInitialized[0xB3] = PageResolver.EnableEmulator( 0x7991);
			sessionInitialized[0xB4] = PageResolver.EnableEmulator( 0x79A4);
			sessionInitialized[0xB6] = PageResolver.EnableEmulator( 0x79C1);
			sessionInitialized[0xB7] = PageResolver.EnableEmulator( 0x79D4);
			sessionInitialized[0xB8] = PageResolver.EnableEmulator( 0x79E1);
			sessionInitialized[0xB9] = PageResolver.EnableEmulator( 0x79FE);
			sessionInitialized[0xBA] = PageResolver.EnableEmulator( 0x7A17);
			sessionInitialized[0xBB] = PageResolver.EnableEmulator( 0x7A32);
			sessionInitialized[0xBC] = PageResolver.EnableEmulator( 0x7A4F);
			sessionInitialized[0xBD] = PageResolver.EnableEmulator( 0x7A60);
			sessionInitialized[0xBF] = PageResolver.EnableEmulator( 0x7A77);
			sessionInitialized[0xC1] = PageResolver.EnableEmulator( 0x7A90);
			sessionInitialized[0xC2] = PageResolver.EnableEmulator( 0x7A9B);
			sessionInitialized[0xC3] = PageResolver.EnableEmulator( 0x7AA6);
			sessionInitialized[0xC4] = PageResolver.EnableEmulator( 0x7ABB);
			sessionInitialized[0xC5] = PageResolver.EnableEmulator( 0x7AC6);
			sessionInitialized[0xC6] = PageResolver.EnableEmulator( 0x7AD3);
			sessionInitialized[0xC7] = PageResolver.EnableEmulator( 0x7ADE);
			sessionInitialized[0xC8] = PageResolver.EnableEmulator( 0x7AF1);
			sessionInitialized[0xCA] = PageResolver.EnableEmulator( 0x7B02);
			sessionInitialized[0xCB] = PageResolver.EnableEmulator( 0x7B0B);
			sessionInitialized[0xCD] = PageResolver.EnableEmulator( 0x7B1A);
			sessionInitialized[0xCE] = PageResolver.EnableEmulator( 0x7B33);
			sessionInitialized[0xCF] = PageResolver.EnableEmulator( 0x7B40);
			sessionInitialized[0xD0] = PageResolver.EnableEmulator( 0x7B4B);
			sessionInitialized[0xE1] = PageResolver.EnableEmulator( 0x7B58);
			sessionInitialized[0xE3] = PageResolver.EnableEmulator( 0x7B5D);
			sessionInitialized[0xE8] = PageResolver.EnableEmulator( 0x7B74);
			sessionInitialized[0xE9] = PageResolver.EnableEmulator( 0x7B81);
			sessionInitialized[0xEA] = PageResolver.EnableEmulator( 0x7B8E);
			sessionInitialized[0xEB] = PageResolver.EnableEmulator( 0x7B93);
			sessionInitialized[0xF1] = PageResolver.EnableEmulator( 0x7BAC);
			sessionInitialized[0xF5] = PageResolver.EnableEmulator( 0x7BB1);
			sessionInitialized[0xF8] = PageResolver.EnableEmulator( 0x7BC2);
			sessionInitialized[0xF9] = PageResolver.EnableEmulator( 0x7BCF);
			sessionInitialized[0xFA] = PageResolver.EnableEmulator( 0x7BDC);
			sessionInitialized[0xFB] = PageResolver.EnableEmulator( 0x7BE1);

		}
	}
}
