/*
 * Holds two double values read one after the other from the stream, both exposed through settable
 * properties.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class QueueTable:OtfTable
  {
    private double _tableScale;
    private double _tableHorizontalPosition;

    internal QueueTable()
    {
    }

    internal double InsertProject
    {
      get
      {
        return this._tableScale;
      }
      set
      {
        this._tableScale = value;
      }
    }

    internal double ListImage
    {
      get
      {
        return this._tableHorizontalPosition;
      }
      set
      {
        this._tableHorizontalPosition = value;
      }
    }

    /// <summary>
    /// A positive parentFilter checks that that many bytes remain. FindStream performs both reads;
    /// the first value goes to InsertProject and the second to ListImage.
    /// </summary>
    internal static QueueTable ClearSymbol(Stream activeOptions, int parentFilter)
    {
      QueueTable glyphSymbol = new QueueTable();
      if (parentFilter > 0)
        glyphSymbol.IsValid = activeOptions.Position + (long) parentFilter <= activeOptions.Length;
      glyphSymbol._tableScale = OtfTable.FindStream(activeOptions, ref glyphSymbol.isValid);
      glyphSymbol._tableHorizontalPosition = OtfTable.FindStream(activeOptions, ref glyphSymbol.isValid);
      return glyphSymbol;
    }
  }
}
