/*
 * Static lookup tables turning a numeric index into WPF line-join, line-cap and fill-rule values;
 * index 0 maps to Miter, Flat and EvenOdd respectively.
 */
using System.Windows.Media;

namespace SeldaZo
{
  internal class XmlFileEventArgs
  {
    public XmlFileEventArgs()
    {
    }

    internal static PenLineJoin[] firstFont = new PenLineJoin[3]
    {
        PenLineJoin.Miter,
        PenLineJoin.Round,
        PenLineJoin.Bevel
    };
    internal static PenLineCap[] categoryMap = new PenLineCap[3]
    {
        PenLineCap.Flat,
        PenLineCap.Round,
        PenLineCap.Square
    };
    /// <summary>
    /// Index 0 gives EvenOdd and index 1 gives Nonzero; any other index is out of range.
    /// </summary>
    internal static FillRule[] fontInstance = new FillRule[2]
    {
        FillRule.EvenOdd,
        FillRule.Nonzero
    };
  }
}
