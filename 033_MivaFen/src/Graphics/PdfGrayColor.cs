using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an abstraction of a gray color singleton.
	/// </summary>
	public class PdfGrayColor : PdfColor
	{
		#region Fields

		double gray = 0.0;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the PdfGrayColor class.
		/// </summary>
		public PdfGrayColor() : base(PdfGrayColorSpace.Instance)
		{
			this.gray = 0.0;
		}

		/// <summary>
		/// Initializes a new instance of the PdfGrayColor class with specified gray value.
		/// </summary>
		/// <param name="g">Gray value [0.0-1.0].</param>
		public PdfGrayColor(double g) : this()
		{
			this.gray = g;
		}

		#endregion

		#region Properties


		/// <summary>
		/// Gets or sets gray value. Gray value must be between 0.0 an 1.0.
		/// </summary>
		public double G
		{
			get
			{
				return this.gray;
			}

			set
			{
				if(value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("G", "G cannot be less than 0 or greater than 1");
				}

				this.gray = value;
			}
		}

		#endregion

		#region Methods

		public override bool Equals(object obj)
		{
			PdfGrayColor color = obj as PdfGrayColor;

			if (color == null)
			{
				return false;
			}

			return color.gray == gray;
		}

		public override int GetHashCode()
		{
			return this.gray.GetHashCode();
		}

		public override PdfColor Copy()
		{
			return new PdfGrayColor(this.gray);
		}


		/// <summary>
		/// Writes the single gray component and returns how many slots were used.
		/// </summary>
		internal override int UncheckAssembly(double[] data, int startIndex)
		{
			data[startIndex] = gray;
			return 1;
		}

		#endregion
	}
}
