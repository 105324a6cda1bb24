/*
 * Wraps a PDF shading dictionary and exposes its /ColorSpace and /AntiAlias entries as typed
 * properties. The parameterless constructor starts a new dictionary and sets RGB through the
 * ColorSpace setter, so the entry is written at once. The dictionary constructor only reads an
 * existing /ColorSpace entry. CreateFromDictionary reads /ShadingType and picks the matching
 * subclass, falling back to this base class.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the shading pattern or shading dictionary.
	/// </summary>
	public class PdfShading
	{
		private PdfCosDictionary _dictionary;

		private PdfColorSpace _colorSpace;

		internal PdfShading()
		{
			_dictionary = new PdfCosDictionaryContainer();
			// Assigned through the property rather than the field so the new dictionary also gets
			// its /ColorSpace entry.
			ColorSpace = PdfRgbColorSpace.Instance;
		}

		internal PdfShading(PdfCosDictionary dictionary)
		{
			_dictionary = dictionary;

			PdfCosObject colorSpaceObj = dictionary[PdfNames.ColorSpace];
			// When the key is absent, _colorSpace stays null, so the getter can return null even
			// though the setter rejects null.
			if (colorSpaceObj != null)
			{
				_colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObj);
			}
		}

		internal PdfCosDictionary Dictionary
		{
			get { return _dictionary; }
		}

		/// <summary>
		/// Gets or sets color space.
		/// </summary>
		public PdfColorSpace ColorSpace
		{
			get { return _colorSpace; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ColorSpace", "ColorSpace cannot be null.");
				}
				_colorSpace = value;
				_dictionary["/ColorSpace"] = _colorSpace.DisconnectBookmark;
			}
		}

		/// <summary>
		/// Specifies whether to anti-alias.
		/// </summary>
		public bool AntiAlias
		{
			get { return _dictionary.ProcessDirectory("/AntiAlias", false); }
			set { _dictionary[PdfNames.AntiAlias] = new PdfCosBoolean(value); }
		}

		internal static PdfShading CreateFromDictionary(PdfCosDictionary dictionary)
		{
			PdfShading shading = null;

			// A missing /ShadingType yields 0, and any type other than 1, 2 or 3 lands in the
			// default branch as a plain PdfShading.
			switch ((int)dictionary.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					shading = new PdfFunctionShading(dictionary);
					break;
				case 2:
					shading = new PdfAxialShading(dictionary);
					break;
				case 3:
					shading = new PdfRadialShading(dictionary);
					break;
				default:
					shading = new PdfShading(dictionary);
					break;
			}

			return shading;
		}

		/// <summary>
		/// Virtual no-op hook; subclasses may override it.
		/// </summary>
		internal virtual void Update()
		{ }
	}
}
