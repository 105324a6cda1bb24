/*
 * Maps byte sequences and character codes to numeric values through a table of code ranges.
 * EnableAction reads a decoded stream token by token. It records byte-length ranges in OpenAddin
 * and code-to-value ranges through ReduceMenu, while BatchBuildReference builds one range covering
 * every 16-bit code. Both finish with NavigateAction, which sorts and merges the ranges and moves
 * scattered values into the shared NavigateNode list. Lookups then run in order: ResolveReference
 * finds how many input bytes form one code, and DetachQueue or SplitLine binary-search the sorted
 * ranges, falling back to LoadDialog when no range holds the code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ActionTable
	{
		#region Fields
		/// <summary>
		/// Exposed as BatchBuildAction; BatchBuildReference sets it by joining two strings, the
		/// second chosen by the vertical flag.
		/// </summary>
		private string _cMap;
		/// <summary>
		/// Fallback table that DetachQueue and SplitLine consult when no range of this table
		/// contains the code.
		/// </summary>
		private ActionTable _missingTable;
		/// <summary>
		/// Set to the vertical flag by BatchBuildReference and to true by EnableAction.
		/// </summary>
		private bool _type;
		/// <summary>
		/// Byte-length ranges; ResolveReference uses them to decide how many bytes one code takes.
		/// </summary>
		private List<PageSite> _blockReferences;
		/// <summary>
		/// Code-to-value ranges. They must be sorted by NavigateAction before DetachQueue or
		/// SplitLine, because both run a binary search over them.
		/// </summary>
		private List<DeviceSettings> _subTables;
		/// <summary>
		/// Value pool shared by all ranges. Ranges of type filterInitialized or parentQuery store
		/// an offset into this list in FindClient instead of a value.
		/// </summary>
		private List<ushort> _crackData;

		#endregion //Fields

		#region Construstors
		/// <summary>
		/// Creates all three lists up front, so the list properties never return null and callers
		/// can add to them directly.
		/// </summary>
		internal ActionTable()
		{
			_blockReferences = new List<PageSite>();
			_subTables = new List<DeviceSettings>();
			_crackData = new List<ushort>();
		}

		#endregion //Construstors

		#region Properties

		internal string BatchBuildAction
		{
			get { return _cMap; }
			set { _cMap = value; }
		}

		internal ActionTable LoadDialog
		{
			get { return _missingTable; }
			set { _missingTable = value; }
		}

		internal bool FindClient
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Returns the live list; BatchBuildReference and EnableAction add entries through it.
		/// </summary>
		internal List<PageSite> OpenAddin
		{
			get { return _blockReferences; }
		}

		internal List<DeviceSettings> EnableForm
		{
			get { return _subTables; }
		}

		internal List<ushort> NavigateNode
		{
			get { return _crackData; }
		}

		#endregion //Properties

		#region Methods
		/// <summary>
		/// Appends a value to the pool unless it already holds 65536 entries. The cap keeps every
		/// pool index within ushort range, since offsets are stored as ushort. Returns whether the
		/// append took place.
		/// </summary>
		private bool CheckActivator(ushort code)
		{
			if (_crackData.Count >= ushort.MaxValue + 1)
			{
				return false;
			}
			_crackData.Add(code);
			return true;
		}

		/// <summary>
		/// Adds one range covering codeStart through codeEnd, mapped from cid, and ignores reversed
		/// input. Only the difference end minus start is stored as DisposeDialog, and it must fit
		/// 0x3FFF. For example, 0..0x5000 with cid 10 becomes 0..0x3FFF from cid 10, then
		/// 0x3FFF..0x5000 from cid 10 + 0x3FFF.
		/// </summary>
		internal void ReduceMenu(ushort codeStart, ushort codeEnd, ClientLayout type, ushort cid)
		{
			if (codeStart > codeEnd) return;

			ushort length = (ushort) (codeEnd - codeStart);

			if (length > 0x3FFF)
			{
				ReduceMenu(codeStart, (ushort) (codeStart + 0x3FFF), type, cid);
				ReduceMenu((ushort) (codeStart + 0x3FFF), codeEnd, type, (ushort) (cid + 0x3FFF));
				return;
			}

			var subTable = new DeviceSettings {EnableToolbar = codeStart, DisposeDialog = length, LoadDialog = type, FindClient = cid};
			_subTables.Add(subTable);
		}

		/// <summary>
		/// Adds a range of type activePath when it spans more than one code, or a single-code entry
		/// of type sessionCount when codeStart equals codeEnd.
		/// </summary>
		internal void NavigateEditor(ushort codeStart, ushort codeEnd, ushort cid)
		{
			ushort len = codeStart;
			ushort cend = codeEnd;

			ReduceMenu(len, cend, codeEnd - codeStart != 0 ? ClientLayout.activePath : ClientLayout.sessionCount, cid);
		}

		/// <summary>
		/// Sorts ranges by start code, then merges neighbours in place: actualEntryIndex marks the
		/// last kept entry and each kept entry is copied down over the slot at ++actualEntryIndex.
		/// Merging needs codes adjacent (end + 1 == next start) and, for a sequential merge, values
		/// adjacent too. Example: [10..12 -&gt; 100] and [13..15 -&gt; 103] become [10..15 -&gt;
		/// 100]. Entries past actualEntryIndex are removed from the list at the end.
		/// </summary>
		internal void NavigateAction()
		{
			// With zero or one entry there is nothing to sort or merge.
			if (_subTables.Count <= 1) return;

			_subTables.Sort(DeviceSettings.OpenAddin);

			int actualEntryIndex = 0;
			var current = _subTables[actualEntryIndex];

			int nextEntryIndex = 1;
			var next = _subTables[nextEntryIndex];

			for (; nextEntryIndex < _subTables.Count; ++nextEntryIndex)
			{
				// This test looks at the entry being visited.
				if (_subTables[nextEntryIndex].LoadDialog == ClientLayout.parentQuery)
				{
					//Keep next as is, continue.
					_subTables[++actualEntryIndex] = _subTables[nextEntryIndex];
					continue;
				}

				//if the char codes are next to each other
				if (_subTables[actualEntryIndex].BatchBuildAction + 1 == _subTables[nextEntryIndex].EnableToolbar)
				{
					//if the unicode values are also next to each other
					if (_subTables[actualEntryIndex].BatchBuildAction - _subTables[actualEntryIndex].EnableToolbar +
						_subTables[actualEntryIndex].FindClient + 1 == _subTables[nextEntryIndex].FindClient)
					{
						//if the current is default or single byte sequence of defaults
						if (_subTables[actualEntryIndex].LoadDialog == 0 ||
							_subTables[actualEntryIndex].LoadDialog == ClientLayout.activePath)
						{
							//can the are of the next be represented in 14 bits without overflowing the value? 
							if (_subTables[nextEntryIndex].BatchBuildAction - _subTables[actualEntryIndex].EnableToolbar <= 0x3FFF)
							{
								// The run becomes a sequential mapping, so one start value now
								// covers every code through the next entry's end.
								_subTables[actualEntryIndex].LoadDialog = ClientLayout.activePath;
								_subTables[actualEntryIndex].DisposeDialog =
									(ushort) (_subTables[nextEntryIndex].BatchBuildAction - _subTables[actualEntryIndex].EnableToolbar);
								continue;
							}
						}
						// Values are adjacent here too, but the current entry already reads from
						// the pool, so the next value is appended to the pool rather than merged
						// as a sequence.
						if (_subTables[actualEntryIndex].LoadDialog == ClientLayout.filterInitialized && _subTables[nextEntryIndex].LoadDialog == 0)
						{
							if (_subTables[nextEntryIndex].BatchBuildAction - _subTables[actualEntryIndex].EnableToolbar <= 0x3FFF)
							{
								if (!CheckActivator(_subTables[nextEntryIndex].FindClient))
								{
									//add a new entry
									_subTables[++actualEntryIndex] = _subTables[nextEntryIndex];
								}
								else
								{
									_subTables[actualEntryIndex].DisposeDialog = (ushort)
										(_subTables[nextEntryIndex].BatchBuildAction - _subTables[actualEntryIndex].EnableToolbar);
								}
								continue;

							}
						}

						//if the current is a glyph code mappings and the next is a default
						if (_subTables[actualEntryIndex].LoadDialog == ClientLayout.filterInitialized)
						{
							if (_subTables[nextEntryIndex].LoadDialog == ClientLayout.activePath)
							{
								//add a new entry
								_subTables[++actualEntryIndex] = _subTables[nextEntryIndex];
								continue;
							}
						}
					}
					else
					{
						// Two single entries whose values are not adjacent are both copied into
						// the pool. For example, with an empty pool, [5 -> 40] and [6 -> 90]
						// become pool [40, 90] and entry 5..6 of type filterInitialized with
						// FindClient 0. DetachQueue(6) then reads pool index 6 - 5 + 0 = 1, giving
						// 90.
						if (_subTables[actualEntryIndex].LoadDialog == 0 && _subTables[nextEntryIndex].LoadDialog == 0)
						{
							int completeLength = _crackData.Count;
							// Non-short-circuit & so both appends are attempted even if the first
							// append fails. The merge happens only when both appends succeed,
							// and otherwise the entry is kept separate.
							if (CheckActivator(_subTables[actualEntryIndex].FindClient) &
								CheckActivator(_subTables[nextEntryIndex].FindClient))
							{
								_subTables[actualEntryIndex].LoadDialog = ClientLayout.filterInitialized;
								_subTables[actualEntryIndex].DisposeDialog = (ushort)
								(_subTables[nextEntryIndex].BatchBuildAction -
								 _subTables[actualEntryIndex].EnableToolbar);
								// Points at the first of the two values just appended.
								_subTables[actualEntryIndex].FindClient = (ushort) (_crackData.Count - 2);
							}
							else
							{
								//add a new entry
								_subTables[++actualEntryIndex] = _subTables[nextEntryIndex];

							}
							continue;

						}

						// A pool-backed entry absorbs a following single entry as long as the
						// combined span still fits 14 bits.
						if (_subTables[actualEntryIndex].LoadDialog == ClientLayout.filterInitialized && _subTables[nextEntryIndex].LoadDialog == 0)
						{
							if (_subTables[nextEntryIndex].BatchBuildAction - _subTables[actualEntryIndex].EnableToolbar <= 0x3FFF)
							{
								// As in the earlier branch: a failed append keeps the next entry
								// separate, and a successful append extends the current one.
								if (!CheckActivator(_subTables[nextEntryIndex].FindClient))
								{
									//add a new entry
									_subTables[++actualEntryIndex] = _subTables[nextEntryIndex];
									
								}
								else
								{
									_subTables[actualEntryIndex].DisposeDialog = (ushort)
									(_subTables[nextEntryIndex].BatchBuildAction -
									 _subTables[actualEntryIndex].EnableToolbar);
								}

								continue;
							}
						}
					}

				}

				//add a new entry
				_subTables[++actualEntryIndex] = _subTables[nextEntryIndex];
			}
			// Drops the slots left over after entries were copied down, so the list holds exactly
			// the kept entries.
			_subTables.RemoveRange(actualEntryIndex + 1, _subTables.Count - actualEntryIndex - 1);
		}

		/// <summary>
		/// Reads up to four bytes big-endian from dataOffset. After each byte it checks the ranges
		/// whose AttachServer equals the number of bytes read so far, and returns as soon as the
		/// value lies in one of them. For example, bytes 0x00 0x41 against a 2-byte range 0..0xFFFF
		/// match after the second byte, so it returns 0x41 with length 2. With no match, length is
		/// 1 and 0 is returned.
		/// </summary>
		internal int ResolveReference(byte[] data, int dataOffset, out int length)
		{
			int value = 0;
			for (var i = 0; i < Math.Min((data.Length - dataOffset), 4); i++)
			{
				value = (value << 8) | data[i + dataOffset];
				for (var sttIndex = 0; sttIndex < _blockReferences.Count; ++sttIndex)
				{
					if (_blockReferences[sttIndex].AttachServer == i + 1)
					{
						if (value >= _blockReferences[sttIndex].EnableToolbar &&
							value <= _blockReferences[sttIndex].DisposeDialog)
						{
							length = i + 1;
							return value;
						}
					}
				}

			}
			length = 1;
			return 0;
		}

		/// <summary>
		/// Binary search for the range holding charCode. The result is the offset from the range
		/// start plus FindClient. For pool-backed ranges that sum is a pool index, and -1 is
		/// returned if it falls outside the pool. Ranges of type parentQuery yield -1 because they
		/// hold several values.
		/// </summary>
		internal int DetachQueue(int charCode)
		{
			int lo = 0, hi = _subTables.Count - 1;
			while (lo <= hi)
			{
				// Addition binds tighter than the shift, so this is the midpoint (lo + hi) / 2.
				int i = lo + hi >> 1;
				if (charCode < _subTables[i].EnableToolbar)
					hi = i - 1;
				else if (charCode > _subTables[i].BatchBuildAction)
					lo = i + 1;
				else
				{
					var actualIndex = charCode - _subTables[i].EnableToolbar +
					       _subTables[i].FindClient;

					if (_subTables[i].LoadDialog == ClientLayout.filterInitialized)
					{
						if (actualIndex < 0 || actualIndex >= _crackData.Count)
						{
							return -1;
						}
						return _crackData[actualIndex];
					}
					if (_subTables[i].LoadDialog == ClientLayout.parentQuery)
					{
						return -1;
					}
					return actualIndex;
				}
			}

			// A code outside every range goes to the fallback table, or gives -1 when there is
			// none.
			return _missingTable?.DetachQueue(charCode) ?? -1;
		}

		/// <summary>
		/// Same search as DetachQueue, but writes the result values into mappedValues and returns
		/// how many were written; 0 means no mapping.
		/// </summary>
		internal int SplitLine(int charCode, int[] mappedValues)
		{
			int lo = 0, hi = _subTables.Count - 1;
			while (lo <= hi)
			{
				int i = lo + hi >> 1;
				if (charCode < _subTables[i].EnableToolbar)
					hi = i - 1;
				else if (charCode > _subTables[i].BatchBuildAction)
					lo = i + 1;
				else
				{
					int actualIndex = charCode - _subTables[i].EnableToolbar +
						   _subTables[i].FindClient;

					if (_subTables[i].LoadDialog == ClientLayout.filterInitialized)
					{
						if (actualIndex < 0 || actualIndex >= _crackData.Count || mappedValues.Length < 1)
						{
							return 0;
						}
						mappedValues[0] = _crackData[actualIndex];
						return 1;
					}

					if (_subTables[i].LoadDialog == ClientLayout.parentQuery)
					{
						// A parentQuery entry points at a pool slot holding a count, followed by
						// that many values. The checks below reject a count that runs past the
						// pool or does not fit mappedValues.
						var cidBaseIndex = _subTables[i].FindClient;
						if (cidBaseIndex >= _crackData.Count ||
							cidBaseIndex + _crackData[cidBaseIndex] >= _crackData.Count ||
							_crackData[cidBaseIndex] > mappedValues.Length)
						{
							return 0;
						}
						for (var x = 0; x < _crackData[cidBaseIndex]; ++x)
						{
							mappedValues[x] = _crackData[cidBaseIndex + x + 1];
						}
						return _crackData[cidBaseIndex];
					}
					mappedValues[0] = actualIndex;
					return 1;

				}
			}

			return _missingTable?.SplitLine(charCode, mappedValues) ?? 0;
		}

		/// <summary>
		/// Builds a table mapping every code 0..65535 to itself. It has one byte-length range of
		/// size defaultMapping over the whole 16-bit space. ReduceMenu splits the identity range
		/// into pieces no longer than 0x3FFF, and NavigateAction then sorts them.
		/// </summary>
		internal static ActionTable BatchBuildReference(bool vertical, int defaultMapping)
		{
			ActionTable identityMap = new ActionTable
			{
				BatchBuildAction = ConfigStream.SplitClient(144) + (vertical ? ConfigStream.SplitClient(166) : ConfigStream.SplitClient(163)),
				FindClient = vertical
			};
			identityMap.OpenAddin.Add(new PageSite((ushort)defaultMapping, 0, ushort.MaxValue));
			identityMap.NavigateEditor(0, ushort.MaxValue, 0);
			identityMap.NavigateAction();
			return identityMap;
		}

		/// <summary>
		/// Parses the stream as whitespace-separated tokens. Keyword tokens switch between three
		/// modes, and the tokens in between are gathered in pairs: a value slot and a byte-length
		/// slot per token. Two tokens complete a byte-length range or a single-code mapping, and
		/// three tokens complete a sequential range. The table is sorted and merged before it is
		/// returned.
		/// </summary>
		internal static ActionTable EnableAction(PdfCosStream cmapStream)
		{
			ActionTable identityMap = new ActionTable { FindClient = true };
			// Each token is read into this buffer, which holds 16384 bytes.
			byte[] tokenBytes = new byte[256 * 64];
			bool bfrangeMode = false;
			bool bfcharMode = false;
			bool cidrangeMode = false;
			PdfBlockStream stream = cmapStream.DecodedStream as PdfBlockStream;
			bool streamEnded = false;
			int tokenLength = 0;
			int tokenCount = 0;
			ushort[] fieldValues = new ushort[128];
			StubAttribute tokenizer = new StubAttribute(stream);
			PluginOptions tokenType = PluginOptions.childLine;
			while (!streamEnded)
			{
				tokenLength = tokenizer.EnableForm(tokenBytes, out tokenType);
				// A negative length or a token of type childLine marks the end of input.
				if (tokenLength < 0 || tokenType == PluginOptions.childLine)
				{
					streamEnded = true;
					break;
				}
				var tokenStr = Encoding.UTF8.GetString(tokenBytes, 0, tokenLength).Trim();
				if (tokenStr == ConfigStream.SplitClient(169))
				{
					cidrangeMode = true;
					tokenCount = 0;
					continue;
				}
				if (tokenStr == ConfigStream.SplitClient(208))
				{
					cidrangeMode = false;
					continue;
				}

				if (tokenStr == ConfigStream.SplitClient(243))
				{
					bfcharMode = true;
					tokenCount = 0;
					continue;
				}
				if (tokenStr == ConfigStream.SplitClient(268))
				{
					bfrangeMode = true;
					tokenCount = 0;
					continue;
				}

				if (tokenStr == ConfigStream.SplitClient(295))
				{
					bfcharMode = false;
					continue;
				}

				if (tokenStr == ConfigStream.SplitClient(316))
				{
					bfrangeMode = false;
					continue;
				}

				if (cidrangeMode)
				{
					// The token's bytes are decoded as a 1- or 2-byte big-endian number, and its
					// byte count is kept beside it.
					fieldValues[tokenCount++] = ShowBitmap(tokenBytes, tokenLength);
					fieldValues[tokenCount++] = (ushort)tokenLength;
					if (tokenCount == 4)
					{
						// The first token's byte count, first value and second value form the
						// byte-length range.
						identityMap.OpenAddin.Add(new PageSite(fieldValues[1], fieldValues[0], fieldValues[2]));
						tokenCount = 0;
						continue;
					}
					continue;
				}

				if (bfrangeMode || bfcharMode)
				{
					// Tokens of type currentCancel are decoded from raw bytes; any other token is
					// read as decimal digits.
					if (tokenType == PluginOptions.currentCancel)
					{
						fieldValues[tokenCount++] = ShowBitmap(tokenBytes, tokenLength);
					}
					else
					{
						fieldValues[tokenCount++] = (ushort)OpenView(tokenBytes, tokenLength);
					}
					fieldValues[tokenCount++] = (ushort)tokenLength;

					if (tokenCount == 4)
					{
						if (bfcharMode)
						{
							// Two tokens map a single code (slot 0) to the value in slot 2.
							identityMap.ReduceMenu(fieldValues[0], fieldValues[0], ClientLayout.sessionCount,
								fieldValues[2]);
							tokenCount = 0;
							continue;
						}
					}

					// In bfcharMode the count is reset at 4, so only bfrangeMode reaches 6. Slots
					// 0, 2 and 4 then hold the start code, end code and first value.
					if (tokenCount == 6)
					{
						if (bfrangeMode)
						{
							identityMap.ReduceMenu(fieldValues[0], fieldValues[2], ClientLayout.activePath, fieldValues[4]);
						}
						tokenCount = 0;
						continue;
					}
				}
			}

			identityMap.NavigateAction();
			return identityMap;
		}

		/// <summary>
		/// Reads one token from the stream, skipping leading spaces, tabs, CR and LF. It stops at
		/// the first such byte after the token starts (consuming it), at end of stream, or when the
		/// buffer is full. Returns the length, which is 0 when only whitespace remained.
		/// </summary>
		private static int EditVector(Stream dataStream, byte[] tokenBytes)
		{
			int tokenLength = 0;

			int readByte = 0;

			bool startOfToken = false;

			while (tokenLength < tokenBytes.Length)
			{
				readByte = dataStream.ReadByte();

				if (readByte == -1)
				{
					break;
				}

				//space, \n,\t(9), \r(13)
				if (readByte == 32 || readByte == 10 || readByte == 13 || readByte == 9)
				{
					if (startOfToken)
					{
						break;
					}
					continue;
				}
				tokenBytes[tokenLength++] = (byte)(readByte);
				startOfToken = true;
			}
			return tokenLength;
		}

		/// <summary>
		/// A 1-byte input gives that byte, and a 2-byte input is read big-endian, so [0x01, 0x20]
		/// gives 288. Any other length gives 0.
		/// </summary>
		private static ushort ShowBitmap(byte[] data, int dataLength)
		{
			ushort value = 0;
			if (dataLength == 1)
			{
				value = data[0];
			}
			else if (dataLength == 2)
			{
				value = (ushort)(data[0] * 256 + data[1]);
			}
			return value;
		}

		/// <summary>
		/// Treats each byte as an ASCII decimal digit, reading from the last byte with a growing
		/// power of ten, so "123" gives 3 + 20 + 100 = 123.
		/// </summary>
		private static int OpenView(byte[] data, int dataLength)
		{
			int value = 0;
			int multi = 1;
			for (int i = dataLength - 1; i >= 0; --i)
			{
				value += ((data[i] - 0x30) * multi);
				multi = multi * 10;
			}
			return value;
		}

		/// <summary>
		/// Picks a prebuilt table by encoding name. Some builders serve two names, and
		/// JoinDirectory is reached from two separate branches. A name matching no branch throws
		/// NotSupportedException with the name in the message.
		/// </summary>
		internal static ActionTable ViewDrive(string encoding)
		{
			ActionTable cMap = null;
			if (encoding == ConfigStream.SplitClient(339))
			{
				cMap = EditDevice();
			}
			else if (encoding == ConfigStream.SplitClient(372))
			{
				cMap = BuildSymbol();
			}
			else if (encoding == ConfigStream.SplitClient(403) ||
				encoding == ConfigStream.SplitClient(440))
			{
				cMap = RebuildSelection();
			}
			else if (encoding == ConfigStream.SplitClient(477))
			{
				cMap = DisableTreeNode();
			}
			else if (encoding == ConfigStream.SplitClient(514))
			{
				cMap = ExtractDockingPane();
			}
			else if (encoding == ConfigStream.SplitClient(539) ||
				encoding == ConfigStream.SplitClient(564))
			{
				cMap = ExitEditor();
			}
			else if (encoding == ConfigStream.SplitClient(589))
			{
				cMap = NavigateToolbar();
			}
			else if (encoding == ConfigStream.SplitClient(616))
			{
				cMap = EditGroup();
			}
			else if (encoding == ConfigStream.SplitClient(645))
			{
				cMap = CopyToolbox();
			}
			else if (encoding == ConfigStream.SplitClient(676))
			{
				cMap = CheckFunction();
			}
			else if (encoding == ConfigStream.SplitClient(703))
			{
				cMap = UpdateAction();
			}
			else if (encoding == ConfigStream.SplitClient(730))
			{
				cMap = EditDockingPane();
			}
			else if (encoding == ConfigStream.SplitClient(759) ||
				encoding == ConfigStream.SplitClient(780))
			{
				cMap = OrderToolbox();
			}
			else if (encoding == ConfigStream.SplitClient(803) ||
				encoding == ConfigStream.SplitClient(820))
			{
				cMap = DisconnectDialog();
			}
			else if (encoding == ConfigStream.SplitClient(837))
			{
				cMap = CleanAssistant();
			}
			else if (encoding == ConfigStream.SplitClient(858))
			{
				cMap = OrderFile();
			}
			else if (encoding == ConfigStream.SplitClient(879))
			{
				cMap = JoinDirectory();
			}
			else if (encoding == ConfigStream.SplitClient(908))
			{
				cMap = ChangeTemplate();
			}
			else if (encoding == ConfigStream.SplitClient(937))
			{
				cMap = HideClient();
			}
			else if (encoding == ConfigStream.SplitClient(972))
			{
				cMap = JoinDirectory();
			}
			else if (encoding == ConfigStream.SplitClient(1003))
			{
				cMap = ClearPackage();
			}
			else if (encoding == ConfigStream.SplitClient(1028))
			{
				cMap = DetachMethod();
			}
			else if (encoding == ConfigStream.SplitClient(1049))
			{
				cMap = ShowResource();
			}
			else if (encoding == ConfigStream.SplitClient(1074))
			{
				cMap = RemoveNetwork();
			}
			else if (encoding == ConfigStream.SplitClient(1103))
			{
				cMap = ReplaceClient();
			}
			else
			{
				throw new NotSupportedException(ConfigStream.SplitClient(1130) + encoding + ConfigStream.SplitClient(1149));
			}

			return cMap;
		}

		#endregion //Methods
	}
}
