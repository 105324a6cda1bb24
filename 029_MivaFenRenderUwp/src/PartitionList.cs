using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

#if WINDOWS_UWP
namespace MivaFen.Render.Uwp
#elif PDF_RENDER_WPF
namespace SeldaZo
#else
namespace MivaFen.Render.Desktop
#endif
{
    internal class PartitionList : ExtensibleGraphicPath
    {
        internal PartitionList(double[] bbox)
            : base(8)
        {
            points[0] = bbox[0];
            points[1] = bbox[1];
            points[2] = bbox[2];
            points[3] = bbox[1];
            points[4] = bbox[2];
            points[5] = bbox[3];
            points[6] = bbox[0];
            points[7] = bbox[3];
            pointsCount = points.Length;
            pointsStart = 0;
            operators[0] = PdfPathOperator.MoveTo;
            operators[1] = PdfPathOperator.LineTo;
            operators[2] = PdfPathOperator.LineTo;
            operators[3] = PdfPathOperator.LineTo;
            operators[4] = PdfPathOperator.Close;
            operatorsCount = 5;
            operatorsStart = 0;
        }

        internal override void NavigateEditor()
        {

        }

    }


}
