using MivaFen.Core;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the 'Td' operator. This operator Moves to the start of the 
	/// next line, offset from the start of the current line by (tx, ty) .
	/// </summary>
	public class PdfMoveTextPositionOperator : PdfContentStreamOperator
	{
		#region private fields

		/// <summary>
		/// The offsets are in unscaled text space units and are measured from the start of the
		/// current line, not from the current glyph position.
		/// </summary>
		private double tx;
		private double ty;

		#endregion

		/// <summary>
		/// Creates an object of type PdfMoveTextPositionOperator.
		/// </summary>
		/// <seealso cref="PdfMoveTextPositionSetLeadingOperator"/>
		public PdfMoveTextPositionOperator()
			: base(PdfContentStreamOperatorType.MoveTextPosition)
		{
		}


		/// <summary>
		/// Creates an object of type PdfMoveTextPositionOperator.
		/// </summary>
		/// <param name="tx">X coordinate of the point.</param>
		/// <param name="ty">Y coordinate of the point.</param>
		public PdfMoveTextPositionOperator(double tx, double ty)
			: base(PdfContentStreamOperatorType.MoveTextPosition)
		{
			this.tx = tx;
			this.ty = ty;
		}


		/// <summary>
		/// Gets and Sets X coordinate of the point.
		/// </summary>
		public double TX
		{
			get { return tx; }
			set { tx = value; }
		}

		/// <summary>
		/// Gets and Sets Y coordinate of the point.
		/// </summary>
		public double TY
		{
			get { return ty; }
			set { ty = value; }
		}


		/// <summary>
		/// Emits "tx ty Td". For example, 0 -14 moves down one 14-unit line without changing the
		/// leading.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			ContentStreamWriter.WriteNumbers(output, new double[] { tx, ty });
			base.Write(output);
		}
	}
}
