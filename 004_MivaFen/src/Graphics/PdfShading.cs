using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Specifies a shading. A shading defines a colour blend. It might be axial blend (<see cref="PdfAxialShading"/>),
	/// include circular blend (<see cref="PdfRadialShading"/>) or painted a block of colour (<see cref="PdfFunctionShading"/>).
	/// </summary>
	/// <remarks>
	/// Shading abilities are supported not for all versions of PDF files.
	/// </remarks>
	public class PdfShading
	{
		private PdfCosDictionary cosObject;
		private PdfColorSpace colorSpace;

		internal PdfShading()
		{
			this.cosObject = new PdfCosDictionaryContainer();
			// Set through the property so the new dictionary also gets a DeviceRGB ColorSpace
			// entry.
			this.ColorSpace = PdfRgbColorSpace.Instance;
		}

		internal PdfShading(PdfCosDictionary cosObject)
		{
			// A loaded dictionary is kept as it is. The colour space is read into the field
			// without writing back, and it stays null when the entry is missing.
			this.cosObject = cosObject;

			PdfCosObject cosColorSpace = cosObject[PdfNames.ColorSpace];
			if (cosColorSpace != null)
			{
				this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(cosColorSpace);
			}
		}

		internal PdfCosDictionary CosObject
		{
			get
			{
				return this.cosObject;
			}
		}

		/// <summary>
		/// Gets or sets the color space in which color values are expressed. Default color space is DeviceRGB.
		/// </summary>
		public PdfColorSpace ColorSpace
		{
			get
			{
				return this.colorSpace;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", "Value can not be null.");

				this.colorSpace = value;
				cosObject[PdfNames.ColorSpace] = this.colorSpace.BatchBuildTreeNode;
			}
		}

		/// <summary>
		/// Gets or sets a flag specifying whether anti-aliasing shoul be applied to shading. Default is false.
		/// </summary>
		public bool AntiAlias
		{
			get
			{
				return cosObject.FindForm(PdfNames.AntiAlias, false);
			}
			set
			{
				cosObject[PdfNames.AntiAlias] = new PdfCosBoolean(value);
			}
		}

		internal static PdfShading Create(PdfCosDictionary shadingDictionary)
		{
			PdfShading returnValue = null;

			// A missing ShadingType reads as 0, and any type other than 1 to 3 yields a plain
			// PdfShading. The cast truncates, so 2.9 selects the axial case.
			switch((int)shadingDictionary.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					returnValue = new PdfFunctionShading(shadingDictionary);
					break;
				case 2:
					returnValue = new PdfAxialShading(shadingDictionary);
					break;
				case 3:
					returnValue = new PdfRadialShading(shadingDictionary);
					break;
				default:
					returnValue = new PdfShading(shadingDictionary);
					break;
			}

			return returnValue;
		}

		/// <summary>
		/// Does nothing here; the axial and radial shadings override it.
		/// </summary>
		internal virtual void ExtractDisk()
		{
		}
	} // class PdfShading
}
