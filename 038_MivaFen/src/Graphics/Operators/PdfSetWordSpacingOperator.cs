namespace MivaFen.Graphics.Operators
{
	using System.IO;

	/// <summary>
	/// Tw
	/// </summary>
	public class PdfSetWordSpacingOperator : PdfContentStreamOperator
	{
		private double _wordSpacing;

		/// <summary>
		/// Default instance of the PdfSetWordSpacingOperator class.
		/// </summary>
		public PdfSetWordSpacingOperator() : base(PdfContentStreamOperatorType.SetWordSpacing)
		{
		}

		/// <summary>
		/// Instance of the PdfSetWordSpacingOperator class with spacing value.
		/// </summary>
		/// <param name="wordSpacing">Word spacing.</param>
		public PdfSetWordSpacingOperator(double wordSpacing) : base(PdfContentStreamOperatorType.SetWordSpacing)
		{
			// Stored without any range check, so negative values pass through.
			_wordSpacing = wordSpacing;
		}

		/// <summary>
		/// Word spacing.
		/// </summary>
		public double WordSpacing
		{
			get
			{
				return _wordSpacing;
			}
			set
			{
				_wordSpacing = value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// Writes the single spacing operand, then the operator.
			Helper.WriteNumbers(stream, _wordSpacing);
			base.WriteContent(stream);
		}
	}
}
