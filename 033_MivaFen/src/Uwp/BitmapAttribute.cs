namespace MivaFen.Uwp {
    /// <summary>
    /// Class to store basic bmp properties
    /// </summary>
    internal class BitmapAttribute {

        private int parentLine;
        private int childLock;
        private int currentUrl;
        private int filterSet;
        private int nextName;
        private int nextReason;
        private int optionsCache;
        private int managerCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapAttribute"/> class.
        /// </summary>
        /// <param name="parentLine">Width.</param>
        /// <param name="childLock">Height.</param>
        /// <param name="currentUrl">Bits per pixel.</param>
        /// <param name="filterSet">Number of distinct colors in a palete.</param>
        /// <param name="nextName">Number of important colors in a palete.</param>
        /// <param name="nextReason">Indicator that the bitmap orientation.</param>
        /// <param name="optionsCache">Little endian - false or Bigendian - true indicator.</param>
        /// <param name="managerCollection">Indicates are colors listed as blue-green-red (BGRA)-0 or red-green-blue (RGBA)-1.</param>
        internal BitmapAttribute(int parentLine, int childLock, int currentUrl, int filterSet, int nextName, int nextReason, int optionsCache, int managerCollection) {
            this.parentLine = parentLine;
            this.childLock = childLock;
            this.currentUrl = currentUrl;
            this.filterSet = filterSet;
            this.nextName = nextName;
            this.nextReason = nextReason;
            this.optionsCache = optionsCache;
            this.managerCollection = managerCollection;
        }

        /// <summary>
        /// Gets image width in pixels.
        /// </summary>
        internal int DetachActivator {
            get { return this.parentLine; }
        }

        /// <summary>
        /// Gets image height in pixels.
        /// </summary>
        internal int IncreaseStub {
            get { return this.childLock; }
        }

        internal int AddContext {
            // Width less twice the palette count, divided by the palette count, using integer
            // division.
            get { return (this.parentLine - 2 * this.filterSet) / this.filterSet; }
        }

        internal int OpenDrive {
            // Height less twice the bits-per-pixel value, divided by it. For example, height 20
            // with value 4 gives 3.
            get { return (this.childLock - 2 * this.currentUrl) / this.currentUrl; }
        }

        /// <summary>
        /// Bits per pixel.
        /// </summary>
        internal int BuildTemplate {
            get { return this.currentUrl; }
        }

        /// <summary>
        /// Gets a count of different colors in color palete.
        /// </summary>
        internal int TestProcess {
            get { return this.filterSet; }
        }

        internal int BatchBuildBitmap {
            // Rounds the width less the margins down to a multiple of the palette count. For
            // example, width 22 with count 4 gives 12.
            get { return this.AddContext * this.filterSet; }
        }

        internal int SortConfig {
            // Rounds the height less the margins down to a multiple of the bits-per-pixel value.
            get { return this.OpenDrive * this.currentUrl; }
        }

        /// <summary>
        /// Gets a value indicating number of important colors. 0 value means that all colors are important. 
        /// </summary>
        internal int SplitCondition {
            get { return this.nextName; }
        }

        /// <summary>
        /// Gets a value indicating if the images are stored in buttom down or top down.
        /// </summary>
        internal int RebuildSymbol {
            get { return this.nextReason; }
        }

        /// <summary>
        /// Gets little endian - false or bigendian - true flag.
        /// </summary>
        internal int FreeReference {
            get { return this.optionsCache; }
        }

        /// <summary>
        /// byte order order for bmp pixels. Blue first - false, red first - true.
        /// </summary>
        internal int CleanXmlFile {
            get { return this.managerCollection; }
        }
    }
}
