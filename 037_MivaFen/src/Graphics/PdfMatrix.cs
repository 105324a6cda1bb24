using System;
using System.ComponentModel;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a geometric transformation.
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	public class PdfMatrix
	{
		/// <summary>
		/// Tolerance used by IsAxisAligned; entries smaller than this in magnitude count as zero,
		/// so a rotation by 90 degrees whose cosine comes out near 6e-17 still counts as
		/// axis-aligned.
		/// </summary>
		private const double MachineEpsilon = 2.220446049250313e-16;

		/// <summary>
		/// The six fields follow the row-vector convention x' = m11*x + m21*y + tx, y' = m12*x +
		/// m22*y + ty, the same layout as a PDF "a b c d e f" matrix.
		/// </summary>
		private double m_m11;
		private double m_m12;
		private double m_m21;
		private double m_m22;
		private double m_offsetX;
		private double m_offsetY;
		/// <summary>
		/// Represents the <see cref="PdfMatrix"/> class constructor.
		/// </summary>
		/// <overload>
		/// Creates a new instance of the <see cref="PdfMatrix"/> class.
		/// </overload>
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
		/// Represents the <see cref="PdfMatrix"/> class constructor.
		/// </summary>
		/// <param name="m11">The value of the <see cref="M11"/> member.</param>
		/// <param name="m12">The value of the <see cref="M12"/> member.</param>
		/// <param name="m21">The value of the <see cref="M21"/> member.</param>
		/// <param name="m22">The value of the <see cref="M22"/> member.</param>
		/// <param name="tx">The value of the <see cref="TX"/> member.</param>
		/// <param name="ty">The value of the <see cref="TY"/> member.</param>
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
		/// Represents the <see cref="PdfMatrix"/> class constructor.
		/// </summary>
		/// <param name="values">Represents an array with length of 6 with the values of the matrix.</param>
		internal PdfMatrix(double[] values)
		{
			// The array must hold at least six values in the order m11, m12, m21, m22, tx, ty;
			// extra values are ignored.
			m_m11 = values[0];
			m_m12 = values[1];
			m_m21 = values[2];
			m_m22 = values[3];
			m_offsetX = values[4];
			m_offsetY = values[5];
		}

		/// <summary>
		/// Represents the <see cref="PdfMatrix"/> class constructor.
		/// </summary>
		/// <param name="matrix">Represents the <see cref="PdfMatrix"/> object used to initialize the new instance.</param>
		public PdfMatrix(PdfMatrix matrix) : this()
		{
			// A null source leaves the identity set by the chained parameterless constructor
			// instead of throwing.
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

		/// <summary>
		/// Represents the 
		/// <b>m11</b> value in the matrix.
		/// </summary>
		public double M11
		{
			get { return m_m11; }
			set { m_m11 = value; }
		}

		/// <summary>
		/// Represents the 
		/// <b>m12</b> value in the matrix.
		/// </summary>
		public double M12
		{
			get { return m_m12; }
			set { m_m12 = value; }
		}

		/// <summary>
		/// Represents the 
		/// <b>m21</b> value in the matrix.
		/// </summary>
		public double M21
		{
			get { return m_m21; }
			set { m_m21 = value; }
		}

		/// <summary>
		/// Represents the 
		/// <b>m22</b> value in the matrix.
		/// </summary>
		public double M22
		{
			get { return m_m22; }
			set { m_m22 = value; }
		}

		/// <summary>
		/// Represents the 
		/// <b>TX</b> value in the matrix.
		/// </summary>
		public double TX
		{
			get { return m_offsetX; }
			set { m_offsetX = value; }
		}

		/// <summary>
		/// Represents the 
		/// <b>TY</b> value in the matrix.
		/// </summary>
		public double TY
		{
			get { return m_offsetY; }
			set { m_offsetY = value; }
		}

		/// <summary>
		/// Gets a value indicating the x-axis scaling of this <see cref="PdfMatrix"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double XScale
		{
			get
			{
				// The exact-zero shortcuts avoid a square root for the common unrotated case; for
				// example, m11 = -2 with m12 = 0 gives 2.
				if (m_m12 == 0.0)
				{
					return m_m11 > 0.0 ? m_m11 : -m_m11;
				}

				if (m_m11 == 0.0)
				{
					return m_m12 > 0.0 ? m_m12 : -m_m12;
				}

				// Length of the transformed x unit vector; for example, m11 = 3 and m12 = 4 give
				// 5.
				return Math.Sqrt(m_m11 * m_m11 + m_m12 * m_m12);
			}
		}

		/// <summary>
		/// Gets a value indicating the y-axis scaling of this <see cref="PdfMatrix"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double YScale
		{
			get
			{
				if (m_m21 == 0.0)
				{
					return m_m22 > 0.0 ? m_m22 : -m_m22;
				}

				if (m_m22 == 0.0)
				{
					return m_m21 > 0.0 ? m_m21 : -m_m21;
				}

				return Math.Sqrt(m_m21 * m_m21 + m_m22 * m_m22);
			}
		}

		/// <summary>
		/// Gets a value indicating the average expansion factor of this <see cref="PdfMatrix"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Expansion
		{
			get
			{
				// Square root of the absolute determinant, so a uniform scale by s gives s whether
				// or not it mirrors; a singular matrix gives 0.
				return Math.Sqrt(Math.Abs(m_m11 * m_m22 - m_m12 * m_m21));
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="PdfMatrix"/> keeps the axes aligned (no rotation other than by multiples of 90 degrees and no skew).
		/// </summary>
		internal bool IsAxisAligned
		{
			// True for pure scaling (off-diagonal near zero) or for a quarter-turn with any
			// scaling (diagonal near zero).
			get { return (Math.Abs(m_m12) < MachineEpsilon && Math.Abs(m_m21) < MachineEpsilon) || (Math.Abs(m_m11) < MachineEpsilon && Math.Abs(m_m22) < MachineEpsilon); }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="PdfMatrix"/> is the identity matrix.
		/// </summary>
		internal bool IsIdentity
		{
			get
			{
				// Exact comparisons are used, so a matrix that only rounds to the identity returns
				// false.
				if (m_m11 == 1.0)
				{
					if (m_m12 == 0.0)
					{
						if (m_m21 == 0.0)
						{
							if (m_m22 == 1.0)
							{
								if (m_offsetX == 0.0)
								{
									return m_offsetY == 0.0;
								}
							}
						}
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Inverts this <see cref="PdfMatrix"/>
		/// </summary>
		public void Invert()
		{
			//solve for xTrans and yTrans:
			// x = x'a + y'c + e
			// y = x'b + y'd + f

			double fDivisor = 1 / (m_m11 * m_m22 - m_m12 * m_m21);

			// A singular matrix makes the determinant 0, so fDivisor becomes infinity and the
			// results become infinities or NaN; no exception is raised.
			double t1 = (m_m22 * fDivisor);
			double t2 = (fDivisor * -m_m12);
			double t3 = (fDivisor * -m_m21);
			double t4 = (fDivisor * m_m11);

			// The new offsets must be computed from the old offsets before any field is
			// overwritten, which is why every result goes to locals first.
			double t5 = -m_offsetX * t1 - m_offsetY * t3;
			double t6 = -m_offsetX * t2 - m_offsetY * t4;

			m_m11 = t1;
			m_m12 = t2;
			m_m21 = t3;
			m_m22 = t4;
			m_offsetX = t5;
			m_offsetY = t6;
		}

		private void MultiplyHelper(double m11, double m12, double m21, double m22, double tx, double ty, bool append)
		{
			double a;
			double b;
			double c;
			double d;
			double e;
			double f;

			// When prepending, the result is argument * this, so the argument is applied to points
			// first; when appending, it is this * argument, so this matrix is applied first.
			if (!append)
			{
				a = m_m11 * m11 + m_m21 * m12;
				b = m_m12 * m11 + m_m22 * m12;
				e = m_m11 * tx + m_m21 * ty + m_offsetX;
				c = m_m11 * m21 + m_m21 * m22;
				d = m_m12 * m21 + m_m22 * m22;
				f = m_m12 * tx + m_m22 * ty + m_offsetY;
			}
			else
			{
				a = m_m11 * m11 + m_m12 * m21;
				b = m_m11 * m12 + m_m12 * m22;
				c = m_m21 * m11 + m_m22 * m21;
				d = m_m21 * m12 + m_m22 * m22;
				e = m_offsetX * m11 + m_offsetY * m21 + tx;
				f = m_offsetX * m12 + m_offsetY * m22 + ty;
			}

			m_m11 = a;
			m_m12 = b;
			m_m21 = c;
			m_m22 = d;
			m_offsetX = e;
			m_offsetY = f;
		}

		/// <summary>
		/// Multiplies this <see cref="PdfMatrix"/> by another by prepending the specified <see cref="PdfMatrix"/> object.
		/// </summary>
		/// <param name="matrix">Represents the <see cref="PdfMatrix"/> to multiply this <see cref="PdfMatrix"/> by.</param>
		public void Multiply(PdfMatrix matrix)
		{
			Multiply(matrix, false);
		}

		/// <summary>
		/// Multiplies this <see cref="PdfMatrix"/> by another by appending the specified <see cref="PdfMatrix"/> object.
		/// </summary>
		/// <param name="matrix">Represents the <see cref="PdfMatrix"/> to multiply this <see cref="PdfMatrix"/> by.</param>
		/// <param name="append">Represents a value indicating whether the matrix should be appended.</param>
		public void Multiply(PdfMatrix matrix, bool append)
		{
			MultiplyHelper(matrix.m_m11, matrix.m_m12, matrix.m_m21, matrix.m_m22, matrix.m_offsetX, matrix.m_offsetY, append);
		}

		/// <summary>
		/// Updates this <see cref="PdfMatrix"/> by the translation distances.
		/// </summary>
		/// <param name="tx">Distance to translate along the x-axis.</param>
		/// <param name="ty">Distance to translate along the y-axis.</param>
		public void Translate(double tx, double ty)
		{
			// Translate, Rotate and Scale all prepend, so the new operation acts in this matrix's
			// local coordinates before the existing transform.
			MultiplyHelper(1.0, 0.0, 0.0, 1.0, tx, ty, false);
		}

		/// <summary>
		/// Updates this <see cref="PdfMatrix"/> by the rotation angle.
		/// </summary>
		/// <param name="angle">The angel to rotate by.</param>
		public void Rotate(double angle)
		{
			// The angle is in degrees; for example, 90 gives cos close to 0 and sin = 1, which
			// maps (1,0) to (0,1).
			var cos = Math.Cos(Math.PI * angle / 180.0);
			var sin = Math.Sin(Math.PI * angle / 180.0);

			MultiplyHelper(cos, sin, -sin, cos, 0.0, 0.0, false);
		}

		/// <summary>
		/// Updates this <see cref="PdfMatrix"/> by the scaling values.
		/// </summary>
		/// <param name="sx">Horizontal scale value.</param>
		/// <param name="sy">Vertical scale value.</param>
		public void Scale(double sx, double sy)
		{
			MultiplyHelper(sx, 0.0, 0.0, sy, 0.0, 0.0, false);
		}

		/// <summary>
		/// Applies a translation and rotation to the coordinates in an array of points.
		/// </summary>
		/// <param name="points">An array of pairs of floating-point representing the points to transform.</param>
		public void TransformPoints(PdfPoint[] points)
		{
			for (var i = 0; i < points.Length; i++)
			{
				// Each PdfPoint in the array is modified in place, so callers holding the same
				// objects see the new coordinates.
				TransformPointInPlace(points[i]);
			}
		}

		/// <summary>
		/// Applies a translation and rotation to the coordinates in an array of points.
		/// </summary>
		/// <param name="points">An array of pairs of floating-point representing the points to transform.</param>
		public void TransformPoints(double[] points)
		{
			TransformPoints(points, 0, points.Length);
		}

		/// <summary>
		/// Applies a translation and rotation to the coordinates in an array of points.
		/// </summary>
		/// <param name="points">An array of pairs of floating-point representing the points to transform.</param>
		/// <param name="offset">Represents the zero-based index — in <paramref name="points"/> — of the first point to transform.</param>
		/// <param name="count">Represents the number of values to transform in <paramref name="points"/>.</param>
		public void TransformPoints(double[] points, int offset, int count)
		{
			// The count is in doubles, not points, and the loop stops at offset + count - 1 so an
			// odd trailing value is left untouched; for example, offset 0 and count 5 transform
			// indices 0 to 3.
			for (var i = offset; i < offset + count - 1; i += 2)
			{
				var ax = m_m11 * points[i] + m_m21 * points[i + 1] + m_offsetX;
				var ay = m_m12 * points[i] + m_m22 * points[i + 1] + m_offsetY;

				points[i] = ax;
				points[i + 1] = ay;
			}
		}

		/// <summary>
		/// Applies the linear transformation specified by this <see cref="PdfMatrix"/> to an array of points.
		/// </summary>
		/// <param name="points">An array of <see cref="PdfPoint"/> representing the points to transform.</param>
		/// <remarks>
		/// The offset values (x and y translation) are not applied by this method.
		/// Use the <see cref="TransformPoints(PdfPoint[])"/> method to apply both
		/// the linear transformation and the translation.
		/// </remarks>
		public void TransformVectors(PdfPoint[] points)
		{
			for (int index = 0; index < points.Length; index++)
			{
				// Unlike TransformPoints, this replaces each array slot with a new PdfPoint and
				// leaves the original objects unchanged.
				points[index] = TransformVector(points[index]);
			}
		}

		/// <summary>
		/// Applies a translation and rotation to the specified point.
		/// </summary>
		/// <param name="x">Represents the X coordinate of the point to transform.</param>
		/// <param name="y">Represents the Y coordinate of the point to transform.</param>
		/// <returns>Returns a <see cref="PdfPoint"/> containing the coordinates of the transformed point.</returns>
		public PdfPoint TransformPoint(double x, double y)
		{
			var point = new PdfPoint(x, y);
			TransformPointInPlace(point);

			return point;
		}

		/// <summary>
		/// Applies a translation and rotation to the specified point.
		/// </summary>
		/// <param name="x">Represents the X coordinate of the point to transform.</param>
		/// <param name="y">Represents the Y coordinate of the point to transform.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void TransformPoint(ref double x, ref double y)
		{
			var a = m_m11 * x + m_m21 * y + m_offsetX;
			var b = m_m12 * x + m_m22 * y + m_offsetY;

			x = a;
			y = b;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void TransformPoint(double inX, double inY, out double outX, out double outY)
		{
			outX = m_m11 * inX + m_m21 * inY + m_offsetX;
			outY = m_m12 * inX + m_m22 * inY + m_offsetY;
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="PdfMatrix"/> represents a scaling transform without noticeable rotation or skew.
		/// </summary>
		/// <returns><b>true</b> if this <see cref="PdfMatrix"/> represents a scaling transform; otherwise, <b>false</b></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsScaled()
		{
			// The ratio 1000 allows an off-diagonal term of up to a thousandth of the diagonal,
			// which is about 0.06 degrees of rotation.
			return Math.Abs(M12 * 1000.0) < Math.Abs(M11) && Math.Abs(M21 * 1000.0) < Math.Abs(M22);
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="PdfMatrix" />
		/// represents a 90 degrees rotation transform.
		/// </summary>
		/// <returns><b>true</b> if this <see cref="PdfMatrix"/> represents a 90 degrees rotation transform; otherwise, <b>false</b></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Is90Rotated()
		{
			// This is the mirror test of IsScaled with the diagonal and off-diagonal roles
			// swapped; it is true for both +90 and -90 degrees.
			return Math.Abs(M11 * 1000.0) < Math.Abs(M12) && Math.Abs(M22 * 1000.0) < Math.Abs(M21);
		}

		/// <summary>
		/// Applies a translation and rotation to the specified point.
		/// </summary>
		/// <param name="point">Represents the point to transform.</param>
		/// <returns>Returns a <see cref="PdfPoint"/> containing the coordinates of the transformed point.</returns>
		public PdfPoint TransformPoint(PdfPoint point)
		{
			return TransformPoint(point.m_x, point.m_y);
		}

		/// <summary>
		/// Applies only the scale and rotate components of this <see cref="PdfMatrix"/> to the specified coordinates.
		/// </summary>
		/// <param name="x">Represents the X coordinate of the point being transformed.</param>
		/// <param name="y">Represents the Y coordinate of the point being transformed.</param>
		/// <param name="outX">Returns the new X coordinate.</param>
		/// <param name="outY">Returns the new Y coordinate.</param>
		public void TransformVector(double x, double y, out double outX, out double outY)
		{
			outX = (m_m11 * x) + (m_m21 * y);
			outY = (m_m12 * x) + (m_m22 * y);
		}

		/// <summary>
		/// Applies only the scale and rotate components of this <see cref="PdfMatrix"/> to the specified coordinates.
		/// </summary>
		/// <param name="x">Represents the X coordinate of the point being transformed.</param>
		/// <param name="y">Represents the Y coordinate of the point being transformed.</param>
		/// <returns>Returns a <see cref="PdfPoint"/> containing the new coordinates.</returns>
		public PdfPoint TransformVector(double x, double y)
		{
			double newX, newY;
			TransformVector(x, y, out newX, out newY);

			return new PdfPoint(newX, newY);
		}

		/// <summary>
		/// Applies only the scale and rotate components of this <see cref="PdfMatrix"/> to the specified point.
		/// </summary>
		/// <param name="point">Represents the point being transformed.</param>
		/// <returns>Returns a <see cref="PdfPoint"/> containing the new coordinates.</returns>
		public PdfPoint TransformVector(PdfPoint point)
		{
			return TransformVector(point.X, point.Y);
		}

		/// <summary>
		/// Applies the inverse transform to the point.
		/// </summary>
		/// <param name="point">Represents the point being transformed.</param>
		/// <returns>Returns the inverse transformed point.</returns>
		public PdfPoint InverseTransformPoint(PdfPoint point)
		{
			return InverseTransformPoint(point.X, point.Y);
		}

		/// <summary>
		/// Applies the inverse transform to the <see cref="PdfPoint"/>.
		/// </summary>
		/// <param name="x">Represents the X coordinate of the point being transformed.</param>
		/// <param name="y">Represents the Y coordinate of the point being transformed.</param>
		/// <returns>Returns the inverse transformed point.</returns>
		public PdfPoint InverseTransformPoint(double x, double y)
		{
			var point = new PdfPoint();

			// Cramer's rule for x; the denominator is the determinant, so a singular matrix gives
			// infinity or NaN.
			point.X = (m_m22 * (x - m_offsetX) - (m_m21 * (y - m_offsetY))) / ((m_m22 * m_m11) - (m_m21 * m_m12));

			// Y is recovered by back-substitution through whichever equation has a non-zero
			// divisor; if both m21 and m22 are zero the result is NaN or infinity.
			if (m_m21 != 0.0)
			{
				point.Y = (x - m_offsetX - (m_m11 * point.X)) / m_m21;
			}
			else
			{
				point.Y = (y - m_offsetY - (m_m12 * point.X)) / m_m22;
			}

			return point;
		}

		/// <summary>
		/// Applies the inverse transform to the points.
		/// </summary>
		/// <param name="points">Represents the points being transformed.</param>
		public void InverseTransformPoints(PdfPoint[] points)
		{
			for (var i = 0; i < points.Length; i++)
			{
				points[i] = InverseTransformPoint(points[i]);
			}
		}

		/// <summary>
		/// Creates a <see cref="PdfMatrix"/> that translates coordinates along the x-axis and y-axis.
		/// </summary>
		/// <param name="tx">Represents the offset along the x-axis.</param>
		/// <param name="ty">Represents the offset along the y-axis.</param>
		/// <returns>Returns a <see cref="PdfMatrix"/> that transforms coordinates along the x-axis and y-axis.</returns>
		public static PdfMatrix TranslatedMatrix(double tx, double ty)
		{
			return new PdfMatrix(1.0, 0.0, 0.0, 1.0, tx, ty);
		}

		/// <summary>
		/// Creates a <see cref="PdfMatrix"/> that rotates coordinates in the specified angle.
		/// </summary>
		/// <param name="angle">Represents the angle of rotation.</param>
		/// <returns>Returns a <see cref="PdfMatrix"/> that rotates coordinates in the specified angle.</returns>
		public static PdfMatrix RotatedMatrix(double angle)
		{
			var cosine = Math.Cos(Math.PI * angle / 180.0);
			var sine = Math.Sin(Math.PI * angle / 180.0);

			return new PdfMatrix(cosine, sine, -sine, cosine, 0.0, 0.0);
		}

		/// <summary>
		/// Creates a <see cref="PdfMatrix"/> that scales coordinates using the specified scale factors.
		/// </summary>
		/// <param name="sx">Represents the value by which to scale coordinates along the x-axis.</param>
		/// <param name="sy">Represents the value by which to scale coordinates along the y-axis.</param>
		/// <returns>Returns a <see cref="PdfMatrix"/> that scales coordinates using the specified scale factors.</returns>
		public static PdfMatrix ScaledMatrix(double sx, double sy)
		{
			return new PdfMatrix(sx, 0.0, 0.0, sy, 0.0, 0.0);
		}

		/// <summary>
		/// Applies a translation and rotation to the coordinates in an array of rectangle.
		/// </summary>
		/// <param name="x1">Represents the X coordinate of upper left corner of the rectangle to transform.</param>
		/// <param name="y1">Represents the Y coordinate of upper left corner of the rectangle to transform.</param>
		/// <param name="x2">Represents the X coordinate of lower right corner of the rectangle to transform.</param>
		/// <param name="y2">Represents the Y coordinate of lower right corner of the rectangle to transform.</param>
		/// <returns>Returns an array containing the coordinates of the transformed rectangle.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] TransformRectangle(double x1, double y1, double x2, double y2)
		{
			var rect = new double[4] { x1, y1, x2, y2 };

			// A rectangle with x1 > x2 is returned unchanged, without being transformed.
			if (x1 > x2)
			{
				return rect;
			}

			double outDoubleX;
			double outDoubleY;
			TransformPoint(x1, y1, out outDoubleX, out outDoubleY);

			double x1Out1 = outDoubleX;
			double y1Out1 = outDoubleY;

			TransformPoint(x1, y2, out outDoubleX, out outDoubleY);
			double x1Out2 = outDoubleX;
			double y1Out2 = outDoubleY;

			TransformPoint(x2, y2, out outDoubleX, out outDoubleY);
			double x1Out3 = outDoubleX;
			double y1Out3 = outDoubleY;

			TransformPoint(x2, y1, out outDoubleX, out outDoubleY);
			double x1Out4 = outDoubleX;
			double y1Out4 = outDoubleY;

			// All four corners are transformed because a rotation can move any corner to the
			// extreme; the result is the axis-aligned bounding box as [minX, minY, maxX, maxY].
			rect[0] = Math.Min(Math.Min(x1Out1, x1Out2), Math.Min(x1Out3, x1Out4));
			rect[1] = Math.Min(Math.Min(y1Out1, y1Out2), Math.Min(y1Out3, y1Out4));
			rect[2] = Math.Max(Math.Max(x1Out1, x1Out2), Math.Max(x1Out3, x1Out4));
			rect[3] = Math.Max(Math.Max(y1Out1, y1Out2), Math.Max(y1Out3, y1Out4));

			return rect;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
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
				// A null source resets this matrix to the identity.
				m_m11 = 1.0;
				m_m12 = 0.0;
				m_m21 = 0.0;
				m_m22 = 1.0;
				m_offsetX = 0.0;
				m_offsetY = 0.0;
			}
		}

		internal double GetRotationFactor()
		{
			// The angle is in radians and measured from the transformed x axis, in the range -pi
			// to pi.
			return Math.Atan2(m_m12, m_m11);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void GetScaleFactor(out double scaleX, out double scaleY)
		{
			double originX, originY, axisX, axisY;
			TransformVector(1, 0, out originX, out originY);
			scaleX = Math.Sqrt(originX * originX + originY * originY);

			// Values within 1e-7 of 1 snap to exactly 1 so callers can test for no scaling with
			// ==.
			if (Math.Abs(1 - scaleX) < 0.0000001)
			{
				scaleX = 1.0;
			}

			TransformVector(0, 1, out axisX, out axisY);
			scaleY = Math.Sqrt(axisX * axisX + axisY * axisY);
			if (Math.Abs(1 - scaleY) < 0.0000001)
			{
				scaleY = 1.0;
			}
		}

		internal void TransformPointInPlace(PdfPoint point)
		{
			var x = m_m11 * point.m_x + m_m21 * point.m_y + m_offsetX;
			var y = m_m12 * point.m_x + m_m22 * point.m_y + m_offsetY;

			point.m_x = x;
			point.m_y = y;
		}
	}
}
