/*
 * Static lookup tables that turn small integer indexes into WPF line joins, line caps and fill
 * rules, each value sitting at its index.
 */
using MivaFen.Rendering.Core;
using System.Windows.Media;
using System.Windows;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class ConfigList
    {
        internal static PenLineJoin[] activeCancel = new PenLineJoin[] { PenLineJoin.Miter, PenLineJoin.Round, PenLineJoin.Bevel };
        internal static PenLineCap[] optionsHandle = new PenLineCap[] { PenLineCap.Flat, PenLineCap.Round, PenLineCap.Square };
        /// <summary>
        /// Only indexes 0 and 1 are valid here.
        /// </summary>
        internal static FillRule[] handlerToken = new FillRule[] { FillRule.EvenOdd, FillRule.Nonzero };
    }
}
