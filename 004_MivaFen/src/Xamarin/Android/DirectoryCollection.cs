/*
 * Reads a small format-tagged record of two signed 16-bit values from a stream and returns them as
 * a pair of doubles. UnregisterDomain reads the format and both values. It then reads one more
 * ushort for format 2, or two more for format 3, so the stream ends past the whole record.
 * FormatFunction gives back the same two values for formats 1 to 3 and throws for any other
 * format.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

// Disable missing comments warning
#pragma warning disable 1591

namespace MivaFen.Xamarin.Android
{
    internal class DirectoryCollection : OtfTable
    {
        private ushort containerHeader;
        private short timerCache;
        private short uriEnabled;
        private ushort currentId;

        public DirectoryCollection()
        {
        }

        internal short SaveAssembly
        {
            get { return timerCache; }
        }

        internal short SplitContext
        {
            get { return uriEnabled; }
        }

        internal static DirectoryCollection UnregisterDomain(Stream rootSyncObject)
        {
            DirectoryCollection table = new DirectoryCollection();

            // Every read shares the table's isValid flag by reference, so reading problems are
            // recorded on the table rather than stopping the parse here.
            table.containerHeader = EnableProject(rootSyncObject, ref table.isValid);
            table.timerCache = EditTextFile(rootSyncObject, ref table.isValid);
            table.uriEnabled = EditTextFile(rootSyncObject, ref table.isValid);
            if (table.containerHeader == 2)
            {
                // Format 2's extra value is kept in currentId, but FormatFunction does not read
                // it.
                table.currentId = EnableProject(rootSyncObject, ref table.isValid);
            }
            if (table.containerHeader == 3)
            {
                // Format 3's two extra values are read only to move past them; both are discarded.
                EnableProject(rootSyncObject, ref table.isValid);
                ushort numberOfCompositeFonts = EnableProject(rootSyncObject, ref table.isValid);
            }

            return table;
        }

        /// <summary>
        /// The font argument is not consulted. Example: timerCache -5 and uriEnabled 12 give
        /// childReason -5.0 and uriLength 12.0 for any of formats 1 to 3. Any other format value
        /// throws NotImplementedException.
        /// </summary>
        internal void FormatFunction(OtfFont rootSyncObject, out double childReason, out double uriLength)
        {
            switch (containerHeader)
            {
                case 1:
                    childReason = this.timerCache;
                    uriLength = this.uriEnabled;
                    break;

                case 2:
                    childReason = this.timerCache;
                    uriLength = this.uriEnabled;
                    break;

                case 3:
                    childReason = this.timerCache;
                    uriLength = this.uriEnabled;
                    break;

                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
