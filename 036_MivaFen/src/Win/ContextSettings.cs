/*
 * Parses a TIFF stream. The first two bytes choose a little- or big-endian reader, and the next
 * 16-bit value must be 42. The chain of directories is then followed from offset to offset, and
 * ReadEntry reads each directory's entries into a MenuQueue keyed by tag. Only after all
 * directories are collected do up to four passes run over every one of them in a fixed order; the
 * last two passes are gated by loadValues and buildImages. currentBaseOffset is kept so that
 * ReadEntry can seek relative to where the TIFF data starts in the stream.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Imaging.Tiff;


namespace MivaFen.Win
{
	internal class ContextSettings
	{
		private List<MenuQueue> directories;
		private long currentBaseOffset;

		internal ContextSettings()
		{
			directories = new List<MenuQueue>();
		}

		internal List<MenuQueue> RebuildEmulator
		{
			get { return directories; }
		}

		internal void ReplaceReference(Stream stream)
		{
			ReplaceReference(stream, 0, true, true);
		}

		/// <summary>
		/// baseOffset is added to every offset read from the file. For example, with baseOffset 100
		/// and a directory offset of 8, the reader seeks to byte 108.
		/// </summary>
		internal void ReplaceReference(Stream stream, long baseOffset, bool loadValues, bool buildImages)
		{
			PartitionContext reader = null;
			currentBaseOffset = baseOffset;

			int first = stream.ReadByte();
			int second = stream.ReadByte();

			if (first == 0x49 && second == 0x49)
				reader = new ProcessSet(stream);
			else if (first == 0x4d && second == 0x4d)
				reader = new SelectionSettings(stream);
			else
				throw new TiffDecodeException("Not a valid TIFF file.");

			second = reader.ReplaceReference();

			if (second != 0x2a)
				throw new TiffDecodeException(string.Format("Not a valid TIFF file. Invalid identifier '{0}'.", second));

			uint directoryOffset;
			HashSet<long> visitedOffsets = new HashSet<long>();

			// A zero offset ends the chain. An offset at or past the stream end, or one already
			// visited, also stops the walk, so a chain that loops back on itself is read only
			// once.
			while ((directoryOffset = reader.UnregisterPartition()) > 0)
			{
				if (baseOffset + directoryOffset >= stream.Length)
					break;

				if (!visitedOffsets.Add(baseOffset + directoryOffset))
					break;

				stream.Seek(baseOffset + directoryOffset, SeekOrigin.Begin);

				short entryCount = reader.ReplaceReference();

				if (entryCount < 0)
					break;

				MenuQueue directory = new MenuQueue(reader, !loadValues);

				this.directories.Add(directory);

				while (entryCount > 0)
				{
					BookmarkFactory entry = ReadEntry(reader);

					// A zero tag makes ReadEntry return null, which ends this directory's entries
					// early.
					if (entry == null)
						break;

					// A repeated tag overwrites the earlier entry with the same key.
					directory.InsertDisk[entry.UnregisterPartition] = entry;

					entryCount -= 1;
				}
			}

			for (int i = 0; i < this.directories.Count; i++)
				this.directories[i].OpenBuilder();

			int j = 0;
			
			while (j < this.directories.Count)
			{
				this.directories[j].SearchDisk();
				
				j++;
			}

			if (loadValues)
			{
				int k = 0;
				
				while (k < this.directories.Count)
				{
					this.directories[k].HideMethod();
					
					k++;
				}
			}

			if (buildImages)
			{
				int n = 0;
				
				while (n < this.directories.Count)
				{
					this.directories[n].BatchBuildDialog();
					
					n++;
				}
			}
		}

		private BookmarkFactory ReadEntry(PartitionContext reader)
		{
			ushort tagId = reader.CopyEmulator();

			if (tagId <= 0)
				return null;

			MethodCollection type = (MethodCollection)reader.ReplaceReference();
			int count = reader.FormatReference();

			uint valueOffset = 0;
			
			// A single value of this type sits in the first two bytes of the four-byte field. The
			// other two bytes are read and discarded so the next entry starts at the right
			// position.
			if (type == MethodCollection.wrapperInitialized && count == 1)
			{
				valueOffset = reader.CopyEmulator();
				reader.ReplaceReference();
			}
			else
			{
				valueOffset = reader.UnregisterPartition();
			}

			BookmarkFactory entry = new BookmarkFactory();
			entry.UnregisterPartition = (PaneDesigner)tagId;
			entry.RebuildXmlFile = type;
			entry.RemoveContext = valueOffset;
			entry.QuoteRegistry = count;

			if (type == MethodCollection.handlerDisposed)
			{
				long position = reader.RemoveContext.Position;
				reader.RemoveContext.Seek(currentBaseOffset + valueOffset, SeekOrigin.Begin);
				uint numerator = reader.UnregisterPartition();
				uint denominator = reader.UnregisterPartition();

				reader.RemoveContext.Position = position;

				if (denominator != 0)
					entry.BuildSelection = numerator / (double)denominator;
			}

			return entry;
		}
	}
}
