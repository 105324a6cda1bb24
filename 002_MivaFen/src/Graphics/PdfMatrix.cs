/*
 * Holds a 2D affine transform as six doubles and maps a point with x' = M11·x + M21·y + TX and y'
 * = M12·x + M22·y + TY, which is the row vector [x y 1] times a 3×3 matrix whose last column is 0
 * 0 1. Instances are mutable. Translate, Rotate, Scale and Invert rewrite the six fields in place.
 * The first three build a helper matrix and pass it to Multiply with append false, so each new
 * step acts on points before the existing transform. The Transform methods read the fields to map
 * points: some rewrite PdfPoint objects, some return new ones, and some update arrays or ref
 * arguments. The vector forms drop TX and TY, and the internal helpers derive a rotation angle and
 * per-axis scales for line widths.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Graphics
{
    public class PdfMatrix
    {
        public PdfMatrix()
        {
            m_m11 = 1.0;
            m_m12 = 0.0;
            m_m21 = 0.0;
            m_m22 = 1.0;
            m_offsetX = 0.0;
            m_offsetY = 0.0;
        }

        /// <summary>
        /// Arguments come in field order M11, M12, M21, M22, TX, TY. For example (2, 0, 0, 2, 10,
        /// 5) doubles coordinates and then shifts them by (10, 5), so (1, 1) becomes (12, 7).
        /// </summary>
        public PdfMatrix(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            m_m11 = m11;
            m_m12 = m12;
            m_m21 = m21;
            m_m22 = m22;
            m_offsetX = tx;
            m_offsetY = ty;
        }

        /// <summary>
        /// Reads m[0] to m[5] in the same order as the six-value constructor. An array shorter than
        /// six throws IndexOutOfRangeException, and any extra entries are ignored.
        /// </summary>
        internal PdfMatrix(double[] m)
        {
            m_m11 = m[0];
            m_m12 = m[1];
            m_m21 = m[2];
            m_m22 = m[3];
            m_offsetX = m[4];
            m_offsetY = m[5];
        }

        /// <summary>
        /// A null argument leaves the identity set by this(), so copying null never throws.
        /// </summary>
        public PdfMatrix(PdfMatrix matrix)
            : this()
        {
            if (matrix != null)
            {
                m_m11 = matrix.M11;
                m_m12 = matrix.M12;
                m_m21 = matrix.M21;
                m_m22 = matrix.M22;
                m_offsetX = matrix.TX;
                m_offsetY = matrix.TY;
            }
        }

        public double M11
        {
            get
            {
                return m_m11;
            }
            set
            {
                m_m11 = value;
            }
        }

        public double M12
        {
            get
            {
                return m_m12;
            }
            set
            {
                m_m12 = value;
            }
        }

        public double M21
        {
            get
            {
                return m_m21;
            }
            set
            {
                m_m21 = value;
            }
        }

        public double M22
        {
            get
            {
                return m_m22;
            }
            set
            {
                m_m22 = value;
            }
        }

        public double TX
        {
            get
            {
                return m_offsetX;
            }
            set
            {
                m_offsetX = value;
            }
        }

        public double TY
        {
            get
            {
                return m_offsetY;
            }
            set
            {
                m_offsetY = value;
            }
        }

        /// <summary>
        /// Returns the length of the (M11, M12) row, which is where the unit x vector lands when
        /// translation is ignored. The branches skip the square root when one term is zero. For
        /// example M11 = -3, M12 = 0 gives 3, and M11 = 3, M12 = 4 gives 5.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double XScale
        {
            get
            {
                //faster calculation when just declining the transformation matrix
                if (m_m12 == 0.0)
                {
                    if (m_m11 > 0)
                    {
                        return m_m11;
                    }
                    else
                    {
                        return -m_m11;
                    }
                }
                else if (m_m11 == 0.0)
                {
                    if (m_m12 > 0)
                    {
                        return m_m12;
                    }
                    else
                    {
                        return -m_m12;
                    }
                }
                else
                {
                    return Math.Sqrt(m_m11 * m_m11 + m_m12 * m_m12);
                }
            }
        }

        /// <summary>
        /// Works like XScale but on the (M21, M22) row, the image of the unit y vector; M21 = 0,
        /// M22 = -2 gives 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double YScale
        {
            get
            {
                //faster calculation when just declining the transformation matrix
                if (m_m21 == 0.0)
                {
                    if (m_m22 > 0)
                    {
                        return m_m22;
                    }
                    else
                    {
                        return -m_m22;
                    }
                }
                else if (m_m22 == 0.0)
                {
                    if (m_m21 > 0)
                    {
                        return m_m21;
                    }
                    else
                    {
                        return -m_m21;
                    }
                }
                else
                {
                    return Math.Sqrt(m_m21 * m_m21 + m_m22 * m_m22);
                }
            }
        }

        /// <summary>
        /// Returns the square root of the absolute determinant, not the determinant itself. A scale
        /// of 2 by 8 (determinant 16) yields 4, and a mirrored matrix still gives a positive value.
        /// </summary>
        internal double Determinant
        {
            get
            {
                return Math.Sqrt(Math.Abs(m_m11 * m_m22 - m_m12 * m_m21));
            }
        }

        internal bool IsInvertible
        {
            get
            {
                if (Math.Abs(m_m12) < INVERTIBLE_PRECISION &&
                    Math.Abs(m_m21) < INVERTIBLE_PRECISION)
                {
                    return true;
                }
                if (Math.Abs(m_m11) < INVERTIBLE_PRECISION)
                {
                    return Math.Abs(m_m22) < INVERTIBLE_PRECISION;
                }
                return false;
            }
        }

        /// <summary>
        /// Copies the six values of src into this matrix; a null src makes it the identity.
        /// </summary>
        public void UpdateFrom(PdfMatrix src)
        {
            if (src != null)
            {
                m_m11 = src.m_m11;
                m_m12 = src.m_m12;
                m_m21 = src.m_m21;
                m_m22 = src.m_m22;
                m_offsetX = src.m_offsetX;
                m_offsetY = src.m_offsetY;
            }
            else
            {
                m_m11 = 1;
                m_m12 = 0;
                m_m21 = 0;
                m_m22 = 1;
                m_offsetX = 0;
                m_offsetY = 0;
            }
        }

        /// <summary>
        /// Replaces this matrix with its inverse: the 2×2 adjugate divided by the determinant, with
        /// the old offset mapped through the new linear part and negated. For example, a uniform
        /// scale of 2 with TX = 10 becomes M11 = 0.5, TX = -5. A zero determinant makes d infinite,
        /// so the entries become infinite or NaN without an exception, and callers must rule that
        /// case out first.
        /// </summary>
        public void Invert()
        {
            //m11 m12 0
            //m21 m22 0
            //tx  ty  1
            double d = 1.0 / (m_m11 * m_m22 - m_m12 * m_m21);

            // All six results go to temporaries first because each new value reads several of the
            // old fields.
            double tm11 = m_m22 * d;
            double tm12 = -m_m12 * d;
            double tm21 = -m_m21 * d;
            double tm22 = m_m11 * d;
            double tmx = -m_offsetX * tm11 - m_offsetY * tm21;
            double tmy = -m_offsetX * tm12 - m_offsetY * tm22;

            m_m11 = tm11;
            m_m12 = tm12;
            m_m21 = tm21;
            m_m22 = tm22;
            m_offsetX = tmx;
            m_offsetY = tmy;
        }

        /// <summary>
        /// Prepends the argument, so the result applies matrix to points first and this transform
        /// second.
        /// </summary>
        public void Multiply(PdfMatrix matrix)
        {
            Multiply(matrix, false);
        }

        /// <summary>
        /// With append false the result is matrix × this in row-vector form, so the argument acts
        /// first. With append true it is this × matrix, so this transform acts first and the
        /// argument after it. Example: with this = translate (10, 0) and the argument = scale 2,
        /// prepending maps (1, 0) to (12, 0) and appending maps it to (22, 0). A null matrix throws
        /// NullReferenceException.
        /// </summary>
        public void Multiply(PdfMatrix matrix, bool append)
        {
            double newM11;
            double newM12;
            double newTX;
            double newM21;
            double newM22;
            double newTY;
            if (!append)
            {
                newM11 = (m_m11 * matrix.m_m11) + (m_m21 * matrix.m_m12);
                newM12 = (m_m12 * matrix.m_m11) + (m_m22 * matrix.m_m12);
                newTX = (m_m11 * matrix.m_offsetX) + (m_m21 * matrix.m_offsetY) + m_offsetX;
                newM21 = (m_m11 * matrix.m_m21) + (m_m21 * matrix.m_m22);
                newM22 = (m_m12 * matrix.m_m21) + (m_m22 * matrix.m_m22);
                newTY = (m_m12 * matrix.m_offsetX) + (m_m22 * matrix.m_offsetY) + m_offsetY;
            }
            else
            {
                newM11 = (m_m11 * matrix.m_m11) + (m_m12 * matrix.m_m21);
                newM12 = (m_m11 * matrix.m_m12) + (m_m12 * matrix.m_m22);
                newM21 = (m_m21 * matrix.m_m11) + (m_m22 * matrix.m_m21);
                newM22 = (m_m21 * matrix.m_m12) + (m_m22 * matrix.m_m22);
                newTX = (m_offsetX * matrix.m_m11) + (m_offsetY * matrix.m_m21) + matrix.m_offsetX;
                newTY = (m_offsetX * matrix.m_m12) + (m_offsetY * matrix.m_m22) + matrix.m_offsetY;
            }
            // The fields are written only after all six products exist, because every product
            // reads the old values of this matrix.
            m_m11 = newM11;
            m_m12 = newM12;
            m_m21 = newM21;
            m_m22 = newM22;
            m_offsetX = newTX;
            m_offsetY = newTY;
        }

        /// <summary>
        /// The translation is prepended, so (tx, ty) is measured in the coordinates before this
        /// matrix. After Scale(2, 2), a Translate(5, 0) moves output points by 10.
        /// </summary>
        public void Translate(double tx, double ty)
        {
            PdfMatrix translateMatrix = new PdfMatrix(1.0, 0.0, 0.0, 1.0, tx, ty);
            this.Multiply(translateMatrix, false);
        }

        /// <summary>
        /// angle is in degrees. Positive values turn the x axis toward the y axis, so 90 maps the
        /// vector (1, 0) to about (0, 1). Like Translate, the rotation is prepended.
        /// </summary>
        public void Rotate(double angle)
        {
            double Cos = System.Math.Cos(Math.PI * angle / 180.0);
            double Sin = System.Math.Sin(Math.PI * angle / 180.0);

            PdfMatrix rotateMatrix = new PdfMatrix();

            rotateMatrix.M11 = Cos;
            rotateMatrix.M12 = Sin;
            rotateMatrix.M21 = -Sin;
            rotateMatrix.M22 = Cos;

            this.Multiply(rotateMatrix, false);
        }

        /// <summary>
        /// The scale is prepended, so its factors act on coordinates before the existing transform.
        /// Zero or negative factors are accepted; they flatten or mirror the result.
        /// </summary>
        public void Scale(double sx, double sy)
        {
            PdfMatrix scaleMatrix = new PdfMatrix(sx, 0, 0, sy, 0, 0);

            this.Multiply(scaleMatrix, false);
        }

        #region TransformPoints

        /// <summary>
        /// Changes each PdfPoint object in place, so every other reference to those points sees the
        /// new coordinates. A null element throws.
        /// </summary>
        public void TransformPoints(PdfPoint[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                TransformPointInPlace(points[i]);
            }
        }

        public void TransformPoints(double[] points)
        {
            TransformPoints(points, 0, points.Length);
        }

        /// <summary>
        /// Transforms the x, y pairs in points[offset] to points[offset + count - 1]; an odd last
        /// element is left as it is.
        /// </summary>
        public void TransformPoints(double[] points, int offset, int count)
        {
            // The bound offset + count - 1 keeps i + 1 inside the range. With offset 0 and count 5
            // the pairs at 0 and 2 are transformed, and a count of 0 or 1 does nothing.
            for (int i = offset; i < offset + count - 1; i += 2)
            {
                double x = ((m_m11 * points[i]) + (m_m21 * points[i + 1])) + m_offsetX;
                double y = ((m_m12 * points[i]) + (m_m22 * points[i + 1])) + m_offsetY;
                points[i] = x;
                points[i + 1] = y;
            }
        }

        /// <summary>
        /// Unlike TransformPoints, this puts a new PdfPoint in each array slot and applies only the
        /// linear part, so translation is ignored.
        /// </summary>
        public void TransformVectors(PdfPoint[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = TransformVector(points[i]);
            }
        }

        #endregion

        public PdfPoint TransformPoint(double x, double y)
        {
            PdfPoint point = new PdfPoint(x, y);
            TransformPointInPlace(point);
            return point;
        }

        /// <summary>
        /// The result is computed in double and rounded to float when written back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void TransformPoint(ref float x, ref float y)
        {
            double nx = ((m_m11 * x) + (m_m21 * y)) + m_offsetX;
            double ny = ((m_m12 * x) + (m_m22 * y)) + m_offsetY;
            x = (float)nx;
            y = (float)ny;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void TransformPoint(ref double x, ref double y)
        {
            double nx = ((m_m11 * x) + (m_m21 * y)) + m_offsetX;
            double ny = ((m_m12 * x) + (m_m22 * y)) + m_offsetY;
            x = nx;
            y = ny;
        }

        /// <summary>
        /// Transforms the point (inX, inY) into (outX, outY).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void TransformPoint(double inX, double inY, out double outX, out double outY)
        {
            outX = m_m11 * inX + m_m21 * inY + m_offsetX;
            outY = m_m12 * inX + m_m22 * inY + m_offsetY;
        }

        /// <summary>
        /// Returns true when both off-diagonal terms are smaller than a thousandth of the diagonal
        /// terms in size; for example M11 = 1, M12 = 0.0005 passes. A zero diagonal term always
        /// fails, because no absolute value is below zero.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsScaled()
        {
            if (Math.Abs(this.M12 * 1000.0) < Math.Abs(this.M11))
            {
                return (Math.Abs(this.M21 * 1000.0) < Math.Abs(this.M22));
            }
            return false;
        }

        /// <summary>
        /// Mirrors IsScaled: it returns true when the diagonal terms are smaller than a thousandth
        /// of the off-diagonal terms, as they are after a rotation by 90 or 270 degrees.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Is90Rotated()
        {
            if (Math.Abs(this.M11 * 1000.0) < Math.Abs(this.M12))
            {
                return (Math.Abs(this.M22 * 1000.0) < Math.Abs(this.M21));
            }
            return false;
        }

        /// <summary>
        /// Returns a new point and leaves the argument unchanged, unlike TransformPointInPlace. A
        /// null point throws.
        /// </summary>
        public PdfPoint TransformPoint(PdfPoint point)
        {
            return TransformPoint(point.m_x, point.m_y);
        }

        /// <summary>
        /// Vector form: TX and TY are left out, so (1, 0) maps to (M11, M12).
        /// </summary>
        public PdfPoint TransformVector(double x, double y)
        {
            return new PdfPoint()
            {
                X = (this.m_m11 * x) + (this.m_m21 * y),
                Y = (this.m_m12 * x) + (this.m_m22 * y)
            };
        }

        public PdfPoint TransformVector(PdfPoint point)
        {
            return TransformVector(point.X, point.Y);
        }

        public PdfPoint InverseTransformPoint(PdfPoint point)
        {
            return InverseTransformPoint(point.X, point.Y);
        }

        /// <summary>
        /// Solves the two point equations without changing this matrix. X comes from Cramer's rule.
        /// Y is then back-substituted from the first equation, or from the second when M21 is zero
        /// so that nothing is divided by M21. Example: with a uniform scale of 2 and TX = 10, the
        /// point (14, 6) gives X = 2, Y = 3. A zero determinant divides by zero and gives infinite
        /// or NaN coordinates.
        /// </summary>
        public PdfPoint InverseTransformPoint(double x, double y)
        {
            PdfPoint result = new PdfPoint();
            result.X = (m_m22 * (x - m_offsetX) - m_m21 * (y - m_offsetY)) / (m_m22 * m_m11 - m_m21 * m_m12);
            if (m_m21 != 0)
                result.Y = (x - m_offsetX - m_m11 * result.X) / m_m21;
            else
                result.Y = (y - m_offsetY - m_m12 * result.X) / m_m22;

            return result;
        }

        /// <summary>
        /// Puts a new point in each slot rather than changing the existing PdfPoint objects.
        /// </summary>
        public void InverseTransformPoints(PdfPoint[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = InverseTransformPoint(points[i]);
            }
        }

        /// <summary>
        /// These static factories return fresh matrices with the same layout that Translate, Rotate
        /// and Scale build and prepend.
        /// </summary>
        public static PdfMatrix TranslatedMatrix(double tx, double ty)
        {
            return new PdfMatrix(1.0, 0.0, 0.0, 1.0, tx, ty);
        }

        public static PdfMatrix RotatedMatrix(double angle)
        {
            double Cos = System.Math.Cos(Math.PI * angle / 180.0);
            double Sin = System.Math.Sin(Math.PI * angle / 180.0);

            return new PdfMatrix(Cos, Sin, -Sin, Cos, 0.0, 0.0);
        }

        public static PdfMatrix ScaledMatrix(double sx, double sy)
        {
            return new PdfMatrix(sx, 0.0, 0.0, sy, 0.0, 0.0);
        }

        /// <summary>
        /// Returns the axis-aligned bounding box [minX, minY, maxX, maxY] of the four transformed
        /// corners. When x1 &gt; x2 the input is returned untransformed; the y order is not
        /// checked. Example: a 90 degree rotation maps (0, 0, 2, 1) to about [-1, 0, 0, 2].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] TransformRectangle(double x1, double y1, double x2, double y2)
        {
            double[] result = new double[] { x1, y1, x2, y2 };

            if (x1 > x2)
                return result;

            PdfPoint p1 = TransformPoint(x1, y1);
            PdfPoint p2 = TransformPoint(x1, y2);
            PdfPoint p3 = TransformPoint(x2, y2);
            PdfPoint p4 = TransformPoint(x2, y1);

            result[0] = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
            result[1] = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
            result[2] = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
            result[3] = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

            return result;
        }

        /// <summary>
        /// Returns the angle in radians, from -π to π, of (M11, M12), the image of the x axis.
        /// Translation and the y-axis terms do not affect it.
        /// </summary>
        internal double GetRotationAngle()
        {
            return Math.Atan2(m_m12, m_m11);
        }

        /// <summary>
        /// Rotates (1, 1) by this matrix's own rotation angle, transforms (1, 1) by this matrix's
        /// linear part, and divides the two component by component. The rotation cancels out,
        /// leaving a scale per axis. Example: a scale of 2 by 3 has angle 0, giving (2, 3) / (1, 1)
        /// = (2, 3). A zero component in the rotated reference gives 1, and a zero result on one
        /// axis takes the value of the other axis.
        /// </summary>
        internal PdfPoint GetTransformedLineScales()
        {
            PdfPoint[] origPoints = new PdfPoint[] { new PdfPoint(1, 1) };
            PdfPoint[] transPoints = new PdfPoint[] { new PdfPoint(1, 1) };

            //get line angle
            double angle = GetRotationAngle() * 180 / Math.PI;

            //get new line rotation matrix
            PdfMatrix matrix = new PdfMatrix();
            // The angle is cast to float here, so it is rounded to single precision before Rotate
            // converts it back to radians.
            matrix.Rotate((float)angle);

            //find untransformed matrix
            matrix.TransformVectors(origPoints);

            //transfrom points
            TransformVectors(transPoints);

            //calculate scales

            PdfPoint result = new PdfPoint(1, 1);

            result.X = origPoints[0].X != 0 ? Math.Abs(transPoints[0].X / origPoints[0].X) : 1;
            result.Y = origPoints[0].Y != 0 ? Math.Abs(transPoints[0].Y / origPoints[0].Y) : 1;

            if (result.Y == 0)
                result.Y = result.X;

            if (result.X == 0)
                result.X = result.Y;

            return result;
        }

        /// <summary>
        /// Measures how long the unit x and unit y vectors become under the linear part; with M11 =
        /// 0.6 and M12 = 0.8 the x width is 1.0. Results within 1e-7 of one are snapped to exactly
        /// 1.0, so a pure rotation reports unchanged widths.
        /// </summary>
        internal PdfPoint GetTransformedLineWidth()
        {
            PdfPoint[] point = new PdfPoint[] { new PdfPoint(1, .0) };
            TransformVectors(point);
            double widthX = Math.Sqrt((point[0].X * point[0].X) + (point[0].Y * point[0].Y));
            //fix rounding errors
            if (Math.Abs(1.0 - widthX) < 1e-7)
                widthX = 1.0;

            point = new PdfPoint[] { new PdfPoint(.0, 1) };
            TransformVectors(point);
            double widthY = Math.Sqrt((point[0].X * point[0].X) + (point[0].Y * point[0].Y));
            //fix rounding errors
            if (Math.Abs(1.0 - widthY) < 1e-7)
                widthY = 1.0;

            return new PdfPoint(widthX, widthY);
        }

        /// <summary>
        /// Writes the result back into the same PdfPoint object through its internal fields. Both
        /// new values are computed before either is stored, because new_y needs the old x.
        /// </summary>
        internal void TransformPointInPlace(PdfPoint point)
        {
            double new_x = ((m_m11 * point.m_x) + (m_m21 * point.m_y)) + m_offsetX;
            double new_y = ((m_m12 * point.m_x) + (m_m22 * point.m_y)) + m_offsetY;
            point.m_x = new_x;
            point.m_y = new_y;
        }

        /// <summary>
        /// Near-zero threshold, used only by IsInvertible.
        /// </summary>
        private const double INVERTIBLE_PRECISION = 2.2204460492503131E-16;

        private double m_m11;
        private double m_m12;
        private double m_m21;
        private double m_m22;
        private double m_offsetX;
        private double m_offsetY;
    }
}
