/*
 * Holds lookup tables and scalar settings and resolves an index against them. The tables are flat
 * int arrays of fixed-width records whose first two slots bound an index range.
 * PublishConfiguration binary-searches such a table and falls back to a default record, and
 * SetupSession and AttachConfiguration each pair a table with its default. WatermarkMap translates
 * an index through the ComponentService handle and the outline array.
 */
namespace MivaFen.Render.Win
{
	class ConnectionToken
	{
		int indexOffset;
		double parentFrameHeight;
		double highAsMillisecond;
		double insideAspectRatio;
		double currentImageHeight;
		double imageHeightMultiplier;
		double imageWidthMultiplier;
		global::MivaFen.Render.Win.ComponentService imageServiceReference;
		bool isWatermarkImageEnabled;
		bool newlineAfterTag;
		global::MivaFen.Render.Win.PartitionCollection watermarkImageReference;
		global::MivaFen.Render.Win.PartitionCollection imageReference;
		global::MivaFen.Render.Win.PartitionCollection watermarkReference;
		ushort[] watermarkImageOutline;
		ushort[] imageOutline;
		int[] imageRectangle;
		int[] watermarkImageRectangle;
		int[] watermarkRectangle;
		int[] imageTransform;

		internal ConnectionToken ()
		{
			// In both default records the first two slots span 0 to 65535, matching the range
			// layout. Their lengths, 3 and 5, set the record width PublishConfiguration uses for
			// each table.
			this.watermarkImageRectangle = new int[] {0,65535,1000};
			this.watermarkRectangle = new int[] {0,65535,-1000,500,880};
			// This starts as an empty array, while watermarkImageOutline stays null until it is
			// set, which WatermarkMap checks.
			this.imageOutline = new ushort[] {};
			this.newlineAfterTag = true;
		}

		internal int ResetImage {
			get {
				return this.indexOffset;
			}
			set {
				this.indexOffset = value;
			}
		}

		internal double SelectDockingPane {
			get {
				return this.parentFrameHeight;
			}
			set {
				this.parentFrameHeight = value;
			}
		}

		internal double SkipContent {
			get {
				return this.highAsMillisecond;
			}
			set {
				this.highAsMillisecond = value;
			}
		}

		internal double SplitGraphics {
			get {
				return this.insideAspectRatio;
			}
			set {
				this.insideAspectRatio = value;
			}
		}

		internal double UndockImage {
			get {
				return this.currentImageHeight;
			}
			set {
				this.currentImageHeight = value;
			}
		}

		internal double GeneratePath {
			get {
				return this.imageHeightMultiplier;
			}
			set {
				this.imageHeightMultiplier = value;
			}
		}

		internal double SkipFormattingText {
			get {
				return this.imageWidthMultiplier;
			}
			set {
				this.imageWidthMultiplier = value;
			}
		}

		internal global::MivaFen.Render.Win.ComponentService WatermarkImageHandle {
			get {
				return this.imageServiceReference;
			}
			set {
				this.imageServiceReference = value;
			}
		}

		internal bool NodeClosed {
			get {
				return this.isWatermarkImageEnabled;
			}
			set {
				this.isWatermarkImageEnabled = value;
			}
		}

		internal bool RemoveImage {
			get {
				return this.newlineAfterTag;
			}
			set {
				this.newlineAfterTag = value;
			}
		}

		internal global::MivaFen.Render.Win.PartitionCollection FilterConnection {
			get {
				return this.watermarkImageReference;
			}
			set {
				this.watermarkImageReference = value;
			}
		}

		internal global::MivaFen.Render.Win.PartitionCollection ToggleClose {
			get {
				return this.imageReference;
			}
			set {
				this.imageReference = value;
			}
		}

		internal global::MivaFen.Render.Win.PartitionCollection ProcessMap {
			get {
				return this.watermarkReference;
			}
			set {
				this.watermarkReference = value;
			}
		}

		internal ushort[] AddImage {
			get {
				return this.watermarkImageOutline;
			}
			set {
				this.watermarkImageOutline = value;
			}
		}

