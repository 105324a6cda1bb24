using MivaFen.Core;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the 'cm' operator. This operator modifies 
	/// the current transformation matrix by concatenating the 
	/// specified matrix.
	/// </summary>
	public class PdfConcatenateMatrixOperator : PdfContentStreamOperator
	{
		#region private fields

		/// <summary>
		/// These six values are the a b c d e f operands of "cm". The third column of the 3x3
		/// matrix is fixed at 0 0 1 and is never written.
		/// </summary>
		private double m11;
		private double m12;
		private double m21;
		private double m22;
		private double dx;
		private double dy;

		#endregion

		/// <summary>
		/// Creates an instance of PdfConcatenateMatrixOperator class.
		/// </summary>
		public PdfConcatenateMatrixOperator()
			: base(PdfContentStreamOperatorType.ConcatenateMatrix)
		{
		}


		/// <summary>
		/// Creates an instance of PdfConcatenateMatrixOperator class.
		/// </summary>
		/// <param name="m11">The m11 component of a 3x3 matrix.</param>
		/// <param name="m12">The m12 component of a 3x3 matrix.</param>
		/// <param name="m21">The m21 component of a 3x3 matrix.</param>
		/// <param name="m22">The m22 component of a 3x3 matrix.</param>
		/// <param name="dx">The dx component of a 3x3 matrix.</param>
		/// <param name="dy">The dy component of a 3x3 matrix.</param>
		public PdfConcatenateMatrixOperator(double m11,
											double m12,
											double m21,
											double m22,
											double dx,
											double dy)
			: base(PdfContentStreamOperatorType.ConcatenateMatrix)
		{
			this.m11 = m11;
			this.m12 = m12;
			this.m21 = m21;
			this.m22 = m22;
			this.dx = dx;
			this.dy = dy;
		}


		/// <summary>
		/// Gets or sets the m11 component of a 3x3 matrix.
		/// </summary>
		public double M11
		{
			get { return m11; }
			set { m11 = value; }
		}

		/// <summary>
		/// Gets or sets the m12 component of a 3x3 matrix.
		/// </summary>
		public double M12
		{
			get { return m12; }
			set { m12 = value; }
		}

		/// <summary>
		/// Gets or sets the m21 component of a 3x3 matrix.
		/// </summary>
		public double M21
		{
			get { return m21; }
			set { m21 = value; }
		}

		/// <summary>
		/// Gets or sets the m22 component of a 3x3 matrix.
		/// </summary>
		public double M22
		{
			get { return m22; }
			set { m22 = value; }
		}

		/// <summary>
		/// Gets or sets the dx component of a 3x3 matrix.
		/// </summary>
		public double DX
		{
			get { return dx; }
			set { dx = value; }
		}

		/// <summary>
		/// Gets or sets the dy component of a 3x3 matrix.
		/// </summary>
		public double DY
		{
			get { return dy; }
			set { dy = value; }
		}

		/// <summary>
		/// Emits "m11 m12 m21 m22 dx dy cm". For example, 1 0 0 1 50 100 shifts later drawing by 50
		/// across and 100 up.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			ContentStreamWriter.WriteNumbers(output, new double[] { m11, m12, m21, m22, dx, dy });
			base.Write(output);
		}
	}
}
