/*
 * Holds a 2D affine transform as six doubles and applies it to points, vectors, interleaved
 * coordinate arrays and rectangles. Points are row vectors throughout, so x' = m11*x + m21*y + tx
 * and y' = m12*x + m22*y + ty. Translate, Rotate and Scale all go through MultiplyProcess, which
 * prepends the new transform so it acts on a point before the existing one, while Multiply can
 * prepend or append. Invert and the multiply methods change this instance in place; only the
 * static factories build new matrices.
 */
using System;

namespace MivaFen.Graphics
{
    public class PdfMatrix
    {
        /// <summary>
        /// The six fields form the matrix [m11 m12 0; m21 m22 0; tx ty 1]: the first two rows hold
        /// the linear part and the third row holds the translation.
        /// </summary>
        private double m_m11;
        private double m_m12;
        private double m_m21;
        private double m_m22;
        private double m_tx;
        private double m_ty;

        public PdfMatrix()
        {
            this.m_m11 = 1.0;
            this.m_m12 = 0d;
            this.m_m21 = 0d;
            this.m_m22 = 1.0;
            this.m_tx = 0d;
            this.m_ty = 0d;
        }

        public PdfMatrix(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            this.m_m11 = m11;
            this.m_m12 = m12;
            this.m_m21 = m21;
            this.m_m22 = m22;
            this.m_tx = tx;
            this.m_ty = ty;
        }

        /// <summary>
        /// Reads m11, m12, m21, m22, tx, ty from the first six slots; a shorter array throws
        /// IndexOutOfRangeException, and any extra slots are ignored.
        /// </summary>
        internal PdfMatrix(double[] m)
        {
            this.m_m11 = m[0];
            this.m_m12 = m[1];
            this.m_m21 = m[2];
            this.m_m22 = m[3];
            this.m_tx = m[4];
            this.m_ty = m[5];
        }

        /// <summary>
        /// Chains to the identity constructor first, so a null argument yields the identity instead
        /// of throwing.
        /// </summary>
        public PdfMatrix(PdfMatrix matrix)
            : this()
        {
            if (matrix != null)
            {
                this.m_m11 = matrix.M11;
                this.m_m12 = matrix.M12;
                this.m_m21 = matrix.M21;
                this.m_m22 = matrix.M22;
                this.m_tx = matrix.TX;
                this.m_ty = matrix.TY;
            }
        }

        public double M11 { set { this.m_m11 = value; } get { return this.m_m11; } }
        public double M12 { set { this.m_m12 = value; } get { return this.m_m12; } }
        public double M21 { set { this.m_m21 = value; } get { return this.m_m21; } }
        public double M22 { set { this.m_m22 = value; } get { return this.m_m22; } }
        public double TX { set { this.m_tx = value; } get { return this.m_tx; } }
        public double TY { set { this.m_ty = value; } get { return this.m_ty; } }

        /// <summary>
        /// Length of the row (m11, m12), which is where the unit x vector lands; the zero checks
        /// return the absolute value without a square root. Example: m11 = 3, m12 = 4 gives 5, and
        /// m11 = -2, m12 = 0 gives 2.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double XScale
        {
            get
            {
                if (this.m_m12 == 0)
                    return this.m_m11 <= 0 ? -this.m_m11 : this.m_m11;
                if (this.m_m11 == 0)
                    return this.m_m12 <= 0 ? -this.m_m12 : this.m_m12;

                return System.Math.Sqrt(this.m_m11 * this.m_m11 + this.m_m12 * this.m_m12);
            }
        }

        /// <summary>
        /// Same measure for the row (m21, m22); a negative m22 with m21 = 0 still gives a positive
        /// result, so mirroring is not visible here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double YScale
        {
            get
            {
                if (this.m_m21 == 0)
                    return this.m_m22 <= 0 ? -this.m_m22 : this.m_m22;
                if (this.m_m22 == 0)
                    return this.m_m21 <= 0 ? -this.m_m21 : this.m_m21;
                
                return System.Math.Sqrt(this.m_m21 * this.m_m21 + this.m_m22 * this.m_m22);
            }
        }

        /// <summary>
        /// Square root of the absolute determinant: Scale(2, 8) gives sqrt(16) = 4, and the
        /// absolute value keeps a mirrored matrix from producing NaN.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double Expansion
        {
            get
            {
                return System.Math.Sqrt(System.Math.Abs(this.m_m11 * this.m_m22 - this.m_m12 * this.m_m21));
            }
        }

