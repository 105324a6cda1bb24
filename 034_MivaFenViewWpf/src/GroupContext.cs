/*
 * Collects PartitionInfo entries in a thread-safe queue and writes them as text to a stream or a
 * file. Every method except the constructor is marked Conditional("LOGGER"), so the compiler drops
 * calls to them unless the calling code defines LOGGER.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;

namespace MivaFen.View.Wpf
{
  internal class GroupContext
  {
    private ConcurrentQueue<PartitionInfo> entries;

    internal GroupContext()
    {
      this.entries = new ConcurrentQueue<PartitionInfo>();
    }

    [Conditional("LOGGER")]
    internal void TestPartition()
    {
      // Replaces the queue instead of draining it, so all entries go at once; a writer already
      // enumerating the old queue keeps its snapshot.
      this.entries = new ConcurrentQueue<PartitionInfo>();
    }

    [Conditional("LOGGER")]
    internal void NavigateForm(PartitionInfo entry)
    {
      this.entries.Enqueue(entry);
    }

    [Conditional("LOGGER")]
    internal void ConnectOptions(int objectId, NodeEditor entryKind, string description)
    {
      DriveHelper driveHelper = new DriveHelper(objectId, entryKind, description);
      this.entries.Enqueue((PartitionInfo) driveHelper);
    }

    [Conditional("LOGGER")]
    internal void SortBookmark(StreamWriter writer)
    {
      writer.WriteLine(DirectorySet.TestPartition(9355));
      bool isFirst = true;
      // A separator line goes only between entries, so n entries get n-1 separators, and an empty
      // queue writes just the opening and closing lines.
      foreach (PartitionInfo partitionInfo in this.entries)
      {
        if (!isFirst)
        {
          writer.WriteLine(DirectorySet.TestPartition(9304));
        }
        partitionInfo.SearchAspect(writer);
        isFirst = false;
      }
      writer.WriteLine(DirectorySet.TestPartition(9358));
    }

    [Conditional("LOGGER")]
    internal void SortBookmark(string path)
    {
      // StreamWriter(path) creates or overwrites the file, and the using block closes it even if
      // writing throws.
      using (StreamWriter streamWriter = new StreamWriter(path))
      {
        this.SortBookmark(streamWriter);
        streamWriter.Flush();
      }
    }
  }
}
