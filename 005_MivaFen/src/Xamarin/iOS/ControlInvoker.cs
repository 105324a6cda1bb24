/*
 * Parses a TIFF-style stream: it checks the byte-order mark and the number 42, then follows the
 * chain of directory offsets and builds one StubScope per directory from the ToolboxTable entries
 * that AttachServer reads. Once the chain ends it runs up to four passes, in a fixed order, over
 * every directory in the list. SplitClient exposes that list, and nothing here clears it between
 * calls.
 */
using System.Collections.Generic;
using MivaFen.Imaging.Tiff;
using System.IO;
namespace MivaFen.Xamarin.iOS
{
	class ControlInvoker
	{
		List<StubScope> directories;
		internal ControlInvoker()
		{
			directories = new List<StubScope>();
		}
		internal List<StubScope> SplitClient {
			get {
				return directories;
			}
		}
		internal void UncheckTemplate(Stream stream)
		{
			UncheckTemplate(stream, 0, true, true);
		}
		internal void UncheckTemplate(Stream stream, long baseOffset, bool readValues, bool completeDirectories)
		{
			PartitionList reader = null;
			int firstByte = stream.ReadByte();
			int secondByte = stream.ReadByte();
			// 73,73 and 77,77 are the TIFF byte-order marks II and MM; each selects its own
			// reader, and any other pair throws.
			if (firstByte == 73 && secondByte == 73)
			{
				reader = new OutlineTable(stream);
			}
			else if (firstByte == 77 && secondByte == 77)
			{
				reader = new ServerStack(stream);
			}
			else
			{
				throw new TiffDecodeException(PaneToken.SplitClient(27290));
			}
			secondByte = reader.UncheckTemplate();
			if (secondByte != 42)
			{
				throw new TiffDecodeException(string.Format(PaneToken.SplitClient(27369), secondByte));
			}
			HashSet<long> visitedOffsets = new HashSet<long>();
			while (true)
			{
				uint directoryOffset = reader.DisposeDialog();
				// The chain ends on a zero offset, on an offset at or past the end of the stream,
				// or on one already visited, which stops cycles.
				if (directoryOffset > 0 && baseOffset + directoryOffset < stream.Length
					&& visitedOffsets.Add(baseOffset + directoryOffset))
				{
					long position = stream.Seek(baseOffset + directoryOffset, SeekOrigin.Begin);
					short entryCount = reader.UncheckTemplate();
					if (entryCount < 0)
					{
						break;
					}
					StubScope directory = new StubScope(reader, !readValues);
					this.directories.Add(directory);
					for (; entryCount > 0; entryCount--)
					{
						ToolboxTable entry = AttachServer(reader, baseOffset);
						if (entry == null)
						{
							break;
						}
						// Entries are keyed by tag, so a repeated tag keeps the last entry read.
						directory.ReduceMenu[entry.DisposeDialog] = entry;
					}
					continue;
				}
				break;
			}
			// Each pass covers all directories before the next pass begins.
			for (int i = 0; i < this.directories.Count; i++)
			{
				this.directories[i].ExitEditor();
			}
			for (int i = 0; i < this.directories.Count; i++)
			{
				this.directories[i].NavigateToolbar();
			}
			if (readValues)
			{
				for (int i = 0; i < this.directories.Count; i++)
				{
					this.directories[i].EditDevice();
				}
			}
			if (completeDirectories)
			{
				for (int i = 0; i < this.directories.Count; i++)
				{
					this.directories[i].ExtractDockingPane();
				}
			}
		}
		ToolboxTable AttachServer(PartitionList reader, long baseOffset)
		{
			ushort tag = reader.AttachServer();
			// Tag zero returns null, which ends the caller's entry loop for this directory.
			if (tag <= 0)
			{
				return null;
			}
			DialogType fieldType = (DialogType)reader.UncheckTemplate();
			int count = reader.EnableToolbar();
			uint offset = 0;
			// A single activePath value sits inline as a ushort followed by a short that is
			// discarded; every other entry reads the field as a uint offset.
			if (fieldType == DialogType.activePath && count == 1)
			{
				offset = reader.AttachServer();
				short padding = reader.UncheckTemplate();
			}
			else
			{
				offset = reader.DisposeDialog();
			}
			ToolboxTable result = new ToolboxTable();
			result.DisposeDialog = (CommanselneNoer)tag;
			result.BatchBuildAction = fieldType;
			result.LoadDialog = offset;
			result.OpenAddin = count;
			// Reads two uints at baseOffset + offset, then restores the position so the next entry
			// reads correctly; 72 over 1 gives 72.0, and a zero denominator leaves FindClient at
			// 0.
			if (fieldType == DialogType.parentQuery)
			{
				long pos = reader.LoadDialog.Position;
				reader.LoadDialog.Seek(baseOffset + offset, SeekOrigin.Begin);
				uint numerator = reader.DisposeDialog();
				uint denominator = reader.DisposeDialog();
				reader.LoadDialog.Position = pos;
				if (denominator != 0)
				{
					result.FindClient = (double)numerator / (double)denominator;
				}
			}
			return result;
		}
	}
}
