/*
 * Wraps a PDF image stream dictionary. Scalar properties read and write its entries directly.
 * Object properties keep a wrapper in a field and also write that object's cos form under the
 * matching key. Load picks a concrete image type by probing the stream's format. ApplyFilter
 * re-encodes the stream data and records the new filter ahead of any existing ones.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.LogicalStructure;
using MivaFen.Spatial;

namespace MivaFen.Graphics
{
	public class PdfImage
	{
		protected PdfCosStream cosImage;

		PdfImageOrientation orientation;

		protected PdfColorSpace colorSpace;

		PdfImageMask mask;

		PdfAlternateImageCollection alternateImages;

		PdfMeasure measure;

		PdfPointData pointData;

		PdfStructureElement structureElement;

		internal PdfImage()
		{
			// Marking the stream as an Image subtype makes the dictionary a valid image XObject
			// from construction; orientation starts upright.
			cosImage = new PdfCosStream();
			cosImage[PdfNames.Subtype] = PdfNames.Image;
			orientation = PdfImageOrientation.TopLeft;
		}

		/// <summary>
		/// The same stream is returned by CosDictionary; replacing it here swaps the dictionary
		/// every property reads and writes.
		/// </summary>
		internal PdfCosStream BatchBuildTemplate
		{
			get
			{
				return cosImage;
			}

			set
			{
				cosImage = value;
			}
		}

		public PdfImageOrientation Orientation
		{
			get
			{
				return orientation;
			}

			internal set
			{
				orientation = value;
			}
		}

		public int LogicalWidth
		{
			get
			{
				// Orientations beginning with Left or Right turn the image a quarter turn, so
				// width and height swap: a 100x50 image with LeftTop reports a logical width of
				// 50. Any other value falls back to the stored Width.
				switch (orientation)
				{
				case PdfImageOrientation.BottomRight:
				case PdfImageOrientation.BottomLeft:
				case PdfImageOrientation.TopRight:
				case PdfImageOrientation.TopLeft:
					return Width;

				case PdfImageOrientation.LeftBottom:
				case PdfImageOrientation.LeftTop:
				case PdfImageOrientation.RightTop:
				case PdfImageOrientation.RightBottom:
					return Height;
				}

				return Width;
			}
		}

		public int LogicalHeight
		{
			get
			{
				// Mirrors LogicalWidth: the same 100x50 image with LeftTop reports a logical
				// height of 100.
				switch (orientation)
				{
				case PdfImageOrientation.BottomRight:
				case PdfImageOrientation.BottomLeft:
				case PdfImageOrientation.TopRight:
				case PdfImageOrientation.TopLeft:
					return Height;

				case PdfImageOrientation.LeftBottom:
				case PdfImageOrientation.LeftTop:
				case PdfImageOrientation.RightTop:
				case PdfImageOrientation.RightBottom:
					return Width;
				}

				return Height;
			}
		}

		public PdfCosDictionary CosDictionary
		{
			get
			{
				return cosImage;
			}
		}

		public virtual int Width
		{
			get
			{
				return cosImage.OrderStub(Xamarin.Mac.FileCollection.DetachQueue(25679), 0);
			}

			set
			{
			}
		}

		public virtual int Height
		{
			get
			{
				return cosImage.OrderStub(Xamarin.Mac.FileCollection.DetachQueue(25692), 0);
			}

			set
			{
			}
		}

		public bool Interpolate
		{
			get
			{
				return cosImage.EditActivator(Xamarin.Mac.FileCollection.DetachQueue(19648), false);
			}

			set
			{
				// The Interpolate entry is always written as a boolean, so false is stored
				// explicitly rather than left absent.
				cosImage[PdfNames.Interpolate] = new PdfCosBoolean(value);
			}
		}

		public PdfColorSpace ColorSpace
		{
			get
			{
				return colorSpace;
			}
			set
			{
				// The wrapper is kept so the getter returns the same object; assigning null writes
				// null under the ColorSpace key.
				colorSpace = value;
				if (colorSpace != null)
				{
					BatchBuildTemplate[PdfNames.ColorSpace] = colorSpace.RegisterCondition;
				}
				else
				{
					BatchBuildTemplate[PdfNames.ColorSpace] = null;
				}
			}
		}

		public int BitsPerComponent
		{
			get
			{
				return BatchBuildTemplate.OrderStub(Xamarin.Mac.FileCollection.DetachQueue(77510), 0);
			}

			set
			{
				// Only 1, 2, 4, 8 and 16 pass; a value such as 3 throws before the dictionary is
				// touched, so the previous entry survives.
				switch (value)
				{
				case 1:
				case 2:
				case 4:
				case 8:
				case 16:
					break;

				default:
					throw new ArgumentOutOfRangeException(Xamarin.Mac.FileCollection.DetachQueue(77545), Xamarin.Mac.FileCollection.DetachQueue(77578));
				}

				BatchBuildTemplate[PdfNames.BitsPerComponent] = new PdfCosNumber(value);
			}
		}

		public PdfImageMask Mask
		{
			get
			{
				return mask;
			}

			set
			{
				// Both keys are cleared first so a soft mask replacing a stencil mask, or the
				// reverse, never leaves both entries; assigning null leaves no mask at all.
				cosImage[PdfNames.Mask] = null;
				cosImage[PdfNames.SMask] = null;
				mask = value;
				if (mask != null)
				{
					PdfCosObject maskObject = mask.ExtractWindow();
					// When the mask yields no cos object, the field still holds the mask but
					// neither key is written.
					if (maskObject != null)
					{
						if (mask is PdfSoftMask)
						{
							cosImage[PdfNames.SMask] = maskObject;
						}
						else
						{
							// A stencil mask stream is flagged as an ImageMask and loses its
							// ColorSpace, because PDF image masks must not carry a color space.
							PdfCosStream maskStream = maskObject as PdfCosStream;
							if (maskStream != null)
							{
								maskStream[PdfNames.ImageMask] = new PdfCosBoolean(true);
								maskStream[PdfNames.ColorSpace] = null;
							}

							cosImage[PdfNames.Mask] = maskObject;
						}
					}
				}
			}
		}

		public PdfAlternateImageCollection AlternateImages
		{
			get
			{
				return alternateImages;
			}

			set
			{
				alternateImages = value;
				if (alternateImages == null)
				{
					// Like the other object properties, null writes null under the key and
					// otherwise stores the collection's cos form.
					cosImage[PdfNames.Alternates] = null;
				}
				else
				{
					cosImage[PdfNames.Alternates] = alternateImages.DetachQueue;
				}
			}
		}

		public PdfMeasure Measure
		{
			get
			{
				return measure;
			}

			set
			{
				measure = value;
				if (measure != null)
				{
					cosImage[PdfNames.Measure] = measure.ProcessLine;
				}
				else
				{
					cosImage[PdfNames.Measure] = null;
				}
			}
		}

		public PdfPointData PointData
		{
			get
			{
				return pointData;
			}

			set
			{
				pointData = value;
				if (pointData != null)
				{
					cosImage[PdfNames.PtData] = pointData.DetachQueue;
				}
				else
				{
					cosImage[PdfNames.PtData] = null;
				}
			}
		}

		public PdfStructureElement StructureElement
		{
			get
			{
				return structureElement;
			}

			set
			{
				// Unlike the other object properties, the structure element is only held in the
				// field and nothing is written to the dictionary.
				structureElement = value;
			}
		}

		public static PdfImage Load(Stream stream)
		{
			// Probes run in a fixed order: GIF, JPEG, JPEG 2000, PNG, TIFF, BMP. The first probe
			// that matches decides the type, and null is returned when none match.
			PdfImage image = null;
            if (PdfGifImage.ListDatabase(stream))
            {
                image = new PdfGifImage(stream, 0);
            }
            else if (PdfJpegImage.TestStub(stream))
			{
				image = new PdfJpegImage(stream);
			}
			else if (PdfJpeg2000Image.PrintActivity(stream))
			{
				image = new PdfJpeg2000Image(stream);
			}
			else if (PdfPngImage.AllocateReference(stream))
			{
				image = new PdfPngImage(stream);
			}
			else if (PdfTiffImage.EnableMemory(stream))
			{
				image = new PdfTiffImage(stream);
			}
			else if (PdfBmpImage.DisconnectPlugin(stream))
			{
				image = new PdfBmpImage(stream);
			}

			return image;
		}

		public static PdfImage Load(string fileName)
		{
			// The file is opened read-only and disposed as soon as Load returns.
			using (FileStream stream = File.OpenRead(fileName))
			{
				return Load(stream);
			}
		}

		public virtual void ApplyFilter(PdfFilterType pdfFilter)
		{
			PdfCosName filterName = null;
			// Rewinding ensures the encoder reads the whole stream even after earlier reads moved
			// the position.
			cosImage.InternalStream.Position = 0;
			switch (pdfFilter)
			{
			case PdfFilterType.FlateDecode:
				filterName = PdfNames.FlateDecode;
				cosImage.InternalStream = Filter.BuildActivity(cosImage.InternalStream);
				break;

			case PdfFilterType.LZWDecode:
				filterName = PdfNames.LZWDecode;
				LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
				PdfBlockStream encodedStream = new PdfBlockStream();
				lzwFilter.Encode(cosImage.InternalStream, encodedStream);
				cosImage.InternalStream = encodedStream;
				break;
			}

			// The Filter entry may be absent, a single name or an array. A single name is moved
			// into a new array so the new filter can be prepended.
			PdfCosArray filters = cosImage[PdfNames.Filter] as PdfCosArray;
			if (filters == null)
			{
				PdfCosName existingFilter = cosImage[PdfNames.Filter] as PdfCosName;
				filters = new PdfCosArray();
				if (existingFilter != null)
				{
					filters.Add(existingFilter);
				}

				cosImage[PdfNames.Filter] = filters;
			}

			// Inserting at index 0 puts the newest encoding first. For example, an existing
			// DCTDecode followed by a FlateDecode call gives [FlateDecode DCTDecode], the order in
			// which a reader decodes.
			filters.Insert(0, filterName);
		}
	}
}
