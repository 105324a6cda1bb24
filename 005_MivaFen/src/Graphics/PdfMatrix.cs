/*
 * Represents a 2D affine transform as six doubles in the row-vector form used by PDF, where a
 * point maps to x' = m11*x + m21*y + tx and y' = m12*x + m22*y + ty. Translate, Rotate, Scale and
 * the one-argument Multiply all call Concatenate in prepend mode, so each new step acts on points
 * before the transforms already held. The Transform* methods only read the six values, while
 * Invert, Multiply and UpdateFrom overwrite them in place, so a matrix shared between callers
 * changes for all of them. Helper properties read scale, rotation and axis alignment back out of
 * the values.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Graphics
{
	public class PdfMatrix
	{
		/// <summary>
		/// BuildPage treats any entry whose magnitude is below this as zero.
		/// </summary>
		private const double MachineEpsilon = 2.220446049250313e-16;

		/// <summary>
		/// m11 to m22 form the linear part and tx, ty the translation; the third column of the 3x3
		/// matrix is taken to be 0, 0, 1.
		/// </summary>
		private double m11;
		private double m12;
		private double m21;
		private double m22;
		private double tx;
		private double ty;

		#region Constructors

		public PdfMatrix()
		{
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			tx = 0;
			ty = 0;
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
		/// Reads the first six entries in this order; a shorter array throws
		/// IndexOutOfRangeException.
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
		/// A null source leaves the identity set by the chained constructor.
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

		#endregion //Constructors

		#region Properties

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

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public double XScale
		{
			get
			{
				// Axis-aligned cases return the absolute value without a square root; otherwise
				// this is the length of the first row, e.g. m11 = 3, m12 = 4 gives 5.
				if (m12 == 0)
				{
					if (m11 > 0)
					{
						return m11;
					}
					return -m11;
				}
				if (m11 == 0)
				{
					if (m12 > 0)
					{
						return m12;
					}
					return -m12;
				}

				return Math.Sqrt(m11 * m11 + m12 * m12);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public double YScale
		{
			get
			{
				// Same as XScale but for the second row (m21, m22), the image of the unit y
				// vector.
				if (m21 == 0)
				{
					if (m22 > 0)
					{
						return m22;
					}
					return -m22;
				}
				if (m22 == 0)
				{
					if (m21 > 0)
					{
						return m21;
					}
					return -m21;
				}

				return Math.Sqrt(m21 * m21 + m22 * m22);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public double Expansion
		{
			get
			{
				// Square root of the absolute determinant, the geometric mean of the two scales;
				// Scale(2, 8) on identity gives sqrt(16) = 4.
				return Math.Sqrt(Math.Abs(m11 * m22 - m12 * m21));
			}
		}

		internal bool BuildPage
		{
			get
			{
				// True when both off-diagonal entries are effectively zero (pure scale, possibly
				// mirrored) or when both diagonal entries are, as after a 90 or 270 degree
				// rotation.
				if (Math.Abs(m12) < MachineEpsilon && Math.Abs(m21) < MachineEpsilon)
				{
					return true;
				}

				return Math.Abs(m11) < MachineEpsilon && Math.Abs(m22) < MachineEpsilon;
			}
		}

		internal bool SplitBookmark
		{
			get
			{
				// Exact identity test; values that differ only by rounding, such as after
				// Rotate(360), return false.
				return (m11 == 1 && m12 == 0 && m21 == 0 && m22 == 1
							&& tx == 0 && ty == 0);
			}
		}

		#endregion

		#region Methods

		public void Invert()
		{
			// A zero determinant makes d infinite, so the entries become infinities or NaN instead
			// of throwing.
			double d = 1 / (this.m11 * this.m22 - this.m12 * this.m21);

			// Results go to locals first because every line here still needs the old fields.
			double m11 = this.m22 * d;
			double m12 = -this.m12 * d;
			double m21 = -this.m21 * d;
			double m22 = this.m11 * d;
			// The old translation is negated and passed through the inverted linear part, so
			// applying the result after the original returns each point to where it started.
			double tx = -this.tx * m11 - this.ty * m21;
			double ty = -this.tx * m12 - this.ty * m22;

			this.m11 = m11;
			this.m12 = m12;
			this.m21 = m21;
			this.m22 = m22;
			this.tx = tx;
			this.ty = ty;
		}

		/// <summary>
		/// append = false computes other × this, so the other transform acts on points first;
		/// append = true computes this × other, so it acts last.
		/// </summary>
		private void Concatenate(double otherM11, double otherM12, double otherM21, double otherM22,
									double otherTX, double otherTY, bool append)
		{
			double m11, m12, m21, m22, tx, ty;

			if (!append)
			{
				// Example: identity after Translate(10, 0) then Scale(2, 2) keeps tx = 10 and sets
				// m11 = 2, so (1, 0) maps to (12, 0): the scale runs before the earlier
				// translation.
				m11 = this.m11 * otherM11 + this.m21 * otherM12;
				m12 = this.m12 * otherM11 + this.m22 * otherM12;
				tx = this.m11 * otherTX + this.m21 * otherTY + this.tx;

				m21 = this.m11 * otherM21 + this.m21 * otherM22;
				m22 = this.m12 * otherM21 + this.m22 * otherM22;
				ty = this.m12 * otherTX + this.m22 * otherTY + this.ty;
			}
			else
			{
				m11 = this.m11 * otherM11 + this.m12 * otherM21;
				m12 = this.m11 * otherM12 + this.m12 * otherM22;
				
				m21 = this.m21 * otherM11 + this.m22 * otherM21;
				m22 = this.m21 * otherM12 + this.m22 * otherM22;

				tx = this.tx * otherM11 + this.ty * otherM21 + otherTX;
				ty = this.tx * otherM12 + this.ty * otherM22 + otherTY;
			}

			// Fields are written only after all six results exist, since each product above reads
			// the original fields.
			this.m11 = m11;
			this.m12 = m12;
			this.m21 = m21;
			this.m22 = m22;
			this.tx = tx;
			this.ty = ty;
		}

		public void Multiply(PdfMatrix matrix)
		{
			Multiply(matrix, false);
		}

		public void Multiply(PdfMatrix matrix, bool append)
		{
			Concatenate(matrix.m11, matrix.m12, matrix.m21,
						matrix.m22, matrix.tx, matrix.ty, append);
		}

		public void Translate(double tx, double ty)
		{
			Concatenate(1, 0, 0, 1, tx, ty, false);
		}

		public void Rotate(double angle)
		{
			// Angle is in degrees; Rotate(90) on identity maps (1, 0) to about (0, 1), with a cos
			// term near 6e-17 rather than exactly 0.
			double cos = Math.Cos(Math.PI * angle / 180);
			double sin = Math.Sin(Math.PI * angle / 180);

			Concatenate(cos, sin, -sin, cos, 0, 0, false);
		}

		public void Scale(double sx, double sy)
		{
			Concatenate(sx, 0, 0, sy, 0, 0, false);
		}

		/// <summary>
		/// Changes each PdfPoint object in place through UpdateOptions, so other references to
		/// those points see the new values.
		/// </summary>
		public void TransformPoints(PdfPoint[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				UpdateOptions(points[i]);
			}
		}

		public void TransformPoints(double[] points)
		{
			TransformPoints(points, 0, points.Length);
		}

		public void TransformPoints(double[] points, int offset, int count)
		{
			// Values are read as x, y pairs from offset; stopping before offset + count - 1 leaves
			// a trailing odd value untouched, e.g. count 5 changes two pairs and skips the fifth
			// value.
			for (int i = offset; i < offset + count - 1; i += 2)
			{
				double x = m11 * points[i] + m21 * points[i + 1] + tx;
				double y = m12 * points[i] + m22 * points[i + 1] + ty;

				points[i] = x;
				points[i + 1] = y;
			}
		}

		/// <summary>
		/// Drops the translation and stores new PdfPoint objects in the array instead of changing
		/// the old ones.
		/// </summary>
		public void TransformVectors(PdfPoint[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = TransformVector(points[i]);
			}
		}

		public PdfPoint TransformPoint(double x, double y)
		{
			PdfPoint result = new PdfPoint(x, y);

			UpdateOptions(result);

			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void TransformPoint(ref double x, ref double y)
		{
			double outX = m11 * x + m21 * y + tx;
			double outY = m12 * x + m22 * y + ty;

			x = outX;
			y = outY;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void TransformPoint(double inX, double inY, out double outX, out double outY)
		{
			outX = m11 * inX + m21 * inY + tx;
			outY = m12 * inX + m22 * inY + ty;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool IsScaled()
		{
			// True when each off-diagonal entry is more than 1000 times smaller than the diagonal
			// entry in its row; a zero diagonal entry makes this false because 0 < 0 fails.
			return (Math.Abs(M12 * 1000) < Math.Abs(M11) && Math.Abs(M21 * 1000) < Math.Abs(M22));
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool Is90Rotated()
		{
			// Mirror of IsScaled: each diagonal entry must be over 1000 times smaller than the
			// off-diagonal entry in its row, as after a 90 or 270 degree rotation.
			return (Math.Abs(M11 * 1000) < Math.Abs(M12) && Math.Abs(M22 * 1000) < Math.Abs(M21));
		}

		public PdfPoint TransformPoint(PdfPoint point)
		{
			return TransformPoint(point.x, point.y);
		}

		public void TransformVector(double x, double y, out double outX, out double outY)
		{
			outX = m11 * x + m21 * y;
			outY = m12 * x + m22 * y;
		}

		public PdfPoint TransformVector(double x, double y)
		{
			double tx = 0, ty = 0;
			TransformVector(x, y, out tx, out ty);

			return new PdfPoint(tx, ty);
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
			PdfPoint temp = new PdfPoint();

			// Solves the two transform equations for X by Cramer's rule; a zero determinant gives
			// infinity or NaN.
			temp.X = (m22 * (x - tx) - m21 * (y - ty))
						/ (m22 * m11 - m21 * m12);

			// Y is back-substituted from the x equation when m21 is nonzero and from the y
			// equation otherwise, so m21 = 0 is never a divisor.
			if (m21 != 0)
			{
				temp.Y = (x - tx - m11 * temp.X) / m21;
			}
			else
			{
				temp.Y = (y - ty - m12 * temp.X) / m22;
			}

			return temp;
		}

		public void InverseTransformPoints(PdfPoint[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = InverseTransformPoint(points[i]);
			}
		}

		#endregion //Methods

		#region static methods
		public static PdfMatrix TranslatedMatrix(double tx, double ty)
		{
			return new PdfMatrix(1, 0, 0, 1, tx, ty);
		}

		public static PdfMatrix RotatedMatrix(double angle)
		{
			double cos = Math.Cos(Math.PI * angle / 180);
			double sin = Math.Sin(Math.PI * angle / 180);

			return new PdfMatrix(cos, sin, -sin, cos, 0, 0);
		}

		public static PdfMatrix ScaledMatrix(double sx, double sy)
		{
			return new PdfMatrix(sx, 0, 0, sy, 0, 0);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public double[] TransformRectangle(double x1, double y1, double x2, double y2)
		{
			// Result holds min x, min y, max x, max y; when x1 > x2 the input comes back
			// unchanged, while y1 > y2 is not checked.
			double[] result = new double[] { x1, y1, x2, y2 };

			if (x1 > x2)
			{
				return result;
			}

			double trX1, trY1, trX2, trY2, trX3, trY3, trX4, trY4;

			// All four corners are mapped because a rotation can move any of them to an extreme;
			// under RotatedMatrix(90), (0, 0, 2, 1) gives corners (0, 0), (-1, 0), (-1, 2), (0, 2)
			// and the box -1, 0, 0, 2.
			TransformPoint(x1, y1, out trX1, out trY1);
			TransformPoint(x1, y2, out trX2, out trY2);
			TransformPoint(x2, y2, out trX3, out trY3);
			TransformPoint(x2, y1, out trX4, out trY4);

			result[0] = Math.Min(Math.Min(trX1, trX2), Math.Min(trX3, trX4));
			result[1] = Math.Min(Math.Min(trY1, trY2), Math.Min(trY3, trY4));

			result[2] = Math.Max(Math.Max(trX1, trX2), Math.Max(trX3, trX4));
			result[3] = Math.Max(Math.Max(trY1, trY2), Math.Max(trY3, trY4));

			return result;
		}

		#endregion //static methods

		#region internal methods
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void UpdateFrom(PdfMatrix src)
		{
			// A null source resets this matrix to identity instead of throwing.
			if (src != null)
			{
				m11 = src.m11;
				m12 = src.m12;
				m21 = src.m21;
				m22 = src.m22;
				tx = src.tx;
				ty = src.ty;
			}
			else
			{
				m11 = 1;
				m12 = 0;
				m21 = 0;
				m22 = 1;
				tx = 0;
				ty = 0;
			}
		}

		internal double BatchBuildTreeNode()
		{
			// Angle in radians of the image of the x axis; after Rotate(30) on identity it returns
			// about π/6.
			return Math.Atan2(m12, m11);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void GetScaleFactor(out double scaleX, out double scaleY)
		{
			double x, y;

			// Each scale is the length of a mapped unit vector; results within 1e-7 of 1 are
			// snapped to exactly 1 so rounding from rotations does not show up as a tiny scale.
			TransformVector(1, 0, out x, out y);
			scaleX = Math.Sqrt(x * x + y * y);
			if (Math.Abs(1 - scaleX) < 0.0000001)
			{
				scaleX = 1;
			}

			TransformVector(0, 1, out x, out y);
			scaleY = Math.Sqrt(x * x + y * y);
			if (Math.Abs(1 - scaleY) < 0.0000001)
			{
				scaleY = 1;
			}
		}

		#endregion //internal methods

		#region Private methods

		/// <summary>
		/// Same arithmetic as TransformPoint(ref x, ref y) but writes into the given point object,
		/// which TransformPoints(PdfPoint[]) and TransformPoint(double, double) rely on.
		/// </summary>
		internal void UpdateOptions(PdfPoint point)
		{
			// Compute modified values.
			double newX = m11 * point.x + m21 * point.y + tx;
			double newY = m12 * point.x + m22 * point.y + ty;

			// Modify original point.
			point.x = newX;
			point.y = newY;
		}
		#endregion //Private methods
	}
}
