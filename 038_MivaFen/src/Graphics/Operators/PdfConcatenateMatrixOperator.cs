/*
 * Stores six matrix values and serialises them as numbers in the order M11, M12, M21, M22, DX, DY,
 * then the base class writes the operator code. No value is validated, so a matrix of all zeros or
 * with non-finite entries is written as given.
 */
using MivaFen.Xamarin.Mac;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    public class PdfConcatenateMatrixOperator : PdfContentStreamOperator
    {
        private double m11;
        private double m12;
        private double m21;
        private double m22;
        private double dx;
        private double dy;

        /// <summary>
        /// Every value defaults to zero; a parameterless instance that is serialised writes six
        /// zeros, not an identity matrix.
        /// </summary>
        public PdfConcatenateMatrixOperator() 
            : base(PdfContentStreamOperatorType.ConcatenateMatrix)
        {
        }

        public PdfConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy) 
            : base(PdfContentStreamOperatorType.ConcatenateMatrix)
        {
            this.m11 = m11;
            this.m12 = m12;
            this.m21 = m21;
            this.m22 = m22;
            this.dx = dx;
            this.dy = dy;
        }

        public double M11
        {
            get
            {
                return m11;
            }
            set
            {
                m11 = value;
            }
        }

        public double M12
        {
            get
            {
                return m12;
            }
            set
            {
                m12 = value;
            }
        }

        public double M21
        {
            get
            {
                return m21;
            }
            set
            {
                m21 = value;
            }
        }

        public double M22
        {
            get
            {
                return m22;
            }
            set
            {
                m22 = value;
            }
        }

        public double DX
        {
            get
            {
                return dx;
            }
            set
            {
                dx = value;
            }
        }

        public double DY
        {
            get
            {
                return dy;
            }
            set
            {
                dy = value;
            }
        }

        internal override void ClearOutline(System.IO.Stream stream)
        {
            // Operand order matters: constructor arguments (1, 0, 0, 1, 10, 20) become the array
            // {1, 0, 0, 1, 10, 20}, so DX and DY always come last. Calling the base last keeps the
            // operands ahead of the code.
            Resource.ExtractWindow(stream, new double[] { m11, m12, m21, m22, dx, dy });
            base.ClearOutline(stream);
        }
    }
}
