/*
 * Adapts a System.IO.FileStream to ICodecStream so callers can read, write, seek and skip through
 * a file. The constructor picks the FileStream overload: with setAccessAndShare it also passes
 * access and share modes, otherwise only a mode. Dispose, also reached through Close, disposes the
 * stream and nulls the field, so later calls on this instance throw NullReferenceException.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class CodecFileStream : ICodecStream, System.IDisposable
  {
    private const uint endMarker = 0xffffffff;

    private System.IO.FileStream fileStream = null;

    public CodecFileStream(string path, bool setAccessAndShare)
    {
      if (setAccessAndShare)
      {
        fileStream = new System.IO.FileStream(path, (FileMode)PaneManagerContextEditor.SaveLine(2702065), (FileAccess)PaneManagerContextEditor.SaveLine(2702069), (FileShare)PaneManagerContextEditor.SaveLine(2702073));
      }
      else
      {
        fileStream = new System.IO.FileStream(path, (FileMode)PaneManagerContextEditor.SaveLine(2702077));
      }
    }

    public void Dispose()
    {
      if (fileStream != null)
        fileStream.Dispose();

      fileStream = null;
    }

    public uint Read(byte[] buffer, long offset, uint count)
    {
      uint lastProp = (uint)fileStream.Read(buffer, (int)offset, (int)count);

      // A zero-byte read, which FileStream returns at end of file, is replaced by a SaveLine
      // value, so callers never receive 0 from here.
      if (lastProp == 0) return (uint)PaneManagerContextEditor.SaveLine(2702045);
      return lastProp;
    }

    public uint Write(byte[] buffer, long offset, uint count)
    {
      fileStream.Write(buffer, (int)offset, (int)count);
      // FileStream.Write either writes every byte or throws, so the requested count is returned as
      // written.
      return count;
    }

    public long Seek(long offset)
    {
      long messageCollection = fileStream.Seek(offset, (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(2702049));
      // The requested offset is returned, not the position Seek reports, and the seek origin is a
      // SaveLine value.
      return offset;
    }

    public bool Skip(long count)
    {
      fileStream.Seek(count, System.IO.SeekOrigin.Current);
      return true;
    }

    public void Close() { Dispose(); }
    public ulong Length() { return (ulong)fileStream.Length; }
    public bool EditConfig() { return true; }
  }
}
