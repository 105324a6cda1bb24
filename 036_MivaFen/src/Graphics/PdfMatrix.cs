/*
 * Represents a mutable 2D affine transform with six coefficients in row-vector form: x' = m11·x +
 * m21·y + tx and y' = m12·x + m22·y + ty. Translate, Rotate, Scale and Multiply(m, false) prepend,
 * so the new transform acts on points before the existing one; Multiply(m, true) applies it
 * afterwards. Every operation changes the instance in place, so holders of the same reference see
 * the change; the copy constructor and UpdateFrom give independent values. The read-only
 * properties derive scale, rotation angle and axis alignment from the coefficients.
 */
using System;
using System.ComponentModel;
namespace MivaFen.Graphics
{
	public class PdfMatrix
	{
		private double m11;

		private double m12;

		private double m21;

		private double m22;

		private double tx;

		private double ty;

		public PdfMatrix()
		{
			m11 = 1.0;
			m12 = 0.0;
			m21 = 0.0;
			m22 = 1.0;
			tx = 0.0;
			ty = 0.0;
		}

		public PdfMatrix(double m11, double m12, double m21, double m22, double tx, double ty)
		{
			this.m11 = m11;
			this.m12 = m12;
			this.m21 = m21;
			this.m22 = m22;
			this.tx = tx;
			this.ty = ty;
		}

		/// <summary>
		/// Reads the first six entries in the order m11, m12, m21, m22, tx, ty. A shorter array
		/// throws IndexOutOfRangeException, and any extra entries are ignored.
		/// </summary>
		internal PdfMatrix(double[] values)
		{
			m11 = values[0];
			m12 = values[1];
			m21 = values[2];
			m22 = values[3];
			tx = values[4];
			ty = values[5];
		}

