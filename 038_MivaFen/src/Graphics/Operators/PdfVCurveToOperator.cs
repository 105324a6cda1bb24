namespace MivaFen.Graphics.Operators
{
	using System.IO;

	/// <summary>
	/// v
	/// </summary>
	public class PdfVCurveToOperator : PdfContentStreamOperator
	{
		private double _x2;
		private double _y2;
		private double _x3;
		private double _y3;

		/// <summary>
		/// Default instance of the PdfVCurveToOperator class.
		/// </summary>
		public PdfVCurveToOperator() : base(PdfContentStreamOperatorType.VCurveTo)
		{
		}

		/// <summary>
		/// Instance of the PdfVCurveToOperator class.
		/// </summary>
		/// <param name="x2">x coordinate of the second control point.</param>
		/// <param name="y2">y coordinate of the second control point.</param>
		/// <param name="x3">x coordinate of the final point.</param>
		/// <param name="y3">y coordinate of the final point.</param>
		public PdfVCurveToOperator(double x2, double y2, double x3, double y3) : base(PdfContentStreamOperatorType.VCurveTo)
		{
			// Only the second control point and the end point are stored, since this operator
			// takes no first control point.
			_x2 = x2;
			_y2 = y2;
			_x3 = x3;
			_y3 = y3;
		}

		/// <summary>
		/// x coordinate of the second control point.
		/// </summary>
		public double X2
		{
			get
			{
				return _x2;
			}
			set
			{
				_x2 = value;
			}
		}

		/// <summary>
		/// y coordinate of the second control point.
		/// </summary>
		public double Y2
		{
			get
			{
				return _y2;
			}
			set
			{
				_y2 = value;
			}
		}

		/// <summary>
		/// x coordinate of the final point.
		/// </summary>
		public double X3
		{
			get
			{
				return _x3;
			}
			set
			{
				_x3 = value;
			}
		}

		/// <summary>
		/// y coordinate of the final point.
		/// </summary>
		public double Y3
		{
			get
			{
				return _y3;
			}
			set
			{
				_y3 = value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// Writes the operands in the order x2, y2, x3, y3, then the operator.
			Helper.WriteNumbers(stream, _x2, _y2, _x3, _y3);
			base.WriteContent(stream);
		}
	}
}