        internal bool IsAxisAligned
        {
            get
            {
                // True for pure scaling (off-diagonal terms near zero) and also for quarter turns
                // or axis swaps (diagonal terms near zero); the tolerance of about 2.2e-16 admits
                // only near-exact zeros.
                if (System.Math.Abs(this.m_m12) < 2.220446049250313E-16 && System.Math.Abs(this.m_m21) < 2.220446049250313E-16)
                    return true;
                return System.Math.Abs(this.m_m11) < 2.220446049250313E-16 && System.Math.Abs(this.m_m22) < 2.220446049250313E-16;
            }
        }

        internal bool IsIdentityMatrix
        {
            get
            {
                // Exact comparisons: Rotate(360) leaves a sine term near but not equal to zero, so
                // that matrix is not reported as identity.
                if (this.m_m11 == 1.0 && this.m_m12 == 0d && this.m_m21 == 0d 
                    && this.m_m22 == 1.0 && this.m_tx == 0d)
                    return this.m_ty == 0d;
                return false;
            }
        }

        public void Invert()
        {
            // The determinant is not checked; when it is zero, d becomes infinity and the entries
            // become infinities or NaN instead of an exception being thrown.
            double d = 1.0 / (this.m_m11 * this.m_m22 - this.m_m12 * this.m_m21);
            double m11 = this.m_m22 * d;
            double m12 = -this.m_m12 * d;
            double m21 = -this.m_m21 * d;
            double m22 = this.m_m11 * d;
            // The new translation is the old one negated and passed through the inverted linear
            // part. Example: scale 2 and 4 with tx = 10, ty = 20 gives d = 0.125, m11 = 0.5, m22 =
            // 0.25 and tx = ty = -5, which sends (10, 20) back to (0, 0).
            double tx = -this.m_tx * m11 - this.m_ty * m21;
            double ty = -this.m_tx * m12 - this.m_ty * m22;
            // Fields are written only after all new values exist, because each formula above reads
            // several old fields.
            this.m_m11 = m11;
            this.m_m12 = m12;
            this.m_m21 = m21;
            this.m_m22 = m22;
            this.m_tx = tx;
            this.m_ty = ty;
        }

        /// <summary>
        /// With append false the result is given * this, so the given transform acts first on a
        /// point; with append true it is this * given and acts last. Example: Translate(5, 0) then
        /// Scale(2, 2) on the identity maps (1, 0) to (7, 0), because the point is scaled first and
        /// then shifted.
        /// </summary>
        private void MultiplyProcess(double A, double B, double C, double D, double E, double F, bool append)
        {
            double a, b, c, d, e, f;

            if (!append)
            {
                a = this.m_m11 * A + this.m_m21 * B;
                b = this.m_m12 * A + this.m_m22 * B;
                e = this.m_m11 * E + this.m_m21 * F + this.m_tx;
                c = this.m_m11 * C + this.m_m21 * D;
                d = this.m_m12 * C + this.m_m22 * D;
                f = this.m_m12 * E + this.m_m22 * F + this.m_ty;
            }
            else
            {
                a = this.m_m11 * A + this.m_m12 * C;
                b = this.m_m11 * B + this.m_m12 * D;
                c = this.m_m21 * A + this.m_m22 * C;
                d = this.m_m21 * B + this.m_m22 * D;
                e = this.m_tx * A + this.m_ty * C + E;
                f = this.m_tx * B + this.m_ty * D + F;
            }

            this.m_m11 = a;
            this.m_m12 = b;
            this.m_m21 = c;
            this.m_m22 = d;
            this.m_tx = e;
            this.m_ty = f;
        }

        public void Multiply(PdfMatrix matrix)
        {
            this.Multiply(matrix, false);
        }

        /// <summary>
        /// Passing this matrix as its own argument works, because its values are copied into
        /// parameters before any field is written; a null argument throws NullReferenceException.
        /// </summary>
        public void Multiply(PdfMatrix matrix, bool append)
        {
            this.MultiplyProcess(matrix.m_m11, matrix.m_m12, matrix.m_m21, matrix.m_m22, matrix.m_tx, matrix.m_ty, append);
        }

        public void Translate(double tx, double ty)
        {
            this.MultiplyProcess(1.0, 0d, 0d, 1.0, tx, ty, false);
        }

        /// <summary>
        /// The angle is in degrees; Rotate(90) on the identity maps (1, 0) to about (0, 1).
        /// </summary>
        public void Rotate(double angle)
        {
            double num1 = System.Math.Cos(System.Math.PI * angle / 180.0);
            double num2 = System.Math.Sin(System.Math.PI * angle / 180.0);
            this.MultiplyProcess(num1, num2, -num2, num1, 0d, 0d, false);
        }

        public void Scale(double sx, double sy)
        {
            this.MultiplyProcess(sx, 0d, 0d, sy, 0d, 0d, false);
        }

        /// <summary>
        /// Updates each PdfPoint object in place, so any other holder of the same objects sees the
        /// new coordinates.
        /// </summary>
        public void TransformPoints(PdfPoint[] points)
        {
            for (int index = 0; index < points.Length; ++index)
                this.PerformTransformation(points[index]);
        }

