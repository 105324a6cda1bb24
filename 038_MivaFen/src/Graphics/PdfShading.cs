/*
 * Wraps a PDF shading dictionary and keeps a parsed color space alongside it, writing ColorSpace
 * and AntiAlias straight into the dictionary. CreateFromCosShading reads ShadingType and picks the
 * function (1), axial (2) or radial (3) class, falling back to this base class for any other
 * value. ConvertToGray does nothing here and is overridden by subclasses.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfShading
	{
		private PdfCosDictionary m_dictionary;

		private PdfColorSpace m_colorSpace;

		internal PdfCosDictionary CosObject
		{
			get
			{
				return m_dictionary;
			}
		}

		public PdfColorSpace ColorSpace
		{
			get
			{
				return this.m_colorSpace;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				m_colorSpace = value;
				m_dictionary["ColorSpace"] = m_colorSpace.CosObject;
			}
		}
		public bool AntiAlias
		{
			get
			{
				return m_dictionary.GetKeyValueAsBoolean("AntiAlias", false);
			}
			set
			{
				m_dictionary[PdfNames.AntiAlias] = new PdfCosBoolean(value);
			}
		}

		internal PdfShading()
		{
			m_dictionary = new PdfCosDictionaryContainer();
			// New shadings start in the RGB color space, and the setter also writes it into the
			// dictionary.
			this.ColorSpace = PdfRgbColorSpace.Instance;
		}

		internal PdfShading(PdfCosDictionary dictionary)
		{
			m_dictionary = dictionary;
			PdfCosObject pdfCosObject = dictionary[PdfNames.ColorSpace];
			if (pdfCosObject != null)
			{
				// The color space is left null when the key is absent. Subclasses check for this
				// before using it.
				m_colorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosObject);
			}
		}

		internal static PdfShading CreateFromCosShading(PdfCosDictionary dictionary)
		{
			PdfShading result = null;
			// A missing ShadingType reads as 0 and falls to the default case. A fractional value
			// is truncated, so 3.7 selects radial.
			int keyValueAsNumber = (int)dictionary.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0);
			switch (keyValueAsNumber)
			{
			case 1:
				result = new PdfFunctionShading(dictionary);
				break;
			case 2:
				result = new PdfAxialShading(dictionary);
				break;
			case 3:
				result = new PdfRadialShading(dictionary);
				break;
			default:
				result = new PdfShading(dictionary);
				break;
			}
			return result;
		}

		internal virtual void ConvertToGray()
		{
		}
	}
}
