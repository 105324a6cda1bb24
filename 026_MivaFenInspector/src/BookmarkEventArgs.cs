using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Feeds stream data through a ZlibBaseStream (the core library's zlib session) bound to the stream passed in, reusing one
    /// fixed-size scratch buffer.
    /// </summary>
    class BookmarkEventArgs
    {
        private Stream MainWindow;
        private MivaFen.NetCore.ZlibBaseStream CrossCall;
        private byte[] Decoder = new byte[PaneManagerContextEditor.SaveLine(0x1C003A)];

        internal BookmarkEventArgs(Stream mainWindow)
        {
            MainWindow = mainWindow;
            CrossCall = new MivaFen.NetCore.ZlibBaseStream(mainWindow, (MivaFen.NetCore.CompressionMode)PaneManagerContextEditor.SaveLine(0x1C003E), (MivaFen.NetCore.CompressionLevel)PaneManagerContextEditor.SaveLine(0x1C0042));
        }

        /// <summary>
        /// Pushes the whole input through in buffer-sized chunks until Read returns no more bytes.
        /// The AttachNetwork result is discarded.
        /// </summary>
        internal void RebuildAddin(Stream input)
        {
            int len = input.Read(Decoder, PaneManagerContextEditor.SaveLine(0x1C0026), Decoder.Length);
            while (len > PaneManagerContextEditor.SaveLine(0x1C0032))
            {
                int res = CrossCall.Write(Decoder, PaneManagerContextEditor.SaveLine(0x1C002A), len);
                len = input.Read(Decoder, PaneManagerContextEditor.SaveLine(0x1C002E), Decoder.Length);
            }
        }

        internal void RebuildAddin(byte[] buffer, int begin, int count)
        {
            int res = this.CrossCall.Write(buffer, begin, count);
        }

        /// <summary>
        /// Finishes the ZlibBaseStream in two steps, then rewinds the bound stream so it can be read
        /// from a fixed position.
        /// </summary>
        internal void ReplaceComponent()
        {
            CrossCall.Finish();
            CrossCall.End();
            MainWindow.Position = (long)PaneManagerContextEditor.SaveLine(0x1C0036);
        }
    }
}
