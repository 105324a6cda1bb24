using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Specifies target rendering domain for PDF with optional content (layers).
	/// </summary>
	public enum PdfLayerRenderTarget
	{
		/// <summary>
		/// Renders all content.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		AllContent = 0,

		/// <summary>
		/// Renders content as it should be on a view.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		View = 1,

		/// <summary>
		/// Renders content as it should be on a print.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		Print = 2,

		/// <summary>
		///  Renders content as it should be for export use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		Export = 3
	}
}

namespace MivaFen.Rendering
{
	/// <summary>
	/// Specifies the format of a PDF page image.
	/// </summary>
	public enum PdfPageImageFormat
	{
		/// <summary>
		/// Tagged Image File Format (TIFF), no compression is applied to image data.
		/// </summary>
		Tiff = 0,

		/// <summary>
		/// Tagged Image File Format (TIFF), ZIP compression is applied to image data.
		/// </summary>
		TiffZipCompressed = 1,

		/// <summary>
		/// Tagged Image File Format (TIFF), Lempel-Ziv-Welch (LZW) compression is applied to image data.
		/// </summary>
		TiffLzwCompressed = 2,

		/// <summary>
		/// Portable Network Graphics (PNG), lossless image compression is used by default.
		/// </summary>
		Png = 3,

		/// <summary>
		/// Raw pixel data with annotations, form fields, and other interactive features are added on the result image if these exists.
		/// </summary>
		Raw = 4,
	}	
}

namespace MivaFen.Rendering
{
	/// <summary>
	/// Specifies the mode used to scale an image when it's resized.
	/// </summary>
	public enum PdfRendererImageScalingMode
	{
		/// <summary>
		/// Each pixel is replaced with the color of the nearest pixel in the resized image.
		/// </summary>
		NearestNeighbour = 0,

		/// <summary>
		/// Each pixel color is a weighted average of a 2x2 block of pixels from the original image to generate a smooth image.
		/// </summary>
		Bilinear = 1,

		/// <summary>
		/// Each pixel color is a weighted average of a 4x4 block of pixels from the original image to generate a smooth image.
		/// </summary>
		Bicubic = 2
	}
}

namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents error handling for rendering PDF document.
	/// </summary>
	public enum PdfRenderingErrorHandling
	{
		/// <summary>
		/// Exception is thrown.
		/// </summary>
		ThrowException = 0,

		/// <summary>
		/// Exception is thrown on any kind of error.
		/// </summary>
		ThrowExceptionForAnyErrors = 1,

		/// <summary>
		/// Page content errors are ignored, invalid page content is skipped.
		/// </summary>
		IgnorePageContentErrors = 2,

		/// <summary>
		/// All errors are ignored, invalid content is skipped without an exception.
		/// </summary>
		IgnoreAllErrors = 3,

		/// <summary>
		/// Page content errors are ignored, invalid page content is skipped and page content parsing is resumed.
		/// </summary>
		IgnorePageContentErrorsAndContinue = 4,

		/// <summary>
		/// All errors are ignored, invalid content is skipped without an exception and page content parsing is resumed.
		/// </summary>
		IgnoreAllErrorsAndContinue = 5
	}
}

namespace MivaFen.Rendering
{
	/// <summary>
	/// Specifies PDF rendering error type.
	/// </summary>
	public enum PdfRenderingErrorType
	{
		/// <summary>
		/// Unhandled exception.
		/// </summary>
		UnhandledException = -1,

		/// <summary>
		/// Generic rendering error.
		/// </summary>
		GenericError = 0,

		/// <summary>
		/// Object is missing.
		/// </summary>
		MissingObject = 1,

		/// <summary>
		/// Object type is invalid.
		/// </summary>
		InvalidObjectType = 2,

		/// <summary>
		/// Page content token is invalid.
		/// </summary>
		InvalidPageContentToken = 101,

		/// <summary>
		/// Page content operator is invalid.
		/// </summary>
		InvalidPageContentOperator = 102,

		/// <summary>
		/// Graphic state save and restore mismatch error.
		/// </summary>
		TooManyGraphicsStateRestores = 103,

		/// <summary>
		/// Image data is missing error.
		/// </summary>
		MissingImageData = 201,

		/// <summary>
		/// Insufficient image data available error.
		/// </summary>
		InsufficientImageData = 202
	}
}

namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents a callback the receives tile PDF rendering progress.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate void TileRenderingProgress();
}

namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// Specifies the transfer mode to apply when rendering.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum PdfRenderCommand
	{
		/// <summary>
		/// Not applicable.
		/// </summary>
		None,

		/// <summary>
		/// Page parsing complete operator.
		/// </summary>
		ParseComplete,

		// general gs commands
		SaveGraphicsState,
		/// <summary>
		/// Members of this enum have no explicit values, so each value is its position: None is 0,
		/// ParseComplete is 1, SaveGraphicsState is 2, RestoreGraphicsState is 3 and SetBlendMode
		/// is 4. Inserting or reordering a member renumbers everything after it. Any stored or
		/// compared numeric value must change to match.
		/// </summary>
		RestoreGraphicsState,
		SetBlendMode,

		// paint commands
		StrokePath,
		/// <summary>
		/// StrokePath follows SetBlendMode and so has the value 5. The paint commands then run
		/// consecutively up to ClipImageMask at 15.
		/// </summary>
		FillPath,
		FillAndStrokePath,
		ClipPath,
		ClipStrokePath,
		EndClip,
		FillShading,
		FillImage,
		FillImageMask,
		FillImageWithMask,
		ClipImageMask,

		// pattern tile commands
		BeginPatternTile,
		/// <summary>
		/// BeginPatternTile is 16, EndPatternTile is 17 and RenderPattern is 18.
		/// </summary>
		EndPatternTile,
		RenderPattern,

		// transparency group and soft mask commands
		BeginSoftMask,
		/// <summary>
		/// BeginSoftMask is 19. The soft mask and transparency group commands run consecutively
		/// through EndTransparencyGroup at 23.
		/// </summary>
		EndSoftMask,
		SetSoftMask,
		BeginTransparencyGroup,
		EndTransparencyGroup,

		// type 3 font glyph commands
		BeginType3Glyph,
		/// <summary>
		/// BeginType3Glyph is 24, EndType3Glyph is 25 and RenderType3Text is 26.
		/// </summary>
		EndType3Glyph,
		RenderType3Text,

		// optional content commands
		BeginGroup,
		/// <summary>
		/// BeginGroup is 27 and EndGroup is 28, the last and highest value of the enum.
		/// </summary>
		EndGroup
	}

}


namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// Represents a factory for renderers.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IGraphicRendererFactory
	{
		/// <summary>
		/// Creates new renderering surface renderer.
		/// </summary>
		/// <returns>Returns new renderer instance.</returns>
		IGraphicRenderer CreateRenderer();
	}
}

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Represents a rendering surface used to render PDF content to mask.
	/// </summary>
	public interface IMaskRenderingSurface
	{
		/// <summary>
		/// Gets mask bitmap.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object MaskBitmap { get; }

		/// <summary>
		/// Gets mask bounds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		MivaFen.Rendering.Core.BoundingBox MaskBounds { get; }

		/// <summary>
		/// Extracts specified region of the mask.
		/// </summary>
		/// <param name="extractBounds">Bounds of extracted mask.</param>
		/// <returns>Returns instance of the new extracted mask of the same type.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IMaskRenderingSurface Extract(MivaFen.Rendering.Core.BoundingBox extractBounds);

		/// <summary>
		/// Expands mask to cover specified region of the mask and clears expanded part of the mask.
		/// </summary>
		/// <param name="expandBounds">New bounds of the mask.</param>
		/// <returns>Returns specified mask of the same type.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IMaskRenderingSurface Expand(MivaFen.Rendering.Core.BoundingBox expandBounds);

		/// <summary>
		/// Merges two masks.
		/// </summary>
		/// <param name="topMask">The top mask to merge.</param>
		/// <param name="mergeBounds">The bounds of the region where masks should be merged. The result is undefined if masks don't cover merge bounds.</param>
		/// <returns>Returns merged masks as a new mask.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, MivaFen.Rendering.Core.BoundingBox mergeBounds);

		/// <summary>
		/// Merges two masks.
		/// </summary>
		/// <param name="topMask">The top mask to merge.</param>
		/// <param name="mergeBounds">The bounds of the region where masks should be merged. The result is undefined if masks don't cover merge bounds.</param>
		/// <param name="mergedMask">The mask to merge to.</param>
		/// <returns>Returns specified merged mask.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, IMaskRenderingSurface mergedMask, MivaFen.Rendering.Core.BoundingBox mergeBounds);

		/// <summary>
		/// Builds union of two masks.
		/// </summary>
		/// <param name="mask1">Fist mask.</param>
		/// <param name="mask2">Second mask</param>
		/// <returns>Returns union of two masks as new mask.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IMaskRenderingSurface Union(IMaskRenderingSurface mask1, IMaskRenderingSurface mask2);

		/// <summary>
		/// Gets index in the mask array for pixel at the spceified location.
		/// </summary>
		/// <param name="x">The X coordinate of the pixel.</param>
		/// <param name="y">The Y coordinate of the pixel.</param>
		/// <param name="xOrigin">The X coordinate of the mask array.</param>
		/// <param name="yOrigin">The Y coordinate of the mask array.</param>
		/// <param name="width">The width of the mask array.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width);

		/// <summary>
		/// Gets mask alpha array for specified y coordinate.
		/// </summary>
		/// <param name="y">The Y coordinate of the pixel.</param>
		/// <param name="yOrigin">The Y coordinate of the mask array.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		byte[] GetMaskLine(int y, int yOrigin);
	
		/// <summary>
		/// Adjust mask alpha.
		/// </summary>
		/// <param name="alpha">Alpha value.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Adjust(byte alpha);

		/// <summary>
		/// Applies transfer function to mask alpha.
		/// </summary>
		/// <param name="transferFunction">Transfer function to apply.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ApplyTransferFunction(MivaFen.PdfFunctions.PdfFunction transferFunction);

		/// <summary>
		/// Returns mask renderer usable to render mask content.
		/// </summary>
		/// <returns>Returns mask renderer.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object GetMaskRenderer();
	}
}

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Represents PDF rendering surface type.
	/// </summary>
	public enum PdfRenderingSurfaceType
	{
		/// <summary>
		/// Unknown.
		/// </summary>
		Unknown,

		/// <summary>
		/// ARGB pixel format, represented by one integer.
		/// </summary>
		ArgbInt,

		/// <summary>
		/// ARGB pixel format, represented by four bytes.
		/// </summary>
		ArgbByte,

		/// <summary>
		/// RGBA pixel format, represented by one integer.
		/// </summary>
		RgbaInt,

		/// <summary>
		/// RGBA pixel format, represented by four bytes.
		/// </summary>
		RgbaByte,
			
		/// <summary>
		/// RGB pixel format, represented by three bytes.
		/// </summary>
		RgbByte,

		/// <summary>
		/// BGRA pixel format, represented by one integer.
		/// </summary>
		BgraInt,

		/// <summary>
		/// BGRA pixel format, represented by four bytes.
		/// </summary>
		BgraByte,

		/// <summary>
		/// BGR pixel format, represented by three bytes.
		/// </summary>
		BgrByte,

		/// <summary>
		/// 8-bit gray scale format.
		/// </summary>
		Gray8,

		/// <summary>
		/// Black and white format.
		/// </summary>
		BlackWhite
	}
}

