using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a bmp image.
    /// </summary>
    public class PdfBmpImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the PdfBmpImage class.
        /// </summary>
        /// <param name="stream">The stream containing bmp image data.</param>
        public PdfBmpImage(System.IO.Stream stream)
        {
            this.ReduceGroup(stream);
        }

        /// <summary>
        /// Initializes a new instance of the PdfBmpImage class.
        /// </summary>
        /// <param name="fileName">The name of the file containing bmp image data.</param>
        public PdfBmpImage(string fileName)
        {
            // The file is read completely during construction and closed afterwards.
            using (System.IO.FileStream fileStream = System.IO.File.OpenRead(fileName))
            {
                this.ReduceGroup(fileStream);
            }
        }

        internal void ReduceGroup(System.IO.Stream stream)
        {
            SymbolEventArgs bmpImage = new SymbolEventArgs();
            bmpImage.GenerateToolbar(stream);
            this.OrderEditor = bmpImage.FindTemplate();

            // The colour space is taken from the image dictionary that the loader produced.
            this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(this.OrderEditor[PdfNames.ColorSpace]);
        }

        /// <summary>
        /// Gets or sets the width, in points, of the specified image.
        /// </summary>
        public override int Width
        {
            get
            {
                // A missing entry reads as 0, while the setter rejects values of 0 or less.
                return this.OrderEditor.SplitCommand(ActivatorEditor.ConnectActivity(26264), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(13624), ActivatorEditor.ConnectActivity(73631));
                }
                this.OrderEditor[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the height, in points, of the specified image.
        /// </summary>
        public override int Height
        {
            get
            {
                return this.OrderEditor.SplitCommand(ActivatorEditor.ConnectActivity(26277), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(13635), ActivatorEditor.ConnectActivity(73718));
                }
                this.OrderEditor[PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        internal static bool BatchBuildDatabase(System.IO.Stream stream)
        {
            byte[] id = new byte[2];
            // Detects the "BM" signature and then seeks back two bytes; Read can return fewer
            // bytes, so this needs a seekable stream positioned at the image start.
            stream.Read(id, 0, 2);
            long position = stream.Seek(-2, System.IO.SeekOrigin.Current);
            return ((id[0] == (byte)'B') && (id[1] == (byte)'M'));
        }
    }
}
