namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Reads resource data.
    /// </summary>
    internal class ReferenceScope
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceScope"/> class.
        /// </summary>
        public ReferenceScope()
        {
        }

        /// <summary>
        /// Splits the resource.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <param name="input">The input stream.</param>
        /// <returns></returns>
        internal static byte[] SplitToolbox(long offset, System.IO.Stream input)
        {
            int index;
            ushort flags;
            byte[] data;

            // This loop runs for index 1, 2 and 3, so it skips three bytes. The fourth header byte
            // is read next as the flags.
            for (index = 1; index < 4; index++)
            {
                input.ReadByte();
            }

            flags = (ushort)(input.ReadByte());
            // The flags byte is stored inverted. ReadByte returns -1 at end of stream, which
            // inverts to 0 and leaves every flag clear.
            flags = (ushort)~flags;

            // The rest of the stream sizes the buffer, so the stream must be seekable for Length
            // and Position to work.
            data = new byte[input.Length - input.Position];

            int bytesRead = input.Read(data, 0, data.Length);

            // Bit 0x20 of the inverted flags means that every payload byte is stored bit-inverted.
            if ((flags & 0x20) != 0)
            {
                for (int count = 0; count < data.Length; count++)
                {
                    data[count] = (byte)~data[count];
                }
            }

            return data;
        }
    }
}
