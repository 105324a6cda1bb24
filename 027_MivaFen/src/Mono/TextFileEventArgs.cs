/*
 * Reads three consecutive 16-bit values from a stream into a new instance, exposed read-only
 * through AllocateDomain, ConnectStub and FormatQueue. ResolveToolbar first bounds-checks an
 * optional expected length, then reads the fields in order, handing SavePane the instance's
 * validity flag by ref on each read.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;


namespace MivaFen.Mono
{
    internal class TextFileEventArgs: OtfTable
    {
        #region Fields

        private ushort idDisposed;
        private ushort lastPropStore;
        private ushort dataHandle;

        #endregion

        #region Constructor

        internal TextFileEventArgs()
        {

        }

        #endregion

        #region Properties

        internal ushort AllocateDomain
        {
            get { return idDisposed; }
        }

        internal ushort ConnectStub
        {
            get { return lastPropStore; }
        }

        internal ushort FormatQueue
        {
            get { return dataHandle; }
        }

        #endregion

        #region Internal static methods

        internal static TextFileEventArgs ResolveToolbar(Stream dataEnabled, uint wrapperDisposed)
        {
            TextFileEventArgs information = new TextFileEventArgs();
            
            // A length of zero skips the bounds check entirely.
            if (wrapperDisposed > 0)
            {
                // For example, at position 10 with a length of 6, the stream must be at least 16
                // bytes long for IsValid to be true.
                information.IsValid = ((dataEnabled.Position + wrapperDisposed) <= dataEnabled.Length);   
            }

            // The reads consume the stream in sequence, so swapping these lines would change which
            // value lands in which property.
            information.idDisposed = SavePane(dataEnabled, ref information.isValid);
            information.lastPropStore = SavePane(dataEnabled, ref information.isValid);
            information.dataHandle = SavePane(dataEnabled, ref information.isValid);
            
            return information;
        }

        #endregion
    }
}
