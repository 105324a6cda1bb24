/*
 * Turns shapes into pixels on several kinds of target surface. Each TreeNodeEditor subclass owns
 * one target surface and offers up to three write paths. DeleteAction writes one row of spans
 * taken from a PathLayout. InsertResource writes a run of packed int pixels after repacking them
 * into a scratch buffer. QuotePath copies a rectangle from another surface through an optional
 * mask. PackageContext recycles TemplateService nodes from a linked chain that can be rewound, and
 * ComponentDesigner walks a GraphicPath, flattening curves through ControlStack into a list of
 * flagged points that its QuoteDisk override returns one at a time from a cursor.
 */
namespace MivaFen.Render.Xamarin.Android {
    
    
    /// <summary>
    /// Writes into a byte strip surface at four bytes per pixel, passing all pixel work to the
    /// inherited uriToken's SortStub.
    /// </summary>
    internal class DomainConverter : MivaFen.Render.Xamarin.Android.TreeNodeEditor {
        
        /// <summary>
        /// Target surface; its Bounds.X1 and Bounds.Y1 are subtracted from every absolute
        /// coordinate to get the row index and the column.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> userDataList;
        
        /// <summary>
        /// Scratch buffer shared by every InsertResource call: 262144 bytes, which is 65536 pixels
        /// at four bytes each, so one instance cannot serve two calls at once.
        /// </summary>
        private byte[] currentNode;
        
        private const int addressCache = 65536;
        
        internal DomainConverter(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> userDataList) {
            this.userDataList = userDataList;
            currentNode = new byte[262144];
        }
        
        /// <summary>
        /// GenerateForm gives the absolute row. Spans are read from messageMap index 1 through
        /// OrderQueue() inclusive, so slot 0 is never read. Each span carries a start x
        /// (userDataList), a length (currentNode) and an offset (addressCache) into the layout's
        /// parentFont array. Example: with Bounds.X1 = 100, a span at x 130 starts at byte (130 -
        /// 100) * 4 = 120 of the row.
        /// </summary>
        internal override void DeleteAction(MivaFen.Render.Xamarin.Android.PathLayout userDataList) {
            int row = userDataList.GenerateForm;
            for (int spanCount = userDataList.OrderQueue(), index = 1; index <= spanCount; index++) {
                MivaFen.Render.Xamarin.Android.XmlFileSet span = userDataList.messageMap[index];
                uriToken.SortStub(this.userDataList.Bitmap[row - this.userDataList.Bounds.Y1], (span.userDataList - this.userDataList.Bounds.X1) * 4, span.currentNode, userDataList.nextOutput, userDataList.parentFont, span.addressCache);
            }
        }
        
