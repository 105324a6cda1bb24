using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class PartitionTable
    {
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix matrix = new PdfMatrix();

            PdfCosArray array = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (array != null)
            {
                matrix = new PdfMatrix(array.GetElementAsNumber(0), array.GetElementAsNumber(1),
                                             array.GetElementAsNumber(2), array.GetElementAsNumber(3),
                                             array.GetElementAsNumber(4), array.GetElementAsNumber(5));
            }

            PdfMatrix result = new PdfMatrix(transform);
            result.Invert();

            PdfMatrix shadingInverse = new PdfMatrix(matrix);
            shadingInverse.Invert();

            result.Multiply(shadingInverse, true);

            return result;
        }

        private static bool IntersectEdge(int y, double x1, double y1, double x2, double y2, ref double x)
        {
            if (y1 == y2)
            {
                return false;
            }

            if (y1 < y2)
            {
                if (y < y1 || y > y2)
                {
                    return false;
                }
            }
            else if (y < y2 || y > y1)
            {
                return false;
            }

            x = x1 + ((x2 - x1) * (y - y1)) / (y2 - y1);

            return true;
        }
    }
}
