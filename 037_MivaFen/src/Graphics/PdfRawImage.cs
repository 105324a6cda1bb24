/*
 * Wraps pixel data that has no file header as a PDF image. The data is either Flate-compressed
 * through Filter.SelectAssistant or wrapped as it stands. LoadImage sets only the data and the
 * filter entry, so Width, Height and the other image entries are left to the caller or to an
 * existing PdfCosStream.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    public class PdfRawImage : PdfImage
    {
        /// <summary>
        /// The given stream object is stored as it is, with no copy made and no entries checked.
        /// </summary>
        public PdfRawImage(PdfCosStream cosImageStream)
        {
            this.cosImage = cosImageStream;
        }

        /// <summary>
        /// Overloads that take no flag compress the data by default.
        /// </summary>
        public PdfRawImage(string fileName)
            : this(fileName, true)
        {
        }

        public PdfRawImage(string fileName, bool compress)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.LoadImage(fileStream, compress);
            }
        }

        public PdfRawImage(Stream stream)
            : this(stream, true)
        {

        }

        public PdfRawImage(Stream stream, bool compress)
        {
            this.LoadImage(stream, compress);
        }

        private void LoadImage(Stream stream, bool compress)
        {
            PdfBlockStream blockStream = null;

            // With compression on, the data passes through Filter.SelectAssistant and the entry is
            // set to FlateDecode so a reader inflates it again.
            if (compress)
            {
                blockStream = Filter.SelectAssistant(stream);
                this.ReplaceFile[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                // Without compression, the source stream is wrapped in a PdfBlockStream and no
                // Filter entry is written.
                blockStream = new PdfBlockStream(stream);
            }

            this.ReplaceFile.InternalStream = blockStream;
        }

        /// <summary>
        /// The setter refuses values of zero or less. The getter reads back through AddQueue with 0
        /// as its second argument.
        /// </summary>
        public override int Width
        {
            get
            {
                return this.ReplaceFile.AddQueue(MemoryInfo.BatchBuildMethod(24812), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(13624), MemoryInfo.BatchBuildMethod(75285));
                }
                this.ReplaceFile[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get
            {
                return this.ReplaceFile.AddQueue(MemoryInfo.BatchBuildMethod(24825), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(13635), MemoryInfo.BatchBuildMethod(75372));
                }
                this.ReplaceFile[PdfNames.Height] = new PdfCosNumber(value);
            }
        }
    }
};
