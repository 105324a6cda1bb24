/*
 * Maps character codes read from byte strings to integer values. ReadCode cuts a code of one to
 * four bytes using the length-tagged ranges in _ranges, and Get or GetLigature then resolve that
 * code by binary search over the span nodes in _nodes, trying the chained CurrentXml map when no
 * node matches. Builders add spans through Insert and must call Lookup afterwards: it sorts the
 * nodes, which the searches rely on, and merges neighbouring spans, moving scattered values into
 * the shared _indices list. LoadXml builds a fixed map, LoadFile parses a decoded stream, and
 * TestLoadXml chooses a builder by matching a name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal partial class StreamFactory
	{
		private string _fileName;
		/// <summary>
		/// Next map in the chain; Get and GetLigature defer to it when no local node covers the
		/// code.
		/// </summary>
		private StreamFactory wrapper;
		private bool singlerange;
		/// <summary>
		/// Code-space ranges that ReadCode tests, each tagged with the byte length a code must have
		/// to match it.
		/// </summary>
		private List<AddinSet> _ranges;
		private List<OutlineHelper> _nodes;
		/// <summary>
		/// Value table for the list-type nodes that Lookup creates; such a node's BuildSelection is
		/// a position in this list, not a value.
		/// </summary>
		private List<ushort> _indices;

		internal StreamFactory()
		{
			_ranges = new List<AddinSet>();
			_nodes = new List<OutlineHelper>();
			_indices = new List<ushort>();
		}

		internal string XmlFileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		internal StreamFactory CurrentXml
		{
			get { return wrapper; }
			set { wrapper = value; }
		}

		internal bool SingleRange
		{
			get { return singlerange; }
			set { singlerange = value; }
		}

		internal List<AddinSet> Ranges
		{
			get { return _ranges; }
		}

		internal List<OutlineHelper> Nodes
		{
			get { return _nodes; }
		}

		internal List<ushort> Indices
		{
			get { return _indices; }
		}


		/// <summary>
		/// Positions are stored in the ushort BuildSelection, so the list is capped at 0x10000
		/// entries; false tells Lookup to keep the nodes unmerged.
		/// </summary>
		private bool Add(ushort index)
		{
			if (_indices.Count >= 0x10000)
				return false;

			else
				_indices.Add(index);

			return true;
		}

		internal void Insert(ushort start, ushort end, AddinTable table, ushort index)
		{
			// Inverted spans are dropped without error.
			if (start > end)
				return;

			else if ((end - start) > 0x3FFF)
			{
				// A span wider than 0x3FFF is cut into a piece of width 0x3FFF plus a remainder,
				// recursively. The index advances by the same amount, so every code still gets
				// start-relative index + offset; for example Insert(0, 20000, t, 0) gives a first
				// piece from 0 with index 0 and a second from 16383 with index 16383.
				Insert(start, (ushort)(start + 0x3FFF), table, index);
				Insert((ushort)(start + 0x3FFF), end, table, (ushort)(index + 0x3FFF));
				return;
			}
			var node = new OutlineHelper();
			node.FormatReference = start;
			// Stores the width, not the end code; Get reads the node's upper bound from
			// RebuildXmlFile.
			node.UnregisterPartition = (ushort)(end - start);
			node.RemoveContext = table;
			node.BuildSelection = index;
			_nodes.Add(node);
		}

		internal void Insert(ushort start, ushort end, ushort index)
		{

			// A single code becomes a previousMessage node and anything wider a wrapperInitialized
			// span.
			Insert(start, end, start == end ? AddinTable.previousMessage : AddinTable.wrapperInitialized, index);
		}

		internal void Lookup()
		{
			if (_nodes.Count <= 1)
				return;

			// Get and GetLigature binary-search on FormatReference, so this sort must leave the
			// nodes ordered by starting code.
			_nodes.Sort(OutlineHelper.QuoteRegistry);

			// In-place compaction: wri is the last kept node and rdr the next candidate; a
			// candidate is either folded into _nodes[wri] or copied to the slot after it.
			int wri = 0;
			int rdr = 1;
			while (rdr < _nodes.Count)
			{
				var node2 = _nodes[rdr];
				// handlerDisposed nodes hold a counted sequence in _indices and are never merged.
				if (node2.RemoveContext == AddinTable.handlerDisposed)
				{
					_nodes[++wri] = _nodes[rdr];
				}
				// if consecutive ranges
				else if (_nodes[wri].RebuildXmlFile + 1 == _nodes[rdr].FormatReference)
				{
					// if consecutive indices
					if ((_nodes[wri].RebuildXmlFile - _nodes[wri].FormatReference) + _nodes[wri].BuildSelection + 1 == _nodes[rdr].BuildSelection)
					{
						// single or range node, and width in range: extend to a range
						if ((_nodes[wri].RemoveContext == AddinTable.previousMessage || _nodes[wri].RemoveContext == AddinTable.wrapperInitialized)
						  && (_nodes[rdr].RebuildXmlFile - _nodes[wri].FormatReference) <= 0x3FFF)
						{
							// Example: a node covering 10..12 with index 5, followed by a single
							// code 13 with index 8, becomes one span 10..13 starting at index 5,
							// as long as the total width stays within 0x3FFF.
							_nodes[wri].RemoveContext = AddinTable.wrapperInitialized;
							_nodes[wri].UnregisterPartition = (ushort)(_nodes[rdr].RebuildXmlFile - _nodes[wri].FormatReference);
						}
						else if (_nodes[wri].RemoveContext == AddinTable.fontCollection
						  && (_nodes[rdr].RemoveContext == AddinTable.previousMessage)
						  && (_nodes[rdr].RebuildXmlFile - _nodes[wri].FormatReference <= 0x3FFF))
						{
							// A list node takes the next single code by appending its value to
							// _indices, which works only while the list's entries stay at the end
							// of _indices.
							if (!Add(_nodes[rdr].BuildSelection))
								_nodes[++wri] = _nodes[rdr];
							else
								_nodes[wri].UnregisterPartition = (ushort)(_nodes[rdr].RebuildXmlFile - _nodes[wri].FormatReference);
						}
						else
							_nodes[++wri] = _nodes[rdr];
					}
					else
					{
						// Adjacent codes whose values don't follow on: two single nodes turn into
						// a two-entry list node.
						if (_nodes[wri].RemoveContext == AddinTable.previousMessage && _nodes[rdr].RemoveContext == AddinTable.previousMessage)
						{
							if (Add(_nodes[wri].BuildSelection) && Add(_nodes[rdr].BuildSelection))
							{
								_nodes[wri].RemoveContext = AddinTable.fontCollection;
								_nodes[wri].UnregisterPartition = (ushort)(_nodes[rdr].RebuildXmlFile - _nodes[wri].FormatReference);
								// The node now points at the two values just appended, so Get
								// reads _indices[BuildSelection + offset].
								_nodes[wri].BuildSelection = (ushort)(_indices.Count - 2);
							}
							else
								_nodes[++wri] = _nodes[rdr];

						}
						else if (_nodes[wri].RemoveContext == AddinTable.fontCollection && _nodes[rdr].RemoveContext == AddinTable.previousMessage
						  && (_nodes[rdr].RebuildXmlFile - _nodes[wri].FormatReference <= 0x3FFF))
						{
							if (Add(_nodes[rdr].BuildSelection))
								_nodes[wri].UnregisterPartition = (ushort)(_nodes[rdr].RebuildXmlFile - _nodes[wri].FormatReference);
							else
								_nodes[++wri] = _nodes[rdr];
						}
						else
							_nodes[++wri] = _nodes[rdr];
					}
				}
				// ranges not consecutive
				else
					_nodes[++wri] = _nodes[rdr];

				// The copy branches keep wri strictly behind rdr, so nothing unread is
				// overwritten.
				++rdr;
			}
			// Drops the slots left past the compacted end.
			_nodes.RemoveRange(wri + 1, _nodes.Count - wri - 1);
		}

		internal int ReadCode(byte[] bytes, int offset, out int length)
		{
			int code = 0;
			// Reads at most four bytes and never past the end of the array.
			int max = Math.Min(bytes.Length - offset, 4);
			for (int i = 0; i < max; i++)
			{
				// Bytes accumulate big-endian. With bytes 0x01 0x41 and a length-2 range
				// 0x0100..0x01FF, the first pass gives 0x01 with no length-1 match, and the second
				// gives 0x0141, which matches and returns with length 2.
				code = (code << 8) | bytes[i + offset];
				for (int j = 0; j < _ranges.Count; j++)
				{
					if (_ranges[j].CopyEmulator == i + 1
					  && code >= _ranges[j].FormatReference
					  && code <= _ranges[j].UnregisterPartition)
					{
						length = i + 1;
						return code;
					}
				}
			}
			// When nothing matches, one byte is consumed and code 0 is returned, so the caller
			// still moves forward.
			length = 1;
			return 0;
		}


		internal int Get(int chr)
		{
			int left = 0, right = _nodes.Count - 1;
			while (left <= right)
			{
				int mid = (left + right) >> 1;
				if (chr < _nodes[mid].FormatReference)
				{
					right = mid - 1;
					continue;
				}
				if (chr > _nodes[mid].RebuildXmlFile)
				{
					left = mid + 1;
					continue;
				}
				// map index
				int ind = _nodes[mid].BuildSelection + (chr - _nodes[mid].FormatReference);

				if (_nodes[mid].RemoveContext == AddinTable.fontCollection)
					return ind >= 0 && ind < _indices.Count ? _indices[ind] : -1;
				else if (_nodes[mid].RemoveContext == AddinTable.handlerDisposed)
					return -1;

				// Single and span nodes return the computed index itself.
				return ind;
			}
			// look in other maps
			if (wrapper != null)
				return wrapper.Get(chr);

			return -1;
		}


		/// <summary>
		/// Writes the values for chr into actualLongestStr and returns how many it wrote, 0 meaning
		/// none.
		/// </summary>
		internal int GetLigature(int chr, int[] actualLongestStr)
		{
			int left = 0, right = _nodes.Count - 1;
			while (left <= right)
			{
				int mid = (left + right) >> 1;
				if (chr < _nodes[mid].FormatReference)
				{
					right = mid - 1;
					continue;
				}
				if (chr > _nodes[mid].RebuildXmlFile)
				{
					left = mid + 1;
					continue;
				}
				// map index
				int ind = _nodes[mid].BuildSelection + (chr - _nodes[mid].FormatReference);

				if (_nodes[mid].RemoveContext == AddinTable.fontCollection)
				{
					if (ind < 0 || ind >= _indices.Count)
						return 0;
					actualLongestStr[0] = _indices[ind];
					return 1;
				}
				else if (_nodes[mid].RemoveContext == AddinTable.handlerDisposed)
				{
					// A sequence node's BuildSelection points at a count in _indices, followed by
					// that many values.
					int first = _nodes[mid].BuildSelection;
					// Returns 0 when the count or its values lie outside _indices, or the caller's
					// array is too short to hold them.
					if (first >= _indices.Count
					  || first + _indices[first] >= _indices.Count
					  || _indices[first] > actualLongestStr.Length)
						return 0;
					for (int i = 0; i < _indices[first]; i++)
						actualLongestStr[i] = _indices[first + i + 1];
					return _indices[first];
				}
				else
				{
					actualLongestStr[0] = ind;
					return 1;
				}
			}
			// look in other maps
			if (wrapper != null)
				return wrapper.GetLigature(chr, actualLongestStr);

			return 0;
		}


		internal static StreamFactory LoadXml(bool prove, int limit)
		{
			var OrdinalValue = new StreamFactory();
			// The name is assembled from two stored strings, the second chosen by prove.
			OrdinalValue.XmlFileName = TreeNodeStream.RebuildEmulator(541698)
			  + (prove ? TreeNodeStream.RebuildEmulator(31690) : TreeNodeStream.RebuildEmulator(160480));

			OrdinalValue.SingleRange = prove;

			// A single range accepting codes 0..65535 whose byte length is limit.
			OrdinalValue.Ranges.Add(new AddinSet((ushort)limit, 0, 65535));
			// After Insert splits it into chunks, each chunk's index equals its first code, so Get
			// returns chr unchanged for every code from 0 to 65535.
			OrdinalValue.Insert(0, 65535, 0);
			OrdinalValue.Lookup();

			return OrdinalValue;
		}

		internal static StreamFactory LoadFile(PdfCosStream stream)
		{
			var retval = new StreamFactory();
			retval.SingleRange = true;

			byte[] bytes = new byte[16384];
			bool mappingRanges = false;
			bool mappingIndices = false;
			bool mappingFileSize = false;
			var cos = stream.DecodedStream as PdfBlockStream;

			bool eof = false;
			int bytesRead = 0;
			int ind = 0;

			var elts = new ushort[128];

			// Tokens come from the decoded stream; the loop ends at a negative byte count or a
			// lastReason token type.
			var lex = new FileLayout(cos);

			var ttype = ConnectionResolver.lastReason;

			while (!eof)
			{
				bytesRead = lex.UncheckConfig(bytes, out ttype);

				if (bytesRead < 0 || ttype == ConnectionResolver.lastReason)
				{
					eof = true;
					break;
				}


				// Marker tokens switch the three parsing modes on or off and reset the element
				// cursor, so each mode's groups start aligned.
				string s = Encoding.UTF8.GetString(bytes, 0, bytesRead).Trim();
				if (s == TreeNodeStream.RebuildEmulator(541717))
				{
					mappingFileSize = true;
					ind = 0;
				}
				else if (s == TreeNodeStream.RebuildEmulator(541756))
					mappingFileSize = false;
				else if (s == TreeNodeStream.RebuildEmulator(541791))
				{
					mappingRanges = true;
					ind = 0;
				}
				else if (s == TreeNodeStream.RebuildEmulator(541816))
				{
					mappingIndices = true;
					ind = 0;
				}
				else if (s == TreeNodeStream.RebuildEmulator(541843))
					mappingRanges = false;
				else if (s == TreeNodeStream.RebuildEmulator(541864))
					mappingIndices = false;

				else if (mappingFileSize)
				{
					// Each token stores its code and its byte length, so elts holds code, length,
					// code, length.
					elts[ind++] = ToCode(bytes, bytesRead);
					elts[ind++] = (ushort)bytesRead;

					if (ind == 4)
					{
						// Two tokens make one range: the first token's byte length, then the low
						// and the high code.
						retval.Ranges.Add(new AddinSet(elts[1], elts[0], elts[2]));
						ind = 0;
					}
				}
				else if (mappingRanges || mappingIndices)
				{
					// idHeader tokens are read as raw 1- or 2-byte codes and other tokens as
					// decimal numbers.
					if (ttype == ConnectionResolver.idHeader)
					{
						elts[ind++] = ToCode(bytes, bytesRead);
					}
					else
					{
						// dont support values greater than ushort.maxvalue (65535)
						elts[ind++] = (ushort)ToNumber(bytes, bytesRead);
					}

					// The token length fills every second slot, so values sit at even positions of
					// elts.
					elts[ind++] = (ushort)bytesRead;

					if (ind == 4)
					{
						if (mappingRanges)
						{
							// Two tokens in range mode: code elts[0] maps to value elts[2].
							retval.Insert(elts[0], elts[0], AddinTable.previousMessage, elts[2]);
							ind = 0;
						}
						else if (!mappingIndices)
							ind = 0;
					}
					else if (ind == 6)
					{
						if (mappingIndices)
						{
							// Three tokens in index mode: codes elts[0]..elts[2] map to values
							// from elts[4] upward.
							retval.Insert(elts[0], elts[2], AddinTable.wrapperInitialized, elts[4]);
						}
						ind = 0;
					}
				}
			}
			// Sorts and merges what was inserted; the map cannot be searched before this.
			retval.Lookup();
			return retval;
		}


		/// <summary>
		/// Skips leading spaces, tabs and line breaks, then copies bytes until whitespace, end of
		/// stream or a full buffer; returns 0 once the stream is exhausted.
		/// </summary>
		private static int ReadToken(Stream stream, byte[] bytes)
		{
			int numBytes = 0;
			int tmp = 0;
			bool hasBytes = false;
			while (numBytes < bytes.Length)
			{
				tmp = stream.ReadByte();

				if (tmp == -1)
					break;

				if (tmp == ' ' || tmp == '\n' || tmp == '\r' || tmp == '\t')
				{
					if (hasBytes)
						break;
					else continue;
				}

				hasBytes = true;

				bytes[numBytes++] = (byte)tmp;
			}
			return numBytes;
		}

		private static ushort ToCode(byte[] bytes, int numBytes)
		{
			ushort num = 0;
			// Big-endian: {0x12, 0x34} gives 0x1234; any length other than 1 or 2 gives 0.
			if (numBytes == 1)
				num = bytes[0];
			else if (numBytes == 2)
				num = (ushort)((bytes[0] * 256) + bytes[1]);

			return num;
		}

		private static int ToNumber(byte[] bytes, int numBytes)
		{
			int num = 0;
			int mul = 1;
			for (int i = numBytes - 1; i >= 0; --i)
			{
				// Digits are added from the right with a growing power of ten, so "456" gives 6 +
				// 50 + 400; there is no sign or digit check.
				num += ((bytes[i] - '0') * mul);
				mul *= 10;
			}
			return num;
		}


		internal static StreamFactory TestLoadXml(string val)
		{
			StreamFactory retval = null;
			if (val != null)
			{
				var seg = val.Length;
				// Length, then one character position, narrows the candidates before the full
				// string comparison.
				switch (seg)
				{
					case 0x0F:

						switch (val[4])
						{
							case 'C':
								if (val == TreeNodeStream.RebuildEmulator(541920))
									retval = DeployEmulator();
								break;
							case 'J':
								if (val == TreeNodeStream.RebuildEmulator(71187))
									retval = OrderDisk();
								break;
							case 'b':
								if (val == TreeNodeStream.RebuildEmulator(541630))
									retval = HideMethod();
								break;
						}
						break;

					case 0x12:

						switch (val[7])
						{
							case 'J':
								if (val == TreeNodeStream.RebuildEmulator(541661)
								 || val == TreeNodeStream.RebuildEmulator(541951))
									retval = TestPage();
								break;
							case 'K':
								if (val == TreeNodeStream.RebuildEmulator(541988))
									retval = DisposeMethod();
								break;
						}
						break;

					case 0x0C:

						switch (val[4])
						{
							case 'v':
								if (val == TreeNodeStream.RebuildEmulator(542025))
									retval = AllocatePartition();
								break;
							case 's':
								if (val == TreeNodeStream.RebuildEmulator(542050)
								 || val == TreeNodeStream.RebuildEmulator(542075))
									retval = BatchBuildDialog();
								break;
							case 'p':
								if (val == TreeNodeStream.RebuildEmulator(542100))
									retval = RebuildPartition();
								break;
							case 'm':
								if (val == TreeNodeStream.RebuildEmulator(542125))
									retval = OpenDomain();
								break;
						}
						break;

					case 0x0D:

						switch (val[4])
						{
							case 's':
								if (val == TreeNodeStream.RebuildEmulator(542150))
									retval = OpenBuilder();
								break;
							case 'G':
								if (val == TreeNodeStream.RebuildEmulator(71274))
									retval = RegisterDeployment();
								else if (val == TreeNodeStream.RebuildEmulator(542177))
									retval = OrderBitmap();
								break;
							case 'K':
								if (val == TreeNodeStream.RebuildEmulator(71218))
									retval = OrderResource();
								break;
						}
						break;

					case 0x0E:

						switch (val[4])
						{
							case 'C':
								if (val == TreeNodeStream.RebuildEmulator(71245))
									retval = SearchDisk();
								break;
							case 'G':
								if (val == TreeNodeStream.RebuildEmulator(542204))
									retval = UpdateFunction();
								break;
							case 'J':
								if (val == TreeNodeStream.RebuildEmulator(71158))
									retval = OrderDisk();
								else if (val == TreeNodeStream.RebuildEmulator(542233))
									retval = RegisterComponent();
								break;
							case 'K':
								if (val == TreeNodeStream.RebuildEmulator(542262))
									retval = CloseDisk();
								break;
						}
						break;

					case 0x0A:

						switch (val[1])
						{
							case 'G':
								if (val == TreeNodeStream.RebuildEmulator(542291))
									retval = IncreaseAssistant();
								break;
							case 'E':
								if (val == TreeNodeStream.RebuildEmulator(542312))
									retval = CheckView();
								else if (val == TreeNodeStream.RebuildEmulator(542333))
									retval = ProcessRegistry();
								break;
							case 'K':
								if (val == TreeNodeStream.RebuildEmulator(542354))
									retval = ConnectVector();
								break;
						}
						break;

					case 0x08:

						switch (val[7])
						{
							case 'H':
								if (val == TreeNodeStream.RebuildEmulator(542398))
									retval = FindActivity();
								break;
							case 'V':
								if (val == TreeNodeStream.RebuildEmulator(542415))
									retval = FindActivity();
								break;
						}
						break;

					case 0x10:
						if (val == TreeNodeStream.RebuildEmulator(541887))
							retval = ExitContext();
						break;

					case 0x0B:
						if (val == TreeNodeStream.RebuildEmulator(542375))
							retval = IncreaseAssistant();
						break;

					case 0x11:
						if (val == TreeNodeStream.RebuildEmulator(542432))
							retval = SplitDrive();
						break;
				}
			}

			// Null or unmatched names end in NotSupportedException, so callers never receive null.
			if (retval == null)
				throw new NotSupportedException(TreeNodeStream.RebuildEmulator(542467) + val + TreeNodeStream.RebuildEmulator(542486));


			return retval;
		}
	}


}
