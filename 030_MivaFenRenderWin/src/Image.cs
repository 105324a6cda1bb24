using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Imaging;

using MivaFen;
using MivaFen.Rendering.Core;

using MivaFen.Rendering;

using MivaFen.Rendering.RenderingSurfaces;

using F = System.Drawing;
using P = MivaFen;
using GDIM = System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
    ///<summary>
    /// Provides functionality for managing and optimization of bitmap images and masks. 
    ///</summary>
    internal class BitmapScope
    {
        ///<summary>
        /// Bounds of the mask in device space.
        ///</summary>
        internal MivaFen.Rendering.Core.BoundingBox combinedDeviceBounds;
        ///<summary>
        /// Combined bitmap and mask if any. Can be NULL.
        ///</summary>
        internal IMaskRenderingSurface combinedBitmap;
        ///<summary>
        /// Mask bitmap. Can be NULL.
        ///</summary>
        internal IMaskRenderingSurface maskBitmap;
        ///<summary>
        /// Bounds of the combined bitmap and mask in device space.
        ///</summary>
        internal MivaFen.Rendering.Core.BoundingBox maskBounds;
        ///<summary>
        /// Previous bitmap. Can be NULL.
        ///</summary>
        internal IMaskRenderingSurface preMaskBitmap;
        ///<summary>
        /// Indicates whether the previous bitmap scope is the same kind as this bitmap scope. If TRUE bitmaps will be merged.
        ///</summary>
        internal bool returnMask;

        internal BitmapScope()
        {
        }

        /// <summary>
        /// Copies the references, so both scopes point at the same surface objects.
        /// </summary>
        internal BitmapScope(BitmapScope oBitmapScope)
        {
            this.combinedDeviceBounds = oBitmapScope.combinedDeviceBounds;
            this.combinedBitmap = oBitmapScope.combinedBitmap;
            this.maskBitmap = oBitmapScope.maskBitmap;
            this.maskBounds = oBitmapScope.maskBounds;
            this.preMaskBitmap = oBitmapScope.preMaskBitmap;
            this.returnMask = oBitmapScope.returnMask;
        }

        internal void AddBitmap(IMaskRenderingSurface oCombinedBitmap, BoundingBox combinedDeviceBounds, bool returnMask)
        {
            var newSetting = true;

            // The new bitmap is merged into the current mask only when both the previous scope and
            // the new one have returnMask set. This test reads the old value, so returnMask must
            // be updated after it.
            if (this.returnMask && returnMask)
            {
                this.DrawBitmap(oCombinedBitmap);
            }
            else
            {
                // A new mask clips to the overlap of the old and new device bounds.
                this.combinedDeviceBounds = BoundingBox.Intersect(this.combinedDeviceBounds, combinedDeviceBounds);
                // An empty or inverted overlap leaves no mask, so the bitmap is dropped.
                if ((this.combinedDeviceBounds.X2 > this.combinedDeviceBounds.X1) && (this.combinedDeviceBounds.Y2 > this.combinedDeviceBounds.Y1))
                {
                    this.maskBitmap = oCombinedBitmap;
                }
                else
                {
                    this.maskBitmap = null;
                }

                // With no mask but an existing combined bitmap, the combined bitmap is cut down to
                // the new bounds and Combine is skipped. Running Combine here would set
                // combinedBitmap to null or replace it with an expansion of preMaskBitmap.
                if (this.maskBitmap == null && this.combinedBitmap != null)
                {
                    this.combinedBitmap = this.combinedBitmap.Extract(this.combinedDeviceBounds);
                    this.maskBounds = this.combinedDeviceBounds;
                    newSetting = false;
                }
            }

            // Stored last so that the next AddBitmap compares against this call's value.
            this.returnMask = returnMask;

            if (newSetting == true)
            {
                this.Combine();
            }
        }

        /// <summary>
        /// Replaces the previous-mask bitmap and rebuilds combinedBitmap.
        /// </summary>
        internal void AddMask(IMaskRenderingSurface oBitmap)
        {
            // When both the old and the new preMaskBitmap are null, Combine would give the same
            // result as before, so it is skipped.
            var doMerging = (preMaskBitmap != null || oBitmap != null);
            preMaskBitmap = oBitmap;
            if (doMerging == true)
            {
                this.Combine();
            }
        }

        /// <summary>
        /// Has no effect while there is no mask. Otherwise the bounds are taken from the union, so
        /// they grow with it.
        /// </summary>
        internal void DrawBitmap(IMaskRenderingSurface newBitmap)
        {
            if (maskBitmap != null)
            {
                maskBitmap = maskBitmap.Union(maskBitmap, newBitmap);
                // The "as" cast yields null for a surface that is not a PdfRenderingSurface, so
                // this line needs maskBitmap to be one.
                this.combinedDeviceBounds = (maskBitmap as PdfRenderingSurface).Bounds;    
            }
        }

        /// <summary>
        /// Rebuilds combinedBitmap from maskBitmap and preMaskBitmap. maskBounds always ends up
        /// equal to combinedDeviceBounds.
        /// </summary>
        private void Combine()
        {
            if (maskBitmap != null)
            {
                if (preMaskBitmap != null)
                {
                    // The two bitmaps are merged only over the area they share. With no shared
                    // area, the mask is used on its own.
                    var updatedMaskBounds = BoundingBox.Intersect(this.combinedDeviceBounds, (preMaskBitmap as PdfRenderingSurface).Bounds);
                    if (updatedMaskBounds.Width > 0 && updatedMaskBounds.Height > 0)
                    {
                        this.combinedBitmap = maskBitmap.Merge(preMaskBitmap, updatedMaskBounds);
                    }
                    else
                    {
                        this.combinedBitmap = maskBitmap;
                    }
                    this.maskBounds = this.combinedDeviceBounds;
                }
                else
                {
                    this.combinedBitmap = maskBitmap;
                    this.maskBounds = this.combinedDeviceBounds;
                }
            }
            else
            {
                if (preMaskBitmap != null)
                {
                    this.maskBounds = this.combinedDeviceBounds;
                    // Only the previous bitmap exists, so it is expanded to the current device
                    // bounds.
                    this.combinedBitmap = preMaskBitmap.Expand(this.maskBounds);
                }
                else
                {
                    this.maskBounds = this.combinedDeviceBounds;
                    // With neither bitmap present there is nothing to combine.
                    this.combinedBitmap = null;
                }
            }
        }
    }

    ///<summary>
    /// Provides functionality for pdf rendering caching.
    ///</summary>
    internal class BookmarkLoader
    {
        private HashSet<IMaskRenderingSurface> _unusedBitmaps;

        ///<summary>
        /// ctor.
        ///</summary>
        internal BookmarkLoader()
        {
            this._unusedBitmaps = new HashSet<IMaskRenderingSurface>();
        }

        ///<summary>
        /// Returns unused bitmap if any that matches specified size requirements. 
        ///</summary>
        ///<param name="dMinWidth">Required minimum bitmap width.</param>
        ///<param name="iMinHeight">Required minimum bitmap height.</param>
        ///<returns>The bitmap matching size requirements if any, NULL otherwise.</returns>
        internal IMaskRenderingSurface UpdateGroup(int dMinWidth, int iMinHeight)
        {
            // Picks the smallest cached bitmap that is at least the requested size, and returns
            // null when none fits.
            if (this._unusedBitmaps.Count == 0)
            {
                return null;
            }

            var iMinArea = int.MaxValue;
            IMaskRenderingSurface bitmapMinArea = null;
            foreach (var oBitmap in this._unusedBitmaps)
            {
                var iWidth = oBitmap.MaskBounds.Width;
                var iHeight = oBitmap.MaskBounds.Height;
                // The strict "<" keeps the first bitmap found when two have equal area.
                if (iWidth >= dMinWidth && iHeight >= iMinHeight && ((iWidth * iHeight) < iMinArea))
                {
                    bitmapMinArea = oBitmap;
                    iMinArea = iWidth * iHeight;
                }
            }

            if (bitmapMinArea != null)
            {
                // Taken out of the cache so the same bitmap is never handed out twice.
                this._unusedBitmaps.Remove(bitmapMinArea);
            }

            return bitmapMinArea;
        }

        ///<summary>
        /// Keeps an unused bitmap in the cache for reuse if the cache is not full.
        ///</summary>
        ///<param name="oUnusedBitmap">Unused bitmap to keep.</param>
        internal void JoinSymbol(IMaskRenderingSurface oUnusedBitmap)
        {
            // The cache holds at most 8 bitmaps. Further ones are not kept, and a bitmap already
            // in the set is not added again.
            if (this._unusedBitmaps.Count < 8)
            {
                var result = this._unusedBitmaps.Add(oUnusedBitmap);
            }
        }
    }

    ///<summary>
    /// Colour space converter between HSL and RGBA.
    ///</summary>
    internal class AssistantLayout : DeviceSet
    {

        ///<summary>
        /// ctor.
        ///</summary>
        public AssistantLayout()
        {

        }

        ///<summary>
        /// Converts RGB value into HSL components.
        ///</summary>
        ///<param name="fR"></param>
        ///<param name="fG"></param>
        ///<param name="fB"></param>
        ///<param name="fH">H component of the colour.</param>
        ///<param name="fS">S component of the colour.</param>
        ///<param name="fL">L component of the colour.</param>
        protected void UnregisterDirectory(double fR, double fG, double fB, out double fH, out double fS, out double fL)
        {
            // Inputs are expected in 0..1. The hue is returned in 0..1, not in degrees.
            var minRGB = Math.Min(fR, Math.Min(fG, fB));
            var maxRGB = Math.Max(fR, Math.Max(fG, fB));

            fH = 0;
            fL = (maxRGB + minRGB) / 2;

            // A grey colour has no hue, so hue and saturation are both returned as 0.
            if (maxRGB == minRGB)
            {
                fH = 0;
                fS = 0;
                return;
            }

            var delta = maxRGB - minRGB;
            if (fL <= 0.5)
            {
                fS = delta / (maxRGB + minRGB);
            }
            else
            {
                fS = delta / (2.0 - (maxRGB + minRGB));
            }

            // When two components tie for the maximum, the later test overwrites the hue from the
            // earlier one.
            if (maxRGB == fR)
            {
                fH = 60.0 * ((((fG - fB) / delta) % 6.0) + 0);
            }

            if (maxRGB == fG)
            {
                fH = 60.0 * (((fB - fR) / delta) + 2);
            }

            if (maxRGB == fB)
            {
                fH = 60.0 * (((fR - fG) / delta) + 4);
            }

            // A negative red-sector result is wrapped into 0..360 before dividing by 360. For
            // example, R = 1, G = 0, B = 0.5 gives -30, then 330, then about 0.917.
            if (fH < 0)
            {
                fH = fH + 360.0;
            }

            fH = fH / 360.0;
        }

        ///<summary>
        /// Converts HSL components into legacy (eg. 8 bit) RGB value.
        ///</summary>
        ///<param name="fH">H component of the colour.</param>
        ///<param name="fS">S component of the colour.</param>
        ///<param name="fL">L component of the colour.</param>
        ///<param name="iR">R component in legacy colour space.</param>
        ///<param name="iG">G component in legacy colour space.</param>
        ///<param name="iB">B component in legacy colour space.</param>
        protected void TogglePage(double fH, double fS, double fL, out byte iR, out byte iG, out byte iB)
        {
            // With zero saturation all channels equal the lightness. The +0.5 rounds to the
            // nearest byte; for example, 0.5 * 255 + 0.5 = 128.
            if (fS == 0.0)
            {
                iR = iG = iB = (byte)((fL * 255) + 0.5);
                return;
            }

            // v2 and v1 are the upper and lower channel levels for this lightness and saturation.
            var v2 = (fL < 0.5) ? (fL * (1.0 + fS)) : (fL + fS - (fL * fS));
            var v1 = (2 * fL) - v2;

            iR = (byte)((JoinSelection(v1, v2, fH + (1.0 / 3.0))) * 255 + 0.5);
            iG = (byte)((JoinSelection(v1, v2, fH)) * 255 + 0.5);
            iB = (byte)((JoinSelection(v1, v2, fH - (1.0 / 3.0))) * 255 + 0.5);
        }

        private double JoinSelection(double v1, double v2, double V3)
        {
            // Wraps the hue offset back into 0..1 before it is evaluated.
            if (V3 < 0.0)
            {
                V3 += 1;
            }

            if (V3 > 1.0)
            {
                V3 -= 1;
            }

            if ((6.0 * V3) < 1.0)
            {
                return (v1 + ((v2 - v1) * 6.0 * V3));
            }
            else if ((2.0 * V3) < 1.0)
            {
                return (v2);
            }
            else if ((3.0 * V3) < 2.0)
            {
                return (v1 + ((v2 - v1) * ((2.0 / 3.0) - V3) * 6.0));
            }

            return v1;
        }

        ///<summary>
        /// Converts legacey (eg. 8 bit) RGBA to PDF Colour SHADE value.
        ///</summary>
        ///<param name="fR"></param>
        ///<param name="fG"></param>
        ///<param name="fB"></param>
        ///<returns></returns>
        protected double EditMethod( double fR, double fG, double fB)
        {
            // The weights sum to 1.0, so a grey colour keeps its own value; for example, 0.5, 0.5,
            // 0.5 gives 0.5.
            return 0.3 * fR + 0.59 * fG + 0.11 * fB;
        }

        ///<summary>
        /// Re-centers PDF Colour RBG values by hiding them around SHADE (luma) value.
        ///</summary>
        ///<param name="fR">R component of PDF Colour units in RGB colour space to be recentered.</param>
        ///<param name="fG">G component of PDF Colour units in RGB colour space to be recentered.</param>
        ///<param name="fB">B component of PDF Colour units in RGB colour space to be recentered.</param>
        ///<param name="r">R component of PDF Colour units in RGB colour space representing fR.</param>
        ///<param name="g">G component of PDF Colour units in RGB colour space representing fG.</param>
        ///<param name="b">B component of PDF Colour units in RGB colour space representing fB.</param>
        protected void ConnectGroup(double fR, double fG, double fB, out double r, out double g, out double b)
        {
            // Scales each component toward the luma, so the luma is kept while every channel is
            // brought back within 0..1.
            var lum = EditMethod(fR, fG, fB);

            var min = Math.Min(fR, Math.Min(fG, fB));
            var max = Math.Max(fR, Math.Max(fG, fB));

            r = fR; g = fG; b = fB;
            // The low end is corrected first. The high end is corrected only when no component is
            // below zero.
            if (min < 0.0)
            {
                r = lum + ((fR - lum) * lum) / (lum - min);
                g = lum + ((fG - lum) * lum) / (lum - min);
                b = lum + ((fB - lum) * lum) / (lum - min);
            }
            else
            {
                if (max > 1.0)
                {
                    r = lum + ((fR - lum) * (1.0 - lum)) / (max - lum);
                    g = lum + ((fG - lum) * (1.0 - lum)) / (max - lum);
                    b = lum + ((fB - lum) * (1.0 - lum)) / (max - lum);
                }
            }
        }

        ///<summary>
        /// Sets running PDF Colour units in RGB colour space into fixed SHADE (luma) value based on other colours.
        ///</summary>
        ///<param name="fR">R component of source PDF Colour units in RGB colour space to set SHADE value on.</param>
        ///<param name="fG">G component of source PDF Colour units in RGB colour space to set SHADE value on.</param>
        ///<param name="fB">B component of source PDF Colour units in RGB colour space to set SHADE value on.</param>
        ///<param name="lum">SHADE of source PDF Colour in RGB colour space.</param>
        ///<param name="r">R component of result PDF Colour units in RGB colour space representing fR.</param>
        ///<param name="g">G component of result PDF Colour units in RGB colour space representing fG.</param>
        ///<param name="b">B component of result PDF Colour units in RGB colour space representing fB.</param>
        protected void DisposeDrive(double fR, double fG, double fB, double lum, out double r, out double g, out double b)
        {
            // Adding the same offset to all three channels sets the luma to lum and keeps the
            // channels' differences. The clip afterwards pulls any channel that left 0..1 back in.
            var d = lum - EditMethod(fR, fG, fB);
            fR += d;
            fG += d;
            fB += d;

            ConnectGroup(fR, fG, fB, out r, out g, out b);
        }
        ///<summary>
        /// Returns chroma of the specified colour in RGB colour space.
        ///</summary>
        ///<param name="fR">R component of source PDF Colour units in RGB colour space to get chroma of.</param>
        ///<param name="fG">G component of source PDF Colour units in RGB colour space to get chroma of.</param>
        ///<param name="fB">B component of source PDF Colour units in RGB colour space to get chroma of.</param>
        ///<returns>Chroma of specified colour in RGB colour space.</returns>
        protected double BuildReference(double fR, double fG, double fB)
        {
            var minRGB = Math.Min(fR, Math.Min(fG, fB));
            var maxRGB = Math.Max(fR, Math.Max(fG, fB));

            // Chroma is the spread between the largest and smallest component; for example, 0.8,
            // 0.2, 0.5 gives 0.6.
            return maxRGB - minRGB;
        }

        ///<summary>
        /// Sets legacy (eg 8 bit) colour values from the hue of the second colour and the saturation and lightness of the first colour.
        ///</summary>
        ///<param name="iR">R component in legacy colour space of source colour used to calculate refsult colours.</param>
        ///<param name="iG">G component in legacy colour space of source colour used to calculate refsult colours.</param>
        ///<param name="iB">B component in legacy colour space of source colour used to calculate refsult colours.</param>
        ///<param name="ii">II component in legacy colour space used to calculate refsult colours.</param>
        ///<param name="ui">UI component in legacy colour space used to calculate refsult colours.</param>
        ///<param name="oi">OI component in legacy colour space used to calculate refsult colours.</param>
        ///<param name="rio">R component in legacy colour space of result colour of colour conversion.</param>
        ///<param name="rig">G component in legacy colour space of result colour of colour conversion.</param>
        ///<param name="rib">G component in legacy colour space of result colour of colour conversion.</param>
        protected void PrintFile(byte iR, byte iG, byte iB, byte ii, byte ui, byte oi, out byte rio, out byte rig, out byte rib)
        {
            double fRSource, fGSource, fBSource;

            // HSL of the first colour; the saturation and lightness are taken from it.
            UnregisterDirectory(iR / 255.0, iG / 255.0, iB / 255.0, out fRSource, out fGSource, out fBSource);

            double fRHSLToRGB, fGHSLToRGB, fBHSLToRGB;
            // HSL of the second colour; only its hue is used below.
            UnregisterDirectory(ii / 255.0, ui / 255.0, oi / 255.0, out fRHSLToRGB, out fGHSLToRGB, out fBHSLToRGB);

            TogglePage(fRHSLToRGB, fGSource, fBSource, out rio, out rig, out rib);
        }

        ///<summary>
        /// Sets legacy (eg. 8 bit) colours in target RGBA unit based on saturation and luminance of source RGBA unit.
        ///</summary>
        ///<param name="RS">R component of source colour.</param>
        ///<param name="GS">G component of source colour.</param>
        ///<param name="BS">B component of source colour.</param>
        ///<param name="RH2">R component of colour to set saturation from</param>
        ///<param name="GH2">G component of colour to set saturation from</param>
        ///<param name="BH2">B component of colour to set saturation from</param>
        ///<param name="ROUT">R component of source colour set with hueof target colour.</param>
        ///<param name="GOUT">G component of source colour set with hueof target colour.</param>
        ///<param name="BOUT">B component of source colour set with hueof target colour.</param>
        internal static void ListAssembly(byte RS, byte GS, byte BS, byte RH2, byte GH2, byte BH2, out byte ROUT, out byte GOUT, out byte BOUT)
        {
            // The arguments are passed in swapped order, so the luminosity comes from the first
            // colour and the chroma from the second.
            CheckWindow(RH2, GH2, BH2, RS, GS, BS, out ROUT, out GOUT, out BOUT);
        }

        ///<summary>
        /// Sets legacy (eg. 8 bit) colour values based on the luminance argument.
        ///</summary>
        ///<param name="iR">R component in legacy colour space of source colour used to calculate refsult colours.</param>
        ///<param name="iG">G component in legacy colour space of source colour used to calculate refsult colours.</param>
        ///<param name="iB">B component in legacy colour space of source colour used to calculate refsult colours.</param>
        ///<param name="ii">II component in legacy colour space used to calculate refsult colours.</param>
        ///<param name="ui">UI component in legacy colour space used to calculate refsult colours.</param>
        ///<param name="oi">OI component in legacy colour space used to calculate refsult colours.</param>
        ///<param name="rio">R component in legacy colour space of result colour of colour conversion.</param>
        ///<param name="rig">G component in legacy colour space of result colour of colour conversion.</param>
        ///<param name="rib">G component in legacy colour space of result colour of colour conversion.</param>
        internal static void CheckWindow(byte iR, byte iG, byte iB, byte ii, byte ui, byte oi, out byte rio, out byte rig, out byte rib)
        {
            // Difference in luma between the second colour and the first, in whole 8-bit units.
            // The weights 77, 151 and 28 add up to 256, so ">> 8" divides by 256, and the +128
            // rounds to nearest. For example, ii = ui = oi = 200 and iR = iG = iB = 100 gives (256
            // * 100 + 128) >> 8 = 100.
            var iLum = (77 * (ii - iR) + (151 * (ui - iG)) + (28 * (oi - iB)) + 128) >> 8;

            var r = iR + iLum;
            var g = iG + iLum;
            var b = iB + iLum;

            // Each component is in -255..510 here. Bit 0x100 is set for any value from 256 up, and
            // for any negative value in two's complement. So this one test catches both overflow
            // and underflow.
            if (((r | g | b) & 0x100) != 0)
            {
                // Luma of the second colour, rounded the same way. The out-of-range colour is
                // scaled about this value, so its luma is kept while its spread is pulled back
                // into range.
                var ss2 = (77 * ii + 151 * ui + 28 * oi + 128) >> 8;
                if (iLum > 0)
                {
                    var iMax = Math.Max(r, Math.Max(g, b));
                    // Fixed-point scale with 16 fractional bits. It maps the largest component
                    // back to 255. In each of the lines below, the +32768 rounds the product
                    // before the ">> 16".
                    var d = ((255 - ss2) << 16) / (iMax - ss2);
                    r = ss2 + (((r - ss2) * d + 32768) >> 16);
                    g = ss2 + (((g - ss2) * d + 32768) >> 16);
                    b = ss2 + (((b - ss2) * d + 32768) >> 16);
                }
                else
                {
                    var iMin = Math.Min(r, Math.Min(g, b));
                    // Fixed-point scale that maps the smallest component back to 0.
                    var d = (ss2 << 16) / (ss2 - iMin);
                    r = ss2 + (((r - ss2) * d + 32768) >> 16);
                    g = ss2 + (((g - ss2) * d + 32768) >> 16);
                    b = ss2 + (((b - ss2) * d + 32768) >> 16);
                }
            }

            // Only the top end is clamped before the byte casts. The scaling above is what keeps
            // values from going below zero.
            if (r > 0xFF)
            {
                r = 0xFF;
            }

            rio = (byte)r;

            if (g > 0xFF)
            {
                g = 0xFF;
            }

            rig = (byte)g;

            if (b > 0xFF)
            {
                b = 0xFF;
            }

            rib = (byte)b;
        }
        ///<summary>
        /// Sets legacy (eg. 8 bit) colours in target RGBA unit based on hue and luminance of source RGBA unit.
        ///</summary>
        ///<param name="iR">R component of source colour.</param>
        ///<param name="iG">G component of source colour.</param>
        ///<param name="iB">B component of source colour.</param>
        ///<param name="ii">R component of colour to take the saturation from.</param>
        ///<param name="ui">G component of colour to take the saturation from.</param>
        ///<param name="oi">B component of colour to take the saturation from.</param>
        ///<param name="rio">R component of result colour.</param>
        ///<param name="rig">G component of result colour.</param>
        ///<param name="rib">B component of result colour.</param> 
        internal static void IncreaseXmlFile(byte iR, byte iG, byte iB, byte ii, byte ui, byte oi, out byte rio, out byte rig, out byte rib)
        {
            var xSource = Math.Min(iR, Math.Min(iG, iB));
            var maxSource = Math.Max(iR, Math.Max(iG, iB));

            // A grey source has no hue to scale. All three outputs are set to its common level.
            if (xSource == maxSource)
            {
                rio = iG;
                rig = iG;
                rib = iG;
                return;
            }

            int minResult = Math.Min(ii, Math.Min(ui, oi));
            {
                int maxResult = Math.Max(ii, Math.Max(ui, oi));
                // Ratio of the second colour's chroma to the first colour's chroma, in 16.16 fixed
                // point. The grey case has already returned, so the divisor is at least 1. For
                // example, a result chroma of 100 over a source chroma of 50 gives d = 131072,
                // which is 2.0.
                var d = ((maxResult - minResult) << 16) / (maxSource - xSource);

                // Luma of the source colour. The components are scaled about it, so the luma stays
                // fixed while the chroma changes.
                var xResult = (77 * (int)iR + 151 * (int)iG + 28 * (int)iB + 128) >> 8;

                var r = xResult + (((iR - xResult) * d + 32768) >> 16);
                var g = xResult + (((iG - xResult) * d + 32768) >> 16);
                var b = xResult + (((iB - xResult) * d + 32768) >> 16);

                // Same overflow/underflow bit test as in CheckWindow. Values already in range skip
                // the second rescale.
                if (((r | g | b) & 0x100) != 0)
                {
                    int minComponent, maxComponent;
                    int newMin = Math.Min(r, Math.Min(g, b));
                    int newMax = Math.Max(r, Math.Max(g, b));
                    if (newMin < 0)
                    {
                        // Factor that would bring the lowest component up to exactly 0.
                        minComponent = xResult * 0x10000 / (xResult - newMin);
                    }
                    else
                    {
                        minComponent = 65536;
                    }

                    if (newMax > 255)
                    {
                        // Factor that would bring the highest component down to exactly 255.
                        maxComponent = ((255 - xResult) << 16) / (newMax - xResult);
                    }
                    else
                    {
                        maxComponent = 65536;
                    }

                    // The smaller factor is used so that both ends end up in 0..255 with a single
                    // rescale.
                    d = Math.Min(minComponent, maxComponent);
                    r = xResult + (((r - xResult) * d + 32768) >> 16);
                    g = xResult + (((g - xResult) * d + 32768) >> 16);
                    b = xResult + (((b - xResult) * d + 32768) >> 16);
                }

                if (r > 0xFF)
                {
                    r = 0xFF;
                }

                rio = (byte)r;
                if (g > 0xFF)
                {
                    g = 0xFF;
                }

                rig = (byte)g;

                if (b > 0xFF)
                {
                    b = 0xFF;
                }

                rib = (byte)b;
            }
        }
    }
}
