using MivaFen.Core;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the 'c' operator. This operator appends the specified curve 
	/// to the current path. It takes three pairs of operands representing the points
	/// and appends the curve defined by those points.
	/// </summary>
	public class PdfCCurveToOperator : PdfContentStreamOperator
	{
		#region private fields

		/// <summary>
		/// The two control points come first and the end point comes third. The start point is the
		/// current point in the content stream.
		/// </summary>
		private double x1;
		private double y1;
		private double x2;
		private double y2;
		private double x3;
		private double y3;

		#endregion

		/// <summary>
		/// Creates an instance of PdfCCurveToOperator class.
		/// </summary>
		public PdfCCurveToOperator()
			: base(PdfContentStreamOperatorType.CCurveTo)
		{
		}


		/// <summary>
		/// Creates an instance of PdfCCurveToOperator class.
		/// </summary>
		/// <param name="x1">X coordinate of the first point.</param>
		/// <param name="y1">Y coordinate of the first point.</param>
		/// <param name="x2">X coordinate of the second point.</param>
		/// <param name="y2">Y coordinate of the second point.</param>
		/// <param name="x3">X coordinate of the third point.</param>
		/// <param name="y3">Y coordinate of the third point.</param>
		public PdfCCurveToOperator(double x1,
									double y1,
									double x2,
									double y2,
									double x3,
									double y3)
			: base(PdfContentStreamOperatorType.CCurveTo)
		{
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
			this.x3 = x3;
			this.y3 = y3;
		}


		/// <summary>
		/// Gets or sets X coordinate of the first point.
		/// </summary>
		public double X1
		{
			get { return x1; }
			set { x1 = value; }
		}

		/// <summary>
		/// Gets or sets Y coordinate of the first point.
		/// </summary>
		public double Y1
		{
			get { return y1; }
			set { y1 = value; }
		}

		/// <summary>
		/// Gets or sets X coordinate of the second point.
		/// </summary>
		public double X2
		{
			get { return x2; }
			set { x2 = value; }
		}

		/// <summary>
		/// Gets or sets Y coordinate of the second point.
		/// </summary>
		public double Y2
		{
			get { return y2; }
			set { y2 = value; }
		}

		/// <summary>
		/// Gets or sets X coordinate of the third point.
		/// </summary>
		public double X3
		{
			get { return x3; }
			set { x3 = value; }
		}

		/// <summary>
		/// Gets or sets Y coordinate of the third point.
		/// </summary>
		public double Y3
		{
			get { return y3; }
			set { y3 = value; }
		}

		/// <summary>
		/// Emits "x1 y1 x2 y2 x3 y3 c". The numbers must come before the opcode and in this order,
		/// because readers take operands in position order.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			ContentStreamWriter.WriteNumbers(output, new double[] { x1, y1, x2, y2, x3, y3 });
			base.Write(output);
		}
	}
}
