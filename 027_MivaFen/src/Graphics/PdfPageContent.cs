/*
 * Turns a page dictionary into a form XObject so the page's existing content can be drawn as one
 * object. Its /Contents, whether a single stream, an array or absent, becomes one internal stream
 * with the page's /Resources and /Group. It uses the crop box, or else the media box, as /BBox. A
 * matrix derived from /Rotate maps that box to an upright area starting at the origin. Width and
 * Height are stored as separate entries, so rotated pages report their displayed size rather than
 * the raw box size.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents page content as form XObject so it can be drawn over. 
    /// </summary>
    public class PdfPageContent : PdfFormXObject
    {
        /// <summary>
        /// The base constructor already binds Graphics to the new empty stream, and
        /// CreatePageBasedOn then fills that same stream from the page.
        /// </summary>
        internal PdfPageContent(PdfCosDictionary cosPage)
            : base(new PdfCosStream())
        {
            // A fresh uppercase GUID gives each wrapped page a distinct /Name beginning with FRM.
            string guid = System.Guid.NewGuid().ToString().ToUpper();
            this.ContentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            this.ContentStreamContainer[PdfNames.Name] = new PdfCosName("FRM" + guid);
            this.CreatePageBasedOn(cosPage);
        }

        private void CreatePageBasedOn(PdfCosDictionary cosPage)
        {
            // /Contents is normalised into an array first, so the merging code below handles every
            // case the same way.
            object cosPageContent = cosPage[PdfNames.Contents];
            // merge content streams into single PdfBlockStream
            PdfCosStream cosPageContentStream = cosPageContent as PdfCosStream;
            PdfCosArray cosPageContentArray = null;
            if (cosPageContentStream == null)
            {
                cosPageContentArray = cosPage[PdfNames.Contents] as PdfCosArray;

                // no content at all 
                if (cosPageContentArray == null || cosPageContentArray.Length == 0)
                {
                    // A page with no content streams, or an empty array, becomes a form holding
                    // one empty stream.
                    PdfCosStream cosEmptyStream = new PdfCosStream();
                    cosEmptyStream.InternalStream = new PdfBlockStream();
                    cosPageContentArray = new PdfCosArray();
                    cosPageContentArray.Add(cosEmptyStream);
                }
            }
            else
            {
                cosPageContentArray = new PdfCosArray();
                cosPageContentArray.Add(cosPageContentStream);
            }
            // get page dimensions
            PdfCosArray cosMediaBox = cosPage[PdfNames.MediaBox] as PdfCosArray;
            // If there is no /CropBox, the media box is used for both the bounding box and the
            // size calculation.
            PdfCosArray cosCropBox = cosPage[PdfNames.CropBox] as PdfCosArray;
            if (cosCropBox == null)
            {
                cosCropBox = cosMediaBox;
            }

            // implement page content as form xobject
            PdfCosStream formStream = ContentStreamContainer as PdfCosStream;

            formStream[PdfNames.Type] = PdfNames.XObject;
            formStream[PdfNames.Subtype] = PdfNames.Form;
            // page does not have BBox 
            formStream[PdfNames.BBox] = cosCropBox;
            // /Group is copied as is, including null when the page has none.
            formStream[PdfNames.Group] = cosPage[PdfNames.Group];
            // merge content into single block stream

            if (cosPageContentArray.Length > 1)
            {
                formStream.InternalStream = new PdfBlockStream();
                for (int i = 0; i < cosPageContentArray.Length; ++i)
                {
                    cosPageContentStream = cosPageContentArray[i] as PdfCosStream;
                    if (cosPageContentStream != null)
                    {
                        // Each part is written decoded. A space byte (32) follows it, so the last
                        // operator of one part and the first of the next cannot run together.
                        cosPageContentStream.DecodedStream.WriteTo(formStream.InternalStream);
                        formStream.InternalStream.WriteByte(32);
                    }
                }
                // The merged bytes are passed through Filter.UncheckNode and marked /FlateDecode,
                // the same pairing PdfRawImage uses when compressing.
                formStream.InternalStream = Filter.UncheckNode(formStream.InternalStream);
                formStream[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                // A single stream is reused without decoding: its bytes and its /Filter are taken
                // over together, so they must stay matched.
                formStream.InternalStream = (cosPageContentArray[0] as PdfCosStream).InternalStream;
                formStream[PdfNames.Filter] = (cosPageContentArray[0] as PdfCosStream)[PdfNames.Filter];
            }


            // The page's /Resources dictionary is shared, not copied, and is set only when the
            // page has one.
            PdfCosDictionary resources = cosPage[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                formStream[PdfNames.Resources] = resources;
            }

            // calculate appropriate bbox, matrix of page content stream
            double x1 = cosCropBox.GetElementAsNumber(0);
            double y1 = cosCropBox.GetElementAsNumber(1);
            double x2 = cosCropBox.GetElementAsNumber(2);
            double y2 = cosCropBox.GetElementAsNumber(3);
            double[] bbox = new double[4];
            double[] matrix = null;
            bbox[0] = x1;
            bbox[1] = y1;
            bbox[2] = x2;
            bbox[3] = y2;

            int rotate = cosPage.ChangeConnection("Rotate", 0);
            // C# % keeps the sign, so 450 becomes 90 and -90 stays -90. Values that are not
            // multiples of 90 fall to the default case.
            rotate = rotate % 360;
            switch (rotate)
            {
                case 90:
                case -270:
                    formStream["Width"] = new PdfCosNumber(Math.Abs(y2 - y1));
                    formStream["Height"] = new PdfCosNumber(Math.Abs(x2 - x1));
                    // For a 90 degree turn with box [0 0 612 792], Width is 792 and Height is 612.
                    // The matrix [0 -1 1 0 0 612] maps (x, y) to (y, 612 - x), so corner (612, 0)
                    // lands at (0, 0).
                    matrix = new double[6] { 0, -1, 1, 0, -y1, x2 };
                    break;
                case 180:
                case -180:
                    formStream["Width"] = new PdfCosNumber(Math.Abs(x2 - x1));
                    formStream["Height"] = new PdfCosNumber(Math.Abs(y2 - y1));
                    // For 180 degrees, a point is mirrored through the box's far corner: (x, y)
                    // goes to (x2 - x, y2 - y).
                    matrix = new double[6] { -1, 0, 0, -1, x2, y2 };
                    break;
                case -90:
                case 270:
                    formStream["Width"] = new PdfCosNumber(Math.Abs(y2 - y1));
                    formStream["Height"] = new PdfCosNumber(Math.Abs(x2 - x1));
                    // For 270 degrees, (x, y) goes to (y2 - y, x - x1), which again fills 0..Width
                    // by 0..Height with the sides swapped.
                    matrix = new double[6] { 0, 1, -1, 0, y2, -x1 };
                    break;
                default: // rotate 0 or 360
                    formStream["Width"] = new PdfCosNumber(Math.Abs(x2 - x1));
                    formStream["Height"] = new PdfCosNumber(Math.Abs(y2 - y1));
                    // With no rotation, the box is only shifted to the origin, so a crop box
                    // starting at (10, 20) is moved by (-10, -20).
                    matrix = new double[6] { 1, 0, 0, 1, -x1, -y1 };
                    break;
            }

            // /BBox is replaced by a new array with the crop box values, so later edits do not
            // reach the page's own CropBox array.
            formStream[PdfNames.BBox] = new PdfCosArray(bbox);
            formStream[PdfNames.Matrix] = new PdfCosArray(matrix);
        }

        /// <summary>
        /// Represents width of form xobject.
        /// </summary>
        public override double Width
        {
            get
            {
                // The width is read from the "Width" entry written by CreatePageBasedOn, which
                // already accounts for rotation. It is 0 if that entry is missing.
                return this.contentStreamContainer.ToggleAssembly("Width", 0);
            }
        }

        /// <summary>
        /// Represents height of form xobject.
        /// </summary>
        public override double Height
        {
            get
            {
                // The height works the same way, and the base SortTemplate uses this value for its
                // Y flip.
                return this.contentStreamContainer.ToggleAssembly("Height", 0);
            }
        }

        private PdfSeparationInfo separationInfo;

        /// <summary>
        /// Represents page information used during document separation.
        /// </summary>
        public PdfSeparationInfo SeparationInfo
        {
            get
            {
                return this.separationInfo;
            }
            internal set
            {
                // Only code inside the library can set the separation info; outside callers can
                // only read it.
                this.separationInfo = value;
            }
        }
    }
}
