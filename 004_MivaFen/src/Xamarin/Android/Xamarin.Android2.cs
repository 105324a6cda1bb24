using MivaFen.Graphics;
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Holds the dimensions of a barcode.
    ///
    /// </summary>
    internal class DockingPaneQueue
    {
        /// <summary>
        /// All figures are integer units; the derived properties below use integer division, so
        /// remainders are dropped.
        /// </summary>
        private int normalWidth;
        private int normalHeight;
        private int xDimension;
        private int yDimension;
        private int startSpace;
        private int endSpace;
        private int labelDistance;
        private int cellWidth;

        /// <summary>
        /// Initializes a new instance of the DockingPaneQueue class with the specified dimensions.
        ///
        /// </summary>
        /// <param name="normalWidth">Normal width.</param><param name="normalHeight">Normal height.</param><param name="xDimension">X-dimension.</param><param name="yDimension">Y-dimension.</param><param name="startSpace">Start character space.</param><param name="endSpace">End character space.</param><param name="labelDistance">Label text distance.</param><param name="cellWidth">Cell width.</param>
        internal DockingPaneQueue(int normalWidth, int normalHeight, int xDimension, int yDimension, int startSpace, int endSpace, int labelDistance, int cellWidth)
        {
            this.normalWidth = normalWidth;
            this.normalHeight = normalHeight;
            this.xDimension = xDimension;
            this.yDimension = yDimension;
            this.startSpace = startSpace;
            this.endSpace = endSpace;
            this.labelDistance = labelDistance;
            this.cellWidth = cellWidth;
        }

        /// <summary>
        /// Gets the normal width of this barcode.
        ///
        /// </summary>
        internal int FindCommand
        {
            get
            {
                return this.normalWidth;
            }
        }

        /// <summary>
        /// Gets the normal height of this barcode.
        ///
        /// </summary>
        internal int PrintImage
        {
            get
            {
                return this.normalHeight;
            }
        }

        /// <summary>
        /// Gets the normal width less two Y-dimensions, counted in Y-dimensions.
        ///
        /// </summary>
        internal int TestAction
        {
            get
            {
                // Integer division truncates: width 100 with Y-dimension 3 gives (100 - 6) / 3 =
                // 31. A Y-dimension of zero throws DivideByZeroException.
                return (this.normalWidth - 2 * this.yDimension) / this.yDimension;
            }
        }

        /// <summary>
        /// Gets the normal height less two X-dimensions, counted in X-dimensions.
        ///
        /// </summary>
        internal int FindDisk
        {
            get
            {
                // Uses the X-dimension against height; with height 50 and X-dimension 4 this gives
                // (50 - 8) / 4 = 10. Zero X-dimension throws.
                return (this.normalHeight - 2 * this.xDimension) / this.xDimension;
            }
        }

        /// <summary>
        /// Gets the X-dimension of this barcode.
        ///
        /// </summary>
        internal int OpenPackage
        {
            get
            {
                return this.xDimension;
            }
        }

        /// <summary>
        /// Gets the Y-dimension of this barcode.
        ///
        /// </summary>
        internal int RebuildIcon
        {
            get
            {
                return this.yDimension;
            }
        }

        /// <summary>
        /// Gets TestAction multiplied by the Y-dimension.
        ///
        /// </summary>
        internal int DisconnectCommand
        {
            get
            {
                // Rounds the inner width down to a whole number of Y-dimensions: continuing the
                // example, 31 * 3 = 93, not 94.
                return this.TestAction * this.yDimension;
            }
        }

        /// <summary>
        /// Gets FindDisk multiplied by the X-dimension.
        ///
        /// </summary>
        internal int RemoveServer
        {
            get
            {
                // Likewise 10 * 4 = 40, the inner height snapped to whole X-dimensions.
                return this.FindDisk * this.xDimension;
            }
        }

        /// <summary>
        /// Gets the start character space value.
        ///
        /// </summary>
        internal int CloneDomain
        {
            get
            {
                return this.startSpace;
            }
        }

        /// <summary>
        /// Gets the end character space value.
        ///
        /// </summary>
        internal int SplitXmlFile
        {
            get
            {
                return this.endSpace;
            }
        }

        /// <summary>
        /// Gets the label text distance value.
        ///
        /// </summary>
        internal int UncheckPane
        {
            get
            {
                return this.labelDistance;
            }
        }

        /// <summary>
        /// Gets the cell width.
        ///
        /// </summary>
        internal int SortResource
        {
            get
            {
                return this.cellWidth;
            }
        }
    }
}
