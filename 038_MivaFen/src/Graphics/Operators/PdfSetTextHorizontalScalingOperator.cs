namespace MivaFen.Graphics.Operators
{
	using System.IO;

	/// <summary>
	/// Tz
	/// </summary>
	public class PdfSetTextHorizontalScalingOperator : PdfContentStreamOperator
	{
		private double _hScaling;

		/// <summary>
		/// Default instance of the PdfSetTextHorizontalScaling class.
		/// </summary>
		public PdfSetTextHorizontalScalingOperator() : base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
		{
		}

		/// <summary>
		/// Instance of the PdfSetTextHorizontalScaling class with horizontal scaling value.
		/// </summary>
		/// <param name="horizontalScaling">Horizontal scaling.</param>
		public PdfSetTextHorizontalScalingOperator(double horizontalScaling) : base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
		{
			// Stored without any range check.
			_hScaling = horizontalScaling;
		}

		/// <summary>
		/// Horizontal scaling.
		/// </summary>
		public double HorizontalScaling
		{
			get
			{
				return _hScaling;
			}
			set
			{
				_hScaling = value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// Writes the single scaling operand, then the operator.
			Helper.WriteNumbers(stream, _hScaling);
			base.WriteContent(stream);
		}
	}
}
