/*
 * Wraps a stream in a StreamFactory. Data is fed in through either CopyAddin overload, and then
 * ProcessSelection calls RegisterMemory and ListCondition in that order and rewinds the wrapped
 * stream to position 0.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class FunctionSite
    {
        private Stream stream;

        private StreamFactory sf;

        private byte[] buffer = new byte[16 * 1024];

        internal FunctionSite(Stream stream)
		{
            this.stream = stream;
            this.sf = new StreamFactory(stream, StoreEventArgs.logPosition, SymbolSite.filterMap);
		}

		internal void CopyAddin(Stream input)
		{
			int read;
			// Reads the input in chunks of the reused 16 KB buffer until Read returns 0, passing
			// each chunk on.
			while ((read = input.Read(this.buffer, 0, this.buffer.Length)) > 0)
			{
				sf.TestAssembly(this.buffer, 0, read);
            }
        }

        internal void CopyAddin(byte[] buffer, int offset, int count)
        {
            int read = sf.TestAssembly(buffer, offset, count);
        }

        internal void ProcessSelection()
		{
            this.sf.RegisterMemory();
            this.sf.ListCondition();
            this.stream.Position = 0;
        }
    }
}
