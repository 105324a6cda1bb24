using System;
using System.ComponentModel;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a 3x3 transformation matrix.
    /// </summary>
    public class PdfMatrix
    {
        /// <summary>
        /// The six fields are the affine matrix [m11 m12 0; m21 m22 0; tx ty 1] in row-vector form,
        /// so a point maps as x' = m11*x + m21*y + tx and y' = m12*x + m22*y + ty.
        /// </summary>
        private double m_m11;
        private double m_m12;
        private double m_m21;
        private double m_m22;
        private double m_tx;
        private double m_ty;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfMatrix"/> class using an identity matrix.
        /// </summary>
        public PdfMatrix()
        {
            m_m11 = 1;
            m_m12 = 0;
            m_m21 = 0;
            m_m22 = 1;
            m_tx = 0;
            m_ty = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfMatrix"/> class..
        /// </summary>
        /// <param name="m11">The value in the first row and first column of the new 3x3 PdfMatrix.</param>
        /// <param name="m12">The value in the first row and second column of the new 3x3 PdfMatrix.</param>
        /// <param name="m21">The value in the second row and first column of the new 3x3 PdfMatrix.</param>
        /// <param name="m22">The value in the second row and second column of the new 3x3 PdfMatrix.</param>
        /// <param name="tx">The value in the third row and first column of the new 3x3 PdfMatrix.</param>
        /// <param name="ty">The value in the third row and second column of the new 3x3 PdfMatrix.</param>
        public PdfMatrix(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            m_m11 = m11;
            m_m12 = m12;
            m_m21 = m21;
            m_m22 = m22;
            m_tx = tx;
            m_ty = ty;
        }
        
        /// <summary>
        /// The array must hold at least six values in the order m11, m12, m21, m22, tx, ty; a
        /// shorter array throws IndexOutOfRangeException.
        /// </summary>
        internal PdfMatrix(double[] matrix)
        {
            m_m11 = matrix[0];
            m_m12 = matrix[1];
            m_m21 = matrix[2];
            m_m22 = matrix[3];
            m_tx = matrix[4];
            m_ty = matrix[5];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfMatrix"/> class using other matrix.
        /// </summary>
        /// <param name="matrix">Source matrix.</param>
        public PdfMatrix(PdfMatrix matrix): this()
        {
            // A null source leaves the identity set up by the chained default constructor rather
            // than throwing.
            if (matrix != null)
            {
                m_m11 = matrix.M11;
                m_m12 = matrix.M12;
                m_m21 = matrix.M21;
                m_m22 = matrix.M22;
                m_tx = matrix.TX;
                m_ty = matrix.TY;
            }
        }

        /// <summary>
        /// The value in the first row and first column of this 3x3 PdfMatrix.
        /// </summary>
        public double M11
        {
            get { return m_m11; }
            set { m_m11 = value; }
        }

        /// <summary>
        /// The value in the first row and second column of this 3x3 PdfMatrix.
        /// </summary>
        public double M12
        {
            get { return m_m12; }
            set { m_m12 = value; }
        }

        /// <summary>
        /// The value in the second row and first column of this 3x3 PdfMatrix.
        /// </summary>
        public double M21
        {
            get { return m_m21; }
            set { m_m21 = value; }
        }

        /// <summary>
        /// The value in the second row and second column of this 3x3 PdfMatrix.
        /// </summary>
        public double M22
        {
            get { return m_m22; }
            set { m_m22 = value; }
        }

        /// <summary>
        /// The value in the third row and first column of this 3x3 PdfMatrix.
        /// </summary>
        public double TX
        {
            get { return m_tx; }
            set { m_tx = value; }
        }

        /// <summary>
        /// The value in the third row and second column of this 3x3 PdfMatrix.
        /// </summary>
        public double TY
        {
            get { return m_ty; }
            set { m_ty = value; } 
        }

        /// <summary>
        /// Gets the X scale factor of the transformation matrix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public double XScale
        {
            get
            {
                // With no shear term the scale is just the absolute value of the other entry,
                // which skips the square root; otherwise it is the length of the transformed x
                // unit vector, e.g. (3, 4) gives 5.
                if (m_m12 == 0)
                {
                    if (m_m11 > 0) return m_m11; else return -m_m11;
                }
                else if (m_m11 == 0)
                {
                    if (m_m12 > 0) return m_m12; else return -m_m12;
                }
                return Math.Sqrt(m_m11 * m_m11 + m_m12 * m_m12);
            }
        }

        /// <summary>
        /// Gets the Y scale factor of the transformation matrix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public double YScale
        {
            get
            {
                // Same shortcut as XScale, applied to the row that transforms the y unit vector.
                if (m_m21 == 0)
                {
                    if (m_m22 > 0) return m_m22; else return -m_m22;
                }
                else if (m_m22 == 0)
                {
                    if (m_m21 > 0) return m_m21; else return -m_m21;
                }
                return Math.Sqrt(m_m21 * m_m21 + m_m22 * m_m22);
            }
        }

        /// <summary>
        /// Gets the expansion of the transformation matrix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public double Expansion
        {
            // Square root of the absolute determinant, i.e. the geometric mean of the area scale;
            // a mirrored matrix gives the same value as the unmirrored one.
            get { return Math.Sqrt(Math.Abs(m_m11 * m_m22 - m_m12 * m_m21)); }
        }

        internal bool IsAxisAligned
        {
            get
            {
                // The threshold is double machine epsilon, so only exact or rounding-level zeros
                // count; true both for pure scaling and for a 90 or 270 degree rotation.
                if (Math.Abs(m_m12) < 2.220446049250313e-16 && Math.Abs(m_m21) < 2.220446049250313e-16)
                {
                    return true;
                }
                else
                {
                    return (Math.Abs(m_m11) < 2.220446049250313e-16 && Math.Abs(m_m22) < 2.220446049250313e-16);
                }
            }
        }

        /// <summary>
        /// Exact comparison, so a matrix that is only nearly identity after arithmetic returns
        /// false.
        /// </summary>
        internal bool IsIdentityMatrix
        {
            get { return (m_m11 == 1 && m_m12 == 0 && m_m21 == 0 && m_m22 == 1 && m_tx == 0 && m_ty == 0); }
        }

        /// <summary>
        /// Inverts this PdfMatrix.
        /// </summary>
        public void Invert()
        {
            // A singular matrix (determinant zero) gives an infinite d and fills the matrix with
            // infinities or NaN; no exception is thrown.
            double d = 1 / (m_m11 * m_m22 - m_m12 * m_m21);
            double m11 = m_m22 * d;
            double m12 = -m_m12 * d;
            double m21 = -m_m21 * d;
            double m22 = m_m11 * d;
            // The translation is inverted using the already inverted linear part, so tx and ty
            // must be computed after m11..m22 and before the fields are overwritten.
            double tx = -m_tx * m11 - m_ty * m21;
            double ty = -m_tx * m12 - m_ty * m22;
            m_m11 = m11;
            m_m12 = m12;
            m_m21 = m21;
            m_m22 = m22;
            m_tx = tx;
            m_ty = ty;
        }

        /// <summary>
        /// Handles matrix multiply.
        /// </summary>
        /// <param name="m11">matrix.m11</param>
        /// <param name="m12">matrix.m12</param>
        /// <param name="m21">matrix.m21</param>
        /// <param name="m22">matrix.m22</param>
        /// <param name="tx">matrix.tx</param>
        /// <param name="ty">matrix.ty</param>
        /// <param name="append">indicates order of multiplication</param>
        private void Mul(double m11, double m12, double m21, double m22, double tx, double ty, bool append)
        {
            double mul11, mul12, mul21, mul22, multx, multy;
            // append false computes src * this, so the new transform is applied before the
            // existing one; append true computes this * src, applied after.
            if (!append)
            {
                mul11 = m_m11 * m11 + m_m21 * m12;
                mul12 = m_m12 * m11 + m_m22 * m12;
                mul21 = m_m11 * m21 + m_m21 * m22;
                mul22 = m_m12 * m21 + m_m22 * m22;
                multx = m_m11 * tx + m_m21 * ty + m_tx;
                multy = m_m12 * tx + m_m22 * ty + m_ty;
            }
            else
            {
                mul11 = m_m11 * m11 + m_m12 * m21;
                mul12 = m_m11 * m12 + m_m12 * m22;
                mul21 = m_m21 * m11 + m_m22 * m21;
                mul22 = m_m21 * m12 + m_m22 * m22;
                multx = m_tx * m11 + m_ty * m21 + tx;
                multy = m_tx * m12 + m_ty * m22 + ty;
            }
            // Results are staged in locals because every product reads the old field values.
            m_m11 = mul11;
            m_m12 = mul12;
            m_m21 = mul21;
            m_m22 = mul22;
            m_tx = multx;
            m_ty = multy;
        }

        /// <summary>
        /// Multiplies the specified PdfMatrix by this PdfMatrix.
        /// </summary>
        /// <param name="matrix">The PdfMatrix that is multiplied by this PdfMatrix.</param>
        public void Multiply(PdfMatrix matrix)
        {
            Multiply(matrix, false);
        }

        /// <summary>
        /// Multiplies the specified PdfMatrix by this PdfMatrix in the specified order.
        /// </summary>
        /// <param name="matrix">The PdfMatrix that is multiplied by this PdfMatrix.</param>
        /// <param name="append">The order in which to perform the multiplication operation.
        /// If append is true the src matrix will be multiplied on right (this * src).
        /// If append is false the src matrix will be multiplied on left (src * this).</param>
        public void Multiply(PdfMatrix matrix, bool append)
        {
            Mul(matrix.m_m11, matrix.m_m12, matrix.m_m21, matrix.m_m22, matrix.m_tx, matrix.m_ty, append);
        }

        /// <summary>
        /// Applies the specified translation vector to this matrix by prepending the translation matrix.
        /// </summary>
        /// <param name="tx">The value to translate by in the x-axis direction.</param>
        /// <param name="ty">The value to translate by in the y-axis direction.</param>
        public void Translate(double tx, double ty)
        {
            // Prepending means the translation happens in the matrix's input space; e.g. identity
            // scaled by 2 then translated by (10, 0) maps the origin to (20, 0).
            Mul(1, 0, 0, 1, tx, ty, false);
        }

        /// <summary>
        /// Applies the specified rotation to this PdfMatrix by prepending the rotation matrix.
        /// </summary>
        /// <param name="angle">The angle of rotation in degrees. Positive values rotate counterclockwise.</param>
        public void Rotate(double angle)
        {
            // Degrees are converted to radians; the resulting matrix [cos sin; -sin cos] turns (1,
            // 0) into (cos, sin), counterclockwise in a y-up space.
            double angleCos = Math.Cos(Math.PI * angle / 180d);
            double angleSin = Math.Sin(Math.PI * angle / 180d);
            Mul(angleCos, angleSin, -angleSin, angleCos, 0, 0, false);
        }

        /// <summary>
        /// Applies the specified scale to this PdfMatrix by prepending the scale matrix.
        /// </summary>
        /// <param name="sx">The value by which to scale this PdfMatrix in the x-axis direction.</param>
        /// <param name="sy">The value by which to scale this PdfMatrix in the y-axis direction.</param>
        public void Scale(double sx, double sy)
        {
            Mul(sx, 0, 0, sy, 0, 0, false);
        }

        /// <summary>
        /// Transform array of pdf points.
        /// </summary>
        /// <param name="points">Points to transform</param>
        public void TransformPoints(PdfPoint[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                // Each point is changed in place, so the caller's PdfPoint objects are modified.
                Apply(points[i]);
            }
        }

        /// <summary>
        /// Transforms the array of doubles, representing points by multiplying each point by this PdfMatrix.
        /// </summary>
        /// <param name="points">The array of x- and y-coordinates to transform.</param>
        public void TransformPoints(double[] points)
        {
            TransformPoints(points, 0, points.Length);
        }

        /// <summary>
        /// Transforms the array of doubles, representing points by multiplying each point by this PdfMatrix.
        /// Offset and count parameters specify a range of the points array to be transformed.
        /// </summary>
        /// <param name="points">The array of x- and y-coordinates to transform.</param>
        /// <param name="offset">The offset into the points array.</param>
        /// <param name="count">The number of elements in the points array to transform.</param>
        public void TransformPoints(double[] points, int offset, int count)
        {
            // Values are read as x,y pairs starting at offset; an odd trailing element is left
            // untouched because the loop stops before a pair without its y.
            for (int i = offset; i < offset + count - 1; i += 2)
            {
                double nx = m_m11 * points[i] + m_m21 * points[i + 1] + m_tx;
                double ny = m_m12 * points[i] + m_m22 * points[i + 1] + m_ty;
                points[i] = nx;
                points[i + 1] = ny;
            }
        }

        /// <summary>
        /// Transforms the vectors by multiplying each vector by this matrix.
        /// </summary>
        /// <param name="points">Vectors to transform.</param>
        public void TransformVectors(PdfPoint[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                // Vectors skip the translation, unlike TransformPoints; each array slot is
                // replaced with a new PdfPoint.
                points[i] = TransformVector(points[i]);
            }
        }

        /// <summary>
        /// Transforms the specified point by multiplying it by this matrix.
        /// </summary>
        /// <param name="x">The x-coordinate of the point to transform.</param>
        /// <param name="y">The y-coordinate of the point to transform.</param>
        /// <returns>Transformed point.</returns>
        public PdfPoint TransformPoint(double x, double y)
        {
            PdfPoint pt = new PdfPoint(x, y);
            Apply(pt);
            return pt;
        }

        /// <summary>
        /// Transforms the specified x- and y-coordinate by multiplying it by this matrix.
        /// </summary>
        /// <param name="x">The x-coordinate of the point to transform.</param>
        /// <param name="y">The y-coordinate of the point to transform.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void TransformPoint(ref double x, ref double y)
        {
            double nx = m_m11 * x + m_m21 * y + m_tx;
            double ny = m_m12 * x + m_m22 * y + m_ty;
            x = nx;
            y = ny;
        }

        /// <summary>
        /// Transforms the specified x- and y-coordinate by multiplying it by this matrix.
        /// </summary>
        /// <param name="inX">The input x coordinate</param>
        /// <param name="inY">The input y coordinate</param>
        /// <param name="outX">The output x coordinate</param>
        /// <param name="outY">The output y coordinate</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void TransformPoint(double inX, double inY, out double outX, out double outY)
        {
            outX = m_m11 * inX + m_m21 * inY + m_tx;
            outY = m_m12 * inX + m_m22 * inY + m_ty;
        }

        /// <summary>
        /// Returns true if matrix is scaled.
        /// Means m_m12, m_m21 are negligibly small compared to m_m11, m_m22
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool IsScaled()
        {
            // "Negligible" here means the off-diagonal term is under 1/1000 of the diagonal term
            // in the same row; a zero diagonal makes the test false.
            return (Math.Abs(M12 * 1000) < Math.Abs(M11) && Math.Abs(M21 * 1000) < Math.Abs(M22));

        }

        /// <summary>
        /// Returns true if matrix is rotated by 90 degree.
        /// Means m_m11 and m_m22 are negligibly small compared to m_m12 and m_m21
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool Is90Rotated()
        {
            // Mirror of IsScaled: diagonal terms must be under 1/1000 of the off-diagonal ones.
            return (Math.Abs(M11 * 1000) < Math.Abs(M12) && Math.Abs(M22 * 1000) < Math.Abs(M21));
        }


        /// <summary>
        /// Transforms the specified point by multiplying it by this matrix.
        /// </summary>
        /// <param name="point">Point to transform.</param>
        /// <returns>Transformed point.</returns>
        public PdfPoint TransformPoint(PdfPoint point)
        {
            return TransformPoint(point.m_x, point.m_y);
        }

        /// <summary>
        /// Transforms the specified vector by multiplying it by this matrix.
        /// </summary>
        /// <param name="x">The x-coordinate of the vector to transform.</param>
        /// <param name="y">The y-coordinate of the vector to transform.</param>
        /// <param name="outX">The x-coordinate of the transformed vector.</param>
        /// <param name="outY">The y-coordinate of the transformed vector.</param>
        public void TransformVector(double x, double y, out double outX, out double outY)
        {
            outX = m_m11 * x + m_m21 * y;
            outY = m_m12 * x + m_m22 * y;
        }

        /// <summary>
        /// Transforms the specified vector by multiplying it by this matrix.
        /// </summary>
        /// <param name="x">The x-coordinate of the vector to transform.</param>
        /// <param name="y">The y-coordinate of the vector to transform.</param>
        /// <returns>Transformed vector.</returns>
        public PdfPoint TransformVector(double x, double y)
        {
            double outX, outY;
            TransformVector(x, y, out outX, out outY);
            return new PdfPoint(outX, outY);
        }

        /// <summary>
        /// Transforms the specified vector by multiplying it by this matrix.
        /// </summary>
        /// <param name="point">Point to transform.</param>
        /// <returns>Transformed vector.</returns>
        public PdfPoint TransformVector(PdfPoint point)
        {
            return TransformVector(point.X, point.Y);
        }

        /// <summary>
        /// Applies an inverse transformation to the specified point.
        /// </summary>
        /// <param name="point">Point to inversely transform.</param>
        /// <returns>Transformed point.</returns>
        public PdfPoint InverseTransformPoint(PdfPoint point)
        {
            return InverseTransformPoint(point.X, point.Y);
        }

        /// <summary>
        /// Applies an inverse transformation to the specified point.
        /// </summary>
        /// <param name="x">The x-coordinate of the point to transform.</param>
        /// <param name="y">The y-coordinate of the point to transform.</param>
        /// <returns>Transformed point.</returns>
        public PdfPoint InverseTransformPoint(double x, double y)
        {
            PdfPoint pt = new PdfPoint();
            // Cramer's rule for x; a singular matrix divides by zero and yields infinity or NaN.
            pt.X = (m_m22 * (x - m_tx) - m_m21 * (y - m_ty)) / (m_m22 * m_m11 - m_m21 * m_m12);
            // Y is back-solved from whichever equation has a nonzero divisor so that pure scaling
            // matrices (m21 = 0) still work.
            if (m_m21 != 0)
            {
                pt.Y = (x - m_tx - m_m11 * pt.X) / m_m21;
            }
            else
            {
                pt.Y = (y - m_ty - m_m12 * pt.X) / m_m22;
            }
            return pt;
        }

        /// <summary>
        /// Applies an inverse transformation to the specified points.
        /// </summary>
        /// <param name="points">Points to inversely transform.</param>
        public void InverseTransformPoints(PdfPoint[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = InverseTransformPoint(points[i]);
            }
        }

        /// <summary>
        /// Creates a new translation PdfMatrix with the specified translation factors.
        /// </summary>
        /// <param name="tx">The value to translate by in the x-axis direction.</param>
        /// <param name="ty">The value to translate by in the y-axis direction.</param>
        /// <returns>Result translation PdfMatrix.</returns>
        public static PdfMatrix TranslatedMatrix(double tx, double ty)
        {
            return new PdfMatrix(1, 0, 0, 1, tx, ty);
        }

        /// <summary>
        /// Creates new rotation PdfMatrix with the specified rotation factor.
        /// </summary>
        /// <param name="angle">The angle of rotation in degrees. Positive values rotate counterclockwise.</param>
        /// <returns>Result rotation PdfMatrix.</returns>
        public static PdfMatrix RotatedMatrix(double angle)
        {
            double angleCos = Math.Cos(Math.PI * angle / 180d);
            double angleSin = Math.Sin(Math.PI * angle / 180d);
            return new PdfMatrix(angleCos, angleSin, -angleSin, angleCos, 0, 0);
        }

        /// <summary>
        /// Creates a new scale PdfMatrix with the specified scale factors.
        /// </summary>
        /// <param name="sx">The value by which to scale this PdfMatrix in the x-axis direction.</param>
        /// <param name="sy">The value by which to scale this PdfMatrix in the y-axis direction.</param>
        /// <returns>Result scale PdfMatrix.</returns>
        public static PdfMatrix ScaledMatrix(double sx, double sy)
        {
            return new PdfMatrix(sx, 0, 0, sy, 0, 0);
        }


        /// <summary>
        /// Transform retungle  array by matrix.
        /// </summary>
        /// <param name="x1">x1</param>
        /// <param name="y1">y1</param>
        /// <param name="x2">x2</param>
        /// <param name="y2">y2</param>
        /// <returns>tranfrom retungle array</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public double[] TransformRectangle(double x1, double y1, double x2, double y2)
        {
            // Returns the axis-aligned bounding box of the four transformed corners; input with x1
            // > x2 is returned unchanged without any transform.
            double[] rct = new double[] { x1, y1, x2, y2 };
            if (x1 > x2)
            {
                return rct;
            }
            double lbx, lby, rbx, rby, rtx, rty, lty, ltx;
            TransformPoint(x1, y1, out lbx, out lby);
            TransformPoint(x1, y2, out ltx, out lty);
            TransformPoint(x2, y2, out rtx, out rty);
            TransformPoint(x2, y1, out rbx, out rby);

            //set min
            rct[0] = Math.Min(Math.Min(lbx, ltx), Math.Min(rtx, rbx));
            rct[1] = Math.Min(Math.Min(lby, lty), Math.Min(rty, rby));

            //set max
            rct[2] = Math.Max(Math.Max(lbx, ltx), Math.Max(rtx, rbx));
            rct[3] = Math.Max(Math.Max(lby, lty), Math.Max(rty, rby));
            return rct;
        }

        /// <summary>
        /// Update pdfmatrix fields from the source object.
        /// </summary>
        /// <param name="src">The soure.</param>

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void UpdateFrom(PdfMatrix src)
        {
            // A null source resets this matrix to identity instead of throwing.
            if (src != null)
            {
                m_m11 = src.m_m11;
                m_m12 = src.m_m12;
                m_m21 = src.m_m21;
                m_m22 = src.m_m22;
                m_tx = src.m_tx;
                m_ty = src.m_ty;
            }
            else
            {
                m_m11 = 1;
                m_m12 = 0;
                m_m21 = 0;
                m_m22 = 1;
                m_tx = 0;
                m_ty = 0;
            }
        }

        /// <summary>
        /// The rotate angle. 
        /// </summary>
        /// <returns>The rotate angle in radians.</returns>
        internal double GetRotateAngle()
        {
            // The angle of the transformed x axis in radians, from -pi to pi; shear and uneven
            // scaling are not accounted for.
            return Math.Atan2(m_m12, m_m11);
        }

        /// <summary>
        /// Gets the scale factor. The scale transformation scales the x-axis and y-axis independently.
        /// </summary>
        /// <param name="scaleX">The scale factor of x-axis.</param>
        /// <param name="scaleY">The scale factor of y-axis.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void GetScaleFactor(out double scaleX, out double scaleY)
        {
            double x1, x2;
            TransformVector(1, 0, out x1, out x2);
            scaleX = Math.Sqrt(x1 * x1 + x2 * x2);
            // Values within 1e-7 of 1 are snapped to exactly 1 so rounding from rotations does not
            // read as a tiny scale.
            if (Math.Abs(1 - scaleX) < 0.0000001)
            {
                scaleX = 1;
            }
            double y1, y2;
            TransformVector(0, 1, out y1, out y2);
            scaleY = Math.Sqrt(y1 * y1 + y2 * y2);
            if (Math.Abs(1 - scaleY) < 0.0000001)
            {
                scaleY = 1;
            }
        }

        /// <summary>
        /// Mutates the given point in place; callers that need the original must copy it first.
        /// </summary>
        internal void Apply(PdfPoint point)
        {
            double x = m_m11 * point.m_x + m_m21 * point.m_y + m_tx;
            double y = m_m12 * point.m_x + m_m22 * point.m_y + m_ty;
            point.m_x = x;
            point.m_y = y;
        }
    } //end of class PdfMatrix
}
