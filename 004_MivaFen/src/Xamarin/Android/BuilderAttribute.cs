/*
 * Reads an OtfTable-derived record from a stream in one fixed order: an optional ushort first,
 * then up to two ViewManager values, each read only when its format argument is nonzero.
 */
namespace MivaFen.Xamarin.Android
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class BuilderAttribute : OtfTable
    {
        private ushort activeKeywords;

        private ViewManager generatorCount;

        private ViewManager rootOutput;

        public BuilderAttribute()
        {
        }

        internal ushort AllocateTextFile
        {
            get { return this.activeKeywords; }
        }

        internal ViewManager EnableBitmap
        {
            get { return this.generatorCount; }
        }

        internal ViewManager RegisterActivator
        {
            get { return this.rootOutput; }
        }

        /// <summary>
        /// The parts are read back to back from the current position, so the flags must match what
        /// the stream holds. A skipped part stays 0 or null, and the ushort read can change the
        /// inherited isValid flag by reference.
        /// </summary>
        internal static BuilderAttribute SearchSymbol(Stream stream, bool readValue, short firstFormat, short secondFormat)
        {
            BuilderAttribute result = new BuilderAttribute();

            if (readValue)
            {
                result.activeKeywords = UncheckLine(stream, ref result.isValid);
            }

            if (firstFormat != 0)
            {
                result.generatorCount = ViewManager.DeployDomain(stream, firstFormat);
            }

            if (secondFormat != 0)
            {
                result.rootOutput = ViewManager.DeployDomain(stream, secondFormat);
            }

            return result;
        }
    }
}
