/*
 * Static lookup tables that turn a small integer index into a WPF line join, line cap or fill
 * rule.
 */
using System.Windows.Media;

namespace SeldaZo
{
  internal class CommandConverter
  {
    internal static PenLineJoin[] urlList = new PenLineJoin[3] { PenLineJoin.Miter, PenLineJoin.Round, PenLineJoin.Bevel };
    internal static PenLineCap[] colorHeader = new PenLineCap[3] { PenLineCap.Flat, PenLineCap.Round, PenLineCap.Square };
    internal static FillRule[] propStoreAvailable = new FillRule[2] { FillRule.EvenOdd, FillRule.Nonzero };
  }
}
