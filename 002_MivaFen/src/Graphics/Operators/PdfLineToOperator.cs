using MivaFen.Core;
using MivaFen.NetCore;


namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the 'l' operator. This operator appends a straight line segment to the  
	/// path. The segment extends from the current point to the point 
	/// specified by (x, y), which becomes the new current point. 
	/// </summary>
	public class PdfLineToOperator : PdfContentStreamOperator
	{
		#region private fields

		private double x;
		private double y;

		#endregion

		/// <summary>
		/// Creates an instance of PdfLineToOperator class.
		/// </summary>
		public PdfLineToOperator()
			: base(PdfContentStreamOperatorType.LineTo)
		{
		}


		/// <summary>
		/// Creates an instance of PdfLineToOperator class.
		/// </summary>
		/// <param name="x">X coordinate of current point.</param>
		/// <param name="y">Y coordinate of current point.</param>
		public PdfLineToOperator(double x, double y)
			: base(PdfContentStreamOperatorType.LineTo)
		{
			this.x = x;
			this.y = y;
		}


		/// <summary>
		/// Gets and sets X coordinate of the point.
		/// </summary>
		public double X
		{
			get { return x; }
			set { x = value; }
		}

		/// <summary>
		/// Gets and sets Y coordinate of the point.
		/// </summary>
		public double Y
		{
			get { return y; }
			set { y = value; }
		}


		/// <summary>
		/// Emits "x y l". The segment starts at the current point, so a path must already be open,
		/// for example by an "m".
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			ContentStreamWriter.WriteNumbers(output, new double[] { x, y });
			base.Write(output);
		}
	}
}
