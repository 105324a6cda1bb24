/*
 * Builds lookup tables that read codes out of byte data and turn those codes into identifiers.
 * UncheckPlugin holds byte-length ranges that CloseActivity uses to cut a code from raw bytes.
 * m_ruleSet holds code ranges that map to identifiers in one of three ways: by offset (urlList,
 * colorHeader), through the shared m_editReference array (propStoreAvailable), or as a counted
 * list of values (nodeCount). Tables are filled by ToggleSelection, BatchBuildServer or the
 * builders chosen in ExtractPath, then EnablePath must run before NavigateActivity or
 * PrintDeployment, because both binary-search the sorted ranges and fall back to the
 * DisconnectPage table.
 */
using System;
using System.IO;

using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Globalization;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Lookup table that maps character codes to identifiers through code ranges.
	/// </summary>
	internal partial class DeviceList
	{
		/// <summary>
		/// Backs SearchAspect, the table name that ToggleSelection builds from its flag.
		/// </summary>
		private string _histogram;
		/// <summary>
		/// Fallback table that both lookups consult when a code lies in none of this table's
		/// ranges; the chain ends at null.
		/// </summary>
		private DeviceList _core;
		private bool _closeConstant;
		/// <summary>
		/// Code-space ranges, each with a byte length, scanned in order by CloseActivity.
		/// </summary>
		private List<ComponentStack> m_patternMap;
		/// <summary>
		/// Code-to-identifier ranges; both lookups rely on them being sorted by EnablePath.
		/// </summary>
		private List<BookmarkTable> m_ruleSet;
		/// <summary>
		/// Shared identifier pool addressed by propStoreAvailable and nodeCount entries;
		/// ChangeDialog keeps it at 65536 values or fewer.
		/// </summary>
		private List<ushort> m_editReference;

		#region Properties

		internal string SearchAspect
		{
			get
			{
				return _histogram;
			}

			set
			{
				_histogram = value;
			}
		}

		internal DeviceList DisconnectPage
		{
			get
			{
				return _core;
			}

			set
			{
				_core = value;
			}
		}

		internal bool AllocateStub
		{
			get
			{
				return _closeConstant;
			}

			set
			{
				_closeConstant = value;
			}
		}

		internal List<ComponentStack> UncheckPlugin
		{
			get
			{
				return m_patternMap;
			}
		}

		internal List<BookmarkTable> QuoteMethod
		{
			get
			{
				return m_ruleSet;
			}
		}

		internal List<ushort> AllocateProject
		{
			get
			{
				return m_editReference;
			}
		}

		#endregion
		#region Constructors
		internal DeviceList()
		{
			m_patternMap = new List<ComponentStack>();
			m_ruleSet = new List<BookmarkTable>();
			m_editReference = new List<ushort>();
		}

		#endregion

		/// <summary>
		/// Reads the next whitespace-delimited token into buffer. Leading space, LF, CR and tab
		/// bytes are skipped, and reading stops at the first whitespace after a token byte, at end
		/// of stream, or when buffer is full. It returns 0 when only whitespace is left.
		/// </summary>
		private static int JoinConfig(System.IO.Stream input, Byte[] buffer)
		{
			int bytesRead = 0;
			int b = 0;
			bool first = false;

			while (bytesRead < buffer.Length)
			{
				b = input.ReadByte();
				if (b == -1)
					// End of stream
					break;
				if (b == 0x20 || b == 0xa || b == 0xd || b == 0x9)
				{
					// Whitespace
					if (first) break;
					continue;
				}
				buffer[bytesRead++] = (byte)b;
				first = true;
			}

			return bytesRead;
		}

		/// <summary>
		/// Reads a one- or two-byte token as a big-endian number, e.g. {0x12, 0x34} gives 0x1234 =
		/// 4660; any other length gives 0.
		/// </summary>
		private static ushort ProcessNetwork(byte[] token, int length)
		{
			ushort t = 0;
			if (length == 1)
			{
				t = token[0];
			}
			else if (length == 2)
			{
				t = (ushort)(256 * token[0] + token[1]);
			}
			return t;
		}

		/// <summary>
		/// Reads ASCII digits as a decimal number, least significant digit last. Each byte counts
		/// as its value minus 48, so "123" gives 3*1 + 2*10 + 1*100 = 123.
		/// </summary>
		private static int ResolveMemory(byte[] token, int length)
		{
			int n = 0;
			int place = 1;
			for (int i = length - 1; i >= 0; i--)
			{
				n = n + (token[i] - 48)*place;
				place *= 10;
			}
			return n;
		}

		/// <summary>
		/// Creates a table that maps every code of the given byte length to itself.
		/// </summary>
		/// <param name="flag">Value stored in the table flag and used for its name.</param>
		/// <param name="codeLength">Number of bytes in a code.</param>
		/// <returns>The identity table.</returns>
		internal static DeviceList ToggleSelection(bool flag, int codeLength)
		{
			// The single code-space range accepts every value of codeLength bytes.
			// FormatRegistry(0, 65535, 0) then maps each code to itself: EditRegistry splits the
			// span into chunks and advances each chunk's offset by the same amount as its start,
			// so code 20000 in the chunk starting at 16383 gives 20000 - 16383 + 16383 = 20000.
			DeviceList u = new DeviceList()
			{
				SearchAspect = (String.Format(CultureInfo.InvariantCulture, "Directory.{0}", flag ? "AFM" : "TSS")),
				AllocateStub = flag,
				UncheckPlugin = { new ComponentStack((ushort)codeLength, 0, ushort.MaxValue) }
			};
			u.FormatRegistry(0, ushort.MaxValue, 0);
			u.EnablePath();

			return u;
		}

		/// <summary>
		/// Builds a table from the tokens of a decoded stream.
		/// </summary>
		/// <param name="stream">Stream holding the table definition.</param>
		/// <returns>The table read from the stream.</returns>
		internal static DeviceList BatchBuildServer(PdfCosStream stream)
		{
			// Reads tokens from the decoded stream. Marker tokens switch between modes, and the
			// numbers gathered in af are turned into ranges: pairs after StartKernPairs0 become
			// code-space ranges, pairs after StartCharMetrics map one code, and triples after
			// StartKernPairs map a span. Reading ends when the scanner returns a negative length
			// or the variableCount kind.
			DeviceList u = new DeviceList();
			u.AllocateStub = true;
			byte[] buffer = new byte[16384];

			bool afmInfoStarted = false;
			bool charMetricsStarted = false;
			bool ascendingKernelPairsStarted = false;
			int count = 0;
			ushort[] af = new ushort[128];
			PdfBlockStream source = stream.DecodedStream as PdfBlockStream;
			bool eof = false;
			int len;

			ImageType sc = new ImageType(source);
			VectorTree ms = VectorTree.variableCount;

			while (!eof)
			{
				len = sc.QuoteMethod(buffer, out ms);
				if (len < 0 || ms == VectorTree.variableCount)
				{
					eof = true;
					break;
				}

				// Marker tokens are compared after trimming surrounding whitespace.
				string lastDetect = System.Text.Encoding.UTF8.GetString(buffer, 0, len).Trim();
				if (lastDetect == "StartKernPairs0")
				{
					ascendingKernelPairsStarted = true;
					count = 0;
					continue;
				}
				if (lastDetect == "EndKernPairs")
				{
					ascendingKernelPairsStarted = false;
					afmInfoStarted = false;
					continue;
				}
				if (lastDetect == "StartCharMetrics")
				{
					charMetricsStarted = true;
					count = 0;
					continue;
				}
				if (lastDetect == "StartKernPairs")
				{
					afmInfoStarted = true;
					count = 0;
					continue;
				}
				if (lastDetect == "EndCharMetrics")
				{
					charMetricsStarted = false;
					continue;
				}
				if (lastDetect == "EndKernPairs")
				{
					afmInfoStarted = false;
					continue;
				}
				if (ascendingKernelPairsStarted)
				{
					// For each token, af receives its value followed by its byte length. After two
					// tokens, af[1] is the first token's length and becomes the range's byte
					// width, while af[0] and af[2] become its bounds.
					af[count++] = ProcessNetwork(buffer, len);
					af[count++] = (ushort)(len);
					if (count == 2 * 2)
					{
						u.UncheckPlugin.Add(new ComponentStack(af[1], af[0], af[2]));
						count = 0;
					}
				}
				else if ((charMetricsStarted) || (afmInfoStarted))
				{
					// Name tokens are read as one- or two-byte big-endian values and all other
					// tokens as decimal numbers.
					if (ms == VectorTree.namesToken)
					{
						af[count++] = ProcessNetwork(buffer, len);
					}
					else
					{
						af[count++] = (ushort)ResolveMemory(buffer, len);
					}
					af[count++] = (ushort)(len);
					if (count == 2 * 2)
					{
						// CharMetrics pairs map a single code: tokens "65" and "3" give
						// EditRegistry(65, 65, urlList, 3).
						if (charMetricsStarted)
						{
							u.EditRegistry(af[0], af[0], ProjectSettings.urlList, af[2]);
							count = 0;
						}
					}
					// The reset at four values only happens in CharMetrics mode, so StartKernPairs
					// data reaches six values: start, end and offset, with a length after each.
					if (count == 3 * 2)
					{
						if (afmInfoStarted)
						{
							u.EditRegistry(af[0], af[2], ProjectSettings.colorHeader, af[4]);
						}
						count = 0;
					}
				}
			}
			u.EnablePath();

			return u;
		}

		/// <summary>
		/// Ranges with start greater than end are ignored. A span wider than 16383 is split
		/// recursively, and the second part's offset advances by 16383 so identifiers keep counting
		/// on from the first part.
		/// </summary>
		internal void EditRegistry(ushort start, ushort end, ProjectSettings kind, ushort offset)
		{
			if (start > end)
			{
				return;
			}
			else
				if (end - start > 16383)
				{
					EditRegistry(start, (ushort)(start + 16383), kind, offset);
					EditRegistry((ushort)(start + 16383), end, kind, (ushort)(offset + 16383));
					return;
				}

			BookmarkTable th = new BookmarkTable();
			th.SortBookmark = start;
			// ListBitmap stores the span (end minus start), so a single code has span 0.
			th.ListBitmap = (ushort)(end - start);
			th.DisconnectPage = kind;
			th.AllocateStub = offset;
			m_ruleSet.Add(th);
		}

		internal void FormatRegistry(ushort start, ushort end, ushort offset)
		{
			// A single code becomes urlList and a wider span becomes colorHeader, e.g. (5, 9, 10)
			// maps codes 5..9 to 10..14.
			this.EditRegistry(start, end, end - start == 0 ? ProjectSettings.urlList : ProjectSettings.colorHeader, offset);
		}

		/// <summary>
		/// Sorts the ranges and compacts them in place: i marks the last kept entry while j scans
		/// forward. Tables with fewer than two entries are left as they are.
		/// </summary>
		internal void EnablePath()
		{
			if (m_ruleSet.Count <= 1)
				return;

			m_ruleSet.Sort(BookmarkTable.UncheckPlugin);
			int j = 0, i = 0;

			j = 1;
			BookmarkTable n2 = m_ruleSet[j];
			while (j < m_ruleSet.Count)
			{
				if (n2.DisconnectPage == ProjectSettings.nodeCount)
				{
					m_ruleSet[++i] = m_ruleSet[j];
				}
				else
					if (m_ruleSet[i].SearchAspect + 1 == m_ruleSet[j].SortBookmark)
					{
						// Offsets continue across the boundary when i's last identifier plus one
						// equals j's first; i = 10..12 at offset 100 and j starting at 13 need an
						// offset of 12 - 10 + 100 + 1 = 103.
						if (m_ruleSet[i].SearchAspect - m_ruleSet[i].SortBookmark
							+ m_ruleSet[i].AllocateStub + 1
							== m_ruleSet[j].AllocateStub)
						{
							if ((m_ruleSet[i].DisconnectPage == ProjectSettings.urlList ||
								m_ruleSet[i].DisconnectPage == ProjectSettings.colorHeader) &&
								(m_ruleSet[j].SearchAspect - m_ruleSet[i].SortBookmark
								<= 16383))
							{
								// Merges j into i as one offset span, capped at 16383 so the span
								// still fits the limit EditRegistry keeps.
								m_ruleSet[i].DisconnectPage = ProjectSettings.colorHeader;
								m_ruleSet[i].ListBitmap = (ushort)(m_ruleSet[j].SearchAspect - m_ruleSet[i].SortBookmark);
							}
							else
								if ((m_ruleSet[i].DisconnectPage == ProjectSettings.propStoreAvailable) &&
									(
									(m_ruleSet[j].DisconnectPage == ProjectSettings.urlList) &&
									(m_ruleSet[j].SearchAspect - m_ruleSet[i].SortBookmark <= 16383) &&
									(this.ChangeDialog(m_ruleSet[j].AllocateStub))))
								{
									m_ruleSet[i].ListBitmap = (ushort)(m_ruleSet[j].SearchAspect - m_ruleSet[i].SortBookmark);
								}
								else
									if ((m_ruleSet[i].DisconnectPage == ProjectSettings.propStoreAvailable) &&
										(m_ruleSet[j].DisconnectPage == ProjectSettings.colorHeader))
									{
										m_ruleSet[++i] = m_ruleSet[j];
									}
									else
										m_ruleSet[++i] = m_ruleSet[j];
						}
						else
						{
							// ChangeDialog appends each entry's identifier to m_editReference, and
							// the & operator evaluates both calls. Count - 2 is the index the
							// first of two appended values takes.
							if ((m_ruleSet[i].DisconnectPage == ProjectSettings.urlList) &&
								(m_ruleSet[j].DisconnectPage == ProjectSettings.urlList) &&
								(!ChangeDialog(m_ruleSet[i].AllocateStub) & !ChangeDialog(m_ruleSet[j].AllocateStub)))
							{
								m_ruleSet[i].DisconnectPage = ProjectSettings.propStoreAvailable;
								m_ruleSet[i].ListBitmap = (ushort)(m_ruleSet[j].SearchAspect - m_ruleSet[i].SortBookmark);
								m_ruleSet[i].AllocateStub = (ushort)(this.m_editReference.Count - 2);
							}
							else
								if ((m_ruleSet[i].DisconnectPage == ProjectSettings.propStoreAvailable) &&
									(
										(m_ruleSet[j].DisconnectPage == ProjectSettings.urlList) &&
										(m_ruleSet[j].SearchAspect - m_ruleSet[i].SortBookmark <= 16383) &&
										(!ChangeDialog(m_ruleSet[j].AllocateStub))
									)
									)
								{
									m_ruleSet[i].ListBitmap = (ushort)(m_ruleSet[j].SearchAspect - m_ruleSet[i].SortBookmark);
								}
								else
									m_ruleSet[++i] = m_ruleSet[j];
						}
					}
					else
						m_ruleSet[++i] = m_ruleSet[j];
				j++;
			}
		}

		/// <summary>
		/// Builds a big-endian code one byte at a time, reading up to four bytes. After each byte
		/// it checks the ranges whose width equals the bytes read so far, and the first match
		/// returns the code and its length. With a one-byte range 0..127, the byte 0x41 gives code
		/// 65 and length 1. When nothing matches, it returns 0 with length 1, so the caller
		/// advances by one byte.
		/// </summary>
		internal int CloseActivity(byte[] data, int offset, out int codeLength)
		{
			int code = 0;
			for (int i = 0, j = Math.Min(data.Length - offset, 4); i < j; i++)
			{
				code = code << 8 | data[i + offset];
				for (int p = 0; p < m_patternMap.Count; p++)
				{
					if (m_patternMap[p].ConnectOptions != i + 1) continue;
					if (code < m_patternMap[p].SortBookmark) continue;
					if (code > m_patternMap[p].ListBitmap) continue;

					codeLength = i + 1;
					return code;
				}
			}
			codeLength = 1;
			return 0;
		}

		/// <summary>
		/// Binary search over the sorted ranges. A hit gives addr = code - start + offset, e.g.
		/// start 32, offset 1 and code 40 give 9. For propStoreAvailable entries addr instead
		/// indexes m_editReference, and nodeCount entries return -1 because they hold several
		/// values.
		/// </summary>
		internal int NavigateActivity(int code)
		{
			int n = 0;

			int a = 0; int b = m_ruleSet.Count - 1;
			while (a <= b)
			{
				n = (a + b) >> 1;
				if (code < m_ruleSet[n].SortBookmark)
					b = n - 1;
				else
					if (code > m_ruleSet[n].SearchAspect)
						a = n + 1;
					else
					{
						int addr = code - m_ruleSet[n].SortBookmark + m_ruleSet[n].AllocateStub;


						if (m_ruleSet[n].DisconnectPage == ProjectSettings.propStoreAvailable)
						{
							return this.m_editReference[addr];
						}
						else
							if (m_ruleSet[n].DisconnectPage == ProjectSettings.nodeCount)
							{
								return -1;
							}
							else
							{
								return addr;
							}
					}
			}

			return (DisconnectPage == null) ? -1 : DisconnectPage.NavigateActivity(code);
		}

		/// <summary>
		/// Same search as NavigateActivity, but values go into result and the return value is how
		/// many were written. A nodeCount entry's AllocateStub points at a count in m_editReference
		/// followed by that many values, so result must be large enough to hold them. It returns 0
		/// when neither this table nor the fallback chain has the code.
		/// </summary>
		internal int PrintDeployment(int code, int[] result)
		{
			int n = 0;

			int a = 0; int b = m_ruleSet.Count - 1;
			while (a <= b)
			{
				n = (a + b) >> 1;
				if (code < m_ruleSet[n].SortBookmark)
					b = n - 1;
				else
					if (code > m_ruleSet[n].SearchAspect)
						a = n + 1;
					else
					{
						int addr = code - m_ruleSet[n].SortBookmark + m_ruleSet[n].AllocateStub;


						if (m_ruleSet[n].DisconnectPage == ProjectSettings.propStoreAvailable)
						{
							result[0] = this.m_editReference[addr];
							return 1;
						}
						else
							if (m_ruleSet[n].DisconnectPage == ProjectSettings.nodeCount)
							{
								int addr1 = m_ruleSet[n].AllocateStub;
								for (int j = 0; j < m_editReference[addr1]; j++)
								{
									result[j] = m_editReference[addr1 + j + 1];
								}

								return this.m_editReference[addr1];
							}
							else
							{
								result[0] = addr;
								return 1;
							}
					}
			}

			return (DisconnectPage == null) ? 0 : DisconnectPage.PrintDeployment(code, result);
		}

		private bool ChangeDialog(ushort value)
		{
			// The cap keeps every index within ushort range, since AllocateStub stores indexes
			// into this list as ushort.
			if (m_editReference.Count >= 65536) return false;

			m_editReference.Add(value);
			return true;
		}

		/// <summary>
		/// Selects the builder for a table name; several names share one builder, and an unknown
		/// name throws NotSupportedException.
		/// </summary>
		internal static DeviceList ExtractPath(string name)
		{
			DeviceList u = null;
			switch (name)
			{
				case "Directory.AFM.Arial45w":
					u = ReplaceDirectory();
					break;
				case "Directory.MSS.Consolas":
					u = IncreasePlugin();
					break;
				case "Directory.BPC65Times":
					u = ShowMenu();
					break;
				case "Directory.BPC65Front":
				case "Directory.BPC65Bold":
					u = ClearTeltanex();
					break;
				case "Directory.BPC65Tahoma":
					u = DetachDevice();
					break;
				case "Directory.SSC40":
				case "Directory.STT30":
					u = FreeAssistant();
					break;
				case "Directory.KDFront":
					u = ClonePane();
					break;
				case "Directory.DirectoryOne":
					u = ExtractPlugin();
					break;
				case "Directory.GenericIconic":
					u = DisposeCondition();
					break;
				case "Directory.KDInterpretive":
					u = HideNetwork();
					break;
				case "Directory.SSC45IME":
					u = FormatStub();
					break;
				case "Directory.GenericRegular":
					u = DeployControl();
					break;
				case "Directory.GenericBold":
					u = CloneDisk();
					break;
				case "Directory.Corporation":
					u = UncheckTextFile();
					break;
				case "Directory.Government":
					u = RemoveActivity();
					break;
				case "Directory.JapaneseText":
					u = ShowMenu();
					break;
				case "Directory.BPC65Verdana":
					u = AttachActivator();
					break;
				case "Directory.KanaDirectory":
					u = ResolveView();
					break;
				case "Directory.Enableline":
					u = ViewBookmark();
					break;
				case "Directory.EnableMenu":
					u = ChangeBuilder();
					break;
				case "Directory.Glyphline":
					u = SaveLine();
					break;
				case "Directory.KeyboaAFM":
					u = SortXmlFile();
					break;
				case "Directory.AFMService":
				case "Directory.THeadSta":
					u = EnableFunction();
					break;
				case "Directory.AFM.Arial45z":
					u = OpenWindow();
					break;
				case "Directory.Setupline":
					u = SaveLine();
					break;
				case "Directory.Interpretation":
					u = NavigateDomain();
					break;
				default:
					throw new NotSupportedException("Directory Name " + name + " is not supported.");
			}

			return u;
		}
	}
}
