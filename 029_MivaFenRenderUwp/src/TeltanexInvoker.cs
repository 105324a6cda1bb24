/*
 * Builds and queries tables that turn character codes into CIDs, either from a CMap stream
 * (FindDeployment), as an identity map (AddDomain), or by CMap name (AddConnection). Each table
 * holds codespace ranges in EditAssistant and generation rules in SearchSolution, and some rules
 * index into the shared ushort list InsertStore. Rules are added through SortDisk or
 * ExtractXmlFile. ClonePackage must then sort and merge them, because the lookups DeleteIcon and
 * BatchBuildClient binary-search that list. A lookup that finds no rule falls back to the parent
 * table in ViewPage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Provides methods to compile CMap
	/// </summary>
	internal partial class TeltanexInvoker
	{
		// name of CMap
		string uriEnabled;

		// CMap to use 
		TeltanexInvoker keywordsSet;

		/// <summary>
		/// Backing field for CloseQueue. AddDomain sets it from its horizontal argument, and
		/// FindDeployment always sets it to true.
		/// </summary>
		bool messageSet;

		/// <summary>
		/// Lis of mapping rules
		/// </summary>
		List<ReferenceAttribute> nameInitialized;

		/// <summary>
		/// List of generation rules
		/// </summary>
		List<SolutionResolver> nameEnabled;

		/// <summary>
		/// Array of values used to produce more complex ouput if neccesary
		/// </summary>
		List<ushort> rootTimer;

		/// <summary>
		/// Creates empty lists so that rules can be added straight away. Name, parent and flag stay
		/// at their defaults.
		/// </summary>
		internal TeltanexInvoker()
		{
			this.nameInitialized = new List<ReferenceAttribute>();
			this.nameEnabled = new List<SolutionResolver>();
			this.rootTimer = new List<ushort>();
		}

		/// <summary>
		/// Gets or sets CMap name.
		/// </summary>
		internal string TestConnection
		{
			get { return uriEnabled; }
			set { uriEnabled = value; }
		}

		/// <summary>
		/// Gets parent CMap if CMap uses other as base
		/// </summary>
		internal TeltanexInvoker ViewPage
		{
			get { return keywordsSet; }
			set { keywordsSet = value; }
		}

		/// <summary>
		/// Flag with no doc comment. AddDomain stores its horizontal argument here, and
		/// FindDeployment stores true.
		/// </summary>
		internal bool CloseQueue
		{
			get { return messageSet; }
			set { messageSet = value; }
		}

		/// <summary>
		/// Gets list of mapping rules.
		/// </summary>
		internal List<ReferenceAttribute> EditAssistant
		{
			get { return nameInitialized; }
		}

		/// <summary>
		/// Gets list of generation rules.
		/// </summary>
		internal List<SolutionResolver> SearchSolution
		{
			get { return nameEnabled; }
		}

		/// <summary>
		/// Gets list of values referenced by generation rules.
		/// </summary>
		internal List<ushort> InsertStore
		{
			get { return rootTimer; }
		}


		/// <summary>
		/// Adds generation rule.
		/// </summary>
		/// <param name="lowerBound">Beginning of character code range.</param>
		/// <param name="upperBound">Ending of character code range.</param>
		/// <param name="type">Type of the rule.</param>
		/// <param name="offset">Cid offset to the range.</param>
		internal void ExtractXmlFile(ushort lowerBound, ushort upperBound, RegistryDesigner type,
			ushort offset)
		{
			// A reversed range is dropped silently, and no rule is added for it.
			if (lowerBound > upperBound)
			{
				return;
			}

			// A rule's span is stored in a ushort field and kept at 0x3FFF or less, so a wider
			// range is split recursively. The second half starts at lowerBound + 0x3FFF, and its
			// CID offset is advanced by the same amount so that its codes still map to the same
			// CIDs.
			if (upperBound - lowerBound > 0x3FFF)
			{
				ExtractXmlFile(lowerBound, (ushort)(lowerBound + 0x3FFF), type, offset);
				ExtractXmlFile((ushort)(lowerBound + 0x3FFF), upperBound, type, (ushort)(offset + 0x3FFF));
				return;
			}

			SolutionResolver r = new SolutionResolver();

			r.SaveFile = lowerBound;

			// NavigateEmulator holds the span (upper minus lower), not the upper bound. For
			// example, codes 0x20 to 0x7E give a span of 0x5E.
			r.NavigateEmulator = (ushort)(upperBound - lowerBound);
			r.ViewPage = type;
			// CloseQueue is the CID of lowerBound. For a table rule, ClonePackage later turns it
			// into an index into InsertStore.
			r.CloseQueue = offset;

			nameEnabled.Add(r);
		}

		/// <summary>
		/// Adds mapping rule.
		/// </summary>
		/// <param name="lowerBound">Beginning if character range.</param>
		/// <param name="upperBound">Ending of character range.</param>
		/// <param name="cid">Cid to map.</param>
		internal void SortDisk(ushort lowerBound, ushort upperBound, ushort cid)
		{
			ushort baseLowerBound = lowerBound;
			ushort baseUpperBound = upperBound;

			ushort mapTo = cid;

			// A range of one code becomes a single-code rule (uriEnabled), and a wider range
			// becomes a range rule (keywordsSet). Both start from the given CID.
			ExtractXmlFile(baseLowerBound, baseUpperBound,
				baseUpperBound - lowerBound != 0 ? RegistryDesigner.keywordsSet : RegistryDesigner.uriEnabled,
				mapTo);
		}

		/// <summary>
		/// Sorts and optimizes generation rules.
		/// </summary>
		internal void ClonePackage()
		{
			if (nameEnabled.Count <= 1)
			{
				return;
			}

			// The rules must be in code order, because DeleteIcon and BatchBuildClient
			// binary-search this list after this method has run.
			nameEnabled.Sort(SolutionResolver.EditAssistant);

			// The list is compacted in place. i marks the last rule kept or merged, and j reads
			// each following rule, which is either merged into rule i or copied to slot i + 1.
			int i = 0;

			int j = 1;
			SolutionResolver r1 = nameEnabled[j];

			for (; j < nameEnabled.Count; j++)
			{
				// generation rule for r1 is save
				if (nameEnabled[j].ViewPage == RegistryDesigner.nameInitialized)
				{
					nameEnabled[++i] = nameEnabled[j];
					continue;
				}

				// if r1 can be appended to r0
				if (nameEnabled[i].TestConnection + 1 == nameEnabled[j].SaveFile)
				{
					// if r1 can be used to extend the virtual code range of r0
					if (nameEnabled[i].TestConnection - nameEnabled[i].SaveFile + nameEnabled[i].CloseQueue + 1
						== nameEnabled[j].CloseQueue)
					{
						// if r0 is a single code or a range
						if (nameEnabled[i].ViewPage == RegistryDesigner.uriEnabled
							|| nameEnabled[i].ViewPage == RegistryDesigner.keywordsSet)
						{
							// This merge is only made while the joined span stays within 0x3FFF.
							// For example, codes 10–12 with CID 100 followed by code 13 with CID
							// 103 become one range rule for codes 10–13.
							if (nameEnabled[j].TestConnection - nameEnabled[i].SaveFile <= 0x3FFF)
							{
								nameEnabled[i].ViewPage = RegistryDesigner.keywordsSet;
								nameEnabled[i].NavigateEmulator
									= (ushort)(nameEnabled[j].TestConnection - nameEnabled[i].SaveFile);

								continue;
							}
						}

						// A table rule followed by a continuing single code: the single CID is
						// appended to InsertStore and the table's span grows to cover the code. If
						// the table is full, rule j is kept as its own rule.
						if (nameEnabled[i].ViewPage == RegistryDesigner.messageSet
							&& nameEnabled[j].ViewPage == RegistryDesigner.uriEnabled)
						{
							if (nameEnabled[j].TestConnection - nameEnabled[i].SaveFile <= 0x3FFF)
							{
								if (TestView(nameEnabled[j].CloseQueue))
								{
									nameEnabled[i].NavigateEmulator = (ushort)(nameEnabled[j].TestConnection - nameEnabled[i].SaveFile);
									continue;
								}
								else
								{
									nameEnabled[++i] = nameEnabled[j];
									continue;
								}
							}
						}


						if (nameEnabled[i].ViewPage == RegistryDesigner.messageSet
							&& nameEnabled[j].ViewPage == RegistryDesigner.keywordsSet)
						{
							nameEnabled[++i] = nameEnabled[j];
							continue;
						}

						nameEnabled[++i] = nameEnabled[j];
					}
					else
					{
						// Two adjacent single codes with unrelated CIDs become a table rule. Both
						// CIDs are pushed to InsertStore, and the rule then reads them from there.
						if (nameEnabled[i].ViewPage == RegistryDesigner.uriEnabled
							&& nameEnabled[j].ViewPage == RegistryDesigner.uriEnabled)
						{
							if (TestView(nameEnabled[i].CloseQueue) && TestView(nameEnabled[j].CloseQueue))
							{
								nameEnabled[i].ViewPage = RegistryDesigner.messageSet;
								nameEnabled[i].NavigateEmulator = (ushort)(nameEnabled[j].TestConnection - nameEnabled[i].SaveFile);
								// Both values were just appended, so the table starts two entries
								// from the end. For example, code 5 → CID 40 and code 6 → CID 90
								// make InsertStore end in 40, 90, and the rule for codes 5–6
								// points at the first of them.
								nameEnabled[i].CloseQueue = (ushort)(rootTimer.Count - 2);

								continue;
							}
							else
							{
								nameEnabled[++i] = nameEnabled[j];
								continue;
							}
						}

						// The same table extension as above, for a single code whose CID does not
						// continue the run.
						if (nameEnabled[i].ViewPage == RegistryDesigner.messageSet
							&& nameEnabled[j].ViewPage == RegistryDesigner.uriEnabled)
						{
							if (nameEnabled[j].TestConnection - nameEnabled[i].SaveFile <= 0x3FFF)
							{
								if (TestView(nameEnabled[j].CloseQueue))
								{
									nameEnabled[i].NavigateEmulator = (ushort)(nameEnabled[j].TestConnection - nameEnabled[i].SaveFile);
									continue;
								}
								else
								{
									nameEnabled[++i] = nameEnabled[j];
									continue;
								}
							}
						}

						nameEnabled[++i] = nameEnabled[j];
					}
				}
				else
				{
					nameEnabled[++i] = nameEnabled[j];
				}
			}
			// Drops the leftover slots after the compacted rules.
			nameEnabled.RemoveRange(i + 1, nameEnabled.Count - i - 1);
		}

		/// <summary>
		/// Finds vector with given length assuming that the seqeuence from index to index 
		/// + vector length contains a code.
		/// </summary>
		/// <param name="data">Bytes to analyze.</param>
		/// <param name="index">First index to analyze.</param>
		/// <param name="length">Vector length used to produce cid.</param>
		/// <returns>Code if included in the CMap ranges or 0 otherwise.</returns>
		internal int FindVector(byte[] data, int index, out int length)
		{
			int result = 0;


			// At most four bytes are read, and fewer near the end of data.
			int vectorLength = Math.Min(data.Length - index, 4); // allways byte based

			for (int i = 0; i < vectorLength; i++) // each byte
			{
				// The code is built big-endian, one byte at a time. After each byte it is checked
				// only against codespace ranges whose byte length equals the bytes read so far.
				// For example, bytes 0x81 0x40 are tried as 0x81 against 1-byte ranges and then as
				// 0x8140 against 2-byte ranges.
				result = result << 8;
				result = result | data[i + index]; // add next byte

				for (int j = 0; j < nameInitialized.Count; j++) // through the ranges
				{
					ReferenceAttribute currentRange = nameInitialized[j];
					if (currentRange.ClosePane == i + 1)
					{
						if (result >= currentRange.SaveFile && result <= currentRange.NavigateEmulator)
						{
							length = i + 1;
							return result;
						}
					}
				}
			}

			// When no range matches, one byte is consumed and 0 is returned, so the caller can
			// still move forward.
			length = 1;
			return 0;
		}

		/// <summary>
		/// Return CID for given code if map mode is used.
		/// </summary>
		/// <param name="code">Code to map</param>
		/// <returns></returns>
		internal int DeleteIcon(int code)
		{
			int result = -1;

			// Binary search over the sorted rules, treating SaveFile and TestConnection as each
			// rule's first and last code.
			int lo = 0, hi = nameEnabled.Count - 1;

			while (lo <= hi)
			{
				int i = (lo + hi) >> 1;

				if (code < nameEnabled[i].SaveFile)
				{
					hi = i - 1;
					continue;
				}

				if (code > nameEnabled[i].TestConnection)
				{
					lo = i + 1;
					continue;
				}

				// Offset of the code within the rule plus the rule's CloseQueue. For a range rule
				// this is the CID itself. For a table rule it is an index into InsertStore.
				int Byte0 = code - nameEnabled[i].SaveFile + nameEnabled[i].CloseQueue;

				if (nameEnabled[i].ViewPage == RegistryDesigner.messageSet)
				{
					return rootTimer[Byte0];
				}

				// A nameInitialized rule has no single CID here, so -1 is returned.
				// BatchBuildClient handles this kind of rule.
				if (nameEnabled[i].ViewPage == RegistryDesigner.nameInitialized)
				{
					return -1;
				}

				return Byte0;
			}


			// An unmatched code is looked up in the parent table. Without a parent the result is
			// -1.
			if (keywordsSet != null)
			{
				result = keywordsSet.DeleteIcon(code);
			}

			return result;
		}

		/// <summary>
		/// Return one or more CIDs values for given code if definition is used.
		/// </summary>
		/// <param name="code">Code to map.</param>
		/// <param name="cids">Array to store the values.</param>
		/// <returns>Number of cid values returned.</returns>
		internal int BatchBuildClient(int code, int[] cids)
		{
			int result = 0;

			int lo = 0, hi = nameEnabled.Count - 1;

			while (lo <= hi)
			{
				int i = (lo + hi) >> 1;

				if (code < nameEnabled[i].SaveFile)
				{
					hi = i - 1;
					continue;
				}

				if (code > nameEnabled[i].TestConnection)
				{
					lo = i + 1;
					continue;
				}

				int offset = code - nameEnabled[i].SaveFile + nameEnabled[i].CloseQueue;

				// The same search as DeleteIcon, but results are written to cids, and the count of
				// values written is returned.
				if (nameEnabled[i].ViewPage == RegistryDesigner.messageSet)
				{
					cids[0] = rootTimer[offset];
					return 1;
				}

				if (nameEnabled[i].ViewPage == RegistryDesigner.nameInitialized)
				{
					// For a nameInitialized rule, InsertStore[CloseQueue] holds a count n, and the
					// n CIDs follow it. cids must have room for all n.
					int max = nameEnabled[i].CloseQueue;
					for (int j = 0; j < rootTimer[max]; j++)
					{
						cids[j] = rootTimer[max + j + 1];
					}
					return rootTimer[max];
				}
				else
				{
					cids[0] = offset;
					return 1;
				}
			}

			// A code that no rule matches is passed to the parent table. Without a parent, 0 is
			// returned and cids is left untouched.
			if (this.keywordsSet != null)
			{
				result = this.keywordsSet.BatchBuildClient(code, cids);
			}

			return result;
		}

		/// <summary>
		/// Builds an identity table named "Identity-H" or "Identity-V". It has one codespace range
		/// of codeLength bytes over 0 to 0xFFFF and maps every code to the CID of the same value.
		/// The range is split by ExtractXmlFile and then merged by ClonePackage.
		/// </summary>
		internal static TeltanexInvoker AddDomain(bool horizontal, int codeLength)
		{
			TeltanexInvoker invoker = new TeltanexInvoker();

			invoker.TestConnection = "Identity-" + (horizontal == false ? "V" : "H");
			invoker.CloseQueue = horizontal;

			invoker.EditAssistant.Add(new ReferenceAttribute((ushort)codeLength, 0, ushort.MaxValue));

			invoker.SortDisk(0, ushort.MaxValue, 0);

			invoker.ClonePackage();


			return invoker;
		}

		/// <summary>
		/// Appends a value to InsertStore unless it already holds 65536 entries, the most that a
		/// ushort index can reach. It returns false when nothing was added, so callers keep the
		/// rule separate instead.
		/// </summary>
		private bool TestView(ushort value)
		{
			if (rootTimer.Count >= ushort.MaxValue + 1)
			{
				return false;
			}

			rootTimer.Add(value);
			return true;
		}

		/// <summary>
		/// Parses a CMap stream token by token. The begin/end keywords switch between reading
		/// codespace ranges, single CID mappings and CID ranges. For each token, the parsed value
		/// and the token's byte length are both stored in values, so each token takes two slots.
		/// </summary>
		internal static TeltanexInvoker FindDeployment(PdfCosStream cmapStream)
		{
			TeltanexInvoker result = new TeltanexInvoker();

			result.CloseQueue = true;

			byte[] array = new byte[0x4000];

			bool codespaceBaseMapped = false;
			bool rangeBaseMapped = false;
			bool mapBaseMapped = false;

			PdfBlockStream stream = cmapStream.DecodedStream as PdfBlockStream;

			bool end = false;
			int length = 0;

			int max = 0;

			ushort[] values = new ushort[128];

			TeltanexSet cs = new TeltanexSet(stream);

			XmlFileToken type = XmlFileToken.optionsHeader;

			while (!end)
			{
				length = cs.SearchSolution(array, out type);

				// A negative length or an optionsHeader token stops the parse. The rules collected
				// so far are still merged and returned.
				if (length < 0 || type == XmlFileToken.optionsHeader)
				{
					end = true;
					break;
				}

				// Tokens are compared as trimmed UTF-8 text, so keyword matching depends on exact
				// spelling.
				string value = System.Text.Encoding.UTF8.GetString(array, 0, length).Trim();
				if (value == "begincodespacerange")
				{
					mapBaseMapped = true;
					max = 0;

					continue;
				}

				if (value == "endcodespacerange")
				{
					mapBaseMapped = false;
					continue;
				}

				if (value == "begincidchar")
				{
					codespaceBaseMapped = true;
					max = 0;

					continue;
				}

				if (value == "begincidrange")
				{
					rangeBaseMapped = true;
					max = 0;

					continue;
				}

				if (value == "endcidchar")
				{
					codespaceBaseMapped = false;
					continue;
				}

				if (value == "endcidrange")
				{
					rangeBaseMapped = false;
					continue;
				}

				if (mapBaseMapped)
				{
					// A codespace range takes two tokens (four slots). The first token's byte
					// length becomes the range's byte count, and the two values are its bounds.
					values[max++] = ChangeStub(array, length);
					values[max++] = (ushort)length;
					if (max == 4)
					{
						result.EditAssistant.Add(new ReferenceAttribute(values[1], values[0], values[2]));
						max = 0;
					}
					continue;
				}

				if (codespaceBaseMapped || rangeBaseMapped)
				{
					// A propStoreAvailable token is read as raw bytes. Any other token is read as
					// decimal digits, which is the form CIDs take here.
					if (type == XmlFileToken.propStoreAvailable)
						values[max++] = ChangeStub(array, length);
					else
						values[max++] = (ushort)ListMenu(array, length);

					values[max++] = (ushort)length;
					if (max == 4)
					{
						// A cidchar entry is a code followed by a CID, which adds a single-code
						// rule at four slots.
						if (codespaceBaseMapped)
						{
							result.ExtractXmlFile(values[0], values[0], RegistryDesigner.uriEnabled, values[2]);
							max = 0;
						}
					}
					if (max == 6)
					{
						// A cidrange entry is low code, high code and start CID, which adds a
						// range rule at six slots.
						if (rangeBaseMapped)
						{
							result.ExtractXmlFile(values[0], values[2], RegistryDesigner.keywordsSet, values[4]);
						}
						max = 0;
					}
				}
			}

			result.ClonePackage();


			return result;
		}

		/// <summary>
		/// Reads one 'word' from a CMap stream.
		/// </summary>
		/// <param name="stream">Stream reader.</param>
		/// <param name="buffer">Buffer for bytes being read from the stream.</param>
		/// <returns>Lengdth of the word read from the stream.</returns>
		private static int ClearPage(Stream stream, byte[] buffer)
		{
			// Reads one whitespace-separated word. Leading spaces, CR, LF and tabs are skipped,
			// and the read stops at the next whitespace, at end of stream, or when the buffer is
			// full. It returns 0 if the stream holds no more words.
			int wordLength = 0;
			int count = 0;
			bool foundWord = false;

			while (wordLength < buffer.Length)
			{
				count = stream.ReadByte();
				if (count == -1)
				{
					break;
				}

				if (count == ' ' || count == '\r' || count == '\n' || count == '\t')
				{
					if (!foundWord)
					{
						continue;
					}
					break;
				}

				buffer[wordLength++] = (byte)count;

				foundWord = true;
			}

			return wordLength;
		}

		/// <summary>
		/// Changes array of 2-bytes to a hex equivalent.
		/// </summary>
		/// <param name="array">Array of bytes.</param>
		/// <param name="length">Length of an array.</param>
		/// <returns>16-bit hex eqivalent of byte array.</returns>
		private static ushort ChangeStub(byte[] array, int length)
		{
			// One byte is taken as is, and two bytes are joined big-endian, so 0x12 0x34 gives
			// 0x1234. Any other length gives 0.
			ushort result = 0;

			if (length == 1)
			{
				result = array[0];
			}
			else if (length == 2)
			{
				result = (ushort)((array[0] << 8) + array[1]);
			}

			return result;
		}

		/// <summary>
		/// Changes array of bytes to a decimal equivalent.
		/// </summary>
		/// <param name="array">Byte array to change to number.</param>
		/// <param name="length">Length of the array.</param>
		/// <returns>Decimal equivalent of the array.</returns>
		private static int ListMenu(byte[] array, int length)
		{
			// Reads the bytes as ASCII decimal digits, the rightmost carrying weight 1. For
			// example, "123" gives 3 + 20 + 100 = 123. The bytes are assumed to be digits.
			int result = 0;
			int weight = 1;

			for (int i = length - 1; i >= 0; i--)
			{
				result += ((array[i] - '0') * weight);
				weight *= 10;
			}

			return result;
		}

		/// <summary>
		/// Picks a built-in table by predefined CMap name, including the leading slash. Several
		/// names share one builder, and any other name throws NotSupportedException.
		/// </summary>
		internal static TeltanexInvoker AddConnection(string name)
		{
			TeltanexInvoker result = null;

			switch (name)
			{
				case "/Adobe-GB1-UCS2":
					result = HideOutline();
					break;
				case "/UniCNS-UTF16-H":
					result = ReduceTemplate();
					break;
				case "/UniJIS-UTF16-H":
					result = ExtractCommand();
					break;
				case "/Adobe-Japan1-UCS2":
				case "/Adobe-Japan2-UCS2":
					result = BatchBuildProcess();
					break;
				case "/Adobe-Korea1-UCS2":
					result = SelectFile();
					break;
				case "/83pv-RKSJ-H":
					result = DeployMemory();
					break;
				case "/90ms-RKSJ-H":
				case "/90ms-RKSJ-V":
					result = BatchBuildDialog();
					break;
				case "/KSCpc-EUC-H":
					result = DeleteAssembly();
					break;
				case "/KSCms-UHC-H":
					result = IncreaseActivator();
					break;
				case "/90msp-RKSJ-H":
					result = OrderPartition();
					break;
				case "/UniGB-UCS2-H":
					result = SearchStore();
					break;
				case "/UniGB-UCS2-V":
					result = CheckDevice();
					break;
				case "/UniKS-UCS2-H":
					result = GenerateCondition();
					break;
				case "/UniCNS-UCS2-H":
					result = CheckProcess();
					break;
				case "/UniGB-UTF16-H":
					result = TestVector();
					break;
				case "/UniJIS-UCS2-H":
					result = ExtractCommand();
					break;
				case "/UniJIS-UCS2-V":
					result = FreeResource();
					break;
				case "/UniKS-UTF16-H":
					result = EditActivator();
					break;
				case "/GBK-EUC-H":
				case "/GBKp-EUC-H":
					result = SplitSolution();
					break;
				case "/KSC-EUC-H":
					result = PrintActivity();
					break;
				case "/GBK2K-H":
				case "/GBK2K-V":
					result = FreePath();
					break;
				case "/Adobe-CNS1-UCS2":
					result = OpenToolbar();
					break;
				case "/UniJIS-UCS2-HW-H":
					result = OpenFile();
					break;
				default:
					throw new NotSupportedException();
			}

			return result;
		}
	}
}
