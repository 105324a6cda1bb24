/*
 * Feeds bytes into a GroupSite built over the target stream, either a whole input stream in 16 KB
 * chunks or one array slice, and PrintDockingPane ends the run. That last call makes two finishing
 * calls on GroupSite and then rewinds the target stream to position 0 for reading.
 */
using System.IO;
using System.Security.Cryptography;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    internal class ConfigQueue
    {
        Stream stream;
        GroupSite inflater;
        byte[] buffer = new byte[16384];

        internal ConfigQueue(Stream stream)
        {
            this.stream = stream;
            this.inflater = new GroupSite(stream, ConnectionOptions.addressInstance, XmlFileContext.namesCount);
        }

        internal void JoinPlugin(Stream input)
        {
            int read;
            while ((read = input.Read(buffer, offset: 0, count: buffer.Length)) > 0)
            {
                this.inflater.ListDatabase(buffer, 0, read);
            }
        }

        internal void JoinPlugin(byte[] data, int offset, int count)
        {
            this.inflater.ListDatabase(data, offset, count);
        }

        internal void PrintDockingPane()
        {
            inflater.PrintActivity();
            inflater.TestStub();
            stream.Position = 0;
        }
    }
}
