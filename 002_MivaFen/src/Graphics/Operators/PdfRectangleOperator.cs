using MivaFen.Core;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the 're' operator. Appends a rectangle to the path, which is a complete
	/// subpath.
	/// </summary>
	public class PdfRectangleOperator : PdfContentStreamOperator
	{
		#region private fields

		/// <summary>
		/// The lower-left corner is used only when width and height are positive. Negative sizes
		/// extend the rectangle the other way from (x, y).
		/// </summary>
		private double x;
		private double y;
		private double width;
		private double height;

		#endregion

		/// <summary>
		/// Creates an instance of PdfRectangleOperator class.
		/// </summary>
		public PdfRectangleOperator()
			: base(PdfContentStreamOperatorType.Rectangle)
		{
		}


		/// <summary>
		/// Creates an instance of PdfRectangleOperator class.
		/// </summary>
		/// <param name="x">X coordinate of lower-left corner of the rectangle.</param>
		/// <param name="y">Y coordinate of lower-left corner of the rectangle.</param>
		/// <param name="width">Rectangle's width.</param>
		/// <param name="height">Rectangle's height.</param>
		public PdfRectangleOperator(double x, double y, double width, double height)
			: base(PdfContentStreamOperatorType.Rectangle)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}


		/// <summary>
		/// Gets or sets X coordinate of the lower-left corner of the rectangle.
		/// </summary>
		public double X
		{
			get { return x; }
			set { x = value; }
		}

		/// <summary>
		/// Gets or sets Y coordinate of the lower-left corner of the rectangle.
		/// </summary>
		public double Y
		{
			get { return y; }
			set { y = value; }
		}

		/// <summary>
		/// Gets or sets the width of the rectangle.
		/// </summary>
		public double Width
		{
			get { return width; }
			set { width = value; }
		}

		/// <summary>
		/// Gets or sets the height of the rectangle.
		/// </summary>
		public double Height
		{
			get { return height; }
			set { height = value; }
		}

		/// <summary>
		/// Emits "x y width height re". For example, 10 20 100 50 covers x from 10 to 110 and y
		/// from 20 to 70 and closes the subpath.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			ContentStreamWriter.WriteNumbers(output, new double[] { x, y, width, height });
			base.Write(output);
		}
	}
}
