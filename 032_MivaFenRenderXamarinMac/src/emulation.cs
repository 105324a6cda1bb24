/*
 * Samples a source image into runs of packed 32-bit ARGB pixels. Each overriding EditIcon hands
 * the run start, offset by half a pixel, and its length to the shared SelectionSettings, then for
 * each output pixel reads a 24.8 source coordinate, fetches source values with rows flipped
 * (height - y - 1), writes one int and steps the SelectionSettings. The subclasses of
 * BookmarkContext choose nearest-neighbour, bilinear or table-weighted area filtering over palette
 * indices or 3- or 4-byte pixels. PageSite step sizes stay zero until GenerateBuilder sets them.
 * EditorQueue, PluginService and OutlineResolver keep a reusable linked list of points.
 */
using System;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
        /// <summary>
        /// Decodes palette indices packed 1, 2, 4 or 8 bits per pixel for the area filter in
        /// DockingPaneAttribute, clamping coordinates to the image.
        /// </summary>
        internal class EmulatorHelper : DockingPaneAttribute
        {
                /// <summary>
                /// Mask for one index, 2^bits - 1: 1, 3, 15 or 255.
                /// </summary>
                private int m_USA;
                /// <summary>
                /// Bytes per row, with a partial last byte counted: a 10-pixel row at 2 bits takes
                /// (10 + 3) / 4 = 3 bytes.
                /// </summary>
                private int m_FR;
                private int m_imgDepth;

                /// <summary>
                /// Pixels per byte, 8 / bits: 8, 4, 2 or 1 for depths 1, 2, 4 and 8.
                /// </summary>
                private int m_Const1;

                // Summary:
                //     Initializes a new instance of the EmulatorHelper class.
                internal EmulatorHelper(PdfVisualImage visualImage, SelectionSettings selectionSettings, PathStream sinkStream, byte[] imgData, byte alpha) : base(visualImage, selectionSettings, sinkStream, imgData, alpha)
                {
                        average = 1;
                        this.m_imgDepth = visualImage.BitsPerComponent;

                        this.m_Const1 = 8 / this.m_imgDepth;
                        switch (this.m_imgDepth)
                        {
                                case 1:
                                        this.m_USA = 1; this.m_FR = (imgW + 7) / 8;
                                        break;
                                case 2:
                                        this.m_USA = 3; this.m_FR = (imgW + 3) / 4;
                                        break;
                                case 4:
                                        this.m_USA = 15; this.m_FR = (imgW + 1) / 2;
                                        break;
                                default:
                                        // At 8 bits each pixel takes one byte, so the stride is
                                        // the width.
                                        this.m_USA = 255; this.m_FR = imgW; break;
                        }
                }

                internal override int AddPackage(int x, int y)
                {
                        // Coordinates outside the image are clamped to the nearest edge, so filter
                        // taps past a border repeat the border pixel.
                        if (x < 0)
                                x = 0;

                        if (x >= imgW)
                                x = imgW - 1;

                        if (y < 0)
                                y = 0;

                        if (y >= imgH)
                                y = imgH - 1;

                        // Byte of row y that holds pixel x.
                        int index = y * this.m_FR + (x / this.m_Const1);

                        int part = x % this.m_Const1;
                        // The leftmost pixel of a byte sits in its high bits: at 2 bits, x = 5 is
                        // part 1 of byte 1 with shift (3 - 1) * 2 = 4, so the index is (b >> 4) &
                        // 3.
                        int shift = ((this.m_Const1 - 1) - part) * this.m_imgDepth;


                        return (imgData[index] >> shift) & this.m_USA;
                }

                /// <summary>
                /// Copies a w-by-h block of clamped indices into buff row-major, buff[j * w + i]
                /// holding pixel (base_x + i, base_y + j); buff must hold at least w * h bytes.
                /// </summary>
                internal override void SplitMemory(int base_x, int base_y, int w, int h, byte[] buff)
                {
                        int x, y;

                        for (int j = 0; j < h; j++)
                        {
                                y = base_y + j;
                                if (y < 0)
                                        y = 0;
                                if (y >= imgH)
                                        y = imgH - 1;

                                for (int i = 0; i < w; i++)
                                {
                                        x = base_x + i;
                                        if (x < 0)
                                                x = 0;
                                        if (x >= imgW)
                                                x = imgW - 1;

                                        int index = y * this.m_FR + (x / this.m_Const1);

                                        int part = x % this.m_Const1;
                                        int shift = ((this.m_Const1 - 1) - part) * this.m_imgDepth;

                                        buff[j * w + i] = (byte)((imgData[index] >> shift) & this.m_USA);
                                }
                        }
                }
        }

        /// <summary>
        /// Adds the state for the table-weighted area filter: a PathStream supplying the weight
        /// table and its extent, and per-axis fixed-point steps derived from the transform's scale.
        /// </summary>
        internal class PageSite : BookmarkContext
        {
                /// <summary>
                /// Source of QuoteBookmark and the EditDomain weight table that the subclasses'
                /// EditIcon reads.
                /// </summary>
                protected PathStream m_transformParams;
                /// <summary>
                /// m_invsRangeX is the scale times 256 and m_rangeX is 256 divided by the scale,
                /// both rounded; the Y pair does the same for the vertical axis.
                /// </summary>
                protected int m_invsRangeX;
                protected int m_rangeX;
                protected int m_invsRangeY;
                protected int m_rangeY;
                /// <summary>
                /// Upper bound for each scale factor and for their product.
                /// </summary>
                private double m_scLimit;
                /// <summary>
                /// Per-axis multipliers applied after the caps; set to 1.0 here and not changed by
                /// this class.
                /// </summary>
                private double m_sX;
                private double m_sY;
                internal PageSite(PdfVisualImage visualImage, SelectionSettings selectionSettings, PathStream sinkStream,
                                byte alpha)
                                : base(visualImage, selectionSettings, alpha)
                {
                        average = 1;
                        this.m_sX = this.m_sY = 1.0;
                        this.m_scLimit = 200.0;
                        this.m_transformParams = sinkStream;
                }

                /// <summary>
                /// Derives the filter footprint from the current transform's XScale and YScale,
                /// keeping each at least 1 so magnification never shrinks the footprint below one
                /// source pixel.
                /// </summary>
                internal override void GenerateBuilder()
                {

                        // Needs cc to be set, since the factors come from its transform.
                        double XScale = cc.RemoveEditor.XScale;
                        double YScale = cc.RemoveEditor.YScale;

                        // When the product of the factors exceeds m_scLimit both are scaled down
                        // before the per-axis clamps.
                        if (XScale * YScale > this.m_scLimit)
                        {
                                XScale = XScale * this.m_scLimit / (XScale * YScale);
                                YScale = YScale * this.m_scLimit / (XScale * YScale);
                        }

                        if (XScale < 1.0)
                                XScale = 1.0;
                        if (YScale < 1.0)
                                YScale = 1.0;

                        if (XScale > this.m_scLimit)
                                XScale = this.m_scLimit;
                        if (YScale > this.m_scLimit)
                                YScale = this.m_scLimit;

                        // The multipliers come after the caps, so they can take a scale past
                        // m_scLimit; the lower bound of 1 is applied again.
                        XScale *= this.m_sX;
                        YScale *= this.m_sY;

                        if (XScale < 1.0)
                                XScale = 1.0;
                        if (YScale < 1.0)
                                YScale = 1.0;

                        // Example: XScale 2 gives m_invsRangeX = 512, two source pixels in 24.8,
                        // and m_rangeX = 128, the table step per source pixel; XScale 4 gives 1024
                        // and 64.
                        m_invsRangeX = (int)(XScale * 256 + 0.5);
                        m_rangeX = (int)((1.0 / XScale) * 256 + 0.5);
                        m_invsRangeY = (int)(YScale * 256 + 0.5);
                        m_rangeY = (int)((1.0 / YScale) * 256 + 0.5);

                }
        }

        /// <summary>
        /// Area-filters palette-indexed images: each output pixel sums the 4-byte palette entries
        /// of the source pixels under its footprint, weighted by products of two weight-table
        /// values. Subclasses override AddPackage to decode indices.
        /// </summary>
        internal class DockingPaneAttribute : PageSite
        {
                protected byte[] imgData;
                protected int imgW;
                protected int imgH;
                /// <summary>
                /// Palette with 4 bytes per entry, indexed by AddPackage results times 4.
                /// </summary>
                protected byte[] m_picture;
                /// <summary>
                /// Right shift that brings a product of two table values back down; the 0x2000
                /// added before it is half of 2^14, so the shift rounds to nearest.
                /// </summary>
                protected int m_const = 14;

                //
                // Summary:
                //     Initializes a new instance of the DockingPaneAttribute class.
                internal DockingPaneAttribute(PdfVisualImage visualImage, SelectionSettings selectionSettings, PathStream sinkStream,
                                byte[] paletteData,
                                byte alpha)
                                : base(visualImage, selectionSettings, sinkStream,
                                alpha)
                {
                        average = 1;

                        this.m_picture = paletteData;

                        imgW = visualImage.Width;
                        imgH = visualImage.Height;

                        // Only the first strip is read, so the whole image is expected in
                        // Strips[0].
                        imgData = ((PdfImageStream)visualImage.ImageStream).Strips[0];
                }

                /// <summary>
                /// Returns 0 here, which selects palette entry 0; subclasses return the real index.
                /// </summary>
                internal virtual int AddPackage(int x, int y)
                {
                        return 0;
                }

                internal virtual void SplitMemory(int base_x, int base_y, int w, int h, byte[] buff)
                {
                }

                /// <summary>
                /// Fills count pixels from pixelIdx on; the do-while writes at least one pixel even
                /// when count is 0.
                /// </summary>
                internal override void EditIcon(int[] pixels, int pixelIdx, int X, int Y, int count)
                {

                        // The half-pixel offsets start the run at the destination pixel's centre;
                        // X and Y are replaced by source coordinates at the first ToggleNode.
                        cc.ReplaceDockingPane(X + this.m_offsetX, Y + this.m_offsetY, count);

                        int[] add = new int[4];

                        int pn = 0;

                        // Footprint extent per axis is flatness times the scale in source pixels;
                        // the weight table is walked while its index stays below flatness << 8.
                        uint flatness = this.m_transformParams.QuoteBookmark;

                        // A row or column of taps ends once its table index reaches flatness *
                        // 256.
                        int ddj = (int)flatness << 8;

                        // Half the footprint width in 24.8: flatness 2 with XScale 2 gives (2 *
                        // 512) >> 1 = 512, two source pixels.
                        int Xi = ((int)flatness * this.m_invsRangeX) >> 1;
                        int Yi = ((int)flatness * this.m_invsRangeY) >> 1;

                        short[] q1 = this.m_transformParams.EditDomain;

                        do
                        {

                                // Overwrites X and Y with the current source coordinate; the
                                // values passed in are not needed after ReplaceDockingPane.
                                cc.ToggleNode(ref X, ref Y);

                                // Moves from the sample point to the footprint's first corner:
                                // forward half a pixel, back half the footprint.
                                X += (this.m_halfStepX - Xi);
                                Y += (this.m_halfStepY - Yi);

                                // Each channel sum starts at 0x2000 before the weighted values are
                                // added and the total divided by norm.
                                add[0] = add[1] = add[2] = add[3] = 0x2000;

                                int bby = Y >> 8;
                                // Table index for the first row, from the fraction of Y: a
                                // fraction of 0 with m_rangeY 128 gives (255 * 128) >> 8 = 127.
                                int Ryy = ((255 - (Y & 255)) * this.m_rangeY) >> 8;

                                int norm = 0;

                                int bbx = X >> 8;

                                // Trace for one row with flatness 2, XScale 2 and a fraction of 0:
                                // Rxx takes 127, 255, 383 and 511, all below ddj = 512, and the
                                // step to 639 ends the row, so four source pixels are read; with
                                // XScale 1 the taps are 255 and 511.
                                int Rxx_origin = ((255 - (X & 255)) * this.m_rangeX) >> 8;
                                int Rxx = Rxx_origin;

                                int y = bby;
                                int jj = bbx;

                                // The first pixel is fetched before the loops and each later fetch
                                // only after the break test, so nothing past the footprint is
                                // read; imgH - y - 1 flips the rows.
                                pn = this.AddPackage(jj, imgH - y - 1);

                                // Here x holds the current source row and x1 the current column.
                                int x = y;
                                int x1 = jj;

                                while (true)
                                {

                                        // Row weight, read once per row and multiplied into each
                                        // column weight.
                                        int Rxy = q1[Ryy];
                                        Rxx = Rxx_origin;
                                        do
                                        {
                                                // Weight of one tap; norm gathers the same weights,
                                                // so dividing by it makes them sum to one.
                                                int R = ((Rxy * q1[Rxx]) + 0x2000) >> this.m_const;

                                                add[0] += this.m_picture[(pn * 4)] * R;
                                                add[1] += this.m_picture[(pn * 4) + 1] * R;
                                                add[2] += this.m_picture[(pn * 4) + 2] * R;
                                                add[3] += this.m_picture[(pn * 4) + 3] * R;

                                                norm += R;

                                                Rxx += this.m_rangeX;
                                                if (Rxx >= ddj)
                                                        break;
                                                x1++;
                                                // Next column in row x.
                                                pn = this.AddPackage(x1, imgH - x - 1);
                                        } while (true);

                                        // Next row of the footprint, until the table index reaches
                                        // ddj.
                                        Ryy += this.m_rangeY;
                                        if (Ryy >= ddj)
                                                break;

                                        // Back to the first column, one row down.
                                        x1 = jj;
                                        pn = this.AddPackage(x1, imgH - (++x) - 1);
                                }

                                // norm is the total weight of all taps in the footprint.
                                add[0] /= norm;
                                add[1] /= norm;
                                add[2] /= norm;
                                add[3] /= norm;

                                // Each channel is clamped to 0..255 before packing, alpha first
                                // because it is scaled next.
                                if (add[0] < 0)
                                        add[0] = 0;
                                if (add[1] < 0)
                                        add[1] = 0;
                                if (add[2] < 0)
                                        add[2] = 0;
                                if (add[3] < 0)
                                        add[3] = 0;
                                if (add[3] > 255)
                                        add[3] = 255;

                                // Alpha 255 with m_colorDepth 128 gives (32640 + 255) >> 8 = 128;
                                // with m_colorDepth 255 any alpha comes back unchanged.
                                add[3] = ((add[3] * this.m_colorDepth + 255) >> 8);

                                if (add[0] > 255)
                                        add[0] = 255;
                                if (add[1] > 255)
                                        add[1] = 255;
                                if (add[2] > 255)
                                        add[2] = 255;

                                // Palette byte 0 goes to bits 16–23, byte 1 to 8–15, byte 2 to 0–7
                                // and alpha to 24–31.
                                pixels[pixelIdx] = (add[3] << 24) | (add[0] << 16) | (add[1] << 8) | (add[2] << 0);

                                pixelIdx++;

                                // Replaces the per-axis MethodManagers before the next ToggleNode
                                // read; DeleteProcess returns the same object, so cc keeps
                                // referring to it.
                                cc = SelectionSettings.DeleteProcess(cc);

                                count--;
                        } while (count > 0);
                }
        }

        /// <summary>
        /// Area-filters images stored 4 bytes per pixel in the first strip, optionally taking alpha
        /// from a soft-mask sampler run over the same span.
        /// </summary>
        internal class ActionQueue : PageSite
        {
                /// <summary>
                /// Sampler whose output supplies alpha; null keeps the image's own alpha.
                /// </summary>
                private BookmarkContext m_smask;
                protected byte[] imgData;
                protected int imgW;
                protected int imgH;
                protected int m_const = 14;

                // Summary:
                //     Initializes a new instance of the ActionQueue class.
                internal ActionQueue(PdfVisualImage visualImage, SelectionSettings selectionSettings, PathStream sinkStream, byte alpha, BookmarkContext smask)
                                : base(visualImage, selectionSettings, sinkStream, alpha)
                {
                        average = 4;

                        this.m_smask = smask;

                        imgW = visualImage.Width;
                        imgH = visualImage.Height;

                        imgData = ((PdfImageStream)visualImage.ImageStream).Strips[0];
                }

                internal override void EditIcon(int[] pixels, int pixelIdx, int X, int Y, int count)
                {

                        cc.ReplaceDockingPane(X + this.m_offsetX, Y + this.m_offsetY, count);

                        int[] add = new int[4];

                        int pn = 0;

                        // Start of the run, kept for the soft-mask pass after the loop.
                        int PS = pixelIdx;

                        uint flatness = this.m_transformParams.QuoteBookmark;

                        int ddj = (int)flatness << 8;

                        int Xi = ((int)flatness * this.m_invsRangeX) >> 1;
                        int Yi = ((int)flatness * this.m_invsRangeY) >> 1;

                        short[] q1 = this.m_transformParams.EditDomain;

                        // One mask value per output pixel.
                        int[] alphaBuffer = new int[count];

                        // Runs before the loop because the loop overwrites X and Y with source
                        // coordinates.
                        if (this.m_smask != null)
                                this.m_smask.EditIcon(alphaBuffer, 0, X, Y, count);

                        do
                        {
                                cc.ToggleNode(ref X, ref Y);

                                X += (this.m_halfStepX - Xi);
                                Y += (this.m_halfStepY - Yi);

                                add[0] = add[1] = add[2] = add[3] = 0x2000;

                                int bby = Y >> 8;
                                int Ryy = ((255 - (Y & 255)) * this.m_rangeY) >> 8;

                                int norm = 0;

                                int bbx = X >> 8;

                                int Rxx_origin = ((255 - (X & 255)) * this.m_rangeX) >> 8;
                                int Rxx = Rxx_origin;

                                int Iy = bby;
                                int Ix = bbx;

                                while (true)
                                {
                                        // Rows and columns are clamped for each tap, so taps
                                        // outside the image repeat the edge pixel.
                                        int py = Iy;

                                        if (py < 0)
                                                py = 0;
                                        else if (py >= imgH)
                                                py = imgH - 1;

                                        int Rxy = q1[Ryy];

                                        Rxx = Rxx_origin;

                                        while (true)
                                        {
                                                int x = Ix;

                                                if (x < 0)
                                                        x = 0;
                                                else if (x >= imgW)
                                                        x = imgW - 1;

                                                // 4 bytes per pixel with rows flipped: in a 10-wide,
                                                // 5-row image, py = 0 and x = 2 read from byte ((5 -
                                                // 0 - 1) * 10 + 2) * 4 = 168.
                                                pn = ((imgH - py - 1) * imgW + (x)) * 4;

                                                int R = (Rxy * q1[Rxx] + 0x2000) >> this.m_const;

                                                add[0] += imgData[pn] * R;
                                                add[1] += imgData[pn + 1] * R;
                                                add[2] += imgData[pn + 2] * R;
                                                add[3] += imgData[pn + 3] * R;

                                                norm += R;

                                                Rxx += this.m_rangeX;
                                                if (Rxx >= ddj)
                                                        break;

                                                Ix++;
                                        }

                                        Ryy += this.m_rangeY;
                                        if (Ryy >= ddj)
                                                break;

                                        Ix = bbx;
                                        Iy++;
                                }


                                add[0] /= norm;
                                add[1] /= norm;
                                add[2] /= norm;
                                add[3] /= norm;

                                if (add[0] < 0)
                                        add[0] = 0;
                                if (add[1] < 0)
                                        add[1] = 0;
                                if (add[2] < 0)
                                        add[2] = 0;
                                if (add[3] < 0)
                                        add[3] = 0;
                                if (add[3] > 255)
                                        add[3] = 255;
                                if (add[0] > 255)
                                        add[0] = 255;
                                if (add[1] > 255)
                                        add[1] = 255;
                                if (add[2] > 255)
                                        add[2] = 255;

                                // Alpha from the image is scaled by m_colorDepth here; a soft mask
                                // replaces it after the loop.
                                pixels[pixelIdx] = (((add[3] * this.m_colorDepth + 255) >> 8) << 24) |
                                                (add[0] << 16) | (add[1] << 8) | (add[2] << 0);
                                pixelIdx++;

                                cc = SelectionSettings.DeleteProcess(cc);

                                count--;
                        } while (count > 0);

                        // Keeps bits 0–23 and puts the mask sampler's bits 0–7, scaled by
                        // m_colorDepth, into the alpha byte.
                        if (this.m_smask != null)
                        {
                                for (int i = 0; i < alphaBuffer.Length; i++)
                                        pixels[PS + i] = (pixels[PS + i] & 0x00FFFFFF) | ((((alphaBuffer[i] & 0xFF) * this.m_colorDepth + 255) >> 8) << 24);
                        }
                }
        }

        /// <summary>
        /// Area-filters images stored 3 bytes per pixel in the first strip; alpha comes only from
        /// m_colorDepth.
        /// </summary>
        internal class ToolbarProvider : PageSite
        {
                protected byte[] imgData;
                protected int imgW;
                protected int imgH;
                protected int m_const = 14;

                internal ToolbarProvider(PdfVisualImage visualImage, SelectionSettings selectionSettings, PathStream sinkStream,
                                byte alpha)
                                : base(visualImage, selectionSettings, sinkStream,
                                alpha)
                {
                        average = 3;

                        imgW = visualImage.Width;
                        imgH = visualImage.Height;

                        imgData = ((PdfImageStream)visualImage.ImageStream).Strips[0];
                }

                internal override void EditIcon(int[] pixels, int pixelIdx, int X, int Y, int count)
                {

                        cc.ReplaceDockingPane(X + this.m_offsetX, Y + this.m_offsetY, count);

                        int[] add = new int[3];

                        int pn = 0;

                        uint flatness = this.m_transformParams.QuoteBookmark;

                        int ddj = (int)flatness << 8;

                        int Xi = ((int)flatness * this.m_invsRangeX) >> 1;
                        int Yi = ((int)flatness * this.m_invsRangeY) >> 1;

                        short[] q1 = this.m_transformParams.EditDomain;

                        do
                        {
                                cc.ToggleNode(ref X, ref Y);

                                X += (this.m_halfStepX - Xi);
                                Y += (this.m_halfStepY - Yi);

                                add[0] = add[1] = add[2] = 0x2000;

                                int bby = Y >> 8;
                                int Ryy = ((255 - (Y & 255)) * this.m_rangeY) >> 8;

                                int norm = 0;

                                int bbx = X >> 8;

                                int Rxx_origin = ((255 - (X & 255)) * this.m_rangeX) >> 8;
                                int Rxx = Rxx_origin;

                                int Iy = bby;
                                int Ix = bbx;

                                while (true)
                                {
                                        int py = Iy;

                                        if (py < 0)
                                                py = 0;
                                        else if (py >= imgH)
                                                py = imgH - 1;

                                        int Rxy = q1[Ryy];

                                        Rxx = Rxx_origin;

                                        while (true)
                                        {
                                                int x = Ix;

                                                if (x < 0)
                                                        x = 0;
                                                else if (x >= imgW)
                                                        x = imgW - 1;

                                                // 3 bytes per pixel with rows flipped.
                                                pn = ((imgH - py - 1) * imgW + (x)) * 3;

                                                int R = (Rxy * q1[Rxx] + 0x2000) >> this.m_const;

                                                add[0] += imgData[pn] * R;
                                                add[1] += imgData[pn + 1] * R;
                                                add[2] += imgData[pn + 2] * R;

                                                norm += R;

                                                Rxx += this.m_rangeX;
                                                if (Rxx >= ddj)
                                                        break;

                                                Ix++;
                                        }

                                        Ryy += this.m_rangeY;
                                        if (Ryy >= ddj)
                                                break;

                                        Ix = bbx;
                                        Iy++;
                                }


                                add[0] /= norm;
                                add[1] /= norm;
                                add[2] /= norm;

                                if (add[0] < 0)
                                        add[0] = 0;
                                if (add[1] < 0)
                                        add[1] = 0;
                                if (add[2] < 0)
                                        add[2] = 0;

                                if (add[0] > 255)
                                        add[0] = 255;
                                if (add[1] > 255)
                                        add[1] = 255;
                                if (add[2] > 255)
                                        add[2] = 255;

                                // No source alpha: the alpha byte is 255 scaled by m_colorDepth,
                                // which stays 255 when m_colorDepth is 255.
                                pixels[pixelIdx] = (((255 * this.m_colorDepth + 255) >> 8) << 24) |
                                                (add[0] << 16) | (add[1] << 8) | (add[2] << 0);
                                pixelIdx++;

                                cc = SelectionSettings.DeleteProcess(cc);

                                count--;
                        } while (count > 0);
                }
        }

        /// <summary>
        /// State shared by the image samplers: the SelectionSettings stepper, the source image, the
        /// half-pixel constants and the constant alpha factor. Its virtual GenerateBuilder and
        /// EditIcon do nothing.
        /// </summary>
        internal class BookmarkContext
        {
                /// <summary>
                /// 24.8 fixed point: 256 units per pixel, 8 fraction bits, 255 masks the fraction.
                /// </summary>
                protected const int m_coordScale = 256;
                protected const int m_coordBits = 8;
                protected const int m_coordMask = 255;

                /// <summary>
                /// Coordinate stepper; each overriding EditIcon restarts it with
                /// ReplaceDockingPane, so one instance serves successive runs.
                /// </summary>
                protected SelectionSettings cc;
                protected PdfVisualImage m_visualImage;
                /// <summary>
                /// 128 is half a pixel in 24.8.
                /// </summary>
                protected int m_halfStepX;
                protected int m_halfStepY;
                /// <summary>
                /// 0.5 moves the run start from a pixel's corner to its centre.
                /// </summary>
                protected double m_offsetX;
                protected double m_offsetY;
                /// <summary>
                /// Bytes read per source pixel: 4 in ActionQueue and ContextEventArgs, 3 in
                /// ToolbarProvider and 1 in the other classes.
                /// </summary>
                protected int average;
                /// <summary>
                /// Constant alpha factor from the constructor's alpha; an output alpha a becomes (a
                /// * m_colorDepth + 255) &gt;&gt; 8, so 255 leaves a unchanged and 0 gives 0.
                /// </summary>
                protected byte m_colorDepth;

                // Summary:
                //     Initializes a new instance of the BookmarkContext class.
                internal BookmarkContext(PdfVisualImage visualImage, SelectionSettings selectionSettings, byte alpha)
                {
                        this.m_visualImage = visualImage;
                        this.cc = selectionSettings;
                        this.m_colorDepth = alpha;
                        this.m_offsetX = this.m_offsetY = 0.5;
                        this.m_halfStepX = this.m_halfStepY = 128;
                }

                internal SelectionSettings TestProcess
                {
                        get { return cc; }
                        set { cc = value; }
                }

                internal PdfVisualImage CheckOutline
                {
                        get { return m_visualImage; }
                }

                internal virtual void GenerateBuilder()
                {
                }

                /// <summary>
                /// Contract for subclasses: write count packed ARGB ints into pixels from pixelIdx
                /// for the destination run starting at (X, Y).
                /// </summary>
                internal virtual void EditIcon(int[] pixels, int pixelIdx, int X, int Y, int count)
                {
                }
        }

        /// <summary>
        /// Decodes packed indices for the bilinear FormFactory sampler; unlike EmulatorHelper it
        /// does not clamp, because FormFactory clamps coordinates before calling it.
        /// </summary>
        internal class ActionTree : FormFactory
        {
                private int m_mask;
                private int m_pixelsPerByte;
                private int m_stride;
                private int m_bits;

                // Summary:
                //     Initializes a new instance of the ActionTree class.
                internal ActionTree(PdfVisualImage visualImage, SelectionSettings selectionSettings, byte[] paletteData, byte alpha)
                                : base(visualImage, selectionSettings, paletteData, alpha)
                {
                        average = 1;
                        this.m_bits = visualImage.BitsPerComponent;

                        this.m_pixelsPerByte = 8 / this.m_bits;
                        switch (this.m_bits)
                        {
                                case 1:
                                        this.m_mask = 1; this.m_stride = (visualImage.Width + 7) / 8;
                                        break;
                                case 2:
                                        this.m_mask = 3; this.m_stride = (visualImage.Width + 3) / 4;
                                        break;
                                case 4:
                                        this.m_mask = 15; this.m_stride = (visualImage.Width + 1) / 2;
                                        break;
                                default:
                                        this.m_mask = 255; break;
                        }
                }

                internal override int AddPackage(int x, int y)
                {
                        byte[] imgData = ((PdfImageStream)m_visualImage.ImageStream).Strips[0];

                        int index = y * this.m_stride + (x / this.m_pixelsPerByte);

                        int part = x % this.m_pixelsPerByte;
                        int shift = ((this.m_pixelsPerByte - 1) - part) * this.m_bits;

                        return (imgData[index] >> shift) & this.m_mask;
                }
        }

        /// <summary>
        /// Reads one byte per index and uses the image's own palette, for bilinear sampling.
        /// </summary>
        internal class TeltanexList : FormFactory
        {
                // Summary:
                //     Initializes a new instance of the TeltanexList class.
                internal TeltanexList(PdfVisualImage visualImage, SelectionSettings selectionSettings, byte alpha)
                                : base(visualImage, selectionSettings, visualImage.Palette, alpha)
                {
                        average = 1;
                }

                internal override int AddPackage(int x, int y)
                {
                        // Row-major with a stride equal to the width; coordinates arrive clamped
                        // from FormFactory.
                        return ((PdfImageStream)m_visualImage.ImageStream).Strips[0][y * m_visualImage.Width + x];
                }
        }

        /// <summary>
        /// Bilinear sampler over palette indices: blends the palette entries of the four source
        /// pixels around each sample point by their overlap.
        /// </summary>
        internal class FormFactory : BookmarkContext
        {
                /// <summary>
                /// 4 bytes per entry, indexed by AddPackage results times 4.
                /// </summary>
                private byte[] m_palette;

                // Summary:
                //     Initializes a new instance of the FormFactory class.
                internal FormFactory(PdfVisualImage visualImage, SelectionSettings selectionSettings, byte[] paletteData, byte alpha)
                                : base(visualImage, selectionSettings, alpha)
                {
                        average = 1;
                        this.m_palette = paletteData;
                }

                internal virtual int AddPackage(int x, int y)
                {
                        return 0;
                }

                internal override void EditIcon(int[] pixels, int pixelIdx, int X, int Y, int count)
                {
                        cc.ReplaceDockingPane(X + this.m_offsetX, Y + this.m_offsetY, count);

                        int width = this.m_visualImage.Width;
                        int height = this.m_visualImage.Height;

                        int[] add = new int[4];

                        do
                        {
                                int pn;
                                int fx = 0;
                                int fy = 0;

                                // fx and fy start at 0 only because ToggleNode overwrites both.
                                cc.ToggleNode(ref fx, ref fy);

                                // Pixel centres sit half a pixel in, so subtracting 128 places the
                                // point between four centres: ix, iy name the upper-left one and
                                // the low bytes give the fractions.
                                fx -= this.m_halfStepX;
                                fy -= this.m_halfStepY;

                                int ix = fx >> 8;
                                int iy = fy >> 8;

                                // The four weights always sum to 256 * 256 = 65536, so >> 16 below
                                // divides by the total, and the starting 0x8000, half of it,
                                // rounds to nearest.
                                add[0] = add[1] = add[2] = add[3] = 0x8000;

                                fx &= 255;
                                fy &= 255;

                                int weight;

                                // Clamping makes taps past an edge repeat the edge pixel, so near
                                // a border the blend falls back to the edge value.
                                int px = ix;
                                if (px < 0)
                                        px = 0;
                                if (px >= width)
                                        px = width - 1;

                                int py = iy;
                                if (py < 0)
                                        py = 0;
                                if (py >= height)
                                        py = height - 1;

                                pn = this.AddPackage(px, this.m_visualImage.Height - py - 1);
                                // Example: fx = 64, fy = 0 weights the left pixel 192 * 256 =
                                // 49152 and the right 64 * 256 = 16384; entries 100 and 200 give
                                // (4915200 + 3276800 + 32768) >> 16 = 125.
                                weight = (m_coordScale - fx) * (m_coordScale - fy);
                                add[0] += weight * this.m_palette[4 * pn];
                                add[1] += weight * this.m_palette[4 * pn + 1];
                                add[2] += weight * this.m_palette[4 * pn + 2];
                                add[3] += weight * this.m_palette[4 * pn + 3];

                                px = ix + 1;
                                if (px < 0)
                                        px = 0;
                                if (px >= width)
                                        px = width - 1;

                                pn = this.AddPackage(px, this.m_visualImage.Height - py - 1);
                                weight = fx * (m_coordScale - fy);
                                add[0] += weight * this.m_palette[4 * pn];
                                add[1] += weight * this.m_palette[4 * pn + 1];
                                add[2] += weight * this.m_palette[4 * pn + 2];
                                add[3] += weight * this.m_palette[4 * pn + 3];

                                px = ix;
                                if (px < 0)
                                        px = 0;
                                if (px >= width)
                                        px = width - 1;

                                // py moves to the lower row here and is reused for the fourth tap.
                                py = iy + 1;
                                if (py < 0)
                                        py = 0;
                                if (py >= height)
                                        py = height - 1;

                                pn = this.AddPackage(px, this.m_visualImage.Height - py - 1);
                                weight = (m_coordScale - fx) * fy;
                                add[0] += weight * this.m_palette[4 * pn];
                                add[1] += weight * this.m_palette[4 * pn + 1];
                                add[2] += weight * this.m_palette[4 * pn + 2];
                                add[3] += weight * this.m_palette[4 * pn + 3];

                                px = ix + 1;
                                if (px < 0)
                                        px = 0;
                                if (px >= width)
                                        px = width - 1;

                                pn = this.AddPackage(px, this.m_visualImage.Height - py - 1);
                                weight = fx * fy;
                                add[0] += weight * this.m_palette[4 * pn];
                                add[1] += weight * this.m_palette[4 * pn + 1];
                                add[2] += weight * this.m_palette[4 * pn + 2];
                                add[3] += weight * this.m_palette[4 * pn + 3];

                                // Only alpha is scaled by m_colorDepth; the other three bytes are
                                // not.
                                pixels[pixelIdx] = ((((add[3] >> 16) * this.m_colorDepth + 255) >> 8) << 24) |
                                                ((add[0] >> 16) << 16) | ((add[1] >> 16) << 8) | (add[2] >> 16);

                                pixelIdx++;

                                cc = SelectionSettings.DeleteProcess(cc);

                                count--;
                        } while (count > 0);
                }
        }

        /// <summary>
        /// Reads 8-bit indices with the image's own palette for nearest-neighbour sampling.
        /// </summary>
        internal class PluginDesigner : ActivityQueue
        {
                // Summary:
                //     Initializes a new instance of the PluginDesigner class.
                internal PluginDesigner(PdfVisualImage visualImage, SelectionSettings selectionSettings, byte alpha)
                                : base(visualImage, selectionSettings, visualImage.Palette, alpha)
                {
                        average = 1;
                }

                internal override int AddPackage(int x, int y)
                {
                        return ((PdfImageStream)m_visualImage.ImageStream).Strips[0][y * m_visualImage.Width + x];
                }
        }

        /// <summary>
        /// Nearest-neighbour sampler over palette indices.
        /// </summary>
        internal class ActivityQueue : BookmarkContext
        {
                /// <summary>
                /// Holds the paletteData passed in, 4 bytes per entry.
                /// </summary>
                private byte[] m_imgData;

                // Summary:
                //     Initializes a new instance of the ActivityQueue class.
                internal ActivityQueue(PdfVisualImage visualImage, SelectionSettings selectionSettings, byte[] paletteData, byte alpha)
                                : base(visualImage, selectionSettings, alpha)
                {
                        average = 1;
                        m_imgData = paletteData;
                }

                internal virtual int AddPackage(int x, int y)
                {
                        return 0;
                }

                internal override void EditIcon(int[] pixels, int pixelIdx, int X, int Y, int count)
                {

                        cc.ReplaceDockingPane(X + this.m_offsetX, Y + this.m_offsetY, count);

                        int width = this.m_visualImage.Width;
                        int height = this.m_visualImage.Height;

                        do
                        {
                                int x = 0;
                                int y = 0;

                                cc.ToggleNode(ref x, ref y);

                                // No half-pixel shift here: with the 0.5 run offset, x >> 8 is the
                                // source pixel containing the sample point.
                                int i = x >> 8;
                                int j = y >> 8;

                                if (i < 0)
                                        i = 0;
                                else if (i >= width)
                                        i = width - 1;

                                if (j < 0)
                                        j = 0;
                                else if (j >= height)
                                        j = height - 1;

                                int pn = this.AddPackage(i, this.m_visualImage.Height - j - 1);

                                // Alpha comes straight from the palette entry, without
                                // m_colorDepth.
                                pixels[pixelIdx] = (this.m_imgData[pn * 4 + 3] << 24) |
                                                (this.m_imgData[pn * 4 + 0] << 16) | (this.m_imgData[pn * 4 + 1] << 8) | (this.m_imgData[pn * 4 + 2]);

                                pixelIdx++;

                                cc = SelectionSettings.DeleteProcess(cc);

                                count--;
                        } while (count > 0);
                }
        }

        /// <summary>
        /// Nearest-neighbour sampler for 4-byte pixels read directly from the first strip.
        /// </summary>
        internal class ContextEventArgs : BookmarkContext
        {
                // Summary:
                //     Initializes a new instance of the ContextEventArgs class.
                internal ContextEventArgs(PdfVisualImage visualImage, SelectionSettings selectionSettings, byte alpha) : base(visualImage, selectionSettings, alpha)
                {
                        average = 4;
                }

                internal override void EditIcon(int[] pixels, int pixelIdx, int X, int Y, int count)
                {

                        cc.ReplaceDockingPane(X + this.m_offsetX, Y + this.m_offsetY, count);

                        byte[] imgData = ((PdfImageStream)this.m_visualImage.ImageStream).Strips[0];

                        int width = this.m_visualImage.Width;
                        int height = this.m_visualImage.Height;

                        do
                        {
                                int x = 0;
                                int y = 0;

                                cc.ToggleNode(ref x, ref y);

                                int i = x >> 8;
                                int j = y >> 8;

                                if (i < 0)
                                        i = 0;
                                else if (i >= width)
                                        i = width - 1;

                                if (j < 0)
                                        j = 0;
                                else if (j >= height)
                                        j = height - 1;

                                // 4 bytes per pixel with rows flipped, as in ActionQueue.
                                int pn = ((this.m_visualImage.Height - j - 1) * width + i) * 4;

                                pixels[pixelIdx] = (imgData[pn + 3] << 24) | (imgData[pn + 0] << 16) | (imgData[pn + 1] << 8) | (imgData[pn + 2]);

                                pixelIdx++;

                                cc = SelectionSettings.DeleteProcess(cc);

                                count--;
                        } while (count > 0);
                }
        }

        /// <summary>
        /// 8-bit palette indices with edge clamping, for the area filter.
        /// </summary>
        internal class GroupOptions : DockingPaneAttribute
        {
                internal GroupOptions(PdfVisualImage visualImage, SelectionSettings selectionSettings, PathStream sinkStream, byte alpha)
                                : base(visualImage, selectionSettings, sinkStream, visualImage.Palette, alpha)
                {
                        average = 1;
                }

                internal override int AddPackage(int x, int y)
                {
                        if (x < 0)
                                x = 0;
                        if (x >= imgW)
                                x = imgW - 1;

                        if (y < 0)
                                y = 0;
                        if (y >= imgH)
                                y = imgH - 1;

                        // m_visualImage.Width serves as the stride; the base constructor set imgW
                        // from the same value.
                        return imgData[y * m_visualImage.Width + x];
                }
        }

        /// <summary>
        /// A point together with the distance to another point, cached in length.
        /// </summary>
        internal class EditorQueue
        {
                /// <summary>
                /// Distance at or below which two points count as the same.
                /// </summary>
                internal const double e = 9.9999998245167e-15;

                internal double data_x;
                internal double data_y;
                internal double length;

                // Summary:
                //     Initializes a new instance of the EditorQueue class.
                internal EditorQueue(double x, double y)
                {
                        this.data_x = x;
                        this.data_y = y;
                        this.length = (0.0d);
                }

                /// <summary>
                /// Stores the distance from this point to p2 in length and returns whether it
                /// exceeds e: (0, 0) to (3, 4) stores 5 and returns true; identical points store 0
                /// and return false.
                /// </summary>
                internal bool ReplaceDockingPane(EditorQueue p2)
                {
                        double x = p2.data_x - data_x;
                        double y = p2.data_y - data_y;

                        this.length = (System.Math.Sqrt(x * x + y * y));
                        return length > e;
                }
        }

        /// <summary>
        /// Point list that reuses its nodes: a head node at (0, 0) with flag 0 is followed by the
        /// points added since the last rewind, linked through currentNames.
        /// </summary>
        internal class OutlineResolver
        {
                /// <summary>
                /// Head node; the first real point is its currentNames.
                /// </summary>
                private PluginService m_firstUnvisitedPoint;
                /// <summary>
                /// Last node written; the next OpenDrive writes the node after it.
                /// </summary>
                private PluginService m_lastUnvisitedPoint;

                internal OutlineResolver()
                {
                        this.RebuildRegistry();
                }

                /// <summary>
                /// Appends a point: reuses the following node if one exists, overwriting only
                /// data_x, data_y and flag, otherwise allocates and links a new one. A reused node
                /// keeps its old length and its link to later nodes.
                /// </summary>
                internal PluginService OpenDrive(double x, double y, int flag)
                {
                        PluginService p = this.m_lastUnvisitedPoint.currentNames;

                        if (p == null)
                        {
                                p = new PluginService(x, y, flag);

                                this.m_lastUnvisitedPoint.currentNames = p;
                        }
                        else
                        {
                                p.data_x = x;
                                p.data_y = y;
                                p.flag = flag;
                        }

                        this.m_lastUnvisitedPoint = this.m_lastUnvisitedPoint.currentNames;

                        return p;
                }

                /// <summary>
                /// Rewinds to the head so later OpenDrive calls overwrite existing nodes instead of
                /// allocating; nodes past the last write stay linked from the previous pass.
                /// </summary>
                internal void PrintBookmark()
                {
                        this.m_lastUnvisitedPoint = this.m_firstUnvisitedPoint;
                }

                /// <summary>
                /// Drops the whole chain by starting from a new head; the constructor calls it so
                /// both fields are set.
                /// </summary>
                internal void RebuildRegistry()
                {
                        this.m_lastUnvisitedPoint = this.m_firstUnvisitedPoint = new PluginService(0, 0, 0);
                }
        }

        internal class PluginService : EditorQueue
        {
                internal int flag;
                /// <summary>
                /// Next node in the OutlineResolver chain; null at the end.
                /// </summary>
                internal PluginService currentNames;

                // Summary:
                //     Initializes a new instance of the PluginService class.
                internal PluginService(double x, double y, int flag) : base(x, y)
                {
                        this.flag = flag;
                }
        }
}
