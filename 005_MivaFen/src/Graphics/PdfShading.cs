/*
 * Base class for shadings that keeps the underlying dictionary and its parsed color space in step:
 * setting ColorSpace also stores its EnableForm value in the dictionary. SplitBookmark reads
 * ShadingType and hands the dictionary to the matching subclass.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfShading
	{
		private PdfCosDictionary cosObject;
		private PdfColorSpace colorSpace;

		internal PdfShading()
		{
			// Built-in shadings start with an RGB color space; the ColorSpace setter writes it
			// into the new dictionary.
			this.cosObject = new PdfCosDictionaryContainer();
			this.ColorSpace = PdfRgbColorSpace.Instance;
		}

		internal PdfShading(PdfCosDictionary cosObject)
		{
			this.cosObject = cosObject;
			PdfCosObject colorSpace = cosObject[PdfNames.ColorSpace];
			// A parsed dictionary with no ColorSpace entry leaves ColorSpace null.
			if (colorSpace != null)
			{
				this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
			}
		}

		internal PdfCosDictionary BuildPage
		{
			get { return cosObject; }
		}

		public PdfColorSpace ColorSpace
		{
			get { return colorSpace; }
			set 
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "ColorSpace can't be null.");
				}

				colorSpace = value;
				cosObject["ColorSpace"] = colorSpace.EnableForm;
			}
		}

		public bool AntiAlias
		{
			get { return cosObject.ResolveAssistant(PdfNames.AntiAlias, false); }
			set { cosObject[PdfNames.AntiAlias] = new PdfCosBoolean(value); }
		}

		internal static PdfShading SplitBookmark(PdfCosDictionary cosObject)
		{
			PdfShading shading = null;

			// Types 1 to 3 get their own classes; any other value, including the default of 0
			// passed in, yields a plain PdfShading.
			switch ((Int32)cosObject.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					shading = new PdfFunctionShading(cosObject);
					break;
				case 2:
					shading = new PdfAxialShading(cosObject);
					break;
				case 3:
					shading = new PdfRadialShading(cosObject);
					break;
				default:
					shading = new PdfShading(cosObject);
					break;
			}

			return shading;
		}

		/// <summary>
		/// Does nothing here; PdfRadialShading overrides it.
		/// </summary>
		internal virtual void DeleteAddin()
		{
		}
	}
}