		internal ushort[] EnableSession {
			get {
				return this.imageOutline;
			}
			set {
				this.imageOutline = value;
			}
		}

		internal int[] AttachMap {
			get {
				return this.imageRectangle;
			}
			set {
				this.imageRectangle = value;
			}
		}

		internal int[] WatermarkImageWidth {
			get {
				return this.watermarkImageRectangle;
			}
			set {
				this.watermarkImageRectangle = value;
			}
		}

		internal int[] SetupManager {
			get {
				return this.watermarkRectangle;
			}
			set {
				this.watermarkRectangle = value;
			}
		}

		internal int[] ReadImageHeight {
			get {
				return this.imageTransform;
			}
			set {
				this.imageTransform = value;
			}
		}

		internal bool SetupSession (int indexOffset, double[] insideAspectRatio)
		{
			return this.PublishConfiguration (indexOffset, insideAspectRatio, this.imageRectangle, this.watermarkImageRectangle);
		}

		/// <summary>
		/// insideAspectRatio needs at least five slots. On a miss in imageTransform, it keeps the
		/// five-wide default and overwrites slot 3 with half the third value of the three-wide
		/// lookup, so a record {10, 20, 600} gives 300.
		/// </summary>
		internal void AttachConfiguration (int indexOffset, double[] insideAspectRatio)
		{
			if (!this.PublishConfiguration (indexOffset, insideAspectRatio, this.imageTransform, this.watermarkRectangle)) {
				double[] resizedPath = new double[3];
				bool result = this.PublishConfiguration (indexOffset, resizedPath, this.imageRectangle, this.watermarkImageRectangle);
				insideAspectRatio [3] = resizedPath [2] * 0.5;
			}
		}

		/// <summary>
		/// Records have width skipContent.Length and must be sorted by range without overlap. A hit
		/// copies the record and returns true, and a null table or a miss copies the default and
		/// returns false. For example, with width 3, table {0,9,500, 10,20,600} and index 15,
		/// middle 0 has 15 above 9, so left becomes 1, then record {10,20,600} is copied.
		/// </summary>
		internal bool PublishConfiguration (int indexOffset, double[] insideAspectRatio, int[] selectDockingPane, int[] skipContent)
		{
			int rectangleSize = skipContent.Length;
			bool result = false;
			if (selectDockingPane == null) {
				System.Array.Copy (skipContent, insideAspectRatio, rectangleSize);
			} else {
				int left = 0;
				// This is the record count minus one, so integer division drops any trailing
				// partial record.
				int right = selectDockingPane.Length / rectangleSize - 1;
				while (left <= right) {
					int middle = (left + right) >> 1;
					if (indexOffset < selectDockingPane [rectangleSize * middle]) {
						right = middle - 1;
					} else if (indexOffset > selectDockingPane [rectangleSize * middle + 1]) {
						left = middle + 1;
					} else {
						System.Array.Copy (selectDockingPane, rectangleSize * middle, insideAspectRatio, 0, rectangleSize);
						result = true;
						break;
					}
				}
				if (!result) {
					System.Array.Copy (skipContent, insideAspectRatio, rectangleSize);
				}
			}
			return result;
		}

		/// <summary>
		/// A null service reference throws here, and with no loader handle the index is returned
		/// unchanged.
		/// </summary>
		internal int WatermarkMap (int indexOffset)
		{
			if (this.imageServiceReference.WatermarkImageHandle != null) {
				if (this.watermarkReference != null) {
					// Both mappings run only when watermarkReference is set. A negative or
					// out-of-range result skips the outline and is returned itself.
					indexOffset = this.watermarkReference.ListReference (indexOffset);
					indexOffset = this.imageServiceReference.WatermarkImageHandle.CloseImage (indexOffset);
				}
				if (this.watermarkImageOutline != null && indexOffset < this.watermarkImageOutline.Length && indexOffset >= 0) {
					return this.watermarkImageOutline [indexOffset];
				}
				return indexOffset;
			}
			return indexOffset;
		}
	}
}
