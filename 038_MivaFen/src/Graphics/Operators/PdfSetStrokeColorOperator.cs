namespace MivaFen.Graphics.Operators
{
	using System;
	using System.IO;

	/// <summary>
	/// SC
	/// </summary>
	public class PdfSetStrokeColorOperator : PdfContentStreamOperator
	{
		private double[] _components;

		/// <summary>
		/// Default instance of the PdfSetStrokeColorOperator class.
		/// </summary>
		public PdfSetStrokeColorOperator() : base(PdfContentStreamOperatorType.SetStrokeColor)
		{
		}

		/// <summary>
		/// Instance of the PdfSetStrokeColorOperator class with color components.
		/// </summary>
		/// <param name="colorComponents">The color component values.</param>
		public PdfSetStrokeColorOperator(double[] colorComponents) : base(PdfContentStreamOperatorType.SetStrokeColor)
		{
			// The constructor does not check for null, unlike the ColorComponents setter.
			_components = colorComponents;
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
				// Null is rejected here because WriteContent passes the array on with no null
				// check.
				if (value == null)
				{
					throw new ArgumentNullException(LocRM.GetString("E_ColorComponents"));
				}

				_components = value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// All components are written in array order, so their count must match the current
			// stroking color space.
			Helper.WriteNumbers(stream, _components);
			base.WriteContent(stream);
		}
	}
}
