/*
 * Maps byte-encoded character codes to numeric values through a table of code ranges, falling back
 * to a parent table when a code is not found. The two builders shown, OpenIcon (which parses
 * tokens from a decoded PDF stream) and ReduceEditor (which builds a full 0–0xffff identity map),
 * add ranges through ExtractTemplate and then call ToggleAspect. ToggleAspect sorts the list and
 * merges neighbouring ranges, which the binary searches in DisconnectDomain and OpenXmlFile rely
 * on. ReduceAssistant uses the byte-length ranges in codeSpaceRanges to decide how many input
 * bytes form one code. Ranges of the filterList kind point into the shared values pool instead of
 * holding a direct offset.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MivaFen.Render.Mono
{
	internal partial class ActivatorStack
	{
		string name;

		/// <summary>
		/// Table that both lookups consult, recursively along the chain, when a code falls in none
		/// of this table's ranges.
		/// </summary>
		ActivatorStack parent;

		bool flag;

		/// <summary>
		/// Byte-length ranges that ReduceAssistant matches against; OpenIcon fills them from paired
		/// operands.
		/// </summary>
		List<ToolboxStream> codeSpaceRanges;

		/// <summary>
		/// Ranges searched by binary search, so they must be sorted by ToggleAspect before any
		/// lookup.
		/// </summary>
		List<ProjectStream> ranges;

		/// <summary>
		/// Shared pool used by filterList ranges (one entry per code) and by optionsToken ranges (a
		/// count followed by that many entries).
		/// </summary>
		List<ushort> values;

		internal ActivatorStack()
		{
			codeSpaceRanges = new List<ToolboxStream>();
			ranges = new List<ProjectStream>();
			values = new List<ushort>();
		}

		internal string ClearBitmap { get { return name; } set { name = value; } }

		internal ActivatorStack FindContext { get { return parent; } set { parent = value; } }

		internal bool EnablePath { get { return flag; } set { flag = value; } }

		internal List<ToolboxStream> UpdateTreeNode { get { return codeSpaceRanges; } }

		internal List<ProjectStream> LoadPath { get { return ranges; } }

		internal List<ushort> ListOutline { get { return values; } }

		/// <summary>
		/// Appends to the pool unless it already holds 65536 entries, so every pool index still
		/// fits the ushort offsets stored in ranges. Callers fall back to keeping ranges separate
		/// when this returns false.
		/// </summary>
		bool RemoveFunction(ushort value)
		{
			if (values.Count >= 65536)
				return false;
			values.Add(value);
			return true;
		}

		/// <summary>
		/// Adds a range that maps start..end to value onward; a reversed pair (start &gt; end) adds
		/// nothing.
		/// </summary>
		internal void ExtractTemplate(ushort start, ushort end, FileResolver kind, ushort value)
		{
			if (start > end)
				return;
			// Spans wider than 0x3fff are split recursively, and each later piece's value is
			// advanced by the same 0x3fff step as its start.
			if (end - start > 0x3fff)
			{
				ExtractTemplate(start, (ushort)(start + 0x3fff), kind, value);
				ExtractTemplate((ushort)(start + 0x3fff), end, kind, (ushort)(value + 0x3fff));
			}
			else
			{
				ProjectStream range = new ProjectStream();
				range.FormatActivity = start;
				// Stores the span (end minus start), not the end code; lookups treat ClearBitmap
				// as the last code.
				range.SearchTemplate = (ushort)(end - start);
				range.FindContext = kind;
				range.EnablePath = value;
				ranges.Add(range);
			}
		}

		/// <summary>
		/// A single code (low == high) becomes an activeUserData range; any wider span becomes a
		/// generatorHandle range.
		/// </summary>
		internal void IncreaseCommand(ushort low, ushort high, ushort value)
		{
			ushort start = low;
			ushort end = high;
			FileResolver routine = high - low == 0 ? FileResolver.activeUserData : FileResolver.generatorHandle;
			ExtractTemplate(start, end, routine, value);
		}

		/// <summary>
		/// Sorts the ranges, then folds each range j into the last kept range i when the codes are
		/// contiguous, or appends j as the next kept range.
		/// </summary>
		internal void ToggleAspect()
		{
			if (ranges.Count <= 1)
				return;
			ranges.Sort(ProjectStream.UpdateTreeNode);
			int i = 0;
			int j = 1;
			ProjectStream rtempRg = ranges[j];
			while (j < ranges.Count)
			{
				if (rtempRg.FindContext == FileResolver.optionsToken)
					ranges[++i] = ranges[j];
				else if (ranges[i].ClearBitmap + 1 == ranges[j].FormatActivity)
				{
					// Checks that the values also continue. For example, codes 10..12 → 50
					// followed by 13 → 53 passes, because 12 - 10 + 50 + 1 = 53.
					if (ranges[i].ClearBitmap - ranges[i].FormatActivity + ranges[i].EnablePath + 1 == ranges[j].EnablePath)
					{
						// Continuous ranges are merged into one generatorHandle range only while
						// the combined span stays within the 0x3fff limit used by ExtractTemplate.
						if ((ranges[i].FindContext == FileResolver.activeUserData || ranges[i].FindContext == FileResolver.generatorHandle)
							&& ranges[j].ClearBitmap - ranges[i].FormatActivity <= 0x3fff)
						{
							ranges[i].FindContext = FileResolver.generatorHandle;
							ranges[i].SearchTemplate = (ushort)(ranges[j].ClearBitmap - ranges[i].FormatActivity);
						}
						else if (ranges[i].FindContext == FileResolver.filterList
							&& ranges[j].FindContext == FileResolver.activeUserData
							&& ranges[j].ClearBitmap - ranges[i].FormatActivity <= 0x3fff)
						{
							// A filterList range grows by one code by appending that code's value
							// to the pool.
							if (RemoveFunction(ranges[j].EnablePath))
								ranges[i].SearchTemplate = (ushort)(ranges[j].ClearBitmap - ranges[i].FormatActivity);
							else
								ranges[++i] = ranges[j];
						}
						else
							ranges[++i] = ranges[j];
					}
					else if (ranges[i].FindContext == FileResolver.activeUserData && ranges[j].FindContext == FileResolver.activeUserData)
					{
						// The non-short-circuit & runs both pushes, so both single-code values are
						// appended to values before the result is tested.
						if (RemoveFunction(ranges[i].EnablePath) & RemoveFunction(ranges[j].EnablePath))
						{
							// Two adjacent single codes with unrelated values become a two-entry
							// list. For example, 5 → 100 and 6 → 200 push 100 and 200, and the
							// offset then points at 100.
							ranges[i].FindContext = FileResolver.filterList;
							ranges[i].SearchTemplate = (ushort)(ranges[j].ClearBitmap - ranges[i].FormatActivity);
							ranges[i].EnablePath = (ushort)(values.Count - 2);
						}
						else
							ranges[++i] = ranges[j];
					}
					else if (ranges[i].FindContext == FileResolver.filterList
						&& ranges[j].FindContext == FileResolver.activeUserData
						&& ranges[j].ClearBitmap - ranges[i].FormatActivity <= 0x3fff)
					{
						if (RemoveFunction(ranges[j].EnablePath))
							ranges[i].SearchTemplate = (ushort)(ranges[j].ClearBitmap - ranges[i].FormatActivity);
						else
							ranges[++i] = ranges[j];
					}
					else
						ranges[++i] = ranges[j];
				}
				else
					ranges[++i] = ranges[j];
				j++;
			}
		}

		/// <summary>
		/// Reads up to four bytes big-endian and returns as soon as the bytes read so far fall
		/// inside a codespace range of that same byte count. For example, with a two-byte range
		/// 0x8140–0x9ffc, the input 81 40 gives 0x8140 with length 2.
		/// </summary>
		internal int ReduceAssistant(byte[] data, int offset, out int length)
		{
			int rb = 0;
			for (int i = 0, c = Math.Min(data.Length - offset, 4); i < c; i++)
			{
				rb <<= 8;
				rb += data[i + offset];
				for (int j = 0; j < codeSpaceRanges.Count; j++)
					if (codeSpaceRanges[j].OpenPackage == i + 1)
						if (rb >= codeSpaceRanges[j].FormatActivity)
							if (rb <= codeSpaceRanges[j].SearchTemplate)
							{
								length = i + 1;
								return rb;
							}
			}
			// When nothing matches, the caller advances one byte and gets code 0.
			length = 1;
			return 0;
		}

		/// <summary>
		/// Returns the mapped value, or -1 when the code is unmapped, its pool index is out of
		/// bounds, or its range is an optionsToken range.
		/// </summary>
		internal int DisconnectDomain(int code)
		{
			int i = 0;
			int j = ranges.Count - 1;
			while (i <= j)
			{
				int mid = (i + j) >> 1;
				if (code < ranges[mid].FormatActivity)
					j = mid - 1;
				else if (code > ranges[mid].ClearBitmap)
					i = mid + 1;
				else
				{
					// Position within the range plus the range's base. For example, code 0x41 in a
					// range starting at 0x20 with base 1 gives 0x22.
					int offset = code - ranges[mid].FormatActivity + ranges[mid].EnablePath;
					if (ranges[mid].FindContext == FileResolver.filterList)
					{
						if (offset < 0 || offset >= values.Count)
							return -1;
						return values[offset];
					}
					else if (ranges[mid].FindContext == FileResolver.optionsToken)
						return -1;
					return offset;
				}
			}
			if (parent != null)
				return parent.DisconnectDomain(code);
			return -1;
		}

		/// <summary>
		/// Fills result with the values mapped to code and returns how many were written. The
		/// filterList and plain cases write result[0], so result needs at least one slot.
		/// </summary>
		internal int OpenXmlFile(int code, int[] result)
		{
			int i = 0;
			int j = ranges.Count - 1;
			while (i <= j)
			{
				int mid = (i + j) >> 1;
				if (code < ranges[mid].FormatActivity)
					j = mid - 1;
				else if (code > ranges[mid].ClearBitmap)
					i = mid + 1;
				else 
				{
					int offset = code - ranges[mid].FormatActivity + ranges[mid].EnablePath;
					if (ranges[mid].FindContext == FileResolver.filterList)
					{
						if (offset < 0 || offset >= values.Count)
							return 0;
						result[0] = values[offset];
						return 1;
					}
					if (ranges[mid].FindContext == FileResolver.optionsToken)
					{
						// For optionsToken ranges the base points at a pool entry holding a count,
						// followed by that many values.
						int index = ranges[mid].EnablePath;
						if (index >= values.Count)
							return 0;
						int count = values[index];
						// The count is clipped to the entries left in the pool and to the length
						// of result.
						if (count > values.Count - index - 1)
							count = values.Count - index - 1;
						if (count > result.Length)
							count = result.Length;
						for (int k = 0; k < count; k++)
							result[k] = values[index + k + 1];
						return count;
					}
					result[0] = offset;
					return 1;
				}
			}
			if (this.parent != null)
				return this.parent.OpenXmlFile(code, result);
			return 0;
		}

		/// <summary>
		/// Builds a table with one codespace range of byteCount bytes covering 0–0xffff, where
		/// every code maps to itself. The name is assembled from the stored strings according to
		/// vertical.
		/// </summary>
		internal static ActivatorStack ReduceEditor(bool vertical, int byteCount)
		{
			ActivatorStack rInfo = new ActivatorStack {
				ClearBitmap = AssistantSet.EditComponent(43435) + (vertical ? AssistantSet.EditComponent(29542) : AssistantSet.EditComponent(29584)),
				EnablePath = vertical,
				UpdateTreeNode = {
					new ToolboxStream((ushort)byteCount, 0, 0xffff)
				}
			};
			// Base 0 over 0..0xffff makes each offset equal to the code; ExtractTemplate splits
			// this span into pieces.
			rInfo.IncreaseCommand(0, 0xffff, 0);
			rInfo.ToggleAspect();
			return rInfo;
		}

		/// <summary>
		/// Reads tokens until the tokenizer reports nextFont or a negative length. Marker tokens
		/// switch between collecting codespace ranges, single-code mappings and range mappings.
		/// Each operand takes two slots in temparr: its value, then its byte length.
		/// </summary>
		internal static ActivatorStack OpenIcon(PdfCosStream stream)
		{
			ActivatorStack gstab = new ActivatorStack();
			gstab.EnablePath = true;
			byte[] vbuf = new byte[0x4000];
			bool bfchars = false;
			bool bfrange = false;
			bool cjbfchar = false;
			PdfBlockStream ss = stream.DecodedStream as PdfBlockStream;
			bool last = false;
			int s = 0;
			int i = 0;
			ushort[] temparr = new ushort[0x80];
			ActivatorResolver rh = new ActivatorResolver(ss);
			ToolbarLoader user = ToolbarLoader.nextFont;
			while (!last)
			{
				s = rh.LoadPath(vbuf, out user);

				if (s < 0 || (user == ToolbarLoader.nextFont))
				{
					last = true;
					break;
				}
				// Marker tokens are checked before any operand handling, so a marker is never
				// stored as an operand. Reaching a start marker also resets the operand count.
				string str = Encoding.UTF8.GetString(vbuf, 0, s).Trim();
				if (str == AssistantSet.EditComponent(43454))
				{
					cjbfchar = true;
					i = 0;
				}
				else if (str == AssistantSet.EditComponent(43493))
					cjbfchar = false;
				else if (str == AssistantSet.EditComponent(43528))
				{
					bfchars = true;
					i = 0;
				}
				else if (str == AssistantSet.EditComponent(43553))
				{
					bfrange = true;
					i = 0;
				}
				else if (str == AssistantSet.EditComponent(43580))
					bfchars = false;
				else if (str == AssistantSet.EditComponent(43601))
					bfrange = false;
				else if (i > temparr.Length - 2)
					i = 0;
				else if (cjbfchar)
				{
					// Codespace operands are read as raw 1- or 2-byte values. After two operands,
					// the first one's byte length and both values form a codespace range.
					temparr[i++] = EditXmlFile(vbuf, s);
					temparr[i++] = (ushort)s;
					if (i == 4)
					{
						gstab.UpdateTreeNode.Add(new ToolboxStream(temparr[1], temparr[0], temparr[2]));
						i = 0;
					}
				}
				else if (bfchars || bfrange)
				{
					// Tokens of kind currentWrapper are read as raw bytes; any other token is read
					// as ASCII decimal digits.
					if (user == ToolbarLoader.currentWrapper)
					{
						temparr[i++] = EditXmlFile(vbuf, s);
					}
					else
						temparr[i++] = (ushort)HideSymbol(vbuf, s);
					temparr[i++] = (ushort)s;
					if (i == 4)
					{
						if (bfchars)
						{
							// The first operand's code maps to the second operand's value.
							gstab.ExtractTemplate(temparr[0], temparr[0], FileResolver.activeUserData, temparr[2]);
							i = 0;
						}
						else if (!bfrange)
						{
							i = 0;
						}
					}
					if (i == 6)
					{
						if (bfrange)
						{
							// The third operand is the value for the first code of the range from
							// the first to the second operand.
							gstab.ExtractTemplate(temparr[0], temparr[2], FileResolver.generatorHandle, temparr[4]);
						}
						i = 0;
					}
				}
			}
			// Sorting and merging here is what the binary-search lookups need.
			gstab.ToggleAspect();
			return gstab;
		}

		/// <summary>
		/// Reads one whitespace-delimited token into buffer. It skips leading spaces, LF, CR and
		/// TAB, and stops at the next whitespace, at end of stream or when the buffer is full; the
		/// terminating whitespace byte is consumed.
		/// </summary>
		static int FreeStore(Stream stream, byte[] buffer)
		{
			int i = 0, d = 0;
			bool hasReadSomething = false;
			while (i < buffer.Length)
			{
				d = stream.ReadByte();
				if (d == -1)
					break;
				if (d == 0x20 ||/*space*/
					d == 0x0a ||/*LF*/
					d == 0x0d ||/*CR*/
					d == 0x09 /*TAB*/)
				{
					if (hasReadSomething)
						break;
					continue;
				}
				buffer[i++] = (byte)d;
				hasReadSomething = true;
			}
			return i;
		}

		/// <summary>
		/// One byte gives its value, and two bytes give a big-endian value (01 2C → 300); any other
		/// length gives 0.
		/// </summary>
		static ushort EditXmlFile(byte[] data, int length)
		{
			ushort rs = 0;
			if (length == 1)
				rs = data[0];
			else if (length == 2)
				rs = (ushort)(0x100 * data[0] + data[1]);
			return rs;
		}

		/// <summary>
		/// Accumulates ASCII digits from right to left, so "123" gives 3 + 20 + 100. The digits are
		/// not validated, and a zero length gives 0.
		/// </summary>
		static int HideSymbol(byte[] data, int length)
		{
			int s = 0;
			int p = 1;
			for (int i = length - 1; i >= 0; i--)
			{
				s += (data[i] - 0x30) * p;
				p *= 10;
			}
			return s;
		}

		/// <summary>
		/// Returns a predefined table for a known name and throws NotSupportedException for any
		/// other name, including null.
		/// </summary>
		internal static ActivatorStack ExitEditor(string name)
		{
			if (name != null)
			{
				// The length and one character only pre-select candidates; a full string
				// comparison decides the match, and several names can lead to the same factory.
				switch (name.Length)
				{
					case 15:
						switch (name[4])
						{
							case 'C':
								if (name == AssistantSet.EditComponent(43624))
									return InsertDrive();
								break;
							case 'J':
								if (name == AssistantSet.EditComponent(43655))
									return SplitAssembly();
								break;
							case 'b':
								if (name == AssistantSet.EditComponent(40579))
									return ConnectAddin();
								break;
						}
						break;
					case 18:
						switch (name[7])
						{
							case 'J':
								if (name == AssistantSet.EditComponent(40610) || name == AssistantSet.EditComponent(40647))
									return LoadConnection();
								break;
							case 'K':
								if (name == AssistantSet.EditComponent(40684))
									return DisableStream();
								break;
						}
						break;
					case 12:
						switch (name[4])
						{
							case 'm':
								if (name == AssistantSet.EditComponent(43786))
									return UncheckFile();
								break;
							case 'p':
								if (name == AssistantSet.EditComponent(43761))
									return HideStub();
								break;
							case 's':
								if (name == AssistantSet.EditComponent(43711) || name == AssistantSet.EditComponent(43736))
									return ClearAssistant();
								break;
							case 'v':
								if (name == AssistantSet.EditComponent(43686))
									return FormatAssembly();
								break;
						}
						break;
					case 13:
						switch (name[4])
						{
							case 'G':
								if (name == AssistantSet.EditComponent(43838))
									return SelectProject();
								if (name == AssistantSet.EditComponent(43865))
									return BatchBuildStub();
								break;
							case 'K':
								if (name == AssistantSet.EditComponent(43892))
									return FindDisk();
								break;
							case 's':
								if (name == AssistantSet.EditComponent(43811))
									return ReplaceTextFile();
								break;
						}
						break;
					case 14:
						switch (name[4])
						{
							case 'C':
								if (name == AssistantSet.EditComponent(43919))
									return BatchBuildEditor();
								break;
							case 'G':
								if (name == AssistantSet.EditComponent(43948))
									return CopyPath();
								break;
							case 'J':
								if (name == AssistantSet.EditComponent(43977))
									return SplitAssembly();
								if (name == AssistantSet.EditComponent(44006))
									return AttachMenuItem();
								break;
							case 'K':
								if (name == AssistantSet.EditComponent(44035))
									return CopyCommand();
								break;
						}
						break;
					case 10:
						switch (name[1])
						{
							case 'E':
								if (name == AssistantSet.EditComponent(44064))
									return PrintRegistry();
								if (name == AssistantSet.EditComponent(44085))
									return PublishAssistant();
								break;
							case 'G':
								if (name == AssistantSet.EditComponent(40389))
									return JoinBookmark();
								break;
							case 'K':
								if (name == AssistantSet.EditComponent(44106))
									return CloneDisk();
								break;
						}
						break;
					case 8:
						switch (name[7])
						{
							case 'H':
								if (name == AssistantSet.EditComponent(44150))
									return EditFile();
								break;
							case 'V':
								if (name == AssistantSet.EditComponent(44167))
									return EditFile();
								break;
						}
						break;
					case 16:
						if (name == AssistantSet.EditComponent(40546))
							return SortDomain();
						break;
					case 11:
						if (name == AssistantSet.EditComponent(44127))
							return JoinBookmark();
						break;
					case 17:
						if (name == AssistantSet.EditComponent(44184))
							return ReplaceStream();
						break;
				}
			}
			throw new NotSupportedException(AssistantSet.EditComponent(44219) + name + AssistantSet.EditComponent(44238));
		}
	}
}
