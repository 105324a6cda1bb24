namespace MivaFen.Graphics.Operators
{
	using System.IO;

	/// <summary>
	/// Ts
	/// </summary>
	public class PdfSetTextRiseOperator : PdfContentStreamOperator
	{
		private double _rise;

		/// <summary>
		/// Default instance of the PdfSetTextRiseOperator class.
		/// </summary>
		public PdfSetTextRiseOperator() : base(PdfContentStreamOperatorType.SetTextRise)
		{
		}

		/// <summary>
		/// Instance of the PdfSetTextRiseOperator class with rise value.
		/// </summary>
		/// <param name="textRise">Text rise.</param>
		public PdfSetTextRiseOperator(double textRise) : base(PdfContentStreamOperatorType.SetTextRise)
		{
			// Stored without any range check, so negative values pass through.
			_rise = textRise;
		}

		/// <summary>
		/// Text rise.
		/// </summary>
		public double TextRise
		{
			get
			{
				return _rise;
			}
			set
			{
				_rise = value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// Writes the single rise operand, then the operator.
			Helper.WriteNumbers(stream, _rise);
			base.WriteContent(stream);
		}
	}
}
