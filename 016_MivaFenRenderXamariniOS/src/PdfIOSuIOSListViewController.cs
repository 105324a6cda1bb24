/*
 * Adapters that write rasterised output into several pixel layouts. Each ReferenceEventArgs
 * subclass here wraps one destination surface and overrides up to three entry points: SearchClient
 * for a list of horizontal spans on one row, SortQueue for a run of packed 32-bit pixels, and
 * AddConnection for a rectangle copied from another surface through an optional grey mask. Most
 * byte-based targets first unpack the 32-bit values into a staging buffer allocated once in the
 * constructor, then hand it to the writer held by the base class in managerCollection. Coordinates
 * arrive in absolute surface space and are shifted by each surface's Bounds before indexing.
 * Smaller helpers hold a root render node, build a four-corner rectangle path and carry a pair of
 * doubles.
 */
using System;
using UIKit;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using Foundation;
using CoreGraphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Text;
using MivaFen.Security;
using MivaFen.Rendering.Pattern;
using MivaFen.Actions;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds a root render node and a second reference that starts out pointing at that same node;
	/// every virtual hook below has an empty body, so a subclass that does not override one simply
	/// ignores that call.
	/// </summary>
	internal class MethodLayout
	{
		internal MethodLayout ()
		{
			// The root carries no drawing command and gets a freshly constructed matrix as its
			// transform.
			this.queryInstance = new PdfRenderNode (PdfRenderCommand.None);
			this.queryInstance.CTM = new PdfMatrix ();
			// Until a subclass reassigns nextCategory, RegisterToolbox returns the root itself.
			this.nextCategory = this.queryInstance;
		}

		/// <summary>
		/// Replacing the root through this setter does not touch nextCategory, so RegisterToolbox
		/// keeps returning the node it held before.
		/// </summary>
		internal PdfRenderNode DetachDomain {
			get { return this.queryInstance; }
			set { this.queryInstance = value; }
		}

		internal PdfRenderNode RegisterToolbox {
			get { return this.nextCategory; }
		}

		protected PdfRenderNode queryInstance;
		protected PdfRenderNode nextCategory;


		/// <summary>
		/// Each hook from here down is empty and hidden from editor completion; behaviour comes
		/// only from overrides.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SearchClient (PdfRenderingGraphicsState previousMessage)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SortQueue (PdfRenderingGraphicsState previousMessage)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AddConnection (PdfRenderingGraphicsState previousMessage)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void PrintCondition (ExtensibleGraphicPath previousMessage, PdfRenderingGraphicsState firstColor, bool generatorList)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FindView (ExtensibleGraphicPath previousMessage, PdfRenderingGraphicsState firstColor, PdfFillMode generatorList, bool queryInstance)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void QuoteContext (ExtensibleGraphicPath previousMessage, PdfRenderingGraphicsState firstColor, PdfFillMode generatorList, bool queryInstance)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void UncheckPlugin (ExtensibleGraphicPath previousMessage, PdfRenderingGraphicsState firstColor, PdfFillMode generatorList, bool queryInstance)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AddDatabase (ExtensibleGraphicPath previousMessage, PdfRenderingGraphicsState firstColor)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void HideMethod ()
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EditMethod (GraphicShading previousMessage, PdfRenderingGraphicsState firstColor, bool generatorList, bool queryInstance)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SaveAspect (GraphicImage previousMessage, PdfRenderingGraphicsState firstColor)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AddMethod (GraphicImage previousMessage, PdfRenderingGraphicsState firstColor)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CleanQueue (GraphicPattern previousMessage, PdfRenderingGraphicsState firstColor)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RebuildSymbol (GraphicPattern previousMessage)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisconnectDialog (ExtensibleGraphicPath previousMessage, PdfRenderingGraphicsState firstColor, PdfMatrix generatorList, bool queryInstance)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FindMenuItem (double[] previousMessage, PdfRenderingGraphicsState firstColor)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisposePane (PdfRenderingGraphicsState previousMessage)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RebuildContext (PdfRenderingGraphicsState previousMessage)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void QuoteTextFile (double[] previousMessage, PdfRenderingGraphicsState firstColor)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RegisterWindow (PdfRenderingGraphicsState previousMessage)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ExitOutline (double[] previousMessage, double[] firstColor, PdfRenderingGraphicsState generatorList, PdfTransparencyGroup queryInstance)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void TestIcon (PdfRenderingGraphicsState previousMessage, PdfTransparencyGroup firstColor)
		{

		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DisposeTextFile ()
		{

		}
	}

	/// <summary>
	/// Rectangle path built from a four-value array read as two x values at indices 0 and 2 and two
	/// y values at indices 1 and 3.
	/// </summary>
	internal class BookmarkFactory : ExtensibleGraphicPath
	{
		internal BookmarkFactory (double[] previousMessage)
			: base (8)
		{
			// Corners are laid out as (a0,a1), (a2,a1), (a2,a3), (a0,a3); for {0, 0, 10, 5} that
			// gives (0,0), (10,0), (10,5), (0,5), walking the edges in order without crossing.
			points [0] = previousMessage [0];
			points [1] = previousMessage [1];
			points [2] = previousMessage [2];
			points [3] = previousMessage [1];
			points [4] = previousMessage [2];
			points [5] = previousMessage [3];
			points [6] = previousMessage [0];
			points [7] = previousMessage [3];

			// All eight coordinates are live, starting at index 0.
			pointsCount = points.Length;
			pointsStart = 0;

			// Five operator codes go with the four corners; operatorsCount below must stay in step
			// with these assignments.
			operators [0] = 0;
			operators [1] = 1;
			operators [2] = 1;
			operators [3] = 1;
			operators [4] = 5;

			operatorsCount = 5;
			operatorsStart = 0;
		}

		/// <summary>
		/// Overridden with an empty body, so whatever the base SearchClient does is skipped for
		/// this fixed path.
		/// </summary>
		internal override void SearchClient ()
		{

		}
	}


	/// <summary>
	/// Mutable pair of doubles; the parameterless constructor leaves both at 0.
	/// </summary>
	internal class PackageContext
	{
		internal PackageContext ()
		{

		}

		internal PackageContext (double previousMessage, double firstColor)
		{
			this.previousMessage = previousMessage;
			this.firstColor = firstColor;
		}

		internal double ShowVector {
			get { return this.previousMessage; }
			set { this.previousMessage = value; }
		}

		internal double AttachNode {
			get { return this.firstColor; }
			set { this.firstColor = value; }
		}

		double previousMessage;
		double firstColor;
	}

	/// <summary>
	/// Target for a byte strip surface at four bytes per pixel, converting packed 32-bit input
	/// through a staging buffer of 65536 pixels.
	/// </summary>
	internal class EditorStack : ReferenceEventArgs
	{
		internal EditorStack (PdfStripRenderingSurface<byte> previousMessage)
		{
			this.previousMessage = previousMessage;
			// Staging holds at most 65536 pixels, so a SortQueue run longer than that indexes past
			// its end and throws IndexOutOfRangeException.
			this.firstColor = new byte[65536 * 4];
		}

		/// <summary>
		/// All spans lie on the single row RebuildSymbol; each entry supplies a start x, a length
		/// and an offset into the shared urlAvailable data, and only the x is converted, to a byte
		/// offset.
		/// </summary>
		internal override void SearchClient (VectorType previousMessage)
		{
			int rebuildSymbol = previousMessage.RebuildSymbol;

			int disconnectDialog = previousMessage.DisconnectDialog ();

			// Entries are 1-based: index 0 of syncObjectDisposed is never read, and a count of 0
			// skips the loop entirely.
			for (int i = 1; i <= disconnectDialog; i++) {
				OptionsManager currentItem = previousMessage.syncObjectDisposed [i];
				// With Bounds.X1 = 10, a span starting at x = 13 lands at byte (13 - 10) * 4 = 12
				// of the row.
				this.managerCollection.ResolveVector (
				    this.previousMessage.Bitmap [rebuildSymbol-this.previousMessage.Bounds.Y1],
				    (currentItem.previousMessage-this.previousMessage.Bounds.X1)*4, currentItem.firstColor,
				    previousMessage.colorHandle, previousMessage.urlAvailable, currentItem.generatorList);
			}
		}

		/// <summary>
		/// Writes generatorList packed values from queryInstance, starting at index nextCategory,
		/// onto row firstColor at column previousMessage; the last two arguments are passed through
		/// unchanged.
		/// </summary>
		internal override void SortQueue (int previousMessage, int firstColor, int generatorList, int[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
		{
			for (int i = 0; i < generatorList; i++) {
				// Staged byte order is bits 16-23, 8-15, 0-7, then 24-31: 0x80102030 becomes 10 20
				// 30 80.
				this.firstColor [4 * i + 3] = (byte)((queryInstance [nextCategory + i] >> 24) & 0xff);
				this.firstColor [4 * i] = (byte)((queryInstance [nextCategory + i] >> 16) & 0xff);
				this.firstColor [4 * i + 1] = (byte)((queryInstance [nextCategory + i] >> 8) & 0xff);
				this.firstColor [4 * i + 2] = (byte)((queryInstance [nextCategory + i]) & 0xff);
			}

			// The destination offset is in bytes, four per pixel, relative to the surface's left
			// edge; the staging buffer is read from 0, where it was filled.
			this.managerCollection.ResolveVector (
			    this.previousMessage.Bitmap [firstColor-this.previousMessage.Bounds.Y1],
			    (previousMessage-this.previousMessage.Bounds.X1)*4, generatorList, this.firstColor,
			    0, managerCollection, cancelHandle);
		}

		/// <summary>
		/// Copies a queryInstance-wide, nextCategory-tall block from the source at (firstColor,
		/// generatorList) to this surface at (managerCollection, cancelHandle); the source is cast
		/// to a byte strip surface and also addressed at four bytes per pixel.
		/// </summary>
		internal override void AddConnection (PdfRenderingSurface previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory, int managerCollection, int cancelHandle, IMaskRenderingSurface addressID, int reasonList)
		{
			byte[][] sourceRows = (previousMessage as PdfStripRenderingSurface<byte>).Bitmap;

			int rebuildSymbol = firstColor;

			int maskStep = 0;

			byte[][] maskRows;

			// Without a mask, one row of 255 bytes as wide as the source serves every row
			// (maskStep 0) and is read from column 0; with a mask, copy row i uses mask row i at
			// column firstColor, which is not shifted by any Bounds.
			if (addressID == null) {
				reasonList = 0;
				rebuildSymbol = 0;

				maskRows = new byte[1][];

				maskRows [0] = new byte[previousMessage.Width];

				for (int i = 0; i < maskRows [0].Length; i++) {
					maskRows [0] [i] = 255;
				}
			} else {
				maskStep = 1;

				maskRows = (addressID as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < nextCategory; i++) {
				// Copy row i maps to destination row i + cancelHandle and source row i +
				// generatorList, each rebased on its own surface's Bounds.Y1.
				this.managerCollection.ResolveVector (this.previousMessage.Bitmap [i + cancelHandle-this.previousMessage.Bounds.Y1],
				    (managerCollection-this.previousMessage.Bounds.X1)*4, queryInstance,
		sourceRows [i + generatorList-previousMessage.Bounds.Y1], (firstColor-previousMessage.Bounds.X1)*4, maskRows [i * maskStep], rebuildSymbol);
			}
		}

		PdfStripRenderingSurface<byte> previousMessage;
		/// <summary>
		/// Reused by every SortQueue call; each call overwrites only as many pixels as its run is
		/// long.
		/// </summary>
		byte[] firstColor;
		/// <summary>
		/// Pixel capacity matching the staging size allocated in the constructor.
		/// </summary>
		const int generatorList = 65536;
	}

	/// <summary>
	/// Two-byte-per-pixel target over a TextFileTable: each pixel stores a grey level followed by
	/// the top byte of the packed input.
	/// </summary>
	internal class DatabaseAttribute : ReferenceEventArgs
	{
		internal DatabaseAttribute (TextFileTable previousMessage)
		{
			this.previousMessage = previousMessage;
			// Room for 65536 two-byte pixels.
			this.firstColor = new byte[65536 * 2];
		}

		/// <summary>
		/// Packs the top byte above the plain mean of the three lower bytes, using integer
		/// division: 0x80306090 gives (0x30 + 0x60 + 0x90) / 3 = 288 / 3 = 96 = 0x60, so the result
		/// is 0x8060.
		/// </summary>
		internal override int PrintCondition (int previousMessage)
		{
			byte urlAvailable = (byte)((previousMessage >> 24) & 0xff);

			byte blue = (byte)((previousMessage >> 16) & 0xff);
			byte green = (byte)((previousMessage >> 8) & 0xff);
			byte red = (byte)((previousMessage) & 0xff);

			byte gray8 = (byte)((blue + green + red) / 3);

			return (int)((urlAvailable << 8) | gray8);
		}

		/// <summary>
		/// Same span walk as the four-byte target, but each x becomes the byte offset (x - X1) * 2.
		/// </summary>
		internal override void SearchClient (VectorType previousMessage)
		{
			int rebuildSymbol = previousMessage.RebuildSymbol;

			int disconnectDialog = previousMessage.DisconnectDialog ();
			int i = 1;
			OptionsManager currentItem;

			byte[][] referenceColumns = this.previousMessage.Bitmap;

			for ( ; i <= disconnectDialog; i++) {

				currentItem = previousMessage.syncObjectDisposed [i];
				this.managerCollection.AttachNode (
				    referenceColumns [rebuildSymbol-this.previousMessage.Bounds.Y1],
		(currentItem.previousMessage-this.previousMessage.Bounds.X1)*2, currentItem.firstColor,
				  previousMessage.colorHandle, previousMessage.urlAvailable, currentItem.generatorList);

			}
		}

		internal override void SortQueue (int previousMessage, int firstColor, int generatorList, int[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
		{
			byte blue, green, red, urlAvailable;

			for (int i = 0; i < generatorList; i++) {
				urlAvailable = (byte)((queryInstance [nextCategory + i] >> 24) & 0xff);
				blue = (byte)((queryInstance [nextCategory + i] >> 16) & 0xff);
				green = (byte)((queryInstance [nextCategory + i] >> 8) & 0xff);
				red = (byte)((queryInstance [nextCategory + i]) & 0xff);

				// Grey is the unweighted mean of the three low bytes, truncated toward zero; byte
				// 2i+1 keeps bits 24-31 unchanged.
				this.firstColor [2 * i] = (byte)((blue + green + red) / 3);
				this.firstColor [2 * i + 1] = urlAvailable;
			}

			var referenceColumns = this.previousMessage.Bitmap;

			// The staging buffer is read from 0, where it was filled.
			this.managerCollection.AttachNode (referenceColumns [firstColor - this.previousMessage.Bounds.Y1], (previousMessage - this.previousMessage.Bounds.X1) * 2, generatorList,
			    this.firstColor, 0, managerCollection, cancelHandle);
		}

		/// <summary>
		/// The source is cast to a TextFileTable and both sides are addressed at two bytes per
		/// pixel; mask rows and columns follow the same rules as the four-byte rectangle copy.
		/// </summary>
		internal override void AddConnection (PdfRenderingSurface previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory, int managerCollection, int cancelHandle, IMaskRenderingSurface addressID, int reasonList)
		{
			byte[][] sourceRows = (previousMessage as TextFileTable).Bitmap;

			int rebuildSymbol = firstColor;

			int maskStep = 0;

			byte[][] maskRows;

			if (addressID == null) {
				reasonList = 0;
				rebuildSymbol = 0;

				maskRows = new byte[1][];

				maskRows [0] = new byte[previousMessage.Width];

				for (int i = 0; i < maskRows [0].Length; i++) {
					maskRows [0] [i] = 255;
				}
			} else {
				maskStep = 1;

				maskRows = (addressID as PdfGray8StripRenderingSurface).Bitmap;
			}

			var referenceColumns = this.previousMessage.Bitmap;

			for (int i = 0; i < nextCategory; i++) {
				this.managerCollection.AttachNode (referenceColumns [i + cancelHandle - this.previousMessage.Bounds.Y1], (managerCollection - this.previousMessage.Bounds.X1) * 2, queryInstance,
		sourceRows [i + generatorList-previousMessage.Bounds.Y1], (firstColor-previousMessage.Bounds.X1)*2, maskRows [i * maskStep], rebuildSymbol);
			}
		}

		TextFileTable previousMessage;
		byte[] firstColor;
		const int generatorList = 65536;
	}

	/// <summary>
	/// Grey strip target addressed at one byte per pixel, fed by the same grey-plus-top-byte
	/// staging as the two-byte target.
	/// </summary>
	internal class BookmarkAttribute : ReferenceEventArgs
	{
		internal BookmarkAttribute (PdfGray8StripRenderingSurface previousMessage)
		{
			this.previousMessage = previousMessage;
			this.firstColor = new byte[65536 * 2];
		}

		/// <summary>
		/// Same packing as the two-byte target: top byte in bits 8-15, three-byte mean in bits 0-7.
		/// </summary>
		internal override int PrintCondition (int previousMessage)
		{
			byte urlAvailable = (byte)((previousMessage >> 24) & 0xff);

			byte blue = (byte)((previousMessage >> 16) & 0xff);
			byte green = (byte)((previousMessage >> 8) & 0xff);
			byte red = (byte)((previousMessage) & 0xff);

			byte gray8 = (byte)((blue + green + red) / 3);

			return (int)((urlAvailable << 8) | gray8);
		}

		/// <summary>
		/// Span start columns are passed as x - X1 with no scaling, since each destination row
		/// holds one byte per pixel.
		/// </summary>
		internal override void SearchClient (VectorType previousMessage)
		{
			int rebuildSymbol = previousMessage.RebuildSymbol;

			int disconnectDialog = previousMessage.DisconnectDialog ();
			int i = 1;
			OptionsManager currentItem;

			byte[][] referenceColumns = this.previousMessage.Bitmap;

			for ( ; i <= disconnectDialog; i++) {

				currentItem = previousMessage.syncObjectDisposed [i];
				this.managerCollection.ShowVector (referenceColumns [rebuildSymbol - this.previousMessage.Bounds.Y1],
				    currentItem.previousMessage - this.previousMessage.Bounds.X1, currentItem.firstColor,
				  previousMessage.colorHandle, previousMessage.urlAvailable, currentItem.generatorList);

			}
		}

		internal override void SortQueue (int previousMessage, int firstColor, int generatorList, int[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
		{
			byte blue, green, red, urlAvailable;

			// Two bytes are staged per pixel even though the destination column counts single
			// bytes; the writer receives both the pairs and the unscaled column.
			for (int i = 0; i < generatorList; i++) {
				urlAvailable = (byte)((queryInstance [nextCategory + i] >> 24) & 0xff);
				blue = (byte)((queryInstance [nextCategory + i] >> 16) & 0xff);
				green = (byte)((queryInstance [nextCategory + i] >> 8) & 0xff);
				red = (byte)((queryInstance [nextCategory + i]) & 0xff);

				this.firstColor [2 * i] = (byte)((blue + green + red) / 3);
				this.firstColor [2 * i + 1] = urlAvailable;
			}
           
			var referenceColumns = this.previousMessage.Bitmap;

			// The destination column is in single-byte units; the staged grey and alpha pairs are
			// read from 0, where they were filled.
			this.managerCollection.ShowVector (referenceColumns [firstColor - this.previousMessage.Bounds.Y1], previousMessage - this.previousMessage.Bounds.X1,
			    generatorList, this.firstColor, 0, managerCollection, cancelHandle);
		}

		/// <summary>
		/// The source is a TextFileTable read at two bytes per pixel while the destination column
		/// stays unscaled; with no mask, the 255 row is sized to the source width.
		/// </summary>
		internal override void AddConnection (PdfRenderingSurface previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory, int managerCollection, int cancelHandle, IMaskRenderingSurface addressID, int reasonList)
		{
			byte[][] sourceRows = (previousMessage as TextFileTable).Bitmap;

			int rebuildSymbol = firstColor;

			int maskStep = 0;

			byte[][] maskRows;

			if (addressID == null) {
				reasonList = 0;
				rebuildSymbol = 0;

				maskRows = new byte[1][];

				maskRows [0] = new byte[previousMessage.Width];

				for (int i = 0; i < maskRows [0].Length; i++) {
					maskRows [0] [i] = 255;
				}
			} else {
				maskStep = 1;

				maskRows = (addressID as PdfGray8StripRenderingSurface).Bitmap;
			}

			var referenceColumns = this.previousMessage.Bitmap;

			for (int i = 0; i < nextCategory; i++) {
				this.managerCollection.ShowVector (referenceColumns [i + cancelHandle - this.previousMessage.Bounds.Y1],
				    managerCollection - this.previousMessage.Bounds.X1, queryInstance,
		sourceRows [i + generatorList-previousMessage.Bounds.Y1], (firstColor-previousMessage.Bounds.X1)*2, maskRows [i * maskStep], rebuildSymbol);
			}
		}

		PdfGray8StripRenderingSurface previousMessage;
		byte[] firstColor;
		const int generatorList = 65536;
	}

	/// <summary>
	/// Target whose rows are int arrays, so packed input goes through without staging and every
	/// offset counts whole pixels rather than bytes.
	/// </summary>
	internal class ActionService : ReferenceEventArgs
	{
		PdfStripRenderingSurface<int> queryInstance;

		internal ActionService (PdfStripRenderingSurface<int> previousMessage)
		{
			this.queryInstance = previousMessage;
		}

		internal override void SearchClient (VectorType previousMessage)
		{
			int rebuildSymbol = previousMessage.RebuildSymbol;

			int disconnectDialog = previousMessage.DisconnectDialog ();

			for (int i = 1; i <= disconnectDialog; i++) {

				OptionsManager currentItem = previousMessage.syncObjectDisposed [i];
				// Column is x - X1 in ints; a span at x = 13 with Bounds.X1 = 10 starts at element
				// 3.
				this.managerCollection.ResolveVector (queryInstance.Bitmap [rebuildSymbol-queryInstance.Bounds.Y1],
								        currentItem.previousMessage-queryInstance.Bounds.X1, currentItem.firstColor,
				  previousMessage.colorHandle, previousMessage.urlAvailable, currentItem.generatorList);
			}

		}

		/// <summary>
		/// The caller's array and start index are handed on directly, so no buffer here limits the
		/// run length.
		/// </summary>
		internal override void SortQueue (int previousMessage, int firstColor, int generatorList, int[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
		{
			this.managerCollection.ResolveVector (this.queryInstance.Bitmap [firstColor-this.queryInstance.Bounds.Y1],
				        previousMessage-this.queryInstance.Bounds.X1, generatorList, queryInstance,
				 nextCategory, managerCollection, cancelHandle);
		}

		/// <summary>
		/// The source is cast to an int strip surface; columns on both sides are plain pixel
		/// offsets rebased on each surface's Bounds.X1.
		/// </summary>
		internal override void AddConnection (PdfRenderingSurface previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory, int managerCollection, int cancelHandle, IMaskRenderingSurface addressID, int reasonList)
		{
			int[][] sourceRows = (previousMessage as PdfStripRenderingSurface<int>).Bitmap;

			int rebuildSymbol = firstColor;

			int maskStep = 0;

			byte[][] maskRows;

			if (addressID == null) {
				reasonList = 0;
				rebuildSymbol = 0;

				maskRows = new byte[1][];

				maskRows [0] = new byte[previousMessage.Width];

				for (int i = 0; i < maskRows [0].Length; i++) {
					maskRows [0] [i] = 255;
				}
			} else {
				maskStep = 1;

				maskRows = (addressID as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < nextCategory; i++) {
				this.managerCollection.ResolveVector (this.queryInstance.Bitmap [i + cancelHandle-this.queryInstance.Bounds.Y1],
				    managerCollection-this.queryInstance.Bounds.X1, queryInstance,
				sourceRows [i + generatorList-previousMessage.Bounds.Y1], firstColor-previousMessage.Bounds.X1, maskRows [i * maskStep], rebuildSymbol);
			}
		}
	}

	/// <summary>
	/// Byte strip target at three bytes per pixel, while its staging buffer and rectangle sources
	/// still use four bytes per pixel.
	/// </summary>
	internal class ActivatorProvider : ReferenceEventArgs
	{
		const int generatorList = 65536;

		PdfStripRenderingSurface<byte> previousMessage;


		byte[] firstColor;

		internal ActivatorProvider (PdfStripRenderingSurface<byte> previousMessage)
		{
			this.previousMessage = previousMessage;
			this.firstColor = new byte[65536 * 4];
		}

		internal override void SearchClient (VectorType previousMessage)
		{
			int rebuildSymbol = previousMessage.RebuildSymbol;

			int disconnectDialog = previousMessage.DisconnectDialog ();

			for (int i = 1; i <= disconnectDialog; i++) {

				OptionsManager currentItem = previousMessage.syncObjectDisposed [i];
				// A span at x = 13 with Bounds.X1 = 10 starts at byte (13 - 10) * 3 = 9.
				this.managerCollection.ProcessAction (
				    this.previousMessage.Bitmap [rebuildSymbol - this.previousMessage.Bounds.Y1],
				    (currentItem.previousMessage-this.previousMessage.Bounds.X1)*3, currentItem.firstColor,
				    previousMessage.colorHandle, previousMessage.urlAvailable, currentItem.generatorList);
			}
		}

		internal override void SortQueue (int previousMessage, int firstColor, int generatorList, int[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
		{
			for (int i = 0; i < generatorList; i++) {
				// Staging still keeps four bytes per pixel with alpha last, even though the
				// destination stores three; it is read from index 0, where it was filled.
				this.firstColor [4 * i + 3] = (byte)((queryInstance [nextCategory + i] >> 24) & 0xff);
				this.firstColor [4 * i] = (byte)((queryInstance [nextCategory + i] >> 16) & 0xff);
				this.firstColor [4 * i + 1] = (byte)((queryInstance [nextCategory + i] >> 8) & 0xff);
				this.firstColor [4 * i + 2] = (byte)((queryInstance [nextCategory + i]) & 0xff);
			}

			this.managerCollection.ProcessAction (this.previousMessage.Bitmap [firstColor-this.previousMessage.Bounds.Y1],
				        (previousMessage-this.previousMessage.Bounds.X1)*3, generatorList, this.firstColor,
				  0, managerCollection, cancelHandle);
		}

		/// <summary>
		/// Source columns advance four bytes per pixel while destination columns advance three, so
		/// each call pairs a four-byte source column with a three-byte destination column.
		/// </summary>
		internal override void AddConnection (PdfRenderingSurface previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory, int managerCollection, int cancelHandle, IMaskRenderingSurface addressID, int reasonList)
		{
			byte[][] sourceRows = (previousMessage as PdfStripRenderingSurface<byte>).Bitmap;

			int rebuildSymbol = firstColor;

			int maskStep = 0;

			byte[][] maskRows;

			if (addressID == null) {
				reasonList = 0;
				rebuildSymbol = 0;

				maskRows = new byte[1][];

				maskRows [0] = new byte[previousMessage.Width];

				for (int i = 0; i < maskRows [0].Length; i++) {
					maskRows [0] [i] = 255;
				}
			} else {
				maskStep = 1;

				maskRows = (addressID as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < nextCategory; i++) {
				this.managerCollection.ProcessAction (this.previousMessage.Bitmap [i + cancelHandle-this.previousMessage.Bounds.Y1],
				    (managerCollection-this.previousMessage.Bounds.X1)*3, queryInstance,
		sourceRows [i + generatorList-previousMessage.Bounds.Y1], (firstColor-previousMessage.Bounds.X1)*4, maskRows [i * maskStep], rebuildSymbol);
			}
		}
	}

	/// <summary>
	/// Exposes a grey mask surface through FindView and fills it from span lists; it overrides
	/// neither SortQueue nor AddConnection, so run and rectangle writes fall back to the base
	/// class.
	/// </summary>
	internal class MethodStream : ReferenceEventArgs
	{
		PdfGray8StripRenderingSurface nextCategory;

		internal MethodStream (PdfGray8StripRenderingSurface previousMessage)
		{
			this.nextCategory = previousMessage;
		}

		internal override IMaskRenderingSurface FindView ()
		{
			return this.nextCategory;
		}

		internal override void SearchClient (VectorType previousMessage)
		{
			int rebuildSymbol = previousMessage.RebuildSymbol;

			int disconnectDialog = previousMessage.DisconnectDialog ();

			for (int i = 1; i <= disconnectDialog; i++) {
				OptionsManager currentItem = previousMessage.syncObjectDisposed [i];
				// Each span copies firstColor raw bytes from urlAvailable at the span's offset
				// into the row at x - X1, one byte per pixel with no conversion; BlockCopy throws
				// if either range runs past its array.
				System.Buffer.BlockCopy (previousMessage.urlAvailable, currentItem.generatorList,
					        this.nextCategory.Bitmap [rebuildSymbol-this.nextCategory.Bounds.Y1], currentItem.previousMessage-this.nextCategory.Bounds.X1, currentItem.firstColor);
			}
		}
	}

	/// <summary>
	/// Two-byte-per-pixel target over a single flat byte array instead of per-row arrays, so every
	/// address combines the row and the column through the surface Width.
	/// </summary>
	internal class TemplateDesigner : ReferenceEventArgs
	{
		internal TemplateDesigner (PdfByteRenderingSurface previousMessage)
		{
			this.previousMessage = previousMessage;
			// Staging here holds 16384 pixels, a quarter of the strip targets' capacity, so runs
			// longer than 16384 pixels index past its end.
			this.firstColor = new byte[16384 * 2];
		}

		internal override int PrintCondition (int previousMessage)
		{
			byte urlAvailable = (byte)((previousMessage >> 24) & 0xff);

			byte blue = (byte)((previousMessage >> 16) & 0xff);
			byte green = (byte)((previousMessage >> 8) & 0xff);
			byte red = (byte)((previousMessage) & 0xff);

			byte gray8 = (byte)((blue + green + red) / 3);

			return urlAvailable << 8 | gray8;
		}

		internal override void SearchClient (VectorType previousMessage)
		{
			int rebuildSymbol = previousMessage.RebuildSymbol;

			int disconnectDialog = previousMessage.DisconnectDialog ();
			int i = 1;
			OptionsManager currentItem;

			for (; i <= disconnectDialog; i++) {

				currentItem = previousMessage.syncObjectDisposed [i];
				// The flat offset is ((y - Y1) * Width + (x - X1)) * 2: with Y1 = 10, X1 = 5,
				// Width = 100, y = 12 and x = 7 it is (2 * 100 + 2) * 2 = 404.
				this.managerCollection.AttachNode (this.previousMessage.Bitmap,
		((rebuildSymbol - this.previousMessage.Bounds.Y1) * this.previousMessage.Width + (currentItem.previousMessage - this.previousMessage.Bounds.X1)) * 2,
		currentItem.firstColor, previousMessage.colorHandle, previousMessage.urlAvailable, currentItem.generatorList);

			}
		}

		internal override void SortQueue (int previousMessage, int firstColor, int generatorList, int[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
		{
			{
				byte blue, green, red, urlAvailable;
				int i = 0;
				for (; i < generatorList; i++) {
					urlAvailable = (byte)((queryInstance [nextCategory + i] >> 24) & 0xff);
					blue = (byte)((queryInstance [nextCategory + i] >> 16) & 0xff);
					green = (byte)((queryInstance [nextCategory + i] >> 8) & 0xff);
					red = (byte)((queryInstance [nextCategory + i]) & 0xff);

					this.firstColor [2 * i] = (byte)((blue + green + red) / 3);
					this.firstColor [2 * i + 1] = urlAvailable;
				}
			}

			this.managerCollection.AttachNode (this.previousMessage.Bitmap,
				((firstColor - this.previousMessage.Bounds.Y1) * this.previousMessage.Width + (previousMessage - this.previousMessage.Bounds.X1)) * 2, generatorList,
				       this.firstColor, 0, managerCollection, cancelHandle);
		}

		/// <summary>
		/// The source is a flat byte surface addressed the same way at two bytes per pixel; the
		/// mask is a flat grey surface whose row stride is taken from the source Width.
		/// </summary>
		internal override void AddConnection (PdfRenderingSurface previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory, int managerCollection, int cancelHandle, IMaskRenderingSurface addressID, int reasonList)
		{
			byte[] sourceBitmap = (previousMessage as PdfByteRenderingSurface).Bitmap;

			int rebuildSymbol = firstColor;

			int maskStride = previousMessage.Width;

			byte[] maskBitmap;

			// Without a mask the stride drops to 0, so every row reads the same 255-filled array
			// from index 0; with one, copy row i reads at i * Width + firstColor.
			if (addressID == null) {
				reasonList = 0;
				rebuildSymbol = 0;

				maskStride = 0;

				maskBitmap = new byte[previousMessage.Width];

				for (int i = 0; i < maskBitmap.Length; i++) {
					maskBitmap [i] = 255;
				}
			} else {
				maskBitmap = (addressID as PdfGray8RenderingSurface).Bitmap;
			}

			for (int i = 0; i < nextCategory; i++) {
				this.managerCollection.AttachNode (this.previousMessage.Bitmap,
		((i + cancelHandle - this.previousMessage.Bounds.Y1) * this.previousMessage.Width + (managerCollection - this.previousMessage.Bounds.X1)) * 2, queryInstance,
		sourceBitmap, ((i + generatorList - previousMessage.Bounds.Y1) * previousMessage.Width + (firstColor - previousMessage.Bounds.X1)) * 2, maskBitmap, i * maskStride + rebuildSymbol);
			}
		}

		PdfByteRenderingSurface previousMessage;
		byte[] firstColor;
		/// <summary>
		/// Capacity matching the 16384-pixel staging buffer allocated in the constructor.
		/// </summary>
		const int generatorList = 16384;
	}
}
