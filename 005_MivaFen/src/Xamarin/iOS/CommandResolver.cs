/*
 * Parses a record list from a stream: a count, then that many pairs of a value and an offset, then
 * one NetworkInvoker per pair, read at the table start plus its offset. Each record pairs its
 * value, cast to DockingPaneSerializer, with the data read for it, and callers reach the array
 * through CloneBookmark.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Encryption;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Xamarin.iOS
{
  /// <summary>CommandResolver holds a list of records, each pairing a value with a table read at its offset.</summary>
  /// <seealso cref="T:MivaFen.Graphics.Fonts.Otf.OtfTable"/>
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Scope = "type", Target = "~T:MivaFen.Xamarin.iOS.CommandResolver")]
  internal class CommandResolver : OtfTable
  {
    #region fields

    private MenuItemContext[] records;

    #endregion fields

    #region Constructor

    /// <summary>Initializes a new instance of the MivaFen.Xamarin.iOS.CommandResolver class.</summary>
    internal CommandResolver()
    {
    }
    
    #endregion Constructor

    #region [DataMemberAttribute]
    
    internal MenuItemContext[] CloneBookmark
    {
      get
      {
        return this.records;
      }

      set
      {
        this.records = value;
      }
    }

    #endregion DataMemberAttribute

    #region [DataContractMethod]

    internal static CommandResolver CopyTreeNode(Stream stream, int length, PdfTrueTypeFontFeatures features)
    {
      long tableStart = stream.Position;
      
      CommandResolver table = new CommandResolver();
      
      if (length > 0)
      {
        // Validity is set from the declared length only when one is given; with length 0 the flag
        // keeps its default and the bound is not checked.
        table.IsValid = (tableStart + length <= stream.Length);
      }

      int count = OtfTable.ProcessEditor(stream, ref table.isValid);
      int[] uvRangeOffsets = new int[count];
      int[] uvSelectorOffsets = new int[count];

      // All pairs are read before any seek, because the seeks in the next loop move the stream
      // away from the header.
      for (int i = 0; i < count; i++)
      {
        uvRangeOffsets[i] = (int)OtfTable.JoinLine(stream, ref table.isValid);
        uvSelectorOffsets[i] = OtfTable.ProcessEditor(stream, ref table.isValid);
      }

      table.records = new MenuItemContext[count];

      for (int i = 0; i < count; i++)
      {
        //seek new offset
        long newPos = stream.Seek(tableStart + uvSelectorOffsets[i], SeekOrigin.Begin);

        table.records[i] = new MenuItemContext();
        table.records[i].JoinPackage = (DockingPaneSerializer)uvRangeOffsets[i];
        // Offsets count from the table's start, so with tableStart 1000 and offset 20 the read
        // begins at 1020; afterwards the stream rests past the last record read, not past the
        // header.
        table.records[i].ExtractBookmark = NetworkInvoker.CopyTreeNode(stream, 0);
      }

      return table;
    }
    
    #endregion DataContractMethod
  }
}
