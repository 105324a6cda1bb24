/*
 * Converts MivaFen and Pdf rendering data (paths, matrices, blend modes and number arrays) into
 * CoreGraphics values. It also has two byte helpers: one fills an array with a single value and
 * one tiles an RGBA surface over another. Every method is static and works only on its arguments,
 * so there is no shared state and no required call order.
 */
using System;
using System.Linq;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    class DockingPaneTable
    {
        /// <summary>
        /// Walks OperatorsCount operator codes from OperatorsStart and takes each code's
        /// coordinates in order from Points, starting at PointsStart: moveto and lineto take 2, a
        /// full curve 6, the two short curves 4 and closepath none. For example, operators 0, 1, 5
        /// with points 0, 0, 10, 0 give MoveTo(0,0), LineTo(10,0) and a closed subpath.
        /// </summary>
        internal static global::CoreGraphics.CGPath BatchBuildMenu(MivaFen.Rendering.Core.GraphicPath fontHeader)
        {
            CGPath reasonPosition = new CGPath();

            // The current point, updated after every move, line and curve, because case 3 uses it
            // as its first control point.
            float messageToken = 0;
            float outputHeader = 0;
            float dataList, nodeCollection, variableList, valuesList, childSession, categoryEnabled;

            int colorEnabled = fontHeader.PointsStart;
            int childData = fontHeader.OperatorsStart;

            // The point index only advances inside the cases, so a code outside 0 to 5 is skipped
            // without consuming any points.
            while (childData < fontHeader.OperatorsStart + fontHeader.OperatorsCount)
            {
                switch (fontHeader.Operators[childData])
                {
                    case 0: // moveto
                        messageToken = (float)fontHeader.Points[colorEnabled++];
                        outputHeader = (float)fontHeader.Points[colorEnabled++];
                        reasonPosition.MoveToPoint(messageToken, outputHeader);
                        break;

                    case 1: // lineto
                        messageToken = (float)fontHeader.Points[colorEnabled++];
                        outputHeader = (float)fontHeader.Points[colorEnabled++];
                        reasonPosition.AddLineToPoint(messageToken, outputHeader);
                        break;

                    case 2: // curveto
                        dataList = (float)fontHeader.Points[colorEnabled++];
                        nodeCollection = (float)fontHeader.Points[colorEnabled++];
                        variableList = (float)fontHeader.Points[colorEnabled++];
                        valuesList = (float)fontHeader.Points[colorEnabled++];
                        childSession = (float)fontHeader.Points[colorEnabled++];
                        categoryEnabled = (float)fontHeader.Points[colorEnabled++];
                        reasonPosition.AddCurveToPoint(dataList, nodeCollection, variableList, valuesList, childSession, categoryEnabled);
                        messageToken = childSession;
                        outputHeader = categoryEnabled;
                        break;

                    case 3: // curveto first point is current point
                        variableList = (float)fontHeader.Points[colorEnabled++];
                        valuesList = (float)fontHeader.Points[colorEnabled++];
                        childSession = (float)fontHeader.Points[colorEnabled++];
                        categoryEnabled = (float)fontHeader.Points[colorEnabled++];
                        reasonPosition.AddCurveToPoint(messageToken, outputHeader, variableList, valuesList, childSession, categoryEnabled);
                        messageToken = childSession;
                        outputHeader = categoryEnabled;
                        break;

                    case 4: // curveto second point is final point
                        dataList = (float)fontHeader.Points[colorEnabled++];
                        nodeCollection = (float)fontHeader.Points[colorEnabled++];
                        childSession = (float)fontHeader.Points[colorEnabled++];
                        categoryEnabled = (float)fontHeader.Points[colorEnabled++];
                        // The end point is passed twice, so the second control point sits on the
                        // end; for example, points 1, 2, 5, 6 give controls (1,2) and (5,6) and
                        // end at (5,6).
                        reasonPosition.AddCurveToPoint(dataList, nodeCollection, childSession, categoryEnabled, childSession, categoryEnabled);
                        messageToken = childSession;
                        outputHeader = categoryEnabled;
                        break;

                    case 5: // closepath
                        reasonPosition.CloseSubpath();
                        break;
                }

                childData++;
            }

            return reasonPosition;
        }

        /// <summary>
        /// Copies the six matrix entries by position: M11 and M12 into A and B, M21 and M22 into C
        /// and D, and TX and TY into Tx and Ty. Each double passes through float first, so it keeps
        /// only float precision.
        /// </summary>
        internal static CGAffineTransform ReplaceView(MivaFen.Graphics.PdfMatrix fontHeader)
        {
            global::CoreGraphics.CGAffineTransform reasonPosition = new CGAffineTransform();

            reasonPosition.A = (nfloat)(float)fontHeader.M11;
            reasonPosition.B = (nfloat)(float)fontHeader.M12;
            reasonPosition.C = (nfloat)(float)fontHeader.M21;
            reasonPosition.D = (nfloat)(float)fontHeader.M22;
            reasonPosition.Tx = (nfloat)(float)fontHeader.TX;
            reasonPosition.Ty = (nfloat)(float)fontHeader.TY;

            return reasonPosition;
        }

        /// <summary>
        /// Sets every byte of the array to the given value. The first 32 bytes are written one by
        /// one, and then each pass copies the filled prefix onto the bytes after it, doubling the
        /// filled length. For a 100-byte array, bytes 0 to 31 are set by hand, a 32-byte copy fills
        /// to 63, and the next copy is cut to the 36 bytes left. An array of 32 bytes or fewer ends
        /// after the first loop, and an empty array is left alone.
        /// </summary>
        internal static void SplitAddin(byte[] fontHeader, byte reasonPosition)
        {
            int messageToken = 32;
            int outputHeader = 0;
            int dataList = messageToken < fontHeader.Length ? messageToken : fontHeader.Length;
            while (outputHeader < dataList)
                fontHeader[outputHeader++] = reasonPosition;

            dataList = fontHeader.Length;
            // At the start of each pass the filled count equals the copy size, so the source range
            // is already filled and never overlaps the target.
            while (outputHeader < dataList)
            {
                Buffer.BlockCopy(fontHeader, 0, fontHeader, outputHeader, Math.Min(messageToken, dataList - outputHeader));

                outputHeader += messageToken;
                messageToken *= 2;
            }
        }

        /// <summary>
        /// Returns a new array of the same length with each double cast to nfloat; an empty input
        /// gives an empty array.
        /// </summary>
        internal static nfloat[] DisposeAssistant(double[] fontHeader)
        {
            nfloat[] reasonPosition = new nfloat[fontHeader.Length];

            for (int messageToken = 0; messageToken < fontHeader.Length; messageToken++)
            {
                reasonPosition[messageToken] = (nfloat) fontHeader[messageToken];
            }

            return reasonPosition;
        }

        /// <summary>
        /// Fills the first surface by repeating the second across and down it. Both bitmaps are
        /// read as rows of width times 4 bytes with no gap between rows.
        /// </summary>
        internal static void ToggleServer(MivaFen.Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface fontHeader, MivaFen.Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface reasonPosition)
        {
            byte[] messageToken = fontHeader.Bitmap;
            int outputHeader = fontHeader.Width;
            int dataList = fontHeader.Height;

            byte[] nodeCollection = reasonPosition.Bitmap;
            int variableList = reasonPosition.Width;
            int valuesList = reasonPosition.Height;
            
            // Target row y copies from tile row y modulo the tile height, so with a tile 3 rows
            // high, target row 7 reads tile row 1.
            for (int childSession = 0; childSession < dataList; childSession++)
            {
                for (int categoryEnabled = 0; categoryEnabled < outputHeader; categoryEnabled += variableList)
                {
                    // Each copy is a tile row, and the last copy in a row is cut to the width left.
                    // For example, a width of 10 with a tile of 4 copies 4, 4 and 2 pixels.
                    Buffer.BlockCopy(nodeCollection, (childSession % valuesList) * variableList * 4, messageToken, ((childSession * outputHeader) + categoryEnabled) * 4, Math.Min(variableList, outputHeader - categoryEnabled) * 4);
                }
            }
        }

        /// <summary>
        /// Maps each Pdf blend mode to the CGBlendMode of the same name; any value without a case
        /// stays Normal.
        /// </summary>
        internal static global::CoreGraphics.CGBlendMode QuoteDisk(Pdf.Graphics.PdfBlendMode fontHeader)
        {
            global::CoreGraphics.CGBlendMode reasonPosition = CGBlendMode.Normal;
            switch(fontHeader)
            {
                case Pdf.Graphics.PdfBlendMode.Multiply:
                    reasonPosition = CGBlendMode.Multiply;
                    break;
                case Pdf.Graphics.PdfBlendMode.Screen:
                    reasonPosition = CGBlendMode.Screen;
                    break;
                case Pdf.Graphics.PdfBlendMode.Overlay:
                    reasonPosition = CGBlendMode.Overlay;
                    break;
                case Pdf.Graphics.PdfBlendMode.Darken:
                    reasonPosition = CGBlendMode.Darken;
                    break;
                case Pdf.Graphics.PdfBlendMode.Lighten:
                    reasonPosition = CGBlendMode.Lighten;
                    break;
                case Pdf.Graphics.PdfBlendMode.ColorDodge:
                    reasonPosition = CGBlendMode.ColorDodge;
                    break;
                case Pdf.Graphics.PdfBlendMode.ColorBurn:
                    reasonPosition = CGBlendMode.ColorBurn;
                    break;
                case Pdf.Graphics.PdfBlendMode.HardLight:
                    reasonPosition = CGBlendMode.HardLight;
                    break;
                case Pdf.Graphics.PdfBlendMode.SoftLight:
                    reasonPosition = CGBlendMode.SoftLight;
                    break;
                case Pdf.Graphics.PdfBlendMode.Difference:
                    reasonPosition = CGBlendMode.Difference;
                    break;
                case Pdf.Graphics.PdfBlendMode.Exclusion:
                    reasonPosition = CGBlendMode.Exclusion;
                    break;
                case Pdf.Graphics.PdfBlendMode.Hue:
                    reasonPosition = CGBlendMode.Hue;
                    break;
                case Pdf.Graphics.PdfBlendMode.Saturation:
                    reasonPosition = CGBlendMode.Saturation;
                    break;
                case Pdf.Graphics.PdfBlendMode.Color:
                    reasonPosition = CGBlendMode.Color;
                    break;
                case Pdf.Graphics.PdfBlendMode.Luminosity:
                    reasonPosition = CGBlendMode.Luminosity;
                    break;
            }

            return reasonPosition;
        }
    }
}
