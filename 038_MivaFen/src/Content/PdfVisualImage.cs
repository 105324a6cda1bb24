/*
 * Holds the pixel data, geometry and PDF stream entries of an image placed on a page. It can write
 * the image out as stored bytes or re-encode it to TIFF or PNG, and it can paint areas of its
 * pixels with one solid colour. Save chooses a path by format. JPEG and JPEG 2000 data is first
 * taken from a decoder built on the COS stream, and the samples then go to the TIFF or PNG
 * encoder. Colour spaces the encoders do not take directly are converted to RGB, and mask or
 * chroma-key transparency is merged in. For painting, BuildConnection turns a PdfColor into raw
 * fill bytes in the image's own colour space. ReduceMenu, ReplaceMenuItem and LoadImage then write
 * those bytes into the packed rows of Strips[0], so BuildConnection has to run first for a colour
 * to take effect.
 */
using System;
using System.ComponentModel;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a visual image in PDF document, which can be displayed on a page or drawn in the specified rectangle on a page.
	/// </summary>
	public class PdfVisualImage
	{
		#region [.fields.]

		/// <summary>
		/// Derived in the ImageCorners setter as the distance from corner 0 to corner 1, in user
		/// space units.
		/// </summary>
		private double displayWidth;
		private double dpiX;

		/// <summary>
		/// The four fill fields hold one raw sample per colour component in the image's own
		/// encoding. BuildConnection writes them, and ReduceMenu and the FillSpan methods read
		/// them. Index 3 is set only for CMYK and is written into pixels only by the 32-bit paths.
		/// </summary>
		private byte fillComponent3;
		private byte fillComponent0;
		private byte fillComponent1;
		private byte fillComponent2;

		private int bitsPerComponent;

		private int width;
		private int height;

		private string imageID;

		private bool isImageMask;

		private double dpiY;
		/// <summary>
		/// Derived in the ImageCorners setter as the distance from corner 0 to corner 3.
		/// </summary>
		private double displayHeight;

		private PdfVisualImageFormat imageFormat;
		/// <summary>
		/// Four points. The setter reads indices 0, 1 and 3, so the array needs at least four
		/// entries, and corner 2 does not affect the derived sizes.
		/// </summary>
		private PdfPoint[] imageCorners;

		private PdfVisualImage imageMask;

		/// <summary>
		/// SaveAsPng reads this as minimum and maximum pairs for R, G and B, and only when it has
		/// at least six entries.
		/// </summary>
		private int[] chromaKeyMask;

		private byte[] palette;

		private PdfColorSpace imageColorSpace;

		/// <summary>
		/// Save reads this stream and rewinds it to 0 afterwards. The painting methods cast it to
		/// PdfImageStream and write into Strips[0], so painting needs that concrete type.
		/// </summary>
		private PdfStream imageStream;

		private PdfCosStream cosStream;

		#endregion

		#region [.cctor.]

		/// <summary>
		/// The fill bytes start at zero, and ReduceMenu treats an all-zero fill as clearing the
		/// data.
		/// </summary>
		internal PdfVisualImage()
		{
			this.fillComponent3 = this.fillComponent0 = this.fillComponent1 = this.fillComponent2 = 0;
		}

		/// <summary>
		/// Initializes a new instance as a copy of the specified image. For infrastructure use only.
		/// </summary>
		/// <param name="source">The image to copy.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfVisualImage(PdfVisualImage source)
			: this()
		{
			// Reference fields are assigned, not duplicated. The copy therefore shares the COS
			// stream, the corner array, the colour space and the chroma key array with the source.
			cosStream = source.cosStream;
			isImageMask = source.isImageMask;
			imageFormat = source.imageFormat;
			width = source.width;
			height = source.height;
			displayWidth = source.displayWidth;
			displayHeight = source.displayHeight;
			dpiX = source.dpiX;
			dpiY = source.dpiY;
			imageID = source.imageID;
			imageCorners = source.imageCorners;
			// The image stream goes through Clone, so the source must have a non-null image
			// stream.
			imageStream = source.imageStream.Clone();
			bitsPerComponent = source.bitsPerComponent;
			imageColorSpace = source.imageColorSpace;
			chromaKeyMask = source.chromaKeyMask;

			// The mask is copied through this same constructor, so a chain of masks is copied
			// level by level. The palette is not carried over, and the fill bytes stay at zero
			// from this().
			if (source.imageMask != null)
			{
				imageMask = new PdfVisualImage(source.imageMask);
			}
		}

		#endregion

		#region [.public properties.]

		/// <summary>
		/// Gets the pdf image CosStream.
		/// </summary>
		public PdfCosStream CosStream
		{
			get
			{
				return this.cosStream;
			}
			internal set
			{
				this.cosStream = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this image is image mask.
		/// </summary>
		public bool IsImageMask
		{
			get
			{
				return this.isImageMask;
			}
			internal set
			{
				this.isImageMask = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether image interpolation should be performed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Interpolate
		{
			get
			{
				bool retVal = false;
				// Returns false both when the entry is missing and when it holds something other
				// than a COS boolean.
				PdfCosBoolean interpolate = this.cosStream[PdfNames.Interpolate] as PdfCosBoolean;
				if (interpolate != null)
				{
					retVal = interpolate.Value;
				}
				return retVal;
			}
		}

		/// <summary>
		/// Gets the pdf image format.
		/// </summary>
		public PdfVisualImageFormat ImageFormat
		{
			get
			{
				return this.imageFormat;
			}
			internal set
			{
				this.imageFormat = value;
			}
		}

		/// <summary>
		/// Gets the pdf image width in pixels.
		/// </summary>
		public int Width
		{
			get
			{
				return this.width;
			}
			internal set
			{
				this.width = value;
			}
		}

		/// <summary>
		/// Gets the pdf image height in pixels.
		/// </summary>
		public int Height
		{
			get
			{
				return this.height;
			}
			internal set
			{
				this.height = value;
			}
		}

		/// <summary>
		/// Gets the pdf image display width in default user space units.
		/// </summary>
		public double DisplayWidth
		{
			get
			{
				return this.displayWidth;
			}
			internal set
			{
				this.displayWidth = value;
			}
		}

		/// <summary>
		/// Gets the pdf image display height in default user space units.
		/// User space units can be translated to inches by division by 72.
		/// </summary>
		public double DisplayHeight
		{
			get
			{
				return this.displayHeight;
			}
			internal set
			{
				this.displayHeight = value;
			}
		}

		/// <summary>
		/// Gets the horizontal image resolution in dpi.
		/// </summary>
		public double DpiX
		{
			get
			{
				return this.dpiX;
			}
			internal set
			{
				this.dpiX = value;
			}
		}

		/// <summary>
		/// Gets the vertical image resolution in dpi.
		/// </summary>
		public double DpiY
		{
			get
			{
				return this.dpiY;
			}
			internal set
			{
				this.dpiY = value;
			}
		}

		/// <summary>
		/// Gets the pdf image ID.
		/// </summary>
		public string ImageID
		{
			get
			{
				return this.imageID;
			}
			internal set
			{
				this.imageID = value;
			}
		}

		/// <summary>
		/// Gets four corner points of the image.
		/// </summary>
		public PdfPoint[] ImageCorners
		{
			get
			{
				return this.imageCorners;
			}
			internal set
			{
				// Example: corners (0,0), (100,0), (100,50), (0,50) give DisplayWidth 100 and
				// DisplayHeight 50.
				this.imageCorners = value;

				// Euclidean length of the edge from corner 0 to corner 1. This stays correct when
				// the image is rotated or skewed on the page.
				this.displayWidth = Math.Sqrt
				(
					(this.imageCorners[0].X - this.imageCorners[1].X) * (this.imageCorners[0].X - this.imageCorners[1].X) +
					(this.imageCorners[0].Y - this.imageCorners[1].Y) * (this.imageCorners[0].Y - this.imageCorners[1].Y)
				);

				this.displayHeight = Math.Sqrt
				(
					(this.imageCorners[0].X - this.imageCorners[3].X) * (this.imageCorners[0].X - this.imageCorners[3].X) +
					(this.imageCorners[0].Y - this.imageCorners[3].Y) * (this.imageCorners[0].Y - this.imageCorners[3].Y)
				);
			}
		}

		/// <summary>
		/// Gets or sets the image data stream. For infrastructure use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream ImageStream
		{
			get
			{
				return this.imageStream;
			}
			set
			{
				this.imageStream = value;
			}
		}

		/// <summary>
		/// Gets the mask image of this image.
		/// </summary>
		public PdfVisualImage Mask
		{
			get
			{
				return this.imageMask;
			}
			internal set
			{
				this.imageMask = value;
			}
		}

		/// <summary>
		/// Gets the color key mask ranges of the image.
		/// </summary>
		public int[] ChromaKeyMask
		{
			get
			{
				return this.chromaKeyMask;
			}
			internal set
			{
				this.chromaKeyMask = value;
			}
		}

		/// <summary>
		/// Gets the number of bits per color component.
		/// </summary>
		public int BitsPerComponent
		{
			get
			{
				return this.bitsPerComponent;
			}
			internal set
			{
				this.bitsPerComponent = value;
			}
		}

		/// <summary>
		/// Gets color space of the image.
		/// </summary>
		public PdfColorSpace ColorSpace
		{
			get
			{
				return this.imageColorSpace;
			}
			internal set
			{
				this.imageColorSpace = value;
			}
		}

		/// <summary>
		/// Gets the image palette.
		/// </summary>
		public byte[] Palette
		{
			get
			{
				return this.palette;
			}
			internal set
			{
				this.palette = value;
			}
		}
		#endregion

		#region [.public methods.]

		/// <summary>
		/// Saves the image using the specified image save format.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="imageSaveFormat">The image save format.</param>
		/// <exception cref="InvalidOperationException"/>
		public void Save(Stream stream, PdfVisualImageSaveFormat imageSaveFormat)
		{
			// Checked before any format branch, so no output is written for an image without data.
			if (this.imageStream == null)
			{
				throw new InvalidOperationException("Form must have a valid image");
			}

			if (imageSaveFormat == PdfVisualImageSaveFormat.Native)
			{
				// Native writes the stored bytes without decoding or re-encoding them, even for
				// JPEG data.
				this.imageStream.WriteTo(stream);
			}
			else
			{
				PdfStream temp = this.imageStream;
				// For JPEG and JPEG 2000 images, the samples passed on come from a decoder created
				// from the COS stream instead of the stored image stream.
				if (this.imageFormat == PdfVisualImageFormat.Jpeg || this.imageFormat == PdfVisualImageFormat.Jpeg2000)
				{
					temp = PdfImageDecoder.GeneratePlugin(this.cosStream).ImageStream;
				}

				switch (imageSaveFormat)
				{
					case PdfVisualImageSaveFormat.Raw:
						{
							// Raw writes the samples exactly as obtained above, with no container
							// format around them.
							temp.WriteTo(stream);
							break;
						}
					case PdfVisualImageSaveFormat.Tiff:
					case PdfVisualImageSaveFormat.TiffZipCompressed:
					case PdfVisualImageSaveFormat.TiffLzwCompressed:
						{
							// The enum's integer value is passed as the TIFF compression argument,
							// so the numeric values of these three members are what the encoder
							// receives.
							this.SaveAsTiff(temp, stream, (int)imageSaveFormat);
							break;
						}
					case PdfVisualImageSaveFormat.Png:
						{
							this.SaveAsPng(temp, stream);
							break;
						}
				}
			}

			// The stored stream is rewound after every path, so a later Save or paint starts
			// reading at the beginning.
			this.imageStream.Position = 0;
		}

		#endregion

		#region [.private methods.]

		private void SaveAsTiff(PdfStream input, Stream output, int compression)
		{
			// A missing colour space counts as gray, and an ICC-based space is resolved to its
			// alternate type for the 1-bit test below.
			PdfColorSpaceType colorSpaceType = PdfColorSpaceType.Gray;
			if (this.imageColorSpace != null)
			{
				colorSpaceType = this.imageColorSpace.Type;
			}

			if (colorSpaceType == PdfColorSpaceType.IccBased)
			{
				colorSpaceType = (this.imageColorSpace as PdfIccColorSpace).AlternateColorSpace.Type;
			}

			// One-bit gray data is CCITT-encoded first, and that encoded stream becomes the TIFF
			// frame's data.
			if (this.bitsPerComponent == 1 && colorSpaceType == PdfColorSpaceType.Gray)
			{
				CcittEncoder encoder = new CcittEncoder(this.width, this.height, input, true);
				PdfStream dataStream = encoder.Encode();

				// Defaults to 1. It becomes 0 when a flag read from the image dictionary (for
				// image masks) or from DecodeParms (otherwise) is true.
				short photometric = 1;

				if (this.cosStream[PdfNames.ImageMask] != null)
				{
					photometric = this.cosStream.EditActivator(FileCollection.DetachQueue(454087), false) ? (short)0 : (short)1;
				}
				else
				{
					PdfCosDictionary decodeParms = this.cosStream[PdfNames.DecodeParms] as PdfCosDictionary;
					if (decodeParms != null)
					{
						photometric = decodeParms.EditActivator(FileCollection.DetachQueue(451450), false) ? (short)0 : (short)1;
					}

				}

				TiffEncoder tiffEncoder = new TiffEncoder(this.width, this.height, dataStream);
				tiffEncoder.BitsPerComponent = this.bitsPerComponent;
				tiffEncoder.PhotometricInterpretation = photometric;
				tiffEncoder.EncodeFrame(output, 3, compression, 0);
			}
			else
			{
				TiffEncoder tiffEncoder = new TiffEncoder(this.width, this.height, input);
				tiffEncoder.BitsPerComponent = this.bitsPerComponent;

				// This switch uses the unresolved type whenever a colour space exists. An
				// ICC-based image therefore falls to the default branch and is converted, not
				// tagged with its alternate type.
				switch (this.imageColorSpace == null ? colorSpaceType : this.imageColorSpace.Type)
				{
					case PdfColorSpaceType.CalRgb:
					case PdfColorSpaceType.Rgb:
						{
							tiffEncoder.PhotometricInterpretation = 2;
							break;
						}
					case PdfColorSpaceType.CalGray:
					case PdfColorSpaceType.Gray:
						{
							tiffEncoder.PhotometricInterpretation = 0;
							break;
						}
					case PdfColorSpaceType.Indexed:
						{
							// Palette mode. Init is called before RgbColorTable is read, as in
							// every place this file reads the table.
							tiffEncoder.PhotometricInterpretation = 3;
							(this.imageColorSpace as PdfIndexedColorSpace).Init();
							tiffEncoder.Palette = (this.imageColorSpace as PdfIndexedColorSpace).RgbColorTable;

							break;
						}
					case PdfColorSpaceType.Cmyk:
						{
							tiffEncoder.PhotometricInterpretation = 5;
							break;
						}
					// Converts each pixel to three RGB bytes. One byte is read per component and
					// scaled by 1/255, so 128 becomes about 0.502 before ConvertToRgb. One byte
					// per component means this pairs with 8-bit samples.
					default:
						{
							PdfBlockStream rgbStream = new PdfBlockStream();

							byte[] rgb = new byte[3];
							byte[] values = new byte[this.imageColorSpace.ColorComponentCount];
							double[] colorInput = new double[this.imageColorSpace.ColorComponentCount];

							for (int j = 0; j < this.height; ++j)
							{
								for (int i = 0; i < this.width; ++i)
								{
									int readed = input.Read(values, 0, values.Length);

									for (int k = 0; k < colorInput.Length; ++k)
									{
										colorInput[k] = values[k] / 255.0;
									}

									this.imageColorSpace.ConvertToRgb(colorInput, 0, rgb, 0);

									rgbStream.Write(rgb, 0, 3);
								}
							}

							// Rewound so the encoder reads the converted pixels from the start.
							rgbStream.Position = 0;

							tiffEncoder.Input = rgbStream;
							tiffEncoder.PhotometricInterpretation = 2;
							break;
						}
				}

				tiffEncoder.EncodeFrame(output, 3, compression, 0);
			}
		}

		private void SaveAsPng(PdfStream input, Stream output)
		{
			bool transparent = false;
			PdfStream alpha = null;
			// Alpha is taken from the mask only when the mask matches this image's width and
			// height and has 8 bits per component. A mask of any other shape or depth is ignored
			// here.
			if (this.imageMask != null && this.imageMask.Width == this.Width)
			{
				if (this.imageMask.Height == this.Height && this.imageMask.BitsPerComponent == 8)
				{
					alpha = this.imageMask.imageStream;
					// This is the mask image's own stream, not a copy. It is rewound here before
					// reading and again at the end of the method.
					alpha.Position = 0;
					transparent = true;
				}
			}

			// A chroma key of at least six entries also turns on transparency, even without a
			// usable mask.
			if (this.chromaKeyMask != null && this.chromaKeyMask.Length >= 6)
			{
				transparent = true;
			}

			PdfColorSpaceType colorSpaceType = PdfColorSpaceType.Gray;
			if (this.imageColorSpace != null)
			{
				colorSpaceType = this.imageColorSpace.Type;
			}

			if (colorSpaceType == PdfColorSpaceType.IccBased)
			{
				colorSpaceType = (this.imageColorSpace as PdfIccColorSpace).AlternateColorSpace.Type;
			}

			// These types, after ICC resolution, are encoded directly. Any other type goes through
			// per-pixel RGB conversion in the else branch.
			if (colorSpaceType == PdfColorSpaceType.Rgb || colorSpaceType == PdfColorSpaceType.CalRgb ||
				colorSpaceType == PdfColorSpaceType.Gray || colorSpaceType == PdfColorSpaceType.CalGray ||
				colorSpaceType == PdfColorSpaceType.Indexed)
			{
				// Alpha is merged only when the colour space's own type is RGB or CalRgb. Gray,
				// indexed, or ICC-based RGB data is encoded without alpha even when transparency
				// was found.
				if (this.imageColorSpace != null & transparent)
				{
					if (this.imageColorSpace.Type == PdfColorSpaceType.Rgb || this.imageColorSpace.Type == PdfColorSpaceType.CalRgb)
					{
						byte[] cmyk = new byte[4];
						input.Position = 0;

						PdfBlockStream rgbStream = new PdfBlockStream();

						// Builds interleaved four-byte pixels: three bytes read from the input,
						// then one alpha byte.
						for (int i = 0; i < this.width * this.height; ++i)
						{
							int readed = input.Read(cmyk, 0, 3);

							if (alpha != null)
							{
								cmyk[3] = (byte)alpha.ReadByte();
							}
							else
							{
								byte alphaValue = 255;

								// With a key of {0,10,0,10,0,10}, pixel (5,3,9) lies inside every
								// range and gets alpha 0. Pixel (5,20,9) fails the green range and
								// stays at 255.
								if (cmyk[0] >= this.chromaKeyMask[0] && cmyk[0] <= this.chromaKeyMask[1] &&
								cmyk[1] >= this.chromaKeyMask[2] && cmyk[1] <= this.chromaKeyMask[3] &&
								cmyk[2] >= this.chromaKeyMask[4] && cmyk[2] <= this.chromaKeyMask[5])
								{
									alphaValue = 0;
								}

								cmyk[3] = alphaValue;
							}

							rgbStream.Write(cmyk, 0, cmyk.Length);
						}

						rgbStream.Position = 0;

						// From here the encoder reads the interleaved RGBA stream in place of the
						// original samples.
						input = rgbStream;
					}
				}

				PngEncoder pngEncoder = new PngEncoder(this.width, this.height, input);
				pngEncoder.BitsPerComponent = this.bitsPerComponent;
				// A missing colour space is written as gray, matching the gray default chosen
				// above.
				if (this.imageColorSpace == null)
				{
					pngEncoder.ColorSpaceType = PdfColorSpaceType.Gray;
				}
				else
				{
					pngEncoder.ColorSpaceType = this.imageColorSpace.Type;
					// The encoder's ColorSpaceType keeps the unresolved type, so an ICC-based
					// image passes IccBased through to PngEncoder.
					if (this.imageColorSpace.Type == PdfColorSpaceType.Indexed)
					{
						(this.imageColorSpace as PdfIndexedColorSpace).Init();
						pngEncoder.DisconnectPlugin = (this.imageColorSpace as PdfIndexedColorSpace).RgbColorTable;
					}
				}
				pngEncoder.Encode(output);
			}
			else
			{
				// This branch is reached only with a non-null colour space, because a null space
				// resolves to Gray and takes the branch above.
				PdfBlockStream rgbStream = new PdfBlockStream();

				// Three bytes per pixel, or four when a mask alpha byte is appended. The chroma
				// key is not applied on this path.
				int size = 3;

				if (alpha != null)
				{
					size += 1;
				}

				byte[] rgb = new byte[size];
				byte[] values = new byte[this.imageColorSpace.ColorComponentCount];
				double[] colorInput = new double[this.imageColorSpace.ColorComponentCount];

				for (int j = 0; j < this.height; ++j)
				{
					for (int i = 0; i < this.width; ++i)
					{
						int readed = input.Read(values, 0, values.Length);

						for (int k = 0; k < colorInput.Length; ++k)
						{
							colorInput[k] = values[k] / 255.0;
						}

						this.imageColorSpace.ConvertToRgb(colorInput, 0, rgb, 0);

						if (alpha != null)
						{
							rgb[3] = (byte)alpha.ReadByte();
						}

						rgbStream.Write(rgb, 0, rgb.Length);
					}
				}

				// Rewound so PngEncoder reads the converted pixels from the first byte.
				rgbStream.Position = 0;

				PngEncoder pngEncoder = new PngEncoder(this.width, this.height, rgbStream);
				pngEncoder.BitsPerComponent = this.bitsPerComponent;
				pngEncoder.Encode(output);
			}

			// The alpha stream belongs to the mask image, so it is rewound to leave the mask
			// readable from the start.
			if (alpha != null)
			{
				alpha.Position = 0;
			}
		}
		#endregion

		#region [.internal methods.]

		/// <summary>
		/// Turns a colour into raw fill bytes in this image's colour space for the later painting
		/// calls. Any case not handled below leaves all four bytes at zero, which ReduceMenu treats
		/// as clearing.
		/// </summary>
		internal void BuildConnection(PdfColor color)
		{
			// Reset first so a fill left over from an earlier call never survives an unmatched
			// colour.
			this.fillComponent3 = this.fillComponent0 = this.fillComponent1 = this.fillComponent2 = 0;

			PdfColorSpace colorSpace = this.imageColorSpace;
			// An image mask with no colour space is treated as gray, so masks still get a fill
			// value.
			if (colorSpace == null)
			{
				if (this.isImageMask)
				{
					colorSpace = PdfGrayColorSpace.Instance;
				}
			}

			if (color != null && colorSpace != null)
			{
				PdfRgbColor rgbColor = color.ToRgbColor();
				switch (colorSpace.Type)
				{
					case PdfColorSpaceType.CalGray:
					case PdfColorSpaceType.Gray:
						{
							// Gray is the plain average of the RGB channels: pure red (255,0,0)
							// gives 85.
							this.fillComponent0 = (byte)((rgbColor.R + rgbColor.G + rgbColor.B) / 3);
							if (!this.isImageMask)
							{
								break;
							}

							// For image masks the value is reduced to two states. An average of 0,
							// such as black, becomes 255, and any other average becomes 0.
							this.fillComponent0 = this.fillComponent0 == 0 ? (byte)255 : (byte)0;
							break;
						}
					case PdfColorSpaceType.CalRgb:
					case PdfColorSpaceType.Rgb:
						{
							this.fillComponent0 = rgbColor.R;
							this.fillComponent1 = rgbColor.G;
							this.fillComponent2 = rgbColor.B;
							break;
						}
					case PdfColorSpaceType.Cmyk:
						{
							// CMYK fill bytes are set only when the given colour is itself CMYK,
							// rounding each channel. For example, C = 0.5 gives 128. A colour from
							// another space leaves the fill at zero.
							if (color.ColorSpace.Type == PdfColorSpaceType.Cmyk)
							{
								PdfCmykColor c = (PdfCmykColor)color;
								this.fillComponent0 = (byte)(c.C * 255 + 0.50);
								this.fillComponent1 = (byte)(c.M * 255 + 0.50);
								this.fillComponent2 = (byte)(c.Y * 255 + 0.50);
								this.fillComponent3 = (byte)(c.K * 255 + 0.50);
							}

							break;
						}
					case PdfColorSpaceType.Indexed:
						{
							double[] rawValues = new double[1];

							PdfIndexedColorSpace icpace = (PdfIndexedColorSpace)colorSpace;
							icpace.Init();

							// Only 1-bit and 8-bit indexed images get a fill value. Any other
							// depth leaves it at zero.
							switch (this.bitsPerComponent)
							{
								case 1:
									{
										rawValues[0] = 0.0;
										// Looks up the palette colours for index values 0.0 and
										// 1.0 and picks the fill bit whose colour equals the
										// requested one. If neither matches, the fill stays 0.
										PdfRgbColor rgbTemp = icpace.NavigateConnection(rawValues);
										rawValues[0] = 1.0;

										PdfRgbColor rgbWhite = icpace.NavigateConnection(rawValues);

										if (rgbTemp.Equals(rgbColor))
										{
											this.fillComponent0 = 0;
										}
										else if (rgbWhite.Equals(rgbColor))
										{
											this.fillComponent0 = 255;
										}

										break;
									}
								case 8:
									{
										// Linear scan over RGB triples, keeping the first exact
										// match. If the third triple matches, the fill byte is 2.
										// With no match, it stays 0, which is also palette index
										// 0.
										byte[] table = icpace.RgbColorTable;

										int count = table.Length / 3;

										for (int j = 0; j < count; ++j)
										{
											if (table[3 * j] == rgbColor.R)
											{
												if (table[3 * j + 1] == rgbColor.G && table[3 * j + 2] == rgbColor.B)
												{
													this.fillComponent0 = (byte)j;
													// This break leaves only the scan loop. The outer
													// switch case ends with its own break below.
													break;
												}
											}
										}

										break;
									}
							}

							break;
						}
				}
			}
		}

		/// <summary>
		/// Overwrites the whole of Strips[0] with the current fill. Call BuildConnection first,
		/// otherwise the zero fill clears the data.
		/// </summary>
		internal void ReduceMenu()
		{
			byte[] imageData = (this.imageStream as PdfImageStream).Strips[0];

			// An all-zero fill is taken as a clear and zeroes every byte, whatever the pixel
			// format.
			if (this.fillComponent0 == 0 && this.fillComponent1 == 0 && this.fillComponent2 == 0 && this.fillComponent3 == 0)
			{
				Array.Clear(imageData, 0, imageData.Length);
				return;
			}

			// Image masks and images with no colour space count as 1 bit per pixel. Otherwise bits
			// per pixel is bits per component times the component count.
			int bitsPerPixel = 1;
			if (!this.isImageMask && this.imageColorSpace != null)
			{
				bitsPerPixel = this.bitsPerComponent * this.imageColorSpace.ColorComponentCount;
			}

			switch (bitsPerPixel)
			{
				case 1:
					{
						// For 1-bit data, any non-zero fill sets every bit, so each byte becomes
						// 255.
						byte clearValue = (byte)(this.fillComponent0 == 0 ? 0 : 255);

						for (int i = 0; i < imageData.Length; ++i)
						{
							imageData[i] = clearValue;
						}
						break;
					}
				case 8:
					{
						for (int i = 0; i < imageData.Length; ++i)
						{
							imageData[i] = this.fillComponent0;
						}
						break;
					}
				case 24:
					{
						byte[] rgb = new byte[3] { this.fillComponent0, this.fillComponent1, this.fillComponent2 };

						// Writes whole triples only. If the length is not a multiple of 3, the
						// last one or two bytes are left unchanged.
						for (int i = 0; i < imageData.Length / 3; ++i)
						{
							Buffer.BlockCopy(rgb, 0, imageData, 3 * i, 3);
						}
						break;
					}
				case 32:
					{
						byte[] cmyk = new byte[4] { this.fillComponent0, this.fillComponent1, this.fillComponent2, this.fillComponent3 };

						for (int i = 0; i < imageData.Length / 4; ++i)
						{
							Buffer.BlockCopy(cmyk, 0, imageData, 4 * i, 4);
						}
						break;
					}
				// Depths with no case here, such as 2, 4, 16 or 48, are cleared to zero instead of
				// filled.
				default:
					{
						Array.Clear(imageData, 0, imageData.Length);
						break;
					}
			}
		}

		/// <summary>
		/// Paints a rectangle by filling one span per row from yTop to yBottom inclusive. If yTop
		/// is greater than yBottom, nothing is written.
		/// </summary>
		internal void ReplaceMenuItem(int x1, int yTop, int x2, int yBottom)
		{
			for (int y = yTop; y <= yBottom; y++)
			{
				LoadImage(x1, x2, y);
			}
		}

		/// <summary>
		/// Fills pixels x1 to x2 inclusive on row y, choosing the writer by bits per pixel the same
		/// way ReduceMenu does.
		/// </summary>
		internal void LoadImage(int x1, int x2, int y)
		{
			// An x2 of -1 means an empty span and returns without writing.
			if (x2 == -1)
			{
				return;
			}

			// Reversed ends are swapped, so a span from 9 to 3 fills pixels 3 to 9.
			if (x2 < x1)
			{
				int temp = x2;
				x2 = x1;
				x1 = temp;
			}

			int bitsPerPixel = 1;

			if (!this.isImageMask && this.imageColorSpace != null)
			{
				bitsPerPixel = this.bitsPerComponent * this.imageColorSpace.ColorComponentCount;
			}

			switch (bitsPerPixel)
			{
				case 1:
					{
						this.FillSpan1Bit(x1, x2, y);
						break;
					}
				case 2:
					{
						this.FillSpan2Bit(x1, x2, y);
						break;
					}
				case 4:
					{
						this.FillSpan4Bit(x1, x2, y);
						break;
					}
				case 8:
					{
						this.FillSpan8Bit(x1, x2, y);
						break;
					}
				case 16:
					{
						this.FillSpan16Bit(x1, x2, y);
						break;
					}
				case 24:
					{
						this.FillSpan24Bit(x1, x2, y);
						break;
					}
				case 32:
					{
						this.FillSpan32Bit(x1, x2, y);
						break;
					}
				case 48:
					{
						this.FillSpan48Bit(x1, x2, y);
						break;
					}
				default:
					{
						// Depths without a span writer throw, unlike ReduceMenu, which clears in
						// that case.
						throw new PdfUnsupportedDataException("Unsupported format");
					}
			}
		}

		/// <summary>
		/// Sets bits x1..x2 of row y in a 1-bit image whose rows are padded to whole bytes. For
		/// example, with Width 20 a row is 3 bytes, so y=2, x1=5 starts at byte 6, bit 5 from the
		/// left. The partial leading byte is masked, full bytes are set to 0 or 255 from
		/// fillComponent0, and the trailing byte is masked.
		/// </summary>
		private void FillSpan1Bit(int x1, int x2, int y)
		{
			PdfImageStream imagestream = (this.imageStream as PdfImageStream);
			// Inclusive pixel count: x1 = 5 and x2 = 14 give 10.
			int length = x2 - x1 + 1;

			int offset = (this.Width + 7) / 8 * y + x1 / 8;
			int xoff = x1 % 8;

			byte bitvalue = imagestream.Strips[0][offset];

			// The first byte covers at most the bits left after xoff. With xoff=5 and length 10,
			// xlength=3, so the mask is 0xff>>5 & 0xff<<0 = 0x07.
			int xlength = Math.Min(length, 8 - xoff);
			int mask = 0xff >> xoff;
			mask &= 0xff << 8 - (xoff + xlength);

			// A zero fill clears the masked bits, and any other fill sets them.
			if (this.fillComponent0 == 0)
			{
				mask = ~mask;
				bitvalue &= (byte)mask;
			}
			else
			{
				bitvalue |= (byte)mask;
			}

			imagestream.Strips[0][offset] = bitvalue;
			++offset;

			length -= xlength;

			for (; length >= 8; length -= 8)
			{
				// Whole bytes are set to 0 or 255 from fillComponent0, as ReduceMenu does for 1-bit
				// data, so this matches the masked edges.
				imagestream.Strips[0][offset] = (byte)(this.fillComponent0 == 0 ? 0 : 255);
				++offset;
			}

			if (length > 0)
			{
				bitvalue = imagestream.Strips[0][offset];
				// The trailing mask keeps the leftmost `length` bits. In the 10-pixel example, 7
				// bits remain, and 0xff << 1 cast to byte is 0xFE.
				mask = 0xff << 8 - length;

				if (this.fillComponent0 == 0)
				{
					mask = ~mask;
					bitvalue &= (byte)mask;
				}
				else
				{
					bitvalue |= (byte)mask;
				}

				imagestream.Strips[0][offset] = bitvalue;
			}
		}

		/// <summary>
		/// This follows the FillSpan1Bit layout with four 2-bit pixels per byte, and xoff is
		/// counted in bits. The span length is in pixels and the masks are built in bits, so any
		/// change here has to keep both units in mind.
		/// </summary>
		private void FillSpan2Bit(int x1, int x2, int y)
		{
			PdfImageStream imagestream = (this.imageStream as PdfImageStream);
			int length = x2 - x1 + 1;
			// Rows hold four pixels per byte, rounded up. With Width 10 a row is 3 bytes, so y = 1
			// and x1 = 5 start at byte 4 with a bit offset of 2.
			int offset = (this.Width + 3) / 4 * y + x1 / 4;

			int xoff = (x1 % 4) * 2;

			byte bitvalue = imagestream.Strips[0][offset];

			// xlength counts bits. In that example, pixels 5 to 10 give min(12, 6) = 6 bits, and
			// the mask 0x3F covers pixels 5, 6 and 7.
			int xlength = Math.Min(length * 2, 8 - xoff);
			int mask = 0xff >> xoff;
			mask &= 0xff << 8 - (xoff + xlength);

			if (this.fillComponent0 == 0)
			{
				mask = ~mask;
				bitvalue &= (byte)mask;
			}
			else
			{
				bitvalue |= (byte)mask;
			}

			imagestream.Strips[0][offset] = bitvalue;
			++offset;

			// Converts the bits used back into pixels. The example leaves 3 pixels, which is fewer
			// than a whole byte.
			length -= xlength / 2;

			for (; length >= 4; length -= 4)
			{
				// Whole bytes take the raw fillComponent0, while the edge bytes set every bit of
				// the covered pixels whenever the fill is non-zero.
				imagestream.Strips[0][offset] = this.fillComponent0;

				++offset;
			}

			if (length > 0)
			{
				bitvalue = imagestream.Strips[0][offset];
				// For the 3 remaining pixels, 0xff << 2 cast to byte gives 0xFC, covering pixels
				// 8, 9 and 10.
				mask = 0xff << 8 - length * 2;

				if (this.fillComponent0 == 0)
				{
					mask = ~mask;
					bitvalue &= (byte)mask;
				}
				else
				{
					bitvalue |= (byte)mask;
				}

				imagestream.Strips[0][offset] = bitvalue;
			}
		}

		/// <summary>
		/// Two pixels per byte, high nibble first, with rows rounded up to whole bytes. With Width
		/// 7 a row is 4 bytes. Filling pixels 3 to 6 sets the low nibble of byte 1, all of byte 2
		/// (pixels 4 and 5), and the high nibble of byte 3.
		/// </summary>
		private void FillSpan4Bit(int x1, int x2, int y)
		{
			PdfImageStream imagestream = (this.imageStream as PdfImageStream);
			int length = x2 - x1 + 1;
			int offset = (this.Width + 1) / 2 * y + x1 / 2;

			int xoff = (x1 % 2) * 4;

			byte bitvalue = imagestream.Strips[0][offset];

			int xlength = Math.Min(length * 4, 8 - xoff);
			int mask = 0xff >> xoff;
			// The mask is shifted, not ANDed. The byte cast below drops bits above bit 7, so xoff
			// 0 with one pixel gives 0xFF0, which becomes 0xF0.
			mask <<= 8 - (xoff + xlength);

			if (this.fillComponent0 == 0)
			{
				mask = ~mask;
				bitvalue &= (byte)mask;
			}
			else
			{
				bitvalue |= (byte)mask;
			}

			imagestream.Strips[0][offset] = bitvalue;
			++offset;

			length -= xlength / 4;

			for (; length >= 2; length -= 2)
			{
				imagestream.Strips[0][offset] = this.fillComponent0;

				++offset;
			}

			if (length > 0)
			{
				bitvalue = imagestream.Strips[0][offset];
				mask = 0xff << 8 - length * 4;

				if (this.fillComponent0 == 0)
				{
					mask = ~mask;
					bitvalue &= (byte)mask;
				}
				else
				{
					bitvalue |= (byte)mask;
				}

				imagestream.Strips[0][offset] = bitvalue;
			}
		}

		private void FillSpan8Bit(int x1, int x2, int y)
		{
			PdfImageStream imagestream = (this.imageStream as PdfImageStream);
			// Rows are packed with no padding, one byte per pixel, so a pixel's offset is Width
			// times y plus x1.
			int offset = this.Width * y + x1;

			for (int i = x1; i <= x2; i++)
			{
				imagestream.Strips[0][offset++] = this.fillComponent0;
			}
		}

		private void FillSpan16Bit(int x1, int x2, int y)
		{
			PdfImageStream imagestream = (this.imageStream as PdfImageStream);
			// Two bytes per pixel, written as fillComponent0 then fillComponent1.
			int offset = this.Width * 2 * y + 2 * x1;

			for (int i = x1; i <= x2; i++)
			{
				imagestream.Strips[0][offset++] = this.fillComponent0;
				imagestream.Strips[0][offset++] = this.fillComponent1;
			}
		}

		private void FillSpan24Bit(int x1, int x2, int y)
		{
			PdfImageStream imagestream = (this.imageStream as PdfImageStream);
			// Three bytes per pixel: with Width 10, y = 2 and x1 = 4 start at byte 60 + 12 = 72.
			int offset = this.Width * 3 * y + 3 * x1;

			for (int i = x1; i <= x2; i++)
			{
				imagestream.Strips[0][offset++] = this.fillComponent0;
				imagestream.Strips[0][offset++] = this.fillComponent1;
				imagestream.Strips[0][offset++] = this.fillComponent2;
			}
		}

		private void FillSpan32Bit(int x1, int x2, int y)
		{
			PdfImageStream imagestream = (this.imageStream as PdfImageStream);
			// Four bytes per pixel, including fillComponent3, which only CMYK fills set.
			int offset = this.Width * 4 * y + 4 * x1;

			for (int i = x1; i <= x2; i++)
			{
				imagestream.Strips[0][offset++] = this.fillComponent0;
				imagestream.Strips[0][offset++] = this.fillComponent1;
				imagestream.Strips[0][offset++] = this.fillComponent2;
				imagestream.Strips[0][offset++] = this.fillComponent3;
			}
		}

		private void FillSpan48Bit(int x1, int x2, int y)
		{
			PdfImageStream imagestream = (this.imageStream as PdfImageStream);
			// Six bytes per pixel, two per component. Each fill component is written to both bytes
			// of its 16-bit sample.
			int offset = this.Width * 6 * y + 6 * x1;

			for (int i = x1; i <= x2; i++)
			{
				imagestream.Strips[0][offset++] = this.fillComponent0;
				imagestream.Strips[0][offset++] = this.fillComponent0;

				imagestream.Strips[0][offset++] = this.fillComponent1;
				imagestream.Strips[0][offset++] = this.fillComponent1;

				imagestream.Strips[0][offset++] = this.fillComponent2;
				imagestream.Strips[0][offset++] = this.fillComponent2;
			}
		}

		#endregion
	}
}
