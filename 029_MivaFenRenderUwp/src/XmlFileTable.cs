/*
 * Supplies a filter kernel, built as a weighted sum of truncated cubes, through the OrderTextFile
 * override.
 */
namespace MivaFen.Render.Uwp
{
    class XmlFileTable : ReferenceContext
    {
        internal XmlFileTable()
        {
            lineSet = 2;
        }

        internal override double OrderTextFile(double x)
        {
            // For example x = 0 gives (8 - 4) / 6 = 2/3 and x = 1 gives (27 - 32 + 6) / 6 = 1/6.
            return 0.166666666666666666666666666666666666666666666 * (PositiveCube(x + 2) - 4 * PositiveCube(x + 1) + 6 * PositiveCube(x) - 4 * PositiveCube(x - 1));
        }
        double PositiveCube(double x)
        {
            if (x <= 0) return 0;
            return x * x * x;
        }
    }
}
