/*
 * Bridges the PDF graphics model to CoreGraphics. It converts a path to a CGPath, a matrix to a
 * CGAffineTransform, a blend mode to CGBlendMode, and doubles to nfloat. It also works on RGBA
 * byte buffers: one method fills an array with one byte value, and another tiles one surface
 * across another. One method tests whether a path has four points joined only by horizontal or
 * vertical edges.
 */
using System;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class ToolboxFactory
    {
        public ToolboxFactory() { }

        /// <summary>
        /// Walks the item list from Start through Next. Command 1 moves, 2 draws a line, 3 adds a
        /// cubic with two control points, 4 a cubic whose first control point is the current point,
        /// 5 a cubic whose second control point is its end point, and 6 closes; other commands are
        /// skipped. x and y track the current point for command 4.
        /// </summary>
        internal static CGPath SelectReference(GraphicPath lineInstance)
        {
            CGPath retval = new CGPath();

            float x = 0;
            float y = 0;

            GraphicPathItem currentPathItem = (GraphicPathItem)lineInstance.Start;
            while (currentPathItem != null)
            {
                switch (currentPathItem.ItemCommand)
                {
                    case 1:
                        x = (float)currentPathItem.Points[0];
                        y = (float)currentPathItem.Points[1];
                        retval.MoveToPoint(x, y);
                        break;

                    case 2:
                        x = (float)currentPathItem.Points[0];
                        y = (float)currentPathItem.Points[1];
                        retval.AddLineToPoint(x, y);
                        break;

                    case 3:
                        x = (float)currentPathItem.Points[4];
                        y = (float)currentPathItem.Points[5];
                        retval.AddCurveToPoint((float)currentPathItem.Points[0], (float)currentPathItem.Points[1],
                            (float)currentPathItem.Points[2], (float)currentPathItem.Points[3], (float)currentPathItem.Points[4], (float)currentPathItem.Points[5]);
                        break;
                    case 4:
                        // Example: with the current point at (10,20) and Points 30,40,50,60, the
                        // curve has controls (10,20) and (30,40) and ends at (50,60).
                        retval.AddCurveToPoint(x, y, (float)currentPathItem.Points[0], (float)currentPathItem.Points[1],
                                             (float)currentPathItem.Points[2], (float)currentPathItem.Points[3]);
                        x = (float)currentPathItem.Points[2];
                        y = (float)currentPathItem.Points[3];
                        break;

                    case 5:
                        x = (float)currentPathItem.Points[2];
                        y = (float)currentPathItem.Points[3];
                        retval.AddCurveToPoint((float)currentPathItem.Points[0], (float)currentPathItem.Points[1],
                                                x, y, x, y);
                        break;

                    case 6:
                        retval.CloseSubpath();
                        break;
                }
                currentPathItem = (GraphicPathItem)currentPathItem.Next;
            }

            return retval;
        }

        internal static CGAffineTransform SaveOptions(PdfMatrix lineInstance)
        {
            // Copies the six matrix entries into the affine fields, narrowing each to float.
            return new CGAffineTransform() { A = (float)lineInstance.M11, B = (float)lineInstance.M12, C = (float)lineInstance.M21, D = (float)lineInstance.M22, Tx = (float)lineInstance.TX, Ty = (float)lineInstance.TY };
        }

        /// <summary>
        /// Returns true only for a start item of command 0 followed by exactly three command-1
        /// points. The path must then end or continue with command 5. Each step, including the one
        /// back to the first point, may change x or y but not both.
        /// </summary>
        internal static bool UpdateSolution(GraphicPath lineInstance)
        {
            GraphicPathItem currentPathItem = (GraphicPathItem)lineInstance.Start;
            if (currentPathItem.ItemCommand != 0)
                return false;

            double xorg = currentPathItem.Points[0];
            double yorg = currentPathItem.Points[1];

            double firstX = xorg;
            double firstY = yorg;

            double x = 0;
            double y = 0;

            int count = 0;


            currentPathItem = (GraphicPathItem)currentPathItem.Next;
            while (currentPathItem != null)
            {
                if (currentPathItem.ItemCommand != 1)
                    return false;

                x = currentPathItem.Points[0];
                y = currentPathItem.Points[1];

                // Example: (0,0) to (10,0) changes only x and counts; (10,0) to (20,5) changes
                // both, so the test fails.
                if (((xorg == x) && (yorg != y)) || ((xorg != x) && (yorg == y)))
                {
                    xorg = x;
                    yorg = y;
                    count++;
                }
                else
                    return false;

                currentPathItem = (GraphicPathItem)currentPathItem.Next;
                // Stops after three edges so the item after them is judged separately below.
                if (count == 3)
                    break;
            }

            if (count != 3)
                return false;

            if ((currentPathItem == null) || (currentPathItem.ItemCommand == 5))
            {
                // The implied closing edge from the last point back to the first must also change
                // exactly one coordinate.
                if (((xorg == firstX) && (yorg != firstY)) || ((xorg != firstX) && (yorg == firstY)))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Fills the whole array with one byte by doubling. It sets the first 32 bytes directly,
        /// then copies the filled prefix forward. For 200 bytes: 32 copied to 32, 64 to 64, then
        /// the last 72 to 128.
        /// </summary>
        internal static void LoadBitmap(byte[] lineInstance, byte sessionMap)
        {
            int pixelWidth = 32;
            int index = 0;
            int stop = pixelWidth < lineInstance.Length ? pixelWidth : lineInstance.Length;
            while (index < stop)
            {
                lineInstance[index++] = sessionMap;
            }
            stop = lineInstance.Length;
            while (index < stop)
            {
                Buffer.BlockCopy(lineInstance, 0, lineInstance, index, Math.Min(pixelWidth, stop - index));
                index += pixelWidth;
                pixelWidth *= 2;
            }
        }


        /// <summary>
        /// Element-by-element cast; the result has the same length as the input.
        /// </summary>
        internal static nfloat[] CleanControl(double[] lineInstance)
        {
            nfloat[] retval = new nfloat[lineInstance.Length];
            for (int i = 0; i < lineInstance.Length; i++)
            {
                retval[i] = (nfloat)lineInstance[i];
            }

            return retval;
        }

        /// <summary>
        /// Tiles the source into the destination: destination row y takes source row y modulo
        /// source height, repeated across. Offsets assume 4 bytes per pixel and rows packed at
        /// width times 4.
        /// </summary>
        internal static void BuildTemplate(PdfRgbaByteRenderingSurface lineInstance, PdfRgbaByteRenderingSurface sessionMap)
        {
            var rgbaByteSurface = lineInstance;
            byte[] destinationBuffer = rgbaByteSurface.Bitmap;
            int destinationWidth = rgbaByteSurface.Width;
            int destinationHeight = rgbaByteSurface.Height;

            var rgbaByteSurface1 = sessionMap;
            byte[] sourceBuffer = rgbaByteSurface1.Bitmap;
            int sourceWidth = rgbaByteSurface1.Width;
            int sourceHeight = rgbaByteSurface1.Height;

            for (int y = 0; y < destinationHeight; y++)
            {
                // Example: destination width 10 and source width 4 give copies at x 0, 4 and 8 of
                // 4, 4 and 2 pixels.
                for (int x = 0; x < destinationWidth; x += sourceWidth)
                {
                    // Each copy moves one source row, cut to the width left in the row.
                    Buffer.BlockCopy(sourceBuffer, ((y % sourceHeight) * sourceWidth) * 4,
                        destinationBuffer, ((y * destinationWidth) + x) * 4, Math.Min(sourceWidth, destinationWidth - x) * 4);
                }
            }
        }

        /// <summary>
        /// Maps each listed PDF blend mode to the CoreGraphics mode of the same name; any other
        /// value, Normal included, returns 0, which is CGBlendMode.Normal.
        /// </summary>
        internal static CGBlendMode TestFile(PdfBlendMode lineInstance)
        {
            CGBlendMode retval = 0;
            switch (lineInstance)
            {
                case PdfBlendMode.Multiply:
                    retval = CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    retval = CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    retval = CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.Darken:
                    retval = CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    retval = CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.ColorDodge:
                    retval = CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    retval = CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.HardLight:
                    retval = CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.SoftLight:
                    retval = CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Difference:
                    retval = CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    retval = CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    retval = CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    retval = CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    retval = CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    retval = CGBlendMode.Luminosity;
                    break;
            }

            return retval;
        }
    }
}
