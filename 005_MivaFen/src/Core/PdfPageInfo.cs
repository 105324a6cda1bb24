/*
 * Reads a page's MediaBox, CropBox, ArtBox, TrimBox, BleedBox and Rotate entries once, in the
 * constructor. Each is looked up through FindInheritableAttribute, so values inherited from parent
 * page nodes count. Width and Height derive the displayed size from CropBox, or from MediaBox when
 * there is no CropBox, and swap the sides for rotated pages.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core
{
	public class PdfPageInfo
	{
		/// <summary>
		/// Each box stays null when its entry is missing or is not an array.
		/// </summary>
		private PdfStandardRectangle mediaBox;
		private PdfStandardRectangle cropBox;
		private PdfStandardRectangle artBox;
		private PdfStandardRectangle trimBox;
		private PdfStandardRectangle bleedBox;

		private int rotation;

		/// <summary>
		/// The constructor never sets this; it stays null until assigned internally.
		/// </summary>
		private PdfSeparationInfo separationInfo;

		internal PdfPageInfo(PdfCosDictionary pageDictionary)
		{
			if (PdfPageHelper.FindInheritableAttribute(pageDictionary, PdfNames.MediaBox) is PdfCosArray cosArray)
				mediaBox = new PdfStandardRectangle(cosArray);

			if (PdfPageHelper.FindInheritableAttribute(pageDictionary, PdfNames.CropBox) is PdfCosArray cosArray1)
				cropBox = new PdfStandardRectangle(cosArray1);

			if (PdfPageHelper.FindInheritableAttribute(pageDictionary, PdfNames.ArtBox) is PdfCosArray cosArray2)
				artBox = new PdfStandardRectangle(cosArray2);

			if (PdfPageHelper.FindInheritableAttribute(pageDictionary, PdfNames.TrimBox) is PdfCosArray cosArray3)
				trimBox = new PdfStandardRectangle(cosArray3);

			if (PdfPageHelper.FindInheritableAttribute(pageDictionary, PdfNames.BleedBox) is PdfCosArray cosArray4)
				bleedBox = new PdfStandardRectangle(cosArray4);

			// Assigned through the setter so the value is normalized.
			if (PdfPageHelper.FindInheritableAttribute(pageDictionary, PdfNames.Rotate) is PdfCosNumber cosNumber)
				Rotation = (int)cosNumber.Value;
		}

		public PdfStandardRectangle MediaBox
		{
			get
			{
				return mediaBox;
			}
		}

		public PdfStandardRectangle CropBox
		{
			get
			{
				return cropBox;
			}
		}

		public PdfStandardRectangle ArtBox
		{
			get
			{
				return artBox;
			}
		}

		public PdfStandardRectangle TrimBox
		{
			get
			{
				return trimBox;
			}
		}

		public PdfStandardRectangle BleedBox
		{
			get
			{
				return bleedBox;
			}
		}

		/// <summary>
		/// Example: a CropBox 612 wide and 792 high with Rotate 90 gives Width 792 and Height 612.
		/// Returns 0 when neither CropBox nor MediaBox exists.
		/// </summary>
		public double Width
		{
			get
			{
				int absRot = System.Math.Abs(Rotation);

				var useBox = CropBox;
				if (useBox == null)
					useBox = MediaBox;

				if (useBox != null)
				{
					// Any angle other than 0 or 180, not only 90 and 270, swaps the sides.
					if (absRot == 0 || absRot == 180)
						return useBox.Width;
					else
						return useBox.Height;
				}

				return 0;
			}
		}

		public double Height
		{
			get
			{
				int absRot = System.Math.Abs(Rotation);

				var useBox = CropBox;
				if (useBox == null)
					useBox = MediaBox;

				if (useBox != null)
				{
					if (absRot == 0 || absRot == 180)
						return useBox.Height;
					else
						return useBox.Width;
				}

				return 0;
			}
		}

		public int Rotation
		{
			get
			{
				return rotation;
			}

			internal set
			{
				// Brings any integer into the range 0 to 359 by whole turns: -90 becomes 270 and
				// 450 becomes 90.
				rotation = value;

				while (rotation < 0)
					rotation += 360;

				while (rotation >= 360)
					rotation -= 360;
			}
		}

		public PdfSeparationInfo SeparationInfo
		{
			get
			{
				return separationInfo;
			}
			internal set
			{
				separationInfo = value;
			}
		}
	}
}
