/*
 * Parses one ConnectionList subtable from the stream's current position. The header holds a signed
 * value, a 16-bit offset, a second signed value and a record count. The records are then read one
 * after another, and an optional VectorSettings is read last at the offset. Offsets are relative
 * to where parsing began, so the caller must seek to the subtable start first.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class ConnectionList : ResourceScope
    {
        private FileLoader[] reasonSet;

        internal ConnectionList()
        {
        }

        internal FileLoader[] SaveActivator
        {
            get { return this.reasonSet; }
        }

        internal static ConnectionList ReduceVector(Stream activeUserData)
        {
            long startPosition = activeUserData.Position;

            ConnectionList hStyle = new ConnectionList();
            // rootLog and urlHeader are inherited from ResourceScope, and urlHeader is passed to
            // every FileLoader.UnregisterAddin call below.
            hStyle.rootLog = CloneNetwork(activeUserData, ref hStyle.isValid);
            ushort classDef2Offset = ExitBitmap(activeUserData, ref hStyle.isValid);
            hStyle.urlHeader = CloneNetwork(activeUserData, ref hStyle.isValid);

            ushort completeAssociation = ExitBitmap(activeUserData, ref hStyle.isValid);

            hStyle.reasonSet = new FileLoader[completeAssociation];
            for (int i = 0; i < completeAssociation; ++i)
            {
                hStyle.reasonSet[i] = FileLoader.UnregisterAddin(activeUserData, hStyle.urlHeader);
            }

            // The seek comes after the records, so their sequential reads are undisturbed. For
            // example, start 100 and offset 40 seek to 140. A zero offset leaves outputAvailable
            // null.
            if (classDef2Offset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + classDef2Offset, SeekOrigin.Begin);
                hStyle.outputAvailable = VectorSettings.LoadGroup(activeUserData);
            }

            return hStyle;
        }

        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(132194);
        }
    }
}
