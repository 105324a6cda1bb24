using System;
using System.Linq;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an abstraction of color that uses ICC colorspace.
	/// </summary>
	public class PdfIccColor : PdfColor
	{
		#region Fields

		double[] colorComponents;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the PdfIccColor class with specified ICC colorspace.
		/// </summary>
		/// <param name="colorSpace">ICC color space.</param>
		public PdfIccColor(PdfIccColorSpace colorSpace) : base(colorSpace)
		{
			if (colorSpace == null)
			{
				throw new ArgumentNullException("colorSpace", "colorSpace cannot be null");
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets color component values for this color. Color components represents the intensity of each color
		/// component, which can typically range from 0.0 [minimum intensity] to 1.0 [maximum intensity] or be value defined by
		/// the Range property of the ICC colorspace.
		/// </summary>
		public double[] ColorComponents
		{
			get
			{
				return this.colorComponents;
			}

			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("ColorComponents", "ColorComponents cannot be null.");
				}

				PdfIccColorSpace colorSpace = this.ColorSpace as PdfIccColorSpace;

				// The length must match N in the ICC stream, so ColorSpace must be set before
				// components are.
				if(value.Length != colorSpace.ColorComponents)
				{
					throw new ArgumentOutOfRangeException("ColorComponents", "ColorComponents length must be equal to number of color components defined on the ICC colorspace.");
				}

				this.colorComponents = value;
			}
		}
		#endregion

		#region Methods

		public override bool Equals(object obj)
		{
			PdfIccColor color = obj as PdfIccColor;

			if (color == null)
			{
				return false;
			}

			if (!this.ColorSpace.Equals(color.ColorSpace))
			{
				return false;
			}

			if (this.colorComponents.Length != color.ColorComponents.Length)
			{
				return false;
			}

			bool areEqual = true;
			for (int i = 0; i < this.colorComponents.Length; i++)
			{
				if (this.colorComponents[i] != color.ColorComponents[i])
				{
					areEqual = false;
					break;
				}
			}

			return areEqual;
		}

		public override int GetHashCode()
		{
			// Weights components by powers of ten; for {0.1, 0.2} the sum is 0.1 + 2.0 = 2.1.
			int seed = 1;
			double result = 0.0;
			int i;

			for (i = 0; i < this.colorComponents.Length; i++)
			{
				result += (this.colorComponents[i] * seed);
				seed = seed * 10;
			}

			return result.GetHashCode();
		}


		/// <summary>
		/// Copies all components into data and returns how many were written.
		/// </summary>
		internal override int UncheckAssembly(double[] data, int startIndex)
		{
			int length = this.colorComponents.Length;
			Array.Copy(this.colorComponents, 0, data, startIndex, length);
			return length;
		}

		public override PdfColor Copy()
		{
			PdfIccColor color = new PdfIccColor(this.ColorSpace as PdfIccColorSpace);
			color.ColorComponents = new double[this.colorComponents.Length];
			Array.Copy(this.colorComponents, color.ColorComponents, this.colorComponents.Length);
			return color;
		}

		#endregion
	}
}
