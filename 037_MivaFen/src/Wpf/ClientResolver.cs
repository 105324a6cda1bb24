/*
 * Reads eight one-byte fields in fixed order from the current stream position and exposes them
 * read-only. Four of the fields are reinterpreted as sbyte. ImageManager and ToolbarStream each
 * read one of these straight after their leading uint.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ClientResolver : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private byte namesCache;

        private byte propStoreToken;

        private sbyte childOptions;

        private sbyte cancelID;

        private byte firstName;

        private sbyte windowID;

        private sbyte previousReason;

        private byte namesCollection;

        internal ClientResolver()
        {
            // Sets the inherited tag to a fixed constant. MenuInvoker's constructor sets the same
            // value.
            tag = 1128418371;
        }

        internal byte ToggleDisk => namesCache;

        internal byte SaveToolbox => propStoreToken;

        internal sbyte CheckTreeNode => childOptions;

        internal sbyte DisconnectFile => cancelID;

        internal byte CheckComponent => firstName;

        internal sbyte SplitActivator => windowID;

        internal sbyte HideTreeNode => previousReason;

        internal byte EditContext => namesCollection;

        internal static ClientResolver UncheckOutline(Stream logPosition, uint managerInitialized)
        {
            // Start position captured before any read, so the optional size check measures from
            // the first byte of this record.
            long position = logPosition.Position;
            ClientResolver clientResolver = new ClientResolver();
            if (managerInitialized > 0)
            {
                // For example, starting at 40 with size 8 in a 46-byte stream, 48 is greater than
                // 46, so the record is marked invalid before reading. A size of 0 skips the check.
                clientResolver.IsValid = position + managerInitialized <= logPosition.Length;
            }
            clientResolver.namesCache = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref clientResolver.isValid);
            clientResolver.propStoreToken = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref clientResolver.isValid);
            // The cast reinterprets the byte in the default unchecked context: 0 to 127 stay the
            // same, while 128 becomes -128 and 255 becomes -1. The same applies to the other three
            // sbyte fields.
            clientResolver.childOptions = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref clientResolver.isValid);
            clientResolver.cancelID = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref clientResolver.isValid);
            clientResolver.firstName = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref clientResolver.isValid);
            clientResolver.windowID = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref clientResolver.isValid);
            clientResolver.previousReason = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref clientResolver.isValid);
            clientResolver.namesCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref clientResolver.isValid);
            return clientResolver;
        }
    }
}
