/*
 * Represents an image as a PDF image stream and keeps typed properties in step with that stream's
 * dictionary entries. The public constructors convert a file, a stream or a BitmapSource through
 * WPF's BitmapImage and ImageConverter, then give the result a unique Name. The internal
 * constructor gives format subclasses an empty stream, which they fill or replace through
 * ReplaceFile. Setters for color space, mask, alternates, measure and point data store the object
 * and write the matching entry. Load tests a stream against each subclass's header check in turn,
 * and ApplyFilter re-encodes the stream data and records the filter.
 */
using System;
using System.Windows.Media.Imaging;

namespace MivaFen.Graphics
{
	public class PdfImage
	{
		/// <summary>
		/// Shared with subclasses, which may replace it wholesale through ReplaceFile. Every
		/// property here reads and writes whichever stream is current.
		/// </summary>
		protected MivaFen.Core.Cos.PdfCosStream cosImage;
		private PdfImageOrientation orientation;
		protected PdfColorSpace colorSpace;
		private PdfImageMask mask;
		private PdfAlternateImageCollection alternateImages;
		private MivaFen.Spatial.PdfMeasure measure;
		private MivaFen.Spatial.PdfPointData pointData;
		private MivaFen.LogicalStructure.PdfStructureElement structureElement;

		/// <summary>
		/// Subclasses start from this empty stream with Subtype Image. PdfJpeg2000Image keeps it
		/// and fills its data, while the BMP and GIF classes replace it through ReplaceFile.
		/// </summary>
		internal PdfImage()
		{
			this.cosImage = new Core.Cos.PdfCosStream();
			this.cosImage[Core.PdfNames.Subtype] = Core.PdfNames.Image;
			this.orientation = PdfImageOrientation.TopLeft;
		}

		public PdfImage(string fileName)
			: this(fileName, 0)
		{
		}

		public PdfImage(string fileName, int frame)
		{
			BitmapImage bitmapImage = new BitmapImage(new Uri(fileName, UriKind.RelativeOrAbsolute));
			this.cosImage = Wpf.ImageConverter.BatchBuildMethod(bitmapImage, frame);
			// A fresh GUID, formatted and uppercased, is appended to a fixed prefix so each
			// converted image gets its own name.
			System.Guid guid = System.Guid.NewGuid();
			string nameToAssign = guid.ToString(Wpf.MemoryInfo.BatchBuildMethod(35253)).ToUpper();
			cosImage[Core.PdfNames.Name] = new MivaFen.Core.Cos.PdfCosName(Wpf.MemoryInfo.BatchBuildMethod(75270) + nameToAssign);
		}

		public PdfImage(System.IO.Stream stream)
			: this(stream, 0)
		{
		}

		public PdfImage(System.IO.Stream stream, int frame)
		{
			// BeginInit and EndInit bracket the StreamSource assignment, as BitmapImage requires
			// when it is set up through properties.
			BitmapImage bitmapImage = new BitmapImage();
			bitmapImage.BeginInit();
			bitmapImage.StreamSource = stream;
			bitmapImage.EndInit();
			this.cosImage = Wpf.ImageConverter.BatchBuildMethod(bitmapImage, frame);
			System.Guid guid = System.Guid.NewGuid();
			string nameToAssign = guid.ToString(Wpf.MemoryInfo.BatchBuildMethod(35253)).ToUpper();
			cosImage[Core.PdfNames.Name] = new MivaFen.Core.Cos.PdfCosName(Wpf.MemoryInfo.BatchBuildMethod(75270) + nameToAssign);
		}

		public PdfImage(BitmapSource image)
			: this(image, 0)
		{
		}

		public PdfImage(BitmapSource image, int frame)
		{
			this.cosImage = Wpf.ImageConverter.BatchBuildMethod(image, frame);
			System.Guid guid = System.Guid.NewGuid();
			string nameToAssign = guid.ToString(Wpf.MemoryInfo.BatchBuildMethod(35253)).ToUpper();
			cosImage[Core.PdfNames.Name] = new MivaFen.Core.Cos.PdfCosName(Wpf.MemoryInfo.BatchBuildMethod(75270) + nameToAssign);
		}

		internal Core.Cos.PdfCosStream ReplaceFile
		{
			get
			{
				return cosImage;
			}
			set
			{
				this.cosImage = value;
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
				this.orientation = value;
			}
		}

