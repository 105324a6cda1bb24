/*
 * Reads a tag directory from a byte buffer. The directory is a count at a fixed position followed
 * by 12-byte entries of signature, offset and length. Each entry is parsed by
 * FormResolver.ClearOutline and stored in this dictionary under the tag's variableCount.
 * PrintDockingPane writes the directory back to a stream at the same position, with the tag bodies
 * packed after the entries. The entries list keeps the original directory order for that write.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
  internal class Partition : Dictionary<object, object>
  {
    private static readonly int countOffset;
    private static readonly int entriesOffset;
    private readonly int tagCount;

    static Partition()
    {
      // The count position comes from DockingPaneSerializer.sessionPosition, the same position
      // that PrintDockingPane writes to, and the entries start 4 bytes later.
      Partition.countOffset = DockingPaneSerializer.sessionPosition;
      Partition.entriesOffset = Partition.countOffset + 4;
    }

    /// <summary>
    /// Holds the directory records in file order. Writing walks this list, not the dictionary.
    /// </summary>
    private readonly List<object> entries = new List<object>(10);

    protected internal Partition(byte[] data)
    {
      this.tagCount = MenuSet.PublishPage(data, Partition.countOffset);
      int position = Partition.entriesOffset;
      for (int i = 0; i < tagCount; i++)
      {
        int signature = MenuSet.PublishPage(data, position);
        int offset = MenuSet.PublishPage(data, position + 4);
        int length = MenuSet.PublishPage(data, position + 8);
        entries.Add(new Partition.TagEntry(signature, offset, length));
        // Each directory record is 12 bytes long: signature, offset and length.
        position += 12;
      }
      System.Collections.IEnumerator enumerator = entries.GetEnumerator();
      while (enumerator.MoveNext())
      {
        Partition.TagEntry entry = (Partition.TagEntry)enumerator.Current;
        FormResolver tag = FormResolver.ClearOutline(entry.signature, data, entry.offset, entry.length);
        // A later tag with the same variableCount replaces an earlier one in the dictionary, while
        // entries keeps both records.
        this[tag.variableCount] = tag;
      }
    }

    internal static Partition ChangeNode(byte[] data)
    {
      return new Partition(data);
    }

    internal virtual void PrintDockingPane(System.IO.Stream stream)
    {
      int count = entries.Count;
      int countPosition = DockingPaneSerializer.sessionPosition;
      int firstEntryPosition = countPosition + 4;
      // For example, 3 entries with countPosition 128 put the entries at 132 and the first body at
      // 132 + 36 = 168.
      int firstDataPosition = firstEntryPosition + (3 * count) * 4;
      stream.Seek(countPosition, System.IO.SeekOrigin.Begin);
      // BinaryWriter writes the int in little-endian order. The stream must be seekable.
      new System.IO.BinaryWriter(stream).Write(count);
      int entryPosition = firstEntryPosition;
      int dataPosition = firstDataPosition;
      System.Collections.IEnumerator enumerator = entries.GetEnumerator();
      while (enumerator.MoveNext())
      {
        Partition.TagEntry entry = (Partition.TagEntry)enumerator.Current;
        // Looks up by the directory signature, so the dictionary must hold a tag under each
        // entry's signature. Otherwise the indexer throws KeyNotFoundException.
        FormResolver tag = (FormResolver)this[entry.signature];
        stream.Seek(entryPosition, System.IO.SeekOrigin.Begin);
        // Writes the directory record: key, new body offset and length.
        new System.IO.BinaryWriter(stream).Write(tag.variableCount);
        new System.IO.BinaryWriter(stream).Write(dataPosition);
        new System.IO.BinaryWriter(stream).Write(tag.userDataPosition);
        entryPosition += Partition.TagEntry.entrySize;
        stream.Seek(dataPosition, System.IO.SeekOrigin.Begin);
        // Copies userDataPosition bytes of the tag's buffer, starting at nodeInstance.
        stream.Write(tag.idInitialized, tag.nodeInstance, tag.userDataPosition);
        // Packs the bodies back to back with no padding between them.
        dataPosition += tag.userDataPosition;
      }
    }

    /// <summary>
    /// Holds one directory record as it was read. entrySize is the 12-byte stride between records
    /// in the written directory.
    /// </summary>
    private class TagEntry
    {
      internal static readonly int entrySize;
      internal readonly int length;
      internal readonly int offset;
      internal readonly int signature;

      static TagEntry()
      {
        Partition.TagEntry.entrySize = 12;
      }

      internal TagEntry(int signature, int offset, int length)
      {
        this.signature = signature;
        this.offset = offset;
        this.length = length;
      }
    }
  }
}
