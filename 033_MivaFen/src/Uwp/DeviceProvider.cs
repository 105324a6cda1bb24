/*
 * Holds eight integer layout values fixed at construction. Read-only properties expose them, plus
 * values derived from width, height and the section sizes; nothing changes after the constructor
 * runs.
 */
namespace MivaFen.Uwp
{
    internal class DeviceProvider
    {
        private int width, height, sectionHeight, sectionWidth, dataSize, dataBlock, errorBlock, blockCount;

        internal DeviceProvider(int width, int height, int sectionHeight, int sectionWidth, int dataSize, int dataBlock, int errorBlock, int blockCount)
        {
            this.width = width;
            this.height = height;
            this.sectionHeight = sectionHeight;
            this.sectionWidth = sectionWidth;
            this.dataSize = dataSize;
            this.dataBlock = dataBlock;
            this.errorBlock = errorBlock;
            this.blockCount = blockCount;
        }


        internal int ToggleControl
        {
            get
            {
                return width;
            }
        }


        internal int PrintProject
        {
            get
            {
                return height;
            }
        }


        /// <summary>
        /// Integer division truncates: width 105 with sectionWidth 10 gives (105 - 20) / 10 = 8. A
        /// sectionWidth of 0 throws DivideByZeroException.
        /// </summary>
        internal int SelectImage
        {
            get
            {
                return (width - 2 * sectionWidth) / sectionWidth;
            }
        }


        /// <summary>
        /// Same rule on the vertical axis: height minus two sectionHeights, divided by
        /// sectionHeight, truncated.
        /// </summary>
        internal int EnableConfig
        {
            get
            {
                return (height - 2 * sectionHeight) / sectionHeight;
            }
        }


        internal int UnregisterMenu
        {
            get
            {
                return sectionHeight;
            }
        }


        internal int AttachDeployment
        {
            get
            {
                return sectionWidth;
            }
        }


        /// <summary>
        /// SelectImage times sectionWidth, so the remainder is dropped: width 105 and sectionWidth
        /// 10 give 80, not 85.
        /// </summary>
        internal int SelectBitmap
        {
            get
            {
                return SelectImage * sectionWidth;
            }
        }


        /// <summary>
        /// Vertical counterpart of SelectBitmap, built from EnableConfig and sectionHeight, with
        /// the same truncation.
        /// </summary>
        internal int SplitTemplate
        {
            get
            {
                return EnableConfig * sectionHeight;
            }
        }


        /// <summary>
        /// This and the three properties below return dataSize, dataBlock, errorBlock and
        /// blockCount as given to the constructor.
        /// </summary>
        internal int LoadDeployment
        {
            get
            {
                return dataSize;
            }
        }


        internal int SelectConfig
        {
            get
            {
                return dataBlock;
            }
        }


        internal int AddEditor
        {
            get
            {
                return errorBlock;
            }
        }


        internal int OrderToolbox
        {
            get
            {
                return blockCount;
            }
        }
    }
}
