/*
 * Describes one square tile of a page and works out where it sits on that page. The tile is
 * identified by the page's version and two byte indices, which are packed into one integer key.
 * Callers fill in the pixel extent fields, visibleCropbox and bounds before Calculate runs.
 * Calculate then maps the tile's indices to a rectangle in crop-box coordinates for the given
 * rotation and stores it in boundingBox. Other classes use ImageInternalID as the key for both the
 * bitmap cache and the renderer map.
 */
using System;

using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    class ActivatorManager
    {
        /// <summary>
        /// Tile edge length in the same pixel units as bounds[2] and bounds[3]. Calculate scales it
        /// by the crop box size to get crop-box units.
        /// </summary>
        internal const int size = 512;
        internal const int overlap = 16;

        LineInvoker gridLines;

        int densityID;
        int densityWidth;
        int densityHeigth;
        int cLevel;

        /// <summary>
        /// Pixel extent of the tile. width - dx and height - dy give the bitmap size that
        /// DatabaseFactory allocates and PaneEditor renders into.
        /// </summary>
        internal int dx;
        internal int dy;
        internal int width;
        internal int height;

        internal bool isComputed;

        internal PdfStandardRectangle visibleCropbox;
        /// <summary>
        /// Holds x, y, width and height in pixels, and PaneEditor turns them into corner form.
        /// Calculate divides by bounds[2] and bounds[3], so both need to be set and nonzero before
        /// it runs.
        /// </summary>
        internal int[] bounds;

        internal int netCount;
        internal PdfStandardRectangle boundingBox;

        internal ActivatorManager(LineInvoker gridLines, byte densityWidth, byte densityHeight)
        {
            this.gridLines = gridLines;
            densityID = gridLines.page.version;
            this.densityWidth = densityWidth;
            this.densityHeigth = densityHeight;
            // The version goes in bits 16 and up, densityWidth in bits 8-15 and densityHeight in
            // bits 0-7. For example, version 3 with indices 2 and 5 gives 196608 + 512 + 5 =
            // 197125. Both indices are bytes, so they cannot spill into each other's field.
            cLevel = (densityID << 16) + (densityWidth << 8) + densityHeight;
        }

        internal LineInvoker ImageInvoker
        {
            get
            {
                return gridLines; 
            }

            set
            {
                gridLines = value;
            }
        }

        /// <summary>
        /// Key under which MenuItemQueue caches this tile's bitmap and DatabaseFactory tracks its
        /// renderer.
        /// </summary>
        internal int ImageInternalID
        {
            get 
            {
                return cLevel; 
            }
        }

        internal int ImageVersionID
        {
            get
            {
                return densityID;    
            }
        }

        internal int ImageWidth
        {
            get
            {
                return densityWidth;
            }
        }

        internal int ImageHeight
        {
            get
            {
                return densityHeigth;
            }
        }

        /// <summary>
        /// Each rotation starts from a different corner of the visible crop box and steps one tile
        /// size per index. It clamps the far edge to the crop box so the last tile in a row or
        /// column is cut short. Example at 0 degrees: crop box from 0 to 612 wide, bounds[2] = 1224
        /// and densityHeigth = 1 give llx = 512 / 1224 * 612 = 256 and urx = 512.
        /// </summary>
        internal void Calculate(int rotateAngle)
        {
            double llx = visibleCropbox.LLX;
            double lly = visibleCropbox.LLY;
            double urx = visibleCropbox.URX;
            double ury = visibleCropbox.URY;
        	

            switch (rotateAngle)
            {
                case 0:
                case 360:
                {
                    // At 0 degrees densityHeigth steps right from LLX using the pixel width
                    // bounds[2]. densityWidth steps down from URY using the pixel height
                    // bounds[3].
                    llx = visibleCropbox.LLX + (densityHeigth * size) / (double) bounds[2] * visibleCropbox.Width;
                    urx = llx + (size / (double) bounds[2] * visibleCropbox.Width);

                    if (urx > visibleCropbox.URX)
                    {
                        urx = visibleCropbox.URX;
                    }

                    ury = visibleCropbox.URY - (densityWidth * size) / (double) bounds[3] * visibleCropbox.Height;
                    lly = ury - (size / (double) bounds[3] * visibleCropbox.Height);

                    if (lly < visibleCropbox.LLY)
                    {
                        lly = visibleCropbox.LLY;
                    }
                    break;
                }

                case -270:
                case 90:
                {
                    // At 90 degrees the pixel axes swap. densityWidth steps right along x using
                    // bounds[3], and densityHeigth steps up from LLY using bounds[2].
                    llx = visibleCropbox.LLX + (densityWidth * size) / (double) bounds[3] * visibleCropbox.Width;
                    urx = llx + (size / (double) bounds[3] * visibleCropbox.Width);

                    if (urx > visibleCropbox.URX)
                    {
                        urx = visibleCropbox.URX;
                    }

                    lly = visibleCropbox.LLY + (densityHeigth * size) / (double) bounds[2] * visibleCropbox.Height;
                    ury = lly + (size / (double) bounds[2] * visibleCropbox.Height);

                    if (ury > visibleCropbox.URY)
                    {
                        ury = visibleCropbox.URY;
                    }
                    break;
                }

                case -180:
                case 180:
                {
                    // At 180 degrees steps run leftward from URX and upward from LLY, so the
                    // clamps sit on LLX and URY.
                    urx = visibleCropbox.URX - (densityHeigth * size) / (double) bounds[2] * visibleCropbox.Width;
                    llx = urx - (size / (double) bounds[2] * visibleCropbox.Width);

                    if (llx < visibleCropbox.LLX)
                    {
                        llx = visibleCropbox.LLX;
                    }

                    lly = visibleCropbox.LLY + (densityWidth * size) / (double) bounds[3] * visibleCropbox.Height;
                    ury = lly + (size / (double) bounds[3] * visibleCropbox.Height);

                    if (ury > visibleCropbox.URY)
                    {
                        ury = visibleCropbox.URY;
                    }
                    break;
                }

                case -90:
                case 270:
                {
                    // At 270 degrees steps run downward from URY using bounds[2] and leftward from
                    // URX using bounds[3].
                    ury = visibleCropbox.URY - (densityHeigth * size) / (double) bounds[2] * visibleCropbox.Height;
                    lly = ury - (size / (double) bounds[2] * visibleCropbox.Height);

                    if (lly < visibleCropbox.LLY)
                    {
                        lly = visibleCropbox.LLY;
                    }

                    urx = visibleCropbox.URX - (densityWidth * size) / (double) bounds[3] * visibleCropbox.Width;
                    llx = urx - (size / (double) bounds[3] * visibleCropbox.Width);

                    if (llx < visibleCropbox.LLX)
                    {
                        llx = visibleCropbox.LLX;
                    }
                    break;
                }
            }

            // An angle not listed in the switch leaves every coordinate untouched, so boundingBox
            // becomes the whole visible crop box.
            boundingBox = new PdfStandardRectangle(llx, lly, urx, ury);
        }

        /// <summary>
        /// Reads its format pattern from the embedded string table at that offset and fills it with
        /// the version and both indices.
        /// </summary>
        public override string ToString()
        {
            return String.Format(ContextSet.AsGridLength(0x114), densityID, densityWidth, densityHeigth);
        }
    }
}
