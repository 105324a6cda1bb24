using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a color space.
    /// </summary>
    public class PdfColorSpace
	{
		internal PdfColorSpace( PdfCosObject cosObject )
        {
            this.cosObject = cosObject;
            type = PdfColorSpaceType.Unknown;
			// Each instance gets a unique resource name from a new GUID, so two spaces never share
			// a name unless it is set.
			name = MemoryInfo.BatchBuildMethod(35244) + Guid.NewGuid().ToString( MemoryInfo.BatchBuildMethod(35253) ).ToUpper();
			strokeOperator = MemoryInfo.BatchBuildMethod(35256);
			fillOperator = MemoryInfo.BatchBuildMethod(35261);
			// Eight bytes is enough for the three RGB bytes written by any conversion at offset 0.
			workBuffer = new byte[ 8 ];
        }

		internal string EnableContext
		{
			get
			{
				return strokeOperator;
			}
		}

		internal string BatchBuildXmlFile
		{
			get
			{
				return fillOperator;
			}
		}

        internal PdfCosObject ChangeEditor
        {
            get
            {
                return cosObject;
            }
			set
			{
				cosObject = value;
			}
        }

        /// <summary>
        /// Gets Pdf.Core.Cos.PdfCosObject instance for the current color space.
        /// </summary>
        public PdfCosObject CosObject
        {
            get
            {
                return cosObject;
            }
        }

        internal virtual string CopyDevice
        {
            get
            {
				return name;
            }
			set
			{
				name = value;
			}
        }

		/// <summary>
		/// Gets the color space type.
		/// </summary>
        public PdfColorSpaceType Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Gets number of color values associated with the color space. Always return 1.
        /// </summary>
        public virtual int ColorComponentCount
        {
            get
            {
                return 1;
            }
        }

        internal virtual PdfColorSpaceType SaveQueue
		{
            get
            {
                return PdfColorSpaceType.Gray;
            }
		}

        /// <summary>
        /// Uses workBuffer, so the result must be copied out before another call on the same
        /// instance, as is done here.
        /// </summary>
        internal virtual PdfRgbColor ToggleQueue( double[] values )
        {
            this.ConvertToRgb( values, 0, workBuffer, 0 );

            return new PdfRgbColor( workBuffer[0], workBuffer[1], workBuffer[2] );
        }

		/// <summary>
		/// Converts the color component values contained in the source array to their corresponding RGB values. Thread unsafe.
		/// Convenient for printing or display.
		/// </summary>
		/// <param name="color">Source Pdf color.</param>
		/// <param name="colorOffset">Index within color from which we will start reading color components.</param>
		/// <param name="rgb">Array which will contain transformed color.</param>
		/// <param name="rgbOffset">Index within RGB array which we wlll start from writing transformed color.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public void ConvertToRgb( double[] color, int colorOffset, byte[] rgb, int rgbOffset )
		{
			// Passes thread id 0, so every caller of this overload shares the same per-thread
			// state.
			ConvertToRgb( color, colorOffset, rgb, rgbOffset, 0 );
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
		public virtual void ConvertToRgb( double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID )
		{
		}

		internal virtual void ToggleAspect( double[] source, int sourceOffset, double[] destination, int destinationOffset )
	    {
	    }

        /// <summary>
        /// Performs default initialization for needed for color conversion.
        /// </summary>
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public virtual void Init()
        {
        }

		internal virtual PdfColor HideDialog( double[] values )
        {
            return null;
        }

		/// <summary>
		/// Creates a new instance of the MivaFen.Graphics.PdfColorSpace class using the underlying color space.
		/// </summary>
		/// <param name="cosColorSpace">Pdf.Core.Cos.PdfCosObject instance defining color space.</param>
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public static PdfColorSpace CreateFromCosColorSpace( PdfCosObject cosColorSpace )
        {
			// A single thread is assumed when no count is given.
			return CreateFromCosColorSpace( cosColorSpace, 1 );
        }

		/// <summary>
		/// Creates a new instance of the MivaFen.Graphics.PdfColorSpace class using the underlying color space.
		/// </summary>
		/// <param name="cosColorSpace">Pdf.Core.Cos.PdfCosObject instance defining color space.</param>
		/// <param name="threadCount">The number of parallel threads used in the color space.</param>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public static PdfColorSpace CreateFromCosColorSpace( PdfCosObject cosColorSpace, int threadCount )
		{
			// The cache lives only for this call, so nested spaces that are shared are reused
			// within one definition but not across calls.
			Dictionary<PdfCosObject, PdfColorSpace> cache = new Dictionary<PdfCosObject, PdfColorSpace>();
			PdfColorSpace retVal = PdfColorSpace.CreateFromCosColorSpaceRecursive( cosColorSpace, threadCount, cache );
			cache.Clear();
			return retVal;
		}

		/// <summary>
		/// Creates a new instance of the MivaFen.Graphics.PdfColorSpace class using the underlying color space.
		/// </summary>
		/// <param name="cosColorSpace">Pdf.Core.Cos.PdfCosObject instance defining color space.</param>
		protected static PdfColorSpace CreateFromCosColorSpaceRecursive( PdfCosObject cosColorSpace, int threadCount, Dictionary<PdfCosObject, PdfColorSpace> cache )
		{
			PdfColorSpace retVal = null;

			// A bare name covers only device and pattern families; any other name returns null.
			PdfCosName name = cosColorSpace as PdfCosName;

			if ( name != null )
			{
				if ( name.Value == MemoryInfo.BatchBuildMethod(14929) || name.Value == MemoryInfo.BatchBuildMethod(35137) )
				{
					retVal = PdfRgbColorSpace.Instance;
				}
				else if ( name.Value == MemoryInfo.BatchBuildMethod(14950) || name.Value == MemoryInfo.BatchBuildMethod(35146) )
				{
					retVal = PdfCmykColorSpace.Instance;
				}
				else if ( name.Value == MemoryInfo.BatchBuildMethod(14906) || name.Value == MemoryInfo.BatchBuildMethod(35157) )
				{
					retVal = PdfGrayColorSpace.Instance;
				}
				else if ( name.Value == MemoryInfo.BatchBuildMethod(14973) )
				{
					// A bare pattern name has no underlying space, so no pattern is attached.
					retVal = new PdfPatternColorSpace( ( PdfPattern )null );
				}
			}
			else
			{
			    PdfCosArray array = cosColorSpace as PdfCosArray;
			    if ( array != null )
			    {
					// An empty array, or any object that is neither a name nor an array, gives
					// null.
					if ( array.Length > 0 )
					{
						string family = array.GetElementAsString( 0 );

						if ( family == MemoryInfo.BatchBuildMethod(14929) )
						{
							retVal = PdfRgbColorSpace.Instance;
						}
						else if ( family == MemoryInfo.BatchBuildMethod(14950) )
						{
							retVal = PdfCmykColorSpace.Instance;
						}
						else if ( family == MemoryInfo.BatchBuildMethod(14906) )
						{
							retVal = PdfGrayColorSpace.Instance;
						}
						else if ( family == MemoryInfo.BatchBuildMethod(35162) )
						{
							retVal = PdfIccColorSpace.ResolveSolution( array, threadCount, cache );
						}
						else if ( family == MemoryInfo.BatchBuildMethod(35181) || family == MemoryInfo.BatchBuildMethod(35215) )
						{
							retVal = PdfIndexedColorSpace.ResolveSolution( array, threadCount, cache );
						}
						else if ( family == MemoryInfo.BatchBuildMethod(21905) )
						{
							retVal = PdfSeparationColorSpace.ResolveSolution( array, threadCount, cache );
						}
						else if ( family == MemoryInfo.BatchBuildMethod(35220) )
						{
							retVal = new PdfLabColorSpace( array );
						}
						else if ( family == MemoryInfo.BatchBuildMethod(35198) )
						{
							retVal = new PdfCalGrayColorSpace( array );
						}
						else if ( family == MemoryInfo.BatchBuildMethod(35229) )
						{
							retVal = new PdfCalRgbColorSpace( array );
						}
						else if ( family == MemoryInfo.BatchBuildMethod(21928) )
						{
							retVal = new PdfDeviceNColorSpace( array, threadCount );
						}
						else if ( family == MemoryInfo.BatchBuildMethod(14973) )
						{
							retVal = new PdfPatternColorSpace( array );
						}
						else
						{
							// Unrecognized families still return a generic space holding the
							// array, which converts to nothing.
							retVal = new PdfColorSpace( array );
						}
					}
			    } 
			}

			return retVal;
		}

        /// <summary>
        /// Buffer receiving the RGB bytes of a converted color.
        /// </summary>
		protected byte[] workBuffer;

		/// <summary>
		/// Stroke operator appearance content.
		/// </summary>
		protected string strokeOperator;

		/// <summary>
		/// Fill operator appearance content.
		/// </summary>
		protected string fillOperator;

        private PdfCosObject cosObject;
		protected string name;
		protected PdfColorSpaceType type;
    }
}
