namespace MivaFen.Graphics.Operators
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using System.IO;

	/// <summary>
	/// SCN
	/// </summary>
	public class PdfSetStrokeColorNOperator : PdfContentStreamOperator
	{
		private double[] _components;
		private PdfCosName _patternID;

		/// <summary>
		/// Default instance of the PdfSetStrokeColorNOperator class.
		/// </summary>
		public PdfSetStrokeColorNOperator() : base(PdfContentStreamOperatorType.SetStrokeColorN)
		{
		}

		/// <summary>
		/// Instance of the PdfSetStrokeColorNOperator class with color components and pattern id.
		/// </summary>
		/// <param name="colorComponents">The color component values.</param>
		/// <param name="patternID">If the current stroking color space is a Pattern color space, name of a pattern resource in the Pattern sub-dictionary of the current resource dictionary.</param>
		public PdfSetStrokeColorNOperator(double[] colorComponents, PdfCosName patternID) : base(PdfContentStreamOperatorType.SetStrokeColorN)
		{
			// Either argument may be null; WriteContent then leaves out that operand.
			_components = colorComponents;
			_patternID = patternID;
		}

		/// <summary>
		/// The color component values.
		/// </summary>
		public double[] ColorComponents
		{
			get
			{
				return _components;
			}
			set
			{
				_components = value;
			}
		}

		/// <summary>
		/// If the current stroking color space is a Pattern color space, name of a pattern resource in the Pattern sub-dictionary of the current resource dictionary.
		/// </summary>
		public PdfCosName PatternID
		{
			get
			{
				return _patternID;
			}
			set
			{
				_patternID = value;
			}
		}

		/// <summary>
		/// Writes the components, then the optional pattern name, then the operator. With both null
		/// only the keyword is written.
		/// </summary>
		internal override void WriteContent(Stream stream)
		{
			if (_components != null)
			{
				Helper.WriteNumbers(stream, _components);
			}

			if (_patternID != null)
			{
				Helper.WriteName(stream, _patternID.Value);
				// Separates the name from the operator keyword that follows.
				stream.WriteByte((byte)' ');
			}

			base.WriteContent(stream);
		}
	}
}
