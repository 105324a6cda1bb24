/*
 * Wraps a 3D background dictionary and exposes its color and extend flag as typed properties that
 * read and write the dictionary entries on each access, so the wrapper holds no copy that could
 * fall out of step. The public constructor builds a new dictionary with defaults, and the internal
 * one wraps an existing dictionary as is.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents Pdf 3d annotation background.
	/// </summary>
	public class Pdf3DBackground
	{
		private PdfCosDictionary m_dictionary;

		/// <summary>
		/// Initializes new instance of Pdf3DBackground class.
		/// </summary>
		public Pdf3DBackground()
		{
			m_dictionary = new PdfCosDictionaryContainer();
			m_dictionary[PdfNames.Subtype] = PdfNames.SC;
			m_dictionary[PdfNames.Type] = PdfNames._3DBG;
			m_dictionary[PdfNames.CS] = PdfNames.DeviceRGB;
			// The defaults are a white color of 1, 1, 1 and extend set to false.
			m_dictionary[PdfNames.EA] = new PdfCosBoolean(false);
			PdfCosArray colorArray = new PdfCosArray(new double[] { 1, 1, 1 });

			m_dictionary[PdfNames.C] = colorArray;
		}

		internal Pdf3DBackground(PdfCosDictionary dictionary)
		{
			m_dictionary = dictionary;
		}

		internal PdfCosDictionary Dictionary
		{
			get
			{
				return m_dictionary;
			}
			set
			{
				m_dictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		public PdfRgbColor Color
		{
			get
			{
				PdfRgbColor result = null;
				PdfCosArray colorArray = m_dictionary[PdfNames.C] as PdfCosArray;

				if (colorArray != null)
				{
					// An array of any length other than three yields null rather than a partial
					// color.
					if (colorArray.Length == 3)
					{
						// Adding 0.5 rounds instead of truncating, so a component of 0.5 gives
						// 128.0 and then 128.
						byte r = (byte)(colorArray.GetElementAsNumber(0) * 255 + 0.5);
						byte g = (byte)(colorArray.GetElementAsNumber(1) * 255 + 0.5);
						byte b = (byte)(colorArray.GetElementAsNumber(2) * 255 + 0.5);

						result = new PdfRgbColor(r, g, b);
					}
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					PdfCosArray colorArray = new PdfCosArray();

					// Components are stored as fractions of 255, so an R of 255 becomes 1.0 and 51
					// becomes 0.2.
					colorArray.Add(new PdfCosNumber((double)value.R / 255));
					colorArray.Add(new PdfCosNumber((double)value.G / 255));
					colorArray.Add(new PdfCosNumber((double)value.B / 255));
					m_dictionary[PdfNames.C] = colorArray;
				}
				else
				{
					m_dictionary[PdfNames.C] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the boolean value that specifies whether background color extends across the viewport.
		/// </summary>
		public bool Extend
		{
			get
			{
				// A missing EA entry reads as false.
				return m_dictionary.GetBooleanOrDefault(PdfNames.EA, false);
			}
			set
			{
				m_dictionary[PdfNames.EA] = new PdfCosBoolean(value);
			}
		}
	}
}
