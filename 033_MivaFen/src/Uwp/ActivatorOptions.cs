/*
 * Reads a TIFF header and its chain of image file directories from a stream into a list of
 * ClientOptions. The first two bytes pick the reader: both 73 or both 77, and anything else
 * throws. The next short must be 42. Each directory is then reached through the offset read after
 * the previous one, and each of its entries becomes a StoreHelper keyed by tag.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Uwp;

internal class ActivatorOptions
{
	private List<ClientOptions> directories;

	private long entryBaseOffset;

	internal List<ClientOptions> LoadDrive => directories;

	internal ActivatorOptions()
	{
		directories = new List<ClientOptions>();
	}

	internal void IncreaseFunction(Stream stream)
	{
		IncreaseFunction(stream, 0L, true, true);
	}

	/// <summary>
	/// Each post-processing pass runs over every directory before the next pass starts.
	/// resolveEntries gates OrderReference and processEntries gates SortPackage.
	/// </summary>
	internal void IncreaseFunction(Stream stream, long baseOffset, bool resolveEntries, bool processEntries)
	{
		AssemblyDictionary reader = null;
		int first = stream.ReadByte();
		int second = stream.ReadByte();
		if (first == 73 && second == 73)
		{
			reader = new SolutionHelper(stream);
		}
		else
		{
			if (first != 77 || second != 77)
			{
				throw new TiffDecodeException("Invalid TIFF marker, unknown byte order");
			}
			reader = new DriveToken(stream);
		}
		int marker = reader.IncreaseFunction();
		if (marker != 42)
		{
			throw new TiffDecodeException($"Invalid TIFF marker, expected value 42, actual value: {marker}");
		}
		entryBaseOffset = baseOffset;
		HashSet<uint> visitedOffsets = new HashSet<uint>();
		while (true)
		{
			uint directoryOffset = reader.DeleteNetwork();
			// The offset is unsigned, so only zero stops here, and zero ends the chain.
			if (directoryOffset <= 0)
			{
				break;
			}
			// A repeated offset means the chain is cyclic, and walking it would otherwise never
			// end.
			if (!visitedOffsets.Add(directoryOffset))
			{
				break;
			}
			if (baseOffset + directoryOffset >= stream.Length)
			{
				break;
			}
			stream.Seek(baseOffset + directoryOffset, SeekOrigin.Begin);
			short entryCount = reader.IncreaseFunction();
			if (entryCount < 0)
			{
				break;
			}
			ClientOptions directory = new ClientOptions(reader, !resolveEntries);
			directories.Add(directory);
			while (entryCount > 0)
			{
				StoreHelper entry = ReadEntry(reader);
				if (entry == null)
				{
					break;
				}
				// A repeated tag replaces the earlier entry under the same key.
				directory.SplitTemplate[entry.DeleteNetwork] = entry;
				entryCount--;
			}
		}
		for (int i = 0; i < directories.Count; i++)
		{
			directories[i].SortAssembly();
		}
		for (int j = 0; j < directories.Count; j++)
		{
			directories[j].ClearControl();
		}
		if (resolveEntries)
		{
			for (int k = 0; k < directories.Count; k++)
			{
				directories[k].OrderReference();
			}
		}
		if (!processEntries)
		{
			return;
		}
		for (int l = 0; l < directories.Count; l++)
		{
			directories[l].SortPackage();
		}
	}

	private StoreHelper ReadEntry(AssemblyDictionary reader)
	{
		ushort tag = reader.DisconnectProject();
		if (tag <= 0)
		{
			return null;
		}
		VectorDictionary fieldType = (VectorDictionary)reader.IncreaseFunction();
		int valueCount = reader.SaveIcon();
		uint valueOffset = 0u;
		// A single value of this type sits in the first two bytes of the four-byte value field;
		// the other two bytes are read and dropped.
		if (fieldType == VectorDictionary.nextLine && valueCount == 1)
		{
			valueOffset = reader.DisconnectProject();
			reader.IncreaseFunction();
		}
		else
		{
			valueOffset = reader.DeleteNetwork();
		}
		StoreHelper entry = new StoreHelper
		{
			DeleteNetwork = (StreamSet)tag,
			NavigateEditor = fieldType,
			FreeQueue = valueOffset,
			CopyImage = valueCount
		};
		// The value field is an offset to two unsigned ints. The stream position is restored
		// afterwards so the next entry is read from the right place. Example: 3 and 2 give 1.5,
		// while a zero denominator leaves the value at 0.
		if (fieldType == VectorDictionary.idToken)
		{
			long position = reader.FreeQueue.Position;
			reader.FreeQueue.Seek(entryBaseOffset + valueOffset, SeekOrigin.Begin);
			uint numerator = reader.DeleteNetwork();
			uint denominator = reader.DeleteNetwork();
			reader.FreeQueue.Position = position;
			if (denominator != 0)
			{
				entry.JoinToolbox = (double)numerator / (double)denominator;
			}
		}
		return entry;
	}
}
