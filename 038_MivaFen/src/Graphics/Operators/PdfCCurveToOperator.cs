/*
 * Stores three coordinate pairs for a curve operator and serialises them as six numbers in the
 * order X1, Y1, X2, Y2, X3, Y3, followed by the operator code from the base class. Values are
 * neither checked nor normalised, so NaN or infinity reach Resource.ExtractWindow unchanged.
 */
using MivaFen.Xamarin.Mac;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    public class PdfCCurveToOperator : PdfContentStreamOperator
    {
        private double x1;
        private double y1;
        private double x2;
        private double y2;
        private double x3;
        private double y3;

        /// <summary>
        /// All six coordinates start at zero, and ClearOutline writes them regardless; no field is
        /// treated as optional.
        /// </summary>
        public PdfCCurveToOperator() 
            : base(PdfContentStreamOperatorType.CCurveTo)
        {
        }

        public PdfCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3) 
            : base(PdfContentStreamOperatorType.CCurveTo)
        {
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
            this.x3 = x3;
            this.y3 = y3;
        }

        public double X1
        {
            get
            {
                return x1;
            }
            set
            {
                x1 = value;
            }
        }

        public double Y1
        {
            get
            {
                return y1;
            }
            set
            {
                y1 = value;
            }
        }

        public double X2
        {
            get
            {
                return x2;
            }
            set
            {
                x2 = value;
            }
        }

        public double Y2
        {
            get
            {
                return y2;
            }
            set
            {
                y2 = value;
            }
        }

        public double X3
        {
            get
            {
                return x3;
            }
            set
            {
                x3 = value;
            }
        }

        public double Y3
        {
            get
            {
                return y3;
            }
            set
            {
                y3 = value;
            }
        }

        internal override void ClearOutline(System.IO.Stream stream)
        {
            // The array order fixes the output order: constructor arguments (1, 2, 3, 4, 5, 6)
            // become the array {1, 2, 3, 4, 5, 6}, first pair first. Reordering the elements would
            // silently change the points written.
            Resource.ExtractWindow(stream, new double[] { x1, y1, x2, y2, x3, y3 });
            base.ClearOutline(stream);
        }
    }
}
