/*
 * Maps small integer indices to WPF stroke and fill settings through three static arrays: line
 * joins, line caps and fill rules. Each array's element order fixes which index selects which
 * value.
 */
using System.Windows.Controls;
using MivaFen.Core;
using MivaFen.Rendering;

namespace SeldaZo
{
    internal class FunctionContext
    {
        internal static System.Windows.Media.PenLineJoin[] uriInitialized = { System.Windows.Media.PenLineJoin.Miter, System.Windows.Media.PenLineJoin.Round, System.Windows.Media.PenLineJoin.Bevel };
        internal static System.Windows.Media.PenLineCap[] generatorDisposed = { System.Windows.Media.PenLineCap.Flat, System.Windows.Media.PenLineCap.Round, System.Windows.Media.PenLineCap.Square };
        internal static System.Windows.Media.FillRule[] childVersion = { System.Windows.Media.FillRule.EvenOdd, System.Windows.Media.FillRule.Nonzero };
    }
}
