/*
 * Sends bytes into a PackageAttribute encoder bound to a given output stream, either from an input
 * stream in 16 KB chunks or from a byte range. ClearSymbol finishes the encoder and rewinds the
 * output.
 */
using System.IO;

namespace MivaFen.Mono
{
    internal class ResourceDesigner
    {
        private Stream output;
        private PackageAttribute encoder;
        /// <summary>
        /// The buffer is shared across calls, so concurrent OpenToolbar calls on one instance would
        /// overwrite each other's chunks.
        /// </summary>
        private byte[] buffer = new byte[16384];

        internal ResourceDesigner(Stream output)
        {
            this.output = output;
            this.encoder = new PackageAttribute(output, SymbolQueue.previousName, ConfigEventArgs.childQuery);
        }

        internal void OpenToolbar(Stream input)
        {
            int read;

            // The loop reads until Read returns 0 and passes only the bytes actually read, so
            // short reads are handled.
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                this.encoder.DeployControl(buffer, 0, read);
            }
        }

        internal void OpenToolbar(byte[] data, int offset, int count)
        {
            int written = this.encoder.DeployControl(data, offset, count);
        }

        internal void ClearSymbol()
        {
            // This must come after the last write. The two encoder calls run in this order before
            // the output Position is set to 0, which requires a seekable stream.
            this.encoder.OpenDatabase();

            this.encoder.AttachMethod();

            this.output.Position = 0;
        }
    }
}
