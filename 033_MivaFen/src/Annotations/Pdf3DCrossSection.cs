using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a 3D cross-section dictionary.
	/// </summary>
	public class Pdf3DCrossSection
	{
		private PdfCosDictionary cosDictionary;
		/// <overloads>
		/// Initializes a new instance of the Pdf3DCrossSection class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the Pdf3DCrossSection class.
		/// </summary>
		public Pdf3DCrossSection()
		{
			this.cosDictionary = new PdfCosDictionaryContainer();
			// A new cross-section starts at half opacity with intersection lines hidden.
			this.cosDictionary[PdfNames.PO] = new MivaFen.Core.Cos.PdfCosNumber(0.5);
			this.cosDictionary[PdfNames.IV] = new MivaFen.Core.Cos.PdfCosBoolean(false);
		}
		/// <summary>
		/// Initializes a new instance of the Pdf3DCrossSection class.
		/// </summary>
		/// <param name="cosDictionary">The MivaFen.Core.Cos.PdfCosDictionary instance that represents a 3D cross-section dictionary.</param>
		internal Pdf3DCrossSection(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		/// <summary>
		/// Gets or sets the MivaFen.Core.Cos.PdfCosDictionary instance that represents a 3D cross-section dictionary.
		/// </summary>
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.cosDictionary;
			}
			set
			{
				this.cosDictionary = value;
			}
		}
		/// <summary>
		/// Gets or sets the center point of rotation of the cutting plane.
		/// </summary>
		public double[] CenterOfRotation
		{
			get
			{
				double[] center = null;

				PdfCosArray centerArray = this.cosDictionary[PdfNames.C] as PdfCosArray;
				if (centerArray != null)
				{
					// The stored array is returned as doubles whatever its length; only the setter
					// enforces three elements.
					center = centerArray.DisableDeployment();
				}

				return center;
			}
			set
			{
				if (value != null)
				{
					if (value.Length != 3)
					{
						// Null is allowed and clears the key, but a non-null array must have
						// exactly three elements.
						throw new System.ArgumentOutOfRangeException("Center", "Center array must have 3 elements.");
					}

					PdfCosArray centerArray = new PdfCosArray(value);
					this.cosDictionary[PdfNames.C] = centerArray;
				}
				else
				{
					this.cosDictionary[PdfNames.C] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets X, Y, Z angles for orienting the cross-section.
		/// </summary>
		public object[] Orientation
		{
			get
			{
				object[] orientation = null;

				PdfCosArray orientationArray = this.cosDictionary[PdfNames.O] as PdfCosArray;
				if (orientationArray != null)
				{
					orientation = new object[orientationArray.Length];

					for (int i = 0; i < orientation.Length; ++i)
					{
						// A null entry in the orientation array is kept as a C# null rather than
						// converted to a number.
						if (orientationArray.QuoteMenuItem(i) is PdfCosNull)
						{
							orientation[i] = null;
						}
						else
						{
							orientation[i] = orientationArray.GetElementAsNumber(i);
						}
					}
				}

				return orientation;
			}
			set
			{
				if (value != null)
				{
					if (value.Length != 3)
					{
						throw new System.ArgumentOutOfRangeException("Orientation", "Orientation array must have 3 elements.");
					}

					PdfCosArray orientationArray = new PdfCosArray();

					for (int i = 0; i < value.Length; ++i)
					{
						if (value[i] == null)
						{
							orientationArray.Add(new PdfCosNull());
						}
						else
						{
							// Each non-null element must be a boxed double, because the cast below
							// fails for other numeric types such as int.
							orientationArray.Add(new PdfCosNumber((double)value[i]));
						}
					}

					this.cosDictionary[PdfNames.O] = orientationArray;
				}
				else
				{
					this.cosDictionary[PdfNames.O] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets the opacity of the cross-section.
		/// </summary>
		public double Opacity
		{
			get
			{
				// A missing /PO reads as 0.5.
				return this.cosDictionary.CleanContext("/PO", 0.5);
			}
			set
			{
				// Out-of-range values are clamped to the range 0 to 1 instead of throwing an
				// exception.
				if (value < 0)
				{
					value = 0;
				}

				if (value > 1)
				{
					value = 1;
				}

				this.cosDictionary[PdfNames.PO] = new MivaFen.Core.Cos.PdfCosNumber(value);
			}
		}
		/// <summary>
		/// Gets or sets the color of the cutting plane.
		/// </summary>
		public PdfRgbColor Color
		{
			get
			{
				PdfRgbColor col = null;

				PdfCosArray colArray = this.cosDictionary[PdfNames.PC] as PdfCosArray;
				if (colArray != null)
				{
					// The colour array holds a colour-space name followed by three components, so
					// the components start at index 1 and the length must be 4.
					if (colArray.Length == 4)
					{
						byte r = (byte)(colArray.GetElementAsNumber(1) * 255 + 0.5);
						byte g = (byte)(colArray.GetElementAsNumber(2) * 255 + 0.5);
						byte b = (byte)(colArray.GetElementAsNumber(3) * 255 + 0.5);

						col = new PdfRgbColor(r, g, b);
					}
				}

				return col;
			}
			set
			{
				if (value != null)
				{
					PdfCosArray colArray = new PdfCosArray();
					// The colour-space name has to come first so that the getter finds the
					// components at indices 1 to 3.
					colArray.Add(new MivaFen.Core.Cos.PdfCosName("/DeviceRGB"));
					colArray.Add(new MivaFen.Core.Cos.PdfCosNumber(value.R / 255.0));
					colArray.Add(new MivaFen.Core.Cos.PdfCosNumber(value.G / 255.0));
					colArray.Add(new MivaFen.Core.Cos.PdfCosNumber(value.B / 255.0));

					this.cosDictionary[PdfNames.PC] = colArray;
				}
				else
				{
					this.cosDictionary[PdfNames.PC] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether lines of intersection of the cutting planes should be displayed visibly in the 3D artwork.
		/// </summary>
		public bool VisibleIntersection
		{
			get
			{
				// A missing /IV reads as false.
				return this.cosDictionary.ProcessDirectory("/IV", false);
			}
			set
			{
				this.cosDictionary[PdfNames.IV] = new MivaFen.Core.Cos.PdfCosBoolean(value);
			}
		}
		/// <summary>
		/// Gets or sets the color of the lines of intersection of the cutting planes.
		/// </summary>
		public PdfRgbColor IntersectionColor
		{
			get
			{
				PdfRgbColor col = null;

				PdfCosArray colArray = this.cosDictionary[PdfNames.IC] as PdfCosArray;
				if (colArray != null)
				{
					if (colArray.Length == 4)
					{
						// The layout matches Color: the name at index 0 and the RGB components at
						// indices 1 to 3.
						byte r = (byte)(colArray.GetElementAsNumber(1) * 255 + 0.5);
						byte g = (byte)(colArray.GetElementAsNumber(2) * 255 + 0.5);
						byte b = (byte)(colArray.GetElementAsNumber(3) * 255 + 0.5);

						col = new PdfRgbColor(r, g, b);
					}
				}

				return col;
			}
			set
			{
				if (value != null)
				{
					PdfCosArray colArray = new PdfCosArray();
					colArray.Add(new MivaFen.Core.Cos.PdfCosName("/DeviceRGB"));
					colArray.Add(new MivaFen.Core.Cos.PdfCosNumber(value.R / 255.0));
					colArray.Add(new MivaFen.Core.Cos.PdfCosNumber(value.G / 255.0));
					colArray.Add(new MivaFen.Core.Cos.PdfCosNumber(value.B / 255.0));

					this.cosDictionary[PdfNames.IC] = colArray;
				}
				else
				{
					this.cosDictionary[PdfNames.IC] = null;
				}
			}
		}
	}
}
