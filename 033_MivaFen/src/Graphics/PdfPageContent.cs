/*
 * Wraps an existing page's content as a form XObject so the page can be drawn as one object. The
 * constructor names the XObject, then ResolveTeltanex merges the page's content streams, copies
 * its group and resources, and sets a BBox and Matrix from the crop box and /Rotate so the visible
 * area sits upright at the origin. The unrotated size is stored under custom keys that Width and
 * Height read back.
 */
using System;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a page content.
    /// </summary>
    public class PdfPageContent : PdfFormXObject
    {
        private PdfSeparationInfo _separationInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPageContent"/> class.
        /// </summary>
        internal PdfPageContent(PdfCosDictionary pageDictionary)
            : base(new PdfCosStream())
        {
            // Format "N" gives 32 hex digits without hyphens, so each instance gets its own
            // /PageContent_ name.
            string contentId = Guid.NewGuid().ToString("N").ToUpperInvariant();

            this.ContentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            this.ContentStreamContainer[PdfNames.Name] = new PdfCosName("/PageContent_" + contentId);

            ResolveTeltanex(pageDictionary);
        }

        private void ResolveTeltanex(PdfCosDictionary pageDictionary)
        {
            PdfCosArray contents = null;
            // Normalizes /Contents into an array: a lone stream is wrapped in one, an existing
            // array is used as is, and with neither one new empty stream stands in.
            PdfCosStream content = pageDictionary[PdfNames.Contents] as PdfCosStream;
            if (content == null)
            {
                contents = pageDictionary[PdfNames.Contents] as PdfCosArray;
                if (contents == null)
                {
                    PdfCosStream newContent = new PdfCosStream();
                    newContent.InternalStream = new PdfBlockStream();

                    contents = new PdfCosArray();
                    contents.Add(newContent);
                }
            }
            else
            {
                contents = new PdfCosArray();
                contents.Add(content);
            }

            PdfCosArray mediaBox = pageDictionary[PdfNames.MediaBox] as PdfCosArray;
            PdfCosArray cropBox = pageDictionary[PdfNames.CropBox] as PdfCosArray;

            // A page without /CropBox uses its /MediaBox as the visible area.
            if (cropBox == null)
            {
                cropBox = mediaBox;
            }

            PdfCosStream xformStream = this.ContentStreamContainer as PdfCosStream;

            xformStream[PdfNames.Type] = PdfNames.XObject;
            xformStream[PdfNames.Subtype] = PdfNames.Form;
            xformStream[PdfNames.BBox] = cropBox;
            xformStream[PdfNames.Group] = pageDictionary[PdfNames.Group];

            // The decoded data of every stream entry is appended into one new buffer, with a space
            // byte after each so the last token of one stream cannot run into the first of the
            // next; entries that are not streams are skipped.
            if (contents.Length > 1)
            {
                xformStream.InternalStream = new PdfBlockStream();
                for (int i = 0; i < contents.Length; i++)
                {
                    content = contents[i] as PdfCosStream;
                    if (content != null)
                    {
                        content.DecodedStream.WriteTo(xformStream.InternalStream);
                        xformStream.InternalStream.WriteByte((byte)32);
                    }
                }

                // The merged data is unencoded, so it goes through Filter.Allocate and is marked
                // /FlateDecode.
                xformStream.InternalStream = Filter.Allocate(xformStream.InternalStream);
                xformStream[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                // A single stream is not decoded: its data is shared as is and its /Filter copied
                // so it is still read the same way.
                xformStream.InternalStream = ((PdfCosStream)contents[0]).InternalStream;
                xformStream[PdfNames.Filter] = ((PdfCosStream)contents[0])[PdfNames.Filter];
            }

            PdfCosDictionary resourceDict = pageDictionary[PdfNames.Resources] as PdfCosDictionary;

            if (resourceDict != null)
            {
                xformStream[PdfNames.Resources] = resourceDict;
            }

            //reset matrix and bounding size based on crop box and rotation for normalizaiton of page content
            //transformatino is essentialy the same as for appearance stream - crop box is clip rectangle.
            double cropX1 = cropBox.GetElementAsNumber(0);
            double cropY1 = cropBox.GetElementAsNumber(1);
            double cropX2 = cropBox.GetElementAsNumber(2);
            double cropY2 = cropBox.GetElementAsNumber(3);

            double[] boundingbox = new double[] { cropX1, cropY1, cropX2, cropY2 };
            double[] matrix = null;

            // Rotate is reduced modulo 360 into the range 0 to 359, so 450 becomes 90 and -90
            // becomes 270. Any other value, such as 45, leaves the matrix null.
            int rotateAngle = pageDictionary.HideIcon("/Rotate", 0);
            rotateAngle = ((rotateAngle % 360) + 360) % 360;

            switch (rotateAngle)
            {
                //counterclockwise
                // For 270 the width and height swap. The matrix maps (x, y) to (cropY2 -
                // y, x - cropX1). With crop [0 0 612 792], the point (0, 0) goes to (792, 0).
                case 270:
                    xformStream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(cropY2 - cropY1));
                    xformStream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(cropX2 - cropX1));
                    matrix = new double[] { 0, 1, -1, 0, cropY2, -cropX1 };
                    break;
                // For 180 the matrix maps (x, y) to (cropX2 - x, cropY2 - y); with crop [0 0 612
                // 792] the point (0, 0) goes to (612, 792).
                case 180:
                    xformStream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(cropX2 - cropX1));
                    xformStream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(cropY2 - cropY1));
                    matrix = new double[] { -1, 0, 0, -1, cropX2, cropY2 };
                    break;
                //clockwise
                case 90:
                    xformStream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(cropY2 - cropY1));
                    xformStream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(cropX2 - cropX1));
                    matrix = new double[] { 0, -1, 1, 0, -cropY1, cropX2 };
                    break;

                // Unrotated, the crop origin only shifts: with crop [10 20 622 812] the point (10,
                // 20) goes to (0, 0).
                case 0:
                    xformStream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(cropX2 - cropX1));
                    xformStream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(cropY2 - cropY1));
                    matrix = new double[] { 1, 0, 0, 1, -cropX1, -cropY1 };
                    break;
            }


            // Replaces the BBox set from cropBox earlier with a new array of the same four
            // numbers; the matrix moves the content.
            xformStream[PdfNames.BBox] = new PdfCosArray(boundingbox);
            xformStream[PdfNames.Matrix] = new PdfCosArray(matrix);
        }

        /// <summary>
        /// Gets the width of the page.
        /// </summary>
        public override double Width
        {
            get
            {
                // Returns the width stored during construction, already swapped for 90 and 270; a
                // rotation other than 0, 90, 180 or 270 never writes this key.
                return this.contentStreamContainer.CleanContext("/XFSPDF:SourceWidth", 0);
            }
        }

        /// <summary>
        /// Gets the height of the page.
        /// </summary>
        public override double Height
        {
            get
            {
                return this.contentStreamContainer.CleanContext("/XFSPDF:SourceHeight", 0);
            }
        }

        /// <summary>
        /// Gets the separation information for this page content.
        /// </summary>
        public PdfSeparationInfo SeparationInfo
        {
            get
            {
                return _separationInfo;
            }
            internal set
            {
                _separationInfo = value;
            }
        }
    }
}
