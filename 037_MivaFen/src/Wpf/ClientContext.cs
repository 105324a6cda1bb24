/*
 * Parses a TIFF-style header and its chain of image directories from a stream into a list of
 * OutlineConverter objects. The first two bytes choose one of two ActionHelper readers, and the
 * next value must be 42. Each directory offset is then followed until it is zero, out of range or
 * already visited, and every entry read along the way is stored in its directory under its tag.
 * Once the chain is read, each post-processing step runs over every directory before the next step
 * starts.
 */
using System;

namespace MivaFen.Wpf
{
	internal class ClientContext
	{
		/// <summary>
		/// SortAddin appends to this list and never clears it, so a second call adds to the results
		/// of the first.
		/// </summary>
		private System.Collections.Generic.List<OutlineConverter> directories;

		internal System.Collections.Generic.List<OutlineConverter> SearchEditor
		{
			get
			{
				return directories;
			}
		}

		internal ClientContext()
		{
			directories = new System.Collections.Generic.List<OutlineConverter>();
		}

		/// <summary>
		/// Reads relative to offset 0 and runs every post-processing step, including the optional
		/// ones.
		/// </summary>
		internal void SortAddin(System.IO.Stream stream)
		{
			SortAddin(stream, 0L, true, true);
		}

		internal void SortAddin(System.IO.Stream stream, long baseOffset, bool loadAll, bool finish)
		{
			ActionHelper reader = null;
			// The byte pairs 73 73 and 77 77 are the two TIFF byte-order marks, and each selects
			// its own reader; any other pair is rejected.
			int first = stream.ReadByte();
			int second = stream.ReadByte();
			if (first == 73 && second == 73)
			{
				reader = new ToolbarSerializer(stream);
			}
			else if (first == 77 && second == 77)
			{
				reader = new PackageFactory(stream);
			}
			else
			{
				throw new MivaFen.Imaging.Tiff.TiffDecodeException(FunctionContext.SearchEditor(27399));
			}
			int magic = reader.SortAddin();
			if (magic != 42)
			{
				throw new MivaFen.Imaging.Tiff.TiffDecodeException(string.Format(FunctionContext.SearchEditor(27478), magic));
			}
			// Holds the absolute offsets already followed, so a chain that points back to an
			// earlier directory ends the walk instead of looping forever.
			System.Collections.Generic.HashSet<long> visitedOffsets = new System.Collections.Generic.HashSet<long>();
			while (true)
			{
				uint directoryOffset = reader.ShowCondition();
				if (directoryOffset == 0)
				{
					break;
				}
				// Offsets are relative to baseOffset; for example, base 100 and offset 8 seek to
				// absolute position 108, which must lie inside the stream.
				if ((long)directoryOffset + baseOffset >= stream.Length)
				{
					break;
				}
				if (!visitedOffsets.Add(baseOffset + directoryOffset))
				{
					break;
				}
				stream.Seek(baseOffset + directoryOffset, System.IO.SeekOrigin.Begin);
				// The count is read as a signed 16-bit value, so counts of 32768 or more come back
				// negative and end the walk.
				short entryCount = reader.SortAddin();
				if (entryCount < 0)
				{
					break;
				}
				OutlineConverter directory = new OutlineConverter(reader, !loadAll);
				directories.Add(directory);
				while (entryCount > 0)
				{
					// A zero tag makes CopyAddin return null, which ends this directory's entries
					// early.
					XmlFileAttribute entry = CopyAddin(reader, baseOffset);
					if (entry == null)
					{
						break;
					}
					directory.RegisterMemory[entry.ShowCondition] = entry;
					entryCount--;
				}
			}
			int index = 0;
			while (index < directories.Count)
			{
				directories[index].DetachOutline();
				index++;
			}
			for (int i = 0; i < directories.Count; i++)
			{
				directories[i].DisablePackage();
			}
			// This pass runs only when loadAll is set, which is also when the directories were
			// built with false as their second argument.
			if (loadAll)
			{
				for (int j = 0; j < directories.Count; j++)
				{
					directories[j].ReduceMenuItem();
				}
			}
			if (finish)
			{
				int k = 0;
				while (k < directories.Count)
				{
					directories[k].FindSymbol();
					k++;
				}
			}
		}

		/// <summary>
		/// Reads one entry: tag, type, count, then a value field. For type managerInitialized with
		/// count 1, the value is a 16-bit read followed by a discarded 16-bit read; otherwise it is
		/// a single 32-bit read.
		/// </summary>
		private XmlFileAttribute CopyAddin(ActionHelper reader, long baseOffset)
		{
			ushort tag = reader.CopyAddin();
			if (tag == 0)
			{
				return null;
			}
			DomainType domainType = (DomainType)reader.SortAddin();
			int count = reader.ProcessSelection();
			uint value = 0u;
			if (domainType == DomainType.managerInitialized && count == 1)
			{
				value = reader.CopyAddin();
				reader.SortAddin();
			}
			else
			{
				value = reader.ShowCondition();
			}
			XmlFileAttribute xmlFileAttribute = new XmlFileAttribute();
			xmlFileAttribute.ShowCondition = (DirectoryManager)tag;
			xmlFileAttribute.ProcessAssistant = domainType;
			xmlFileAttribute.PublishComponent = value;
			xmlFileAttribute.SelectControl = count;
			// For type firstWindow, the value is an offset from baseOffset to a numerator and a
			// denominator. The position is restored afterwards so the next entry is read from
			// where this one ended. For example, 300 and 1 give 300.0, while a zero denominator
			// leaves BatchBuildPage unset.
			if (domainType == DomainType.firstWindow)
			{
				long position = reader.PublishComponent.Position;
				reader.PublishComponent.Seek(baseOffset + value, System.IO.SeekOrigin.Begin);
				uint numerator = reader.ShowCondition();
				uint denominator = reader.ShowCondition();
				reader.PublishComponent.Position = position;
				if (denominator != 0)
				{
					xmlFileAttribute.BatchBuildPage = (double)numerator / (double)denominator;
				}
			}
			return xmlFileAttribute;
		}
	}
}
