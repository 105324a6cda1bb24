/*
 * Translates character codes from PDF CMap-style data into character ids or Unicode values, using
 * a list of code ranges, a shared ushort translation table and an optional parent to fall back on.
 * Instances come from an identity layout (CopyDevice), from a parsed stream (CleanAssistant) or by
 * name (DisconnectCondition). Ranges are added with AttachConfig or DetachMenuItem, and
 * DisconnectImage must run after the last one because it sorts and merges the list that both
 * lookups binary-search. HideReference splits raw bytes into codes using the code space ranges,
 * and ShowDatabase or LoadNetwork then translate each code, asking the parent when no own range
 * covers it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ActivityEditor
	{
		#region Constructors

		/// <summary>
		/// Starts with empty lists; the properties below hand out these same lists, so callers add
		/// to them directly.
		/// </summary>
		internal ActivityEditor()
		{
			_codeSpaceRanges = new List<ProjectToken>();
			_ranges = new List<Pane>();
			_table = new List<ushort>();
		}

		#endregion Constructors

		#region Properties

		internal string ShowQueue { get => _name; set => _name = value; }

		/// <summary>
		/// Parent consulted by ShowDatabase and LoadNetwork when no own range covers a code; null
		/// ends the chain.
		/// </summary>
		internal ActivityEditor RebuildAddin { get => _parent; set => _parent = value; }

		/// <summary>
		/// Set by both factories (always true for parsed streams, from toUnicode for the identity
		/// layout); no lookup shown here reads it.
		/// </summary>
		internal bool RebuildTextFile { get => _isUnicode; set => _isUnicode = value; }

		internal List<ProjectToken> RegisterAssembly => _codeSpaceRanges;

		internal List<Pane> FreeDisk => _ranges;

		internal List<ushort> BatchBuildMethod => _table;

		#endregion Properties

		#region Methods

		/// <summary>
		/// Appends one value to the shared table, refusing once it holds 65536 entries so every
		/// index still fits a ushort; a false result makes DisconnectImage keep entries separate
		/// instead of merging them.
		/// </summary>
		private bool ResolveReference(ushort value)
		{
			if (_table.Count >= 65536)
			{
				return false;
			}
			_table.Add(value);
			return true;
		}

		// Adds a lookup to the encoding information.
		internal void AttachConfig(ushort fromCode, ushort toCode, ActivatorDictionary state, ushort value)
		{
			// An inverted range is dropped silently.
			if (fromCode > toCode)
			{
				return;
			}
			// sometimes there are too many sequential values (usually an implementation error which exceeds the 16 bit limit, e.g. <0> <ffff>)
			// which causes integer overflow, so we have to split it in a few chunks.
			if (toCode - fromCode > 16383)
			{
				// Example: 0..40000 with value v becomes 0..16383 with v, then 16383..40000 with
				// v+16383, which splits again into 16383..32766 and 32766..40000, so each stored
				// length stays within 16383.
				AttachConfig(fromCode, (ushort)(fromCode + 16383), state, value);
				AttachConfig((ushort)(fromCode + 16383), toCode, state, (ushort)(value + 16383));
				return;
			}
			// Stores the start code, the length as a difference (0 for one code), the mapping kind
			// and the start value or table index.
			_ranges.Add(new Pane
			{
				SplitStore = fromCode,
				ProcessDockingPane = (ushort)(toCode - fromCode),
				RebuildAddin = state,
				RebuildTextFile = value
			});
		}

		// Adds a lookup for a range of character codes.
		// A range of a single character is added as a single mapping, any longer range as a sequential mapping.
		internal void DetachMenuItem(ushort fromCode, ushort toCode, ushort value)
		{
			ushort tmp1 = fromCode;
			ushort tmp2 = toCode;
			// Example: 0x41..0x41 becomes a one-to-one entry (previousOutput), while 0x41..0x5A
			// becomes a sequential entry (activeLock) whose code c maps to value + (c - 0x41).
			AttachConfig(tmp1, tmp2, toCode - fromCode != 0 ? ActivatorDictionary.activeLock : ActivatorDictionary.previousOutput, value);
		}

		/// <summary>
		/// Sorts and compacts the ranges in place: destIndex marks the last kept entry and srcIndex
		/// the candidate, which is either merged into the kept entry or copied to the next slot;
		/// the tail is trimmed at the end.
		/// </summary>
		internal void DisconnectImage()
		{
			// Prior to searching the table lookup must be sorted.
			if (_ranges.Count <= 1)
			{
				return;
			}

			// Merges compare each candidate only with the last kept entry, so contiguous codes are
			// found only when the comparer places them next to each other.
			_ranges.Sort(Pane.RegisterAssembly);

			int destIndex = 0;
			int srcIndex = 1;
			Pane srcEntry = _ranges[srcIndex];
			for (; srcIndex < _ranges.Count; srcIndex++)
			{
				// Multi-value entries (firstColor, see LoadNetwork) are never merged.
				if (_ranges[srcIndex].RebuildAddin == ActivatorDictionary.firstColor)
				{
					_ranges[++destIndex] = _ranges[srcIndex];
					continue;
				}
				// do we have contiguous character codes?
				if (_ranges[destIndex].ShowQueue + 1 == _ranges[srcIndex].SplitStore)
				{
					// is the translation results sequential?
					if (_ranges[destIndex].ShowQueue - _ranges[destIndex].SplitStore + _ranges[destIndex].RebuildTextFile + 1 == _ranges[srcIndex].RebuildTextFile)
					{
						// if so we can merge both ranges into one
						if (_ranges[destIndex].RebuildAddin == ActivatorDictionary.previousOutput || _ranges[destIndex].RebuildAddin == ActivatorDictionary.activeLock)
						{
							// but only if the maximum range for this entry type isn't going to be exceeded
							if (_ranges[srcIndex].ShowQueue - _ranges[destIndex].SplitStore <= 0x3FFF)
							{
								// Example: 0x41→0x61 and 0x42→0x62 are contiguous and sequential,
								// so the kept entry becomes sequential with length 1 and covers
								// both.
								_ranges[destIndex].RebuildAddin = ActivatorDictionary.activeLock;
								_ranges[destIndex].ProcessDockingPane = (ushort)(_ranges[srcIndex].ShowQueue - _ranges[destIndex].SplitStore);
								continue;
							}
						}
						// A table-backed entry keeps its values at consecutive table indexes, so
						// it can absorb a following single mapping by appending that value.
						if (_ranges[destIndex].RebuildAddin == ActivatorDictionary.lastNames)
						{
							if (_ranges[srcIndex].RebuildAddin == ActivatorDictionary.previousOutput)
							{
								if (_ranges[srcIndex].ShowQueue - _ranges[destIndex].SplitStore <= 0x3FFF)
								{
									// but only if it doesn't exceed the maximum range for this entry type (1-n mapping)
									if (ResolveReference(_ranges[srcIndex].RebuildTextFile))
									{
										// add a translation to the existing translation table
										_ranges[destIndex].ProcessDockingPane = (ushort)(_ranges[srcIndex].ShowQueue - _ranges[destIndex].SplitStore);
										continue;
									}
									// we exceeded capacity of the translation table, so just adds a new entry
									_ranges[++destIndex] = _ranges[srcIndex];
									continue;
								}
							}
						}
						// A sequential candidate can't join a table-backed entry, so it becomes a
						// new entry.
						if (_ranges[destIndex].RebuildAddin == ActivatorDictionary.lastNames && _ranges[srcIndex].RebuildAddin == ActivatorDictionary.activeLock)
						{
							_ranges[++destIndex] = _ranges[srcIndex];
							continue;
						}
						// if we reached this point is because is not possible to merge both entries, we just re-inserts them as we have it
						_ranges[++destIndex] = _ranges[srcIndex];
					}
					else
					{
						// is a one to one mapping in both candidate entries?
						if (_ranges[destIndex].RebuildAddin == ActivatorDictionary.previousOutput && _ranges[srcIndex].RebuildAddin == ActivatorDictionary.previousOutput)
						{
							// Example: 0x41→5 and 0x42→9 push 5 and 9, and the entry becomes
							// table-backed with length 1 and index Count-2, so 0x42 later reads
							// table[index + 1] = 9.
							if (ResolveReference(_ranges[destIndex].RebuildTextFile) && ResolveReference(_ranges[srcIndex].RebuildTextFile))
							{
								// turn into one to n mapping
								_ranges[destIndex].RebuildAddin = ActivatorDictionary.lastNames;
								_ranges[destIndex].ProcessDockingPane = (ushort)(_ranges[srcIndex].ShowQueue - _ranges[destIndex].SplitStore);
								_ranges[destIndex].RebuildTextFile = (ushort)(_table.Count - 2);
								continue;
							}
							_ranges[++destIndex] = _ranges[srcIndex];
							continue;
						}
						// A non-sequential single after a table-backed entry is appended to the
						// table while the whole span stays within 0x3FFF.
						if (_ranges[destIndex].RebuildAddin == ActivatorDictionary.lastNames && _ranges[srcIndex].RebuildAddin == ActivatorDictionary.previousOutput)
						{
							if (_ranges[srcIndex].ShowQueue - _ranges[destIndex].SplitStore <= 0x3FFF)
							{
								if (ResolveReference(_ranges[srcIndex].RebuildTextFile))
								{
									_ranges[destIndex].ProcessDockingPane = (ushort)(_ranges[srcIndex].ShowQueue - _ranges[destIndex].SplitStore);
									continue;
								}
								_ranges[++destIndex] = _ranges[srcIndex];
								continue;
							}
						}
						// if we reached this point is because is not possible to merge both entries, we just re-inserts them as we have it
						_ranges[++destIndex] = _ranges[srcIndex];
					}
				}
				else
				{
					// A gap between codes always starts a new entry.
					_ranges[++destIndex] = _ranges[srcIndex];
				}
			}
			// Drops the slots past the last kept entry.
			_ranges.RemoveRange(destIndex + 1, _ranges.Count - destIndex - 1);
		}

		// Reads a character code from the input by means of the code space ranges.
		// The length of the code in bytes is returned in codeLength; if no range matches, returns 0 with a length of 1.
		internal int HideReference(byte[] code, int index, out int codeLength)
		{
			int character = 0;
			// Reads at most four bytes; an index at or past the end runs no passes and gives 0
			// with length 1.
			int count = Math.Min(code.Length - index, 4);

			for (int n = 0; n < count; n++)
			{
				// Bytes combine big-endian, one more per pass, and the shortest matching length
				// wins. Example: 0x01 0x02 with only a two-byte range 0x0000..0xFFFF gives 0x0102
				// = 258 and codeLength 2.
				character = (character << 8) | code[n + index];

				// NavigateTemplate must equal the byte count; SplitStore and ProcessDockingPane
				// are inclusive bounds.
				for (int j = 0; j < _codeSpaceRanges.Count; j++)
				{
					// the number of bytes of the source character code must match the input value
					if (_codeSpaceRanges[j].NavigateTemplate == n + 1)
					{
						// for matching ranges, does this value falls between?
						if (character >= _codeSpaceRanges[j].SplitStore && character <= _codeSpaceRanges[j].ProcessDockingPane)
						{
							codeLength = n + 1;
							return character;
						}
					}
				}
			}

			codeLength = 1;
			return 0;
		}

		// For the specified character code returns a character id (a valid value from the encoding vector) to be used with the font dictionary.
		// If the conversion isn't possible, returns -1.
		internal int ShowDatabase(int value)
		{
			// search in tables
			int left = 0;
			// Binary search, valid only after DisconnectImage; an entry covers codes from
			// SplitStore through ShowQueue.
			int right = FreeDisk.Count - 1;
			while (left <= right)
			{
				int cursor = (left + right) / 2;

				if (value < FreeDisk[cursor].SplitStore)
				{
					right = cursor - 1;
				}
				else if (value > FreeDisk[cursor].ShowQueue)
				{
					left = cursor + 1;
				}
				else
				{
					// Offset into the entry plus its start value: the result for single or
					// sequential entries, a table index for table-backed ones. Example: code 0x45
					// in an entry starting at 0x41 with value 100 gives 104.
					int diff = value - FreeDisk[cursor].SplitStore + FreeDisk[cursor].RebuildTextFile;
					if (FreeDisk[cursor].RebuildAddin == ActivatorDictionary.lastNames)
					{
						if (diff < 0 || diff >= BatchBuildMethod.Count)
						{
							return -1;
						}
						return BatchBuildMethod[diff];
					}
					// Multi-value entries have no single id, so they report failure.
					if (FreeDisk[cursor].RebuildAddin == ActivatorDictionary.firstColor)
					{
						return -1;
					}
					return diff;
				}
			}

			// Asks the parent chain, -1 at its root.
			return _parent != null ? _parent.ShowDatabase(value) : -1;
		}

		// For the specified character code fills in its unicode characters and returns how many were written.
		// If the conversion isn't possible, returns 0.
		internal int LoadNetwork(int charCode, int[] unicodeCharacters)
		{
			// search in tables
			int left = 0;
			int right = FreeDisk.Count - 1;
			while (left <= right)
			{
				int cursor = (left + right) / 2;

				if (charCode < FreeDisk[cursor].SplitStore)
				{
					right = cursor - 1;
				}
				else if (charCode > FreeDisk[cursor].ShowQueue)
				{
					left = cursor + 1;
				}
				else
				{
					// Same offset rule as ShowDatabase.
					int tmp = charCode - FreeDisk[cursor].SplitStore + FreeDisk[cursor].RebuildTextFile;
					if (FreeDisk[cursor].RebuildAddin == ActivatorDictionary.lastNames)
					{
						if (tmp < 0 || tmp >= BatchBuildMethod.Count || unicodeCharacters.Length < 1)
						{
							return 0;
						}
						unicodeCharacters[0] = BatchBuildMethod[tmp];
						return 1;
					}
					if (FreeDisk[cursor].RebuildAddin == ActivatorDictionary.firstColor)
					{
						// RebuildTextFile points at a length word followed by that many values.
						// Example: table [3, 2, 0x66, 0x69] with index 1 gives length 2 and writes
						// 0x66, 0x69; the bounds checks return 0 instead of reading past the table
						// or the output array.
						int count = FreeDisk[cursor].RebuildTextFile;
						if (count >= BatchBuildMethod.Count)
						{
							return 0;
						}
						int length = BatchBuildMethod[count];
						if (count + length >= BatchBuildMethod.Count || length > unicodeCharacters.Length)
						{
							return 0;
						}
						for (int i = 0; i < length; i++)
						{
							unicodeCharacters[i] = BatchBuildMethod[count + i + 1];
						}
						return length;
					}
					unicodeCharacters[0] = tmp;
					return 1;
				}
			}

			// Asks the parent chain, 0 at its root.
			return _parent != null ? _parent.LoadNetwork(charCode, unicodeCharacters) : 0;
		}

		#endregion Methods

		#region Static Methods

		/// <summary>
		/// Builds an identity map: one code space token (registry, 0, 65535) and every code mapping
		/// to itself, stored through AttachConfig's chunking as several sequential entries.
		/// </summary>
		internal static ActivityEditor CopyDevice(bool toUnicode, int registry)
		{
			ActivityEditor cMap = new ActivityEditor();
			cMap.ShowQueue = AddinLayout.EditConnection(144) + (toUnicode ? AddinLayout.EditConnection(166) : AddinLayout.EditConnection(163));
			cMap.RebuildTextFile = toUnicode;
			cMap.RegisterAssembly.Add(new ProjectToken((ushort)registry, 0, 65535));
			cMap.DetachMenuItem(0, 65535, 0);
			cMap.DisconnectImage();
			return cMap;
		}

		internal static ActivityEditor CleanAssistant(PdfCosStream cmapStream)
		{
			ActivityEditor cMap = new ActivityEditor();
			cMap.RebuildTextFile = true;

			// Each token is read into this buffer; PackageDictionary.FreeDisk returns its length
			// and its kind in token.
			byte[] code = new byte[0x4000];
			bool isSingle = false;
			bool isRange = false;
			bool isCodeUnicode = false;
			var stream = cmapStream.DecodedStream as PdfBlockStream;
			bool eof = false;
			int bytesRead = 0;
			int matched = 0;
			ushort[] hexArray = new ushort[128];
			var cmapStreamReader = new PackageDictionary(stream);
			// syncObjectDisposed is both the start value and the end marker, so the loop stops on
			// it or on a negative length.
			TreeNodeQueue token = TreeNodeQueue.syncObjectDisposed;
			while (!eof)
			{
				bytesRead = cmapStreamReader.FreeDisk(code, out token);
				if (bytesRead < 0 || token == TreeNodeQueue.syncObjectDisposed)
				{
					eof = true;
					break;
				}

				// Keywords are matched on the trimmed UTF-8 text; anything else is an operand of
				// the open section.
				string word = Encoding.UTF8.GetString(code, 0, bytesRead).Trim();

				if (word == "beginbfchar")
				{
					isCodeUnicode = true;
					matched = 0;
				}
				else if (word == "endbfchar")
				{
					isCodeUnicode = false;
				}
				else if (word == "beginbfrange")
				{
					isSingle = true;
					matched = 0;
				}
				else if (word == "beginbfrangecid")
				{
					isRange = true;
					matched = 0;
				}
				else if (word == "endbfrange")
				{
					isSingle = false;
				}
				else if (word == "endbfrangecid")
				{
					isRange = false;
				}
				else if (isCodeUnicode)
				{
					// Each operand fills two slots, value and byte length, so matched grows by 2
					// per operand; after two operands the first value, its length and the second
					// value form a code space token.
					hexArray[matched++] = BatchBuildMenuItem(code, bytesRead);
					hexArray[matched++] = (ushort)bytesRead;

					if (matched == 4)
					{
						cMap.RegisterAssembly.Add(new ProjectToken(hexArray[1], hexArray[0], hexArray[2]));
						matched = 0;
					}
				}
				else if (isSingle || isRange)
				{
					// previousAddress tokens are read as one or two raw bytes, others as decimal
					// digits.
					if (token == TreeNodeQueue.previousAddress)
					{
						hexArray[matched++] = BatchBuildMenuItem(code, bytesRead);
					}
					else
					{
						hexArray[matched++] = (ushort)RemoveBitmap(code, bytesRead);
					}

					hexArray[matched++] = (ushort)bytesRead;
					if (matched == 4)
					{
						if (isSingle)
						{
							// In a bfrange section two operands (matched 4) add a single mapping
							// from the first value to the second.
							cMap.AttachConfig(hexArray[0], hexArray[0], ActivatorDictionary.previousOutput, hexArray[2]);
							matched = 0;
						}
						else if (!isRange)
						{
							matched = 0;
						}
					}

					if (matched == 6)
					{
						if (isRange)
						{
							// In a bfrangecid section three operands (matched 6) add a sequential
							// range from the first to the second code, starting at the third
							// value.
							cMap.AttachConfig(hexArray[0], hexArray[2], ActivatorDictionary.activeLock, hexArray[4]);
						}
						matched = 0;
					}
				}
			}

			// Sorts and merges the collected ranges so lookups can run.
			cMap.DisconnectImage();
			return cMap;
		}

		/// <summary>
		/// Reads one word: leading spaces, LF, CR and tabs are skipped; the first whitespace after
		/// content, end of stream or a full buffer ends it; returns the bytes stored.
		/// </summary>
		private static int OrderTemplate(Stream stream, byte[] value)
		{
			int count = 0;
			int current = 0;
			bool prevNumber = false;
			while (count < value.Length)
			{
				current = stream.ReadByte();
				if (current == -1)
				{
					break;
				}

				if (current == 0x20 || current == 0x0A || current == 0x0D || current == 0x09)
				{
					if (prevNumber == false)
					{
						continue;
					}
					break;
				}

				value[count++] = (byte)current;
				prevNumber = true;
			}
			return count;
		}

		/// <summary>
		/// Example: {0x01, 0x2C} with length 2 gives 256 + 44 = 300; other lengths give 0.
		/// </summary>
		private static ushort BatchBuildMenuItem(byte[] code, int length)
		{
			ushort character = 0;
			if (length == 1)
			{
				character = code[0];
			}
			else if (length == 2)
			{
				character = (ushort)(256 * code[0] + code[1]);
			}
			return character;
		}

		/// <summary>
		/// Decimal digits, last byte least significant: "123" gives 3*1 + 2*10 + 1*100 = 123.
		/// </summary>
		private static int RemoveBitmap(byte[] code, int length)
		{
			int value = 0;
			int multiplier = 1;
			for (int i = length - 1; i >= 0; i--)
			{
				value += (code[i] - 48) * multiplier;
				multiplier *= 10;
			}
			return value;
		}

		/// <summary>
		/// Returns a predefined instance for a known name; Task and Warning share SelectDeployment,
		/// four more names come from AddinLayout.EditConnection, and any other name throws
		/// NotSupportedException.
		/// </summary>
		internal static ActivityEditor DisconnectCondition(string value)
		{
			ActivityEditor result = null;
			switch (value)
			{
				case "Asterisk":
					result = InsertCommand();
					break;
				case "ArrowRight":
					result = EditIcon();
					break;
				case "HomeTaskOption":
					result = ReduceAddin();
					break;
				case "SelectAll16x":
					result = ClosePane();
					break;
				case "Forward16x":
					result = NavigateDrive();
					break;
				case "Help":
					result = CloseContext();
					break;
				case "Information":
					result = PrintDatabase();
					break;
				case "LowPriority":
					result = ClearSymbol();
					break;
				case "Note":
					result = ConnectVector();
					break;
				case "Question":
					result = NavigatePath();
					break;
				case "ReturnToday":
					result = SplitPage();
					break;
				case "Profile16x":
					result = DetachOptions();
					break;
				case "Settings16x":
					result = EnableFile();
					break;
				case "Stop":
					result = FindForm();
					break;
				case "StrikethroughTaskOption":
					result = DisconnectWindow();
					break;
				case "Table16x":
					result = QuoteActivator();
					break;
				case "Task":
					result = SelectDeployment();
					break;
				case "Upload16x":
					result = AttachMenuItem();
					break;
				case "User16x":
					result = CloseDomain();
					break;
				case "Warning":
					result = SelectDeployment();
					break;
				case "Workspace16x":
					result = DeployForm();
					break;
				case "ZoomToFit":
					result = DeleteXmlFile();
					break;
				case "BinaryFile":
					result = AddCondition();
					break;
				case "Brush":
					result = EnablePlugin();
					break;
				case "BulletList":
					result = ClearActivator();
					break;
				default:
					if (value == AddinLayout.EditConnection(440))
					{
						result = ReduceAddin();
					}
					else if (value == AddinLayout.EditConnection(564))
					{
						result = CloseContext();
					}
					else if (value == AddinLayout.EditConnection(780))
					{
						result = EnableFile();
					}
					else if (value == AddinLayout.EditConnection(820))
					{
						result = FindForm();
					}
					else
					{
						throw new NotSupportedException("encoding: " + value + " not recognized");
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Code space ranges read by HideReference.
		/// </summary>
		private List<ProjectToken> _codeSpaceRanges;
		/// <summary>
		/// Mapping entries, sorted and compacted by DisconnectImage.
		/// </summary>
		private List<Pane> _ranges;
		/// <summary>
		/// Values for table-backed and multi-value entries, capped at 65536 by ResolveReference.
		/// </summary>
		private List<ushort> _table;

		#endregion Static Methods

		private string _name;
		private ActivityEditor _parent;
		private bool _isUnicode;
	}
}
