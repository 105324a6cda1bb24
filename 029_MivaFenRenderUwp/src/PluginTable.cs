/*
 * Builds and queries PDF CMap tables that map character codes to CIDs. A table is filled by
 * parsing a CMap stream (OpenResource), by CheckIcon for the identity map, or by LoadActivity for
 * a predefined name. Codespace bounds go to one list, and code mappings are added as ranges
 * through SaveConnection. SelectSymbol must run once all ranges are added, because it sorts and
 * merges them and ShowWindow and AttachNode binary-search that order. When text is drawn,
 * RemoveSymbol splits the input bytes into codes by the codespace list, and ShowWindow or
 * AttachNode turns each code into one CID or a sequence, falling back to the chained table when no
 * range matches.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Uwp
{
	// Summary:
	//     Supports CMaps as specified in section 5.6.4 of the PDF Reference, version 1.7.
	internal partial class PluginTable
	{
		// Summary:
		//     Parses the specified CMap data in PDF format.
		//
		// Parameters:
		//   stream:
		//     CMap data in PDF format.
		//
		// Returns:
		//     The parsed CMap.
		internal static PluginTable OpenResource(PdfCosStream stream)
		{
			PluginTable result = new PluginTable();
			result.isvalid = true;
			// Holds one token at a time, up to 16 KB.
			byte[] buffer = new byte[16 * 1024];
			bool isCodespace = false;
			bool isCidChar = false;
			bool isCidRange = false;
			PdfBlockStream blockStream = stream.DecodedStream as PdfBlockStream;
			bool eof = false;
			int tokenLength = 0;
			int count = 0;
			// Filled in pairs: a decoded value, then the byte length of its token. So count 4
			// means two tokens have been read and count 6 means three.
			ushort[] codes = new ushort[128];
			QueueFactory tokenProvider = new QueueFactory(blockStream);
			ActionType tokenType = ActionType.uriList;
			while (!eof)
			{
				tokenLength = tokenProvider.SearchMenuItem(buffer, out tokenType);

				// A negative length or the uriList token type ends parsing; whatever was collected
				// is still merged and returned below.
				if (tokenLength < 0 || tokenType == ActionType.uriList)
				{
					eof = true;
					break;
				}

				// Only the trimmed text is compared with the keywords; the raw bytes stay in
				// buffer for the numeric decoders.
				string token = System.Text.Encoding.UTF8.GetString(buffer, 0, tokenLength).Trim();

				// Each begin keyword resets count, so a partial group left from an earlier section
				// is dropped.
				if (token == "begincodespacerange")
				{
					isCodespace = true;
					count = 0;
				}
				else if (token == "endcodespacerange")
				{
					isCodespace = false;
				}
				else if (token == "begincidchar")
				{
					isCidChar = true;
					count = 0;
				}
				else if (token == "begincidrange")
				{
					isCidRange = true;
					count = 0;
				}
				else if (token == "endcidchar")
				{
					isCidChar = false;
				}
				else if (token == "endcidrange")
				{
					isCidRange = false;
				}
				else if (isCodespace)
				{
					// codespace range bound and its byte count
					codes[count++] = UnregisterConnection(buffer, tokenLength);
					// The byte length is kept so RemoveSymbol can tell a 1-byte codespace from a
					// 2-byte one.
					codes[count++] = (ushort)tokenLength;

					if (count == 4) // low + high
					{
						// Passes the low bound's byte length, then the low and high values, the
						// order RemoveSymbol later compares.
						result.ReduceCommand.Add(new BitmapSettings(codes[1], codes[0], codes[2]));
						count = 0;
					}
				}
				else if (isCidChar || isCidRange)
				{
					// pathHeader tokens are decoded as big-endian code bytes; any other token is
					// read as decimal CID text.
					if (tokenType == ActionType.pathHeader)
					{
						codes[count++] = UnregisterConnection(buffer, tokenLength);
					}
					else
					{
						codes[count++] = (ushort)ConnectDirectory(buffer, tokenLength);
					}

					codes[count++] = (ushort)tokenLength;

					if (count == 4) // code + cid
					{
						if (isCidChar)
						{
							// A cidchar pair maps one code to one CID, so it is stored as a timer
							// range whose start and end are the same code.
							result.SaveConnection(codes[0], codes[0], FunctionHelper.timer, codes[2]);
							count = 0;
						}
						else if (!isCidRange)
						{
							count = 0;
						}
					}

					if (count == 6) // low + high + start cid
					{
						if (isCidRange)
						{
							// A cidrange triple maps low..high onto consecutive CIDs starting at
							// codes[4].
							result.SaveConnection(codes[0], codes[2], FunctionHelper.nextContainer, codes[4]);
						}

						count = 0;
					}
				}
			}

			// Sorting and merging is required before lookups, since ShowWindow and AttachNode rely
			// on the sorted order.
			result.SelectSymbol();
			return result;
		}

		/// <summary>
		/// Reads one whitespace-delimited token from the stream. Leading spaces, tabs, CR and LF
		/// are skipped, and the first whitespace after the token is consumed and ends it. Returns
		/// the number of bytes stored: 0 at end of stream, and buffer.Length when a token fills the
		/// buffer.
		/// </summary>
		private static int FindBuilder(Stream stream, byte[] buffer)
		{
			int bufferPosition = 0;
			int symbol = 0;
			bool readToken = false;

			while (bufferPosition < buffer.Length)
			{
				symbol = stream.ReadByte();

				if (symbol == -1) // eof
				{
					break;
				}

				if (symbol == 0x20 // ' '
				|| symbol == 0x0A // '\n'
				|| symbol == 0x0D // '\r'
				|| symbol == 0x09) // '\t'
				{
					if (!readToken)
					{
						continue;
					}
					else
					{
						// end of token
						break;
					}
				}

				buffer[bufferPosition++] = (byte)symbol;
				readToken = true;
			}

			return bufferPosition;
		}

		/// <summary>
		/// Decodes 1 or 2 bytes as a big-endian code, e.g. 0x81 0x40 gives 256*0x81+0x40 = 0x8140.
		/// Any other length gives 0.
		/// </summary>
		private static ushort UnregisterConnection(byte[] codeBytes, int codeByteCount)
		{
			ushort result = 0;

			if (codeByteCount == 1)
			{
				result = codeBytes[0];
			}
			else if (codeByteCount == 2)
			{
				result = (ushort)(256 * codeBytes[0] + codeBytes[1]);
			}

			return result;
		}

		/// <summary>
		/// Treats the bytes as ASCII decimal digits, e.g. "123" gives 3*1 + 2*10 + 1*100 = 123.
		/// </summary>
		private static int ConnectDirectory(byte[] codeBytes, int codeByteCount)
		{
			int result = 0;
			int u = 1;

			for (int i = codeByteCount - 1; i >= 0; i--)
			{
				result += (codeBytes[i] - 0x30) * u;
				u *= 10;
			}

			return result;
		}

		// Summary:
		//     Creates the 'identity' CMap.
		//
		// Parameters:
		//   isHorizontal:
		//     true if the CMap represents a horizontal writing direction; otherwise, false.
		//
		// Returns:
		//     The 'identity' CMap.
		internal static PluginTable CheckIcon(bool isHorizontal, int identityWMode)
		{
			// Names the map Identity-H or Identity-V, and only the horizontal one is flagged
			// valid.
			PluginTable identityCMap = new PluginTable();
			identityCMap.AllocateTreeNode = "Identity-" + (isHorizontal ? "H" : "V");
			identityCMap.isvalid = isHorizontal;
			// identityWMode goes into the first constructor slot, the one OpenResource fills with
			// a bound's byte count.
			identityCMap.ReduceCommand.Add(new BitmapSettings((ushort)identityWMode, 0x00, 0xFFFF));

			// The span 0..0xFFFF exceeds the 16383 limit in SaveConnection, so it is split. Each
			// piece's value advances with its start, so every code still maps to itself.
			identityCMap.ProcessSelection(0x0000, 0xFFFF, 0x0000);
			identityCMap.SelectSymbol();
			return identityCMap;
		}

		// Summary:
		//     Creates the predefined CMap with the specified name.
		//
		// Parameters:
		//   encodingName:
		//     Predefined CMap name.
		//
		// Returns:
		//     The CMap corresponding to the specified name.
		//
		// Exceptions:
		//   T:System.NotSupportedException:
		//     Encoding with the specified name is not supported.
		internal static PluginTable LoadActivity(string encodingName)
		{
			// Names keep the leading slash of a PDF name. Several names share one builder, and any
			// name not listed throws NotSupportedException.
			PluginTable cmap = null;
			switch (encodingName)
			{
				case "/Adobe-CNS1-UCS2":
					cmap = CheckMethod();
					break;
				case "/Adobe-GB1-UCS2":
					cmap = ConnectControl();
					break;
				case "/Adobe-Japan1-UCS2":
				case "/Adobe-Japan2-UCS2":
					cmap = FormatMemory();
					break;
				case "/Adobe-Korea1-UCS2":
					cmap = RemoveVector();
					break;
				case "/83pv-RKSJ-H":
					cmap = CloseDatabase();
					break;
				case "/90ms-RKSJ-H":
				case "/90ms-RKSJ-V":
					cmap = InsertBookmark();
					break;
				case "/90msp-RKSJ-H":
					cmap = BatchBuildForm();
					break;
				case "/UniCNS-UCS2-H":
					cmap = ExitBookmark();
					break;
				case "/UniCNS-UTF16-H":
					cmap = FreeReference();
					break;
				case "/UniGB-UCS2-H":
					cmap = DetachProcess();
					break;
				case "/UniGB-UCS2-V":
					cmap = FreeOutline();
					break;
				case "/UniGB-UTF16-H":
					cmap = TestProject();
					break;
				case "/GBK-EUC-H":
				case "/GBKp-EUC-H":
					cmap = DeployStub();
					break;
				case "/GBK2K-H":
				case "/GBK2K-V":
					cmap = RebuildProject();
					break;
				case "/UniKS-UCS2-H":
					cmap = EnableLine();
					break;
				case "/UniKS-UTF16-H":
					cmap = RebuildBitmap();
					break;
				case "/ETen-B5-H":
					cmap = DetachDeployment();
					break;
				case "/ETen-B5-V":
					cmap = FindCommand();
					break;
				case "/KSC-EUC-H":
					cmap = ResolveIcon();
					break;
				case "/KSCpc-EUC-H":
					cmap = AttachFile();
					break;
				case "/KSCms-UHC-H":
					cmap = UncheckAssistant();
					break;
				case "/UniJIS-UCS2-H":
					cmap = CleanAssembly();
					break;
				case "/UniJIS-UTF16-H":
					cmap = CleanAssembly();
					break;
				case "/UniJIS-UCS2-V":
					cmap = ReduceSelection();
					break;
				case "/UniJIS-UCS2-HW-H":
					cmap = HideComponent();
					break;
				default:
					throw new NotSupportedException("Encoding " + encodingName + " is not supported");
			}

			return cmap;
		}

		/// <summary>
		/// Reads up to 4 bytes from offset, building a big-endian code one byte at a time. After
		/// each byte it looks for a codespace range with that byte count that contains the code.
		/// For example, with a 2-byte range 0x8140..0x9FFC and input 0x81 0x40, no 1-byte range
		/// matches 0x81, then 0x8140 matches, giving byteCount 2.
		/// </summary>
		internal int RemoveSymbol(byte[] codeBytes, int offset, out int byteCount)
		{
			int symbol = 0;
			int max = Math.Min(codeBytes.Length - offset, 4);

			for (int i = 0; i < max; i++)
			{
				symbol = (symbol << 8) | codeBytes[i + offset];

				for (int j = 0; j < codespaceRanges.Count; j++)
				{
					if ((codespaceRanges[j].HideBookmark == (i + 1)) && (symbol >= codespaceRanges[j].AllocateSymbol) && (symbol <= codespaceRanges[j].ExtractAssembly))
					{
						byteCount = i + 1;
						return symbol;
					}
				}
			}

			// With no match, or with offset at or past the end, it reports one byte so the caller
			// still moves forward.
			byteCount = 1;
			return 0; // .notdef
		}

		/// <summary>
		/// Binary search over the sorted ranges, using AllocateSymbol as each range's first code
		/// and AllocateTreeNode as its last.
		/// </summary>
		internal int ShowWindow(int symbol)
		{
			int left = 0;
			int right = ranges.Count - 1;

			while (left <= right)
			{
				int position = (left + right) >> 1;

				if (symbol < ranges[position].AllocateSymbol)
				{
					right = position - 1;
				}
				else if (symbol > ranges[position].AllocateTreeNode)
				{
					left = position + 1;
				}
				else
				{
					// Position in the range plus its stored value. For example, a range starting
					// at 0x20 with value 1 maps 0x25 to 5 + 1 = 6.
					int offset = symbol - ranges[position].AllocateSymbol + ranges[position].FreePane;

					// valuesMap ranges keep an index into values, so offset selects the CID stored
					// there; an index outside values gives -1.
					if (ranges[position].InsertAssembly == FunctionHelper.valuesMap)
					{
						if (offset < 0 || offset >= values.Count)
						{
							return -1;
						}

						return values[offset];
					}
					else if (ranges[position].InsertAssembly == FunctionHelper.captionEnabled)
					{
						// A captionEnabled range maps to a sequence, which has no single result
						// here.
						return -1;
					}

					return offset;
				}
			}

			// No local range matched, so the chained table is asked, and -1 is returned when there
			// is none.
			if (useCMap != null)
			{
				return useCMap.ShowWindow(symbol);
			}

			return -1;
		}

		/// <summary>
		/// Same search as ShowWindow, but it writes the result into codes and returns how many
		/// entries it wrote, or 0 for .notdef.
		/// </summary>
		internal int AttachNode(int symbol, int[] codes)
		{
			int left = 0;
			int right = ranges.Count - 1;

			while (left <= right)
			{
				int position = (left + right) >> 1;

				if (symbol < ranges[position].AllocateSymbol)
				{
					right = position - 1;
				}
				else if (symbol > ranges[position].AllocateTreeNode)
				{
					left = position + 1;
				}
				else
				{
					int codeOffset = symbol - ranges[position].AllocateSymbol + ranges[position].FreePane;

					if (ranges[position].InsertAssembly == FunctionHelper.valuesMap)
					{
						if (codeOffset < 0 || codeOffset >= values.Count || codes.Length < 1)
						{
							return 0; // .notdef
						}

						codes[0] = values[codeOffset];
						return 1;
					}
					else if (ranges[position].InsertAssembly == FunctionHelper.captionEnabled)
					{
						// For captionEnabled ranges, FreePane indexes a count in values, and the
						// entries follow it directly.
						int index = ranges[position].FreePane;
						int offset = 0;

						if (index < 0 || index >= values.Count)
						{
							return 0; // .notdef
						}

						// Copies at most the stored count, the caller's capacity and the values
						// actually present. For example, count 2 with codes of length 4 copies
						// values[index+1] and values[index+2] and returns 2.
						int length = Math.Min(Math.Min((int)values[index], codes.Length), values.Count - index - 1);

						while (offset < length)
						{
							codes[offset] = values[(index + offset) + 1];
							offset++;
						}

						return length;
					}

					codes[0] = codeOffset;
					return 1;
				}
			}

			if (useCMap != null)
			{
				return useCMap.AttachNode(symbol, codes);
			}

			return 0; // .notdef
		}

		/// <summary>
		/// Refuses once values holds 65536 entries, so every index still fits the ushort FreePane
		/// field. Callers treat false as "cannot merge".
		/// </summary>
		private bool ShowDockingPane(ushort symbol)
		{
			if (values.Count >= 0x10000)
			{
				return false;
			}

			values.Add(symbol);
			return true;
		}

		/// <summary>
		/// Ignores reversed bounds. Stores the start, the span (end minus start), the kind and the
		/// start value.
		/// </summary>
		internal void SaveConnection(ushort symbol1, ushort symbol2, FunctionHelper range, ushort value)
		{
			if (symbol1 > symbol2)
			{
				return;
			}

			// Spans over 16383 are split in two recursively, with the second piece's value moved
			// on by the same 16383 as its start.
			if ((symbol2 - symbol1) > ((1 << 14) - 1))
			{
				SaveConnection(symbol1, (ushort)(symbol1 + ((1 << 14) - 1)), range, value);
				SaveConnection((ushort)(symbol1 + ((1 << 14) - 1)), symbol2, range, (ushort)(value + ((1 << 14) - 1)));
				return;
			}

			ranges.Add(
				new DeploymentLayout()
				{
					AllocateSymbol = symbol1,
					ExtractAssembly = (ushort)(symbol2 - symbol1),
					InsertAssembly = range,
					FreePane = value
				});
		}

		/// <summary>
		/// A single code is stored as timer and a span as nextContainer.
		/// </summary>
		internal void ProcessSelection(ushort symbol1, ushort symbol2, ushort value)
		{
			SaveConnection(symbol1, symbol2, (symbol2 - symbol1) != 0 ? FunctionHelper.nextContainer : FunctionHelper.timer, value);
		}

		/// <summary>
		/// Sorts the ranges, then compacts them in place: j is the last kept range and i walks the
		/// rest. Lists of 0 or 1 range are left as they are.
		/// </summary>
		internal void SelectSymbol()
		{
			if (ranges.Count <= 1)
			{
				return;
			}

			ranges.Sort(DeploymentLayout.ReduceCommand);

			int j = 0;
			int i = 1;
			DeploymentLayout r2 = ranges[i];

			while (i < ranges.Count)
			{
				// When r2 is a captionEnabled range, entries are copied forward without merging.
				if (r2.InsertAssembly == FunctionHelper.captionEnabled)
				{
					ranges[++j] = ranges[i];
				}
				else if ((ranges[j].AllocateTreeNode + 1) == ranges[i].AllocateSymbol)
				{
					// The values also continue, so j can simply grow. For example, 0x41→5 (timer)
					// and 0x42→6 merge into a nextContainer range 0x41..0x42 with value 5.
					if ((ranges[j].AllocateTreeNode - ranges[j].AllocateSymbol + ranges[j].FreePane + 1) == ranges[i].FreePane)
					{
						if (((ranges[j].InsertAssembly == FunctionHelper.timer) || (ranges[j].InsertAssembly == FunctionHelper.nextContainer)) && ((ranges[i].AllocateTreeNode - ranges[j].AllocateSymbol) <= (1 << 14) - 1))
						{
							ranges[j].InsertAssembly = FunctionHelper.nextContainer;
							ranges[j].ExtractAssembly = (ushort)(ranges[i].AllocateTreeNode - ranges[j].AllocateSymbol);
						}
						else if ((ranges[j].InsertAssembly == FunctionHelper.valuesMap) && (ranges[i].InsertAssembly == FunctionHelper.timer) && ((ranges[i].AllocateTreeNode - ranges[j].AllocateSymbol) <= (1 << 14) - 1) && ShowDockingPane(ranges[i].FreePane))
						{
							ranges[j].ExtractAssembly = (ushort)(ranges[i].AllocateTreeNode - ranges[j].AllocateSymbol);
						}
						else if ((ranges[j].InsertAssembly == FunctionHelper.valuesMap) && (ranges[i].InsertAssembly == FunctionHelper.nextContainer))
						{
							ranges[++j] = ranges[i];
						}
						else
						{
							ranges[++j] = ranges[i];
						}
					}
					else
					{
						// The values do not continue. Two single codes are turned into one
						// valuesMap range whose two values are appended to values.
						if ((ranges[j].InsertAssembly == FunctionHelper.timer) && (ranges[i].InsertAssembly == FunctionHelper.timer) && ShowDockingPane(ranges[j].FreePane) && ShowDockingPane(ranges[i].FreePane))
						{
							ranges[j].InsertAssembly = FunctionHelper.valuesMap;
							ranges[j].ExtractAssembly = (ushort)(ranges[i].AllocateTreeNode - ranges[j].AllocateSymbol);
							// Points at the first of the two values just appended. For example,
							// 0x41→5 and 0x42→9 store 5 and 9, and 0x42 looks up index + 1 to get
							// 9.
							ranges[j].FreePane = (ushort)(values.Count - 2);
						}
						else if ((ranges[j].InsertAssembly == FunctionHelper.valuesMap) && (ranges[i].InsertAssembly == FunctionHelper.timer) && ((ranges[i].AllocateTreeNode - ranges[j].AllocateSymbol) <= (1 << 14) - 1) && !ShowDockingPane(ranges[i].FreePane))
						{
							ranges[j].ExtractAssembly = (ushort)(ranges[i].AllocateTreeNode - ranges[j].AllocateSymbol);
						}
						else
						{
							ranges[++j] = ranges[i];
						}
					}
				}
				else
				{
					// Ranges that are not adjacent are always kept separate.
					ranges[++j] = ranges[i];
				}

				i++;
			}
		}

		internal string AllocateTreeNode
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// The chained table that ShowWindow and AttachNode consult when no local range contains a
		/// code.
		/// </summary>
		internal PluginTable InsertAssembly
		{
			get { return this.useCMap; }
			set { this.useCMap = value; }
		}

		internal bool FreePane
		{
			get { return this.isvalid; }
			set { this.isvalid = value; }
		}

		/// <summary>
		/// Returns the live list, so items callers add go straight into this table's codespace
		/// bounds.
		/// </summary>
		internal List<BitmapSettings> ReduceCommand
		{
			get { return this.codespaceRanges; }
		}

		internal List<DeploymentLayout> SearchMenuItem
		{
			get { return this.ranges; }
		}

		internal List<ushort> QuoteIcon
		{
			get { return this.values; }
		}

		// member data
		private string name;
		/// <summary>
		/// Chained table for codes not covered here; null ends the chain.
		/// </summary>
		private PluginTable useCMap;
		private bool isvalid;
		/// <summary>
		/// Byte-count and bound entries read by RemoveSymbol.
		/// </summary>
		private List<BitmapSettings> codespaceRanges;
		/// <summary>
		/// Code ranges, kept sorted by SelectSymbol for the binary searches.
		/// </summary>
		private List<DeploymentLayout> ranges;
		/// <summary>
		/// Shared pool indexed by valuesMap and captionEnabled ranges, capped at 65536 entries by
		/// ShowDockingPane.
		/// </summary>
		private List<ushort> values;

		/// <summary>
		/// The lists are created here so Add never runs on null, while the name and the chained
		/// table start out null.
		/// </summary>
		internal PluginTable()
		{
			this.codespaceRanges = new List<BitmapSettings>();
			this.ranges = new List<DeploymentLayout>();
			this.values = new List<ushort>();
		}
	}
}
