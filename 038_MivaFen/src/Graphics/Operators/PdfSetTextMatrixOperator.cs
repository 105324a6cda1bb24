namespace MivaFen.Graphics.Operators
{
	using System.IO;

	/// <summary>
	/// Tm
	/// </summary>
	public class PdfSetTextMatrixOperator : PdfContentStreamOperator
	{
		private double _m11;
		private double _m12;
		private double _m21;
		private double _m22;
		private double _dx;
		private double _dy;

		/// <summary>
		/// Default instance of the PdfSetTextMatrixOperator class.
		/// </summary>
		public PdfSetTextMatrixOperator() : base(PdfContentStreamOperatorType.SetTextMatrix)
		{
		}

		/// <summary>
		/// Instance of the PdfSetTextMatrixOperator class.
		/// </summary>
		/// <param name="m11">Text line matrix (a).</param>
		/// <param name="m12">Text line matrix (b).</param>
		/// <param name="m21">Text line matrix (c).</param>
		/// <param name="m22">Text line matrix (d).</param>
		/// <param name="dx">Text line matrix (e).</param>
		/// <param name="dy">Text line matrix (f).</param>
		public PdfSetTextMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy) : base(PdfContentStreamOperatorType.SetTextMatrix)
		{
			// Plain assignments, so any matrix is kept as given, including a singular one.
			_m11 = m11;
			_m12 = m12;
			_m21 = m21;
			_m22 = m22;
			_dx = dx;
			_dy = dy;
		}

		/// <summary>
		/// Text line matrix (a).
		/// </summary>
		public double M11
		{
			get
			{
				return _m11;
			}
			set
			{
				_m11 = value;
			}
		}

		/// <summary>
		/// Text line matrix (b).
		/// </summary>
		public double M12
		{
			get
			{
				return _m12;
			}
			set
			{
				_m12 = value;
			}
		}

		/// <summary>
		/// Text line matrix (c).
		/// </summary>
		public double M21
		{
			get
			{
				return _m21;
			}
			set
			{
				_m21 = value;
			}
		}

		/// <summary>
		/// Text line matrix (d).
		/// </summary>
		public double M22
		{
			get
			{
				return _m22;
			}
			set
			{
				_m22 = value;
			}
		}

		/// <summary>
		/// Text line matrix (e).
		/// </summary>
		public double DX
		{
			get
			{
				return _dx;
			}
			set
			{
				_dx = value;
			}
		}

		/// <summary>
		/// Text line matrix (f).
		/// </summary>
		public double DY
		{
			get
			{
				return _dy;
			}
			set
			{
				_dy = value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// Writes the six operands in the order a, b, c, d, e, f, then the operator.
			Helper.WriteNumbers(stream, _m11, _m12, _m21, _m22, _dx, _dy);
			base.WriteContent(stream);
		}
	}
}
