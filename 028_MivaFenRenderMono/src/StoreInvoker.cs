using MivaFen.Rendering.Core;
#if COMMERCIAL || TRIAL || RENDERING
using MivaFen;
#endif // COMMERCIAL || TRIAL || RENDERING



namespace MivaFen.Render.Mono
{
    internal class StoreInvoker : ExtensibleGraphicPath
    {
        internal StoreInvoker(double[] bbox)
            : base(8)
        {
            this.points[0] = bbox[0];
            this.points[1] = bbox[1];
            this.points[2] = bbox[2];
            this.points[3] = bbox[1];
            this.points[4] = bbox[2];
            this.points[5] = bbox[3];
            this.points[6] = bbox[0];
            this.points[7] = bbox[3];
            this.pointsCount = this.points.Length;
            this.pointsStart = 0;

            this.operators[0] = (byte)PdfPathOperator.MoveTo;
            this.operators[1] = (byte)PdfPathOperator.LineTo;
            this.operators[2] = (byte)PdfPathOperator.LineTo;
            this.operators[3] = (byte)PdfPathOperator.LineTo;
            this.operators[4] = (byte)PdfPathOperator.Close;
            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }


        internal override void UpdateBuilder()
        {
        }

    }
}
