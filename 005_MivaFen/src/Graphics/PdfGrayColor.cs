using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents any gray tone color.
	/// </summary>
	public class PdfGrayColor : PdfColor
	{
		#region fields

		double grayColor;

		#endregion

		#region constructor(s)

		/// <summary>
		/// Initializes color instance. Sets black value.
		/// </summary>
		public PdfGrayColor() : base(PdfGrayColorSpace.Instance)
		{
			// The default value 0.0 is black.
			grayColor = 0.0;
		}

		/// <summary>
		/// Initializes color instance. Sets defined value.
		/// </summary>
		/// <param name="g">Gray tone value. 0.0 - is black. 1.0 - is white.</param>
		public PdfGrayColor(double g) : this()
		{
			// Values set through this constructor bypass the 0..1 check in G.
			grayColor = g;
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets or sets gray tone value.
		/// </summary>
		public double G
		{
			get { return grayColor; }
			set
			{
				if (value < 0 || value > 1)
					throw new System.ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(32986), SelectionResolver.NavigateProcess(32989));
				grayColor = value;
			}
		}
		#endregion

		#region methods

		/// <summary>
		/// Equals method. NOT part of public API.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			PdfGrayColor rgbColor = obj as PdfGrayColor;
			if (rgbColor == null)
				return false;
			return rgbColor.grayColor == grayColor;
		}

		/// <summary>
		/// GetHasCode method. NOT part of public API.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The hash uses the same single value that Equals compares, so equal colors hash
			// alike.
			return grayColor.GetHashCode();
		}

		/// <summary>
		/// Copies this instance.
		/// </summary>
		/// <returns></returns>
		public override PdfColor Copy()
		{
			return new PdfGrayColor(grayColor);
		}

		internal override int ChangeResource(double[] target, int targetIndex)
		{
			target[targetIndex] = grayColor;
			// Returns the number of slots written to target.
			return 1;
		}
		#endregion
	}
}
