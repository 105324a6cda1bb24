/*
 * Holds one tile's pixel buffer and turns it into a WPF bitmap the first time the bitmap is asked
 * for. The renderer fills the buffer supplied through UpdateCondition, with one Bgra32 int per
 * pixel. ResolveBitmap copies that buffer into a WriteableBitmap, stripping a one-pixel border
 * unless the tile's optionsID flag is set, and then drops the buffer. ViewSolution releases the
 * bitmap and the image and clears the tile's UncheckSelection.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Function;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    #region DeviceConverter

    internal class DeviceConverter
    {
        private WriteableBitmap bitmap;
        private Image image;

        internal WindowQueue addressList;
        private int[] pixels;
        /// <summary>
        /// The zoom the tile was rendered at. RegistryOptions sets it and compares it with the
        /// view's zoom to spot stale tiles.
        /// </summary>
        internal double firstFont;

        internal DeviceConverter(WindowQueue tile)
        {
            this.addressList = tile;
        }

        internal WriteableBitmap ResolveBitmap
        {
            get
            {
                if (this.bitmap == null)
                {
                    int width = addressList.cancelMap - addressList.fontEnabled;
                    int stride = width;
                    int height = (int)(addressList.rootTimer - addressList.childCancel);

                    if (!addressList.optionsID)
                    {
                        // This removes one pixel from each side in each direction, so a 258 by 258
                        // tile becomes a 256 by 256 bitmap.
                        stride -= 2;
                        height -= 2;
                    }

                    int[] pixelsAdjusted = pixels;

                    if (!addressList.optionsID)
                    {
                        // Adjust pixels to remove the rendering border.
                        pixelsAdjusted = new int[stride * height];

                        for (int y = 0; y < height; y++)
                            Buffer.BlockCopy(pixels, (((y + 1) * width) + 1) * 4, pixelsAdjusted, (y * stride) * 4, stride * 4);
                    }

                    this.bitmap = new WriteableBitmap(stride, height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null);
                    this.bitmap.WritePixels(new System.Windows.Int32Rect(0, 0, stride, height), pixelsAdjusted, stride * 4, 0);
                    // The buffer is released once it has been copied, so the bitmap is built only
                    // once and UpdateCondition returns null afterwards.
                    pixels = null;
                }

                return this.bitmap;
            }
        }

        internal Image SaveQueue
        {
            get { return image; }
            set { image = value; }
        }

        internal void FreeBitmap(object[] args)
        {
        }

        internal void ViewSolution()
        {
            if (bitmap != null)
            {
                bitmap = null;
            }

            if (image != null)
            {
                image.Source = null;
                image = null;
                addressList.UncheckSelection = null;
            }
        }

        internal int[] UpdateCondition
        {
            get { return pixels; }
            set { pixels = value; }
        }
    }
    #endregion DeviceConverter
}
