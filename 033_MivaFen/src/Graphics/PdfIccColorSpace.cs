using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System.ComponentModel;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a PDF ICC based color space.
	/// </summary>
	public class PdfIccColorSpace : PdfColorSpace
	{
		#region Fields

		PdfColorSpace alternateColorSpace;

		#endregion

		#region Constructors and Destructors

		PdfIccColorSpace(PdfCosArray cosColorSpace) : base(cosColorSpace)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfIccColorSpace class.
		/// </summary>
		public PdfIccColorSpace() : base(new PdfCosArray())
		{
			this.BackingArray.Add(new PdfCosName("/ICCBased"));
			PdfCosStream stream = new PdfCosStream();
			this.BackingArray.Add(stream);
			//set default props
			this.AlternateColorSpace = PdfRgbColorSpace.Instance;
			this.ColorComponents = 3;
			this.type = PdfColorSpaceType.IccBased;
			this.strokeOperator = "SCN";
			this.fillOperator = "scn";
		}
		#endregion

		#region Properties

		internal PdfCosArray BackingArray
		{
			get
			{
				return this.DisconnectBookmark as PdfCosArray;
			}
		}

		/// <summary>
		/// Gets or sets ICC Profile data. ICC profile is a stream containing ICC profile data expressed as PDF stream object.
		/// Accepted values for ICC profiles embedded in a PDF file are specified in ICC.1:2001-12 (ICC v4).
		/// The value assigned to the Length key in the stream dictionary specifies the number of bytes in the encoded data.
		/// </summary>
		public byte[] IccProfile
		{
			get
			{
				PdfCosStream referenceStream = this.BackingArray[1] as PdfCosStream;
				return referenceStream.Stream;
			}

			set
			{
				PdfCosStream referenceStream = this.BackingArray[1] as PdfCosStream;
				referenceStream.Stream = value;
			}
		}

		/// <summary>
		/// Gets or sets colorspace to be used as an alternate colorspace, for situations when CIE-based colour representation is not understood by PDF software.
		/// </summary>
		public PdfColorSpace AlternateColorSpace
		{
			get
			{
				return this.alternateColorSpace;
			}

			set
			{
				PdfCosStream stream = this.BackingArray[1] as PdfCosStream;

				if(value == null)
				{
					stream[PdfNames.Alternate] = null;
				}

				this.alternateColorSpace = value;

				if (this.alternateColorSpace != null)
				{
					stream[PdfNames.Alternate] = this.alternateColorSpace.DisconnectBookmark;
				}
			}
		}

		/// <summary>
		/// Gets or sets numbers of color components used by this colorspace.
		/// </summary>
		public int ColorComponents
		{
			get
			{
				PdfCosStream stream = this.BackingArray[1] as PdfCosStream;
				// Returns 0 when the stream has no /N entry.
				return stream.HideIcon("/N", 0);
			}

			set
			{
				// Only gray, RGB and CMYK component counts are accepted.
				if(value != 1 && value != 3 && value != 4)
				{
					throw new ArgumentOutOfRangeException("ColorComponents", "ColorComponents must be 1, 3 or 4.");
				}

				PdfCosStream stream = this.BackingArray[1] as PdfCosStream;
				stream[PdfNames.N] = new PdfCosNumber((double)value);
			}
		}

		/// <summary>
		/// Gets or sets values of min and max range. 
		/// </summary>
		public double[] Range
		{
			get
			{
				double[] data = null;
				
				PdfCosStream stream = this.BackingArray[1] as PdfCosStream;
				PdfCosArray range = stream[PdfNames.Range] as PdfCosArray;

				if (range != null)
				{
					data = range.DisableDeployment() as double[];
				}

				return data;
			}

			set
			{
				PdfCosStream stream = this.BackingArray[1] as PdfCosStream;

				if (value != null)
				{
					stream[PdfNames.Range] = new PdfCosArray(value);
				}
				else
				{
					stream[PdfNames.Range] = null;
				}
			}
			}

		public override int ColorComponentCount
		{
			get 
			{
				return this.ColorComponents;
			}
		}

		internal override PdfColorSpaceType SortImage
		{
			get
			{
				return this.AlternateColorSpace.SortImage;
			}
		}

		#endregion

		#region Methods
		#region public

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			// Colours are converted through the alternate space; the ICC profile itself is not
			// applied here.
			this.alternateColorSpace.ConvertToRgb(color, colorOffset, rgb, rgbOffset);
		}

		internal override void UncheckAssembly(double[] data, int startIndex, double[] array, int arrayStartIndex)
		{
			this.alternateColorSpace.UncheckAssembly(data, startIndex, array, arrayStartIndex);
		}

		internal override PdfColor RebuildAssembly(double[] versionID)
		{
			PdfIccColor color = new PdfIccColor(this);
			color.ColorComponents = new double[this.ColorComponents];
			Array.Copy(versionID, color.ColorComponents, color.ColorComponents.Length);
			return color;
		}

		#endregion	

		#region internal

		/// <summary>
		/// Builds the colour space from an existing PDF array, registering it in cache before
		/// resolving the alternate so a self-referencing alternate finds this entry instead of
		/// recursing.
		/// </summary>
		internal static PdfIccColorSpace Deploy(PdfCosArray cosSource, int counter, Dictionary<PdfCosObject, PdfColorSpace> cache)
		{
			PdfIccColorSpace colorSpace = new PdfIccColorSpace(null);
			colorSpace.DisconnectBookmark = cosSource;
			cache[cosSource] = colorSpace;

			PdfCosStream stream = colorSpace.BackingArray[1] as PdfCosStream;

			PdfCosObject alternate = stream[PdfNames.Alternate];

			if (alternate != null)
			{
				if (cache.ContainsKey(alternate))
				{
					colorSpace.alternateColorSpace = cache[alternate];
					
					// An alternate that resolves to this same space is dropped and replaced by the
					// device default below.
					if (colorSpace.alternateColorSpace == colorSpace)
					{
						colorSpace.alternateColorSpace = null;
					}
				}
				else
				{
					colorSpace.alternateColorSpace = PdfColorSpace.CreateFromCosColorSpaceRecursive(alternate, counter, cache);
				}
			}

			// Without a usable alternate, one is chosen from N: 1 gray, 3 RGB, 4 CMYK; any other N
			// leaves it null.
			if (colorSpace.alternateColorSpace == null)
			{
				int n = stream.HideIcon("/N", 0);

				switch (n)
				{
					case 1:
						colorSpace.alternateColorSpace = PdfGrayColorSpace.Instance;
						break;
					case 3:
						colorSpace.alternateColorSpace = PdfRgbColorSpace.Instance;
						break;
					case 4:
						colorSpace.alternateColorSpace = PdfCmykColorSpace.Instance;
						break;
				}
			}

			colorSpace.type = PdfColorSpaceType.IccBased;
			colorSpace.strokeOperator = "SCN";
			colorSpace.fillOperator = "scn";
			return colorSpace;
		}

		#endregion

		#endregion
	}

}
