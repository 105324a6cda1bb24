using MivaFen.Core;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the 'TD' operator. This operator Moves to the start of the 
	/// next line, offset from the start of the current line by (tx, ty) .
	/// </summary>
	public class PdfMoveTextPositionSetLeadingOperator : PdfContentStreamOperator
	{
		#region private fields

		/// <summary>
		/// Unlike Td, a TD reader also sets the leading to -ty. For example, ty = -12 gives a
		/// leading of 12.
		/// </summary>
		private double tx;
		private double ty;

		#endregion

		/// <summary>
		/// Creates an the object PdfMoveTextPositionSetLeadingOperator.
		/// </summary>
		/// <seealso cref="PdfMoveTextPositionOperator"/>
		public PdfMoveTextPositionSetLeadingOperator()
			: base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
		{
		}


		/// <summary>
		/// Creates an object of PdfMoveTextPositionSetLeadingOperator.
		/// </summary>
		/// <param name="tx">X coordinate of the point.</param>
		/// <param name="ty">Y coordinate of the point.</param>
		public PdfMoveTextPositionSetLeadingOperator(double tx, double ty)
			: base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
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
		/// Emits "tx ty TD" with operands before the opcode. The leading change is implied by the
		/// operator, and no TL is written.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			ContentStreamWriter.WriteNumbers(output, new double[] { tx, ty });
			base.Write(output);
		}
	}
}
