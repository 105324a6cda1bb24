/*
 * Reads six consecutive 16-bit values from the stream's current position and exposes each through
 * a get/set property. A positive length first checks that start + length fits inside the stream.
 * Every read then passes the same validity flag by reference, so all six reads update one record
 * flag.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class PathResolver: OtfTable
    {
        private ushort firstValue;
        private ushort secondValue;
        private ushort thirdValue;
        private ushort fourthValue;
        private ushort fifthValue;
        private ushort sixthValue;

        internal PathResolver() : base()
        {
        }

        internal ushort PrintMethod
        {
            get { return this.firstValue; }
            set { this.firstValue = value; }
        }

        internal ushort UncheckCommand
        {
            get { return this.secondValue; }
            set { this.secondValue = value; }
        }

        internal ushort RegisterResource
        {
            get { return this.thirdValue; }
            set { this.thirdValue = value; }
        }

        internal ushort GenerateNetwork
        {
            get { return this.fourthValue; }
            set { this.fourthValue = value; }
        }

        internal ushort CheckGroup
        {
            get { return this.fifthValue; }
            set { this.fifthValue = value; }
        }

        internal ushort CheckRegistry
        {
            get { return this.sixthValue; }
            set { this.sixthValue = value; }
        }

        /// <summary>
        /// The reads follow field order, so the properties match the stream order first to sixth;
        /// length only affects IsValid and does not limit how much is read.
        /// </summary>
        internal static PathResolver FreeBookmark(Stream stream, int length)
        {
            long start;
            PathResolver instance;

            start = stream.Position;
            instance = new PathResolver();
            if (length > 0)
                instance.IsValid = start + length <= stream.Length;
            instance.firstValue = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.secondValue = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.thirdValue = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.fourthValue = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.fifthValue = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.sixthValue = OtfTable.CloseDomain(stream, ref instance.isValid);
            return instance;
        }
    }
}
