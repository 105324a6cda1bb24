using MivaFen.Core;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the 'm' operator. This operator begins a new subpath by 
	/// moving the current point to coordinates (x, y), omitting any connecting line segment.
	/// </summary>
	public class PdfMoveToOperator : PdfContentStreamOperator
	{
		#region private fields

		/// <summary>
		/// Starts a new subpath. Any following "l", "c" or "re" operators are relative to this
		/// point.
		/// </summary>
		private double x;
		private double y;

		#endregion

		/// <summary>
		/// Creates an instance of PdfMoveToOperator class.
		/// </summary>
		public PdfMoveToOperator()
			: base(PdfContentStreamOperatorType.MoveTo)
		{
		}


		/// <summary>
		/// Creates an instance of PdfMoveToOperator class.
		/// </summary>
		/// <param name="x">X coordinate of the point.</param>
		/// <param name="y">Y coordinate of the point.</param>
		public PdfMoveToOperator(double x, double y)
			: base(PdfContentStreamOperatorType.MoveTo)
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
		/// Emits "x y m".
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			ContentStreamWriter.WriteNumbers(output, new double[] { x, y });
			base.Write(output);
		}
	}
}
