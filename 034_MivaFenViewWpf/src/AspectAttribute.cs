using System.IO;

namespace MivaFen.View.Wpf
{
    /// <summary>
    ///     Represents the Image Data for an image in a GIF file.
    /// </summary>
    internal class AspectAttribute
    {
        private AspectAttribute()
        {
        }

        /// <summary>
        ///     Initial number of bits per code.
        /// </summary>
        public byte LzwMinimumCodeSize { get; set; }

        /// <summary>
        ///     Data sub-blocks.
        /// </summary>
        public byte[] CompressedData { get; set; }

        /// <summary>
        ///     Decodes Image Data of an image in a GIF file.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        internal static AspectAttribute SearchTextFile(Stream stream, bool discard)
        {
            // The constructor is private, so instances are only made here, already decoded.
            var result = new AspectAttribute();
            result.Decode(stream, discard);
            return result;
        }

        /// <summary>
        ///     Decodes Image Data of an image in a GIF file.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        private void Decode(Stream stream, bool discard)
        {
            // The code size byte comes before the sub-blocks, so it must be read first. At end of
            // stream, ReadByte's -1 becomes 255 after the cast.
            LzwMinimumCodeSize = (byte)stream.ReadByte();
            // With discard set, this is null.
            CompressedData = TemplateCollection.ViewDomain(stream, discard);
        }
    }
}
