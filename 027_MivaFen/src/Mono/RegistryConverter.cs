/*
 * Reads a small OpenType table made of a 16-bit version, a 16-bit item count and that many 16-bit
 * items, and exposes them as settable properties. The isValid flag is passed by reference to each
 * read helper from OtfTable, so problems during reading are recorded on the table itself.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Mono
{
    internal class RegistryConverter : OtfTable
    {

        #region Private Fields

        private ushort version;

        private ushort itemCount;

        private ushort[] items;

        #endregion Private Fields

        #region Constructors and Destructors

        internal RegistryConverter()
        {
        }

        #endregion Constructors and Destructors

        #region Properties

        internal ushort InsertTextFile
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        internal ushort DisposeActivity
        {
            get
            {
                return this.itemCount;
            }
            set
            {
                this.itemCount = value;
            }
        }

        internal ushort[] BatchBuildPackage
        {
            get
            {
                return this.items;
            }
            set
            {
                this.items = value;
            }
        }

        #endregion Properties

        #region Methods

        internal static RegistryConverter LoadGroup(Stream stream, int length)
        {
            long streamPosition = stream.Position;

            RegistryConverter table = new RegistryConverter();

            if (length > 0)
            {
                // A positive length marks the table invalid when it would run past the end of the
                // stream; zero or a negative value skips this check.
                table.IsValid = streamPosition + length <= stream.Length;
            }

            table.version = ExitBitmap(stream, ref table.isValid);
            table.itemCount = ExitBitmap(stream, ref table.isValid);

            // The array size comes straight from the count just read, so it holds up to 65535
            // items.
            table.items = new ushort[table.itemCount];

            UncheckNode(stream, table.items, ref table.isValid);

            return table;
        }

        #endregion Methods
    }
}
