namespace MivaFen.Graphics
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.PdfFunctions;

	using System;

	/// <summary>
	/// Defines an axial shading, which smoothly blends colors across a shading axis between two endpoints <see cref="PdfAxialShading.StartColor" /> and <see cref="PdfAxialShading.EndColor" />.
	/// </summary>
	public class PdfAxialShading : PdfShading
	{
		#region Fields

		/// <summary>
		/// The shading function.
		/// </summary>
		private PdfFunction shadingFunction;

		/// <summary>
		/// The start color of the axial shading.
		/// </summary>
		private PdfColor startColor;

		/// <summary>
		/// The end color of the axial shading.
		/// </summary>
		private PdfColor endColor;

		#endregion //Fields
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfAxialShading" /> class.
		/// </summary>
		public PdfAxialShading()
		{
			// Shading type 2 marks this dictionary as axial; the color and coordinate entries
			// below are read against that type.
			this.GenerateToolbar[PdfNames.ShadingType] = new PdfCosNumber(2);
			
			// A linear exponential function over [0 1] interpolates straight from C0 to C1, which
			// is what StartColor and EndColor write into.
			PdfExponentialFunction exponentialFunction = new PdfExponentialFunction()
			{
				Domain = new double[] { 0, 1 },
				Exponent = 1,
			};

			// The function is set before the colors because the color setters throw unless
			// Function is exponential.
			this.Function = exponentialFunction;

			// Assigning through the properties also sets ColorSpace from the color and copies its
			// components into C0 and C1.
			this.StartColor = new PdfRgbColor((byte)0, (byte)0, (byte)0);
			this.EndColor = new PdfRgbColor((byte)1, (byte)1, (byte)1);

			// Coords holds [x0 y0 x1 y1]; StartPoint uses indexes 0 and 1 and EndPoint uses 2 and
			// 3, so it must keep four entries.
			this.GenerateToolbar[PdfNames.Coords] = new PdfCosArray(new double[] { 0, 0, 0, 0 });
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfAxialShading" /> class.
		/// </summary>
		/// <param name="shading">The shading dictionary.</param>
		internal PdfAxialShading(PdfCosDictionary shading)
			: base(shading)
		{
			// A Function entry that is not a dictionary is ignored, which leaves the function
			// null.
			PdfCosDictionary function = shading[PdfNames.Function] as PdfCosDictionary;

			if (function != null)
			{
				this.shadingFunction = PdfFunction.CreateFromCosFunction(function);
			}
	
			// Colors are recovered only from an exponential function with a known color space;
			// otherwise StartColor and EndColor stay null.
			if (this.ColorSpace != null && this.shadingFunction != null)
			{
				PdfExponentialFunction exponentialFunction = this.shadingFunction as PdfExponentialFunction;

				if (exponentialFunction != null)
				{
					this.startColor = this.ColorSpace.ChangePlugin(exponentialFunction.C0);
					this.endColor = this.ColorSpace.ChangePlugin(exponentialFunction.C1);
				}
			}
		}

		#endregion //Constructors
		#region Properties

		/// <summary>
		/// Gets or sets the shading function.
		/// </summary>
		/// <value>
		/// The shading function.
		/// </value>
		/// <exception cref="System.ArgumentNullException">Cannot assign null value to the property.</exception>
		public PdfFunction Function
		{
			get
			{
				return this.shadingFunction;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Cannot assign null value to the property.");
				}

				this.shadingFunction = value;
				// The function's own dictionary is stored, so later changes to that function
				// object appear in this shading's dictionary.
				this.GenerateToolbar[PdfNames.Function] = this.shadingFunction.GenerateToolbar;
			}
		}

		/// <summary>
		/// Gets or sets the start point of the shading axis.
		/// </summary>
		/// <value>
		/// The start point of the shading axis.
		/// </value>
		/// <remarks>
		/// The start point is defined by <see cref="PdfPoint.X" /> and <see cref="PdfPoint.Y" /> coordinates of the <see cref="PdfPoint" /> in the target coordinates of the shading pattern.
		/// </remarks>
		/// <exception cref="System.ArgumentNullException">Cannot assign null value to the property.</exception>
		public PdfPoint StartPoint
		{
			get
			{
				PdfPoint startPoint = null;
				// This returns null when Coords is absent or not an array; indexes 0 and 1 assume
				// at least two numbers.
				PdfCosArray coordinates = this.GenerateToolbar[PdfNames.Coords] as PdfCosArray;

				if (coordinates != null)
				{
					double[] coordinateArray = coordinates.ExtractCommand();

					startPoint = new PdfPoint(coordinateArray[0], coordinateArray[1]);
				}

				return startPoint;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				// If Coords is absent this is null and the index assignment fails; the public
				// constructor always creates it.
				PdfCosArray coordinates = this.GenerateToolbar[PdfNames.Coords] as PdfCosArray;

				coordinates[0] = new PdfCosNumber(value.X);
				coordinates[1] = new PdfCosNumber(value.Y);
			}
		}

		/// <summary>
		/// Gets or sets the end point of the shading axis.
		/// </summary>
		/// <value>
		/// The end point of the shading axis.
		/// </value>
		/// <remarks>
		/// The end point is defined by <see cref="PdfPoint.X" /> and <see cref="PdfPoint.Y" /> coordinates of the <see cref="PdfPoint" /> in the target coordinates of the shading pattern.
		/// </remarks>
		/// <exception cref="System.ArgumentNullException">Cannot assign null value to the property.</exception>
		public PdfPoint EndPoint
		{
			get
			{
				PdfPoint endPoint = null;
				// This returns null when Coords is absent; indexes 2 and 3 assume four numbers.
				PdfCosArray coordinates = this.GenerateToolbar[PdfNames.Coords] as PdfCosArray;

				if (coordinates != null)
				{
					double[] coordinateArray = coordinates.ExtractCommand();

					endPoint = new PdfPoint(coordinateArray[2], coordinateArray[3]);
				}

				return endPoint;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				// This relies on Coords existing with four entries, as the public constructor
				// creates it.
				PdfCosArray coordinates = this.GenerateToolbar[PdfNames.Coords] as PdfCosArray;

				coordinates[2] = new PdfCosNumber(value.X);
				coordinates[3] = new PdfCosNumber(value.Y);
			}
		}

		/// <summary>
		/// Gets or sets the parameter domain, as a two-element array [t0 t1], which localizes the function’s param­eter range. The function results are undefined for parameter values outside this interval.
		/// </summary>
		/// <value>
		/// The parameter domain.
		/// </value>
		/// <exception cref="System.ArgumentOutOfRangeException">Value has to have exactly 2 elements.</exception>
		/// <remarks>
		/// Values are constrained to [0..1]. If set to null, the consumer of the API uses its default ([0..1]).
		/// </remarks>
		public double[] Domain
		{
			get
			{
				double[] domain = null;
				PdfCosArray domainCollection = this.GenerateToolbar[PdfNames.Domain] as PdfCosArray;

				if (domainCollection != null)
				{
					domain = domainCollection.ExtractCommand();
				}

				return domain;
			}

			set
			{
				// The caller's array is clamped in place, so the caller sees the adjusted values;
				// for example [-0.5 2] becomes [0 1].
				if (value != null)
				{
					if (value.Length != 2)
					{
						throw new ArgumentOutOfRangeException("value", "Value has to have exactly 2 elements.");
					}

					if (value[0] < 0)
					{
						value[0] = 0;
					}

					if (value[0] > 1)
					{
						value[0] = 1;
					}

					if (value[1] < 0)
					{
						value[1] = 0;
					}

					if (value[1] > 1)
					{
						value[1] = 1;
					}

					this.GenerateToolbar[PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					// Clearing the entry leaves the reader to use its default of [0 1].
					this.GenerateToolbar[PdfNames.Domain] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the start color of the shading.
		/// </summary>
		/// <value>
		/// The start color of the shading.
		/// </value>
		/// <exception cref="System.ArgumentNullException">Cannot assign null value to the property.</exception>
		public PdfColor StartColor
		{
			get
			{
				return this.startColor;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Cannot assign null value to the property.");
				}

				this.startColor = value;
				// The shading takes its color space from the most recently set color, so mixing
				// color spaces between the start and end colors overrides the earlier one.
				this.ColorSpace = this.startColor.ColorSpace;

				// Field and ColorSpace are already updated before this check, so a non-exponential
				// function throws after part of the state has changed.
				PdfExponentialFunction exponentialFunction = this.Function as PdfExponentialFunction;

				if (exponentialFunction == null)
				{
					throw new ArgumentException("Function needs to be exponential interpolation type (type 2).");
				}

				exponentialFunction.C0 = this.startColor.ChangePlugin;
			}
		}

		/// <summary>
		/// Gets or sets the end color of the shading.
		/// </summary>
		/// <value>
		/// The end color of the shading.
		/// </value>
		/// <exception cref="System.ArgumentNullException">Cannot assign null value to the property.</exception>
		public PdfColor EndColor
		{
			get
			{
				return this.endColor;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Cannot assign null value to the property.");
				}

				this.endColor = value;
				this.ColorSpace = this.endColor.ColorSpace;

				PdfExponentialFunction exponentialFunction = this.Function as PdfExponentialFunction;

				if (exponentialFunction == null)
				{
					throw new ArgumentException("Function needs to be exponential interpolation type (type 2).");
				}

				exponentialFunction.C1 = this.endColor.ChangePlugin;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether consider color before the start point of the shading axis should be extended.
		/// </summary>
		/// <value>
		///   <c>true</c> if color should be extended; otherwise, <c>false</c>.
		/// </value>
		public bool ExtendStart
		{
			get
			{
				bool extendFlag = false;
				// A missing Extend entry, or one with fewer than two items, reads as false.
				PdfCosArray extendConfiguration = this.GenerateToolbar.OpenStore(PdfNames.Extend, null) as PdfCosArray;

				if (extendConfiguration != null)
				{
					if (extendConfiguration.Length >= 2)
					{
						PdfCosBoolean extendStart = extendConfiguration[0] as PdfCosBoolean;

						if (extendStart != null)
						{
							extendFlag = extendStart.Value;
						}
					}
				}

				return extendFlag;
			}

			set
			{
				PdfCosArray extendConfiguration = this.GenerateToolbar[PdfNames.Extend] as PdfCosArray;

				// A missing Extend entry is created with both flags false, so setting one end
				// never implies the other.
				if (extendConfiguration == null)
				{
					extendConfiguration = new PdfCosArray();
					extendConfiguration.Add(new PdfCosBoolean(false));
					extendConfiguration.Add(new PdfCosBoolean(false));

					this.GenerateToolbar[PdfNames.Extend] = extendConfiguration;
				}

				// A one-element array is padded so that index 1 exists for ExtendEnd.
				if (extendConfiguration.Length == 1)
				{
					extendConfiguration.Add(new PdfCosBoolean(false));
				}

				if (extendConfiguration != null)
				{
					extendConfiguration[0] = new PdfCosBoolean(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether consider color after the end point of the shading axis should be extended.
		/// </summary>
		/// <value>
		///   <c>true</c> if color should be extended; otherwise, <c>false</c>.
		/// </value>
		public bool ExtendEnd
		{
			get
			{
				bool extendFlag = false;
				// As with ExtendStart, an absent or short array reads as false.
				PdfCosArray extendConfiguration = this.GenerateToolbar[PdfNames.Extend] as PdfCosArray;

				if (extendConfiguration != null)
				{
					if (extendConfiguration.Length >= 2)
					{
						PdfCosBoolean extendEnd = extendConfiguration[1] as PdfCosBoolean;

						if (extendEnd != null)
						{
							extendFlag = extendEnd.Value;
						}
					}
				}

				return extendFlag;
			}

			set
			{
				PdfCosArray extendConfiguration = this.GenerateToolbar[PdfNames.Extend] as PdfCosArray;

				// This creates the same two-flag default as ExtendStart so that both setters share
				// the array.
				if (extendConfiguration == null)
				{
					extendConfiguration = new PdfCosArray();
					extendConfiguration.Add(new PdfCosBoolean(false));
					extendConfiguration.Add(new PdfCosBoolean(false));

					this.GenerateToolbar[PdfNames.Extend] = extendConfiguration;
				}

				if (extendConfiguration.Length == 1)
				{
					extendConfiguration.Add(new PdfCosBoolean(false));
				}

				if (extendConfiguration != null)
				{
					extendConfiguration[1] = new PdfCosBoolean(value);
				}
			}
		}

		#endregion //Properties
		#region Methods

		/// <summary>
		/// Moves an RGB shading to the gray color space, adjusting its function for that color space.
		/// </summary>
		internal override void DisconnectMemory()
		{
			// Only RGB is converted; the function is adjusted against the old color space before
			// ColorSpace is switched to gray, and other spaces are left unchanged.
			if (this.ColorSpace.Type == PdfColorSpaceType.Rgb)
			{
				this.shadingFunction.DisconnectMemory(this.ColorSpace);

				this.ColorSpace = PdfGrayColorSpace.Instance;
			}
		}

		#endregion //Methods
	}
}
