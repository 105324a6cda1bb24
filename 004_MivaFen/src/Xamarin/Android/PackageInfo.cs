/*
 * Reads a table whose first ushort selects one of two layouts and hands the stream to the matching
 * reader. Index queries are answered through the inherited categoryID helper.
 */
namespace MivaFen.Xamarin.Android
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class PackageInfo : VectorManager
    {
        protected ushort lineToken;
        protected short lastWrapper;
        protected short addressMap;
        protected PartitionHelper categoryID;

        public PackageInfo() : base()
        {
        }

        internal ushort OpenDrive
        {
            get { return this.lineToken; }
            set { this.lineToken = value; }
        }

        internal static PackageInfo SearchSymbol(Stream stream)
        {
            long tableStart = stream.Position;

            PackageInfo result = null;

            bool isValid = true;
            ushort format = OtfTable.UncheckLine(stream, ref isValid);

            if (isValid)
            {
                // Steps back over the two bytes of the format just read, so the chosen reader
                // starts at the format field itself.
                long pos = stream.Seek(-2, SeekOrigin.Current);

                // A format other than 1 or 2, or a failed read, returns null.
                switch (format)
                {
                    case 1:
                        result = PluginStream.ChangeToolbar(stream);
                        break;
                    case 2:
                        result = ConfigQueue.RegisterNetwork(stream);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Both index methods delegate to categoryID without a null check, so it must hold a
        /// PartitionHelper before either is called.
        /// </summary>
        internal override bool SaveDirectory(int index)
        {
            return categoryID.SaveDirectory(index);
        }

        internal int RebuildClient(int index)
        {
            return categoryID.ResolveDialog(index);
        }
    }
}
