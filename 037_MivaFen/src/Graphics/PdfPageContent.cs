/*
 * Turns a page dictionary into a form XObject that can be drawn on another page. It takes the
 * page's content, resources, transparency group and visible box, and folds in the page's Rotate
 * value. The page's content streams are merged into this object's single stream: concatenated and
 * refiltered when there are several, reused as-is when there is one. The box comes from CropBox,
 * or MediaBox when CropBox is missing. Width, Height and Matrix are then derived from the page
 * rotation, and Width and Height are stored as their own entries. The overridden Width and Height
 * properties read those entries, so a rotated page reports its visible, swapped size rather than
 * the BBox span.
 */
using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Provides a way to draw a content of the pdf page on the another pdf page as a form x-object.
    /// </summary>
    public class PdfPageContent : PdfFormXObject
    {
        private PdfSeparationInfo m_separationInfo;

        /// <summary>
        /// The base call runs the PdfFormXObject stream constructor, which binds Graphics to this
        /// stream. HideVector then replaces that stream's data and most of its entries.
        /// </summary>
        internal PdfPageContent(Core.Cos.PdfCosDictionary cosPage)
            : base(new Core.Cos.PdfCosStream())
        {
            // The name ends in an upper-case hyphenated GUID, so each instance gets a distinct
            // Name.
            Guid guid = Guid.NewGuid();
            string name = guid.ToString("D").ToUpper();

            this.ContentStreamContainer[Core.PdfNames.Subtype] = Core.PdfNames.Form;
            this.ContentStreamContainer[Core.PdfNames.Name] = new Core.Cos.PdfCosName("PdfExtraLibPageContentXObject" + name);
            this.HideVector(cosPage);
        }

        private void HideVector(Core.Cos.PdfCosDictionary cosPage)
        {
            Core.Cos.PdfCosArray contents = null;

            // Contents may be one stream, an array of streams, or absent. An absent entry is
            // treated as a single empty stream, so contents always holds at least one element.
            var singleContent = cosPage[Core.PdfNames.Contents] as Core.Cos.PdfCosStream;
            if (singleContent == null)
            {
                contents = cosPage[Core.PdfNames.Contents] as Core.Cos.PdfCosArray;

                if (contents == null)
                {
                    var cosContentStream = new Core.Cos.PdfCosStream();
                    cosContentStream.InternalStream = new Core.PdfBlockStream();

                    contents = new Core.Cos.PdfCosArray();
                    contents.Add(cosContentStream);
                }
            }
            else
            {
                contents = new Core.Cos.PdfCosArray();
                contents.Add(singleContent);
            }

            var mediaBox = cosPage[Core.PdfNames.MediaBox] as Core.Cos.PdfCosArray;

            var cropBox = cosPage[Core.PdfNames.CropBox] as Core.Cos.PdfCosArray;
            if (cropBox == null)
            {
                cropBox = mediaBox;
            }

            var cosContainer = this.ContentStreamContainer as Core.Cos.PdfCosStream;
            cosContainer[Core.PdfNames.Type] = Core.PdfNames.XObject;
            cosContainer[Core.PdfNames.Subtype] = Core.PdfNames.Form;
            cosContainer[Core.PdfNames.BBox] = cropBox;
            // The page's Group entry is copied as-is, including when the page has none.
            cosContainer[Core.PdfNames.Group] = cosPage[Core.PdfNames.Group];

            // Several streams are decoded and joined with a space byte between them, so tokens at
            // the end of one stream and the start of the next stay separate. Entries that are not
            // streams are skipped. The joined data goes through SelectAssistant, and Filter is set
            // to FlateDecode.
            if (contents.Length > 1)
            {
                cosContainer.InternalStream = new Core.PdfBlockStream();

                for (int i = 0; i < contents.Length; i++)
                {
                    singleContent = contents[i] as Core.Cos.PdfCosStream;

                    if (singleContent != null)
                    {
                        singleContent.DecodedStream.WriteTo(cosContainer.InternalStream);
                        cosContainer.InternalStream.WriteByte(0x20);
                    }
                }

                cosContainer.InternalStream = Core.Filters.Filter.SelectAssistant(cosContainer.InternalStream);
                cosContainer[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
            }
            else
            {
                // A single stream's stored bytes and its Filter entry are reused without decoding.
                cosContainer.InternalStream = (contents[0] as Core.Cos.PdfCosStream).InternalStream;
                cosContainer[Core.PdfNames.Filter] = (contents[0] as Core.Cos.PdfCosStream)[Core.PdfNames.Filter];
            }

            var resources = cosPage[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
            if (resources != null)
            {
                cosContainer[Core.PdfNames.Resources] = resources;
            }

            double llX = cropBox.GetElementAsNumber(0);
            double llY = cropBox.GetElementAsNumber(1);
            double urX = cropBox.GetElementAsNumber(2);
            double urY = cropBox.GetElementAsNumber(3);

            double[] bBoxValues = new double[4];

            double[] matrixValues = null;

            bBoxValues[0] = llX;
            bBoxValues[1] = llY;
            bBoxValues[2] = urX;
            bBoxValues[3] = urY;

            // Rotate defaults to 0 and is reduced to 0–359: −90 becomes 270, and 450 becomes 90.
            // Values that are not multiples of 90 match no case, so no Width or Height is written
            // and the getters return 0.
            int rotation = cosPage.AddQueue("Rotate", 0);
            rotation = rotation % 360;
            if (rotation < 0)
            {
                rotation += 360;
            }

            switch (rotation)
            {
                case 0:
                    cosContainer["Width"] = new Core.Cos.PdfCosNumber(System.Math.Abs(urX - llX));
                    cosContainer["Height"] = new Core.Cos.PdfCosNumber(System.Math.Abs(urY - llY));
                    matrixValues = new double[] { 1, 0, 0, 1, -llX, -llY };
                    break;
                case 90:
                    cosContainer["Width"] = new Core.Cos.PdfCosNumber(System.Math.Abs(urY - llY));
                    cosContainer["Height"] = new Core.Cos.PdfCosNumber(System.Math.Abs(urX - llX));
                    // For a CropBox of [0 0 612 792] at 90°, Width is 792, Height is 612 and the
                    // matrix is [0 −1 1 0 0 612]. It maps (x, y) to (y, 612 − x), so corner (612,
                    // 0) lands at the origin and (0, 792) at (792, 612).
                    matrixValues = new double[] { 0, -1, 1, 0, -llY, urX };
                    break;
                case 180:
                    cosContainer["Width"] = new Core.Cos.PdfCosNumber(System.Math.Abs(urX - llX));
                    cosContainer["Height"] = new Core.Cos.PdfCosNumber(System.Math.Abs(urY - llY));
                    matrixValues = new double[] { -1, 0, 0, -1, urX, urY };
                    break;
                case 270:
                    cosContainer["Width"] = new Core.Cos.PdfCosNumber(System.Math.Abs(urY - llY));
                    cosContainer["Height"] = new Core.Cos.PdfCosNumber(System.Math.Abs(urX - llX));
                    matrixValues = new double[] { 0, 1, -1, 0, urY, -llX };
                    break;
            }

            // The BBox is rebuilt as a new array from the four crop values, replacing the page's
            // own array assigned earlier.
            cosContainer[Core.PdfNames.BBox] = new Core.Cos.PdfCosArray(bBoxValues);
            cosContainer[Core.PdfNames.Matrix] = new Core.Cos.PdfCosArray(matrixValues);
        }

        /// <summary>
        /// Gets the width of the page content.
        /// </summary>
        public override double Width
        {
            // Reads the stored Width entry, set to the rotation-swapped size, with 0 when it is
            // absent.
            get { return this.contentStreamContainer.OrderView("Width", 0d); }
        }

        /// <summary>
        /// Gets the height of the page content.
        /// </summary>
        public override double Height
        {
            get { return this.contentStreamContainer.OrderView("Height", 0d); }
        }

        /// <summary>
        /// Gets information about separation data for the page content.
        /// </summary>
        public PdfSeparationInfo SeparationInfo
        {
            get { return this.m_separationInfo; }
            internal set { this.m_separationInfo = value; }
        }
    }
}
