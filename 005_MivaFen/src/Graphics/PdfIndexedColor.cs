using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represent color in indexed color space.
	/// </summary>
	public class PdfIndexedColor : PdfColor
	{
		#region fields

		int colorIndex;

		#endregion

		#region constructor(s)

		/// <summary>
		/// Initializes indexed color instance.
		/// </summary>
		/// <param name="colorSpace">Indexed color space.</param>
		public PdfIndexedColor(PdfIndexedColorSpace colorSpace) : base (colorSpace)
		{
			if (colorSpace == null)
				throw new System.ArgumentNullException(SelectionResolver.NavigateProcess(32625), SelectionResolver.NavigateProcess(32646));
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets color index.
		/// </summary>
		public int ColorIndex
		{
			get
			{
				return colorIndex;
			}
			set
			{
				var helper = ColorSpace as PdfIndexedColorSpace;
				if (value < 0 || value >= helper.ColorCount)
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(33356), SelectionResolver.NavigateProcess(33377));
				colorIndex = value;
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
			PdfIndexedColor indexedColor = obj as PdfIndexedColor;
			if (indexedColor == null)
				return false;
			if (!indexedColor.ColorSpace.Equals(ColorSpace))
				return false;
			return
				indexedColor.ColorIndex == colorIndex;
		}

		/// <summary>
		/// GetHasCode method. NOT part of public API.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Uses only the index, which is consistent with Equals for colors in the same space.
			return colorIndex.GetHashCode();
		}

		/// <summary>
		/// Copies this instance.
		/// </summary>
		/// <returns></returns>
		public override PdfColor Copy()
		{
			// The copy shares the source's color space and sets the index through the ColorIndex
			// setter.
			return new PdfIndexedColor(ColorSpace as PdfIndexedColorSpace) { ColorIndex = ColorIndex };
		}

		internal override int ChangeResource(double[] target, int targetIndex)
		{
			// The index itself is written as the component value, and one slot is used.
			target[targetIndex] = colorIndex;
			return 1;
		}
		#endregion
	}
}
