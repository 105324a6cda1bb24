/*
 * Holds four doubles in a packed struct and converts them into one 32-bit value, one byte per
 * component.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class AddinStream
    {
        internal WindowOptions lastFont;

        /// <summary>
        /// Sequential layout with Pack = 1 fixes the field order and leaves no padding, giving 32
        /// contiguous bytes when the struct is passed to native code, as MenuItemLayout does.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct WindowOptions
        {
            internal double lastFont;

            internal double lastPath;

            internal double wrapperCount;

            internal double propStoreHeader;
        }

        internal AddinStream(double lastFont, double lastPath, double wrapperCount, double propStoreHeader)
        {
            this.lastFont = new WindowOptions();
            this.lastFont.lastFont = lastFont;
            this.lastFont.lastPath = lastPath;
            this.lastFont.wrapperCount = wrapperCount;
            this.lastFont.propStoreHeader = propStoreHeader;
        }

        /// <summary>
        /// Scales each component by 255 and adds 0.5 so the truncating cast rounds, with the first
        /// field in the top byte: (1.0, 0.5, 0.0, 1.0) gives 255, 128, 0, 255, i.e. 0xFF8000FF.
        /// Only components in 0..1 fit a single byte.
        /// </summary>
        internal UInt32 ConnectActivity()
        {      
            UInt32 rgba = (UInt32)(this.lastFont.lastFont * 255 + 0.5) << 24;
            rgba += (UInt32)(this.lastFont.lastPath * 255 + 0.5) << 16;
            rgba += (UInt32)(this.lastFont.wrapperCount * 255 + 0.5) << 8;
            rgba += (UInt32)(this.lastFont.propStoreHeader * 255 + 0.5);
            return rgba;            
        }
    }
}
