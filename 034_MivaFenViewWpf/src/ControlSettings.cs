/*
 * Reads one image data block: a single byte for the LZW minimum code size, then the compressed
 * data, which TemplateFactory.CloneMenu reads from the stream according to skipData.
 */
namespace MivaFen.View.Wpf
{
    using System.IO;

    /// <summary>
    /// Represents the image blocks that are necessary to construct the bitmap image and provide control data for its display.
    /// </summary>
    internal class ControlSettings
    {
        private byte lzwMinimumCodeSize;
        private byte[] compressedData;

        private ControlSettings()
        {
        }

        public byte LzwMinimumCodeSize
        {
            get
            {
                return this.lzwMinimumCodeSize;
            }

            set
            {
                this.lzwMinimumCodeSize = value;
            }
        }

        public byte[] CompressedData
        {
            get
            {
                return this.compressedData;
            }

            set
            {
                this.compressedData = value;
            }
        }

        /// <summary>
        /// This is the only way to create an instance. The stream must be positioned on the code
        /// size byte, because Read takes that byte first and the data after it.
        /// </summary>
        internal static ControlSettings BatchBuild(Stream stream, bool skipData)
        {
            var block = new ControlSettings();
            block.Read(stream, skipData);

            return block;
        }

        private void Read(Stream stream, bool skipData)
        {
            this.LzwMinimumCodeSize = (byte)stream.ReadByte();
            this.CompressedData = TemplateFactory.CloneMenu(stream, skipData);
        }
    }
}
