/*
 * PartitionInfo entry that also carries an integer object id and appends it to the text the base
 * class writes to a StreamWriter.
 */
using System.IO;

namespace MivaFen.View.Wpf
{
  internal class DriveHelper : PartitionInfo
  {
    private int objectId;

    internal DriveHelper()
    {
    }

    internal DriveHelper(int objectId, NodeEditor entryKind, string description)
      : base(entryKind, description)
    {
      this.ObjectID = objectId;
    }

    internal int ObjectID
    {
      get
      {
        return this.objectId;
      }
      set
      {
        this.objectId = value;
      }
    }

    internal override void AllocateStub(StreamWriter writer)
    {
      base.AllocateStub(writer);
      writer.WriteLine(DirectorySet.TestPartition(9304));
      // Write, not WriteLine, so the id ends this entry's output with no trailing newline and the
      // caller decides what follows.
      writer.Write(DirectorySet.TestPartition(9361) + this.ObjectID.ToString());
    }
  }
}
