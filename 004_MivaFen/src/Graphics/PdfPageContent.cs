/*
 * Turns an existing page dictionary into a form XObject that shows the page's content, so the page
 * can be drawn like any other form. RebuildPath copies the page's content, crop box, group and
 * resources into the form's stream. It also computes a Matrix that undoes the page rotation and
 * moves the crop box corner to (0,0). Width and Height are stored as dictionary entries and read
 * back from there instead of from the BBox, so pages rotated by a quarter turn report swapped
 * dimensions.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Primitives;
using MivaFen.Graphics.OptionalContent;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the page content.
    /// </summary>
    public class PdfPageContent : PdfFormXObject
    {
        /// <summary>
        /// Holds a separation info object.
        /// </summary>
        private PdfSeparationInfo m_separationInfo;

        /// <summary>
        /// The base call goes through the stream-wrapping constructor, so no drawing prefix is
        /// written and the content comes entirely from the page.
        /// </summary>
        internal PdfPageContent(PdfCosDictionary cosPage)
            : base(new PdfCosStream())
        {
            // "N" format gives 32 hex digits without dashes; upper-cased and prefixed with "P" it
            // yields a Name distinct for each instance.
            string guid = Guid.NewGuid().ToString("N").ToUpper();
            
            ContentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            ContentStreamContainer[PdfNames.Name] = new PdfCosName("P" + guid);
            RebuildPath(cosPage);
        }

        private void RebuildPath(PdfCosDictionary cosPage)
        {
            PdfCosArray contents = null;
            // Contents may be one stream or an array; a single stream is wrapped in a one-element
            // array, and when neither is present an empty stream is used so the rest always works
            // on an array.
            PdfCosStream cosContent = cosPage[PdfNames.Contents] as PdfCosStream;
            if (cosContent == null)
            {
                contents = cosPage[PdfNames.Contents] as PdfCosArray;
                if (contents == null)
                {
                    PdfCosStream content = new PdfCosStream();
                    content.InternalStream = new PdfBlockStream();
                    contents = new PdfCosArray();
                    contents.Add(content);
                }
            }
            else
            {
                contents = new PdfCosArray();
                contents.Add(cosContent);
            }

            // CropBox falls back to MediaBox when the page has none.
            PdfCosArray mediaBoxArray = cosPage[PdfNames.MediaBox] as PdfCosArray;
            PdfCosArray cropBoxArray = cosPage[PdfNames.CropBox] as PdfCosArray;
            if (cropBoxArray == null)
            {
                cropBoxArray = mediaBoxArray;
            }

            PdfCosStream cosStreamContainer = ContentStreamContainer as PdfCosStream;
            cosStreamContainer[PdfNames.Type] = PdfNames.XObject;
            cosStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            cosStreamContainer[PdfNames.BBox] = cropBoxArray;
            // Group is copied as found, including null when the page has no Group.
            cosStreamContainer[PdfNames.Group] = cosPage[PdfNames.Group];
            // With several streams, each decoded stream is appended followed by a space byte so
            // tokens at stream boundaries cannot merge; entries that are not streams are skipped,
            // and the combined data is passed through Filter.RemoveStream and marked FlateDecode.
            if (contents.Length > 1)
            {
                cosStreamContainer.InternalStream = new PdfBlockStream();
                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream stream = contents[i] as PdfCosStream;
                    if (stream != null)
                    {
                        stream.DecodedStream.WriteTo(cosStreamContainer.InternalStream);
                        cosStreamContainer.InternalStream.WriteByte(0x20);
                    }
                }
                cosStreamContainer.InternalStream = Core.Filters.Filter.RemoveStream(cosStreamContainer.InternalStream);
                cosStreamContainer[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                // With a single stream, its still-encoded data and its Filter entry are taken over
                // together, so no decoding happens.
                cosStreamContainer.InternalStream = (contents[0] as PdfCosStream).InternalStream;
                cosStreamContainer[PdfNames.Filter] = (contents[0] as PdfCosStream)[PdfNames.Filter];
            }
            PdfCosDictionary cosPageResources = cosPage[PdfNames.Resources] as PdfCosDictionary;
            if (cosPageResources != null)
            {
                cosStreamContainer[PdfNames.Resources] = cosPageResources;
            }

            double left = cropBoxArray.GetElementAsNumber(0);
            double bottom = cropBoxArray.GetElementAsNumber(1);
            double right = cropBoxArray.GetElementAsNumber(2);
            double top = cropBoxArray.GetElementAsNumber(3);
            double[] cropBox = new double[4];
            double[] matrix = null;

            cropBox[0] = left;
            cropBox[1] = bottom;
            cropBox[2] = right;
            cropBox[3] = top;

            // Rotate defaults to 0, and C# % keeps the sign, so 450 becomes 90 and -90 stays -90;
            // a value that is not a multiple of 90 matches no case and leaves matrix null.
            int rotation = cosPage.GetKeyValueAsInteger(PdfNames.Rotate, 0);
            rotation = rotation % 360;
            switch (rotation)
            {
                // The matrix maps (x,y) to (top - y, x - left); for crop box [0 0 600 800], Width
                // becomes 800, Height 600, and (0,0) maps to (800,0).
                case 270:
                case -90:
                    cosStreamContainer[PdfNames.Width] = new PdfCosNumber(Math.Abs(top - bottom));
                    cosStreamContainer[PdfNames.Height] = new PdfCosNumber(Math.Abs(right - left));
                    matrix = new double[6] { 0, 1, -1, 0, top, -left };
                    break;
                // Maps (x,y) to (right - x, top - y), so (left,bottom) goes to (right-left,
                // top-bottom) and (right,top) to (0,0).
                case 180:
                case -180:
                    cosStreamContainer[PdfNames.Width] = new PdfCosNumber(Math.Abs(right - left));
                    cosStreamContainer[PdfNames.Height] = new PdfCosNumber(Math.Abs(top - bottom));
                    matrix = new double[6] { -1, 0, 0, -1, right, top };
                    break;
                // Maps (x,y) to (y - bottom, right - x), so (left,bottom) goes to (0, right-left)
                // and (right,top) to (top-bottom, 0).
                case 90:
                case -270:
                    cosStreamContainer[PdfNames.Width] = new PdfCosNumber(Math.Abs(top - bottom));
                    cosStreamContainer[PdfNames.Height] = new PdfCosNumber(Math.Abs(right - left));
                    matrix = new double[6] { 0, -1, 1, 0, -bottom, right };   
                    break;
                // A plain shift; crop box [10 20 610 820] maps (10,20) to (0,0).
                case 0:
                    cosStreamContainer[PdfNames.Width] = new PdfCosNumber(Math.Abs(right - left));
                    cosStreamContainer[PdfNames.Height] = new PdfCosNumber(Math.Abs(top - bottom));
                    matrix = new double[6] { 1, 0, 0, 1, -left, -bottom };
                    break;
            }
            // BBox stays in page coordinates, while Matrix carries it into the range from 0 to
            // Width and 0 to Height.
            cosStreamContainer[PdfNames.BBox] = new PdfCosArray(cropBox);
            cosStreamContainer[PdfNames.Matrix] = new PdfCosArray(matrix);
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public override double Width
        {
            get
            {
                // Reads the Width entry written by RebuildPath, with 0 passed as the fallback.
                return contentStreamContainer.ListRegistry(PdfNames.Width, 0);
            }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public override double Height
        {
            get
            {
                return contentStreamContainer.ListRegistry(PdfNames.Height, 0);
            }
        }

        /// <summary>
        /// Gets the separation info.
        /// </summary>
        public PdfSeparationInfo SeparationInfo
        {
            get
            {
                return m_separationInfo;
            }
            // Only code in the same assembly can assign the separation info.
            internal set
            {
                m_separationInfo = value;
            }
        }
    }
}
