/*
 * Reads a page's boundary boxes and rotation from its dictionary once, at construction, and
 * exposes them read-only. Each box field is set only when the lookup for its key yields an array,
 * and rotation only when it yields a number, so absent or differently typed entries leave null or
 * 0. Width and Height prefer the crop box, fall back to the media box, and swap the box's sides
 * for any rotation other than 0 or 180.
 */
using System;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Core
{
    /// <summary>
    /// Represents the page with user space coordinates, info and shift information.
    /// </summary>
    public class PdfPageInfo
    {
        private PdfStandardRectangle mediaBox;
        private PdfStandardRectangle cropBox;
        private PdfStandardRectangle artBox;
        private PdfStandardRectangle trimBox;
        private PdfStandardRectangle bleedBox;
        private int rotation;
        /// <summary>
        /// Null until assigned through the internal setter of SeparationInfo; the constructor never
        /// sets it.
        /// </summary>
        private PdfSeparationInfo separationInfo;

        internal PdfPageInfo(PdfCosDictionary dictionary)
        {
            // Each box follows the same pattern: a missing entry or a non-array value leaves the
            // field null, and the matching property then returns null.
            PdfCosArray MediaBox = ControlStack.CheckBuilder(dictionary, PdfNames.MediaBox) as PdfCosArray;
            if (MediaBox != null) this.mediaBox = new PdfStandardRectangle(MediaBox);


            PdfCosArray CropBox = ControlStack.CheckBuilder(dictionary, PdfNames.CropBox) as PdfCosArray;
            if (CropBox != null) this.cropBox = new PdfStandardRectangle(CropBox);

            PdfCosArray ArtBox = ControlStack.CheckBuilder(dictionary, PdfNames.ArtBox) as PdfCosArray;
            if (ArtBox != null) this.artBox = new PdfStandardRectangle(ArtBox);

            PdfCosArray TrimBox = ControlStack.CheckBuilder(dictionary, PdfNames.TrimBox) as PdfCosArray;
            if (TrimBox != null) this.trimBox = new PdfStandardRectangle(TrimBox);

            PdfCosArray BleedBox = ControlStack.CheckBuilder(dictionary, PdfNames.BleedBox) as PdfCosArray;
            if (BleedBox != null) this.bleedBox = new PdfStandardRectangle(BleedBox);

            PdfCosNumber Rotate = ControlStack.CheckBuilder(dictionary, PdfNames.Rotate) as PdfCosNumber;
            // Stored as given, through the field rather than the Rotation setter, so a value such
            // as -90 or 450 is kept as is here.
            if (Rotate != null) this.rotation = (int)Rotate.Value;
        }

        /// <summary>
        /// Gets media box rectangle.
        /// </summary>
        public PdfStandardRectangle MediaBox { get { return this.mediaBox; } }

        /// <summary>
        /// Gets crop box rectangle.
        /// </summary>
        public PdfStandardRectangle CropBox { get { return this.cropBox; } }

        /// <summary>
        /// Gets art box rectangle.
        /// </summary>
        public PdfStandardRectangle ArtBox { get { return this.artBox; } }

        /// <summary>
        /// Gets trim box rectangle.
        /// </summary>
        public PdfStandardRectangle TrimBox { get { return this.trimBox; } }

        /// <summary>
        /// Gets bleed box rectangle.
        /// </summary>
        public PdfStandardRectangle BleedBox { get { return this.bleedBox; } }

        /// <summary>
        /// Gets page width from media or crop box.
        /// Takes page rotation into account.
        /// </summary>
        public double Width
        {
            get
            {
                // Math.Abs maps -180 to 180, so it keeps the unswapped case, while -90, 90 and 270
                // all reach the default branch and swap.
                int rotateAngle = Math.Abs(this.Rotation);

                PdfStandardRectangle box = this.CropBox;

                if (box == null)
                {
                    box = this.MediaBox;
                }

                if (box != null)
                {
                    // Any angle other than 0 and 180, including 45 or 450, takes the default
                    // branch: a 100 by 200 box rotated 90 reports a Width of 200.
                    switch (rotateAngle)
                    {
                        case 0:
                        case 180:
                            return box.Width;
                        default:
                            return box.Height;
                    }
                }

                // Returns 0 when neither the crop box nor the media box was present.
                return 0;
            }
        }

        /// <summary>
        /// Gets page height from media or crop box.
        /// Takes page rotation into account.
        /// </summary>
        public double Height
        {
            get
            {
                int rotateAngle = Math.Abs(this.Rotation);

                PdfStandardRectangle box = this.CropBox;
 
                if (box == null)
                {
                    box = this.MediaBox;
                }

                if (box != null)
                {
                    switch (rotateAngle)
                    {
                        case 0:
                        case 180:
                            return box.Height;
                        default:
                            return box.Width;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets page rotation angle.
        /// </summary>
        public int Rotation
        {
            get
            {   
                return this.rotation;
            }
            internal set
            {
                this.rotation = value;

                // Folds the value into 0 to 359 by whole turns: -90 becomes 270, 450 becomes 90
                // and 720 becomes 0.
                while (this.rotation < 0)
                    this.rotation += 360;


                while (this.rotation >= 360)
                    this.rotation -= 360;
            }
        }

        /// <summary>
        /// Gets seprataion info associated with this page.
        /// </summary>
        public PdfSeparationInfo SeparationInfo { get { return this.separationInfo; } internal set { this.separationInfo = value; } }
    }
}