        public void TransformPoints(double[] points)
        {
            this.TransformPoints(points, 0, points.Length);
        }

        /// <summary>
        /// Treats the array as x, y pairs starting at offset; the loop ends before the last slot,
        /// so with offset 0 and count 5 the pairs at 0 and 2 are transformed and index 4 is left
        /// unchanged.
        /// </summary>
        public void TransformPoints(double[] points, int offset, int count)
        {
            int index = offset;
            int num1 = offset + count - 1;
            while (index < num1)
            {
                double num2 = this.m_m11 * points[index] + this.m_m21 * points[index + 1] + this.m_tx;
                double num3 = this.m_m12 * points[index] + this.m_m22 * points[index + 1] + this.m_ty;
                points[index] = num2;
                points[index + 1] = num3;
                index += 2;
            }
        }

        /// <summary>
        /// Each slot gets a new PdfPoint, and tx and ty are left out, so only the linear part acts.
        /// </summary>
        public void TransformVectors(PdfPoint[] points)
        {
            for (int index = 0; index < points.Length; ++index)
                points[index] = this.TransformVector(points[index]);
        }

        public PdfPoint TransformPoint(double x, double y)
        {
            PdfPoint Point = new PdfPoint(x, y);
            this.PerformTransformation(Point);
            return Point;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void TransformPoint(ref double x, ref double y)
        {
            double num1 = this.m_m11 * x + this.m_m21 * y + this.m_tx;
            double num2 = this.m_m12 * x + this.m_m22 * y + this.m_ty;
            x = num1;
            y = num2;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void TransformPoint(double inX, double inY, out double outX, out double outY)
        {
            outX = this.m_m11 * inX + this.m_m21 * inY + this.m_tx;
            outY = this.m_m12 * inX + this.m_m22 * inY + this.m_ty;
        }

        /// <summary>
        /// True only when both diagonal terms exceed their off-diagonal partners by more than 1000
        /// times, which means near-pure scaling.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsScaled()
        {
            if (System.Math.Abs(this.M12 * 1000.0) < System.Math.Abs(this.M11))
                return System.Math.Abs(this.M21 * 1000.0) < System.Math.Abs(this.M22);
            return false;
        }

        /// <summary>
        /// Mirror of IsScaled: after Rotate(90) the diagonal holds only about 6e-17, so this
        /// returns true.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool Is90Rotated()
        {
            if (System.Math.Abs(this.M11 * 1000.0) < System.Math.Abs(this.M12))
                return System.Math.Abs(this.M22 * 1000.0) < System.Math.Abs(this.M21);
            return false;
        }

        public PdfPoint TransformPoint(PdfPoint point)
        {
            return this.TransformPoint(point.m_x, point.m_y);
        }

        public void TransformVector(double x, double y, out double outX, out double outY)
        {
            outX = this.m_m11 * x + this.m_m21 * y;
            outY = this.m_m12 * x + this.m_m22 * y;
        }

        public PdfPoint TransformVector(double x, double y)
        {
            double outX;
            double outY;
            this.TransformVector(x, y, out outX, out outY);
            PdfPoint outPoint = new PdfPoint(outX, outY);
            return outPoint;
        }

        public PdfPoint TransformVector(PdfPoint point)
        {
            return this.TransformVector(point.X, point.Y);
        }

        public PdfPoint InverseTransformPoint(PdfPoint point)
        {
            return this.InverseTransformPoint(point.X, point.Y);
        }

        /// <summary>
        /// Solves the forward equations instead of building an inverse: X comes from Cramer's rule,
        /// and Y is back-substituted into the x equation, or into the y equation when m21 is zero.
        /// Example: scale 2 and 4 with translation (10, 20) maps (12, 24) to X = 8/8 = 1 and Y =
        /// (24 - 20)/4 = 1.
        /// </summary>
        public PdfPoint InverseTransformPoint(double x, double y)
        {
            PdfPoint PdfPoint = new PdfPoint();
            
            PdfPoint.X = (this.m_m22 * (x - this.m_tx) - this.m_m21 * (y - this.m_ty)) / (this.m_m22 * this.m_m11 - this.m_m21 * this.m_m12);
            if (this.m_m21 != 0.0)
            {
                PdfPoint.Y = (x - this.m_tx - this.m_m11 * PdfPoint.X) / this.m_m21;
            }
            else
            {
                PdfPoint.Y = (y - this.m_ty - this.m_m12 * PdfPoint.X) / this.m_m22;
            }

            return PdfPoint;
        }

        public void InverseTransformPoints(PdfPoint[] points)
        {
            for (int index = 0; index < points.Length; ++index)
                points[index] = this.InverseTransformPoint(points[index]);
        }

        /// <summary>
        /// Returns a new matrix equal to calling Translate on an identity; RotatedMatrix and
        /// ScaledMatrix follow the same pattern, and RotatedMatrix also takes degrees.
        /// </summary>
        public static PdfMatrix TranslatedMatrix(double tx, double ty)
        {
            return new PdfMatrix(1.0, 0d, 0d, 1.0, tx, ty);
        }

        public static PdfMatrix RotatedMatrix(double angle)
        {
            double num1 = System.Math.Cos(System.Math.PI * angle / 180.0);
            double num2 = System.Math.Sin(System.Math.PI * angle / 180.0);
            return new PdfMatrix(num1, num2, -num2, num1, 0d, 0d);
        }

        public static PdfMatrix ScaledMatrix(double sx, double sy)
        {
            return new PdfMatrix(sx, 0d, 0d, sy, 0d, 0d);
        }

        /// <summary>
        /// Returns [minX, minY, maxX, maxY] bounding the four transformed corners; the inputs come
        /// back unchanged when x1 &gt; x2, and y1 &gt; y2 is not checked. Example: Rotate(90) maps
        /// (x, y) to about (-y, x), so (0, 0, 2, 1) becomes about (-1, 0, 0, 2).
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] TransformRectangle(double x1, double y1, double x2, double y2)
        {
            double[] numArray = new double[] {x1, y1, x2, y2} ;
            if (x1 > x2)
                return numArray;
            double outX1;
            double outY1;
            this.TransformPoint(x1, y1, out outX1, out outY1);
            double outX2;
            double outY2;
            this.TransformPoint(x1, y2, out outX2, out outY2);
            double outX3;
            double outY3;
            this.TransformPoint(x2, y2, out outX3, out outY3);
            double outX4;
            double outY4;
            this.TransformPoint(x2, y1, out outX4, out outY4);
            numArray[0] = System.Math.Min(System.Math.Min(outX1, outX2), System.Math.Min(outX3, outX4));
            numArray[1] = System.Math.Min(System.Math.Min(outY1, outY2), System.Math.Min(outY3, outY4));
            numArray[2] = System.Math.Max(System.Math.Max(outX1, outX2), System.Math.Max(outX3, outX4));
            numArray[3] = System.Math.Max(System.Math.Max(outY1, outY2), System.Math.Max(outY3, outY4));
            return numArray;
        }

        /// <summary>
        /// A null source resets the matrix to the identity, the same as the copy constructor.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void UpdateFrom(PdfMatrix src)
        {
            if (src != null)
            {
                this.m_m11 = src.m_m11;
                this.m_m12 = src.m_m12;
                this.m_m21 = src.m_m21;
                this.m_m22 = src.m_m22;
                this.m_tx = src.m_tx;
                this.m_ty = src.m_ty;
            }
            else
            {
                this.m_m11 = 1.0;
                this.m_m12 = 0d;
                this.m_m21 = 0d;
                this.m_m22 = 1.0;
                this.m_tx = 0d;
                this.m_ty = 0d;
            }
        }

        /// <summary>
        /// Angle of the transformed x axis in radians, between -pi and pi, even though Rotate takes
        /// degrees; Rotate(30) on the identity gives about 0.5236.
        /// </summary>
        internal double GetRotation()
        {
            double num = System.Math.Atan2(this.m_m12, this.m_m11);
            return num;
        }

        /// <summary>
        /// Lengths of the transformed unit x and y vectors, the same values as XScale and YScale,
        /// each snapped to exactly 1.0 when within 1e-7 so rotation rounding does not appear as
        /// scaling.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void GetScaleFactor(out double scaleX, out double scaleY)
        {
            double outX1;
            double outY1;
            this.TransformVector(1.0, 0d, out outX1, out outY1);
            scaleX = System.Math.Sqrt(outX1 * outX1 + outY1 * outY1);
            if (System.Math.Abs(1.0 - scaleX) < 1E-07)
                scaleX = 1.0;
            double outY;
            this.TransformVector(0d, 1.0, out outY1, out outY);
            scaleY = System.Math.Sqrt(outY1 * outY1 + outY * outY);
            if (System.Math.Abs(1.0 - scaleY) >= 1E-07)
                return;
            scaleY = 1.0;
        }

        /// <summary>
        /// Overwrites the given point; TransformPoint(double, double) calls it on a new point, so
        /// the caller's values stay intact.
        /// </summary>
        internal void PerformTransformation(PdfPoint p)
        {
            double x = this.m_m11 * p.m_x + this.m_m21 * p.m_y + this.m_tx;
            double num = this.m_m12 * p.m_x + this.m_m22 * p.m_y + this.m_ty;
            p.m_x = x;
            p.m_y = num;
        }

    }

}
