/*
 * Keeps a whole bitmap data table in memory so that images can be pulled out at offsets found
 * elsewhere. DeployVector seeks the in-memory copy and reads optional metrics followed by a
 * length-prefixed image.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class TextFileContext
        : OtfTable
    {
        private const int lineToken = 4;

        private MemoryStream dataStream;

        internal TextFileContext()
        {
            this.tag = 0x43424454;		// "CBDT"
        }

        internal static TextFileContext ReplaceProcess(Stream stream, uint length)
        {
            long offset = stream.Position;
            TextFileContext system = new TextFileContext();

            if (length > 0)
                system.IsValid = offset + length <= stream.Length;

            // Reads up to length bytes, clamped to what the stream still holds. A zero length
            // gives an empty buffer.
            long size = System.Math.Min((long)length, System.Math.Max(0L, stream.Length - offset));
            system.tableData = new byte[size];
            int bytesRead = stream.Read(system.tableData, 0, (int)size);

            // Offsets given to DeployVector are therefore measured from the table's first byte.
            system.dataStream = new MemoryStream(system.tableData);

            return system;
        }

        internal byte[] DeployVector(uint offset, ushort imageFormat, out EmulatorSite smallMetrics, out ConfigDictionary bigMetrics)
        {
            smallMetrics = null;
            bigMetrics = null;
            byte[] data = null;
            bool tmp = true;
            long position = dataStream.Seek(offset, SeekOrigin.Begin);

            // Format 17 reads small metrics first, 18 reads the eight-byte metrics, and 19 reads
            // no metrics. Any other value returns null with both metrics outputs null.
            switch (imageFormat)
            {
                case 17:
                    smallMetrics = EmulatorSite.ReplaceProcess(this.dataStream, 0);
                    data = this.ReadImageData(ref tmp);
                    break;
                case 18:
                    bigMetrics = ConfigDictionary.ReplaceProcess(this.dataStream, 0);
                    data = this.ReadImageData(ref tmp);
                    break;
                case 19:
                    data = this.ReadImageData(ref tmp);
                    break;

            }
            return data;
        }

        /// <summary>
        /// Reads a 32-bit size and then that many bytes, clamped to what remains. For example, a
        /// size of 500 with 200 bytes left gives 200 bytes.
        /// </summary>
        private byte[] ReadImageData(ref bool valid)
        {
            uint size = OtfTable.InsertDirectory(this.dataStream, ref valid);
            long available = System.Math.Max(0L, this.dataStream.Length - this.dataStream.Position);
            byte[] data = new byte[System.Math.Min((long)size, available)];
            this.dataStream.Read(data, 0, data.Length);
            return data;
        }
    }
}
