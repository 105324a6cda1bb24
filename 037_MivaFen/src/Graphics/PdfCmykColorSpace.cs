using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents CMYK color space. CMYK is device independent color space defined by Cyan, Magenta, Yellow and Black color components.
	/// </summary>
	public class PdfCmykColorSpace : PdfColorSpace
	{
        /// <summary>
        /// Initializes and returns a new instance of the MivaFen.Graphics.PdfCmykColorSpace class.
        /// </summary>
        public PdfCmykColorSpace()
            : base(PdfNames.DeviceCMYK)
        {
            type = PdfColorSpaceType.Cmyk;
        }

        /// <summary>
        /// Shared instance used by PdfCmykColor and by the factory for DeviceCMYK names.
        /// </summary>
        private static PdfCmykColorSpace instance = new PdfCmykColorSpace();

        /// <summary>
        /// Determines whether two MivaFen.Graphics.PdfCmykColorSpace instances have the same value.
        /// </summary>
        /// <param name="obj"> The System.Object to compare with the current System.Object.</param>
        public override bool Equals(object obj)
        {
            return obj is PdfCmykColorSpace;
        }

		/// <summary>
		/// Returns single instance of MivaFen.Graphics.PdfCmykColorSpace class.
		/// </summary>
        public static PdfCmykColorSpace Instance
        {
			get
			{
				return instance;
			}
		}

		internal override string CopyDevice
		{
			get
			{
				return MemoryInfo.BatchBuildMethod(14950);
			}
		}

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets number of color values associated with the color space. Always return 4.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return 4;
            }
        }


		internal override PdfColorSpaceType SaveQueue
		{
			get
			{
				return PdfColorSpaceType.Cmyk;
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
			double r = 0;
			double g = 0;
			double b = 0;

			// The result channels are in 0..1 for inputs in 0..1; they are scaled and rounded to
			// bytes here.
			PdfColorUtility.ConvertCmykToRgb( color, colorOffset, ref r, ref g, ref b );

			rgb[ rgbOffset ] = ( byte ) ( r * 255 + 0.5 );
			rgb[ rgbOffset + 1 ] = ( byte ) ( g * 255 + 0.5 );
			rgb[ rgbOffset + 2 ] = ( byte ) ( b * 255 + 0.5 );
		}

		/// <summary>
		/// CMYK components pass through unchanged; four values are copied.
		/// </summary>
		internal override void ToggleAspect( double[] source, int sourceOffset, double[] destination, int destinationOffset )
		{
			destination[ destinationOffset ] = source[sourceOffset];
			destination[ destinationOffset + 1 ] = source[ sourceOffset + 1 ];
			destination[ destinationOffset + 2 ] = source[ sourceOffset + 2 ];
			destination[ destinationOffset + 3 ] = source[ sourceOffset + 3 ];
		}

		internal override PdfColor HideDialog( double[] values )
		{
			return new PdfCmykColor( values[ 0 ], values[ 1 ], values[ 2 ], values[ 3 ] );
		}
	}
}
