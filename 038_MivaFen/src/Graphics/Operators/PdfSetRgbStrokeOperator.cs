namespace MivaFen.Graphics.Operators
{
	using System.IO;

	/// <summary>
	/// RG
	/// </summary>
	public class PdfSetRgbStrokeOperator : PdfContentStreamOperator
	{
		private double _r;
		private double _g;
		private double _b;

		/// <summary>
		/// Default instance of the PdfSetRgbStrokeOperator class.
		/// </summary>
		public PdfSetRgbStrokeOperator() : base(PdfContentStreamOperatorType.SetRgbStroke)
		{
		}

		/// <summary>
		/// Instance of the PdfSetRgbStrokeOperator class with color components.
		/// </summary>
		/// <param name="r">The red component of the RGB color value.</param>
		/// <param name="g">The green component of the RGB color value.</param>
		/// <param name="b">The blue component of the RGB color value.</param>
		public PdfSetRgbStrokeOperator(double r, double g, double b) : base(PdfContentStreamOperatorType.SetRgbStroke)
		{
			// Goes through the setters so the stroke components get the same 0 to 1 clamp as the
			// fill operator.
			R = r;
			G = g;
			B = b;
		}

		/// <summary>
		/// Red component of the RGB color value.
		/// </summary>
		public double R
		{
			get
			{
				return _r;
			}
			set
			{
				// Clamps to the range 0 to 1, for example 2.0 becomes 1.0 and -3 becomes 0.0.
				_r = value < 0.0 ? 0.0 : value > 1.0 ? 1.0 : value;
			}
		}

		/// <summary>
		/// Green component of the RGB color value.
		/// </summary>
		public double G
		{
			get
			{
				return _g;
			}
			set
			{
				// Same clamp as R: out-of-range input is pulled to the nearest bound, never
				// rejected.
				_g = value < 0.0 ? 0.0 : value > 1.0 ? 1.0 : value;
			}
		}

		/// <summary>
		/// Blue component of the RGB color value.
		/// </summary>
		public double B
		{
			get
			{
				return _b;
			}
			set
			{
				// Same clamp as R and G, so all three operands written out stay in 0 to 1.
				_b = value < 0.0 ? 0.0 : value > 1.0 ? 1.0 : value;
			}
		}

		/// <summary>
		/// Writes the three clamped components in red, green, blue order, then the operator.
		/// </summary>
		internal override void WriteContent(Stream stream)
		{
			Helper.WriteNumbers(stream, _r, _g, _b);
			base.WriteContent(stream);
		}
	}
}
