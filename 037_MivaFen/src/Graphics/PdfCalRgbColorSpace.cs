using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
	/// Represents CalRGB color space.
	/// </summary>
    public class PdfCalRgbColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Used when the space is read from an existing document, so the array is kept as given and
		/// nothing is added to it.
		/// </summary>
		internal PdfCalRgbColorSpace( PdfCosArray cosArray )
			:base( cosArray )
		{
			type = PdfColorSpaceType.CalRgb;
			// The buffer is shared by every ToggleAspect call on this instance, so concurrent calls
			// on one instance overwrite each other's intermediate values.
			colorBuffer = new double[32];
		}

		/// <summary>
		/// Initializes and returns a new instance of the MivaFen.Graphics.PdfCalRgbColorSpace class.
		/// </summary>
		public PdfCalRgbColorSpace()
			: base( new PdfCosArray() )
		{
			// Element 0 holds the family name and element 1 the parameter dictionary; every
			// property below reads the dictionary at index 1.
			BuildPartition.Add( PdfNames.CalRGB );
			BuildPartition.Add( new PdfCosDictionary() );
			// Set through the property so a new space always has the three-value white point the
			// setter requires.
			WhitePoint = new double[] { 0.9505, 1, 1.0890 };
			type = PdfColorSpaceType.CalRgb;
			colorBuffer = new double[32];
		}

		internal PdfCosArray BuildPartition
		{
			get
			{
				return this.ChangeEditor as PdfCosArray;
			}
		}

		/// <summary>
		/// Gets or sets 3 value array representing the WhitePoint.
		/// </summary>
        public double[] WhitePoint
		{
			get
			{
				double[] retVal = null;
				// Throws if element 1 is absent or not a dictionary, for example when the array
				// was read from a malformed definition.
				PdfCosArray whitePoint = (this.BuildPartition[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
				if ( whitePoint != null )
				{
                    retVal = whitePoint.CloneView();
				}

				return retVal;
			}
			set
			{
                // Unlike the other parameters, a white point cannot be removed, so null is
                // rejected here.
                if (value == null || value.Length != 3)
				{
					throw new ArgumentOutOfRangeException( MemoryInfo.BatchBuildMethod(34335), MemoryInfo.BatchBuildMethod(34356) );
				}

				(this.BuildPartition[1] as PdfCosDictionary)[ PdfNames.WhitePoint ] = new PdfCosArray( value );
			}
		}

		/// <summary>
		/// Gets or sets 3 value array representing the BlackPoint.
		/// </summary>
        public double[] BlackPoint
		{
			get
			{
				double[] retVal = null;
				PdfCosArray blackPoint = (this.BuildPartition[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
				if ( blackPoint != null )
				{
					retVal = blackPoint.CloneView();
				}

				return retVal;
			}
			set
			{
                if (value != null && value.Length != 3)
				{
					throw new ArgumentOutOfRangeException( MemoryInfo.BatchBuildMethod(34433), MemoryInfo.BatchBuildMethod(34454) );
				}

				PdfCosDictionary dictionary = this.BuildPartition[1] as PdfCosDictionary;

				// Assigning null clears the entry, so the getter then returns null and conversion
				// falls back to its defaults.
				if ( value != null )
				{
                    dictionary[PdfNames.BlackPoint] = new PdfCosArray(value);
				}
				else
				{
					dictionary[ PdfNames.BlackPoint ] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets 3 value array representing the Gamma.
		/// </summary>
        public double[] Gamma
		{
			get
			{
				double[] retVal = null;
				PdfCosArray gamma = (this.BuildPartition[1] as PdfCosDictionary)[PdfNames.Gamma] as PdfCosArray;
				if ( gamma != null )
				{
					retVal = gamma.CloneView();
				}

				return retVal;
			}
			set
			{
                if (value != null)
				{
                    if (value.Length != 3)
					{
						throw new ArgumentOutOfRangeException( MemoryInfo.BatchBuildMethod(34838), MemoryInfo.BatchBuildMethod(34849) );
					}
				}

				PdfCosDictionary dictionary = this.BuildPartition[1] as PdfCosDictionary;

				if ( value != null )
				{
                    dictionary[PdfNames.Gamma] = new PdfCosArray(value);
				}
				else
				{
					dictionary[ PdfNames.Gamma ] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets 9 value array representing the Matrix.
		/// </summary>
        public double[] Matrix
		{
			get
			{
				double[] retVal = null;
				PdfCosArray matrix = (this.BuildPartition[1] as PdfCosDictionary)[PdfNames.Matrix] as PdfCosArray;

				if ( matrix != null )
				{
					retVal = matrix.CloneView();
				}

				return retVal;
			}
			set
			{
                if (value != null && value.Length != 9)
				{
					throw new ArgumentOutOfRangeException( MemoryInfo.BatchBuildMethod(34916), MemoryInfo.BatchBuildMethod(34929) );
				}

				PdfCosDictionary dictionary = this.BuildPartition[1] as PdfCosDictionary;

				if ( value != null )
				{
                    dictionary[PdfNames.Matrix] = new PdfCosArray(value);
				}
				else
				{
					dictionary[ PdfNames.Matrix ] = null;
				}
			}
		}

		/// <summary>
		/// Gets number of color values associated with the color space. Always return 3.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 3;
			}
		}

		/// <summary>
		/// Reported as plain RGB rather than CalRgb, since the conversion output is RGB.
		/// </summary>
		internal override PdfColorSpaceType SaveQueue
		{
			get
			{
				return PdfColorSpaceType.Rgb;
			}
		}

		/// <summary>
		/// Converts the color component values contained in the source array to their corresponding RGB values. Thread safe.
		/// </summary>
		/// <param name="color">Source Pdf color.</param>
		/// <param name="colorOffset">Index within color from which we will start reading color components.</param>
		/// <param name="rgb">Array which will contain transformed color.</param>
		/// <param name="rgbOffset">Index within RGB array which we wlll start from writing transformed color.</param>
		/// <param name="threadID">The ID of a thread calling this method.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public override void ConvertToRgb( double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID )
		{
			// A missing Gamma means no curve: 1 for each component, so the power step leaves
			// values unchanged apart from rounding.
			double[] gamma = Gamma;
			if ( gamma == null )
			{
				gamma = new double[] { 1, 1, 1 };
			}

			double[] colorBuffer = new double[ 3 ];
			Array.Copy( color, colorOffset, colorBuffer, 0, 3 );

			//Step 1: Apply color calibration.
			for ( int i = 0; i < 3; i++ )
			{
				// Quantizing to 0..255 before applying gamma makes the result match 8-bit input;
				// for example 0.5 becomes 128, and with gamma 2.2 that gives round(255 *
				// (128/255)^2.2) = 56, or about 0.22.
				colorBuffer[ i ] = ( int )( 255 * colorBuffer[ i ] + 0.5 );

				colorBuffer[ i ] = ( int )(255 * Math.Pow( colorBuffer[ i ] / 255, gamma[ i ] ) + 0.5);

				colorBuffer[ i ] = colorBuffer[ i ] / 255;
			}

			// Matrix is stored in column order: entries 0, 3 and 6 feed the first output, so the
			// default is the identity.
			double[] matrix = Matrix;
			if ( matrix == null )
			{
				matrix = new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
			}

			double a = matrix[ 0 ] * colorBuffer[ 0 ] + matrix[ 3 ] * colorBuffer[ 1 ] + matrix[ 6 ] * colorBuffer[ 2 ];
			double b = matrix[ 1 ] * colorBuffer[ 0 ] + matrix[ 4 ] * colorBuffer[ 1 ] + matrix[ 7 ] * colorBuffer[ 2 ];
			double c = matrix[ 2 ] * colorBuffer[ 0 ] + matrix[ 5 ] * colorBuffer[ 1 ] + matrix[ 8 ] * colorBuffer[ 2 ];

			//Step 2: Transform form XYZ to CIE RGB.
			double[] cie = new double[ 3 ];

			// These constants map XYZ to linear RGB with a D65 white; the white point property is
			// not used in the conversion.
			cie[ 0 ] = a * 3.240479 - b * 1.537150 - c * 0.498535;
			cie[ 1 ] = - a * 0.969256 + b * 1.875992 + c * 0.041556;
			cie[ 2 ] = a * 0.055648 - b * 0.204043 + c * 1.057311;

			for ( int i = 0; i < 3; i++ )
			{
				// Linear values at or below 0.0031308 use the straight segment, and larger ones
				// use the 1/2.4 power curve.
				cie[ i ] = cie[ i ] <= 0.0031308 ?
					12.92 * cie[ i ] :
					1.055 * Math.Pow( cie[ i ], 1.0 / 2.4 ) - 0.055;

				// Clamped after encoding because out-of-gamut colors give values below 0 or above
				// 1, which would wrap when cast to byte.
				cie[ i ] = ( cie[ i ] > 1 ? 1 : ( cie[ i ] < 0 ? 0 : cie[ i ] ) );
			}

			rgb[ rgbOffset ] = ( byte )( 255 * cie[ 0 ] + 0.5 );
			rgb[ rgbOffset + 1 ] = ( byte )( 255 * cie[ 1 ] + 0.5 );
			rgb[ rgbOffset + 2 ] = ( byte )( 255 * cie[ 2 ] + 0.5 );
		}

		/// <summary>
		/// Same steps as ConvertToRgb but leaves doubles in 0..1 in the destination instead of
		/// bytes, and it uses the instance buffer.
		/// </summary>
		internal override void ToggleAspect( double[] source, int sourceOffset, double[] destination, int destinationOffset )
		{
			double[] gamma = Gamma;
			if ( gamma == null )
			{
				gamma = new double[] { 1, 1, 1 };
			}

			System.Array.Copy(source, sourceOffset, this.colorBuffer, 0, 3);

			//Step 1: Apply color calibration.
			for ( int i = 0; i < 3; i++ )
			{
				this.colorBuffer[ i ] = ( int )( 255 * this.colorBuffer[ i ] + 0.5 );

				this.colorBuffer[ i ] = ( int )( 255 * System.Math.Pow( this.colorBuffer[ i ] / 255, gamma[ i ] ) + 0.5 );
				this.colorBuffer[ i ] = this.colorBuffer[ i ] / 255;
			}

			double[] matrix = Matrix;
			if ( matrix == null )
			{
				matrix = new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
			}

			double a = matrix[ 0 ] * this.colorBuffer[ 0 ] + matrix[ 3 ] * this.colorBuffer[ 1 ] + matrix[ 6 ] * this.colorBuffer[ 2 ];
			double b = matrix[ 1 ] * this.colorBuffer[ 0 ] + matrix[ 4 ] * this.colorBuffer[ 1 ] + matrix[ 7 ] * this.colorBuffer[ 2 ];
			double c = matrix[ 2 ] * this.colorBuffer[ 0 ] + matrix[ 5 ] * this.colorBuffer[ 1 ] + matrix[ 8 ] * this.colorBuffer[ 2 ];

			//Step 2: Transform form XYZ to CIE RGB.
			destination[ destinationOffset ] = a * 3.240479 - b * 1.537150 - c * 0.498535;
			destination[ destinationOffset + 1 ] = -a * 0.969256 + b * 1.875992 + c * 0.041556;
			destination[ destinationOffset + 2 ] = a * 0.055648 - b * 0.204043 + c * 1.057311;

			for ( int i = 0; i < 3; i++ )
			{
				destination[ destinationOffset + i ] = destination[ destinationOffset + i ] <= 0.0031308 ?
					12.92 * destination[ destinationOffset + i ] :
					1.055 * System.Math.Pow( destination[ destinationOffset + i ], 1.0 / 2.4 ) - 0.055;

				destination[ destinationOffset + i ] = ( destination[ destinationOffset + i ] > 1 ? 1 : ( destination[ destinationOffset + i ] < 0 ? 0 : destination[ destinationOffset + i ] ) );
			}
		}

		/// <summary>
		/// Expects at least three values in the order red, green, blue.
		/// </summary>
		internal override PdfColor HideDialog( double[] values )
		{
			PdfCalRgbColor retVal = new PdfCalRgbColor( this );

			retVal.Red = values[ 0 ];
			retVal.Green = values[ 1 ];
			retVal.Blue = values[ 2 ];

			return retVal;
		}

		private double[] colorBuffer;
	}
}
