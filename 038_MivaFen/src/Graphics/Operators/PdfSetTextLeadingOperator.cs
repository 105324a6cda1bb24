namespace MivaFen.Graphics.Operators
{
	using System.IO;

	/// <summary>
	/// TL
	/// </summary>
	public class PdfSetTextLeadingOperator : PdfContentStreamOperator
	{
		private double _leading;

		/// <summary>
		/// Default instance of the PdfSetTextLeadingOperator class.
		/// </summary>
		public PdfSetTextLeadingOperator() : base(PdfContentStreamOperatorType.SetTextLeading)
		{
		}

		/// <summary>
		/// Instance of the PdfSetTextLeadingOperator class with leading value.
		/// </summary>
		/// <param name="textLeading">Text leading.</param>
		public PdfSetTextLeadingOperator(double textLeading) : base(PdfContentStreamOperatorType.SetTextLeading)
		{
			// Stored without any range check, so negative values pass through.
			_leading = textLeading;
		}

		/// <summary>
		/// Text leading.
		/// </summary>
		public double TextLeading
		{
			get
			{
				return _leading;
			}
			set
			{
				_leading = value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// Writes the single leading operand, then the operator.
			Helper.WriteNumbers(stream, _leading);
			base.WriteContent(stream);
		}
	}
}
