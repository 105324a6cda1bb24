using System;
using System.IO;


using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.LogicalStructure;
using MivaFen.Spatial;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the a PDF image.
	/// </summary>
	public class PdfImage
	{
		/// <summary>
		/// The cos stream that represents the image.
		/// </summary>
		protected PdfCosStream cosImage;

		/// <summary>
		/// The image orientation.
		/// </summary>
		PdfImageOrientation orientation;

		/// <summary>
		/// Represents the image color space.
		/// </summary>
		protected PdfColorSpace colorSpace;

		/// <summary>
		/// The image mask.
		/// </summary>
		PdfImageMask mask;

		/// <summary>
		/// The alternate images.
		/// </summary>
		PdfAlternateImageCollection alternateImages;

		/// <summary>
		/// The image measure dictionary.
		/// </summary>
		PdfMeasure measure;

		/// <summary>
		/// The image point data dictionary.
		/// </summary>
		PdfPointData pointData;

		/// <summary>
		/// The image structure element
		/// </summary>
		PdfStructureElement structureElement;

		/// <summary>
		/// Initializes a new instance of the PdfImage class.
		/// </summary>
		internal PdfImage ()
		{

			// Each new image starts as a stream whose Subtype is Image, with top-left orientation.
			cosImage = new PdfCosStream ();
			cosImage [PdfNames.Subtype] = PdfNames.Image;
			orientation = PdfImageOrientation.TopLeft;
		}

		#region Properties
		/// <summary>
		/// Gets or sets the object that represents the cos image.
		/// </summary>
		internal PdfCosStream ConnectDeployment {

			get { return cosImage; }
			set { cosImage = value; }
		}

		/// <summary>
		/// Gets the image orientation.
		/// </summary>
		public PdfImageOrientation Orientation {

			get { return orientation; }
			internal set { orientation = value; }
		}

		/// <summary>
		/// Gets the logical image width.
		/// </summary>
		public int LogicalWidth {

			get {

				// Orientations that turn the image sideways swap the axes, so a 100x50 image with
				// LeftTop orientation has a logical width of 50.
				switch (orientation) {
				case PdfImageOrientation.TopLeft:
				case PdfImageOrientation.TopRight:
				case PdfImageOrientation.BottomRight:
				case PdfImageOrientation.BottomLeft:
					return this.Width;
				case PdfImageOrientation.LeftTop:
				case PdfImageOrientation.RightTop:
				case PdfImageOrientation.RightBottom:
				case PdfImageOrientation.LeftBottom:
					return this.Height;
				default:
					return this.Width;
				}
			}
		}

		/// <summary>
		/// Gets the logical image height.
		/// </summary>
		public int LogicalHeight {

			get {
				switch (orientation) {
				case PdfImageOrientation.TopLeft:
				case PdfImageOrientation.TopRight:
				case PdfImageOrientation.BottomRight:
				case PdfImageOrientation.BottomLeft:
					return this.Height;
				case PdfImageOrientation.LeftTop:
				case PdfImageOrientation.RightTop:
				case PdfImageOrientation.RightBottom:
				case PdfImageOrientation.LeftBottom:
					return this.Width;
				default:
					return this.Height;
				}
			}
		}

		/// <summary>
		/// Gets the PdfCosDictionary that represents a image.
		/// </summary>
		public PdfCosDictionary CosDictionary {

			get { return cosImage; }
		}

		/// <summary>
		/// Gets or sets the image width.
		/// </summary>
		/// <remarks>This option is ignored for JBIG2 images.</remarks>
		public virtual int Width {

			// Returns 0 when the entry is missing; the setter ignores its value, leaving
			// subclasses to override it.
			get { return cosImage.ListActivator (SelectionResolver.NavigateProcess(25679), 0); }
			set { }
		}

		/// <summary>
		/// Gets or sets the image heihgt.
		/// </summary>
		/// <remarks>This option is ignored for JBIG2 images.</remarks>
		public virtual int Height {

			get { return cosImage.ListActivator (SelectionResolver.NavigateProcess(25692), 0); }
			set { }
		}

		/// <summary>
		/// Gets or sets a value indicating whether image data should be interpolated.
		/// </summary>
		public bool Interpolate {

			get { return cosImage.ResolveAssistant (SelectionResolver.NavigateProcess(19648), false); }
			set { cosImage [PdfNames.Interpolate] = new PdfCosBoolean (value); }
		}

		/// <summary>
		/// Gets or sets the image color space.
		/// <remarks>
		/// This value should be null for jbig2 images.
		/// For mask the value should be set to null or PdfColorSpace.DeviceGray.
		/// </remarks>
		/// </summary>
		public PdfColorSpace ColorSpace {

			get { return colorSpace; }
			set {
				// The field and the dictionary entry are kept in step; null removes the entry.
				colorSpace = value;
				if (colorSpace != null) {
					this.ConnectDeployment [PdfNames.ColorSpace] = colorSpace.EnableForm;
				} else {
					this.ConnectDeployment [PdfNames.ColorSpace] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the image bits per component.
		/// </summary>
		public int BitsPerComponent {

			get { return ConnectDeployment.ListActivator (SelectionResolver.NavigateProcess(77510), 0); }
			set {
				// Only 1, 2, 4, 8 and 16 are accepted; any other value throws and leaves the entry
				// unchanged.
				switch (value) {
				case 1:
				case 2:
				case 4:
				case 8:
				case 16:
					break;
				default:
					throw new ArgumentOutOfRangeException (SelectionResolver.NavigateProcess(77545), SelectionResolver.NavigateProcess(77578));
				}
				ConnectDeployment [PdfNames.BitsPerComponent] = new PdfCosNumber (value);
			}
		}

		/// <summary>
		/// Gets or sets the mask.
		/// </summary>
		public PdfImageMask Mask {

			get { return mask; }
			set {
				// Both mask entries are cleared first, so switching between a soft mask and a
				// stencil mask never leaves both set.
				cosImage [PdfNames.Mask] = null;
				cosImage [PdfNames.SMask] = null;
				mask = value;

				if (mask != null) {
					PdfCosObject maskObject = mask.DisconnectForm ();

					if (maskObject != null) {
						if (mask is PdfSoftMask) {
							cosImage [PdfNames.SMask] = maskObject;
						} else {

							PdfCosStream stream = maskObject as PdfCosStream;

							if (stream != null) {

								// A stencil mask stream is marked as an image mask and loses its
								// color space; this changes the mask's own stream.
								stream [PdfNames.ImageMask] = new PdfCosBoolean (true);
								stream [PdfNames.ColorSpace] = null;
							}

							cosImage [PdfNames.Mask] = maskObject;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the collection of alternate images.
		/// </summary>
		public PdfAlternateImageCollection AlternateImages {

			get { return alternateImages; }
			set {

				alternateImages = value;

				if (alternateImages == null) {
					cosImage [PdfNames.Alternates] = null;
				} else {
					cosImage [PdfNames.Alternates] = alternateImages.NavigateProcess;
				}
			}
		}

		/// <summary>
		/// Gets or sets the image measure.
		/// </summary>
		public PdfMeasure Measure {

			get { return measure; }
			set {

				measure = value;

				if (measure != null) {
					CosDictionary [PdfNames.Measure] = measure.BatchBuildTreeNode;
				} else {
					CosDictionary [PdfNames.Measure] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the image point data dictionary.
		/// </summary>
		public PdfPointData PointData {

			get { return pointData; }
			set {
				pointData = value;

				if (pointData != null) {
					CosDictionary [PdfNames.PtData] = pointData.NavigateProcess;
				} else {
					CosDictionary [PdfNames.PtData] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the structure element associated with the image.
		/// </summary>
		public PdfStructureElement StructureElement {

			get { return structureElement; }
			set { structureElement = value; }
		}

		#endregion
		/// <summary>
		/// Loads image from specified stream.
		/// </summary>
		/// <param name="stream">The stream containing image.</param>
		/// <returns>The instance of PdfImage contains specified image.</returns>
		public static PdfImage Load (Stream stream)
		{

			// Each format check runs in order on the same stream, and the first match wins; with
			// no match, null is returned.
			PdfImage image = null;

			//Gif
			if (PdfGifImage.BuildFile (stream)) {

				// Only frame 0 of a GIF is loaded.
				image = new PdfGifImage (stream, 0); //Loads only first frame.

			} else if (PdfJpegImage.ExitGroup (stream)) {

				image = new PdfJpegImage (stream);

			} else if (PdfJpeg2000Image.UpdateGroup (stream)) {

				image = new PdfJpeg2000Image (stream);

			} else if (PdfPngImage.ChangeResource (stream)) {

				image = new PdfPngImage (stream);

			} else if (PdfTiffImage.FreeAddin (stream)) {

				image = new PdfTiffImage (stream);

			} else if (PdfBmpImage.CloseMenuItem (stream)) {

				image = new PdfBmpImage (stream);
			}

			return image;
		}

		/// <summary>
		/// Loads image from specified file.
		/// </summary>
		/// <param name="fileName">The file containing image.</param>
		/// <returns>The instance of PdfImage contains specified image.</returns>
		public static PdfImage Load (String fileName)
		{

			// The file is closed when loading ends, so the image must not depend on reading from
			// the file afterward.
			using (FileStream fileStream = File.OpenRead (fileName)) {

				return Load (fileStream);
			}
		}

		/// <summary>
		/// Applies the filter to the encoded data of image.
		/// </summary>
		/// <param name="pdfFilter">The PDF filter to apply.</param>
		public virtual void ApplyFilter (Core.Filters.PdfFilterType pdfFilter)
		{

			PdfCosName filter = null;

			// Rewinds so the encoder reads the whole data from the start.
			cosImage.InternalStream.Position = 0;

			switch (pdfFilter) {
			case Core.Filters.PdfFilterType.FlateDecode:

				filter = PdfNames.FlateDecode;
				cosImage.InternalStream = Core.Filters.Filter.BatchBuildTreeNode (cosImage.InternalStream);
				break;
			case Core.Filters.PdfFilterType.LZWDecode:

				filter = PdfNames.LZWDecode;

				Core.Filters.LzwFilter lzDictionary = new Core.Filters.LzwFilter (new PdfCosDictionary ());
				Core.PdfBlockStream resultStreamLzw = new Core.PdfBlockStream ();
				lzDictionary.Encode (cosImage.InternalStream, resultStreamLzw);
				cosImage.InternalStream = resultStreamLzw;
				break;
			// For other filter types the data and the Filter entry are left as they are.
			default:
				return;
			}

			// A single filter name is turned into an array so that several filters can be chained.
			PdfCosArray filterArray = cosImage [PdfNames.Filter] as PdfCosArray;

			if (filterArray == null) {

				filterArray = new PdfCosArray ();
				PdfCosName currentFilter = cosImage [PdfNames.Filter] as PdfCosName;

				if (currentFilter != null) {

					filterArray.Add (currentFilter);
				}

				cosImage [PdfNames.Filter] = filterArray;
			}

			// The new filter goes first because it is the last one applied, so decoding must undo
			// it first.
			filterArray.Insert (0, filter);
		}
	}
}