namespace MivaFen.Render.Xamarin.Android
{
        /// <summary>
        /// The ancestors set is passed in along with the pattern dictionary, so the callee can see
        /// which pattern dictionaries the caller has already listed.
        /// </summary>
        internal delegate void PartitionToken(MivaFen.Core.Cos.PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);

        /// <summary>
        /// The members are numbered implicitly from 0. versionCache, rootContainer and
        /// containerCache have the values 0, 1 and 2 here, and they keep the same values in
        /// DriveHelper, MenuManager and NodeDictionary, which start with the same names in the same
        /// order.
        /// </summary>
        internal enum ReferenceTable
        {
            versionCache,

            rootContainer,

            containerCache
        }

        /// <summary>
        /// MethodStack, MemoryProvider and StoreDictionary have identical parameter lists. They are
        /// still distinct delegate types, so an instance of one cannot be assigned to another
        /// without wrapping or a new delegate creation.
        /// </summary>
        internal delegate void MethodStack(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

        /// <summary>
        /// This enum repeats the first three names of ReferenceTable with the same values. It then
        /// adds cancelEnabled as 3 and outputList as 4.
        /// </summary>
        internal enum DriveHelper
        {
            versionCache,

            rootContainer,

            containerCache,

            cancelEnabled,

            outputList
        }

        /// <summary>
        /// This delegate takes an image and a graphics state and returns nothing. Any result must
        /// come back through the arguments or through shared state.
        /// </summary>
        internal delegate void IconInfo(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);

        /// <summary>
        /// MenuStack, DockingPaneDictionary and XmlFileInvoker all take only a graphics state. As
        /// separate delegate types they are not interchangeable even though their signatures match.
        /// </summary>
        internal delegate void MenuStack(MivaFen.Rendering.PdfRenderingGraphicsState gs);

        internal delegate void MemoryProvider(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

        /// <summary>
        /// The members are numbered implicitly from 0 through 23. The first five match DriveHelper,
        /// activeCancel is 5, and fontCache is 23. Adding a member anywhere but the end shifts
        /// every later value.
        /// </summary>
        internal enum MenuManager
        {
            versionCache,

            rootContainer,

            containerCache,

            cancelEnabled,

            outputList,

            activeCancel,

            optionsMap,

            reasonHeader,

            pathEnabled,

            lastName,

            parentValues,

            nextOptions,

            nextManager,

            messageCount,

            lastGenerator,

            address,

            nodeID,

            colorAvailable,

            generatorEnabled,

            namePosition,

            childSession,

            optionsDisposed,

            optionsHandle,

            fontCache
        }

        internal delegate void DockingPaneDictionary(MivaFen.Rendering.PdfRenderingGraphicsState gs);

        /// <summary>
        /// This enum repeats the first four names of DriveHelper with the same values, 0 through 3.
        /// </summary>
        internal enum NodeDictionary
        {
            versionCache,

            rootContainer,

            containerCache,

            cancelEnabled
        }

        /// <summary>
        /// This delegate has the same parameter list as MethodStack and MemoryProvider. The
        /// isTextPath flag tells the callee whether the path came from text.
        /// </summary>
        internal delegate void StoreDictionary(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

        internal delegate void XmlFileInvoker(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
