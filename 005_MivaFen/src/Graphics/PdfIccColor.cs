using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents color in ICC color space.
	/// </summary>
	public class PdfIccColor : PdfColor
	{
		#region fields

		double[] iccComponents;

		#endregion

		#region constructor(s)

		/// <summary>
		/// Initializes new ICC color instance.
		/// </summary>
		/// <param name="colorSpace">ICC color space.</param>
		public PdfIccColor(PdfIccColorSpace colorSpace) : base(colorSpace)
		{
			if (colorSpace == null)
				throw new System.ArgumentNullException(SelectionResolver.NavigateProcess(32625), SelectionResolver.NavigateProcess(32646));
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets component(s) (usually color) value(s).
		/// </summary>
		public double[] ColorComponents
		{
			get
			{
				return iccComponents;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(32375),SelectionResolver.NavigateProcess(32406));
				var iccHelper = ColorSpace as PdfIccColorSpace;
				// The array length must equal the owning space's component count (N).
				if (value.Length != iccHelper.ColorComponents)
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(32375), SelectionResolver.NavigateProcess(33072));
				// Stores the caller's array itself, not a copy.
				iccComponents = value;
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
			PdfIccColor iccColor = obj as PdfIccColor;
			if (iccColor == null)
				return false;
			if (!ColorSpace.Equals(iccColor.ColorSpace))
				return false;
			// Colors of different lengths are never equal, even within the same space.
			if (iccComponents.Length != iccColor.ColorComponents.Length)
				return false;
			bool equal = true;
			for (int i = 0; i < iccComponents.Length; i++)
			{
				if (iccComponents[i] != iccColor.ColorComponents[i])
				{
					equal = false;
					break;
				}
			}
			return equal;
		}

		/// <summary>
		/// GetHasCode method. NOT part of public API.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			int mulNum = 1;
			double num = 0.0;
			// Weights each component by a power of ten. For example, {0.2, 0.5} gives 0.2 + 5.0 =
			// 5.2.
			for (int i = 0; i < iccComponents.Length; i++)
			{
				num = num + (iccComponents[i] * mulNum);
				mulNum = mulNum * 10;
			}
			return num.GetHashCode();
		}

		internal override int ChangeResource(double[] target, int targetIndex)
		{
			var length = iccComponents.Length;
			Array.Copy(iccComponents, 0, target, targetIndex, length);
			return length;
		}

		/// <summary>
		/// Copies this instance.
		/// </summary>
		/// <returns></returns>
		public override PdfColor Copy()
		{
			var iccColor = new PdfIccColor(ColorSpace as PdfIccColorSpace);
			// Copy gets a new array, so the copy and the source never share component storage.
			iccColor.ColorComponents = new double[iccComponents.Length];
			Array.Copy(iccComponents, iccColor.ColorComponents, iccComponents.Length);
			return iccColor;
		}

		#endregion
	}
}