		/// <summary>
		/// A null argument leaves the identity set by the chained constructor.
		/// </summary>
		public PdfMatrix(PdfMatrix matrix)
			: this()
		{
			if (matrix != null)
			{
				m11 = matrix.M11;
				m12 = matrix.M12;
				m21 = matrix.M21;
				m22 = matrix.M22;
				tx = matrix.TX;
				ty = matrix.TY;
			}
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

		public double TX
		{
			get
			{
				return tx;
			}
			set
			{
				tx = value;
			}
		}

		public double TY
		{
			get
			{
				return ty;
			}
			set
			{
				ty = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double XScale
		{
			get
			{
				// Returns the length of the first row, which is the image of a unit x vector. The
				// axis-aligned branches skip the square root and return the absolute value; for
				// example, m11 = 3 and m12 = 4 give 5.
				if (m12 == 0.0)
				{
					if (!(m11 > 0.0))
					{
						return -m11;
					}
					return m11;
				}
				if (m11 == 0.0)
				{
					if (!(m12 > 0.0))
					{
						return -m12;
					}
					return m12;
				}
				return Math.Sqrt(m11 * m11 + m12 * m12);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double YScale
		{
			get
			{
				// Computes the same measure as XScale for the second row, m21 and m22.
				if (m21 == 0.0)
				{
					if (!(m22 > 0.0))
					{
						return -m22;
					}
					return m22;
				}
				if (m22 == 0.0)
				{
					if (!(m21 > 0.0))
					{
						return -m21;
					}
					return m21;
				}
				return Math.Sqrt(m21 * m21 + m22 * m22);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Expansion
		{
			get
			{
				// Returns the square root of the absolute determinant; for example, Scale(2, 8)
				// applied to identity gives sqrt(16) = 4.
				return Math.Sqrt(Math.Abs(m11 * m22 - m12 * m21));
			}
		}

		internal bool GenerateToolbar
		{
			get
			{
				// True when both off-diagonal terms are below about 2.2e-16, or else when both
				// diagonal terms are, so that axes map onto axes with or without a quarter turn.
				// The tolerance is absolute, not relative to the size of the coefficients.
				if (!(Math.Abs(m12) < 2.220446049250313E-16) || !(Math.Abs(m21) < 2.220446049250313E-16))
				{
					if (Math.Abs(m11) < 2.220446049250313E-16)
					{
						return Math.Abs(m22) < 2.220446049250313E-16;
					}
					return false;
				}
				return true;
			}
		}

		internal bool FindTemplate
		{
			get
			{
				// Compares exactly against the identity, with no tolerance.
				if (m11 == 1.0 && m12 == 0.0 && m21 == 0.0 && m22 == 1.0 && tx == 0.0)
				{
					return ty == 0.0;
				}
				return false;
			}
		}

		public void Invert()
		{
			// Uses the reciprocal of the determinant. For a singular matrix, double arithmetic
			// makes this infinite, which yields infinite or NaN entries instead of an exception.
			double num = 1.0 / (m11 * m22 - m12 * m21);
			double num2 = m22 * num;
			double num3 = -m12 * num;
			double num4 = -m21 * num;
			double num5 = m11 * num;
			// The new translation is the old translation negated and passed through the inverted
			// linear part.
			double num6 = -tx * num2 - ty * num4;
			double num7 = -tx * num3 - ty * num5;
			m11 = num2;
			m12 = num3;
			m21 = num4;
			m22 = num5;
			tx = num6;
			ty = num7;
		}

		/// <summary>
		/// Combines the given matrix with this one in place. With append false the result is given
		/// × this, so the given transform acts on points first; with append true it is this ×
		/// given. All six products are computed from the old values before any field is written.
		/// </summary>
		private void MultiplyCore(double m11, double m12, double m21, double m22, double tx, double ty, bool append)
		{
			double num;
			double num2;
			double num3;
			double num4;
			double num5;
			double num6;
			if (!append)
			{
				// Example: with this = translate(5, 0) and given = scale(2, 2), the result has m11
				// = 2 and tx = 5, so (1, 0) becomes (7, 0): it is scaled first, then moved.
				num = this.m11 * m11 + this.m21 * m12;
				num2 = this.m12 * m11 + this.m22 * m12;
				num3 = this.m11 * tx + this.m21 * ty + this.tx;
				num4 = this.m11 * m21 + this.m21 * m22;
				num5 = this.m12 * m21 + this.m22 * m22;
				num6 = this.m12 * tx + this.m22 * ty + this.ty;
			}
			else
			{
				num = this.m11 * m11 + this.m12 * m21;
				num2 = this.m11 * m12 + this.m12 * m22;
				num4 = this.m21 * m11 + this.m22 * m21;
				num5 = this.m21 * m12 + this.m22 * m22;
				num3 = this.tx * m11 + this.ty * m21 + tx;
				num6 = this.tx * m12 + this.ty * m22 + ty;
			}
			this.m11 = num;
			this.m12 = num2;
			this.m21 = num4;
			this.m22 = num5;
			this.tx = num3;
			this.ty = num6;
		}

		public void Multiply(PdfMatrix matrix)
		{
			Multiply(matrix, false);
		}

		public void Multiply(PdfMatrix matrix, bool append)
		{
			MultiplyCore(matrix.m11, matrix.m12, matrix.m21, matrix.m22, matrix.tx, matrix.ty, append);
		}

		public void Translate(double tx, double ty)
		{
			// Because the translation is prepended, the offset is measured in the matrix's input
			// space, before the existing transform.
			MultiplyCore(1.0, 0.0, 0.0, 1.0, tx, ty, false);
		}

		public void Rotate(double angle)
		{
			// The angle is in degrees; in row-vector form, 90 maps (1, 0) to (0, 1).
			double num = Math.Cos(System.Math.PI * angle / 180.0);
			double num2 = Math.Sin(System.Math.PI * angle / 180.0);
			MultiplyCore(num, num2, -num2, num, 0.0, 0.0, false);
		}

		public void Scale(double sx, double sy)
		{
			MultiplyCore(sx, 0.0, 0.0, sy, 0.0, 0.0, false);
		}

		public void TransformPoints(PdfPoint[] points)
		{
			// Points are changed in place through ReduceGroup, whereas TransformVectors stores new
			// PdfPoint objects in the array.
			for (int i = 0; i < points.Length; i++)
			{
				ReduceGroup(points[i]);
			}
		}

		public void TransformPoints(double[] points)
		{
			TransformPoints(points, 0, points.Length);
		}

		public void TransformPoints(double[] points, int offset, int count)
		{
			// Values are read as x, y pairs starting at offset. The bound offset + count - 1
			// leaves a trailing odd element unchanged; for example, count 5 transforms two pairs.
			for (int i = offset; i < offset + count - 1; i += 2)
			{
				double num = m11 * points[i] + m21 * points[i + 1] + tx;
				double num2 = m12 * points[i] + m22 * points[i + 1] + ty;
				points[i] = num;
				points[i + 1] = num2;
			}
		}

		public void TransformVectors(PdfPoint[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = TransformVector(points[i]);
			}
		}

		public PdfPoint TransformPoint(double x, double y)
		{
			PdfPoint pdfPoint = new PdfPoint(x, y);
			ReduceGroup(pdfPoint);
			return pdfPoint;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void TransformPoint(ref double x, ref double y)
		{
			double num = m11 * x + m21 * y + tx;
			double num2 = m12 * x + m22 * y + ty;
			x = num;
			y = num2;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void TransformPoint(double inX, double inY, out double outX, out double outY)
		{
			outX = m11 * inX + m21 * inY + tx;
			outY = m12 * inX + m22 * inY + ty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsScaled()
		{
			// True when each off-diagonal term is smaller than a thousandth of its diagonal term;
			// a zero diagonal term gives false.
			if (System.Math.Abs(M12 * 1000.0) < System.Math.Abs(M11))
			{
				return System.Math.Abs(M21 * 1000.0) < System.Math.Abs(M22);
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Is90Rotated()
		{
			// The mirror test: true when each diagonal term is smaller than a thousandth of its
			// off-diagonal term.
			if (System.Math.Abs(M11 * 1000.0) < System.Math.Abs(M12))
			{
				return System.Math.Abs(M22 * 1000.0) < System.Math.Abs(M21);
			}
			return false;
		}

		public PdfPoint TransformPoint(PdfPoint point)
		{
			// Reads the point's lastFont and lastPath fields as x and y.
			return TransformPoint(point.lastFont, point.lastPath);
		}

		public void TransformVector(double x, double y, out double outX, out double outY)
		{
			// Vectors ignore tx and ty, so only the linear part is applied.
			outX = m11 * x + m21 * y;
			outY = m12 * x + m22 * y;
		}

		public PdfPoint TransformVector(double x, double y)
		{
			double outX;
			double outY;
			TransformVector(x, y, out outX, out outY);
			return new PdfPoint(outX, outY);
		}

		public PdfPoint TransformVector(PdfPoint point)
		{
			return TransformVector(point.X, point.Y);
		}

		public PdfPoint InverseTransformPoint(PdfPoint point)
		{
			return InverseTransformPoint(point.X, point.Y);
		}

		public PdfPoint InverseTransformPoint(double x, double y)
		{
			PdfPoint result = new PdfPoint();
			// Solves the forward equations for x by Cramer's rule; a zero determinant divides by
			// zero.
			result.X = (m22 * (x - tx) - m21 * (y - ty)) / (m22 * m11 - m21 * m12);
			// y is then taken from whichever forward equation has a usable coefficient: the x
			// equation when m21 is nonzero, otherwise the y equation through m22.
			if (m21 != 0.0)
			{
				result.Y = (x - tx - m11 * result.X) / m21;
			}
			else
			{
				result.Y = (y - ty - m12 * result.X) / m22;
			}
			return result;
		}

		public void InverseTransformPoints(PdfPoint[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = InverseTransformPoint(points[i]);
			}
		}

		public static PdfMatrix TranslatedMatrix(double tx, double ty)
		{
			return new PdfMatrix(1.0, 0.0, 0.0, 1.0, tx, ty);
		}

		public static PdfMatrix RotatedMatrix(double angle)
		{
			double num = Math.Cos(System.Math.PI * angle / 180.0);
			double num2 = Math.Sin(System.Math.PI * angle / 180.0);
			return new PdfMatrix(num, num2, -num2, num, 0.0, 0.0);
		}

		public static PdfMatrix ScaledMatrix(double sx, double sy)
		{
			return new PdfMatrix(sx, 0.0, 0.0, sy, 0.0, 0.0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] TransformRectangle(double x1, double y1, double x2, double y2)
		{
			double[] array = new double[4] { x1, y1, x2, y2 };
			// When x1 > x2, the four inputs are returned untransformed.
			if (x1 > x2)
			{
				return array;
			}
			double outX;
			double outY;
			TransformPoint(x1, y1, out outX, out outY);
			double outX2;
			double outY2;
			TransformPoint(x1, y2, out outX2, out outY2);
			double outX3;
			double outY3;
			TransformPoint(x2, y2, out outX3, out outY3);
			double outX4;
			double outY4;
			TransformPoint(x2, y1, out outX4, out outY4);
			// Builds the bounding box of the four transformed corners as min x, min y, max x, max
			// y; for example, a 90° rotation of (0, 0, 2, 1) gives (-1, 0, 0, 2).
			array[0] = System.Math.Min(System.Math.Min(outX, outX2), System.Math.Min(outX3, outX4));
			array[1] = System.Math.Min(System.Math.Min(outY, outY2), System.Math.Min(outY3, outY4));
			array[2] = System.Math.Max(System.Math.Max(outX, outX2), System.Math.Max(outX3, outX4));
			array[3] = System.Math.Max(System.Math.Max(outY, outY2), System.Math.Max(outY3, outY4));
			return array;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateFrom(PdfMatrix src)
		{
			if (src != null)
			{
				m11 = src.m11;
				m12 = src.m12;
				m21 = src.m21;
				m22 = src.m22;
				tx = src.tx;
				ty = src.ty;
				return;
			}
			// A null source resets the matrix to identity.
			m11 = 1.0;
			m12 = 0.0;
			m21 = 0.0;
			m22 = 1.0;
			tx = 0.0;
			ty = 0.0;
		}

		internal double FindComponent()
		{
			// Returns the angle of the transformed x axis in radians, in the range -π to π.
			return System.Math.Atan2(m12, m11);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void GetScaleFactor(out double scaleX, out double scaleY)
		{
			double outX;
			double outY;
			TransformVector(1.0, 0.0, out outX, out outY);
			scaleX = System.Math.Sqrt(outX * outX + outY * outY);
			// Results within 1e-7 of 1 are set to exactly 1 to absorb rounding.
			if (System.Math.Abs(1.0 - scaleX) < 1E-07)
			{
				scaleX = 1.0;
			}
			double outX2;
			double outY2;
			TransformVector(0.0, 1.0, out outX2, out outY2);
			scaleY = System.Math.Sqrt(outX2 * outX2 + outY2 * outY2);
			if (System.Math.Abs(1.0 - scaleY) < 1E-07)
			{
				scaleY = 1.0;
			}
		}

		internal void ReduceGroup(PdfPoint point)
		{
			// Transforms the point in place, using its lastFont and lastPath fields as x and y.
			double num = m11 * point.lastFont + m21 * point.lastPath + tx;
			double num2 = m12 * point.lastFont + m22 * point.lastPath + ty;
			point.lastFont = num;
			point.lastPath = num2;
		}
	}
}
