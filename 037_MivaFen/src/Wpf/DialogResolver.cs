/*
 * Parses an anchor record from a stream and returns its two signed coordinates. ViewToolbox reads
 * a format word and two signed 16-bit values, then reads trailing words that depend on the format;
 * Join converts the two values to doubles.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
  internal class DialogResolver : OtfTable
  {
    /// <summary>
    /// The format word is read first; it decides which trailing words are read and which Join cases
    /// accept the record.
    /// </summary>
    private ushort currentPropStore;

    private short containerDisposed;

    private short currentData;

    private ushort query;

    internal short ChangeLine
    {
      get
      {
        return this.containerDisposed;
      }
    }

    internal short ResolveDevice
    {
      get
      {
        return this.currentData;
      }
    }

    internal static DialogResolver ViewToolbox(Stream previousName)
    {
      DialogResolver anchor = new DialogResolver();
      anchor.currentPropStore = OtfTable.PrintBookmark(previousName, ref anchor.isValid);
      anchor.containerDisposed = OtfTable.SearchBookmark(previousName, ref anchor.isValid);
      anchor.currentData = OtfTable.SearchBookmark(previousName, ref anchor.isValid);
      // Format 2 stores one extra word in query.
      if (anchor.currentPropStore == 2)
      {
        anchor.query = OtfTable.PrintBookmark(previousName, ref anchor.isValid);
      }
      // Format 3 reads two extra words only to move the stream past them.
      if (anchor.currentPropStore == 3)
      {
        OtfTable.PrintBookmark(previousName, ref anchor.isValid);
        OtfTable.PrintBookmark(previousName, ref anchor.isValid);
      }
      return anchor;
    }

    internal void Join(OtfFont previousName, out double nextLog, out double versionList)
    {
      // Formats 1, 2 and 3 all yield the raw containerDisposed and currentData values, whatever
      // font is passed. Any other format, such as 0 or 4, throws NotSupportedException.
      switch (this.currentPropStore)
      {
      case 1:
        nextLog = (double)this.containerDisposed;
        versionList = (double)this.currentData;
        return;
      case 2:
        nextLog = (double)this.containerDisposed;
        versionList = (double)this.currentData;
        return;
      case 3:
        nextLog = (double)this.containerDisposed;
        versionList = (double)this.currentData;
        return;
      default:
        throw new NotSupportedException();
      }
    }
  }
}
