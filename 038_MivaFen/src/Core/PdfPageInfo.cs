/*
 * Reads a page dictionary's five boxes and its rotation once, at construction, and exposes them
 * read-only. Width and Height are derived from the crop box or media box together with the
 * rotation. Each entry is looked up through DiskSet.ConnectActivity, and a missing or non-array
 * entry leaves its box null. The rotation setter and SeparationInfo are internal, so only the
 * library can change them after construction.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using Mac = MivaFen.Xamarin.Mac;

namespace MivaFen.Core
{
    public class PdfPageInfo
    {
        /// <summary>
        /// Each box field stays null when the page lacks that entry.
        /// </summary>
        private PdfStandardRectangle mediaBox;
        private PdfStandardRectangle cropBox;
        private PdfStandardRectangle artBox;
        private PdfStandardRectangle trimBox;
        private PdfStandardRectangle bleedBox;
        /// <summary>
        /// Holds the raw Rotate number from the constructor, which bypasses the normalizing setter.
        /// Values such as -90 or 450 are kept as read until Rotation is set.
        /// </summary>
        private int rotation;
        private PdfSeparationInfo separationInfo;

        internal PdfPageInfo(PdfCosDictionary dictionary)
        {
            PdfCosArray mediaBox = Mac.DiskSet.ConnectActivity(dictionary, PdfNames.MediaBox) as PdfCosArray;
            if (mediaBox != null)
            {
                this.mediaBox = new PdfStandardRectangle(mediaBox);
            }

            PdfCosArray cropBox = Mac.DiskSet.ConnectActivity(dictionary, PdfNames.CropBox) as PdfCosArray;
            if (cropBox != null)
            {
                this.cropBox = new PdfStandardRectangle(cropBox);
            }

            PdfCosArray artBox = Mac.DiskSet.ConnectActivity(dictionary, PdfNames.ArtBox) as PdfCosArray;
            if (artBox != null)
            {
                this.artBox = new PdfStandardRectangle(artBox);
            }

            PdfCosArray trimBox = Mac.DiskSet.ConnectActivity(dictionary, PdfNames.TrimBox) as PdfCosArray;
            if (trimBox != null)
            {
                this.trimBox = new PdfStandardRectangle(trimBox);
            }

            PdfCosArray bleedBox = Mac.DiskSet.ConnectActivity(dictionary, PdfNames.BleedBox) as PdfCosArray;
            if (bleedBox != null)
            {
                this.bleedBox = new PdfStandardRectangle(bleedBox);
            }

            PdfCosNumber rotate = Mac.DiskSet.ConnectActivity(dictionary, PdfNames.Rotate) as PdfCosNumber;
            if (rotate != null)
            {
                rotation = (int)rotate.Value;
            }
        }

        public PdfStandardRectangle MediaBox
        {
            get
            {
                return mediaBox;
            }
        }

        public PdfStandardRectangle CropBox
        {
            get
            {
                return cropBox;
            }
        }

        public PdfStandardRectangle ArtBox
        {
            get
            {
                return artBox;
            }
        }

        public PdfStandardRectangle TrimBox
        {
            get
            {
                return trimBox;
            }
        }

        public PdfStandardRectangle BleedBox
        {
            get
            {
                return bleedBox;
            }
        }

        /// <summary>
        /// Uses CropBox, falls back to MediaBox, and returns 0.0 when both are null. Any rotation
        /// whose absolute value is not 0 or 180 swaps the sides: a 612 x 792 crop box with rotation
        /// 90 or -90 gives a Width of 792.
        /// </summary>
        public double Width
        {
            get
            {
                int rotation = Math.Abs(Rotation);
                PdfStandardRectangle box = CropBox;
                if (box == null)
                {
                    box = MediaBox;
                }

                if (box != null)
                {
                    switch (rotation)
                    {
                        case 0:
                        case 180:
                            return box.Width;
                        default:
                            return box.Height;
                    }
                }

                return 0.0;
            }
        }

        /// <summary>
        /// Mirrors Width: it picks the same box and returns Width instead of Height for rotations
        /// other than 0 and ±180.
        /// </summary>
        public double Height
        {
            get
            {
                int rotation = Math.Abs(Rotation);
                PdfStandardRectangle box = CropBox;
                if (box == null)
                {
                    box = MediaBox;
                }

                if (box != null)
                {
                    switch (rotation)
                    {
                        case 0:
                        case 180:
                            return box.Height;
                        default:
                            return box.Width;
                    }
                }

                return 0.0;
            }
        }

        public int Rotation
        {
            get
            {
                return rotation;
            }

            // Normalizes by whole turns into 0..359. For example, -90 becomes 270 and 720 becomes
            // 0.
            internal set
            {
                rotation = value;
                while (rotation < 0)
                {
                    rotation += 360;
                }

                while (rotation >= 360)
                {
                    rotation -= 360;
                }
            }
        }

        /// <summary>
        /// Not filled by the constructor, so it stays null until set internally.
        /// </summary>
        public PdfSeparationInfo SeparationInfo
        {
            get
            {
                return separationInfo;
            }

            internal set
            {
                separationInfo = value;
            }
        }
    }
}
