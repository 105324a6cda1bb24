namespace MivaFen.Graphics.Operators
{
	using System.IO;

	/// <summary>
	/// Tr
	/// </summary>
	public class PdfSetTextRenderingOperator : PdfContentStreamOperator
	{
		private int _mode;

		/// <summary>
		/// Default instance of the SetTextRenderingOperator class.
		/// </summary>
		public PdfSetTextRenderingOperator() : base(PdfContentStreamOperatorType.SetTextRendering)
		{
		}

		/// <summary>
		/// Instance of the SetTextRenderingOperator class.
		/// </summary>
		/// <param name="textRendering">The text rendering mode.</param>
		public PdfSetTextRenderingOperator(int textRendering) : base(PdfContentStreamOperatorType.SetTextRendering)
		{
			// The constructor skips the setter's clamp, so a value outside 0 to 7 given here is
			// written out as is.
			_mode = textRendering;
		}

		/// <summary>
		/// The text rendering mode.
		/// </summary>
		public int TextRendering
		{
			get
			{
				return _mode;
			}
			set
			{
				// Clamps to 0 to 7, so 9 is stored as 7 and -1 as 0.
				_mode = value < 0 ? 0 : value > 7 ? 7 : value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// Cast to long so the mode is written as an integer operand.
			Helper.WriteNumbers(stream, (long)_mode);
			base.WriteContent(stream);
		}
	}
}
