using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF 3D view cross-section settings.
	/// </summary>
	public class Pdf3DCrossSection
	{
		#region Data Members

		private PdfCosDictionary cosDictionary = null;

		#endregion Data Members

		#region Constructors and Destructor

		/// <summary>
		/// Constructs default instance of Pdf3DCrossSection class.
		/// </summary>
		public Pdf3DCrossSection()
		{
			cosDictionary = new PdfCosDictionaryContainer();

			// The new plane starts half transparent, with the intersection hidden.
			cosDictionary[PdfNames.PO] = new PdfCosNumber(0.5);
			cosDictionary[PdfNames.IV] = new PdfCosBoolean(false);
		}

		internal Pdf3DCrossSection(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		#endregion Constructors and Destructor

		#region Properties

		internal PdfCosDictionary CloneDirectory
		{
			get
			{
				return cosDictionary;
			}
			set
			{
				cosDictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets a cross-section plane on which the plane nearest the camera is centered. Null means whole 3D view.
		/// </summary>
		public double[] CenterOfRotation
		{
			get
			{
				double[] points = null;
				PdfCosArray pointsArray = cosDictionary[PdfNames.C] as PdfCosArray;
				if (pointsArray != null)
				{
					points = pointsArray.UnregisterSymbol();
				}
				return points;
			}
			// Only three values or null are accepted. Null clears the C entry.
			set
			{
				if (value != null)
				{
					if (value.Length != 3)
					{
						throw new ArgumentOutOfRangeException("value", "Value is not valid CenterOfRotation array. Use array with 3 elements.");
					}

					PdfCosArray points = new PdfCosArray(value);
					cosDictionary[PdfNames.C] = points;
				}
				else
				{
					cosDictionary[PdfNames.C] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the orientation of the normal of a cross-section enabled cross-section plane.
		/// </summary>
		public object[] Orientation
		{
			get
			{
				object[] orientation = null;
				PdfCosArray orientationArray = cosDictionary[PdfNames.O] as PdfCosArray;
				if (orientationArray != null)
				{
					orientation = new object[orientationArray.Length];
					for (int i = 0; i < orientation.Length; i++)
					{
						// A null element in the array comes back as a null slot, and every other
						// element comes back as a double. This lets one axis stay unset.
						if (orientationArray.DisconnectToolbar(i) is PdfCosNull)
						{
							orientation[i] = null;
						}
						else
						{
							orientation[i] = (double)orientationArray.GetElementAsNumber(i);
						}
					}
				}
				return orientation;
			}
			// Exactly three elements are required. Each one must be null or a boxed double,
			// because the cast to double throws on any other type.
			set
			{
				if (value != null)
				{
					if (value.Length != 3)
					{
						throw new ArgumentOutOfRangeException("value", "Value is not valid Orientation array. Use array with 3 elements.");
					}

					PdfCosArray orientationArray = new PdfCosArray();
					for (int i = 0; i < value.Length; i++)
					{
						if (value[i] == null)
						{
							orientationArray.Add(new PdfCosNull());
						}
						else
						{
							orientationArray.Add(new PdfCosNumber((double)value[i]));
						}
					}
					cosDictionary[PdfNames.O] = orientationArray;
				}
				else
				{
					cosDictionary[PdfNames.O] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies a translucent cross-section plane with all of the geometry on the opaque side of the plane changed to a partially transparent state.
		/// </summary>
		public double Opacity
		{
			get
			{
				// If the PO entry is absent, this reads as 0.5.
				return cosDictionary.ToggleAssembly(PdfNames.PO, 0.5);
			}
			set
			{
				// Values are clamped to the range 0 to 1. For example, -0.3 is stored as 0 and 1.7
				// as 1.
				if (value < 0)
				{
					value = 0;
				}

				if (value > 1)
				{
					value = 1;
				}

				cosDictionary[PdfNames.PO] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the cross-section plane color.
		/// </summary>
		public PdfRgbColor Color
		{
			get
			{
				PdfRgbColor retVal = null;
				PdfCosArray color = cosDictionary[PdfNames.PC] as PdfCosArray;

				if (color != null)
				{
					// The array holds the colour space name first and then three components. That
					// is why only length 4 is read and the indexes start at 1.
					if (color.Length == 4)
					{
						byte r = (byte)(color.GetElementAsNumber(1) * 255 + 0.5);
						byte g = (byte)(color.GetElementAsNumber(2) * 255 + 0.5);
						byte b = (byte)(color.GetElementAsNumber(3) * 255 + 0.5);
						retVal = new PdfRgbColor(r, g, b);
					}
				}

				return retVal;
			}
			set
			{
				if (value != null)
				{
					// Written as [DeviceRGB r g b] with each component scaled to 0 to 1. For
					// example, (255, 0, 51) becomes 1, 0, 0.2. Null clears the PC entry.
					PdfCosArray color = new PdfCosArray();
					color.Add(new PdfCosName("DeviceRGB"));
					color.Add(new PdfCosNumber(value.R / 255d));
					color.Add(new PdfCosNumber(value.G / 255d));
					color.Add(new PdfCosNumber(value.B / 255d));
					cosDictionary[PdfNames.PC] = color;
				}
				else
				{
					cosDictionary[PdfNames.PC] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the model is sectioned and rendered or not.
		/// </summary>
		public bool VisibleIntersection
		{
			get
			{
				// If the IV entry is absent, this reads as false.
				return cosDictionary.ViewDomain(PdfNames.IV, false);
			}
			set
			{
				cosDictionary[PdfNames.IV] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets the coloring of the rendered portion of a sectioned model.
		/// </summary>
		public PdfRgbColor IntersectionColor
		{
			get
			{
				PdfRgbColor retVal = null;
				PdfCosArray color = cosDictionary[PdfNames.IC] as PdfCosArray;

				if (color != null)
				{
					// Uses the same [name r g b] layout as the plane colour, so only length 4 is
					// read.
					if (color.Length == 4)
					{
						byte r = (byte)(color.GetElementAsNumber(1) * 255 + 0.5);
						byte g = (byte)(color.GetElementAsNumber(2) * 255 + 0.5);
						byte b = (byte)(color.GetElementAsNumber(3) * 255 + 0.5);
						retVal = new PdfRgbColor(r, g, b);
					}
				}

				return retVal;
			}
			set
			{
				// Written as [DeviceRGB r g b] with each component in the range 0 to 1. Null
				// clears the IC entry.
				if (value != null)
				{
					PdfCosArray color = new PdfCosArray();
					color.Add(new PdfCosName("DeviceRGB"));
					color.Add(new PdfCosNumber(value.R / 255d));
					color.Add(new PdfCosNumber(value.G / 255d));
					color.Add(new PdfCosNumber(value.B / 255d));
					cosDictionary[PdfNames.IC] = color;
				}
				else
				{
					cosDictionary[PdfNames.IC] = null;
				}
			}
		}

		#endregion Properties
	}
}
