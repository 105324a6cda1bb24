/*
 * Holds static lookup tables of WPF pen line joins, pen line caps and fill rules, where an entry's
 * place in its array is its only key, so reordering the entries changes what each position means.
 */
namespace SeldaZo
{
    using System.Windows.Media;


    internal class WpfShapeConverter
    {
        public WpfShapeConverter()
        {
        }
        internal static PenLineJoin[] lineJoins = new PenLineJoin[] {
            PenLineJoin.Miter,
            PenLineJoin.Round,
            PenLineJoin.Bevel
        };
        internal static PenLineCap[] lineCaps = new PenLineCap[] {
            PenLineCap.Flat,
            PenLineCap.Round,
            PenLineCap.Square
        };
        internal static FillRule[] fillRules = new FillRule[] {
            FillRule.EvenOdd,
            FillRule.Nonzero
        };
    }
}