        /// <summary>
        /// userDataList and currentNode are the absolute x and y, addressCache is the pixel count,
        /// and captionEnabled[previousWrapper..] holds the packed ints. The loop moves the top byte
        /// last: 0x80112233 becomes bytes 0x11, 0x22, 0x33, 0x80. addressCache must not exceed
        /// 65536, or the writes run past the scratch buffer.
        /// </summary>
        internal override void InsertResource(int userDataList, int currentNode, int addressCache, int[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
            for (int index = 0; index < addressCache; index++) {
                this.currentNode[4 * index + 3] = (byte)(captionEnabled[previousWrapper + index] >> 24 & 255);
                this.currentNode[4 * index] = (byte)(captionEnabled[previousWrapper + index] >> 16 & 255);
                this.currentNode[4 * index + 1] = (byte)(captionEnabled[previousWrapper + index] >> 8 & 255);
                this.currentNode[4 * index + 2] = (byte)(captionEnabled[previousWrapper + index] & 255);
            }
            this.uriToken.SortStub(this.userDataList.Bitmap[currentNode - this.userDataList.Bounds.Y1], (userDataList - this.userDataList.Bounds.X1) * 4, addressCache, this.currentNode, previousWrapper * 4, uriToken, currentWindow);
        }
        
        /// <summary>
        /// Copies a rectangle previousWrapper rows high and captionEnabled pixels wide from the
        /// source at (currentNode, addressCache) to the target at (uriToken, currentWindow). The
        /// source must really be a PdfStripRenderingSurface&lt;byte&gt;; otherwise the as cast
        /// yields null and reading Bitmap throws.
        /// </summary>
        internal override void QuotePath(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface userDataList, int currentNode, int addressCache, int captionEnabled, int previousWrapper, int uriToken, int currentWindow, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesDisposed, int wrapperInitialized) {
            byte[][] sourceRows = (userDataList as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = currentNode;
            int maskRowStep = 0;
            byte[][] maskRows;
            // With no mask, one row of 255s as wide as the source's currentWindow is built. A row
            // step of 0 makes every iteration reuse that row (row 5 reads maskRows[5 * 0]), and
            // the offset is 0, so every pixel gets a full mask value.
            if (valuesDisposed == null) {
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[userDataList.currentWindow];
                for (int index = 0; index < userDataList.currentWindow; index++) {
                    maskRows[0][index] = 255;
                }
            } else {
                // A real mask advances one row per copied row and is indexed by the row number
                // relative to the copy, not by an absolute y. Its column offset is the source x.
                maskRowStep = 1;
                maskRows = (valuesDisposed as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            // The target row is row + currentWindow - Y1 of the target, and the source row is row
            // + addressCache - Y1 of the source, so each bounds origin is removed separately.
            for (int row = 0; row < previousWrapper; row++) {
                this.uriToken.SortStub(this.userDataList.Bitmap[row + currentWindow - this.userDataList.Bounds.Y1], (uriToken - this.userDataList.Bounds.X1) * 4, captionEnabled, sourceRows[row + addressCache - userDataList.Bounds.Y1], currentNode * 4, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
    
    /// <summary>
    /// Writes into a Gray8 strip surface at two bytes per pixel, gray then alpha, through the
    /// inherited uriToken's UpdateDisk. The 131072-byte scratch buffer holds 65536 such pixels.
    /// </summary>
    internal class BitmapList : MivaFen.Render.Xamarin.Android.TreeNodeEditor {
        
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface userDataList;
        
        private byte[] currentNode;
        
        private const int addressCache = 65536;
        
        internal BitmapList(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface userDataList) {
            this.userDataList = userDataList;
            currentNode = new byte[131072];
        }
        
        /// <summary>
        /// Reduces a packed int to alpha in the high byte and the truncated mean of the three lower
        /// bytes below it. Example: 0xFF102030 gives (16 + 32 + 48) / 3 = 32, so the result is
        /// 0xFF20 = 65312.
        /// </summary>
        internal override int CopyAddin(int userDataList) {
            byte alpha = (byte)(userDataList >> 24 & 255);
            byte red = (byte)(userDataList >> 16 & 255);
            byte green = (byte)(userDataList >> 8 & 255);
            byte blue = (byte)(userDataList & 255);
            byte gray = (byte)((red + green + blue) / 3);
            return alpha << 8 | gray;
        }
        
        internal override void DeleteAction(MivaFen.Render.Xamarin.Android.PathLayout userDataList) {
            int row = userDataList.GenerateForm;
            int spanCount = userDataList.OrderQueue();
            int index = 1;
            MivaFen.Render.Xamarin.Android.XmlFileSet span;
            // Unlike the four-byte editors, the target column goes to UpdateDisk unscaled as a
            // pixel index.
            byte[][] targetRows = this.userDataList.Bitmap;
            for (; index <= spanCount; index++) {
                span = userDataList.messageMap[index];
                uriToken.UpdateDisk(targetRows[row - this.userDataList.Bounds.Y1], span.userDataList - this.userDataList.Bounds.X1, span.currentNode, userDataList.nextOutput, userDataList.parentFont, span.addressCache);
            }
        }
        
        internal override void InsertResource(int userDataList, int currentNode, int addressCache, int[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
            byte red, green, blue, alpha;
            byte[][] targetRows;
            // Each pixel becomes gray at the even byte and alpha at the odd byte. Example:
            // 0x80FF0000 gives gray (255 + 0 + 0) / 3 = 85 and alpha 128. addressCache must stay
            // at or below 65536 for the scratch buffer.
            for (int index = 0; index < addressCache; index++) {
                alpha = (byte)(captionEnabled[previousWrapper + index] >> 24 & 255);
                red = (byte)(captionEnabled[previousWrapper + index] >> 16 & 255);
                green = (byte)(captionEnabled[previousWrapper + index] >> 8 & 255);
                blue = (byte)(captionEnabled[previousWrapper + index] & 255);
                this.currentNode[2 * index] = (byte)((red + green + blue) / 3);
                this.currentNode[2 * index + 1] = alpha;
            }
            targetRows = this.userDataList.Bitmap;
            // The target column is passed in pixels, while the scratch offset is scaled by 2 to
            // bytes.
            this.uriToken.UpdateDisk(targetRows[currentNode - this.userDataList.Bounds.Y1], userDataList - this.userDataList.Bounds.X1, addressCache, this.currentNode, previousWrapper * 2, uriToken, currentWindow);
        }
        
        internal override void QuotePath(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface userDataList, int currentNode, int addressCache, int captionEnabled, int previousWrapper, int uriToken, int currentWindow, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesDisposed, int wrapperInitialized) {
            // The source must be a BookmarkCollection, and its column offset is scaled by 2 bytes
            // per pixel. The target column stays in pixels.
            byte[][] sourceRows = (userDataList as MivaFen.Render.Xamarin.Android.BookmarkCollection).Bitmap;
            int maskOffset = currentNode;
            int maskRowStep = 0;
            byte[][] maskRows, targetRows;
            if (valuesDisposed == null) {
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[userDataList.currentWindow];
                for (int index = 0; index < userDataList.currentWindow; index++) {
                    maskRows[0][index] = 255;
                }
            } else {
                maskRowStep = 1;
                maskRows = (valuesDisposed as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            targetRows = this.userDataList.Bitmap;
            for (int row = 0; row < previousWrapper; row++) {
                this.uriToken.UpdateDisk(targetRows[row + currentWindow - this.userDataList.Bounds.Y1], uriToken - this.userDataList.Bounds.X1, captionEnabled, sourceRows[row + addressCache - userDataList.Bounds.Y1], currentNode * 2, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
    
    /// <summary>
    /// Writes into an int strip surface, so columns are int indices and no repacking or scratch
    /// buffer is needed. The pixel count is not capped by any buffer here.
    /// </summary>
    internal class TextFileLoader : MivaFen.Render.Xamarin.Android.TreeNodeEditor {
        
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> captionEnabled;
        
        internal TextFileLoader(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> userDataList) {
            captionEnabled = userDataList;
        }
        
        internal override void DeleteAction(MivaFen.Render.Xamarin.Android.PathLayout userDataList) {
            int row = userDataList.GenerateForm;
            for (int spanCount = userDataList.OrderQueue(), index = 1; index <= spanCount; index++) {
                MivaFen.Render.Xamarin.Android.XmlFileSet span = userDataList.messageMap[index];
                uriToken.SortStub(captionEnabled.Bitmap[row - captionEnabled.Bounds.Y1], span.userDataList - captionEnabled.Bounds.X1, span.currentNode, userDataList.nextOutput, userDataList.parentFont, span.addressCache);
            }
        }
        
        /// <summary>
        /// Hands the caller's int array and start index straight to SortStub with no conversion.
        /// </summary>
        internal override void InsertResource(int userDataList, int currentNode, int addressCache, int[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
            this.uriToken.SortStub(this.captionEnabled.Bitmap[currentNode - this.captionEnabled.Bounds.Y1], userDataList - this.captionEnabled.Bounds.X1, addressCache, captionEnabled, previousWrapper, uriToken, currentWindow);
        }
        
        /// <summary>
        /// Same rectangle copy as the byte editors, but the source is an int strip surface and the
        /// source column currentNode is used unscaled.
        /// </summary>
        internal override void QuotePath(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface userDataList, int currentNode, int addressCache, int captionEnabled, int previousWrapper, int uriToken, int currentWindow, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesDisposed, int wrapperInitialized) {
            int[][] sourceRows = (userDataList as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>).Bitmap;
            int maskOffset = currentNode;
            int maskRowStep = 0;
            byte[][] maskRows;
            if (valuesDisposed == null) {
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[userDataList.currentWindow];
                for (int index = 0; index < userDataList.currentWindow; index++) {
                    maskRows[0][index] = 255;
                }
            } else {
                maskRowStep = 1;
                maskRows = (valuesDisposed as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int row = 0; row < previousWrapper; row++) {
                this.uriToken.SortStub(this.captionEnabled.Bitmap[row + currentWindow - this.captionEnabled.Bounds.Y1], uriToken - this.captionEnabled.Bounds.X1, captionEnabled, sourceRows[row + addressCache - userDataList.Bounds.Y1], currentNode, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
    
    /// <summary>
    /// Writes into a byte strip surface at three bytes per pixel through the inherited uriToken's
    /// TestSolution. Its input is staged at four bytes per pixel in a 262144-byte scratch buffer.
    /// Example: with Bounds.X1 = 0, x 10 lands at byte 30 of the row.
    /// </summary>
    internal class FileLoader : MivaFen.Render.Xamarin.Android.TreeNodeEditor {
        
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> userDataList;
        
        private byte[] currentNode;
        
        private const int addressCache = 65536;
        
        internal FileLoader(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> userDataList) {
            this.userDataList = userDataList;
            currentNode = new byte[262144];
        }
        
        internal override void DeleteAction(MivaFen.Render.Xamarin.Android.PathLayout userDataList) {
            int row = userDataList.GenerateForm;
            for (int spanCount = userDataList.OrderQueue(), index = 1; index <= spanCount; index++) {
                MivaFen.Render.Xamarin.Android.XmlFileSet span = userDataList.messageMap[index];
                uriToken.TestSolution(this.userDataList.Bitmap[row - this.userDataList.Bounds.Y1], (span.userDataList - this.userDataList.Bounds.X1) * 3, span.currentNode, userDataList.nextOutput, userDataList.parentFont, span.addressCache);
            }
        }
        
        /// <summary>
        /// Repacks exactly as DomainConverter does, at four bytes per pixel, even though the target
        /// holds three per pixel. The limit is 65536 pixels per call.
        /// </summary>
        internal override void InsertResource(int userDataList, int currentNode, int addressCache, int[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
            for (int index = 0; index < addressCache; index++) {
                this.currentNode[4 * index + 3] = (byte)(captionEnabled[previousWrapper + index] >> 24 & 255);
                this.currentNode[4 * index] = (byte)(captionEnabled[previousWrapper + index] >> 16 & 255);
                this.currentNode[4 * index + 1] = (byte)(captionEnabled[previousWrapper + index] >> 8 & 255);
                this.currentNode[4 * index + 2] = (byte)(captionEnabled[previousWrapper + index] & 255);
            }
            this.uriToken.TestSolution(this.userDataList.Bitmap[currentNode - this.userDataList.Bounds.Y1], (userDataList - this.userDataList.Bounds.X1) * 3, addressCache, this.currentNode, previousWrapper * 4, uriToken, currentWindow);
        }
        
        /// <summary>
        /// The source is read at four bytes per pixel (currentNode * 4) while the target column is
        /// scaled by 3.
        /// </summary>
        internal override void QuotePath(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface userDataList, int currentNode, int addressCache, int captionEnabled, int previousWrapper, int uriToken, int currentWindow, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesDisposed, int wrapperInitialized) {
            byte[][] sourceRows = (userDataList as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = currentNode;
            int maskRowStep = 0;
            byte[][] maskRows;
            if (valuesDisposed == null) {
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[userDataList.currentWindow];
                for (int index = 0; index < userDataList.currentWindow; index++) {
                    maskRows[0][index] = 255;
                }
            } else {
                maskRowStep = 1;
                maskRows = (valuesDisposed as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int row = 0; row < previousWrapper; row++) {
                this.uriToken.TestSolution(this.userDataList.Bitmap[row + currentWindow - this.userDataList.Bounds.Y1], (uriToken - this.userDataList.Bounds.X1) * 3, captionEnabled, sourceRows[row + addressCache - userDataList.Bounds.Y1], currentNode * 4, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
    
    /// <summary>
    /// Holds a Gray8 strip surface. CopyResource hands it out as an IMaskRenderingSurface, the type
    /// the other editors' QuotePath takes as its mask.
    /// </summary>
    internal class ActivatorSerializer : MivaFen.Render.Xamarin.Android.TreeNodeEditor {
        
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface previousWrapper;
        
        internal ActivatorSerializer(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface userDataList) {
            previousWrapper = userDataList;
        }
        
        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface CopyResource() {
            return previousWrapper;
        }
        
        /// <summary>
        /// Copies span bytes verbatim at one byte per pixel, with no blending. Example: with X1 = 0
        /// and a span at x 40 of length 12 and offset 300, parentFont bytes 300..311 land in
        /// columns 40..51 of the row.
        /// </summary>
        internal override void DeleteAction(MivaFen.Render.Xamarin.Android.PathLayout userDataList) {
            int row = userDataList.GenerateForm;
            for (int spanCount = userDataList.OrderQueue(), index = 1; index <= spanCount; index++) {
                MivaFen.Render.Xamarin.Android.XmlFileSet span = userDataList.messageMap[index];
                System.Buffer.BlockCopy(userDataList.parentFont, span.addressCache, previousWrapper.Bitmap[row - previousWrapper.Bounds.Y1], span.userDataList - previousWrapper.Bounds.X1, span.currentNode);
            }
        }
    }
    
    /// <summary>
    /// Writes into a flat PdfByteRenderingSurface, one array for all rows with currentWindow pixels
    /// per row, at two bytes per pixel (gray, alpha), through CleanDisk. The 32768-byte scratch
    /// buffer holds 16384 pixels.
    /// </summary>
    internal class OutlineEditor : MivaFen.Render.Xamarin.Android.TreeNodeEditor {
        
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface userDataList;
        
        private byte[] currentNode;
        
        private const int addressCache = 16384;
        
        internal OutlineEditor(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface userDataList) {
            this.userDataList = userDataList;
            currentNode = new byte[32768];
        }
        
        internal override int CopyAddin(int userDataList) {
            byte alpha = (byte)(userDataList >> 24 & 255);
            byte red = (byte)(userDataList >> 16 & 255);
            byte green = (byte)(userDataList >> 8 & 255);
            byte blue = (byte)(userDataList & 255);
            byte gray = (byte)((red + green + blue) / 3);
            return alpha << 8 | gray;
        }
        
        internal override void DeleteAction(MivaFen.Render.Xamarin.Android.PathLayout userDataList) {
            int row = userDataList.GenerateForm;
            for (int spanCount = userDataList.OrderQueue(), index = 1; index <= spanCount; index++) {
                MivaFen.Render.Xamarin.Android.XmlFileSet span = userDataList.messageMap[index];
                // Example of the flat offset: with Y1 = 0, X1 = 0, width 200, row 3 and span x 10,
                // the offset is (3 * 200 + 10) * 2 = 1220.
                uriToken.CleanDisk(this.userDataList.Bitmap, ((row - this.userDataList.Bounds.Y1) * this.userDataList.currentWindow + (span.userDataList - this.userDataList.Bounds.X1)) * 2, span.currentNode, userDataList.nextOutput, userDataList.parentFont, span.addressCache);
            }
        }
        
        internal override void InsertResource(int userDataList, int currentNode, int addressCache, int[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
            byte red, green, blue, alpha;
            // Same gray/alpha conversion as BitmapList, but capped at 16384 pixels by the smaller
            // scratch buffer.
            for (int index = 0; index < addressCache; index++) {
                alpha = (byte)(captionEnabled[previousWrapper + index] >> 24 & 255);
                red = (byte)(captionEnabled[previousWrapper + index] >> 16 & 255);
                green = (byte)(captionEnabled[previousWrapper + index] >> 8 & 255);
                blue = (byte)(captionEnabled[previousWrapper + index] & 255);
                this.currentNode[2 * index] = (byte)((red + green + blue) / 3);
                this.currentNode[2 * index + 1] = alpha;
            }
            this.uriToken.CleanDisk(this.userDataList.Bitmap, ((currentNode - this.userDataList.Bounds.Y1) * this.userDataList.currentWindow + (userDataList - this.userDataList.Bounds.X1)) * 2, addressCache, this.currentNode, previousWrapper * 2, uriToken, currentWindow);
        }
        
        internal override void QuotePath(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface userDataList, int currentNode, int addressCache, int captionEnabled, int previousWrapper, int uriToken, int currentWindow, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesDisposed, int wrapperInitialized) {
            byte[] sourcePixels = (userDataList as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int maskOffset = currentNode;
            // A real mask is a flat Gray8 surface whose stride is taken from the source width, so
            // mask row r starts at r * width + source x.
            int maskStride = userDataList.currentWindow;
            byte[] maskPixels;
            // With no mask, stride and offset are both 0, so every row reads the single row of
            // 255s from its start.
            if (valuesDisposed == null) {
                maskOffset = 0;
                maskStride = 0;
                maskPixels = new byte[userDataList.currentWindow];
                for (int index = 0; index < userDataList.currentWindow; index++) {
                    maskPixels[index] = 255;
                }
            } else {
                maskPixels = (valuesDisposed as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }
            for (int row = 0; row < previousWrapper; row++) {
                // Example: with source Y1 = 0, width 50, addressCache 4, currentNode 6 and row 2,
                // the source starts at ((2 + 4) * 50 + 6) * 2 = 612.
                this.uriToken.CleanDisk(this.userDataList.Bitmap, ((row + currentWindow - this.userDataList.Bounds.Y1) * this.userDataList.currentWindow + (uriToken - this.userDataList.Bounds.X1)) * 2, captionEnabled, sourcePixels, ((row + addressCache - userDataList.Bounds.Y1) * userDataList.currentWindow + currentNode) * 2, maskPixels, row * maskStride + maskOffset);
            }
        }
    }
    
    /// <summary>
    /// Writes into a flat PdfByteRenderingSurface at three bytes per pixel through TestSolution,
    /// staging input at four bytes per pixel. The 65536-byte scratch buffer holds 16384 pixels.
    /// </summary>
    internal class OptionsProvider : MivaFen.Render.Xamarin.Android.TreeNodeEditor {
        
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface userDataList;
        
        private byte[] currentNode;
        
        private const int addressCache = 16384;
        
        internal OptionsProvider(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface userDataList) {
            this.userDataList = userDataList;
            currentNode = new byte[65536];
        }
        
        internal override void DeleteAction(MivaFen.Render.Xamarin.Android.PathLayout userDataList) {
            int row = userDataList.GenerateForm;
            for (int spanCount = userDataList.OrderQueue(), index = 1; index <= spanCount; index++) {
                MivaFen.Render.Xamarin.Android.XmlFileSet span = userDataList.messageMap[index];
                // Example: with width 100, Y1 = 0, X1 = 0, row 2 and x 5, the offset is (2 * 100 +
                // 5) * 3 = 615.
                uriToken.TestSolution(this.userDataList.Bitmap, ((row - this.userDataList.Bounds.Y1) * this.userDataList.currentWindow + (span.userDataList - this.userDataList.Bounds.X1)) * 3, span.currentNode, userDataList.nextOutput, userDataList.parentFont, span.addressCache);
            }
        }
        
        internal override void InsertResource(int userDataList, int currentNode, int addressCache, int[] captionEnabled, int previousWrapper, byte[] uriToken, int currentWindow) {
            for (int index = 0; index < addressCache; index++) {
                this.currentNode[4 * index + 3] = (byte)(captionEnabled[previousWrapper + index] >> 24 & 255);
                this.currentNode[4 * index] = (byte)(captionEnabled[previousWrapper + index] >> 16 & 255);
                this.currentNode[4 * index + 1] = (byte)(captionEnabled[previousWrapper + index] >> 8 & 255);
                this.currentNode[4 * index + 2] = (byte)(captionEnabled[previousWrapper + index] & 255);
            }
            this.uriToken.TestSolution(this.userDataList.Bitmap, ((currentNode - this.userDataList.Bounds.Y1) * this.userDataList.currentWindow + (userDataList - this.userDataList.Bounds.X1)) * 3, addressCache, this.currentNode, previousWrapper * 4, uriToken, currentWindow);
        }
        
        internal override void QuotePath(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface userDataList, int currentNode, int addressCache, int captionEnabled, int previousWrapper, int uriToken, int currentWindow, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesDisposed, int wrapperInitialized) {
            byte[] sourcePixels = (userDataList as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int maskOffset = currentNode;
            int maskStride = userDataList.currentWindow;
            byte[] maskPixels;
            if (valuesDisposed == null) {
                maskOffset = 0;
                maskStride = 0;
                maskPixels = new byte[userDataList.currentWindow];
                for (int index = 0; index < userDataList.currentWindow; index++) {
                    maskPixels[index] = 255;
                }
            } else {
                maskPixels = (valuesDisposed as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }
            for (int row = 0; row < previousWrapper; row++) {
                // The source is read at four bytes per pixel on the same flat layout, while the
                // target is scaled by 3.
                this.uriToken.TestSolution(this.userDataList.Bitmap, ((row + currentWindow - this.userDataList.Bounds.Y1) * this.userDataList.currentWindow + (uriToken - this.userDataList.Bounds.X1)) * 3, captionEnabled, sourcePixels, ((row + addressCache - userDataList.Bounds.Y1) * userDataList.currentWindow + currentNode) * 4, maskPixels, row * maskStride + maskOffset);
            }
        }
    }
    
    /// <summary>
    /// Pool of TemplateService nodes chained through their uriToken field. A sentinel head never
    /// gets handed out. A cursor walks forward on each CleanDisk call, and TestSolution rewinds it,
    /// so later calls reuse the same node objects in the same order.
    /// </summary>
    internal class PackageContext {
        
        /// <summary>
        /// Sentinel head of the chain; CleanDisk never changes its fields.
        /// </summary>
        private MivaFen.Render.Xamarin.Android.TemplateService userDataList;
        
        /// <summary>
        /// Cursor: the last node handed out, or the head after a rewind.
        /// </summary>
        private MivaFen.Render.Xamarin.Android.TemplateService currentNode;
        
        internal PackageContext() {
            UpdateMenuItem();
        }
        
        /// <summary>
        /// Returns the node after the cursor and advances the cursor to it. A missing next node is
        /// allocated and linked; an existing one is overwritten with the four values, and its
        /// previousWrapper and currentWindow links are cleared. Example: three calls build
        /// head→A→B→C; after TestSolution the next two calls return A and B reset, so references
        /// kept from before the rewind now see new values.
        /// </summary>
        internal MivaFen.Render.Xamarin.Android.TemplateService CleanDisk(int userDataList, int currentNode, int addressCache, int captionEnabled) {
            MivaFen.Render.Xamarin.Android.TemplateService node = this.currentNode.uriToken;
            if (node == null) {
                node = new MivaFen.Render.Xamarin.Android.TemplateService(userDataList, currentNode, addressCache, captionEnabled);
                this.currentNode.uriToken = node;
            } else {
                node.userDataList = userDataList;
                node.currentNode = currentNode;
                node.addressCache = addressCache;
                node.captionEnabled = captionEnabled;
                node.previousWrapper = null;
                node.currentWindow = null;
            }
            this.currentNode = this.currentNode.uriToken;
            return node;
        }
        
        /// <summary>
        /// Rewinds without freeing anything, keeping the allocated chain for reuse.
        /// </summary>
        internal void TestSolution() {
            currentNode = userDataList;
        }
        
        /// <summary>
        /// Drops the whole chain by starting a fresh sentinel, so later calls allocate new nodes.
        /// </summary>
        internal void UpdateMenuItem() {
            userDataList = currentNode = new MivaFen.Render.Xamarin.Android.TemplateService(32767, 32767, 0, 0);
        }
    }
    
    /// <summary>
    /// Turns a GraphicPath into a list of flagged points and hands them back through a read cursor.
    /// </summary>
    internal class ComponentDesigner : MivaFen.Render.Xamarin.Android.SolutionOptions {
        
        /// <summary>
        /// Factory whose CleanDisk builds each stored FunctionFactory point from x, y and a flags
        /// int.
        /// </summary>
        private MivaFen.Render.Xamarin.Android.TreeNodeService currentWindow;
        
        /// <summary>
        /// Value passed to every ControlStack built for a curve; JoinStore replaces it.
        /// </summary>
        private double valuesDisposed;
        
        /// <summary>
        /// Stored points in order. Each point's userDataList is its flags, and currentNode and
        /// addressCache are its x and y.
        /// </summary>
        internal System.Collections.Generic.List<MivaFen.Render.Xamarin.Android.FunctionFactory> wrapperInitialized;
        
        /// <summary>
        /// Read cursor for the QuoteDisk override; only CopyResource sets it and only that override
        /// advances it.
        /// </summary>
        private int parentFont;
        
        internal ComponentDesigner(double userDataList, MivaFen.Render.Xamarin.Android.TreeNodeService currentNode) {
            wrapperInitialized = new System.Collections.Generic.List<MivaFen.Render.Xamarin.Android.FunctionFactory>();
            valuesDisposed = userDataList;
            currentWindow = currentNode;
        }
        
        /// <summary>
        /// Copies the x and y of the point at the given index into the refs and returns its flags.
        /// </summary>
        private int QuoteDisk(int userDataList, ref double currentNode, ref double addressCache) {
            currentNode = wrapperInitialized[userDataList].currentNode;
            addressCache = wrapperInitialized[userDataList].addressCache;
            return wrapperInitialized[userDataList].userDataList;
        }
        
        private int CopyAction(int userDataList) {
            return wrapperInitialized[userDataList].userDataList;
        }
        
        /// <summary>
        /// Keeps only bit 128 of a point's flags. Example: flags 129 give 128 and flags 2 give 0.
        /// </summary>
        private int ReduceActivity(int userDataList) {
            return wrapperInitialized[userDataList].userDataList & 128;
        }
        
        /// <summary>
        /// Clears the points and sets the curve value but leaves the read cursor alone, so reading
        /// from the start needs CopyResource(0).
        /// </summary>
        internal void JoinStore(double userDataList) {
            wrapperInitialized.Clear();
            valuesDisposed = userDataList;
        }
        
        /// <summary>
        /// Returns the next point's flags and advances the cursor, or returns 0 without touching
        /// the refs once the cursor reaches Count.
        /// </summary>
        internal override int QuoteDisk(ref double userDataList, ref double currentNode) {
            if (parentFont >= wrapperInitialized.Count) {
                return 0;
            }
            return QuoteDisk(parentFont++, ref userDataList, ref currentNode);
        }
        
        /// <summary>
        /// Reads the second-to-last point; with fewer than two points it returns 0 and leaves the
        /// refs as they were.
        /// </summary>
        internal int ToggleDialog(ref double userDataList, ref double currentNode) {
            if (wrapperInitialized.Count > 1) {
                return QuoteDisk(wrapperInitialized.Count - 2, ref userDataList, ref currentNode);
            }
            return 0;
        }
        
        /// <summary>
        /// Reads the last point; on an empty list it returns 0 and leaves the refs as they were.
        /// </summary>
        internal int GenerateForm(ref double userDataList, ref double currentNode) {
            if (wrapperInitialized.Count > 0) {
                return QuoteDisk(wrapperInitialized.Count - 1, ref userDataList, ref currentNode);
            }
            return 0;
        }
        
        internal void OrderQueue(double userDataList, double currentNode, int addressCache) {
            wrapperInitialized.Add(currentWindow.CleanDisk(userDataList, currentNode, addressCache));
        }
        
        /// <summary>
        /// Stores a point with flags 1, which the path walkers use for operator 0.
        /// </summary>
        internal void ReplaceClient(double userDataList, double currentNode) {
            OrderQueue(userDataList, currentNode, 1);
        }
        
        /// <summary>
        /// Stores a point with flags 2, which the path walkers use for operator 1.
        /// </summary>
        internal void UnregisterPlugin(double userDataList, double currentNode) {
            OrderQueue(userDataList, currentNode, 2);
        }
        
        internal override void CopyResource(int userDataList) {
            parentFont = userDataList;
        }
        
        /// <summary>
        /// Drains a ControlStack after calling its QuotePath first. Each CopyResource call yields a
        /// command plus the point and extra flags, until AssemblyInvoker.JoinStore accepts the
        /// command as the end. currentNode plays no part in the loop.
        /// </summary>
        private void ChangePlugin(MivaFen.Render.Xamarin.Android.ControlStack userDataList, int currentNode = 0, bool addressCache = true) {
            double x = 0d;
            double y = 0d;
            int command;
            int extraFlags = 0;
            userDataList.QuotePath();
            while (!MivaFen.Render.Xamarin.Android.AssemblyInvoker.JoinStore(command = userDataList.CopyResource(ref x, ref y, ref extraFlags))) {
                // When AssemblyInvoker.ToggleDialog accepts the command, addressCache is set and
                // points already exist, the command becomes 2 | extraFlags, so the curve's point
                // is stored with the same code as UnregisterPlugin. The non-short-circuit &
                // evaluates both sides.
                if (MivaFen.Render.Xamarin.Android.AssemblyInvoker.ToggleDialog(command) & addressCache) {
                    if (wrapperInitialized.Count > 0) {
                        command = 2 | extraFlags;
                    }
                }
                OrderQueue(x, y, command | extraFlags);
            }
        }
        
        /// <summary>
        /// Looks at the last point's flags, and only when AssemblyInvoker.CopyAction accepts them
        /// does it append a point at (0, 0) with flags 79. An empty list adds nothing.
        /// </summary>
        internal void AllocateNetwork() {
            if (wrapperInitialized.Count > 0) {
                if (MivaFen.Render.Xamarin.Android.AssemblyInvoker.CopyAction(CopyAction(wrapperInitialized.Count - 1))) {
                    OrderQueue(0d, 0d, 79);
                }
            }
        }
        
        /// <summary>
        /// Walks the operators from OperatorsStart for OperatorsCount entries, consuming Points
        /// from PointsStart, and maps every point through the matrix before storing it. x and y
        /// track the transformed current point that each curve starts from. Operator codes other
        /// than 0 to 5 consume no points.
        /// </summary>
        internal void DeployDevice(MivaFen.Rendering.Core.GraphicPath userDataList, MivaFen.Graphics.PdfMatrix currentNode, bool addressCache, MivaFen.Render.Xamarin.Android.BookmarkStack captionEnabled) {
            double x = 0d;
            double y = 0d;
            double control1X, control1Y, control2X, control2Y, endX, endY;
            int pointIndex = userDataList.PointsStart;
            int operatorIndex = userDataList.OperatorsStart;
            while (operatorIndex < userDataList.OperatorsStart + userDataList.OperatorsCount) {
                switch (userDataList.Operators[operatorIndex]) {
                case 0:
                    x = userDataList.Points[pointIndex++];
                    y = userDataList.Points[pointIndex++];
                    currentNode.TransformPoint(ref x, ref y);
                    ReplaceClient(x, y);
                    break;
                case 1:
                    x = userDataList.Points[pointIndex++];
                    y = userDataList.Points[pointIndex++];
                    currentNode.TransformPoint(ref x, ref y);
                    UnregisterPlugin(x, y);
                    break;
                // A full cubic curve reads six doubles: two controls and the end point.
                case 2:
                    control1X = userDataList.Points[pointIndex++];
                    control1Y = userDataList.Points[pointIndex++];
                    control2X = userDataList.Points[pointIndex++];
                    control2Y = userDataList.Points[pointIndex++];
                    endX = userDataList.Points[pointIndex++];
                    endY = userDataList.Points[pointIndex++];
                    currentNode.TransformPoint(ref control1X, ref control1Y);
                    currentNode.TransformPoint(ref control2X, ref control2Y);
                    currentNode.TransformPoint(ref endX, ref endY);
                    MivaFen.Render.Xamarin.Android.ControlStack curve = new MivaFen.Render.Xamarin.Android.ControlStack(x, y, control1X, control1Y, control2X, control2Y, endX, endY, valuesDisposed, captionEnabled);
                    ChangePlugin(curve, 0, true);
                    x = endX;
                    y = endY;
                    break;
                // Reads four doubles, and the first control repeats the current point. Example: at
                // current (10, 10) with points 20, 0, 30, 10, the curve is built as
                // (10,10)(10,10)(20,0)(30,10).
                case 3:
                    control2X = userDataList.Points[pointIndex++];
                    control2Y = userDataList.Points[pointIndex++];
                    endX = userDataList.Points[pointIndex++];
                    endY = userDataList.Points[pointIndex++];
                    currentNode.TransformPoint(ref control2X, ref control2Y);
                    currentNode.TransformPoint(ref endX, ref endY);
                    MivaFen.Render.Xamarin.Android.ControlStack curveFromStart = new MivaFen.Render.Xamarin.Android.ControlStack(x, y, x, y, control2X, control2Y, endX, endY, valuesDisposed, captionEnabled);
                    ChangePlugin(curveFromStart, 0, true);
                    x = endX;
                    y = endY;
                    break;
                // Reads four doubles, and the second control repeats the end point.
                case 4:
                    control1X = userDataList.Points[pointIndex++];
                    control1Y = userDataList.Points[pointIndex++];
                    endX = userDataList.Points[pointIndex++];
                    endY = userDataList.Points[pointIndex++];
                    currentNode.TransformPoint(ref control1X, ref control1Y);
                    currentNode.TransformPoint(ref endX, ref endY);
                    MivaFen.Render.Xamarin.Android.ControlStack curveToEnd = new MivaFen.Render.Xamarin.Android.ControlStack(x, y, control1X, control1Y, endX, endY, endX, endY, valuesDisposed, captionEnabled);
                    ChangePlugin(curveToEnd, 0, true);
                    x = endX;
                    y = endY;
                    break;
                // Operator 5 consumes no points and leaves the current point unchanged.
                case 5:
                    AllocateNetwork();
                    break;
                }
                operatorIndex++;
            }
            // When the flag is set, AllocateNetwork runs once more after the last operator.
            if (addressCache) {
                AllocateNetwork();
            }
        }
        
        /// <summary>
        /// Same walk as DeployDevice, with no matrix, so points are stored exactly as they appear
        /// in the path. currentNode decides the final AllocateNetwork call.
        /// </summary>
        internal void EditProcess(MivaFen.Rendering.Core.GraphicPath userDataList, bool currentNode, MivaFen.Render.Xamarin.Android.BookmarkStack addressCache) {
            double x = 0d;
            double y = 0d;
            double control1X, control1Y, control2X, control2Y, endX, endY;
            int pointIndex = userDataList.PointsStart;
            int operatorIndex = userDataList.OperatorsStart;
            while (operatorIndex < userDataList.OperatorsStart + userDataList.OperatorsCount) {
                switch (userDataList.Operators[operatorIndex]) {
                case 0:
                    x = userDataList.Points[pointIndex++];
                    y = userDataList.Points[pointIndex++];
                    ReplaceClient(x, y);
                    break;
                case 1:
                    x = userDataList.Points[pointIndex++];
                    y = userDataList.Points[pointIndex++];
                    UnregisterPlugin(x, y);
                    break;
                case 2:
                    control1X = userDataList.Points[pointIndex++];
                    control1Y = userDataList.Points[pointIndex++];
                    control2X = userDataList.Points[pointIndex++];
                    control2Y = userDataList.Points[pointIndex++];
                    endX = userDataList.Points[pointIndex++];
                    endY = userDataList.Points[pointIndex++];
                    MivaFen.Render.Xamarin.Android.ControlStack curve = new MivaFen.Render.Xamarin.Android.ControlStack(x, y, control1X, control1Y, control2X, control2Y, endX, endY, valuesDisposed, addressCache);
                    ChangePlugin(curve, 0, true);
                    x = endX;
                    y = endY;
                    break;
                case 3:
                    control2X = userDataList.Points[pointIndex++];
                    control2Y = userDataList.Points[pointIndex++];
                    endX = userDataList.Points[pointIndex++];
                    endY = userDataList.Points[pointIndex++];
                    MivaFen.Render.Xamarin.Android.ControlStack curveFromStart = new MivaFen.Render.Xamarin.Android.ControlStack(x, y, x, y, control2X, control2Y, endX, endY, valuesDisposed, addressCache);
                    ChangePlugin(curveFromStart, 0, true);
                    x = endX;
                    y = endY;
                    break;
                case 4:
                    control1X = userDataList.Points[pointIndex++];
                    control1Y = userDataList.Points[pointIndex++];
                    endX = userDataList.Points[pointIndex++];
                    endY = userDataList.Points[pointIndex++];
                    MivaFen.Render.Xamarin.Android.ControlStack curveToEnd = new MivaFen.Render.Xamarin.Android.ControlStack(x, y, control1X, control1Y, endX, endY, endX, endY, valuesDisposed, addressCache);
                    ChangePlugin(curveToEnd, 0, true);
                    x = endX;
                    y = endY;
                    break;
                case 5:
                    AllocateNetwork();
                    break;
                }
                operatorIndex++;
            }
            if (currentNode) {
                AllocateNetwork();
            }
        }
    }
}
