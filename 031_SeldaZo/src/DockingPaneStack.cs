/*
 * Static lookup tables that turn small integer codes, used as array indices, into WPF line joins,
 * line caps and fill rules.
 */
using System.Windows.Media;
namespace SeldaZo
{
    class DockingPaneStack
    {
        internal static PenLineJoin[] lineJoins = new PenLineJoin[] { PenLineJoin.Miter, PenLineJoin.Round,
            PenLineJoin.Bevel };
        internal static PenLineCap[] lineCaps = new PenLineCap[] { PenLineCap.Flat, PenLineCap.Round, PenLineCap.Square };
        /// <summary>
        /// Index 0 selects EvenOdd and index 1 Nonzero.
        /// </summary>
        internal static FillRule[] fillRules = new FillRule[] { FillRule.EvenOdd, FillRule.Nonzero };
    }
}
