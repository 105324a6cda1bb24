using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents Pdf 3d annotation cross section.
	/// </summary>
	public class Pdf3DCrossSection
	{
		private PdfCosDictionary m_dictionary;

		/// <summary>
		/// Initializes new instance of Pdf3DCrossSection class.
		/// </summary>
		public Pdf3DCrossSection()
		{
			// Opacity starts at 0.5 and intersection visibility off, matching the getter defaults.
			m_dictionary = new PdfCosDictionaryContainer();
			m_dictionary[PdfNames.PO] = new PdfCosNumber(0.5);
			m_dictionary[PdfNames.IV] = new PdfCosBoolean(false);
		}

		internal Pdf3DCrossSection(PdfCosDictionary dictionary)
		{
			m_dictionary = dictionary;
		}

		internal PdfCosDictionary Dictionary
		{
			get { return m_dictionary; }
			set { m_dictionary = value; }
		}

		/// <summary>
		/// Gets or sets the coordinates of cross section center of rotation.
		/// </summary>
		public double[] CenterOfRotation
		{
			get
			{
				double[] result = null;
				PdfCosArray array = m_dictionary[PdfNames.C] as PdfCosArray;

				if (array != null)
				{
					// The array is converted each time, so changing the returned array does not
					// change the dictionary.
					result = array.ToRealArray();
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					// Anything other than three coordinates is rejected before the dictionary is
					// touched; null removes the entry.
					if (value.Length != 3)
					{
						throw new ArgumentOutOfRangeException(Strings.ArrayMustHaveXElements, "3");
					}

					PdfCosArray array = new PdfCosArray(value);

					m_dictionary[PdfNames.C] = array;
				}
				else
				{
					m_dictionary[PdfNames.C] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a array of cross section slice normal orientation axes.
		/// </summary>
		public object[] Orientation
		{
			get
			{
				object[] result = null;
				PdfCosArray m_array = m_dictionary[PdfNames.O] as PdfCosArray;

				if (m_array != null)
				{
					// Null entries are kept as null so that an unspecified axis reads back in the
					// same position.
					result = new object[m_array.Length];

					for (int i = 0; i < result.Length; i++)
					{
						if (m_array[i] is PdfCosNull)
						{
							result[i] = null;
						}
						else
						{
							// Non-null entries read back as numbers from the array.
							result[i] = m_array.GetElementAsNumber(i);
						}
					}
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					// Exactly three axes are required; null removes the entry.
					if (value.Length != 3)
					{
						throw new ArgumentOutOfRangeException(Strings.ArrayMustHaveXElements, "3");
					}

					PdfCosArray array = new PdfCosArray();

					for (int i = 0; i < value.Length; i++)
					{
						if (value[i] == null)
						{
							array.Add(new PdfCosNull());
						}
						else
						{
							// Each non-null element is cast to double, so values must be boxed
							// doubles or the cast throws.
							array.Add(new PdfCosNumber((double)value[i]));
						}
					}

					m_dictionary[PdfNames.O] = array;
				}
				else
				{
					m_dictionary[PdfNames.O] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the cross section slice opacity value.
		/// </summary>
		public double Opacity
		{
			get
			{
				return m_dictionary.GetNumberOrDefault(PdfNames.PO, 0.5);
			}
			set
			{
				// Values outside 0..1 are clamped instead of rejected, e.g. 1.7 is stored as 1.
				if (value < 0)
				{
					value = 0;
				}

				if (value > 1)
				{
					value = 1;
				}

				m_dictionary[PdfNames.PO] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the cross section slice color.
		/// </summary>
		public PdfRgbColor Color
		{
			get
			{
				PdfRgbColor result = null;
				PdfCosArray m_array = m_dictionary[PdfNames.PC] as PdfCosArray;

				if (m_array != null)
				{
					// The array holds the colour space name followed by three components, so
					// length is 4 and components start at index 1.
					if (m_array.Length == 4)
					{
						byte r = (byte)(m_array.GetElementAsNumber(1) * 255 + 0.5);
						byte g = (byte)(m_array.GetElementAsNumber(2) * 255 + 0.5);
						byte b = (byte)(m_array.GetElementAsNumber(3) * 255 + 0.5);

						result = new PdfRgbColor(r, g, b);
					}
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					PdfCosArray m_array = new PdfCosArray();

					// The colour space name comes first, ahead of the components.
					m_array.Add(new PdfCosName("DeviceRGB"));
					m_array.Add(new PdfCosNumber((double)value.R / 255));
					m_array.Add(new PdfCosNumber((double)value.G / 255));
					m_array.Add(new PdfCosNumber((double)value.B / 255));
					m_dictionary[PdfNames.PC] = m_array;
				}
				else
				{
					m_dictionary[PdfNames.PC] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the boolean value that specifies whether the PO and PC properties should become active when the slice intersects the artwork.
		/// </summary>
		public bool VisibleIntersection
		{
			get
			{
				// A missing entry reads as false.
				return m_dictionary.GetBooleanOrDefault(PdfNames.IV, false);
			}
			set
			{
				m_dictionary[PdfNames.IV] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets the color to use when the slice intersects the artwork.
		/// </summary>
		public PdfRgbColor IntersectionColor
		{
			get
			{
				PdfRgbColor result = null;
				PdfCosArray m_array = m_dictionary[PdfNames.IC] as PdfCosArray;

				if (m_array != null)
				{
					if (m_array.Length == 4)
					{
						// Same layout as Color: index 0 is the colour space name.
						byte r = (byte)(m_array.GetElementAsNumber(1) * 255 + 0.5);
						byte g = (byte)(m_array.GetElementAsNumber(2) * 255 + 0.5);
						byte b = (byte)(m_array.GetElementAsNumber(3) * 255 + 0.5);

						result = new PdfRgbColor(r, g, b);
					}
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					PdfCosArray m_array = new PdfCosArray();

					m_array.Add(new PdfCosName("DeviceRGB"));
					m_array.Add(new PdfCosNumber((double)value.R / 255));
					m_array.Add(new PdfCosNumber((double)value.G / 255));
					m_array.Add(new PdfCosNumber((double)value.B / 255));
					m_dictionary[PdfNames.IC] = m_array;
				}
				else
				{
					m_dictionary[PdfNames.IC] = null;
				}
			}
		}
	}
}
