/*
 * Turns byte strings into integer codes and maps each code to one or more output values, using
 * three lists: byte-length ranges for splitting input, sorted code ranges, and a shared ushort
 * table for values that do not follow a run. Maps are built by HideDialog (a one-to-one map), by
 * CopyDevice (parsed from a token stream) or by name through EnableContext. EditToolbar and
 * DeletePath add raw ranges, and OpenDevice must run after the last addition because it sorts and
 * merges them. OpenToolbar then reads one code from input bytes, and SaveQueue or ToggleAspect
 * binary-search the ranges, falling back to the CheckBuilder map when nothing matches.
 */
namespace MivaFen.Wpf
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.IO;
	using global::System.Text;
	using global::MivaFen.Core;
	using global::MivaFen.Core.Cos;

	internal partial class CommandStack
	{
		/// <summary>
		/// Byte-length ranges: OpenToolbar reads each entry's AttachEmulator as a byte count and
		/// LoadDisk..ConnectPath as the inclusive code bounds for that length.
		/// </summary>
		private readonly List<DomainLayout> _selectAssistant = new List<DomainLayout>();
		/// <summary>
		/// Code ranges: LoadDisk is the first code, ConnectPath the span, CheckBuilder the kind and
		/// CloseConnection either a starting value or an offset into _showDockingPane. The binary
		/// searches need this list sorted, which OpenDevice does.
		/// </summary>
		private readonly List<PaneOptions> _replaceFile = new List<PaneOptions>();
		/// <summary>
		/// Shared value table that uriMap ranges index into and reasonHeader ranges read as
		/// length-prefixed runs. GenerateMenuItem is the only method here that adds to it.
		/// </summary>
		private readonly List<ushort> _showDockingPane = new List<ushort>();

		internal string SelectActivator { get; set; }

		/// <summary>
		/// Fallback map that SaveQueue and ToggleAspect search when no range of this map covers the
		/// code.
		/// </summary>
		internal CommandStack CheckBuilder { get; set; }

		internal bool CloseConnection { get; set; }

		internal List<DomainLayout> SelectAssistant => _selectAssistant;

		internal List<PaneOptions> ReplaceFile => _replaceFile;

		internal List<ushort> ShowDockingPane => _showDockingPane;

		/// <summary>
		/// Appends one value to the table and returns false, adding nothing, once 65536 entries
		/// exist. The callers then keep the range separate instead of merging it.
		/// </summary>
		private bool GenerateMenuItem(ushort generateMenuItem)
		{
			if (_showDockingPane.Count >= 65536)
			{
				return false;
			}

			_showDockingPane.Add(generateMenuItem);

			return true;
		}

		/// <summary>
		/// Adds a range from editToolbar to editToolbarEnd whose first code maps to
		/// editToolbarValue. An empty range (start greater than end) is ignored. Spans over 16383
		/// are split recursively with the value advanced by 16383 per piece. For example, 0..40000
		/// gives pieces starting at 0, 16383 and 32766, with values 0, 16383 and 32766.
		/// </summary>
		internal void EditToolbar(ushort editToolbar, ushort editToolbarEnd, MemoryOptions editToolbarLabel, ushort editToolbarValue)
		{
			if (editToolbar > editToolbarEnd)
			{
				return;
			}

			if (editToolbarEnd - editToolbar > 16383)
			{
				// The start is at least 16384 below the end here, so start + 16383 cannot overflow
				// the ushort cast.
				EditToolbar(editToolbar, (ushort)(editToolbar + 16383), editToolbarLabel, editToolbarValue);
				EditToolbar((ushort)(editToolbar + 16383), editToolbarEnd, editToolbarLabel, (ushort)(editToolbarValue + 16383));
			}
			else
			{
				PaneOptions editToolbarRange = new PaneOptions();
				editToolbarRange.LoadDisk = editToolbar;
				editToolbarRange.ConnectPath = (ushort)(editToolbarEnd - editToolbar);
				editToolbarRange.CheckBuilder = editToolbarLabel;
				editToolbarRange.CloseConnection = editToolbarValue;

				_replaceFile.Add(editToolbarRange);
			}
		}

		/// <summary>
		/// Marks a range whose first code maps to deletePathHandle: a single code (start equals
		/// end) gets kind handlerHeader, any wider range gets timerID.
		/// </summary>
		internal void DeletePath(ushort deletePath, ushort deletePathEnd, ushort deletePathHandle)
		{
			EditToolbar(deletePath, deletePathEnd, deletePath == deletePathEnd ? MemoryOptions.handlerHeader : MemoryOptions.timerID, deletePathHandle);
		}

		/// <summary>
		/// Sorts the ranges with PaneOptions.SelectAssistant and folds each range into the last
		/// kept one when their codes touch (current end + 1 == next start). Ranges that are not
		/// merged are copied down to ++currentIndex. Merged ranges change currentRange in place, so
		/// nothing is written back.
		/// </summary>
		internal void OpenDevice()
		{
			if (_replaceFile.Count > 1)
			{
				_replaceFile.Sort(PaneOptions.SelectAssistant);
				int currentIndex = 0;
				int nextIndex = 1;
				while (nextIndex < _replaceFile.Count)
				{
					PaneOptions currentRange = _replaceFile[currentIndex];
					PaneOptions nextRange = _replaceFile[nextIndex];
					// reasonHeader ranges hold length-prefixed runs and are never folded.
					if (nextRange.CheckBuilder == MemoryOptions.reasonHeader)
					{
						_replaceFile[++currentIndex] = nextRange;
					}
					else if ((currentRange.SelectActivator + 1) == nextRange.LoadDisk)
					{
						// The values also follow on. For example, 65→3 followed by 66→4 gives 65 -
						// 65 + 3 + 1 == 4, so the pair becomes one timerID range 65..66 with value
						// 3, provided the merged span stays within 16383.
						if (((currentRange.SelectActivator - currentRange.LoadDisk + currentRange.CloseConnection) + 1) == nextRange.CloseConnection)
						{
							if (((currentRange.CheckBuilder == MemoryOptions.handlerHeader) || (currentRange.CheckBuilder == MemoryOptions.timerID)) && ((nextRange.SelectActivator - currentRange.LoadDisk) <= 16383))
							{
								currentRange.CheckBuilder = MemoryOptions.timerID;
								currentRange.ConnectPath = (ushort)(nextRange.SelectActivator - currentRange.LoadDisk);
							}
							else if ((currentRange.CheckBuilder == MemoryOptions.uriMap) && (nextRange.CheckBuilder == MemoryOptions.handlerHeader) && ((nextRange.SelectActivator - currentRange.LoadDisk) <= 16383))
							{
								// A table-backed range takes a following single code by appending
								// that code's value to the table.
								if (GenerateMenuItem(nextRange.CloseConnection))
								{
									currentRange.ConnectPath = (ushort)(nextRange.SelectActivator - currentRange.LoadDisk);
								}
								else
								{
									_replaceFile[++currentIndex] = nextRange;
								}
							}
							else
							{
								_replaceFile[++currentIndex] = nextRange;
							}
						}
						else if ((currentRange.CheckBuilder == MemoryOptions.handlerHeader) && (nextRange.CheckBuilder == MemoryOptions.handlerHeader))
						{
							if (GenerateMenuItem(currentRange.CloseConnection) && GenerateMenuItem(nextRange.CloseConnection))
							{
								currentRange.CheckBuilder = MemoryOptions.uriMap;
								currentRange.ConnectPath = (ushort)(nextRange.SelectActivator - currentRange.LoadDisk);
								currentRange.CloseConnection = (ushort)(_showDockingPane.Count - 2);
							}
							else
							{
								_replaceFile[++currentIndex] = nextRange;
							}
						}
						else if ((currentRange.CheckBuilder == MemoryOptions.uriMap) && (nextRange.CheckBuilder == MemoryOptions.handlerHeader) && ((nextRange.SelectActivator - currentRange.LoadDisk) <= 16383))
						{
							if (GenerateMenuItem(nextRange.CloseConnection))
							{
								currentRange.ConnectPath = (ushort)(nextRange.SelectActivator - currentRange.LoadDisk);
							}
							else
							{
								_replaceFile[++currentIndex] = nextRange;
							}
						}
						else
						{
							_replaceFile[++currentIndex] = nextRange;
						}
					}
					else
					{
						_replaceFile[++currentIndex] = nextRange;
					}

					nextIndex++;
				}
			}
		}

		/// <summary>
		/// Reads up to four bytes big-endian from openToolbarStart. After each byte it checks for a
		/// byte-length range of that length containing the code so far. For example, bytes 0x12
		/// 0x34 with only a two-byte range 0..0xFFFF do not match after 0x12 but match 0x1234 with
		/// size 2. With no match, or no bytes left, it reports size 1 and returns 0.
		/// </summary>
		internal int OpenToolbar(byte[] openToolbar, int openToolbarStart, out int openToolbarSize)
		{
			int openToolbarCode = 0;
			for (int openToolbarIndex = 0, openToolbarLength = Math.Min(openToolbar.Length - openToolbarStart, 4); openToolbarIndex < openToolbarLength; openToolbarIndex++)
			{
				openToolbarCode = (openToolbarCode << 8) | openToolbar[openToolbarIndex + openToolbarStart];
				for (var openToolbarInnerIndex = 0; openToolbarInnerIndex < _selectAssistant.Count; openToolbarInnerIndex++)
				{
					if ((_selectAssistant[openToolbarInnerIndex].AttachEmulator == (openToolbarIndex + 1)) && ((openToolbarCode >= _selectAssistant[openToolbarInnerIndex].LoadDisk) && (openToolbarCode <= _selectAssistant[openToolbarInnerIndex].ConnectPath)))
					{
						openToolbarSize = openToolbarIndex + 1;
						return openToolbarCode;
					}
				}
			}

			openToolbarSize = 1;
			return 0;
		}

		/// <summary>
		/// Binary search over the sorted ranges; the result is code - start + value. For example,
		/// code 66 in 65..66 with value 3 gives 4. uriMap ranges use that sum as an index into the
		/// table, and reasonHeader ranges return -1. Codes outside every range go to CheckBuilder,
		/// or give -1 when there is none.
		/// </summary>
		internal int SaveQueue(int saveQueueCharCode)
		{
			int saveQueueStart = 0, saveQueueEnd = _replaceFile.Count - 1;
			while (saveQueueStart <= saveQueueEnd)
			{
				int saveQueueIndex = (saveQueueStart + saveQueueEnd) >> 1;
				if (saveQueueCharCode < _replaceFile[saveQueueIndex].LoadDisk)
				{
					saveQueueEnd = saveQueueIndex - 1;
				}
				else if (saveQueueCharCode > _replaceFile[saveQueueIndex].SelectActivator)
				{
					saveQueueStart = saveQueueIndex + 1;
				}
				else
				{
					int saveQueueGlyphIndex = saveQueueCharCode - _replaceFile[saveQueueIndex].LoadDisk + _replaceFile[saveQueueIndex].CloseConnection;

					if (_replaceFile[saveQueueIndex].CheckBuilder == MemoryOptions.uriMap)
					{
						return (int)_showDockingPane[saveQueueGlyphIndex];
					}

					if (_replaceFile[saveQueueIndex].CheckBuilder == MemoryOptions.reasonHeader)
					{
						return -1;
					}

					return saveQueueGlyphIndex;
				}
			}

			if (CheckBuilder != null)
			{
				return CheckBuilder.SaveQueue(saveQueueCharCode);
			}

			return -1;
		}

		/// <summary>
		/// Same search as SaveQueue, but it writes the result into toggleAspectData and returns how
		/// many values were written. A miss delegates to CheckBuilder or returns 0. The caller's
		/// array must hold the longest run.
		/// </summary>
		internal int ToggleAspect(int toggleAspectCode, int[] toggleAspectData)
		{
			int toggleAspectStart = 0, toggleAspectEnd = _replaceFile.Count - 1;
			while (toggleAspectStart <= toggleAspectEnd)
			{
				int toggleAspectIndex = (toggleAspectStart + toggleAspectEnd) >> 1;
				if (toggleAspectCode < _replaceFile[toggleAspectIndex].LoadDisk)
				{
					toggleAspectEnd = toggleAspectIndex - 1;
				}
				else if (toggleAspectCode > _replaceFile[toggleAspectIndex].SelectActivator)
				{
					toggleAspectStart = toggleAspectIndex + 1;
				}
				else
				{
					int toggleAspectGlyphIndex = (toggleAspectCode - _replaceFile[toggleAspectIndex].LoadDisk) + _replaceFile[toggleAspectIndex].CloseConnection;

					if (_replaceFile[toggleAspectIndex].CheckBuilder == MemoryOptions.uriMap)
					{
						toggleAspectData[0] = _showDockingPane[toggleAspectGlyphIndex];
						return 1;
					}
					else if (_replaceFile[toggleAspectIndex].CheckBuilder == MemoryOptions.reasonHeader)
					{
						// For reasonHeader ranges, CloseConnection points at a count in the table,
						// and that many values follow it.
						int toggleAspectDataIndex = _replaceFile[toggleAspectIndex].CloseConnection;
						for (int toggleAspectIndexInner = 0; toggleAspectIndexInner < _showDockingPane[toggleAspectDataIndex]; toggleAspectIndexInner++)
						{
							toggleAspectData[toggleAspectIndexInner] = _showDockingPane[toggleAspectDataIndex + toggleAspectIndexInner + 1];
						}

						return _showDockingPane[toggleAspectDataIndex];
					}
					else
					{
						toggleAspectData[0] = toggleAspectGlyphIndex;
						return 1;
					}
				}
			}

			if (this.CheckBuilder != null)
			{
				return this.CheckBuilder.ToggleAspect(toggleAspectCode, toggleAspectData);
			}

			return 0;
		}

		/// <summary>
		/// Builds a map in which every code maps to itself. It has one byte-length range of
		/// hideDialogDefault bytes covering 0..65535, and one range 0..65535 starting at value 0.
		/// EditToolbar splits that range, and because each piece's value equals its start, code -
		/// start + value yields the code. SelectActivator is built from two lookup strings chosen
		/// by hideDialogVert.
		/// </summary>
		internal static CommandStack HideDialog(bool hideDialogVert, int hideDialogDefault)
		{
			CommandStack hideDialogMap = new CommandStack();
			hideDialogMap.SelectActivator = MemoryInfo.BatchBuildMethod(606638) + (hideDialogVert ? MemoryInfo.BatchBuildMethod(31474) : MemoryInfo.BatchBuildMethod(127669));
			hideDialogMap.CloseConnection = hideDialogVert;
			hideDialogMap.SelectAssistant.Add(new DomainLayout((ushort)hideDialogDefault, 0, 65535));
			hideDialogMap.DeletePath(0, 65535, 0);
			hideDialogMap.OpenDevice();

			return hideDialogMap;
		}

		/// <summary>
		/// Parses the decoded stream token by token. Six marker strings switch between three
		/// sections, and each section collects (value, byte length) pairs into copyDeviceArguments.
		/// Even slots hold a value and odd slots hold the token's byte length. The map is sorted
		/// and merged once the stream ends.
		/// </summary>
		internal static CommandStack CopyDevice(PdfCosStream copyDeviceCMapStream)
		{
			CommandStack copyDeviceMap = new CommandStack();
			copyDeviceMap.CloseConnection = true;

			byte[] copyDeviceBuffer = new byte[16384];
			bool copyDeviceVert = false;
			bool copyDeviceHoriz = false;
			bool copyDeviceCid = false;

			PdfBlockStream copyDeviceBlockStream = copyDeviceCMapStream.DecodedStream as PdfBlockStream;

			bool copyDeviceEOF = false;
			int copyDeviceReadLength = 0;
			int copyDeviceArgIndex = 0;
			ushort[] copyDeviceArguments = new ushort[128];
			ContextFactory copyDeviceReader = new ContextFactory(copyDeviceBlockStream);
			XmlFileFactory copyDeviceToken = XmlFileFactory.uriHeader;
			while (copyDeviceEOF == false)
			{
				copyDeviceReadLength = copyDeviceReader.ReplaceFile(copyDeviceBuffer, out copyDeviceToken);
				// A negative length or a uriHeader token ends parsing.
				if ((copyDeviceReadLength < 0) || (copyDeviceToken == XmlFileFactory.uriHeader))
				{
					copyDeviceEOF = true;
					break;
				}

				string copyDeviceTokenData = Encoding.UTF8.GetString(copyDeviceBuffer, 0, copyDeviceReadLength).Trim();
				if (copyDeviceTokenData == MemoryInfo.BatchBuildMethod(606657))
				{
					copyDeviceCid = true;
					copyDeviceArgIndex = 0;
				}
				else if (copyDeviceTokenData == MemoryInfo.BatchBuildMethod(606696))
				{
					copyDeviceCid = false;
				}
				else if (copyDeviceTokenData == MemoryInfo.BatchBuildMethod(606731))
				{
					copyDeviceVert = true;
					copyDeviceArgIndex = 0;
				}
				else if (copyDeviceTokenData == MemoryInfo.BatchBuildMethod(606756))
				{
					copyDeviceHoriz = true;
					copyDeviceArgIndex = 0;
				}
				else if (copyDeviceTokenData == MemoryInfo.BatchBuildMethod(606783))
				{
					copyDeviceVert = false;
				}
				else if (copyDeviceTokenData == MemoryInfo.BatchBuildMethod(606804))
				{
					copyDeviceHoriz = false;
				}
				else if (copyDeviceCid)
				{
					// Two tokens make one byte-length range: the first token's length gives the
					// byte count, and the two codes give the bounds.
					copyDeviceArguments[copyDeviceArgIndex++] = CloneDevice(copyDeviceBuffer, copyDeviceReadLength);
					copyDeviceArguments[copyDeviceArgIndex++] = (ushort)copyDeviceReadLength;

					if (copyDeviceArgIndex == 4)
					{
						copyDeviceMap.SelectAssistant.Add(new DomainLayout(copyDeviceArguments[1], copyDeviceArguments[0], copyDeviceArguments[2]));
						copyDeviceArgIndex = 0;
					}
				}
				else if (copyDeviceVert || copyDeviceHoriz)
				{
					// windowHandle tokens are read as raw big-endian bytes. Any other token is
					// read as a decimal number.
					if (copyDeviceToken == XmlFileFactory.windowHandle)
					{
						copyDeviceArguments[copyDeviceArgIndex++] = CloneDevice(copyDeviceBuffer, copyDeviceReadLength);
					}
					else
					{
						copyDeviceArguments[copyDeviceArgIndex++] = (ushort)BuildPartition(copyDeviceBuffer, copyDeviceReadLength);
					}

					copyDeviceArguments[copyDeviceArgIndex++] = (ushort)copyDeviceReadLength;

					if (copyDeviceArgIndex == 4)
					{
						// In this section each code/value pair becomes a single-code handlerHeader
						// range.
						if (copyDeviceVert)
						{
							copyDeviceMap.EditToolbar(copyDeviceArguments[0], copyDeviceArguments[0], MemoryOptions.handlerHeader, copyDeviceArguments[2]);
							copyDeviceArgIndex = 0;
						}
						else if (!copyDeviceHoriz)
						{
							copyDeviceArgIndex = 0;
						}
					}
					else if (copyDeviceArgIndex == 6)
					{
						if (copyDeviceHoriz)
						{
							// In this section three tokens (start, end, value) make one timerID
							// range.
							copyDeviceMap.EditToolbar(copyDeviceArguments[0], copyDeviceArguments[2], MemoryOptions.timerID, copyDeviceArguments[4]);
						}

						copyDeviceArgIndex = 0;
					}
				}
			}

			copyDeviceMap.OpenDevice();

			return copyDeviceMap;
		}

		/// <summary>
		/// Reads one whitespace-separated word into the buffer. Leading spaces, tabs, CRs and LFs
		/// are skipped. It stops at the whitespace after the word (which is consumed), at end of
		/// stream or when the buffer is full, and returns the byte count, which is 0 on an empty
		/// stream.
		/// </summary>
		private static int ToggleQueue(Stream toggleQueueStream, byte[] toggleQueueBuffer)
		{
			int toggleQueueLength = 0, toggleQueueData;
			bool toggleQueueStart = false;

			while (toggleQueueLength < toggleQueueBuffer.Length)
			{
				toggleQueueData = toggleQueueStream.ReadByte();
				if (toggleQueueData == -1)
				{
					break;
				}
				else if ((toggleQueueData == ' ') || (toggleQueueData == '\n') || (toggleQueueData == '\r') || (toggleQueueData == '\t'))
				{
					if (toggleQueueStart)
					{
						break;
					}
				}
				else
				{
					toggleQueueBuffer[toggleQueueLength++] = (byte)toggleQueueData;
					toggleQueueStart = true;
				}
			}

			return toggleQueueLength;
		}

		/// <summary>
		/// Big-endian value of a one- or two-byte token; for example 0x01 0x02 gives 258. Any other
		/// length gives 0.
		/// </summary>
		private static ushort CloneDevice(byte[] cloneDevice, int cloneDeviceLength)
		{
			ushort cloneDeviceCode = 0;

			if (cloneDeviceLength == 1)
			{
				cloneDeviceCode = cloneDevice[0];
			}
			else if (cloneDeviceLength == 2)
			{
				cloneDeviceCode = (ushort)((256 * cloneDevice[0]) + cloneDevice[1]);
			}

			return cloneDeviceCode;
		}

		/// <summary>
		/// Decimal value of ASCII digits, working from the last byte with place values 1, 10, 100,
		/// …. For example, "123" gives 3 + 20 + 100. Bytes are expected to be digits only.
		/// </summary>
		private static int BuildPartition(byte[] buildPartitionChars, int buildPartitionCount)
		{
			int buildPartitionResult = 0, buildPartitionMultiplier = 1;
			for (int buildPartitionIndex = buildPartitionCount - 1; buildPartitionIndex >= 0; buildPartitionIndex--)
			{
				buildPartitionResult += (buildPartitionChars[buildPartitionIndex] - '0') * buildPartitionMultiplier;
				buildPartitionMultiplier *= 10;
			}

			return buildPartitionResult;
		}

		/// <summary>
		/// Returns a prebuilt map for a recognised name, with several names sharing one builder. A
		/// null or unmatched name throws NotSupportedException with the name inside its message.
		/// </summary>
		internal static CommandStack EnableContext(string cMapName)
		{
			if (cMapName != null)
			{
				if (cMapName == MemoryInfo.BatchBuildMethod(606827))
				{
					return BatchBuildXmlFile();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(606570))
				{
					return ChangeEditor();
				}

				if ((cMapName == MemoryInfo.BatchBuildMethod(606601)) || (cMapName == MemoryInfo.BatchBuildMethod(606891)))
				{
					return ToggleSelection();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(606928))
				{
					return ReduceDisk();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(606965))
				{
					return ResolveSolution();
				}

				if ((cMapName == MemoryInfo.BatchBuildMethod(606990)) || (cMapName == MemoryInfo.BatchBuildMethod(607015)))
				{
					return UnregisterTreeNode();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607090))
				{
					return SelectFunction();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(71029))
				{
					return SelectStore();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(606860))
				{
					return UncheckDirectory();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(71058))
				{
					return DisconnectNetwork();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607117))
				{
					return EditCommand();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607144))
				{
					return AddBookmark();
				}

				if ((cMapName == MemoryInfo.BatchBuildMethod(607231)) || (cMapName == MemoryInfo.BatchBuildMethod(607315)))
				{
					return SortCommand();
				}

				if ((cMapName == MemoryInfo.BatchBuildMethod(607338)) || (cMapName == MemoryInfo.BatchBuildMethod(607355)))
				{
					return DetachDeployment();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607252))
				{
					return SortConnection();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607273))
				{
					return ListActivator();
				}

				if ((cMapName == MemoryInfo.BatchBuildMethod(70942)) || (cMapName == MemoryInfo.BatchBuildMethod(70971)))
				{
					return CopyEmulator();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607173))
				{
					return RebuildOptions();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607372))
				{
					return ConnectClient();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607040))
				{
					return ChangeServer();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607294))
				{
					return BuildRegistry();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607065))
				{
					return FindNetwork();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(607202))
				{
					return TestDisk();
				}

				if (cMapName == MemoryInfo.BatchBuildMethod(71002))
				{
					return AttachAssembly();
				}
			}

			throw new NotSupportedException(MemoryInfo.BatchBuildMethod(607407) + cMapName + MemoryInfo.BatchBuildMethod(607426));
		}
	}
}
