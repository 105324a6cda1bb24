namespace MivaFen.Graphics.Operators
{
	using System.IO;

	/// <summary>
	/// y
	/// </summary>
	public class PdfYCurveToOperator : PdfContentStreamOperator
	{
		private double _x1;
		private double _y1;
		private double _x3;
		private double _y3;

		/// <summary>
		/// Default instance of the PdfYCurveToOperator class.
		/// </summary>
		public PdfYCurveToOperator() : base(PdfContentStreamOperatorType.YCurveTo)
		{
		}

		/// <summary>
		/// Instance of the PdfYCurveToOperator class.
		/// </summary>
		/// <param name="x1">x coordinate of the first control point.</param>
		/// <param name="y1">y coordinate of the first control point.</param>
		/// <param name="x3">x coordinate of the final point.</param>
		/// <param name="y3">y coordinate of the final point.</param>
		public PdfYCurveToOperator(double x1, double y1, double x3, double y3) : base(PdfContentStreamOperatorType.YCurveTo)
		{
			// Only the first control point and the end point are stored, since this operator takes
			// no second control point.
			_x1 = x1;
			_y1 = y1;
			_x3 = x3;
			_y3 = y3;
		}

		/// <summary>
		/// x coordinate of the first control point.
		/// </summary>
		public double X1
		{
			get
			{
				return _x1;
			}
			set
			{
				_x1 = value;
			}
		}

		/// <summary>
		/// y coordinate of the first control point.
		/// </summary>
		public double Y1
		{
			get
			{
				return _y1;
			}
			set
			{
				_y1 = value;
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
			// Writes the operands in the order x1, y1, x3, y3, then the operator.
			Helper.WriteNumbers(stream, _x1, _y1, _x3, _y3);
			base.WriteContent(stream);
		}
	}
}
