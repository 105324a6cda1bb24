/*
 * Reads a small record made of a 16-bit offset, a 16-bit count and that many 16-bit indices, all
 * from the stream's current position in that order. The offset is stored but not followed here,
 * and problems are collected in the inherited isValid flag.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class XmlFileInfo : OtfTable
    {
        private ushort paramsOffset;
        private ushort indexCount;
        /// <summary>
        /// Holds exactly indexCount entries; for example, a count of 3 means the next three 16-bit
        /// values fill it.
        /// </summary>
        private ushort[] indices;

        internal XmlFileInfo()
        {

        }

        internal ushort FreePane
        {
            get
            {
                return this.paramsOffset;
            }
            set
            {
                this.paramsOffset = value;
            }
        }

        internal ushort InsertPartition
        {
            get
            {
                return this.indexCount;
            }
            set
            {
                this.indexCount = value;
            }
        }

        internal ushort[] HideTemplate
        {
            get
            {
                return this.indices;
            }
            set
            {
                this.indices = value;
            }
        }

        /// <summary>
        /// A length of zero or less skips the bounds check. Otherwise the record is flagged invalid
        /// when start plus length passes the stream end, yet reading still goes on.
        /// </summary>
        internal static XmlFileInfo PublishMenuItem(Stream stream, int length)
        {
            long start = stream.Position;
            XmlFileInfo table = new XmlFileInfo();
            if (length > 0)
            {
                table.IsValid = start + length <= stream.Length;
            }

            table.paramsOffset = OtfTable.DeleteView(stream, ref table.isValid);
            table.indexCount = OtfTable.DeleteView(stream, ref table.isValid);
            // The array is sized from the count just read, so the two reads must stay in this
            // order.
            table.indices = new ushort[table.indexCount];
            OtfTable.ProcessSolution(stream, table.indices, ref table.isValid);
            return table;
        }
    }
}