		/// <summary>
		/// Width and height swap for the four orientations that begin with Left or Right. For
		/// example, a 300 by 200 image in LeftTop has LogicalWidth 200 and LogicalHeight 300. Any
		/// other value falls back to the stored Width.
		/// </summary>
		public int LogicalWidth
		{
			get
			{
				switch (orientation)
				{
					case PdfImageOrientation.TopLeft:
					case PdfImageOrientation.TopRight:
					case PdfImageOrientation.BottomLeft:
					case PdfImageOrientation.BottomRight:
						return Width;


					case PdfImageOrientation.LeftTop:
					case PdfImageOrientation.RightTop:
					case PdfImageOrientation.LeftBottom:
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
				switch (orientation)
				{
					case PdfImageOrientation.TopLeft:
					case PdfImageOrientation.TopRight:
					case PdfImageOrientation.BottomLeft:
					case PdfImageOrientation.BottomRight:
						return Height;


					case PdfImageOrientation.LeftTop:
					case PdfImageOrientation.RightTop:
					case PdfImageOrientation.LeftBottom:
					case PdfImageOrientation.RightBottom:
						return Width;
				}
				return Height;
			}
		}

		public MivaFen.Core.Cos.PdfCosDictionary CosDictionary
		{
			get
			{
				return cosImage;
			}
		}

		/// <summary>
		/// Reads the stored value through AddQueue. The BMP, GIF and JPEG 2000 subclasses override
		/// this so that a value being set is checked and then written.
		/// </summary>
		public virtual int Width
		{
			get
			{
				return cosImage.AddQueue(Wpf.MemoryInfo.BatchBuildMethod(24812), 0);
			}
			set
			{
			}
		}

		public virtual int Height
		{
			get
			{
				return cosImage.AddQueue(Wpf.MemoryInfo.BatchBuildMethod(24825), 0);
			}
			set
			{
			}
		}

		public bool Interpolate
		{
			get
			{
				return cosImage.RemoveContext(Wpf.MemoryInfo.BatchBuildMethod(18980), false);
			}
			set
			{
				cosImage[Core.PdfNames.Interpolate] = new Core.Cos.PdfCosBoolean(value);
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
				// The field and the entry change together. Null writes null to the ColorSpace
				// entry; otherwise the entry gets the object the color space returns from
				// ChangeEditor.
				this.colorSpace = value;
				if (colorSpace != null)
				{
					this.ReplaceFile[Core.PdfNames.ColorSpace] = colorSpace.ChangeEditor;
				}
				else
				{
					this.ReplaceFile[Core.PdfNames.ColorSpace] = null;
				}
			}
		}

		public int BitsPerComponent
		{
			get
			{
				return ReplaceFile.AddQueue(Wpf.MemoryInfo.BatchBuildMethod(75117), 0);
			}
			set
			{
				// Only 1, 2, 4, 8 and 16 are accepted, which are the sample depths PDF allows for
				// images. A value such as 3 or 12 throws before the entry is written.
				switch (value)
				{
					case 1:
					case 2:
					case 4:
					case 8:
					case 16:
						break;


					default:
						throw new System.ArgumentOutOfRangeException(Wpf.MemoryInfo.BatchBuildMethod(75152), Wpf.MemoryInfo.BatchBuildMethod(75185));
				}
				ReplaceFile[Core.PdfNames.BitsPerComponent] = new Core.Cos.PdfCosNumber(value);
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
				// Both mask entries are cleared first, so switching between a soft and a hard
				// mask, or to null, leaves no stale entry behind.
				this.cosImage[Core.PdfNames.Mask] = null;
				this.cosImage[Core.PdfNames.SMask] = null;
				this.mask = value;
				if (mask != null)
				{
					Core.Cos.PdfCosObject maskObject = mask.GenerateIcon();
					// A null result from GenerateIcon leaves both entries cleared, even though the
					// field still holds the mask.
					if (maskObject != null)
					{
						if (mask is PdfSoftMask)
						{
							cosImage[Core.PdfNames.SMask] = maskObject;
						}
						else
						{
							// A non-soft mask stream is marked as a stencil ImageMask and its
							// ColorSpace is cleared, since PDF image masks carry no color space.
							Core.Cos.PdfCosStream cosStream = maskObject as Core.Cos.PdfCosStream;
							if (cosStream != null)
							{
								cosStream[Core.PdfNames.ImageMask] = new Core.Cos.PdfCosBoolean(true);
								cosStream[Core.PdfNames.ColorSpace] = null;
							}
							cosImage[Core.PdfNames.Mask] = maskObject;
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
				this.alternateImages = value;
				// Null clears the Alternates entry. Otherwise the entry is set to the array the
				// collection keeps in step with its items.
				if (alternateImages == null)
				{
					cosImage[Core.PdfNames.Alternates] = null;
				}
				else
				{
					cosImage[Core.PdfNames.Alternates] = alternateImages.BatchBuildMethod;
				}
			}
		}

		public MivaFen.Spatial.PdfMeasure Measure
		{
			get
			{
				return measure;
			}
			set
			{
				this.measure = value;
				if (measure != null)
				{
					cosImage[Core.PdfNames.Measure] = measure.CloseConnection;
				}
				else
				{
					cosImage[Core.PdfNames.Measure] = null;
				}
			}
		}

		public MivaFen.Spatial.PdfPointData PointData
		{
			get
			{
				return pointData;
			}
			set
			{
				this.pointData = value;
				if (pointData != null)
				{
					cosImage[Core.PdfNames.PtData] = pointData.BatchBuildMethod;
				}
				else
				{
					cosImage[Core.PdfNames.PtData] = null;
				}
			}
		}

		public MivaFen.LogicalStructure.PdfStructureElement StructureElement
		{
			get
			{
				return structureElement;
			}
			set
			{
				this.structureElement = value;
			}
		}

		/// <summary>
		/// Tries the format checks in a fixed order (GIF, JPEG, JPEG 2000, PNG, TIFF, then BMP) and
		/// builds the first match from the same stream. It returns null when nothing matches. The
		/// checks shown here use Seek or Position, so the stream must support seeking.
		/// </summary>
		public static PdfImage Load(System.IO.Stream stream)
		{
			PdfImage pdfImage = null;
			if (PdfGifImage.EditToolbar(stream))
			{
				pdfImage = new PdfGifImage(stream);
			}
			else if (PdfJpegImage.OpenDevice(stream))
			{
				pdfImage = new PdfJpegImage(stream);
			}
			else if (PdfJpeg2000Image.DeletePath(stream))
			{
				pdfImage = new PdfJpeg2000Image(stream);
			}
			else if (PdfPngImage.ToggleAspect(stream))
			{
				pdfImage = new PdfPngImage(stream);
			}
			else if (PdfTiffImage.HideDialog(stream))
			{
				pdfImage = new PdfTiffImage(stream);
			}
			else if (PdfBmpImage.GenerateMenuItem(stream))
			{
				pdfImage = new PdfBmpImage(stream);
			}
			return pdfImage;
		}

		public static PdfImage Load(string fileName)
		{
			// The file is disposed when Load returns, so the chosen subclass must read all its
			// data during construction.
			System.IO.Stream stream = System.IO.File.OpenRead(fileName);
			try
			{
				return Load(stream);
			}
			finally
			{
				stream.Dispose();
			}
		}

		public virtual void ApplyFilter(Core.Filters.PdfFilterType pdfFilter)
		{
			Core.Cos.PdfCosName filterName = null;
			// Encoding starts from position 0, so the whole data is encoded whatever position an
			// earlier read left behind.
			cosImage.InternalStream.Position = 0;
			switch (pdfFilter)
			{
				case Core.Filters.PdfFilterType.FlateDecode:
					filterName = Core.PdfNames.FlateDecode;
					cosImage.InternalStream = Core.Filters.Filter.SelectAssistant(cosImage.InternalStream);
					break;


				case Core.Filters.PdfFilterType.LZWDecode:
					filterName = Core.PdfNames.LZWDecode;
					Core.Filters.LzwFilter lzwFilter = new Core.Filters.LzwFilter(new Core.Cos.PdfCosDictionary());
					Core.PdfBlockStream encoded = new Core.PdfBlockStream();
					lzwFilter.Encode(cosImage.InternalStream, encoded);
					cosImage.InternalStream = encoded;
					break;
			}
			// A single Filter name is turned into a one-item array so the new filter can be placed
			// in front of it. PDF readers apply filters in array order, and the newest encoding
			// must be undone first.
			Core.Cos.PdfCosArray filterArray = cosImage[Core.PdfNames.Filter] as Core.Cos.PdfCosArray;
			if (filterArray == null)
			{
				filterArray = new Core.Cos.PdfCosArray();
				Core.Cos.PdfCosName existingFilter = cosImage[Core.PdfNames.Filter] as Core.Cos.PdfCosName;
				if (existingFilter != null)
				{
					filterArray.Add(existingFilter);
				}
				cosImage[Core.PdfNames.Filter] = filterArray;
			}
			filterArray.Insert(0, filterName);
		}
	}
}
