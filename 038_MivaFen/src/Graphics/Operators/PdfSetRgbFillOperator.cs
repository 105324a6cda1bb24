namespace MivaFen.Graphics.Operators
{
	using System.IO;

	/// <summary>
	/// rg
	/// </summary>
	public class PdfSetRgbFillOperator : PdfContentStreamOperator
	{
		private double _r;
		private double _g;
		private double _b;

		/// <summary>
		/// Default instance of the PdfSetRgbFillOperator class.
		/// </summary>
		public PdfSetRgbFillOperator() : base(PdfContentStreamOperatorType.SetRgbFill)
		{
		}

		/// <summary>
		/// Instance of the PdfSetRgbFillOperator class with color components.
		/// </summary>
		/// <param name="r">The red component of the RGB color value.</param>
		/// <param name="g">The green component of the RGB color value.</param>
		/// <param name="b">The blue component of the RGB color value.</param>
		public PdfSetRgbFillOperator(double r, double g, double b) : base(PdfContentStreamOperatorType.SetRgbFill)
		{
			// Goes through the setters so values outside 0 to 1 are clamped here too, not stored
			// raw.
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
				// Clamps to the range 0 to 1: -0.5 is stored as 0.0 and 1.7 as 1.0. NaN fails both
				// tests and is stored unchanged.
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
		/// Operands first, then the base writes the operator, in the order red, green, blue.
		/// </summary>
		internal override void WriteContent(Stream stream)
		{
			Helper.WriteNumbers(stream, _r, _g, _b);
			base.WriteContent(stream);
		}
	}
}
