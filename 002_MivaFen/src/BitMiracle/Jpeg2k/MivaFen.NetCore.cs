using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using BitMiracle.Jpeg2k;


namespace BitMiracle.Jpeg2k
{
	// Exceptions thrown by JPEG2000 codec
	[ComVisible (false)]
	public class J2kException:Exception
	{
		// Initializes a new instance of the J2kException class
		public J2kException ():
		base ()
		{
		}
		// Initializes a new instance of the J2kException class
		//     message: error message
		public J2kException (string message):
		base (message)
		{
		}
		// Initializes a new instance of the J2kException class
		//     message: the error message that explains the reason for the exception
		//     innerException: the exception that is the cause of the current exception
		public J2kException (string message, Exception innerException):
		base (message, innerException)
		{
		}
	}
	/// <summary>
	/// Thin wrapper over a J2kImagePrivate instance created in the constructor. Every property and decode call
	/// reads from that instance, and Dispose releases it, so the object cannot be used after
	/// disposal.
	/// </summary>
	[ComVisible (false)]
	public class J2kImage:IDisposable
	{
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		readonly J2kImagePrivate image;
		// Creates new instance of  class by reading given file. Default options are used when reading the file (see  constructor for details).
		//     fileName: path to file that specifies JPEG2000 image
		public J2kImage (string fileName):
		this (fileName, new J2kOpenOptions())
		{
		}
		// Creates new instance of  class by reading given file. Specified options are used when reading the file.
		//     fileName: path to file that specifies JPEG2000 image
		//     options: options for opening the file
		public J2kImage (string fileName, J2kOpenOptions options) {
			// The wrapped instance is created once here and is readonly. Every other member
			// depends on it being set.
			image = new J2kImagePrivate (fileName, options);
		}
		// Creates new instance of  class by reading the stream contents. Default options are used when reading the stream (see  constructor for details).
		//     stream: input stream from where to read the file
		public J2kImage (Stream stream):
		this (stream, new J2kOpenOptions())
		{
		}
		// Creates new instance of  class by reading the stream contents and applying specified options when reading the stream.
		//     stream: input stream from where to read the file
		//     options: options for opening the file
		public J2kImage (Stream stream, J2kOpenOptions options) {
			// The caller keeps ownership of the stream. Whether J2kImagePrivate reads it eagerly or later is
			// not visible here, so the stream should stay open until this object is done.
			image = new J2kImagePrivate (stream, options);
		}
		// Image width
		/// <summary>
		///   Image width
		/// </summary>
		public int Width {
			get {
				return image.Width;
			}
		}
		// Image height
		/// <summary>
		///   Image height
		/// </summary>
		public int Height {
			get {
				return image.Height;
			}
		}
		// Image color space
		/// <summary>
		///   Image color space
		/// </summary>
		public J2kColorSpace ColorSpace {
			get {
				return image.ColorSpace;
			}
		}
		// Collection of /  structs that hold information about image components
		/// <summary>
		///   Collection of <see cref="J2kImageComponentInfo" /> structs that hold information about image components
		/// </summary>
		public ReadOnlyCollection<J2kImageComponentInfo> ComponentsInfo {
			get {
				return image.Components;
			}
		}
		// Width of tile
		/// <summary>
		///   Width of tile
		/// </summary>
		public int TileWidth {
			get {
				return image.TileWidth;
			}
		}
		// Height of tile
		/// <summary>
		///   Height of tile
		/// </summary>
		public int TileHeight {
			get {
				return image.TileHeight;
			}
		}
		// Number of image tiles
		/// <summary>
		///   Number of image tiles
		/// </summary>
		public int TileCount {
			get {
				return image.TileCount;
			}
		}
		// Default tile information.
		/// <summary>
		///   Default tile information.
		/// </summary>
		public J2kTileInfo DefaultTileInfo {
			get {
				return image.TileInfo;
			}
		}
		// Releases all resources used by  object
		public void Dispose ()
		{
			// Disposing forwards only to the wrapped image. Data already returned by the decode
			// methods is a separate object.
			image.Dispose ();
		}
		// Decodes specified tile of image with default decoding options
		//     tileIndex: Index of tile to decode
		public J2kImageData DecodeTile (int tileIndex)
		{
			// A new default options object is built for each call, so option changes never leak
			// between calls.
			return DecodeTile (tileIndex, new J2kDecodingOptions ());
		}
		// Decodes specified tile of image with specified decoding options
		//     tileIndex: Index of tile to decode
		//     options: Decoding options
		public J2kImageData DecodeTile (int tileIndex, J2kDecodingOptions options)
		{
			return image.DecodeTile(tileIndex, options);
		}
		// Decodes whole image with default decoding options
		public J2kImageData Decode ()
		{
			return Decode (new J2kDecodingOptions ());
		}
		// Decodes whole image with specified decoding options
		//     options: Decoding options
		public J2kImageData Decode (J2kDecodingOptions options)
		{
			return image.Decode(options);
		}
		// Decodes arbitrary rectangle on the image with specified decoding options. Note: If the rectangles overlaps tiles, it will decode all overlaped tiles. Some image options like rescaling don't work in this modus because the tile is not complete.
		//     left: Left coordinate of the rectangle
		//     top: Top coordinate of the rectangle
		//     width: Width of the rectangle
		//     height: Height of the rectangle
		//     options: Decoding options
		public J2kImageData DecodeArea (int left, int top, int width, int height, J2kDecodingOptions options)
		{
			return image.DecodeArea(left, top, width, height, options);
		}
	}
	/// <summary>
	/// Writable view of one component of decoded data. Unlike J2kImageComponentInfo, it exposes
	/// pixels and a settable bit depth.
	/// </summary>
	[ComVisible (false)]
	public class J2kImageComponent
	{
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		readonly ko component;
		internal J2kImageComponent (ko a)
		{
			component = a;
		}
		// Left coordinate of component
		public int Left {
			get {
				return component.ioj;
			}
		}
		// Top coordinate of component
		public int Top {
			get {
				return component.iok;
			}
		}
		// Width of component
		public int Width {
			get {
				return component.iol;
			}
		}
		// Height of component
		public int Height {
			get {
				return component.iom;
			}
		}
		// Bits per pixel for component
		public int BitsPerPixel {
			get {
				return component.ion;
			}
			set {
				// Writes straight into the wrapped component. This changes the bit depth that
				// later reads of the same data see.
				component.ion = value;
			}
		}
		// Determines if pixel values of component are signed
		public bool PixelsAreSigned {
			get {
				return component.ioo;
			}
		}
		// Downsampling factor of component relative to reference grid X direction. If  this value equals 2 then component subsampled area is 2 times smaller then reference area in horizontal direction.
		public int HorizontalSeparation {
			get {
				return component.iop;
			}
		}
		// Downsampling factor of component relative to reference grid Y direction. If  this value equals 2 then component subsampled area is 2 times smaller then reference area in vertical direction.
		public int VerticalSeparation {
			get {
				return component.ioq;
			}
		}
		// Returns object that describes pixels (image samples) of this component.
		public J2kPixels GetPixels ()
		{
			return component.hdw();
		}
	}
	/// <summary>
	/// Read-only view over the same kind of component object, used for image metadata. It has no
	/// setters and no pixel access.
	/// </summary>
	[ComVisible (false)]
	public class J2kImageComponentInfo
	{
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		readonly ko component;
		internal J2kImageComponentInfo (ko a)
		{
			component = a;
		}
		// Left coordinate of component
		public int Left {
			get {
				return component.ioj;
			}
		}
		// Top coordinate of component
		public int Top {
			get {
				return component.iok;
			}
		}
		// Width of component
		public int Width {
			get {
				return component.iol;
			}
		}
		// Height of component
		public int Height {
			get {
				return component.iom;
			}
		}
		// Bits per pixel for component
		public int BitsPerPixel {
			get {
				return component.ion;
			}
		}
		// Downsampling factor of component relative to reference grid X direction. If this value equals 2 then component subsampled area is 2 times smaller then reference area in horizontal direction.
		public int HorizontalSeparation {
			get {
				return component.iop;
			}
		}
		// Downsampling factor of component relative to reference grid Y direction. If this value equals 2 then component subsampled area is 2 times smaller then reference area in vertical direction.
		public int VerticalSeparation {
			get {
				return component.ioq;
			}
		}
	}
	[ComVisible (false)]
	public class J2kImageComponentPrecision
	{
		/// <summary>
		/// Both fields start at their defaults, 0 and the first enum member, until set. No range
		/// check on Precision is done here.
		/// </summary>
		int precision;
		J2kPrecisionMode mode;
		// Precision of image component. Valid range is from 1 to 38 (acording tho JPEG2000 codestream maximum supported precision is 38 bits per pixel)
		public int Precision {
			get {
				return precision;
			}
			set {
				precision = value;
			}
		}
		// Precision mode of image component. /  says that preicsion of component remains unchanged (all other values are ignored if this value set). /  says that precision of component is to be upscaled if it is less than 1 byte per pixel or to be simply cropped if  precision of component is more than 1 byte per pixel. All other values say that pixels of component should be either upscaled or downscaled according to  value.
		/// <summary>
		///   Precision mode of image component. <see cref="J2kPrecisionMode.Unchanged" /> says that preicsion of component remains unchanged (all other values are ignored if this value set). <see cref="J2kPrecisionMode.Auto" /> says that precision of component is to be upscaled if it is less than 1 byte per pixel or to be simply cropped if
		///   precision of component is more than 1 byte per pixel. All other values say that pixels of component should be either upscaled or downscaled according to <see cref="J2kImageComponentPrecision.Precision" /> value.
		/// </summary>
		public J2kPrecisionMode Mode {
			get {
				return mode;
			}
			set {
				mode = value;
			}
		}
	}
	/// <summary>
	/// Wraps a J2kImageDataPrivate instance. The static FromImage methods create new data, while Encode and Save
	/// forward to that same instance.
	/// </summary>
	[ComVisible (false)]
	public class J2kImageData
	{
		readonly J2kImageDataPrivate data;
		internal J2kImageData (J2kImageDataPrivate a)
		{
			data = a;
		}
		// Left coordinate of area covered by this image data
		public int Left {
			get {
				return Data.X;
			}
		}
		// Top coordinate of area covered by this image data
		public int Top {
			get {
				return Data.Y;
			}
		}
		// Width of area covered by this image data
		public int Width {
			get {
				return Data.Width;
			}
		}
		// Height of area covered by this image data
		public int Height {
			get {
				return Data.Height;
			}
		}
		// Color space of this image data
		public J2kColorSpace ColorSpace {
			get {
				return Data.ColorSpace;
			}
		}
		// Collection of /  objects that hold image data for each component
		/// <summary>
		///   Collection of <see cref="J2kImageComponent" /> objects that hold image data for each component
		/// </summary>
		public ReadOnlyCollection<J2kImageComponent> Components {
			get {
				return Data.Components;
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		internal J2kImageDataPrivate Data {
			get {
				return data;
			}
		}
		// Imports image from specified file using default options
		//     fileName: path to file to load image from
		public static J2kImageData FromImage (string fileName)
		{
			return FromImage (fileName, new J2kImportOptions ());
		}
		public static J2kImageData FromImage (string fileName, J2kImportOptions options)
		{
			return J2kImageDataPrivate.Import(fileName, options);
		}
		// Imports image from specified file using default options
		//     stream: stream with specified image
		public static J2kImageData FromImage (Stream stream)
		{
			return FromImage (stream, new J2kImportOptions ());
		}
		public static J2kImageData FromImage (Stream stream, J2kImportOptions options)
		{
			return J2kImageDataPrivate.Import(stream, options);
		}
		// Encodes image into JPEG2000 file using default endoing options
		//     fileName: Target file name
		public void Encode (string fileName)
		{
			Encode (fileName, new J2kEncodingOptions ());
		}
		// Encodes image into JPEG2000 file using specified endoing options
		//     fileName: Target file name
		//     options: Encoding options
		public void Encode (string fileName, J2kEncodingOptions options)
		{
			Data.Encode(fileName, options);
		}
		// Encodes image into JPEG2000 stream using default endoing options
		//     stream: Target stream
		public void Encode (Stream stream)
		{
			Encode (stream, new J2kEncodingOptions ());
		}
		// Encodes image into JPEG2000 stream using specified endoing options
		//     stream: Target stream
		//     options: Encoding options
		public void Encode (Stream stream, J2kEncodingOptions options)
		{
			Data.Encode(stream, options);
		}
		// Saves image in specified format into specified output file. If  argument is set to /  encoding will occur with default settings. If you need to specify encoding settings use appropriate Encode methods.
		public void Save (string fileName, J2kOutputFormat format)
		{
			Data.Save(fileName, format);
		}
		// Saves image in specified format into specified output stream. If argument is set to /  encoding will occur with default settings. If you need to specify encoding settings use appropriate Encode methods.
		public void Save (Stream stream, J2kOutputFormat format)
		{
			Data.Save(stream, format);
		}
	}
	[ComVisible (false)]
	public class J2kImportOptions
	{
		int imageLeft;
		int imageTop;
		/// <summary>
		/// Subsampling factors start at 1 on both axes. Only the default value is fixed here;
		/// setting a factor of 0 or a negative one is not rejected.
		/// </summary>
		int subsamplingDx = 1;
		int subsamplingDy = 1;
		// Left offset of imported image onto new JPEG2000 image
		public int ImageLeft {
			get {
				return imageLeft;
			}
			set {
				imageLeft = value;
			}
		}
		// Top offset of imported image onto new JPEG2000 image
		public int ImageTop {
			get {
				return imageTop;
			}
			set {
				imageTop = value;
			}
		}
		// X-direction downsampling factor
		/// <summary>
		///   X-direction downsampling factor
		/// </summary>
		public int SubsamplingDx {
			get {
				return subsamplingDx;
			}
			set {
				subsamplingDx = value;
			}
		}
		// Y-direction downsampling factor
		/// <summary>
		///   Y-direction downsampling factor
		/// </summary>
		public int SubsamplingDy {
			get {
				return subsamplingDy;
			}
			set {
				subsamplingDy = value;
			}
		}
	}
	// Options for opening JPEG2000 codestream, read from file or stream.
	[ComVisible (false)]
	public class J2kOpenOptions
	{
		/// <summary>
		/// Defaults to 0, so the full resolution is opened unless set.
		/// </summary>
		int resolutionLevelsToDiscard;
		/// <summary>
		/// The default is int.MaxValue, so no cap lower than the layer count in the codestream
		/// applies unless it is set.
		/// </summary>
		int qualityLayersToKeep = int.MaxValue;
		bool ignoreColorInformation;
		// Number of resolution levels to discard (for jpeg2000 with 6 levels in codestream setting this option to 2 will give us image of size 1/4 of original image)
		public int ResolutionLevelsToDiscard {
			get {
				return resolutionLevelsToDiscard;
			}
			set {
				resolutionLevelsToDiscard = value;
			}
		}
		// Number of quality layers to keep (fewer layers gives faster decoding but poorer image quality).
		public int QualityLayersToKeep {
			get {
				return qualityLayersToKeep;
			}
			set {
				qualityLayersToKeep = value;
			}
		}
		// Don't apply any color space, don't apply any color  specification (video resolution  always sRGB).
		public bool IgnoreColorInformation {
			get {
				return ignoreColorInformation;
			}
			set {
				ignoreColorInformation = value;
			}
		}
	}
	[ComVisible (false)]
	public class J2kPixels
	{
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		readonly int[] pixels;
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		readonly int offset;
		internal J2kPixels (aw a) {
			// Only the array reference is stored. Writes through the internal setter or
			// SetOffsetValue change the array held by the aw instance.
			pixels = a.atc;
			// For signed samples (asz > 0) the offset is half of the 2^asx range. For example, asx
			// = 8 gives 1 << 7 = 128, and asx = 12 gives 2048. Unsigned samples get an offset of
			// 0, so the offset accessors match the plain indexer.
			offset = (a.asz > 0)?(1 << ((int)a.asx - 1)):0;
		}
		// Number of pixels
		public int Count {
			get {
				return pixels.Length;
			}
		}
		// Gets or sets value of pixel (image sample) specified with index
		//     index: Index of pixel to get pixel value of
		public int this[int index] { get {
			// Returns the raw stored value with no offset. Index bounds are checked only by the
			// array itself, which throws IndexOutOfRangeException.
			return pixels[index];
		} internal set {
			pixels [index] = value;
		} }
		internal int GetOffsetValue(int index)
		{
			// Adds the offset to the stored value. With offset 128, a stored -128 reads as 0 and a
			// stored 127 reads as 255.
			return pixels [index] + offset;
		}
		internal void SetOffsetValue(int index, int value)
		{
			// Exact inverse of GetOffsetValue, so writing a value and reading it back through the
			// offset pair returns the same number.
			pixels [index] = value - offset;
		}
	}
	[ComVisible (false)]
	public class J2kTileInfo
	{
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		readonly J2kTileInfoPrivate tileInfo;
		internal J2kTileInfo (J2kTileInfoPrivate a)
		{
			tileInfo = a;
		}
		// Get the information about tile coding techinuqes that was used while encoding the tile
		public J2kTileCodingStyle CodingStyle {
			get {
				return tileInfo.CodingStyle;
			}
		}
		// Progression ordering preset for tile coding technique
		public J2kProgressionOrder ProgressionOrder {
			get {
				return tileInfo.ProgressionOrder;
			}
		}
		// Get the number of quality layers for tile
		public int QualityLayerCount {
			get {
				return tileInfo.LayerCount;
			}
		}
	}
	[ComVisible (false)]
	public class J2kDecodingOptions
	{
		bool forceRgbColorSpace;
		bool upsampleComponents;
		/// <summary>
		/// Left null by default. This is separate from the empty-array case described on the
		/// property.
		/// </summary>
		J2kImageComponentPrecision[] componentPrecision;
		/// <summary>
		/// Defaults to single-threaded decoding.
		/// </summary>
		int threadCount = 1;
		// Forces the decoder to force the image to RGB colorspace even if reverse color transform has not been used at encoding process
		/// <summary>
		///   Forces the decoder to force the image to RGB colorspace even if reverse color transform has not been used at encoding process
		/// </summary>
		public bool ForceRgbColorSpace {
			get {
				return forceRgbColorSpace;
			}
			set {
				forceRgbColorSpace = value;
			}
		}
		// Upsamples image components to reference grid if subsampling parameters have been used in encoding process
		/// <summary>
		///   Upsamples image components to reference grid if subsampling parameters have been used in encoding process
		/// </summary>
		public bool UpsampleComponents {
			get {
				return upsampleComponents;
			}
			set {
				upsampleComponents = value;
			}
		}
		// User-defined precision for image components (for example 8 bits per pixel for 16 bit codestream). Pass new J2kImageComponentPrecision[0] for no change in precision. If passed array is shorter than number of components in image then precision for components not covered by passed array is left unchanged.
		/// <summary>
		///   User-defined precision for image components (for example 8 bits per pixel for 16 bit codestream). Pass new J2kImageComponentPrecision[0] for no change in precision. If passed array is shorter than number of components in image then precision for components not covered by passed array is left unchanged.
		/// </summary>
		public J2kImageComponentPrecision[] ComponentPrecision {
			get {
				return componentPrecision;
			}
			set {
				componentPrecision = value;
			}
		}
		// Number of threads used in decoding process. This number should be less or equal to number of physical procesors (cores) in computer since using virtual processors will probably result in slow decoding process because of using of same instruction queue and waste of time (even if actual processors are simple Intel Hyperthreading processors).
		public int ThreadCount {
			get {
				return threadCount;
			}
			set {
				// Zero and negative counts are rejected here. Any positive number is accepted,
				// with no upper limit enforced.
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException ("value", "The value should be greater than or equal to 1");
				}
				threadCount = value;
			}
		}
	}
	[ComVisible (false)]
	public class J2kEncodingOptions
	{
		J2kCodec codec;
		bool produceTiledImage;
		/// <summary>
		/// The 512 by 512 tile size is kept even when ProduceTiledImage is false.
		/// </summary>
		int tileWidth = 512;
		int tileHeight = 512;
		J2kProgressionOrder progressionOrder;
		/// <summary>
		/// Six resolution levels by default. This is independent of ResolutionLevelsToDiscard,
		/// which applies when opening.
		/// </summary>
		int resolutionLevelCount = 6;
		int initialCodeBlockWidth = 64;
		int initialCodeBlockHeight = 64;
		J2kQualityMode qualityMode;
		/// <summary>
		/// By default holds one quality value, which is 0.0f.
		/// </summary>
		float[] qualityValues = new float[1];
		/// <summary>
		/// Left null by default. No precinct sizes are supplied unless this is set.
		/// </summary>
		int[] initialPrecintSizes;
		// Specifies if wavelet transform should be used while encoding. J2kCodec.Irreversible 9-7 wavelet usage gives smaller file sizes but the process of compression is not reverseable (retrieved image is same but with different color content. J2kCodec.Reversible 5-3 wavelet transform give larger file sizes (yet they are smaller than raw 24-bit bitmaps (*.bmp files) by 3 times) but compression has no losses at all.
		public J2kCodec Codec {
			get {
				return codec;
			}
			set {
				codec = value;
			}
		}
		// Specifies wether to produce single or multitiled JPEG2000 image
		public bool ProduceTiledImage {
			get {
				return produceTiledImage;
			}
			set {
				produceTiledImage = value;
			}
		}
		// Specify the width of the tile
		public int TileWidth {
			get {
				return tileWidth;
			}
			set {
				tileWidth = value;
			}
		}
		// Specify the height of the tile
		public int TileHeight {
			get {
				return tileHeight;
			}
			set {
				tileHeight = value;
			}
		}
		// Priority of packets to be encoded in JPEG2000 codestream
		public J2kProgressionOrder ProgressionOrder {
			get {
				return progressionOrder;
			}
			set {
				progressionOrder = value;
			}
		}
		// Number of resolution levels to be encoded in codestream
		public int ResolutionLevelCount {
			get {
				return resolutionLevelCount;
			}
			set {
				resolutionLevelCount = value;
			}
		}
		// Maximum width of code-blocks without considering precincts
		public int InitialCodeBlockWidth {
			get {
				return initialCodeBlockWidth;
			}
			set {
				initialCodeBlockWidth = value;
			}
		}
		// Maximum height of code-blocks without considering precincts
		public int InitialCodeBlockHeight {
			get {
				return initialCodeBlockHeight;
			}
			set {
				initialCodeBlockHeight = value;
			}
		}
		// Quality of image to be encoded
		public J2kQualityMode QualityMode {
			get {
				return qualityMode;
			}
			set {
				qualityMode = value;
			}
		}
		// Values to be interpreted according to J2kQualityParameterOrder for different components
		public float[] QualityValues {
			get {
				return qualityValues;
			}
			set {
				qualityValues = value;
			}
		}
		// Sets JPEG2000 precinct size values. In codestream precinct sizes are determined by writing powers of 2 (from 0 to 15) each of which gives precinct side length (width or height). If you want to change initial precinct sizes you should carefully examine and understand how precinct sizes are calculated according to settings setting in JPEG2000 documents.
		public int[] InitialPrecintSizes {
			get {
				return initialPrecintSizes;
			}
			set {
				initialPrecintSizes = value;
			}
		}
	}
}

namespace BitMiracle.Jpeg2k
{
	// Contains the methods needed to activate the library or specify the license of a developer's application.
	[ComVisible (false)]
	public static class LicenseManager
	{
		// Gets a value indicating whether a valid license is installed.
		public static bool HasValidLicense {
			get {
				// License state is read through a static member of le, so it is shared by every
				// caller in the process rather than held per instance.
				return le.ipt.ipu.ipr;
			}
		}
		// Sets the license of a developer's application.
		public static void SetLicense (string licenseKey, string owner)
		{
			// Changes the process-wide license state that HasValidLicense reads.
			le.ipt.hlh (licenseKey, owner);
		}
		// Sets a trial license of a developer's application.
		public static void SetTrialLicense (string licenseKey)
		{
			le.ipt.hli (licenseKey);
		}
		// Resets the license of the developer's application.
		public static void Reset ()
		{
			// Clears the process-wide license state set by SetLicense or SetTrialLicense.
			le.ipt.hlj ();
		}
	}
}

internal static class TraceEventTypes
{
	internal static readonly Type EnumType;
	internal static readonly int Verbose;
	internal static readonly int Information;
	internal static readonly int Warning;
	internal static readonly int Error;
	internal static readonly int Critical;
	static TraceEventTypes ()
	{
		// TraceEventType is looked up by name in the assembly that holds Uri, not referenced
		// directly. If the type is not there, the lookup returns null and the rest is skipped.
		EnumType = typeof (Uri).Assembly.GetType ("System.Diagnostics.TraceEventType");
		// On this early return EnumType stays null and all five levels keep their default value 0.
		// Users must check EnumType before relying on the numbers.
		if (EnumType	== null)
			return;
		// The final false argument makes the name match case-sensitive. A member missing from the
		// enum makes Enum.Parse throw, which fails the type initializer.
		Verbose = (int)Enum.Parse (EnumType, "Verbose", false);
		Information = (int)Enum.Parse (EnumType, "Information", false);
		Warning = (int)Enum.Parse (EnumType, "Warning", false);
		Error = (int)Enum.Parse (EnumType, "Error", false);
		Critical = (int)Enum.Parse (EnumType, "Critical", false);
	}
}
internal static class ReflectionExtensions
{
	internal static ConstructorInfo GetConstructorByTypes (this Type type, params Type[] parameterTypes)
	{
		// Type.GetConstructor returns null when no public instance constructor matches the given
		// types. Callers must handle null.
		return type.GetConstructor (parameterTypes);
	}
	internal static MethodInfo GetMethodByTypes (this Type type, string name, params Type[] parameterTypes)
	{
		// Type.GetMethod returns null when no public method has this name and these exact
		// parameter types.
		return type.GetMethod (name, parameterTypes);
	}
}

internal class StreamSourceManager:hj
{
	const int BufferSize = 4096;
	readonly hd owner;
	readonly Stream stream;
	readonly byte[] buffer;
	bool startOfFile;
	public StreamSourceManager (hd a, Stream b)
	{
		owner = a;
		// One buffer is allocated per manager and reused for every refill. Its contents are
		// overwritten on each edb call.
		buffer = new byte [BufferSize];
		stream = b;
		// The stream is rewound before any read, so it must support seeking. Stream.Seek throws
		// NotSupportedException on a non-seekable stream. Bytes the caller already consumed are
		// read again.
		stream.Seek (0, SeekOrigin.Begin);
		// Starts with no buffer and a length of zero. Nothing is available until edb fills the
		// buffer.
		fke(null, 0);
	}
	public override void eda ()
	{
		startOfFile = true;
	}
	public override bool edb() {
		// Each call refills the whole 4096-byte buffer from the stream's current position. The
		// method always returns true, even at end of stream, so the caller never sees a read
		// failure from here.
		int a = stream.Read (buffer, 0, BufferSize);
		// A zero or negative count means the stream has nothing left. An empty stream and a stream
		// cut short both take this branch.
		if (a <= 0) {
			// startOfFile is true only between eda and the first fill. Reaching this point while
			// it is set means no byte was ever read, so the owner is told the input was empty
			// before the end-of-file report.
			if (startOfFile)
			{
				owner.ern (hq.InputEmpty);
			}
			// The premature-end report is raised on every failed read, including the empty-input
			// case just above.
			owner.erq (hq.PrematureEndOfFile);
			// Instead of handing over zero bytes, a fixed two-byte sequence is written and
			// reported as length 2. The consumer therefore always receives data after a refill.
			buffer [0] = byte.MaxValue;
			buffer [1] = 217;
			a = 2;
		}
		fke(buffer, a);
		// Cleared after any fill, real or injected, so only the first read after eda can report
		// empty input.
		startOfFile = false;
		return true;
	}
}

internal static class ReleaseInfo
{
	public static readonly DateTime ReleaseDate = new DateTime (2020, 8, 12);
}
